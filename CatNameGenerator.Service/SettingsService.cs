/*
 * Persists app preferences through the cross-platform settings plugin. Each static property reads
 * from and writes directly to the store under its own key, and nothing is cached here. Getters
 * return a fixed default until a value is stored. The sort choice is kept as JSON text, so its
 * reads and writes must use the same serializer.
 */
using System;
using System.Collections.Generic;
using CatNameGenerator.Model;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;
using Plugin.Settings;

namespace CatNameGenerator.Service
{
    public static class SettingsService
    {
        /// <summary>
        /// Resolved on every access rather than stored, so each property uses whatever
        /// CrossSettings.Current returns at that moment.
        /// </summary>
        static ISettings AppSettings {
            get {
                return CrossSettings.Current;
            }
        }

        #region Setting Constants
        /// <summary>
        /// These strings are the stored keys; renaming one means values saved under the old key are
        /// no longer read.
        /// </summary>
        static readonly string IS_PRIVACY_CONFIRMED = "b3d1b8b20e9f";
        static readonly string COUNTRY_CODE = "ec353764137e";
        static readonly string SORT_TYPE = "03e1cf1c5713";
        static readonly string LAST_INTERSTITIAL_DISPLAY_DATE = "9ff93c01c69f";
        static readonly string NPA = "41d5955483b0";
        static readonly string IS_CONSENT_GRANTED = "e388d1ff9cxx";
        #endregion

        #region Setting Properties

        public static bool IsPrivacyConfirmed {
            get => AppSettings.GetValueOrDefault(IS_PRIVACY_CONFIRMED, false);
            set => AppSettings.AddOrUpdateValue(IS_PRIVACY_CONFIRMED, value);
        }

        public static string CountryCode {
            get => AppSettings.GetValueOrDefault(COUNTRY_CODE, "en");
            set => AppSettings.AddOrUpdateValue(COUNTRY_CODE, value);
        }

        public static SortType SelectedSortType {
            // The default "3" is JSON text and goes through the same deserializer as stored
            // values.
            get => JsonConvert.DeserializeObject<SortType>(AppSettings.GetValueOrDefault(SORT_TYPE, "3"));
            set => AppSettings.AddOrUpdateValue(SORT_TYPE, JsonConvert.SerializeObject(value));
        }

        public static DateTime LastInterstitialDisplayDate {
            // Reads DateTime.MinValue until a display date has been written.
            get => AppSettings.GetValueOrDefault(LAST_INTERSTITIAL_DISPLAY_DATE, DateTime.MinValue);
            set => AppSettings.AddOrUpdateValue(LAST_INTERSTITIAL_DISPLAY_DATE, value);
        }

        public static string Npa {
            get => AppSettings.GetValueOrDefault(NPA, "1");
            set => AppSettings.AddOrUpdateValue(NPA, value);
        }

        public static bool IsConsentGranted {
            get => AppSettings.GetValueOrDefault(IS_CONSENT_GRANTED, false);
            set => AppSettings.AddOrUpdateValue(IS_CONSENT_GRANTED, value);
        }

        #endregion
    }
}
