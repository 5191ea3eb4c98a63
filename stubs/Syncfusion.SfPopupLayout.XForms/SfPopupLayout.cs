// Stand-in for Syncfusion's popup layout (not served here). Only the members Brick Manager sets.
// When opened, the popup view builds its header and content from its templates inside itself, so
// they take the page's BindingContext, with a close button and an accept button that runs
// AcceptCommand; closing empties it again.
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public enum AutoSizeMode { None, Height, Width, Both }

    public class SfPopupLayout : ContentView
    {
        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPopupLayout), false, BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => ((SfPopupLayout)bindable).PopupView?.Build((bool)newValue));

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        /// <summary>
        /// The popup view is made the layout's own Content, whereas Syncfusion keeps PopupView
        /// separate from the Content it lays over.
        /// </summary>
        public PopupView PopupView
        {
            get => (PopupView)Content;
            set => Content = value;
        }

        public bool ClosePopupOnBackButtonPressed { get; set; }

        /// <summary>
        /// isFullScreen is ignored here, whereas Syncfusion's Show(true) opens the popup full
        /// screen.
        /// </summary>
        public void Show(bool isFullScreen) => IsOpen = true;
    }

    public class PopupView : ContentView
    {
        public static readonly BindableProperty AcceptCommandProperty = BindableProperty.Create(nameof(AcceptCommand), typeof(ICommand), typeof(PopupView));

        public ICommand AcceptCommand
        {
            get => (ICommand)GetValue(AcceptCommandProperty);
            set => SetValue(AcceptCommandProperty, value);
        }

        public DataTemplate HeaderTemplate { get; set; }
        public DataTemplate ContentTemplate { get; set; }
        public bool ShowCloseButton { get; set; } = true;
        public bool ShowFooter { get; set; } = true;
        public string AcceptButtonText { get; set; } = "ACCEPT";
        public AutoSizeMode AutoSizeMode { get; set; }

        internal void Build(bool isOpen)
        {
            if (!isOpen)
            {
                Content = null;
                return;
            }

            var layout = new StackLayout();
            if (ShowCloseButton)
            {
                layout.Children.Add(new Button { Text = "X", HorizontalOptions = LayoutOptions.End, Command = new Command(Close) });
            }
            if (HeaderTemplate != null)
            {
                layout.Children.Add((View)HeaderTemplate.CreateContent());
            }
            if (ContentTemplate != null)
            {
                layout.Children.Add((View)ContentTemplate.CreateContent());
            }
            if (ShowFooter)
            {
                layout.Children.Add(new Button { Text = AcceptButtonText, Command = new Command(() => { AcceptCommand?.Execute(null); Close(); }) });
            }
            Content = layout;
        }

        void Close() => ((SfPopupLayout)Parent).IsOpen = false;
    }
}
