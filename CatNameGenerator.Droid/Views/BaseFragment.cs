/*
 * Base class for the app's MvvmCross fragments. Each subclass supplies a layout id, which
 * OnCreateView inflates with MvvmCross binding and then passes to Cheeseknife so that fields
 * marked for view injection are filled in. OnDestroyView resets those injections. Helpers cover
 * RecyclerView tuning and building chips from a layout. The generic subclass retypes ViewModel to
 * the fragment's own view model type.
 */
using Android.OS;
using Android.Views;
using AndroidX.RecyclerView.Widget;
using CheeseBind;
using Google.Android.Material.Chip;
using Google.Android.Material.Dialog;
using Microsoft.Extensions.Logging;
using MvvmCross.Platforms.Android.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views.Fragments;
using MvvmCross.ViewModels;
using CatNameGenerator.Core.ViewModels;

namespace CatNameGenerator.Droid.Views
{
    public abstract class BaseFragment : MvxFragment
    {
        protected abstract int FragmentId { get; }
        public new BaseViewModel BaseViewModel => ViewModel as BaseViewModel;

        public string TAG => GetType().Name;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);
            // The base call's result is discarded and the layout is inflated with no parent, so
            // the fragment's view comes only from FragmentId.
            var view = this.BindingInflate(FragmentId, null);
            Cheeseknife.Bind(this, view);
            return view;
        }

        public override void OnDestroyView()
        {
            base.OnDestroyView();
            // The injections are reset after the view is destroyed, so injected fields stop
            // pointing at the old view hierarchy.
            Cheeseknife.Reset(this);
        }

        protected void OptimizeRecyclerView(RecyclerView recyclerView)
        {
            BaseViewModel.logger.LogTrace($"{nameof(OptimizeRecyclerView)}");
            recyclerView.HasFixedSize = true;
            recyclerView.SetItemViewCacheSize(20);
        }

        protected Chip GetChip(string text, string tag)
        {
            BaseViewModel.logger.LogTrace($"{nameof(GetChip)}");
            // Each chip is inflated from cell_chip_item without a parent, so it still has to be
            // added to a container. Its tag lets handlers tell chips apart, and CheckedChange goes
            // to the virtual handler that subclasses can override.
            var chip = (Chip)LayoutInflater.Inflate(Resource.Layout.cell_chip_item, null, false);
            chip.Text = text;
            chip.Tag = tag;
            chip.CheckedChange += Chip_CheckedChange;
            return chip;
        }

        protected virtual void Chip_CheckedChange(object sender, Chip.CheckedChangeEventArgs e)
        {
            BaseViewModel.logger.LogTrace($"{nameof(Chip_CheckedChange)}");
        }
    }

    public abstract class BaseFragment<TViewModel> : BaseFragment where TViewModel : class, IMvxViewModel
    {
        public new TViewModel ViewModel
        {
            // This is a direct cast, so it throws InvalidCastException when the bound view model
            // is of another type, unlike the BaseViewModel property, which returns null.
            get => (TViewModel)base.ViewModel;
            set => base.ViewModel = value;
        }
    }

}
