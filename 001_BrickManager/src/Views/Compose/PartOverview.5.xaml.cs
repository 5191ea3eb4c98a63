using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.PopupLayout;

namespace BrickManager.Views.Compose
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PartOverview : ContentPage
	{
		public PartOverview()
		{
			// Builds the three-tip grid from the XAML, compiled at build time.
			InitializeComponent();
		}
	}
}
