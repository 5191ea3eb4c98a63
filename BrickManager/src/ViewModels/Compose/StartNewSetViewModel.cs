/*
 * Takes a set number and version from the user, checks both, and looks the set up through
 * RebrickableApiClient. The result is mapped to SetInfo and stored as JSON under "ComposeSetTemp",
 * where the next page reads it. Navigation then goes to the catalog or the compose set-info page,
 * depending on whether an isCompose query value was supplied.
 */
using AutoMapper;
using Rebrickable.Api;
using Rebrickable.Api.Reponses;
using Acr.UserDialogs;
using Newtonsoft.Json;
using System;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Models;
using BrickManager.Configuration;

namespace BrickManager.ViewModels.Compose
{
    /// <summary>
    /// Shell fills IsCompose from the "isCompose" query parameter. SetOverviewViewModel passes "1"
    /// when starting a new set.
    /// </summary>
    [QueryProperty(nameof(IsCompose), "isCompose")]
    public class StartNewSetViewModel : BaseViewModel
    {
        private readonly IMapper _mapper;

        public StartNewSetViewModel(IMapper mapper)
        {
            _mapper = mapper;
            Title = "Collect set parts";
            FindSetCommand = new Command(OnFindSetCommand);
        }

        public ICommand StartSetCommand { get; }
        public ICommand FindSetCommand { get; }

        private string _isCompose;
        private string _setNumber = "";
        /// <summary>
        /// The version field starts at "1".
        /// </summary>
        private string _setNumberVersion = "1";
        private SetInfo _setInfo = new SetInfo();

        public string IsCompose 
        { 
            get { return _isCompose; }
            set { _isCompose = Uri.UnescapeDataString(value); }
        }

        /// <summary>
        /// Both getters trim, so surrounding spaces never reach validation or the lookup.
        /// </summary>
        public string SetNumber { get { return _setNumber.Trim(); } set { _setNumber = value; OnPropertyChanged("SetNumber"); } }
        public string SetNumberVersion { get { return _setNumberVersion.Trim(); } set { _setNumberVersion = value; OnPropertyChanged("SetNumberVersion"); } }
        public SetInfo SetInfo { get { return _setInfo; } set { _setInfo = value; OnPropertyChanged("SetInfo"); } }
        /// <summary>
        /// Combines the trimmed number and version through SettingConstants.GetSetNumber. That
        /// combined value is used for the existence check, the API lookup and navigation.
        /// </summary>
        public string SetNumberComplete { get { return SettingConstants.GetSetNumber(SetNumber, SetNumberVersion); } }

        private async void OnFindSetCommand()
        {
            // Any non-empty isCompose value turns on compose mode.
            var isCompose = !string.IsNullOrEmpty(IsCompose);

            // Both fields must parse as integers: "10179" and "1" pass, while "10179-1" in the
            // number field fails.
            var isValidInput = !string.IsNullOrWhiteSpace(SetNumber) && !string.IsNullOrWhiteSpace(SetNumberVersion) && int.TryParse(SetNumber, out _) && int.TryParse(SetNumberVersion, out _);
            if (!isValidInput)
            {
                await Acr.UserDialogs.UserDialogs.Instance.AlertAsync("Please enter a valid set number.", "Oops", null, null);
                return;
            }

            // Only in compose mode is a set refused when a "ComposeSet" entry for it already
            // exists.
            if (isCompose && Preferences.ContainsKey("ComposeSet" + SetNumberComplete))
            {
                await Acr.UserDialogs.UserDialogs.Instance.AlertAsync($"Set {SetNumberComplete} already exists. Choose \'Continue an existing set\' to continue working on set {SetNumberComplete}.", "Oops", null, null);
                return;
            }

            UserDialogs.Instance.ShowLoading("Getting set information, please wait...", MaskType.Black);
            var response = await RebrickableApiClient.GetSetBySetNumber(SetNumberComplete);
            // A null response hides the overlay and stops without navigating.
            if (response == null)
            {
                UserDialogs.Instance.HideLoading();
                return;
            }

            var setInfo = _mapper.Map<SetInfo>(response);
            Preferences.Set("ComposeSetTemp", JsonConvert.SerializeObject(setInfo));
            UserDialogs.Instance.HideLoading();
            if (!isCompose)
            {
                await Shell.Current.GoToAsync($"compose/catalogShowSetInfo?setNumber={SetNumberComplete}");
            }
            else
            {
                await Shell.Current.GoToAsync($"compose/collectShowSetInfo?setNumber={SetNumberComplete}");
            }

            // Only the number is cleared after navigation; the version keeps its value.
            SetNumber = "";
        }
    }
}
