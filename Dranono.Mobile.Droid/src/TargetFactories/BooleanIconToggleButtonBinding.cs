/*
 * Binds a bool to a button's left compound drawable, choosing between two drawable resource ids
 * supplied at construction.
 */
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.Target;

namespace Dranono.Mobile.Droid.TargetFactories
{
    public class BooleanIconToggleButtonBinding : MvxAndroidTargetBinding<Button, bool>
    {
        private readonly Button _button;
        private readonly int _falseIconRes;
        private readonly int _trueIconRes;

        public BooleanIconToggleButtonBinding(Button button, int falseIconRes, int trueIconRes) : base(button)
        {
            _falseIconRes = falseIconRes;
            _trueIconRes = trueIconRes;
            _button = button;
        }

        /// <summary>
        /// The target argument is not used; the stored button is the same object handed to the base
        /// constructor.
        /// </summary>
        protected override void SetValueImpl(Button target, bool value)
        {
            SetButtonLeftDrawable(value);
        }

        private void SetButtonLeftDrawable(bool isTrue)
        {
            var drawable = isTrue ? AndroidGlobals.ApplicationContext.GetDrawable(_trueIconRes) : AndroidGlobals.ApplicationContext.GetDrawable(_falseIconRes);
            // Top, right and bottom drawables are set to null on every update, and the icon is
            // sized by its intrinsic bounds.
            _button.SetCompoundDrawablesWithIntrinsicBounds(drawable, null, null, null);
        }
    }
}
