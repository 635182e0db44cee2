/*
 * Creates views for model objects, binds views to view models, and responds when a bindable
 * location's model is replaced.
 */
using ShoppingList.Presentation.Behaviors;
using Xamarin.Forms;

namespace ShoppingList.Presentation.Framework
{
    public interface IViewManager
    {
        void OnModelChanged(BindableObject targetLocation, object oldValue, object newValue);
        Element CreateViewForModel(object model);
        void BindViewToModel(Element view, object viewModel);
        Element CreateAndBindViewForModelIfNecessary(object model);
    }
}
