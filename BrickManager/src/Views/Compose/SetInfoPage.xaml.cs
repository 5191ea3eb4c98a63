/*
 * Backs a XAML-compiled Forms content page whose constructor only builds its markup.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrickManager.Views.Compose
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetInfoPage : ContentPage
    {
        public SetInfoPage()
        {
            // Without this call, the page stays empty.
            InitializeComponent();
        }
    }
}
