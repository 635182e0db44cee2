/*
 * Has no matching type under Views, so view lookup fails.
 */
namespace ShoppingList.Tests.ViewModels
{
    public class MissingViewModel
    {
    }
}
