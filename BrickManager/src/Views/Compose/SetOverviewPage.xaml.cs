/*
 * Code-behind that lets the back button close the sort popup instead of leaving the page.
 */
using BrickManager.ViewModels.Compose;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrickManager.Views.Compose
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetOverviewPage : ContentPage
    {
        private SetOverviewViewModel _viewModel;
        public SetOverviewPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent; a non-matching BindingContext type throws here.
            _viewModel = (SetOverviewViewModel)BindingContext;
        }

        protected override bool OnBackButtonPressed()
        {
            if (_viewModel.IsSortPopupOpen)
            {
                _viewModel.IsSortPopupOpen = false;
                // True consumes the back press, keeping the page open.
                return true;
            }
            return false;
        }
    }
}
