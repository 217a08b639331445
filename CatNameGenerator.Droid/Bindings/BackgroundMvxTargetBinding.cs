/*
 * MvvmCross binding that takes an int Android resource id from the view model, one-way by default,
 * and sets it as a CoordinatorLayout's background.
 */
using AndroidX.CoordinatorLayout.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Extensions.Logging;
using MvvmCross;

namespace CatNameGenerator.Droid.Bindings
{
    public class BackgroundMvxTargetBinding : MvxTargetBinding<CoordinatorLayout, int>
    {
        public BackgroundMvxTargetBinding(CoordinatorLayout target) : base(target)
        {
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        protected override void SetValue(int value)
        {
            // A value of 0 removes the background.
            Target.SetBackgroundResource(value);
        }
    }
}
