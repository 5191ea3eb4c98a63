using BrickManager.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrickManager.Views.Compose
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PartOverview : ContentPage
    {
        public PartOverview()
        {
            InitializeComponent();
        }
    }
}
