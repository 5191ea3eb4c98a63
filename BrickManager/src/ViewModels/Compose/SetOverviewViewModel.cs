/*
 * Lists the sets saved on the device and lets the user sort, search, open, delete and start sets.
 * Saved sets live in preferences: "ComposeAllSets" holds a comma-separated list of set numbers,
 * and each number has a "ComposeSetInfo" JSON entry and a "ComposeSet" entry. _setsAll holds every
 * loaded set, and Sets is the sorted, filtered copy that ApplySortingAndFilter rebuilds after each
 * load, sort change, reverse toggle or search edit. Sort field and direction are kept in the
 * "SortField" and "SortReversed" preferences, so they outlast the page. Any "UpdateSetsEvent"
 * message reloads everything from preferences.
 */
using Models;
using BrickManager.Services;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BrickManager.ViewModels.Compose
{
    public class SetOverviewViewModel : BaseViewModel
    {
        private bool _isSortPopupOpen;
        private bool _reverseSortOrder;

        private readonly AutoMapper.IMapper _mapper;

        public SetOverviewViewModel(AutoMapper.IMapper mapper)
        {
            _mapper = mapper;
            SetSelectedCommand = new Command(OnSetSelectedCommand);
            DeleteSetCommand = new Command(OnDeleteSetCommand);
            NewSetCommand = new Command(OnNewSetCommand);
            ShowSortPopupCommand = new Command(OnShowSortPopupCommand);
            SortCommand = new Command(OnSortCommand);
            ReverseSortOrderCommand = new Command(OnReverseSortOrderCommand);
            FindMocsCommand = new Command(OnFindMocsCommand);
            ExportMissingPiecesCommand = new Command(OnExportMissingPiecesCommand);

            // Any sender that publishes "UpdateSetsEvent" makes this instance reload its sets from
            // preferences.
            MessagingCenter.Subscribe<object>(this, "UpdateSetsEvent", sender => UpdateSets());

            // RemoveEmptyEntries drops blank pieces: "" gives no sets, and "10179-1,,6000-1" gives
            // two.
            var allSets = Preferences.Get("ComposeAllSets", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string setNumberComplete in allSets)
            {
                var setInfo = JsonConvert.DeserializeObject<SetInfo>(Preferences.Get("ComposeSetInfo" + setNumberComplete, ""));
                // Sets whose info JSON is missing or deserializes to null are left out of the list
                // here.
                if (setInfo != null)
                {
                    _setsAll.Add(setInfo);
                }
            }

            var sortField = Preferences.Get("SortField", "DateChanged");
            ApplySortingAndFilter(sortField);
        }

        private Set _selectedSet = new Set();
        /// <summary>
        /// _setsAll is the full list and _sets the displayed view. The two can differ in order and
        /// in which sets they contain.
        /// </summary>
        private ObservableCollection<SetInfo> _setsAll = new ObservableCollection<SetInfo>();
        private ObservableCollection<SetInfo> _sets = new ObservableCollection<SetInfo>();
        private string _searchQuery = "";

        private void ApplySortingAndFilter(string sortField)
        {
            // The direction is read again from preferences on every call, so the stored value
            // replaces whatever the field held.
            _reverseSortOrder = Preferences.Get("SortReversed", false);
            var filteredSortedList = new List<SetInfo>();
            // In default direction, DateChanged sorts newest first, SetNumber ascending and
            // Progress highest first; the reverse flag flips each one. A sortField other than
            // these three leaves the list empty.
            if (sortField == "DateChanged")
            {
                if (!_reverseSortOrder)
                {
                    filteredSortedList = _setsAll.OrderByDescending(s => s.DateChanged).ToList();
                }
                else
                {
                    filteredSortedList = _setsAll.OrderBy(s => s.DateChanged).ToList();
                }
            }
            else if (sortField == "SetNumber")
            {
                if (!_reverseSortOrder)
                {
                    // The key is the number with its hyphens removed, parsed as an int: "10179-1"
                    // gives 101791 and "6000-2" gives 60002, so 6000-2 sorts first.
                    filteredSortedList = _setsAll.OrderBy(s => int.Parse(s.Number.Replace("-", ""))).ToList();
                }
                else
                {
                    filteredSortedList = _setsAll.OrderByDescending(s => int.Parse(s.Number.Replace("-", ""))).ToList();
                }
            }
            else if (sortField == "Progress")
            {
                if (!_reverseSortOrder)
                {
                    filteredSortedList = _setsAll.OrderByDescending(s => s.Progress).ToList();
                }
                else
                {
                    filteredSortedList = _setsAll.OrderBy(s => s.Progress).ToList();
                }
            }
            // Filtering runs after sorting. SearchQuery returns lowercase text, so a set matches
            // when its lowercased number or description contains the query.
            if (!string.IsNullOrEmpty(_searchQuery))
            {
                filteredSortedList = filteredSortedList.Where(s => s.Number.ToLower().Contains(SearchQuery) || s.Description.ToLower().Contains(SearchQuery)).ToList();
            }
            // A new collection replaces Sets, so the binding is refreshed through
            // OnPropertyChanged.
            Sets = new ObservableCollection<SetInfo>(filteredSortedList);
        }


        public ICommand SetSelectedCommand { get; set; }
        public ICommand DeleteSetCommand { get; set; }
        public ICommand NewSetCommand { get; set; }
        public ICommand ShowSortPopupCommand { get; set; }
        public ICommand SortCommand { get; set; }
        public ICommand ReverseSortOrderCommand { get; set; }
        public ICommand FindMocsCommand { get; set; }
        public ICommand ExportMissingPiecesCommand { get; set; }

        public ObservableCollection<SetInfo> Sets { get { return _sets; } set { _sets = value; OnPropertyChanged("Sets"); } }
        public Set SelectedSet { get { return _selectedSet; } set { _selectedSet = value; OnPropertyChanged("SelectedSet"); } }
        /// <summary>
        /// The three radio-button states are read from the stored sort field and are not raised by
        /// OnPropertyChanged here.
        /// </summary>
        public bool IsRadioButtonLastChangedChecked { get { return Preferences.Get("SortField", "DateChanged") == "DateChanged"; } }
        public bool IsRadioButtonSetNumberChecked { get { return Preferences.Get("SortField", "DateChanged") == "SetNumber"; } }
        public bool IsRadioButtonProgressChecked { get { return Preferences.Get("SortField", "DateChanged") == "Progress"; } }
        /// <summary>
        /// Every change to the query re-sorts and re-filters with the stored sort field.
        /// </summary>
        public string SearchQuery { get { return _searchQuery.ToLower(); } set { _searchQuery = value; var sortField = Preferences.Get("SortField", "DateChanged"); ApplySortingAndFilter(sortField); OnPropertyChanged("SearchQuery"); } }
        public bool IsSortPopupOpen { get { return _isSortPopupOpen; } set { _isSortPopupOpen = value; OnPropertyChanged("IsSortPopupOpen"); } }

        private async void OnSetSelectedCommand(object o)
        {
            if (o == null)
            {
                return;
            }

            var setInfo = (SetInfo)o;

            // A set appears in the list through its "ComposeSetInfo" entry, but opening it also
            // needs its "ComposeSet" entry. Without it, an alert is shown and the selection is
            // cleared.
            if (Preferences.ContainsKey("ComposeSet" + setInfo.Number) == false)
            {
                await Acr.UserDialogs.UserDialogs.Instance.AlertAsync("Error getting set data.", "Oops", null, null);
                SelectedSet = null;
                return;
            }

            SelectedSet = null;
            // The set number is passed as the setNumber query parameter to the parts-collecting
            // page.
            await Shell.Current.GoToAsync($"compose/collectSetParts?setNumber={setInfo.Number}");
        }

        private async void OnDeleteSetCommand(object o)
        {
            var setInfo = (SetInfo)o;
            var answer = await Application.Current.MainPage.DisplayAlert("Warning", $"Are you sure you want to delete set {setInfo.Number}?", "Yes", "No");
            if (!answer)
            {
                return;
            }

            // Both stored entries for the set are removed, and its number is then taken out of the
            // "ComposeAllSets" list.
            Preferences.Remove("ComposeSet" + setInfo.Number);
            Preferences.Remove("ComposeSetInfo" + setInfo.Number);
            // remove number from ComposeAllSets preference
            var allSets = Preferences.Get("ComposeAllSets", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<string> sets = allSets.ToList();
            // Only the first matching number is removed. If the number is absent, the list is
            // saved back unchanged.
            var i = sets.IndexOf(setInfo.Number);
            if (i >= 0)
            {
                sets.RemoveAt(i);
            }

            var setList = string.Join(",", sets);
            Preferences.Set("ComposeAllSets", setList);

            // Removes the set from _setsAll too, so a later search or sort does not bring it back.
            _setsAll.Remove(setInfo);
            // The position is searched for in the displayed Sets by set number, because its order
            // and filtering differ from _setsAll.
            int j = 0;
            foreach (var set in Sets)
            {
                if (set.Number == setInfo.Number)
                {
                    break;
                }
                j++;
            }
            Sets.RemoveAt(j);
        }

        private async void OnNewSetCommand(object o)
        {
            // isCompose=1 makes StartNewSetViewModel treat the lookup as starting a new compose
            // set.
            await Shell.Current.GoToAsync($"compose/collectStartNewSet?isCompose=1");
        }

        private void UpdateSets()
        {
            // Rebuilds the full list from preferences, then applies the stored sort field and the
            // current search again.
            _setsAll.Clear();
            var allSets = Preferences.Get("ComposeAllSets", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string setNumberComplete in allSets)
            {
                var setInfo = JsonConvert.DeserializeObject<SetInfo>(Preferences.Get("ComposeSetInfo" + setNumberComplete, ""));
                _setsAll.Add(setInfo);
            }

            var sortField = Preferences.Get("SortField", "DateChanged");
            ApplySortingAndFilter(sortField);
        }

        private void OnShowSortPopupCommand()
        {
            // Also sets the "IsPopupOpen" preference along with the bound popup property.
            Preferences.Set("IsPopupOpen", true);
            IsSortPopupOpen = true;
        }

        private void OnSortCommand(object o)
        {
            // The command parameter's text is the sort field name. The list is re-sorted with it
            // before it is stored as the new "SortField".
            var sortField = o.ToString();
            ApplySortingAndFilter(sortField);
            Preferences.Set("SortField", sortField);
            IsSortPopupOpen = false;
        }

        private void OnReverseSortOrderCommand()
        {
            // The new direction is saved before ApplySortingAndFilter runs, because that method
            // reads the direction back from preferences.
            _reverseSortOrder = !_reverseSortOrder;
            Preferences.Set("SortReversed", _reverseSortOrder);
            var sortField = Preferences.Get("SortField", "DateChanged");
            ApplySortingAndFilter(sortField);
            IsSortPopupOpen = false;
        }

        private async void OnFindMocsCommand(object o)
        {
            var set = (SetInfo)o;
            await Shell.Current.GoToAsync($"compose/collectMocsList?setNumber={set.Number}");
        }

        private async void OnExportMissingPiecesCommand()
        {
            // The missing-pieces page is opened with setNumber=0 rather than with a particular
            // set.
            await Shell.Current.GoToAsync($"compose/collectMissingPieces?setNumber=0");
        }

        /// <summary>
        /// Closes the sort popup if it is open; otherwise nothing happens here.
        /// </summary>
        public void OnBackCommand()
        {
            if (IsSortPopupOpen)
            {
                IsSortPopupOpen = false;
                return;
            }
        }
    }
}
