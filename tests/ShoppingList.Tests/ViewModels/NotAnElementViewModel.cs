/*
 * Its matching view exists but is not a Xamarin.Forms element.
 */
namespace ShoppingList.Tests.ViewModels
{
    public class NotAnElementViewModel
    {
    }
}
