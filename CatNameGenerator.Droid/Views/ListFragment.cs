/*
 * Shows the name list tab, a recycler list filtered by a row of letter chips and by a gender
 * toggle in the toolbar. ListViewModel supplies letters through two events. InitChipsEvent creates
 * one chip per letter, and UpdateChipsEvent hides every chip whose letter is missing from the new
 * list. Selecting a chip sets SelectedLetter and reloads the data, while the toolbar toggle calls
 * UpdateGender and rebuilds the menu. The event subscriptions last from OnCreateView to
 * OnDestroyView, and the menu provider follows the tab's visibility.
 */
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using AndroidX.Core.View;
using CatNameGenerator.Core;
using CatNameGenerator.Core.ViewModels;
using CheeseBind;
using Google.Android.Material.Chip;
using Microsoft.Extensions.Logging;
using MvvmCross.DroidX.RecyclerView;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using System;
using System.Collections.Generic;

namespace CatNameGenerator.Droid.Views
{
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tab_layout, ViewPagerResourceId = Resource.Id.viewPager, ActivityHostViewModelType = typeof(MainViewModel))]
    [MvxTabLayoutPresentation(TabLayoutResourceId = Resource.Id.tab_layout, ViewPagerResourceId = Resource.Id.viewPager, FragmentHostViewType = typeof(MainActivity))]
    [Register("ListFragment")]
    public class ListFragment : BaseFragment<ListViewModel>, IMenuProvider
    {
        /// <summary>
        /// Reassigned on every OnCreateView, so it points to the fragment whose view was built
        /// last.
        /// </summary>
        public static ListFragment Instance { get; set; }

        [BindView(Resource.Id.recycler_view)]
        public MvxRecyclerView recyclerView;

        [BindView(Resource.Id.chip_group)]
        private ChipGroup chipGroup;

        protected override int FragmentId => Resource.Layout.fragment_list;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = base.OnCreateView(inflater, container, savedInstanceState);

            // Subscribed together with the view and removed in OnDestroyView, so a recreated view
            // gets exactly one pair of chip handlers.
            ViewModel.InitChipsEvent += InitChipsEvent_Handler;
            ViewModel.UpdateChipsEvent += UpdateChipsEvent_Handler;

            OptimizeRecyclerView(recyclerView);

            Instance = this;

            return view;
        }

        public override void OnDestroyView()
        {
            ViewModel.InitChipsEvent -= InitChipsEvent_Handler;
            ViewModel.UpdateChipsEvent -= UpdateChipsEvent_Handler;

            base.OnDestroyView();
        }

        public override bool UserVisibleHint
        {
            set
            {
                // Adds the menu provider when the tab becomes visible and removes it when it is
                // hidden. It does nothing while the fragment has no activity.
                base.UserVisibleHint = value;
                if (this.Activity != null)
                {
                    if (value)
                    {
                        RequireActivity().AddMenuProvider(this);
                    }
                    else
                    {
                        RequireActivity().RemoveMenuProvider(this);
                    }
                }
            }
        }

        #region UI Events
        public void OnCreateMenu(IMenu menu, MenuInflater inflater)
        {
            ViewModel.logger.LogTrace(TAG + ".OnCreateMenu");
            try
            {
                // Works like the generator tab's toggle. The item shown is always the gender that
                // is not currently selected, tinted pink for female and blue for male.
                if (ViewModel.SelectedGender == Model.Gender.Male)
                {
                    inflater.Inflate(Resource.Menu.gender_female_menu, menu);

                    var itemGender = menu.FindItem(Resource.Id.action_gender_female);

                    AndroidHelper.SetColorFilter(itemGender?.Icon, Color.LightPink);
                }
                else if (ViewModel.SelectedGender == Model.Gender.Female)
                {
                    inflater.Inflate(Resource.Menu.gender_male_menu, menu);

                    var itemGender = menu.FindItem(Resource.Id.action_gender_male);

                    AndroidHelper.SetColorFilter(itemGender?.Icon, Color.LightBlue);
                }
            }
            catch (Exception ex)
            {
                ViewModel.logger.LogError(ex, "");
            }
        }

        public bool OnMenuItemSelected(IMenuItem item)
        {
            ViewModel.logger.LogTrace(TAG + ".OnMenuItemSelected", item.ItemId.ToString());

            switch (item.ItemId)
            {
                case Resource.Id.action_gender_female:
                    {
                        // After UpdateGender, the menu is invalidated so OnCreateMenu rebuilds it
                        // and flips the toggle.
                        ViewModel.UpdateGender(Model.Gender.Female);
                        Activity.InvalidateOptionsMenu();
                        return true;
                    }
                case Resource.Id.action_gender_male:
                    {
                        ViewModel.UpdateGender(Model.Gender.Male);
                        Activity.InvalidateOptionsMenu();
                        return true;
                    }
            }

            return false;
        }

        protected override void Chip_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            ViewModel.logger.LogTrace(TAG + ".Chip_CheckedChange");
            Activity.RunOnUiThread(() =>
            {
                try
                {
                    var chip = (Chip)sender;

                    var tag = chip.Tag.ToString();

                    // The tag is lower-cased, so a chip tagged "B" sets SelectedLetter to "b".
                    // Unchecking sets it to string.Empty. SetData runs in both branches to rebuild
                    // the list.
                    if (e.IsChecked)
                    {
                        ViewModel.SelectedLetter = tag.ToLower();
                        ViewModel.SetData();
                    }
                    else
                    {
                        ViewModel.SelectedLetter = string.Empty;
                        ViewModel.SetData();
                    }

                    // Scrolls back to the top so the filtered list is seen from its first name.
                    recyclerView.ScrollToPosition(0);
                }
                catch (Exception ex)
                {
                    ViewModel.logger.LogError(ex, "");
                }
            });
        }
        #endregion

        #region Event Handlers
        private void UpdateChipsEvent_Handler(object sender, List<string> alphabet)
        {
            ViewModel.logger.LogTrace(TAG + ".UpdateChipsEvent_Handler");
            Activity.RunOnUiThread(() =>
            {
                // Visibility depends on each chip's Text, not its Tag. Both hold the same letter,
                // because InitChipsEvent_Handler passes that letter as both label and tag.
                for (var i = 0; i < chipGroup.ChildCount; i++)
                {
                    var chip = (Chip)chipGroup.GetChildAt(i);

                    // For example, with the alphabet ["A","C"], chips A and C stay visible and B
                    // is hidden. Gone, unlike Invisible, frees the chip's space so the remaining
                    // chips close up.
                    if (alphabet.Contains(chip.Text))
                    {
                        chip.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        chip.Visibility = ViewStates.Gone;
                    }
                }
            });
        }

        private void InitChipsEvent_Handler(object sender, List<string> alphabet)
        {
            ViewModel.logger.LogTrace(TAG + ".InitChipsEvent_Handler");
            Activity.RunOnUiThread(() =>
            {
                // Adds one chip per entry in list order, with the letter used as both label and
                // tag. The tag is what Chip_CheckedChange reads.
                alphabet.ForEach(x =>
                {
                    chipGroup.AddView(GetChip(x, x));
                });
            });

        }
        #endregion
    }
}
