using BrickManager.ViewModels.Compose;
using BrickManager.Views.Models;
using Xamarin.Forms;

namespace BrickManager.Views.Compose
{
	public partial class PartOverview : ContentPage
	{
		/// <summary>
		/// Row buttons reach their commands through this page's BindingContext, named
		/// PartOverviewPage.
		/// </summary>
		public PartOverview ()
		{

		}
	}
}
