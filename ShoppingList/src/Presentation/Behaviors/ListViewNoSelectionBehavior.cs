/*
 * Resets the list's selection to null every time an item is selected, so no row stays selected.
 * The handler is removed on detaching.
 */
using ShoppingList.Presentation.Framework;
using Xamarin.Forms;

namespace ShoppingList.Presentation.Behaviors
{
    public class ListViewNoSelectionBehavior : BehaviorBase<ListView>
    {
        protected override void OnAttached()
        {
            AssociatedObject.ItemSelected += ItemSelected;
        }

        public override void OnDetaching()
        {
            AssociatedObject.ItemSelected -= ItemSelected;
        }

        private void ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            AssociatedObject.SelectedItem = null;
        }
    }
}
