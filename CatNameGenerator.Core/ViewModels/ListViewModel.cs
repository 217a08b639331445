/*
 * Shows the cat names for one gender as a list, optionally narrowed to one starting letter, with
 * an AdModel placed after every 30 names, and keeps each name's favorite flag in step with the
 * favorites repository. ViewCreated subscribes to messenger messages and then starts InitData,
 * which loads favorites and the country's name data in the background and fills the per-gender
 * lists. SetData rebuilds Results from those lists. A favorite toggle is written to the repository
 * first and then broadcast as an add or remove message, whose handlers update the in-memory state.
 */
using CatNameGenerator.DataAccess;
using CatNameGenerator.Model;
using CatNameGenerator.Service;
using Microsoft.Extensions.Logging;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Newtonsoft.Json;

namespace CatNameGenerator.Core.ViewModels
{
    public class ListViewModel : BaseViewModel
    {
        #region Private

        private readonly IFavoriteRepository _favoriteRepository;
        /// <summary>
        /// Full name lists per gender, built by InitData; Results holds these same instances, and
        /// the lists stay null until the background load finishes.
        /// </summary>
        private List<NameListModel> maleNames;
        private List<NameListModel> femaleNames;
        /// <summary>
        /// Loaded once from the repository, then kept current by the add and remove handlers rather
        /// than reloaded.
        /// </summary>
        private List<FavoriteEntity> favorites;
        private MvxSubscriptionToken favoriteMessageToken;
        private MvxSubscriptionToken addFavoriteMessageToken;
        private MvxSubscriptionToken removeFavoriteMessageToken;
        private MvxSubscriptionToken copyNameMessageToken;
        private MvxObservableCollection<BaseNameListModel> _results;

        #endregion

        #region Public

        public string SelectedLetter { get; set; }

        public Gender SelectedGender { get; set; }

        /// <summary>
        /// Raised after the first load with the alphabet letters that begin at least one name in
        /// Results.
        /// </summary>
        public EventHandler<List<string>> InitChipsEvent { get; set; }

        public EventHandler<List<string>> UpdateChipsEvent { get; set; }

        public ListViewModel(ILoggerFactory logProvider, IMvxNavigationService navigationService, IFavoriteRepository favoriteRepository)
            : base(logProvider, navigationService)
        {
            _favoriteRepository = favoriteRepository;
        }

        public override void ViewCreated()
        {
            base.ViewCreated();

            // Toggles favorite state: an existing entity for the same name and gender is deleted,
            // otherwise a new one is added. A Remove or AddFavoriteMessage is published only when
            // the repository reports success, so memory changes only when storage did; a false
            // result or an exception shows the error toast.
            favoriteMessageToken = messenger.Subscribe<FavoriteMessage>(async message =>
            {
                logger.LogTrace(TAG + ".FavoriteMessage");
                try
                {
                    var model = (NameListModel)message.Sender;

                    var entity = await _favoriteRepository.Get(model.Name, model.Gender);
                    if (entity != null)
                    {
                        if (await _favoriteRepository.Delete(entity.Id))
                        {
                            messenger.Publish(new RemoveFavoriteMessage(this, entity));
                            ShowToast(LanguageKey.DeletedFromFavorites);
                        }
                        else
                        {
                            ShowToast(LanguageKey.Error);
                        }
                    }
                    else
                    {
                        entity = new FavoriteEntity(model);

                        if (await _favoriteRepository.Add(entity))
                        {
                            messenger.Publish(new AddFavoriteMessage(this, entity));
                            ShowToast(LanguageKey.AddedToFavorites);
                        }
                        else
                        {
                            ShowToast(LanguageKey.Error);
                        }
                    }

                }
                catch (Exception ex)
                {
                    logger.LogError(ex, "");
                    ShowToast(LanguageKey.Error);
                }
            });

            // Senders that are not a NameListModel are ignored, and no toast appears when CopyText
            // returns false.
            copyNameMessageToken = messenger.Subscribe<CopyNameMessage>((CopyNameMessage message) =>
            {
                logger.LogTrace(TAG + ".CopyNameMessage");
                if (message.Sender is NameListModel model)
                {
                    if (helperService.CopyText(model.Name))
                    {
                        ShowToast(LanguageKey.NameCopiedToClipboard);
                    }
                }
            }, MvxReference.Strong);

            // Both the visible Results item and the item in the gender's full list are flagged,
            // because Results may be filtered or show the other gender.
            addFavoriteMessageToken = messenger.Subscribe<AddFavoriteMessage>(message =>
            {
                logger.LogTrace(TAG + ".AddFavoriteMessage");
                favorites.Add(message.Entity);

                var baseModel = Results.FirstOrDefault(x => x.Name == message.Entity.Name && x.Gender == message.Entity.Gender) as NameListModel;
                baseModel?.SetIsFavorite(true);

                var model = message.Entity.Gender == Gender.Male ?
                        maleNames.FirstOrDefault(x => x.Name == message.Entity.Name) :
                        femaleNames.FirstOrDefault(x => x.Name == message.Entity.Name);

                model?.SetIsFavorite(true);
            });

            // Reverse of the add handler: the entity leaves favorites and the matching items lose
            // their flag.
            removeFavoriteMessageToken = messenger.Subscribe<RemoveFavoriteMessage>(message =>
            {
                logger.LogTrace(TAG + ".RemoveFavoriteMessage");
                favorites.Remove(message.Entity);

                var baseModel = Results.FirstOrDefault(x => x.Name == message.Entity.Name && x.Gender == message.Entity.Gender) as NameListModel;
                baseModel?.SetIsFavorite(false);

                var model = message.Entity.Gender == Gender.Male ?
                        maleNames.FirstOrDefault(x => x.Name == message.Entity.Name) :
                        femaleNames.FirstOrDefault(x => x.Name == message.Entity.Name);

                model?.SetIsFavorite(false);
            });

            InitData();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            messenger.Unsubscribe<FavoriteMessage>(favoriteMessageToken);
            messenger.Unsubscribe<AddFavoriteMessage>(addFavoriteMessageToken);
            messenger.Unsubscribe<RemoveFavoriteMessage>(removeFavoriteMessageToken);
            messenger.Unsubscribe<CopyNameMessage>(copyNameMessageToken);

            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// With ignoreSelectedLetter false and a non-empty SelectedLetter, only names whose
        /// lowercased form starts with that letter are kept. Results gets a new collection rather
        /// than being edited.
        /// </summary>
        public void SetData(bool ignoreSelectedLetter = false)
        {
            logger.LogTrace(TAG + ".SetData");

            var values = SelectedGender == Gender.Male ? maleNames : femaleNames;
            var result = new List<BaseNameListModel>();
            var names = !ignoreSelectedLetter && !string.IsNullOrEmpty(SelectedLetter) ? values.Where(x => x.Name.ToLower().StartsWith(SelectedLetter)).ToList() : values;

            for (int i = 0; i < names.Count; i++)
            {
                // For 65 names, ads go before indices 30 and 60, giving 67 items.
                if (i != 0 && i % 30 == 0)
                {
                    result.Add(new AdModel());
                }
                result.Add(names[i]);
            }

            Results = new MvxObservableCollection<BaseNameListModel>(result);
        }
        /// <summary>
        /// The first SetData(true) fills Results with every name of the new gender so the chip
        /// letters cover all of them; SetData() then reapplies SelectedLetter for the list actually
        /// shown.
        /// </summary>
        public void UpdateGender(Gender gender)
        {
            logger.LogTrace(TAG + ".UpdateGender", gender.ToString());
            SelectedGender = gender;
            SetData(true);
            UpdateChipsEvent?.Invoke(this, Helper.Alphabet.Where(x => Results.Any(y => y.Name.StartsWith(x))).ToList());
            SetData();
        }

        #endregion

        #region Private

        private void InitData()
        {
            logger.LogTrace(TAG + ".InitData");

            // Not awaited, so ViewCreated returns before the lists exist. Favorites must load
            // before the models are built so each gets its initial flag, and Results must be set
            // before InitChipsEvent reads it.
            _ = Task.Run(async () =>
            {
                favorites = await _favoriteRepository.GetAll();
                var json = DataLoader.GetData(SettingsService.CountryCode);
                var model = JsonConvert.DeserializeObject<DataModel>(json);
                // Sorted by the first character's position in Helper.Alphabet; OrderBy is stable,
                // so names sharing a first character keep their data order.
                maleNames = model.Male.Select(x => new NameListModel(messenger, x, Gender.Male, favorites.Any(y => y.Name == x && y.Gender == Gender.Male))).OrderBy(x => Helper.Alphabet.IndexOf(x.Name[0].ToString())).ToList();
                femaleNames = model.Female.Select(x => new NameListModel(messenger, x, Gender.Female, favorites.Any(y => y.Name == x && y.Gender == Gender.Female))).OrderBy(x => Helper.Alphabet.IndexOf(x.Name[0].ToString())).ToList();

                SetData();
                InitChipsEvent?.Invoke(this, Helper.Alphabet.Where(x => Results.Any(y => y.Name.StartsWith(x))).ToList());
            });
        }

        #endregion

        #region Properties

        public MvxObservableCollection<BaseNameListModel> Results
        {
            get { return _results; }
            set { SetProperty(ref _results, value); }
        }

        #endregion
    }
}
