/*
 * Code-behind for a Xamarin.Forms page whose content is declared in XAML.
 */
using Xamarin.Forms;

namespace BrickManager.Views.Compose
{
    public partial class IntroPage : ContentPage
    {
        public IntroPage()
        {
            // Builds the XAML-declared controls, which must exist before anything uses them.
            InitializeComponent();
        }
    }
}
