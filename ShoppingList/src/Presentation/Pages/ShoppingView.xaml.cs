/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ShoppingList.Presentation.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShoppingView : ContentPage
	{
		public ShoppingView ()
		{
			// Builds the controls declared in the XAML markup.
			InitializeComponent ();
		}
	}
}
