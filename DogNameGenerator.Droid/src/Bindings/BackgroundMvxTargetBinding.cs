/*
 * Binds an integer view-model value one way onto a CoordinatorLayout's background, treating the
 * value as an Android resource ID.
 */
using Android.Graphics;
using Android.Views;
using AndroidX.CoordinatorLayout.Widget;
using MvvmCross.Binding;
using MvvmCross.Binding.Bindings.Target;

namespace DogNameGenerator.Droid.Bindings
{
    public class BackgroundMvxTargetBinding : MvxTargetBinding<CoordinatorLayout, int>
    {
        public BackgroundMvxTargetBinding(CoordinatorLayout target) : base(target)
        {
        }

        public override MvxBindingMode DefaultMode => MvxBindingMode.OneWay;

        protected override void SetValue(int value)
        {
            // The integer must name a drawable or color resource; zero removes the background.
            Target.SetBackgroundResource(value);
        }
    }
}
