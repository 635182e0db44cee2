/*
 * Lets an object receive and expose the view element attached to it.
 */
using Xamarin.Forms;

namespace ShoppingList.Presentation.Framework
{
    public interface IViewAware
    {
        Element View { get; }
        void AttachView(Element view);
    }
}
