/*
 * Sets a fixed row height on the attached list when it is attached: 50 for a device scaling factor
 * below 2, otherwise 40.
 */
using ShoppingList.Presentation.Framework;
using Xamarin.Forms;

namespace ShoppingList.Presentation.Behaviors
{
    public class ItemListHeightBehavior : BehaviorBase<ListView>
    {
        protected override void OnAttached()
        {
            if (Device.Info.ScalingFactor < 2)
            {
                AssociatedObject.RowHeight = 50;
            }
            else
            {
                AssociatedObject.RowHeight = 40;
            }
        }
    }
}
