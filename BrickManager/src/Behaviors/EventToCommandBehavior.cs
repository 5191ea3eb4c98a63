/*
 * Forwards a view event, chosen by name at run time, to a bound command. OnAttachedTo finds the
 * event on the view's actual type, wraps OnEvent in a delegate of that event's handler type,
 * subscribes it, and keeps both in fields. OnDetachingFrom needs those same fields to unsubscribe.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace BrickManager.Behaviors
{
    /// <summary>
    /// Runs Command when the attached view raises the event named EventName, with the event's
    /// arguments as the command parameter. The behavior takes the view's BindingContext, so the
    /// command binds to the page's view model.
    /// </summary>
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty = BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        private EventInfo _eventInfo;
        private Delegate _handler;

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

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            // Behaviors do not inherit their view's binding context. It is copied here, and again
            // on every change, so a Command binding resolves against the page's view model.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnViewBindingContextChanged;

            // EventName is read only here, so a later change has no effect. A name the view's type
            // lacks gives null, and the next line then throws.
            _eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
            // OnEvent takes (object, object), so it can be bound to any handler type whose sender
            // and arguments are reference types, such as EventHandler<ItemTappedEventArgs>.
            _handler = GetType().GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(_eventInfo.EventHandlerType, this);
            _eventInfo.AddEventHandler(bindable, _handler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            _eventInfo.RemoveEventHandler(bindable, _handler);
            bindable.BindingContextChanged -= OnViewBindingContextChanged;
            base.OnDetachingFrom(bindable);
        }

        private void OnViewBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((View)sender).BindingContext;
        }

        private void OnEvent(object sender, object eventArgs)
        {
            // CanExecute receives the event arguments, so a command can decline some raises.
            if (Command != null && Command.CanExecute(eventArgs))
            {
                Command.Execute(eventArgs);
            }
        }
    }
}
