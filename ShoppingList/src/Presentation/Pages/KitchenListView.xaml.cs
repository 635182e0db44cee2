/*
 * Code-behind for a Xamarin.Forms content page whose layout is defined in XAML compiled at build
 * time.
 */
using ShoppingList.Presentation.Converters;
using ShoppingList.Presentation.Framework;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ShoppingList.Presentation.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class KitchenListView : ContentPage
    {
        public KitchenListView()
        {
            // Builds the controls declared in the XAML, so named elements stay null until this
            // call returns.
            InitializeComponent();
        }
    }
}
