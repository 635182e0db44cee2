/*
 * Declares a view whose state is two bindable properties, Text and Options, both two-way by
 * default. The CLR properties only pass through GetValue and SetValue. Text starts as an empty
 * string and Options starts as null.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace ShoppingList.Presentation.Controls
{
    public class AutoCompleteView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            propertyName: "Text",
            returnType: typeof(string),
            declaringType: typeof(AutoCompleteView),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.TwoWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Options has no default list, so anything reading it must handle null until a sequence is
        /// bound or assigned.
        /// </summary>
        public static readonly BindableProperty OptionsProperty = BindableProperty.Create(
            propertyName: "Options",
            returnType: typeof(IEnumerable<string>),
            declaringType: typeof(AutoCompleteView),
            defaultValue: default(IEnumerable<string>),
            defaultBindingMode: BindingMode.TwoWay);

        public IEnumerable<string> Options
        {
            get { return (IEnumerable<string>)GetValue(OptionsProperty); }
            set { SetValue(OptionsProperty, value); }
        }
    }
}
