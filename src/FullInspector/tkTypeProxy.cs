using UnityEngine;

namespace FullInspector {
    /// <summary>
    /// A control that changes the T and TContext types of the inner control.
    /// This is useful in cases where you want to mix compatible controls.
    /// </summary>
    public class tkTypeProxy<TFrom, TContextFrom, TTo, TContextTo>
        : tkControl<TTo, TContextTo> {
        /// <summary>
        /// The control being proxied; TTo is projected to TFrom and TContextTo is projected to TContextFrom
        /// </summary>
        private tkControl<TFrom, TContextFrom> _control;

        public tkTypeProxy(tkControl<TFrom, TContextFrom> control) {
            _control = control;
        }

        /// <summary>
        /// Plain cast: a runtime type that does not match throws InvalidCastException.
        /// </summary>
        private static T Cast<T>(object val) {
            return (T)val;
        }

        public override bool ShouldShow(TTo obj, TContextTo context, fiGraphMetadata metadata) {
            return _control.ShouldShow(Cast<TFrom>(obj), Cast<TContextFrom>(context), metadata);
        }

        protected override TTo DoEdit(Rect rect, TTo obj, TContextTo context, fiGraphMetadata metadata) {
            // The inner control's result is cast back to TTo, so whatever it returns must also be
            // a TTo instance.
            return Cast<TTo>(_control.Edit(rect, Cast<TFrom>(obj), Cast<TContextFrom>(context), metadata));
        }

        protected override float DoGetHeight(TTo obj, TContextTo context, fiGraphMetadata metadata) {
            return _control.GetHeight(Cast<TFrom>(obj), Cast<TContextFrom>(context), metadata);
        }
    }
}
