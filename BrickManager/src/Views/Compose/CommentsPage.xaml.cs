/*
 * Page code-behind that keeps its XAML-assigned view model and runs that model's back command
 * whenever the page disappears.
 */
using BrickManager.ViewModels.Compose;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrickManager.Views.Compose
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommentsPage : ContentPage
    {
        private CommentsViewModel viewModel;

        public CommentsPage()
        {
            InitializeComponent();

            // Must follow InitializeComponent, which sets BindingContext from the markup.
            viewModel = (CommentsViewModel)BindingContext;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            // Runs on every disappearance, not just back navigation.
            viewModel.OnBackCommand();
        }
    }
}
