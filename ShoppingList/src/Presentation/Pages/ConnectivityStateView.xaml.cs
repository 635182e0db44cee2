/*
 * Code-behind for a connectivity status view that only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ShoppingList.Presentation.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConnectivityStateView : ContentView
    {
        public ConnectivityStateView()
        {
            InitializeComponent();
        }
    }
}
