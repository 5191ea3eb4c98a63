/*
 * Shows a set summary held in Preferences under ComposeSetTemp. On continue, it fetches the set's
 * part list from the Rebrickable API, stores it and opens the parts page. GetSetFromApi writes
 * three entries: the summary under ComposeSetInfo plus the number, the non-spare parts under
 * ComposeSet plus the number, and the number added to the comma-separated ComposeAllSets list.
 * PartOverviewViewModel reads the first two under the same keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AutoMapper;
using Models;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrickManager.ViewModels.Compose
{
    [QueryProperty(nameof(SetNumber), "setNumber")]
    public class SetInfoViewModel : BaseViewModel
    {
        private string _setNumber;
        private SetInfo _setInfo;
        private readonly IMapper _mapper;

        public SetInfo SetInfo
        {
            get => _setInfo;
            set
            {
                _setInfo = value;
                OnPropertyChanged(nameof(SetInfo));
            }
        }

        public ICommand ContinueCommand { get; set; }

        public SetInfoViewModel(IMapper mapper)
        {
            _mapper = mapper;
            ContinueCommand = new Command(OnContinueCommand);
        }

        public string SetNumber
        {
            get => _setNumber;
            set
            {
                // Only the title uses the unescaped query value; the summary comes from the
                // temporary entry, not from this number.
                _setNumber = Uri.UnescapeDataString(value);
                Title = "Set " + _setNumber;
                
                var setInfoTempJson = Preferences.Get("ComposeSetTemp", "");
                SetInfo = JsonConvert.DeserializeObject<SetInfo>(setInfoTempJson);
            }
        }

        private async void OnContinueCommand()
        {
            // If nothing was stored, stay on this page; the client has already told the user why.
            if (!await GetSetFromApi())
            {
                return;
            }

            // The user has added a set so update the sets list
            MessagingCenter.Send<object>(this, "UpdateSetsEvent");

            await Shell.Current.Navigation.PopAsync(false); // this page
            await Shell.Current.Navigation.PopAsync(false); // the AddSet page

            // Uses the summary's Number, the same key GetSetFromApi saved under.
            await Shell.Current.GoToAsync($"compose/collectSetParts?setNumber={_setInfo.Number}");
        }

        private async Task<bool> GetSetFromApi()
        {
            UserDialogs.Instance.ShowLoading("Getting parts, please wait...", MaskType.Black);

            // _setNumber is null when no query value arrived, and an empty string is sent instead.
            var list = await Rebrickable.Api.RebrickableApiClient.GetPartListBySetNumber(_setNumber ?? "");

            // If no part list comes back, nothing is stored and the caller stays on this page.
            if (list == null)
            {
                UserDialogs.Instance.HideLoading();
                return false;
            }

            var parts = _mapper.Map<List<PartSetInfo>>(list.Results);

            // Drops spare parts and orders the rest by colour name and then part name.
            parts = (from p in parts where !p.IsSpare orderby p.Color.Name, p.Part.Name select p).ToList();

            var setInfoTempJson = Preferences.Get("ComposeSetTemp", "");
            // Copies the temporary summary unchanged into the per-set key, which is named from
            // _setInfo.Number rather than the navigation number.
            Preferences.Set($"ComposeSetInfo{_setInfo.Number}", setInfoTempJson);

            var set = new Set { Parts = parts };
            var serialized = JsonConvert.SerializeObject(set);
            Preferences.Set($"ComposeSet{_setInfo.Number}", serialized);

            // Adds the number to the list only once: a list 10255-1,42100-1 with 10255-1 stays the
            // same, and an empty list becomes just the number.
            var allSets = Preferences.Get("ComposeAllSets", string.Empty);
            if (!string.IsNullOrEmpty(allSets))
            {
                var numbers = allSets.Split(',');
                if (!numbers.Contains(_setInfo.Number))
                {
                    allSets += $",{_setInfo.Number}";
                }
            }
            else
            {
                allSets = _setInfo.Number;
            }
            Preferences.Set("ComposeAllSets", allSets);

            UserDialogs.Instance.HideLoading();
            return true;
        }
    }
}
