/*
 * Navigation for creating and editing shopping items, plus asynchronous alert and prompt calls
 * whose tasks yield each dialog's result.
 */
using ShoppingList.Domain;
using System.Threading.Tasks;

namespace ShoppingList.Presentation
{
    public interface INavigationController
    {
        void EditShoppingItem(ShoppingItem item);
        void CreateShoppingItem(string name = null);
        void CreateOneOffShoppingItem(string name = null);
        Task<bool> DisplayAlert(string title, string message, string accept, string cancel);
        Task<string> PromptForQuantity();
        Task<string> PromptForAisle(ShoppingItem item);
    }
}
