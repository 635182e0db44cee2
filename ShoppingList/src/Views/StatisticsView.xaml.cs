/*
 * Statistics page whose only logic routes the hardware back key through the journal.
 */
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using GalaSoft.MvvmLight;

namespace ShoppingList.Views
{
    public partial class StatisticsView : PhoneApplicationPage
    {
        public StatisticsView()
        {
            InitializeComponent();
        }

        protected override void OnBackKeyPress(System.ComponentModel.CancelEventArgs e)
        {
            base.OnBackKeyPress(e);
            if (NavigationService.CanGoBack)
            {
                // Cancelling the default handling and calling GoBack returns to the previous page;
                // with an empty journal the key keeps its default behaviour.
                e.Cancel = true;
                NavigationService.GoBack();
            }

        }
    }
}
