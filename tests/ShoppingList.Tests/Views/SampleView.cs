/*
 * A ContentView, so it can be created and bound for SampleViewModel.
 */
using Xamarin.Forms;

namespace ShoppingList.Tests.Views
{
    public class SampleView : ContentView
    {
    }
}
