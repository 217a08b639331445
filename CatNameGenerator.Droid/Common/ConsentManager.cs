/*
 * Runs the Google User Messaging Platform consent flow for one activity and stores the result in
 * SettingsService. RequestConsentInfoUpdate starts a chain of callbacks that this object answers
 * itself: a successful info update loads the form, a loaded form is shown, and a dismissal stores
 * the ad-personalization flag and whether consent is settled. A failure at any stage is only
 * logged and leaves settings unchanged. Every platform call uses the activity passed in.
 */
using Android.App;
using Android.Widget;
using CatNameGenerator.Service;
using Microsoft.Extensions.Logging;
using MvvmCross;
using System;
using Xamarin.Google.UserMesssagingPlatform;
using Xamarin.Google.UserMesssagingPlatform.Shared;
using static Xamarin.Google.UserMesssagingPlatform.UserMessagingPlatform;

namespace CatNameGenerator.Droid.Common
{
    /// <summary>
    /// Derives from Java.Lang.Object so that one instance can be passed to the Java SDK as every
    /// listener.
    /// </summary>
    public class ConsentManager
        : Java.Lang.Object,
            IConsentInformationOnConsentInfoUpdateSuccessListener,
            IConsentInformationOnConsentInfoUpdateFailureListener,
            UserMessagingPlatform.IOnConsentFormLoadSuccessListener,
            UserMessagingPlatform.IOnConsentFormLoadFailureListener,
            IConsentFormOnConsentFormDismissedListener
    {
        private const string TAG = "ConsentManager";

        readonly ILogger _logger;
        readonly Activity _context;

        public ConsentManager(Activity context)
        {
            var loggerFactory = Mvx.IoCProvider.Resolve<ILoggerFactory>();
            _logger = loggerFactory.CreateLogger(GetType().Name);

            _context = context;
        }

        public void RequestConsentInfoUpdate()
        {
            _logger.LogTrace("ConsentManager.RequestConsentInfoUpdate");

            // Once a dismissal has marked consent as granted, later calls skip the whole flow.
            if (SettingsService.IsConsentGranted) return;

            var requestParameters = new ConsentRequestParameters.Builder()
                .SetTagForUnderAgeOfConsent(false)
                .Build();

            // Passing this object as both listeners sends the result to OnConsentInfoUpdateSuccess
            // or OnConsentInfoUpdateFailure.
            GetConsentInformation(_context).RequestConsentInfoUpdate(
            _context,
            requestParameters,
            this,
            this);
        }

        public void OnConsentFormLoadSuccess(IConsentForm form)
        {
            _logger.LogInformation("ConsentManager.OnConsentFormLoadSuccess");
            form.Show(_context, this);
        }

        public void OnConsentInfoUpdateSuccess()
        {
            _logger.LogInformation("ConsentManager.OnConsentInfoUpdateSuccess");
            var consentStatus = UserMessagingPlatform.GetConsentInformation(_context).ConsentStatus;

            // The form is also loaded when consent is already Obtained. NotRequired and Unknown
            // statuses show nothing.
            if (
                consentStatus == ConsentInformation.ConsentStatusRequired ||
                consentStatus == ConsentInformation.ConsentStatusObtained
            )
            {
                UserMessagingPlatform.LoadConsentForm(_context, this, this);
            }
        }

        public void OnConsentInfoUpdateFailure(FormError error)
        {
            var ex = new Exception("ConsentManager.OnConsentInfoUpdateFailure: " + error.Message);
            _logger.LogError(ex, "");
        }

        public void OnConsentFormLoadFailure(FormError error)
        {
            var ex = new Exception("ConsentManager.OnConsentFormLoadFailure: " + error.Message);
            _logger.LogError(ex, "");
        }

        public void OnConsentFormDismissed(FormError error)
        {
            // A dismissal error returns here, so no setting is written.
            if (error != null)
            {
                var ex = new Exception("ConsentManager.OnConsentFormDismissed: " + error.Message);
                _logger.LogError(ex, "");
                return;
            }

            var consentStatus = UserMessagingPlatform.GetConsentInformation(_context).ConsentStatus;

            // Npa is a string flag: "0" only when consent was obtained, "1" for every other
            // status.
            if (consentStatus == ConsentInformation.ConsentStatusObtained)
            {
                SettingsService.Npa = "0";
            }
            else
            {
                SettingsService.Npa = "1";
            }

            // This is true for Obtained, NotRequired and Unknown, so only a Required status lets
            // RequestConsentInfoUpdate run the flow again.
            SettingsService.IsConsentGranted = consentStatus != ConsentInformation.ConsentStatusRequired;
        }
    }
}
