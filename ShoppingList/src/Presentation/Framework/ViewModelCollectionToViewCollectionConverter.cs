/*
 * Converts a sequence of view models into a list of NavigationPages. Each wraps the page resolved
 * for one model through the static ViewManager, which must be assigned before the first
 * conversion. ConvertBack always throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Globalization;

namespace ShoppingList.Presentation.Framework
{
    public class ViewModelCollectionToViewCollectionConverter : IValueConverter
    {
        public static ViewManager ViewManager { get; set; }
        public static ViewModelCollectionToViewCollectionConverter Instance { get; } = new ViewModelCollectionToViewCollectionConverter();

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Values that are not sequences, and sequences of value types (which are not
            // IEnumerable<object>), convert to null.
            if (!(value is IEnumerable<object> models)) return null;

            // ToList builds the whole list once, and each conversion creates new NavigationPage
            // wrappers; a model that already has a view reuses that page inside the new wrapper.
            return models.Select(x =>
            {
                // The cast requires each resolved view to be a Page; any other Element throws
                // InvalidCastException.
                var contentView = (Page)ViewManager.CreateAndBindViewForModelIfNecessary(x);
                var navigationWrappedView = new NavigationPage(contentView);
                // The wrapper takes the inner page's title so it shows the same title.
                navigationWrappedView.Title = contentView.Title;
                return navigationWrappedView;
            }).ToList();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
