/*
 * Code-behind for a XAML content page; its constructor loads the compiled markup and adds no
 * logic.
 */
using BrickManager.ViewModels.Catalog;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrickManager.Views.Catalog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetInfoPage : ContentPage
    {
        public SetInfoPage()
        {
            // Builds the XAML-declared elements, so named elements are usable only after this
            // call.
            InitializeComponent();
        }
    }
}
