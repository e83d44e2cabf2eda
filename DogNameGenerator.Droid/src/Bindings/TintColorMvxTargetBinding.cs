/*
 * Binds a Color from the view model one way onto an ImageView as a color filter, tinting the drawn
 * image.
 */
using Android.Graphics;
using Android.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;

namespace DogNameGenerator.Droid.Bindings
{
    public class TintColorMvxTargetBinding : MvxTargetBinding<ImageView, Color>
    {
        public TintColorMvxTargetBinding(ImageView target) : base(target)
        {
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        protected override void SetValue(Color color)
        {
            // Each new value replaces the previous filter rather than stacking on it.
            Target.SetColorFilter(color);
        }
    }
}
