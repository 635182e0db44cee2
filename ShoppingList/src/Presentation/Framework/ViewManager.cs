/*
 * Finds a view for a view model by naming convention and binds the two together. The model type's
 * full name is rewritten by the first matching namespace transformation, and then the view-model
 * suffix is swapped for the view suffix. The resulting name is looked up in the configured
 * assemblies, then in the model's own assembly. The type found is created through the supplied
 * factory, gets the model as BindingContext and, if the model is IViewAware, is attached to it.
 * OnModelChanged drives this from a property change and writes the result into the ViewProperties
 * content property. A model that already holds a view gets that view back.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using Xamarin.Forms;
using System.Text.RegularExpressions;

namespace ShoppingList.Presentation.Framework
{
    /// <summary>
    /// Constructor input for ViewManager; the constructor throws if either member is null.
    /// </summary>
    public class ViewManagerConfig
    {
        public Func<TypeInfo, object> ViewFactory { get; set; }
        public List<Assembly> ViewAssemblies { get; set; }
    }

    public class ViewManager : IViewManager
    {
        private Func<TypeInfo, object> _viewFactory;
        private List<Assembly> _viewAssemblies;

        public Func<TypeInfo, object> ViewFactory
        {
            get { return _viewFactory; }
            set
            {
                _viewFactory = value ?? throw new ArgumentNullException();
            }
        }

        public List<Assembly> ViewAssemblies
        {
            get { return _viewAssemblies; }
            set { _viewAssemblies = value ?? throw new ArgumentNullException(); }
        }

        /// <summary>
        /// Each key is a model namespace prefix and each value is its replacement; when several
        /// keys match, the first in the dictionary's enumeration order is used.
        /// </summary>
        private Dictionary<string, string> _namespaceTransformations = new Dictionary<string, string>();

        public Dictionary<string, string> NamespaceTransformations
        {
            get { return _namespaceTransformations; }
            set { _namespaceTransformations = value ?? throw new ArgumentNullException(); }
        }

        private string _viewNameSuffix = "View";

        public string ViewNameSuffix
        {
            get { return _viewNameSuffix; }
            set { _viewNameSuffix = value ?? throw new ArgumentNullException(); }
        }

        private string _viewModelNameSuffix = "ViewModel";

        public string ViewModelNameSuffix
        {
            get { return _viewModelNameSuffix; }
            set { _viewModelNameSuffix = value ?? throw new ArgumentNullException(); }
        }

        public ViewManager(ViewManagerConfig config)
        {
            // These checks name the config members in the exceptions before the property setters
            // see the values.
            if (config.ViewFactory == null)
                throw new ArgumentNullException("viewFactory");
            if (config.ViewAssemblies == null)
                throw new ArgumentNullException("viewAssemblies");

            ViewFactory = config.ViewFactory;
            ViewAssemblies = config.ViewAssemblies;
        }

        public virtual void OnModelChanged(BindableObject targetLocation, object oldValue, object newValue)
        {
            // For object this is a reference comparison, so assigning the same model again builds
            // no new view.
            if (oldValue == newValue)
                return;

            if (newValue != null)
            {
                var view = this.CreateAndBindViewForModelIfNecessary(newValue);
                // A Page is an Element but not a View, so a page resolved here is rejected rather
                // than placed as content.
                if (!(view is View))
                    throw new InvalidViewTypeException(string.Format("f:ViewProperties.Model=\"...\" tried to show a View of type '{0}', but that View does not derive from the View class. Make sure any Views you display using f:ViewProperties.Model=\"...\" derive from View", view.GetType().Name));

                ViewProperties.SetContentProperty(targetLocation, view);
            }
            else
            {
                ViewProperties.SetContentProperty(targetLocation, null);
            }
        }

        public virtual Element CreateAndBindViewForModelIfNecessary(object model)
        {
            var viewAware = model as IViewAware;
            // Returning the existing view means a model shown twice reuses its one view; a fresh
            // view would fail in ViewModel.AttachView, which throws on a second attach.
            if (viewAware != null && viewAware.View != null)
                return viewAware.View;

            return CreateAndBindViewForModel(model);
        }

        protected virtual Element CreateAndBindViewForModel(object model)
        {
            var view = this.CreateViewForModel(model);
            this.BindViewToModel(view, model);

            return view;
        }

        protected virtual Type ViewTypeForViewName(string viewName, IEnumerable<Assembly> extraAssemblies)
        {
            // The configured assemblies are searched before the extra ones and the first match
            // wins; Assembly.GetType returns null when it finds nothing, and that is filtered out.
            return ViewAssemblies.Concat(extraAssemblies)
                                 .Select(x => x.GetType(viewName))
                                 .Where(x => x != null)
                                 .FirstOrDefault();
        }

        protected virtual string ViewTypeNameForModelTypeName(string modelTypeName)
        {
            // The first transformation whose key is a namespace prefix of the name is applied, so, for example,
            // with the transformation A.B.C => D.E.F,
            // A.B.C.MyViewModel will become D.E.F.MyViewModel before being transformed into a view name.

            var retVal = modelTypeName;

            foreach (var tx in this.NamespaceTransformations)
            {
                // A dot is required after the key, so a key A.B matches A.B.X but not A.BC.X.
                if (retVal.StartsWith(tx.Key + "."))
                {
                    retVal = tx.Value + retVal.Substring(tx.Key.Length);
                    break;
                }
            }

            // Use a regex here - if the ViewModelNameSuffix isn't immediately before 
            // either the namespace separator of the element name, we don't do the replace.
            // Also, we use lookarounds to exclude the . and the . from being included in the match
            //
            // For example:
            // MyApp.ViewModels.TestViewModel becomes
            // MyApp.Views.TestView
            retVal = Regex.Replace(retVal, string.Format("(?<=.){0}(?=s?\\.)|{0}$", Regex.Escape(this.ViewModelNameSuffix)), Regex.Escape(this.ViewNameSuffix));

            // If neither a transformation nor the suffix rule changes anything, the name comes
            // back unchanged, and LocateViewForModel treats that as failure.
            return retVal;
        }

        protected virtual Type LocateViewForModel(Type modelType)
        {
            var modelName = modelType.FullName;
            var viewName = ViewTypeNameForModelTypeName(modelName);
            // An unchanged name would only find the model type itself, so it counts as a failure.
            if (modelName == viewName)
                throw new StyletViewLocationException(string.Format("Unable to transform ViewModel name {0} into a suitable View name", modelName), viewName);

            // The model's own assembly is added as a fallback after the configured assemblies.
            var type = ViewTypeForViewName(viewName, new[] { modelType.GetTypeInfo().Assembly });
            if (type == null)
                throw new StyletViewLocationException(string.Format("Unable to find a View with type {0}", viewName), viewName);

            return type;
        }

        public virtual Element CreateViewForModel(object model)
        {
            var type = LocateViewForModel(model.GetType()).GetTypeInfo();

            // Abstract types and types that are not Elements are refused before the factory is
            // called; the factory gets the TypeInfo, and its result is cast to Element.
            if (!type.IsAbstract && typeof(Element).GetTypeInfo().IsAssignableFrom(type))
            {
                return (Element)ViewFactory(type);
            }

            throw new StyletViewLocationException(String.Format("Found type for view: {0}, but it wasn't a class derived from UIElement", type.Name), type.Name);
        }

        public virtual void BindViewToModel(Element view, object viewModel)
        {
            // BindingContext is set before AttachView, so the view already holds its model when
            // the model's attach logic runs.
            if (view != null)
                view.BindingContext = viewModel;

            if (viewModel is IViewAware viewAware)
                viewAware.AttachView(view);
        }
    }

    public class StyletViewLocationException : Exception
    {
        /// <summary>
        /// Holds the view type name that was sought or found when location failed.
        /// </summary>
        public readonly string ViewTypeName;

        public StyletViewLocationException(string message, string viewTypeName)
            : base(message)
        {
            this.ViewTypeName = viewTypeName;
        }
    }

    public class InvalidViewTypeException : Exception
    {
        public InvalidViewTypeException(string message)
            : base(message)
        {
        }
    }
}
