/*
 * Code-behind for a XAML-compiled resource dictionary whose constructor loads its resources
 * through InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrickManager.Themes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlueTheme : ResourceDictionary
    {
        public BlueTheme()
        {
            InitializeComponent();
        }
    }
}
