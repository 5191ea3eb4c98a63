/*
 * Shows one set's details together with its minifigs and alternative builds (MOCs). Shell
 * navigation supplies the set number, and the base SetInfo is read back from the "ComposeSetTemp"
 * preference that StartNewSetViewModel writes before it navigates here. The minifig and MOC lists
 * are fetched through RebrickableApiClient only when their tab is first tapped. AutoMapper turns
 * the API results into display models. Each tab's visibility flag also marks its data as loaded,
 * so a second tap does not fetch again.
 */
using AutoMapper;
using Rebrickable.Api;
using Rebrickable.Api.Reponses;
using Acr.UserDialogs;
using Newtonsoft.Json;
using Plugin.Toast;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Syncfusion.XForms.TabView;
using Models;

namespace BrickManager.ViewModels.Catalog
{
    /// <summary>
    /// Shell copies the "setNumber" query parameter into SetNumber, which runs the setter below.
    /// </summary>
    [QueryProperty(nameof(SetNumber), "setNumber")]
    public class SetInfoCatalogViewModel : BaseViewModel
    {
        public SetInfoCatalogViewModel(IMapper mapper)
        {
            _mapper = mapper;
            // The tab view passes its tapped-item event args as the command parameter, which is
            // how OnTabItemTappedCommand learns which tab was chosen.
            TabItemTappedCommand = new Xamarin.Forms.Command<Syncfusion.XForms.TabView.TabItemTappedEventArgs>(OnTabItemTappedCommand);
            OpenMocCommand = new Command(OnOpenMocCommand);
        }

        public ICommand TabItemTappedCommand { get; }
        public ICommand OpenMocCommand { get; set; }

        private string _setNumber;
        private SetInfo _setInfo;
        private List<MinifigInfo> _minifigList = new List<MinifigInfo>();
        private List<MocInfo> _mocList = new List<MocInfo>();
        /// <summary>
        /// These flags both show the tabs and act as "already loaded" markers for
        /// InitializeMinifigTab and InitializeMocTab.
        /// </summary>
        private bool _isMinifigTabVisible;
        private bool _isMocsTabVisible;

        private readonly IMapper _mapper;

        public SetInfo SetInfo { get { return _setInfo; } set { _setInfo = value; OnPropertyChanged("SetInfo"); } }
        public List<MinifigInfo> MinifigList { get { return _minifigList; } set { _minifigList = value; OnPropertyChanged("MinifigList"); } }
        public List<MocInfo> MocList { get { return _mocList; } set { _mocList = value; OnPropertyChanged("MocList"); } }
        public bool IsMinifigTabVisible { get { return _isMinifigTabVisible; } set { _isMinifigTabVisible = value; OnPropertyChanged("IsMinifigTabVisible"); } }
        public bool IsMocsTabVisible { get { return _isMocsTabVisible; } set { _isMocsTabVisible = value; OnPropertyChanged("IsMocsTabVisible"); } }

        public string SetNumber
        {
            get
            {
                return _setNumber;
            }

            set
            {
                // Query values arrive URL-escaped, so they are unescaped before use in the title
                // and API calls.
                _setNumber = Uri.UnescapeDataString(value);
                Title = $"Set {_setNumber}";
                // Relies on StartNewSetViewModel having stored the looked-up set as JSON under
                // this key just before navigating.
                var setInfoTemp = Preferences.Get("ComposeSetTemp", "");
                SetInfo = JsonConvert.DeserializeObject<SetInfo>(setInfoTemp);
            }
        }

        public async void OnTabItemTappedCommand(TabItemTappedEventArgs e)
        {
            // Tabs are matched by their title text; taps on any other tab do nothing.
            if (e.TabItem.Title == "Minifigs")
            {
                await InitializeMinifigTab();
            }
            else if (e.TabItem.Title == "MOCs")
            {
                await InitializeMocTab();
            }
        }

        private async Task InitializeMinifigTab()
        {
            // After one successful load the flag stays true, so the data is not fetched again. A
            // failed fetch leaves it false, so the next tap tries again.
            if (IsMinifigTabVisible)
            {
                return;
            }

            UserDialogs.Instance.ShowLoading("Getting minifig data, please wait...", MaskType.Black);
            // A null SetNumber is sent as an empty string rather than null.
            var setMinifigs = await RebrickableApiClient.GetMinifigsBySetNUmber(SetNumber ?? "");
            // A null response ends the load with the list unchanged, after the loading overlay is
            // hidden.
            if (setMinifigs == null)
            {
                UserDialogs.Instance.HideLoading();
                return;
            }

            MinifigList = _mapper.Map<List<MinifigInfo>>(setMinifigs.Results);
            UserDialogs.Instance.HideLoading();
            // The flag is raised only after MinifigList is filled, so the tab shows populated
            // data.
            IsMinifigTabVisible = true;
        }

        private async Task InitializeMocTab()
        {
            if (IsMocsTabVisible)
            {
                return;
            }

            UserDialogs.Instance.ShowLoading("Getting MOC data, please wait...", MaskType.Black);
            // Same flow as the minifig tab, using the alternative-builds endpoint and the MOC
            // flag.
            var setMocs = await RebrickableApiClient.GetAlternativeBuildsBySetNumber(SetNumber ?? "");
            if (setMocs == null)
            {
                UserDialogs.Instance.HideLoading();
                return;
            }

            MocList = _mapper.Map<List<MocInfo>>(setMocs.Results);
            UserDialogs.Instance.HideLoading();
            IsMocsTabVisible = true;
        }

        private async void OnOpenMocCommand(object o)
        {
            // The command parameter must be a MocInfo; its Url opens in the system-preferred
            // browser mode.
            await Browser.OpenAsync(((MocInfo)o).Url, BrowserLaunchMode.SystemPreferred);
        }
    }
}
