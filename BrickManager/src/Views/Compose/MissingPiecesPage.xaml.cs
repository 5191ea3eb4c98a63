/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrickManager.Views.Compose
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MissingPiecesPage : ContentPage
    {
        public MissingPiecesPage()
        {
            // Builds the XAML-declared controls; they stay null until this runs.
            InitializeComponent();
        }
    }
}
