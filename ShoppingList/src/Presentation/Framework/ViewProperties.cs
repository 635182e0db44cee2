using Xamarin.Forms;

namespace ShoppingList.Presentation.Framework
{
    /// <summary>
    /// Holds the view manager for XAML, and the attached Model property: setting it on a
    /// ContentView shows the view made for that model as the ContentView's content.
    /// </summary>
    public static class ViewProperties
    {
        public static IViewManager ViewManager { get; set; }

        public static bool InDesignMode { get; set; }

        public static readonly BindableProperty ModelProperty = BindableProperty.CreateAttached(
            propertyName: "Model",
            returnType: typeof(object),
            declaringType: typeof(ViewProperties),
            defaultValue: null,
            propertyChanged: (d, oldValue, newValue) => ViewManager.OnModelChanged(d, oldValue, newValue));

        public static object GetModel(BindableObject obj)
        {
            return obj.GetValue(ModelProperty);
        }

        public static void SetModel(BindableObject obj, object value)
        {
            obj.SetValue(ModelProperty, value);
        }

        public static void SetContentProperty(BindableObject targetLocation, Element view)
        {
            ((ContentView)targetLocation).Content = (View)view;
        }
    }
}
