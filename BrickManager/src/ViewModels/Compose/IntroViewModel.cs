/*
 * Backs the intro page of the set-parts collecting tool. One command starts a new set in compose
 * mode, and another opens the overview of existing sets. The checkbox stores a flag that
 * HomeViewModel reads to skip this page on later visits.
 */
using System.Windows.Input;
using AutoMapper;
using Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrickManager.ViewModels.Compose
{
    public class IntroViewModel : BaseViewModel
    {
        private readonly IMapper _mapper;
        private bool _isDontShowAgainChecked;
        public ICommand StartNewSetCommand { get; }
        public ICommand ContinueExistingSetCommand { get; }

        public IntroViewModel(IMapper mapper)
        {
            _mapper = mapper;
            Title = "Collect set parts";

            StartNewSetCommand = new Command(OnStartNewSetCommand);
            ContinueExistingSetCommand = new Command(OnContinueExistingSetCommand);
        }

        public bool IsDontShowAgainChecked
        {
            get => _isDontShowAgainChecked;
            set
            {
                _isDontShowAgainChecked = value;
                // The value is saved and the message is sent on every toggle, so the choice
                // persists across restarts and any subscriber to the message can react at once.
                Preferences.Set($"DontShowCollectSetPartsIntroPage", value);
                MessagingCenter.Send<object>(this, "DontShowCollectSetPartsIntroPage");
                OnPropertyChanged(nameof(IsDontShowAgainChecked));
            }
        }

        private async void OnStartNewSetCommand() => await Shell.Current.GoToAsync("compose/collectStartNewSet?isCompose=1");

        private async void OnContinueExistingSetCommand() => await Shell.Current.GoToAsync("compose/collectSetOverview");
    }
}
