/*
 * Keeps the favorite cat names loaded from IFavoriteRepository and supports adding, editing,
 * deleting, restoring, filtering, searching and sorting them. allFavorites holds the full list,
 * and the bound Favorites collection is rebuilt from it by SortNames, FilterData and Search.
 * Messenger handlers subscribed in ViewCreated and released in ViewDestroy react to copy, edit,
 * add and remove messages. Saving or restoring an entry publishes AddFavoriteMessage, and the add
 * handler turns that message into list entries. The chosen sort order is stored in
 * SettingsService.SelectedSortType and read each time the list is sorted.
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
using MvvmCross.ViewModels;

namespace CatNameGenerator.Core.ViewModels
{
    public class FavoriteViewModel : BaseViewModel
    {
        private readonly IFavoriteRepository _favoriteRepository;

        /// <summary>
        /// Tokens are kept so ViewDestroy can unsubscribe each handler; the copy and edit handlers
        /// are held with MvxReference.Strong.
        /// </summary>
        private MvxSubscriptionToken copyNameMessageToken;
        private MvxSubscriptionToken editFavoriteItemMessageToken;
        private MvxSubscriptionToken addFavoriteMessageToken;
        private MvxSubscriptionToken removeFavoriteMessageToken;

        /// <summary>
        /// Holds the last favorite whose repository delete succeeded, so RestoreDeletedName can add
        /// its entity back; cleared after a successful restore.
        /// </summary>
        private FavoriteModel deletedFavorite;
        /// <summary>
        /// Raised with the deleted name only when the repository reports the delete succeeded.
        /// </summary>
        public EventHandler<string> DeletedFavoriteEvent { get; set; }
        /// <summary>
        /// Null puts the panel in add mode; when set, ProcessSaveCommand updates this item instead
        /// of creating a new one.
        /// </summary>
        public FavoriteModel FavoriteItemToEdit { get; set; }

        /// <summary>
        /// Unfiltered list. Filters and search read from it, so narrowing Favorites never drops
        /// items permanently.
        /// </summary>
        private List<FavoriteModel> allFavorites;

        /// <summary>
        /// Both fields point to the same list after the constructor, so the reset at dismissal
        /// re-marks selection flags on that shared list.
        /// </summary>
        private List<RadioModel> defaultSortOptions;
        private List<RadioModel> sortOptions;

        public FavoriteViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService, IFavoriteRepository favoriteRepository) : base(logProvider, navigationService)
        {
            _favoriteRepository = favoriteRepository;

            // Each option is marked selected only if its sort type matches the one currently
            // stored in settings.
            defaultSortOptions = new List<RadioModel>
            {
                new RadioModel(GetTranslation(LanguageKey.NameAsc), (int)SortType.NameAsc, SettingsService.SelectedSortType == SortType.NameAsc),
                new RadioModel(GetTranslation(LanguageKey.NameDesc), (int)SortType.NameDesc, SettingsService.SelectedSortType == SortType.NameDesc),
                new RadioModel(GetTranslation(LanguageKey.DateAsc), (int)SortType.DateAsc, SettingsService.SelectedSortType == SortType.DateAsc),
                new RadioModel(GetTranslation(LanguageKey.DateDesc), (int)SortType.DateDesc, SettingsService.SelectedSortType == SortType.DateDesc)
            };
            sortOptions = defaultSortOptions;
        }

        public override async Task Initialize()
        {
            var entities = await _favoriteRepository.GetAll();
            // Models are built newest-first, then SortNames creates the bound Favorites from them
            // in the stored sort order.
            allFavorites = entities.Select(x => new FavoriteModel(messenger, x)).OrderByDescending(x => x.Entity.Date).ToList();
            SortNames(allFavorites);

            IsNoResults = Favorites.Count == 0;
        }

        public override void ViewCreated()
        {
            base.ViewCreated();

            copyNameMessageToken = messenger.Subscribe<CopyNameMessage>(message =>
            {
                logger.LogTrace(TAG + ".CopyNameMessage");

                // A toast is shown only when the sender is a FavoriteModel and copying its name
                // succeeds.
                if (message.Sender is FavoriteModel favoriteItem && helperService.CopyText(favoriteItem.Name))
                {
                    ShowToast(LanguageKey.NameCopiedToClipboard);
                }
            }, MvxReference.Strong);

            editFavoriteItemMessageToken = messenger.Subscribe<EditFavoriteItemMessage>(message =>
            {
                logger.LogTrace(TAG + ".EditFavoriteItemMessage");

                // The sender becomes the edit target, and its name and gender are loaded into the
                // panel; assigning SelectedGender also updates IsSelected on each Genders entry.
                FavoriteItemToEdit = (FavoriteModel)message.Sender;
                Name = FavoriteItemToEdit.Name;
                SelectedGender = Genders.FirstOrDefault(x => x.Value == (int)FavoriteItemToEdit.Gender);
                IsAddOrEditPanelVisible = true;
            }, MvxReference.Strong);

            addFavoriteMessageToken = messenger.Subscribe<AddFavoriteMessage>(message =>
            {
                logger.LogTrace(TAG + ".AddFavoriteMessage");

                // The item goes into both lists, then SortNames re-sorts the current Favorites
                // contents, so an active filter or search stays in effect with the new item
                // appended.
                var item = new FavoriteModel(messenger, message.Entity);
                allFavorites.Add(item);
                Favorites.Add(item);

                IsNoResults = Favorites.Count == 0;

                SortNames(Favorites.ToList());
            });

            removeFavoriteMessageToken = messenger.Subscribe<RemoveFavoriteMessage>(async message =>
            {
                logger.LogTrace(TAG + ".RemoveFavoriteMessage");

                var isDeleted = false;
                // Matches by entity Id and removes the item from both lists before any repository
                // call, so it leaves the view even when IsRemoveFromFavorite is false.
                var model = allFavorites.FirstOrDefault(x => x.Entity.Id == message.Entity.Id);
                allFavorites.Remove(model);
                Favorites.Remove(model);
                IsNoResults = Favorites.Count == 0;

                if (message.IsRemoveFromFavorite)
                {
                    isDeleted = await _favoriteRepository.Delete(model.Entity.Id);
                }

                // deletedFavorite is set and the event fires only after a requested delete returns
                // true.
                if (isDeleted)
                {
                    deletedFavorite = model;
                    DeletedFavoriteEvent?.Invoke(this, model.Name);
                }
            });

            // Runs after the handlers are subscribed, and reloads the list in the background.
            InitData();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // All four handlers are released before base teardown so they stop receiving messages
            // once the view is gone.
            messenger.Unsubscribe<CopyNameMessage>(copyNameMessageToken);
            messenger.Unsubscribe<EditFavoriteItemMessage>(editFavoriteItemMessageToken);
            messenger.Unsubscribe<AddFavoriteMessage>(addFavoriteMessageToken);
            messenger.Unsubscribe<RemoveFavoriteMessage>(removeFavoriteMessageToken);

            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// "male" and "female" narrow by gender, and any other tag, including the empty default,
        /// shows everything. The result keeps allFavorites order, which is newest-first from
        /// loading with added items appended, not the chosen sort.
        /// </summary>
        public void FilterData(string tag = "")
        {
            logger.LogTrace(TAG + ".FilterData", tag);

            switch (tag)
            {
                case "male":
                    Favorites = new MvxObservableCollection<FavoriteModel>(allFavorites.Where(x => x.Gender == Gender.Male));
                    return;

                case "female":
                    Favorites = new MvxObservableCollection<FavoriteModel>(allFavorites.Where(x => x.Gender == Gender.Female));
                    return;

                default:
                    Favorites = new MvxObservableCollection<FavoriteModel>(allFavorites);
                    return;
            }
        }

        public void Search(string value)
        {
            logger.LogTrace(TAG + ".Search", value);

            // The match is a case-insensitive substring test on lowercased text. For example, "mi"
            // matches both "Mittens" and "Jasmine". A null or empty value shows the whole list in
            // allFavorites order.
            Favorites = new MvxObservableCollection<FavoriteModel>(string.IsNullOrEmpty(value)
                                                                       ? allFavorites
                                                                       : allFavorites.Where(x => x.Name.ToLower().Contains(value.ToLower())));
        }

        public async Task RestoreDeletedName()
        {
            logger.LogTrace(TAG + ".RestoreDeletedName");

            // Expects deletedFavorite to have been set by a successful delete. On success, the
            // published AddFavoriteMessage makes the add handler put the item back into both
            // lists.
            if (await _favoriteRepository.Add(deletedFavorite.Entity))
            {
                messenger.Publish(new AddFavoriteMessage(this, deletedFavorite.Entity));
                deletedFavorite = null;
            }
            else
            {
                ShowToast(LanguageKey.Error);
            }
        }

        public void ShowSortOptions()
        {
            logger.LogTrace(TAG + ".ShowSortOptions");

            // The first callback stores the selected option's Value as the sort type and re-sorts
            // the current Favorites. The second callback re-marks the options from the stored
            // type, so a choice that was not confirmed through the first callback does not stay
            // selected.
            popupService.ShowRadioGroupPopup(GetTranslation(LanguageKey.Sorting),
                                             sortOptions,
                                             () =>
                                             {
                                                 SettingsService.SelectedSortType = (SortType)sortOptions.FirstOrDefault(x => x.IsSelected).Value;
                                                 SortNames(Favorites.ToList());
                                             },
                                             () =>
                                             {
                                                 sortOptions = defaultSortOptions;
                                                 sortOptions.ForEach(x => x.IsSelected = x.Value == (int)SettingsService.SelectedSortType);
                                             });
        }

        /// <summary>
        /// Always builds a new Favorites collection from the given list. Name sorts use a
        /// current-culture, case-insensitive comparer, so "apple", "Bella", "cleo" stay in that
        /// order rather than putting "Bella" first, as an ordinal comparison would. A sort type
        /// outside the four cases leaves Favorites unchanged.
        /// </summary>
        private void SortNames(List<FavoriteModel> favorites)
        {
            logger.LogTrace(TAG + ".SortNames");

            switch (SettingsService.SelectedSortType)
            {
                case SortType.NameAsc:
                    Favorites = new MvxObservableCollection<FavoriteModel>(favorites.OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase));
                    return;

                case SortType.NameDesc:
                    Favorites = new MvxObservableCollection<FavoriteModel>(favorites.OrderByDescending(x => x.Name, StringComparer.CurrentCultureIgnoreCase));
                    return;

                case SortType.DateAsc:
                    Favorites = new MvxObservableCollection<FavoriteModel>(favorites.OrderBy(x => x.Entity.Date));
                    return;

                case SortType.DateDesc:
                    Favorites = new MvxObservableCollection<FavoriteModel>(favorites.OrderByDescending(x => x.Entity.Date));
                    return;
            }
        }

        private void InitData()
        {
            logger.LogTrace(TAG + ".InitData");

            // Performs the same load as Initialize, but on an unawaited thread-pool task. The
            // method returns before the data arrives, and the properties are set from that
            // background task.
            Task.Run(async () =>
            {
                var entities = await _favoriteRepository.GetAll();
                allFavorites = entities.Select(x => new FavoriteModel(messenger, x)).OrderByDescending(x => x.Entity.Date).ToList();
                SortNames(allFavorites);
                IsNoResults = Favorites.Count == 0;
            });
        }


        #region - Commands - 

        private IMvxCommand _addCommand;
        public IMvxCommand AddCommand => _addCommand ?? (_addCommand = new MvxCommand(() =>
        {
            logger.LogTrace(TAG + ".AddCommand");

            // Clearing the edit target puts save into add mode; the previously selected gender is
            // left as it was.
            FavoriteItemToEdit = null;
            Name = string.Empty;
            IsAddOrEditPanelVisible = true;
        }));

        private IMvxCommand _hidePanelCommand;
        public IMvxCommand HidePanelCommand => _hidePanelCommand ?? (_hidePanelCommand = new MvxCommand(() =>
        {
            IsAddOrEditPanelVisible = false;
        }));

        private IMvxCommand _cancelCommand;
        public IMvxCommand CancelCommand => _cancelCommand ?? (_cancelCommand = new MvxCommand(() =>
        {
            logger.LogTrace(TAG + ".CancelCommand");

            // Clears the edit target so a later save cannot update an item the user backed out of.
            FavoriteItemToEdit = null;
            IsAddOrEditPanelVisible = false;
        }));

        private IMvxAsyncCommand _saveCommand;
        public IMvxAsyncCommand SaveCommand => _saveCommand ?? (_saveCommand = new MvxAsyncCommand(async () =>
        {
            logger.LogTrace(TAG + ".SaveCommand");

            // ProcessSaveCommand runs here only when TryShowAd returns false; its Execute call is
            // not awaited.
            if (!TryShowAd())
            {
                ProcessSaveCommand.Execute();
            }
        }));

        private IMvxAsyncCommand _processSaveCommand;
        public IMvxAsyncCommand ProcessSaveCommand => _processSaveCommand ?? (_processSaveCommand = new MvxAsyncCommand(async () =>
        {
            logger.LogTrace(TAG + ".ProcessSaveCommand");

            try
            {
                if (FavoriteItemToEdit == null)
                {
                    // The panel closes and AddFavoriteMessage is published only when the
                    // repository add returns true. The add handler then appends the new item to
                    // the lists.
                    var entity = new FavoriteEntity(new NameModel(Name, (Gender)SelectedGender.Value));
                    if (await _favoriteRepository.Add(entity))
                    {
                        IsAddOrEditPanelVisible = false;
                        messenger.Publish(new AddFavoriteMessage(this, entity));

                        ShowToast(LanguageKey.NameHasBeenAdded);
                    }
                    else
                    {
                        ShowToast(LanguageKey.Error);
                    }
                }
                else
                {
                    // The model and its entity are both changed before Update is called, so if
                    // Update fails the in-memory model still shows the new values. On success,
                    // InitData reloads the whole list from the repository.
                    FavoriteItemToEdit.Name = Name;
                    FavoriteItemToEdit.Entity.Name = Name;
                    FavoriteItemToEdit.Gender = (Gender)SelectedGender.Value;
                    FavoriteItemToEdit.Entity.Gender = (Gender)SelectedGender.Value;
                    FavoriteItemToEdit.UpdateGenderIcon();
                    if (await _favoriteRepository.Update(FavoriteItemToEdit.Entity))
                    {
                        IsAddOrEditPanelVisible = false;
                        InitData();

                        ShowToast(LanguageKey.NameHasBeenUpdated);
                    }
                    else
                    {
                        ShowToast(LanguageKey.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged and shown as an error toast, and HideLoading runs
                // afterwards on every path.
                Log.LogError(ex.Message);
                ShowToast(LanguageKey.Error);
            }

            loaderService.HideLoading();
        }));

        #endregion


        #region - Bindings -

        private MvxObservableCollection<FavoriteModel> _favorites;
        public MvxObservableCollection<FavoriteModel> Favorites
        {
            get => _favorites;
            set => SetProperty(ref _favorites, value);
        }

        private bool _isAddOrEditPanelVisible;
        public bool IsAddOrEditPanelVisible
        {
            get => _isAddOrEditPanelVisible;
            set => SetProperty(ref _isAddOrEditPanelVisible, value);
        }

        private string _name;
        public string Name
        {
            get => _name;
            set => SetProperty(ref _name, value);
        }

        private RadioModel _selectedGender;
        public RadioModel SelectedGender
        {
            get
            {
                // Defaults lazily to Male, so the panel always has a gender, even before Genders
                // is first built.
                if (_selectedGender == null)
                {
                    _selectedGender = new RadioModel(GetTranslation(LanguageKey.Male), (int)Gender.Male, true);
                }

                return _selectedGender;
            }
            set
            {
                SetProperty(ref _selectedGender, value);

                // Reading Genders here creates it if needed; only the entry whose Value matches
                // the new selection stays marked.
                foreach (var item in Genders)
                {
                    item.IsSelected = item.Value == value.Value;
                }
            }
        }

        private MvxObservableCollection<RadioModel> _genders;
        public MvxObservableCollection<RadioModel> Genders
        {
            get
            {
                // Built once on first read, with IsSelected taken from SelectedGender. That getter
                // never reads Genders, so building the list does not recurse.
                if (_genders == null)
                {
                    _genders = new MvxObservableCollection<RadioModel>
                    {
                        new RadioModel(GetTranslation(LanguageKey.Male), (int)Gender.Male, SelectedGender.Value == (int)Gender.Male),
                        new RadioModel(GetTranslation(LanguageKey.Female), (int)Gender.Female, SelectedGender.Value == (int)Gender.Female)
                    };
                }

                return _genders;
            }
        }

        #endregion
    }
}
