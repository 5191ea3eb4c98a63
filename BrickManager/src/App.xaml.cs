using BrickManager.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrickManager
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        public App()
        {
            // The pages resolve their view models from the container, so it is filled first.
            IocContainer.Initialize();
            InitializeComponent();

            MainPage = new AppShell();
        }
    }
}
