/*
 * Drives the page where a user ticks off the pieces of one stored set. The set number from
 * navigation loads the set and its summary from Preferences as JSON, builds one colour-filter
 * entry per colour, and fills PartsFiltered. Filtering and sorting are separate passes that each
 * rebuild PartsFiltered. ApplySorting reorders whatever PartsFiltered already holds, so it runs
 * after ApplyFilters. Quantity commands change the shared PartSetInfo objects in place, and
 * SaveParts writes the whole set and a recomputed progress value back under the set-number keys.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using Models;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Color = System.Drawing.Color;

namespace BrickManager.ViewModels.Compose
{
    /// <summary>
    /// Shell navigation hands the setNumber query value to SetNumber, whose setter does all the
    /// loading.
    /// </summary>
    [QueryProperty(nameof(SetNumber), "setNumber")]
    public class PartOverviewViewModel : BaseViewModel
    {
        private string _setNumber;
        private Set _set = new Set();
        private SetInfo _setInfo = new SetInfo();
        private ObservableCollection<PartSetInfo> _partsFiltered;
        private ObservableCollection<PartColor> _partColors;
        /// <summary>
        /// Read once at construction; OnReverseSortOrderCommand flips it and writes it back, so the
        /// sort direction survives app restarts.
        /// </summary>
        private bool _reverseSortOrder = Preferences.Get("SortReversedParts", false);
        private bool _doShowIncompleteParts = false;
        private bool _isColorFilterPopupOpen = false;
        private bool _isSortByPopupOpen = false;

        public ICommand QuantityMinusCommand { get; }
        public ICommand QuantityPlusCommand { get; }
        public ICommand PartCompleteCommand { get; set; }
        public ICommand BackCommand { get; set; }
        public ICommand ShowImageCommand { get; set; }
        public ICommand ShowCommentsCommand { get; set; }
        public ICommand ShowColorFilterPopupCommand { get; set; }
        public ICommand ShowSortByPopupCommand { get; set; }
        public ICommand PopupAcceptCommand { get; set; }
        public ICommand PopupSortByAcceptCommand { get; set; }
        public ICommand ReverseSortOrderCommand { get; set; }
        public ICommand CheckAllColorFiltersCommand { get; set; }
        public ICommand UncheckAllColorFiltersCommand { get; set; }
        public ICommand MarkAllPiecesFoundCommand { get; set; }
        public ICommand OpenInstructionsBrowserCommand { get; set; }
        public ICommand ExportMissingPiecesCommand { get; set; }

        public PartOverviewViewModel()
        {
            QuantityMinusCommand = new Command(OnQuantityMinusCommand);
            QuantityPlusCommand = new Command(OnQuantityPlusCommand);
            PartCompleteCommand = new Command(OnPartCompleteCommand);
            BackCommand = new Command(OnBackCommand);
            ShowImageCommand = new Command(OnShowImageCommand);
            ShowCommentsCommand = new Command(OnShowCommentsCommand);
            ShowColorFilterPopupCommand = new Command(OnShowColorFilterPopupCommand);
            ShowSortByPopupCommand = new Command(OnShowSortByPopupCommand);
            PopupAcceptCommand = new Command(OnPopupAcceptCommand);
            PopupSortByAcceptCommand = new Command(OnPopupSortByAcceptCommand);
            ReverseSortOrderCommand = new Command(OnReverseSortOrderCommand);
            CheckAllColorFiltersCommand = new Command(OnCheckAllColorFiltersCommand);
            UncheckAllColorFiltersCommand = new Command(OnUncheckAllColorFiltersCommand);
            MarkAllPiecesFoundCommand = new Command(OnMarkAllPiecesFoundCommand);
            OpenInstructionsBrowserCommand = new Command(OnOpenInstructionsBrowserCommand);
            ExportMissingPiecesCommand = new Command(OnExportMissingPiecesCommand);

            // Goes through the setter, which also runs ApplyFilters and ApplySorting; both return
            // at once while Set.Parts is null.
            DoShowIncompleteParts = false;
        }

        /// <summary>
        /// Loads the set stored under the ComposeSetInfo and ComposeSet keys for _setNumber, then
        /// rebuilds the part list and colour filters. SetInfoViewModel writes both entries, and
        /// this method expects them to be present before it is called.
        /// </summary>
        private void InitializeSet()
        {
            var setInfoJson = Preferences.Get($"ComposeSetInfo{_setNumber}", "");
            _setInfo = JsonConvert.DeserializeObject<SetInfo>(setInfoJson);

            var setJson = Preferences.Get($"ComposeSet{_setNumber}", "");
            var tempSet = JsonConvert.DeserializeObject<Set>(setJson);

            // Only Parts is copied, so Set keeps the Number assigned by the SetNumber setter.
            Set.Parts = tempSet.Parts ?? new List<PartSetInfo>();
            // PartsFiltered starts with every part, since PartColors, which the colour filter
            // reads, is only built below.
            PartsFiltered = new ObservableCollection<PartSetInfo>(Set.Parts);

            var sortField = Preferences.Get("SortFieldParts", "Color");
            ApplySorting(sortField);

            // Makes one PartColor per distinct colour Id, taking the name and RGB from the first
            // part in the group. For example, 12 red rows and 3 blue rows give Red (12) and then
            // Blue (3); equal counts are ordered by name. Count is the number of part rows, not
            // the sum of their quantities.
            var colors = Set.Parts
                .GroupBy(part => part.Color.Id)
                .Select(colorGroup => new PartColor
                {
                    Id = colorGroup.First().Color.Id,
                    Name = colorGroup.First().Color.Name,
                    Rgb = Xamarin.Forms.Color.FromHex(colorGroup.First().Color.Rgb),
                    Count = colorGroup.Count()

                }).OrderByDescending(o => o.Count)
                .ThenBy(o => o.Name)
                .ToList();

            PartColors = new ObservableCollection<PartColor>(colors);
        }

        public Set Set
        {
            get => _set;
            set
            {
                _set = value;
                OnPropertyChanged(nameof(Set));
            }
        }

        public bool IsColorFilterPopupOpen
        {
            get => _isColorFilterPopupOpen;
            set
            {
                _isColorFilterPopupOpen = value;
                OnPropertyChanged(nameof(IsColorFilterPopupOpen));
            }
        }

        public bool IsSortByPopupOpen
        {
            get => _isSortByPopupOpen;
            set
            {
                _isSortByPopupOpen = value;
                OnPropertyChanged(nameof(IsSortByPopupOpen));
            }
        }

        public ObservableCollection<PartSetInfo> PartsFiltered
        {
            get => _partsFiltered;
            set
            {
                _partsFiltered = value;
                OnPropertyChanged(nameof(PartsFiltered));
            }
        }

        public ObservableCollection<PartColor> PartColors
        {
            get => _partColors;
            set
            {
                _partColors = value;
                OnPropertyChanged(nameof(PartColors));
            }
        }

        public string SetNumber
        {
            get => _setNumber;
            set
            {
                // Query values arrive URL-escaped, and unescaping makes the Preferences keys and
                // the instructions link use the plain number.
                _setNumber = Uri.UnescapeDataString(value);
                // A fresh Set replaces the previous one before InitializeSet fills in its Parts.
                Set = new Set
                {
                    Number = _setNumber
                };

                InitializeSet();

                // The title uses the number from the summary that InitializeSet has just loaded.
                Title = "Parts for set " + _setInfo.Number;
            }
        }

        public bool DoShowIncompleteParts
        {
            get => _doShowIncompleteParts;

            set
            {
                // The loading overlay covers the filter and sort, which both run synchronously
                // before it is hidden.
                UserDialogs.Instance.ShowLoading("Please wait...", MaskType.Black);

                _doShowIncompleteParts = value;

                ApplyFilters();

                // Re-sorting is needed because ApplyFilters rebuilds PartsFiltered in the order of
                // Set.Parts.
                var sortField = Preferences.Get("SortFieldParts", "Color");
                ApplySorting(sortField);

                UserDialogs.Instance.HideLoading();

                OnPropertyChanged(nameof(DoShowIncompleteParts));
            }
        }

        /// <summary>
        /// Both read Preferences on every access and raise no change notification, so they show the
        /// value from the binding's last read.
        /// </summary>
        public bool IsRadioButtonColorChecked => Preferences.Get("SortFieldParts", "Color") == "Color";
        public bool IsRadioButtonPartNameChecked => Preferences.Get("SortFieldParts", "Color") == "PartName";

        /// <summary>
        /// Rebuilds PartsFiltered from Set.Parts. It keeps only parts that are not completed when
        /// DoShowIncompleteParts is on, and then only parts whose colour is checked in PartColors.
        /// Unchecking every colour leaves the list empty. The result follows Set.Parts order, so
        /// callers sort afterwards.
        /// </summary>
        private void ApplyFilters()
        {
            if (Set.Parts == null)
            {
                return;
            }

            var parts = _doShowIncompleteParts
                ? Set.Parts.Where(p => !p.IsCompleted).ToList()
                : Set.Parts;

            var selectedColorIds =
                PartColors
                    .Where(w => w.IsChecked)
                    .Select(c => c.Id)
                    .ToList();

            parts = parts.Where(p => selectedColorIds.Contains(p.Color.Id)).ToList();

            PartsFiltered = new ObservableCollection<PartSetInfo>(parts);
        }

        private void OnQuantityMinusCommand(object o)
        {
            var part = (PartSetInfo)o;

            // Decrements but stops at 0: 3 becomes 2 and 0 stays 0. The prefix decrement already
            // sets the property, and the assignment writes the same value back.
            part.QuantityCollected = part.QuantityCollected != 0
                ? --part.QuantityCollected
                : 0;

            SaveParts();
        }

        private void OnQuantityPlusCommand(object o)
        {
            var part = (PartSetInfo)o;

            // Increments but stops at the part's required Quantity: with Quantity 4, 3 becomes 4
            // and 4 stays 4.
            part.QuantityCollected = part.QuantityCollected != part.Quantity
                ? ++part.QuantityCollected
                : part.Quantity;

            SaveParts();
        }

        private void OnPartCompleteCommand(object o)
        {
            var part = (PartSetInfo)o;

            part.QuantityCollected = part.Quantity;

            SaveParts();
        }

        /// <summary>
        /// Always asks the sets list to refresh, but pops the page only when the argument is null
        /// or false.
        /// </summary>
        public void OnBackCommand(object fromBackButton)
        {
            MessagingCenter.Send<object>(this, "UpdateSetsEvent");
            
            if (fromBackButton == null || !(bool)fromBackButton)
            {
                Shell.Current.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// Saves the whole set and its summary. Progress is the share of part rows whose
        /// IsCompleted is true, as a percentage: 3 completed out of 12 rows gives 25. The keys use
        /// _setInfo.Number, matching the keys SetInfoViewModel saved under.
        /// </summary>
        public void SaveParts()
        {
            var serializedSet = JsonConvert.SerializeObject(Set);

            Preferences.Set($"ComposeSet{_setInfo.Number}", serializedSet);

            var collectedParts = Set.Parts.Count(p => p.IsCompleted);
            var totalParts = Set.Parts.Count;

            var percentage = (float)collectedParts / totalParts * 100;
            _setInfo.Progress = percentage;
            _setInfo.DateChanged = DateTime.Now;

            var serializedSetInfo = JsonConvert.SerializeObject(_setInfo);
            Preferences.Set($"ComposeSetInfo{_setInfo.Number}", serializedSetInfo);
        }

        /// <summary>
        /// Opens the image page through a Shell route, escaping each text value for the query
        /// string. A null argument, a missing part or an empty image URL does nothing, and a
        /// navigation failure shows an alert.
        /// </summary>
        private async void OnShowImageCommand(object o)
        {
            if (o == null)
            {
                return;
            }
            
            var part = (PartSetInfo)o;

            if (part.Part == null || string.IsNullOrEmpty(part.Part.ImageUrl))
            {
                return;
            }
            try
            {
                var urlParameters = $"general/showPartImage?imageUrl={Uri.EscapeDataString(part.Part.ImageUrl)}&name={Uri.EscapeDataString(part.Part.Name)}&elementId={part.ElementId}&color={Uri.EscapeDataString(part.Color.NameDisplay)}";
                await Shell.Current.GoToAsync(urlParameters);
            }
            catch (Exception)
            {
                await UserDialogs.Instance.AlertAsync("Error showing image. Please restart the app and try again. If the problem persists, please contact the developer.", "Oops");
            }
        }

        private async void OnShowCommentsCommand(object o)
        {
            // Passes the command parameter through as setNumber without escaping it.
            await Shell.Current.GoToAsync($"compose/collectShowComments?setNumber={o}");
        }

        private void OnShowColorFilterPopupCommand()
        {
            IsColorFilterPopupOpen = true;
        }

        private void OnShowSortByPopupCommand()
        {
            IsSortByPopupOpen = true;
        }

        /// <summary>
        /// Accept action of the colour filter popup: filters first and then re-sorts with the saved
        /// field, because filtering drops the previous order.
        /// </summary>
        private void OnPopupAcceptCommand()
        {
            ApplyFilters();
            ApplySorting(Preferences.Get("SortFieldParts", "Color"));
        }

        /// <summary>
        /// Sorts by the chosen field and then saves it as the default. The parameter is compared
        /// with Color, and any other value sorts by part name.
        /// </summary>
        private void OnPopupSortByAcceptCommand(object o)
        {
            var sortField = o.ToString();

            ApplySorting(sortField);

            Preferences.Set("SortFieldParts", sortField);

            IsSortByPopupOpen = false;
        }

        private void OnReverseSortOrderCommand()
        {
            _reverseSortOrder = !_reverseSortOrder;

            Preferences.Set("SortReversedParts", _reverseSortOrder);

            var sortField = Preferences.Get("SortFieldParts", "Color");

            ApplySorting(sortField);

            IsSortByPopupOpen = false;
        }

        /// <summary>
        /// Sorts the current PartsFiltered, not Set.Parts. Color sorts by colour name and then part
        /// name; any other field sorts by part name alone. _reverseSortOrder reverses only the
        /// primary key, so part names within one colour stay ascending.
        /// </summary>
        private void ApplySorting(string sortField)
        {
            if (Set.Parts == null)
            {
                return;
            }
            
            List<PartSetInfo> parts;

            if (sortField == "Color")
            {
                parts = _reverseSortOrder
                    ? PartsFiltered.OrderByDescending(p => p.Color.Name).ThenBy(p => p.Part.Name).ToList()
                    : PartsFiltered.OrderBy(p => p.Color.Name).ThenBy(p => p.Part.Name).ToList();
            }
            else
            {
                parts = _reverseSortOrder
                    ? PartsFiltered.OrderByDescending(p => p.Part.Name).ToList()
                    : PartsFiltered.OrderBy(p => p.Part.Name).ToList();
            }

            PartsFiltered = new ObservableCollection<PartSetInfo>(parts);
        }

        /// <summary>
        /// Only changes the checkboxes; the list changes later, when the popup's accept command
        /// runs ApplyFilters.
        /// </summary>
        private void OnCheckAllColorFiltersCommand()
        {
            foreach (var color in PartColors)
            {
                color.IsChecked = true;
            }
        }

        private void OnUncheckAllColorFiltersCommand()
        {
            foreach (var color in PartColors)
            {
                color.IsChecked = false;
            }
        }

        /// <summary>
        /// After the user confirms, sets every part to its full Quantity, including parts hidden by
        /// filters, and saves.
        /// </summary>
        private async void OnMarkAllPiecesFoundCommand()
        {
            var confirmation = await UserDialogs.Instance.ConfirmAsync("Mark the set as complete (all pieces found)?","Completed", "Yes", "No");
            if (!confirmation)
            {
                return;
            }

            foreach (var part in Set.Parts)
            {
                part.QuantityCollected = part.Quantity;
            }

            SaveParts();
        }

        private async void OnOpenInstructionsBrowserCommand()
        {
            // Cuts the number at its first dash, so 10255-1 becomes 10255; the stored number must
            // contain a dash.
            var positionOfDash = _setNumber.IndexOf("-");
            var setNumberWithoutVersion = _setNumber.Substring(0, positionOfDash);

            await Browser.OpenAsync($"https://www.lego.com/service/buildinginstructions/{setNumberWithoutVersion}", BrowserLaunchMode.SystemPreferred);
        }

        private async void OnExportMissingPiecesCommand()
        {
            // If the summary records a build number below 3, the user is warned and stays on this
            // page.
            if (_setInfo.CreatedWithBuildNumber < 3)
            {
                await UserDialogs.Instance.AlertAsync(
                    "Exporting the missing pieces can only be done for sets that are created by BrickManager v1.2 or higher",
                    "Warning",
                    "OK");
                return;
            }
            
            await Shell.Current.GoToAsync($"compose/collectMissingPieces?setNumber={_setInfo.Number}");

        }

        /// <summary>
        /// One row of the colour filter. It starts checked, so a freshly loaded set shows every
        /// colour. Equality and the hash code use only Id.
        /// </summary>
        public class PartColor : BaseViewModel, IEquatable<PartColor>
        {
            private bool _isChecked = true;

            public int Id { get; set; }
            public string Name { get; set; }
            public Color Rgb { get; set; }
            public int Count { get; set; }

            /// <summary>
            /// Count wrapped in a strong tag, so Count 7 gives (&lt;strong&gt;7&lt;/strong&gt;).
            /// </summary>
            public string CountDisplay => $"(<strong>{Count}</strong>)";

            public bool IsChecked
            {
                get => _isChecked;
                set
                {
                    _isChecked = value;
                    OnPropertyChanged(nameof(IsChecked));
                }
            }

            public bool Equals(PartColor other)
            {
                return Id == other.Id;
            }

            public override int GetHashCode()
            {
                return Id.GetHashCode();
            }
        }
    }
}
