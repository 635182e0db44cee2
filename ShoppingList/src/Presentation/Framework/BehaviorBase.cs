/*
 * Base for behaviors that keeps a reference to the element they are attached to and copies that
 * element's BindingContext onto the behavior, so bindings declared on the behavior resolve against
 * the same data. On attach it stores the element, copies any existing context, subscribes to later
 * context changes and only then calls the OnAttached hook.
 */
using Xamarin.Forms;

namespace ShoppingList.Presentation.Framework
{
    public class BehaviorBase<T> : Behavior<T> where T : BindableObject
    {
        public T AssociatedObject { get; private set; }

        protected virtual void OnAttached()
        { }

        public virtual void OnDetaching()
        { }

        protected override void OnAttachedTo(T bindable)
        {
            base.OnAttachedTo(bindable);
            AssociatedObject = bindable;

            // A null context is not copied at attach time; the subscription below picks up the
            // context once the element gets one.
            if (bindable.BindingContext != null)
                BindingContext = bindable.BindingContext;

            bindable.BindingContextChanged += OnBindingContextChanged;

            OnAttached();
        }

        protected override void OnDetachingFrom(T bindable)
        {
            // The hook runs before the handler is removed and AssociatedObject is cleared, so
            // overrides can still reach the element.
            OnDetaching();

            base.OnDetachingFrom(bindable);
            bindable.BindingContextChanged -= OnBindingContextChanged;
            AssociatedObject = null;
        }

        private void OnBindingContextChanged(object sender, System.EventArgs e)
        {
            OnBindingContextChanged();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Reads AssociatedObject, so this only works while attached; the subscription is
            // removed at detach before the reference is set to null.
            BindingContext = AssociatedObject.BindingContext;
        }
    }
}
