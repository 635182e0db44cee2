/*
 * Fills a tabbed page's tabs from a bindable collection of pages. When the collection is replaced,
 * the behavior attaches or its binding context changes, the page's children are cleared and
 * rebuilt in collection order. A null collection leaves no tabs.
 */
using System.Collections.Generic;
using ShoppingList.Presentation.Framework;
using Xamarin.Forms;

namespace ShoppingList.Presentation.Behaviors
{
    public class TabbedPageChildrenBehavior : BehaviorBase<TabbedPage>
    {
        public static readonly BindableProperty ChildrenListProperty =
            BindableProperty.Create("ChildrenList", typeof(IEnumerable<Page>), typeof(TabbedPageChildrenBehavior), default(IEnumerable<Page>), BindingMode.OneWay, null, (d, oldValue, newValue) => { ((TabbedPageChildrenBehavior)d).UpdateChildren(); });

        protected override void OnAttached()
        {
            base.OnAttached();
            UpdateChildren();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            UpdateChildren();
        }

        public IEnumerable<Page> ChildrenList
        {
            get => (IEnumerable<Page>) GetValue(ChildrenListProperty);
            set => SetValue(ChildrenListProperty, value);
        }

        private void UpdateChildren()
        {
            // Updates arriving before attachment are skipped, and OnAttached rebuilds once the
            // page is known.
            if (AssociatedObject != null)
            {
                AssociatedObject.Children.Clear();
                if (ChildrenList != null)
                {
                    foreach (var child in ChildrenList)
                        AssociatedObject.Children.Add(child);
                }
            }
        }
    }
}
