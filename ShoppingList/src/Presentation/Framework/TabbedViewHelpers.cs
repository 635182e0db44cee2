/*
 * Attached Children property that copies a bound sequence of pages into a TabbedPage's Children
 * collection, so the tabs can be supplied through a binding.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace ShoppingList.Presentation.Framework
{
    public static class TabbedViewHelpers
    {
        public static readonly BindableProperty ChildrenProperty = BindableProperty.CreateAttached(
            propertyName: "Children",
            returnType: typeof(IEnumerable<Page>),
            declaringType: typeof(TabbedViewHelpers),
            defaultValue: default(IEnumerable<Page>),
            propertyChanged: (d, oldValue, newValue) =>
            {
                // On any object other than a TabbedPage the value is stored but has no visible
                // effect.
                if (!(d is TabbedPage ctl))
                    return;

                var items = (IEnumerable<Page>)newValue;

                // Each new value replaces all tabs, and null leaves the page with none. The
                // sequence is read once here, so later changes inside the same collection are not
                // seen until a different value is assigned.
                ctl.Children.Clear();
                if (items != null)
                    foreach (var i in items) ctl.Children.Add(i);
            });

        public static IEnumerable<Page> GetChildren(BindableObject obj)
        {
            return (IEnumerable<Page>)obj.GetValue(ChildrenProperty);
        }

        public static void SetChildren(BindableObject obj, IEnumerable<Page> value)
        {
            obj.SetValue(ChildrenProperty, value);
        }
    }
}
