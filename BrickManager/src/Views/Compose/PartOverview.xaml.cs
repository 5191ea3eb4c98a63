/*
 * Sizes and templates three popups from the display metrics, shows the help popup on the first
 * visit, and closes any open popup on back before letting navigation proceed.
 */
using BrickManager.ViewModels.Compose;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrickManager.Views.Compose
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartOverview : ContentPage
    {
        PartOverviewViewModel _viewModel;
        public PartOverview()
        {
            InitializeComponent();
            // Runs after InitializeComponent because the XAML sets the binding context; any other
            // context type would throw here.
            _viewModel = (PartOverviewViewModel)BindingContext;

            // Pixels divided by density give device-independent units: 1080 px at density 3 is
            // 360, so the popups request 320.
            var width = DeviceDisplay.MainDisplayInfo.Width / DeviceDisplay.MainDisplayInfo.Density;
            var height = DeviceDisplay.MainDisplayInfo.Height / DeviceDisplay.MainDisplayInfo.Density;
            var widthRequest = width - 40;

            popupHelp.PopupView.HeaderTemplate = new DataTemplate(CreateTipsHeader);
            popupColorFilter.PopupView.HeaderTemplate = new DataTemplate(CreateColorPopupHeaderView);
            popupColorFilter.PopupView.ContentTemplate = new DataTemplate(CreateColorPopupContentView);
            popupSortBy.PopupView.HeaderTemplate = new DataTemplate(new SortHeaderTemplate().LoadDataTemplate);
            popupSortBy.PopupView.ContentTemplate = CreateSortByPopupTemplate();

            popupHelp.PopupView.WidthRequest = widthRequest;
            popupColorFilter.PopupView.WidthRequest = widthRequest;
            popupColorFilter.PopupView.HeightRequest = height * 0.7;

            var isPopupDisplayed = Preferences.ContainsKey("IsDisplayedHelpPopupPartOverview");
            if (!isPopupDisplayed)
            {
                // Only the key's presence is checked, so setting it before showing means the help
                // appears only once.
                Preferences.Set("IsDisplayedHelpPopupPartOverview", true);
                popupHelp.Show(false);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // The color filter is checked first, so with both popups open one press closes only it
            // and consumes the press.
            if (_viewModel.IsColorFilterPopupOpen)
            {
                _viewModel.IsColorFilterPopupOpen = false;
                return true;
            }
            if (_viewModel.IsSortByPopupOpen)
            {
                _viewModel.IsSortByPopupOpen = false;
                return true;
            }
            // Returning false lets the default back navigation proceed.
            _viewModel.OnBackCommand(true);
            return false;
        }
    }
}
