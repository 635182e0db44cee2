using System.Collections.ObjectModel;
using System.ComponentModel;
using ShoppingList.Utils;
using Xamarin.Forms;

namespace ShoppingList.Presentation.Pages
{
    // A ListCategoryViewModel is really a group of list items
    // It functions like a category for the user, but may actually be presented
    // differently. Eg a pseudo category for one-off items
    public class ListCategoryViewModel : ObservableCollection<ListItemViewModel>
    {
        /// <summary>
        /// Raises change notification only on a real change, through the collection's own
        /// PropertyChanged.
        /// </summary>
        private bool _isSelected;

        public ListGrouping Group { get; }
        public string Name => Group.Name;
        public string DisplayName { get; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value == _isSelected)
                    return;
                _isSelected = value;
                OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }

        public ListCategoryViewModel(ListGrouping @group)
        {
            Group = group;
            // One-off items get a fixed title since their grouping carries no name.
            if (group.IsOneOff)
            {
                DisplayName = "One-Off Items";
            }
            else
            {
                // Blank or whitespace category names show as "(None)".
                DisplayName = string.IsNullOrWhiteSpace(group.Name) ? "(None)" : group.Name;
            }
        }
    }
}
