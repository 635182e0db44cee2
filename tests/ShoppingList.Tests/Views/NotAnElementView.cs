/*
 * Found by name for NotAnElementViewModel, yet rejected as a non-element.
 */
namespace ShoppingList.Tests.Views
{
    public class NotAnElementView
    {
    }
}
