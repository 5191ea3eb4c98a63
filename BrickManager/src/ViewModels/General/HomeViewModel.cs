/*
 * Backs the home page with two commands that navigate into the compose routes.
 */
using System.Windows.Input;
using Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrickManager.ViewModels.General
{
    public class HomeViewModel : BaseViewModel
    {
        public ICommand OnStartComposeToolCommand { get; }

        public ICommand OnStartBrowseCatalogCommand { get; }

        public HomeViewModel()
        {
            OnStartComposeToolCommand = new Command(OnOnStartComposeToolCommand);
            OnStartBrowseCatalogCommand = new Command(OnOnStartBrowseCatalogCommand);
        }

        async void OnOnStartComposeToolCommand()
        {
            // Honours the flag stored by IntroViewModel's checkbox. It defaults to false, so the
            // intro page shows until the user opts out.
            if (Preferences.Get($"DontShowCollectSetPartsIntroPage", false))
            {
                await Shell.Current.GoToAsync("compose/collectSetOverview");
            }
            else
            {
                await Shell.Current.GoToAsync("compose/collectIntro");
            }
        }

        /// <summary>
        /// Goes to the same start route as a new compose set, but without the isCompose=1 query
        /// value.
        /// </summary>
        async void OnOnStartBrowseCatalogCommand() => await Shell.Current.GoToAsync("compose/collectStartNewSet");


    }
}
