/*
 * Builds a ViewManager that looks for views in the test assembly and creates them through their
 * parameterless constructors. One test checks that a model in the ViewModels namespace maps to the
 * same-named view in Views and is set as that view's BindingContext. The other test checks the
 * three lookup failures: a type name without the ViewModel suffix, a model with no matching view,
 * and a matching view that is not a Xamarin.Forms element.
 */
using System.Collections.Generic;
using System.Reflection;
using ShoppingList.Presentation.Framework;
using ShoppingList.Tests.ViewModels;
using Xamarin.Forms;
using Xunit;

namespace ShoppingList.Tests
{
    public class ViewManagerTests
    {
        private class Sample { }

        private static ViewManager Create() => new ViewManager(new ViewManagerConfig
        {
            ViewAssemblies = new List<Assembly> { typeof(ViewManagerTests).Assembly },
            ViewFactory = t => System.Activator.CreateInstance(t.AsType()),
        });

        [Fact]
        public void AViewIsNamedFromItsModelsNameAndNamespace()
        {
            var model = new SampleViewModel();

            var view = Create().CreateAndBindViewForModelIfNecessary(model);

            Assert.IsType<Views.SampleView>(view);
            Assert.Same(model, view.BindingContext);
        }

        [Fact]
        public void AModelWithoutTheSuffixOrWithoutAViewElementCannotBeShown()
        {
            var manager = Create();

            // Sample lacks the ViewModel suffix, MissingViewModel has no Views counterpart, and
            // NotAnElementViewModel maps to a plain class.
            Assert.Contains("Unable to transform", Assert.Throws<StyletViewLocationException>(() => manager.CreateViewForModel(new Sample())).Message);
            Assert.Contains("Unable to find", Assert.Throws<StyletViewLocationException>(() => manager.CreateViewForModel(new MissingViewModel())).Message);
            Assert.Contains("wasn't a class derived", Assert.Throws<StyletViewLocationException>(() => manager.CreateViewForModel(new NotAnElementViewModel())).Message);
        }
    }
}
