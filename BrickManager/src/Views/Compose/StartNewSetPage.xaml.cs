/*
 * Only loads the page's compiled XAML layout; it has no logic of its own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrickManager.Views.Compose
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartNewSetPage : ContentPage
    {
        public StartNewSetPage()
        {
            InitializeComponent();
        }
    }
}
