/*
 * Code-behind for the tabbed shell page, whose layout comes from compiled XAML.
 */
using ShoppingList.Presentation.Framework;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ShoppingList.Presentation.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ShellView : TabbedPage
	{
		public ShellView()
		{
			InitializeComponent();
		}
	}
}
