/*
 * Shell view model that adds nothing to the inherited Title and IsBusy.
 */
using Models;

namespace BrickManager.ViewModels
{
    public class AppShellViewModel : BaseViewModel
    {
        public AppShellViewModel()
        {
        }
    }
}
