/*
 * Code-behind whose constructor only builds the view from its build-time-compiled XAML.
 */
using Xamarin.Forms.Xaml;

namespace BrickManager.Views.General
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowImage
    {
        public ShowImage()
        {
            InitializeComponent();
        }
    }
}
