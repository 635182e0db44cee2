/*
 * Base view model that keeps one view for its lifetime. When that view is a Page, it forwards the
 * page's Appearing and Disappearing events to overridable hooks.
 */
using System;
using Xamarin.Forms;

namespace ShoppingList.Presentation.Framework
{
    public abstract class ViewModel : PropertyChangedBase, IViewAware
    {
        public Element View { get; private set; }

        public void AttachView(Element view)
        {
            // A second attach throws, so one instance cannot be bound to two views; ViewManager
            // reuses View to avoid reaching this.
            if (View != null)
                throw new InvalidOperationException("Already has a view");

            this.View = view;

            var page = view as Page;

            if (page != null)
            {
                page.Appearing += (o, e) => OnAppearing();
                page.Disappearing += (o, e) => OnDisappearing();
            }
        }

        protected virtual void OnAppearing()
        {
        }

        protected virtual void OnDisappearing()
        {
        }
    }
}
