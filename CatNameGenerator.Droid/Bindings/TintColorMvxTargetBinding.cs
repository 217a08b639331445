/*
 * MvvmCross binding that tints an ImageView with a Color from the view model, one-way by default.
 */
using Android.Graphics;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;
using Microsoft.Extensions.Logging;
using MvvmCross;

namespace CatNameGenerator.Droid.Bindings
{
    public class TintColorMvxTargetBinding : MvxTargetBinding<ImageView, Color>
    {
        public TintColorMvxTargetBinding(ImageView target) : base(target)
        {
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        protected override void SetValue(Color color)
        {
            // A single-colour filter uses the SrcAtop blend mode, so only the image's opaque
            // pixels take the colour.
            Target.SetColorFilter(color);
        }
    }
}
