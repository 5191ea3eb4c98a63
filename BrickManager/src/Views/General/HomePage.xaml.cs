/*
 * Code-behind whose constructor builds the XAML-declared interface, compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace BrickManager.Views.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage
    {
        public HomePage()
        {
            InitializeComponent();
        }
    }
}
