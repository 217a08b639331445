/*
 * Drives a cat-name generator screen. It keeps a shuffled pool of names for each gender, taken
 * from locale JSON minus stored favorites, plus a history of shown names with a cursor, and a
 * heart icon that shows whether the current name is a favorite. ViewCreated subscribes to favorite
 * add and remove messages, which keep the pools and icon in step, then starts loading data in the
 * background and shows the first name. Each user command stores its own name in selectedProcess.
 * It runs ContinueCommand directly only when TryShowAd returns false. ContinueCommand then acts on
 * the stored name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CatNameGenerator.DataAccess;
using CatNameGenerator.Model;
using CatNameGenerator.Service;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Newtonsoft.Json;

namespace CatNameGenerator.Core.ViewModels
{
    public class GeneratorViewModel : BaseViewModel
    {
        protected readonly IFavoriteRepository _favoriteRepository;
        /// <summary>
        /// Null until the background task in InitData completes; the message handlers, SetData and
        /// the Next, Prev and Favorite branches all read it without a null check.
        /// </summary>
        private List<FavoriteEntity> favorites;
        /// <summary>
        /// Every name shown by SetData or Next is appended here, and PrevCommand walks backwards
        /// through it using index.
        /// </summary>
        private List<NameModel> generatedNames = new();
        /// <summary>
        /// Holds male names that are not favorites; the add-favorite handler removes from it and
        /// the remove-favorite handler puts names back.
        /// </summary>
        private List<NameModel> maleNames;
        private List<NameModel> femaleNames;
        private MvxSubscriptionToken addFavoriteMessageToken, removeFavoriteMessageToken;
        /// <summary>
        /// Position in generatedNames of the name on screen after SetData, Next or Prev.
        /// </summary>
        private int index = 0;
        /// <summary>
        /// ContinueCommand switches on this value, so each command sets it before calling
        /// TryShowAd.
        /// </summary>
        private string selectedProcess;

        /// <summary>
        /// Raised at the end of every ContinueCommand run, whichever branch ran.
        /// </summary>
        public EventHandler LoadAdsEvent { get; set; }
        /// <summary>
        /// Decides which pool SetData and the Next branch draw from.
        /// </summary>
        public Gender SelectedGender { get; set; }

        public GeneratorViewModel(ILoggerFactory logProvider,
                                  IMvxNavigationService navigationService,
                                  IFavoriteRepository favoriteRepository)
            : base(logProvider, navigationService)
        {
            _favoriteRepository = favoriteRepository;
        }

        public override void ViewCreated()
        {
            base.ViewCreated();

            // Removing the newly favorited name from its pool stops Next from offering it again;
            // if the name is not in the pool, FirstOrDefault yields null and Remove finds nothing
            // to remove.
            addFavoriteMessageToken = messenger.Subscribe<AddFavoriteMessage>(message =>
            {
                logger.LogTrace($"{TAG}.AddFavoriteMessage");

                var model = message.Entity;

                //Update UI
                favorites.Add(model);

                if (model.Gender == Gender.Male)
                    maleNames.Remove(maleNames.FirstOrDefault(x => x.Name == model.Name && x.Gender == model.Gender));

                else
                    femaleNames.Remove(femaleNames.FirstOrDefault(x => x.Name == model.Name && x.Gender == model.Gender));

                // The icon changes only when the affected name is the one on screen; "ic_heart_2"
                // is the value SetData uses for names already in favorites.
                if (Result.Name == model.Name && Result.Gender == model.Gender)
                    FavoriteIcon = "ic_heart_2";
            });

            removeFavoriteMessageToken = messenger.Subscribe<RemoveFavoriteMessage>(message =>
            {
                logger.LogTrace($"{TAG}.RemoveFavoriteMessage");

                // The favorite is found by Id in the local list, so its Name and Gender come from
                // the stored copy rather than from the message.
                var model = favorites.FirstOrDefault(x => x.Id == message.Entity.Id);

                //Update UI
                favorites.Remove(model);

                // The Any check stops a name from being added twice when it is already back in the
                // pool.
                if (model.Gender == Gender.Male && !maleNames.Any(x => x.Name == model.Name && x.Gender == model.Gender))
                    maleNames.Add(new NameModel(model.Name, model.Gender));

                else if (model.Gender == Gender.Female && !femaleNames.Any(x => x.Name == model.Name && x.Gender == model.Gender))
                    femaleNames.Add(new NameModel(model.Name, model.Gender));

                if (Result.Name == model.Name && Result.Gender == model.Gender)
                    FavoriteIcon = "ic_heart_1";
            });

            //FirstLoad
            InitData();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // Both subscriptions are dropped before base teardown, so these handlers stop
            // receiving messages for this view model.
            messenger.Unsubscribe<AddFavoriteMessage>(addFavoriteMessageToken);
            messenger.Unsubscribe<RemoveFavoriteMessage>(removeFavoriteMessageToken);
            base.ViewDestroy(viewFinishing);
        }

        private void InitData()
        {
            logger.LogTrace($"{TAG}.InitData");

            // Runs on the thread pool and is not awaited, so ViewCreated returns before favorites
            // and the pools exist.
            Task.Run(async () =>
            {
                favorites = await _favoriteRepository.GetAll();
                FavoriteIcon = "ic_heart_1";

                // The locale JSON is chosen by SettingsService.CountryCode and gives separate Male
                // and Female name arrays.
                var localeData = JsonConvert.DeserializeObject<DataModel>(DataLoader.GetData(SettingsService.CountryCode));

                // A name is left out only when it is a favorite for the same gender; a male
                // favorite "Tom" still leaves "Tom" in the female pool. Ordering by a new Guid per
                // item shuffles the list.
                maleNames = localeData.Male
                         .Where(x => !favorites.Any(y => y.Name == x && y.Gender == Gender.Male))
                         .OrderBy(x => Guid.NewGuid())
                         .Select(x => new NameModel(x, Gender.Male)).ToList();

                femaleNames = localeData.Female
                         .Where(x => !favorites.Any(y => y.Name == x && y.Gender == Gender.Female))
                         .OrderBy(x => Guid.NewGuid())
                         .Select(x => new NameModel(x, Gender.Female)).ToList();

                SetData();
            });
        }

        /// <summary>
        /// Takes the first name of the already shuffled pool, so it needs InitData to have filled
        /// both lists; First throws on an empty pool.
        /// </summary>
        private void SetData()
        {
            logger.LogTrace($"{TAG}.SetData");

            Result = SelectedGender == Gender.Male ? maleNames.First() : femaleNames.First();
            FavoriteIcon = favorites.Any(x => x.Name == Result.Name && x.Gender == Result.Gender) ? "ic_heart_2" : "ic_heart_1";

            generatedNames.Add(Result);
            // With three names in the history, index becomes 2, the last entry.
            index = generatedNames.Count() - 1;
        }

        private NameModel _result;
        public NameModel Result
        {
            get { return _result; }
            set { SetProperty(ref _result, value); }
        }

        private string _favoriteIcon = "ic_heart_1";
        public string FavoriteIcon
        {
            get { return _favoriteIcon; }
            set { SetProperty(ref _favoriteIcon, value); }
        }

        #region Commands
        private IMvxCommand _nextCommand;
        public IMvxCommand NextCommand
        {
            get
            {
                // Each command is created on first access and cached in its field, so bindings
                // always get the same instance.
                return _nextCommand ??= new MvxCommand(() =>
                {
                    logger.LogTrace($"{TAG}.NextCommand");
                    selectedProcess = "NextCommand";
                    // selectedProcess is set before TryShowAd because a deferred ContinueCommand
                    // reads it later.
                    if (!TryShowAd())
                        ContinueCommand.Execute();
                });
            }
        }

        private IMvxCommand _prevCommand;
        public IMvxCommand PrevCommand
        {
            get
            {
                return _prevCommand ??= new MvxCommand(() =>
                {
                    logger.LogTrace($"{TAG}.PrevCommand");
                    selectedProcess = "PrevCommand";
                    if (!TryShowAd())
                        ContinueCommand.Execute();
                });
            }
        }

        private IMvxCommand _copyCommand;
        public IMvxCommand CopyCommand
        {
            get
            {
                return _copyCommand ??= new MvxCommand(() =>
                {
                    logger.LogTrace($"{TAG}.CopyCommand");
                    selectedProcess = "CopyCommand";
                    if (!TryShowAd())
                        ContinueCommand.Execute();
                });
            }
        }

        private IMvxAsyncCommand _favoriteCommand;
        public IMvxAsyncCommand FavoriteCommand
        {
            get
            {
                return _favoriteCommand ??= new MvxAsyncCommand(async () =>
                {
                    logger.LogTrace($"{TAG}.FavoriteCommand");
                    selectedProcess = "FavoriteCommand";
                    if (!TryShowAd())
                        ContinueCommand.Execute();
                });
            }
        }

        private IMvxAsyncCommand _continueCommand;
        public IMvxAsyncCommand ContinueCommand
        {
            get
            {
                return _continueCommand ??= new MvxAsyncCommand(async () =>
                {
                    logger.LogTrace($"{TAG}.ContinueCommand", selectedProcess);

                    switch (selectedProcess)
                    {
                        case "NextCommand":
                            // Next reshuffles the whole pool and takes one name without removing
                            // it, so the same name can come up again. Only adding a favorite takes
                            // a name out of the pool.
                            Result = SelectedGender == Gender.Male ?
                                                        maleNames.OrderBy(x => Guid.NewGuid()).FirstOrDefault() :
                                                        femaleNames.OrderBy(x => Guid.NewGuid()).FirstOrDefault();

                            // A null Result means the pool is empty: a toast appears, and the
                            // history and index stay as they were.
                            if (Result is null)
                            {
                                ShowToast(LanguageKey.NoMoreNames);
                                break;
                            }

                            FavoriteIcon = favorites.Any(x => x.Name == Result.Name && x.Gender == Result.Gender) ? "ic_heart_2" : "ic_heart_1";

                            generatedNames.Add(Result);
                            index = generatedNames.Count() - 1;
                            break;

                        // Prev steps back one entry and stops at index 0. With history [A,B,C] and
                        // index 2, Result becomes B and index becomes 1. A later Next appends a
                        // new name and moves index back to the end.
                        case "PrevCommand":
                            if (!generatedNames.Any() || index == 0)
                                break;

                            Result = generatedNames[--index];

                            FavoriteIcon = favorites.Any(x => x.Name == Result.Name && x.Gender == Result.Gender) ? "ic_heart_2" : "ic_heart_1";
                            break;

                        case "CopyCommand":
                            // The toast appears only when helperService reports that the copy
                            // worked.
                            if (helperService.CopyText(Result.Name))
                                ShowToast(LanguageKey.NameCopiedToClipboard);
                            break;

                        // Toggles the favorite state: the current name is deleted if already
                        // stored, otherwise it is added.
                        case "FavoriteCommand":
                            try
                            {
                                //Check if this name is in favorites or not
                                var favorite = favorites.FirstOrDefault(x => x.Name == Result.Name && x.Gender == Result.Gender);

                                //Remove A Favorite
                                if (favorite != null)
                                {
                                    if (await _favoriteRepository.Delete(favorite.Id))
                                    {
                                        // The published message reaches this view model's own
                                        // handler too, which removes the entry from favorites,
                                        // returns the name to its pool and resets the icon.
                                        messenger.Publish(new RemoveFavoriteMessage(this, favorite, false));
                                        ShowToast(LanguageKey.DeletedFromFavorites);
                                        break;
                                    }

                                    ShowToast(LanguageKey.Error);
                                    break;
                                }

                                // A new entity is built from Result; if Add returns false, no
                                // message and no toast follow.
                                favorite = new FavoriteEntity(Result);

                                //Add Favorite
                                if (await _favoriteRepository.Add(favorite))
                                {
                                    messenger.Publish(new AddFavoriteMessage(this, favorite));
                                    ShowToast(LanguageKey.AddedToFavorites);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any exception from the repository or the messenger is logged and
                                // turned into an error toast.
                                logger.LogError(ex, "");
                                ShowToast(LanguageKey.Error);
                            }
                            break;
                    }

                    // Runs after every branch, including the early breaks, so the loader is always
                    // hidden before ads are requested.
                    loaderService.HideLoading();

                    LoadAdsEvent?.Invoke(this, EventArgs.Empty);
                });
            }
        }

        #endregion

        /// <summary>
        /// Changing gender appends a fresh name from the newly selected pool to the history, rather
        /// than restoring an earlier one.
        /// </summary>
        public void SetGender(Gender gender)
        {
            logger.LogTrace($"{TAG}.SetGender", gender.ToString());
            SelectedGender = gender;
            SetData();
        }
    }
}
