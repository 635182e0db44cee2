/*
 * Links a view's event to an ICommand by reflection. On attach it finds the event named by
 * EventName on the view's runtime type, builds a delegate to OnEvent of that event's handler type
 * and subscribes it. On detach it unsubscribes the stored delegate.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace ShoppingList.Presentation.Framework
{
    /// <summary>
    /// Executes Command whenever the attached view raises the event named by EventName, with the
    /// event's args as the command parameter.
    /// </summary>
    public class EventToCommandBehavior : BehaviorBase<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create("EventName", typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create("Command", typeof(ICommand), typeof(EventToCommandBehavior));

        private EventInfo eventInfo;
        private Delegate eventHandler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttached()
        {
            // An unknown name gives null here, and eventInfo.EventHandlerType then throws.
            // EventName therefore has to name a public event and be set before attaching.
            eventInfo = AssociatedObject.GetType().GetRuntimeEvent(EventName);
            // OnEvent's (object, EventArgs) parameters can bind to handler types whose args derive
            // from EventArgs.
            eventHandler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(AssociatedObject, eventHandler);
        }

        public override void OnDetaching()
        {
            eventInfo.RemoveEventHandler(AssociatedObject, eventHandler);
        }

        private void OnEvent(object sender, EventArgs e)
        {
            // The same args object goes to both CanExecute and Execute. With no command, or when
            // CanExecute is false, the event is dropped.
            if (Command != null && Command.CanExecute(e))
                Command.Execute(e);
        }
    }
}
