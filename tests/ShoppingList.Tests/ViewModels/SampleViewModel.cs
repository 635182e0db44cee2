/*
 * Maps by name to Views.SampleView, which the manager creates and binds.
 */
namespace ShoppingList.Tests.ViewModels
{
    public class SampleViewModel
    {
    }
}
