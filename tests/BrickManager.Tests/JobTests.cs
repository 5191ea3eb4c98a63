using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BrickManager.ViewModels.Catalog;
using BrickManager.ViewModels.Compose;
using BrickManager.Views.Compose;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static BrickManager.Tests.TestApp;

namespace BrickManager.Tests
{
    /// <summary>
    /// One test for each job in the app, run the way a user runs it.
    /// </summary>
    public class JobTests
    {
        public JobTests() => Start();

        [Fact]
        public void Start_OpensOnHomeWithAboutInTheFlyout()
        {
            Assert.Equal("//home", Shell.Current.CurrentState.Location.ToString());
            Assert.Equal("Brick Manager", CurrentPage.Title);
            Assert.Contains(Shell.Current.Items, item => item.Title == "About");
        }

        [Fact]
        public async Task SetComposer_OpensTheIntroUntilItIsTickedAway()
        {
            Tap("Set composer");
            var intro = await WaitForPage<IntroPage>();
            Find<CheckBox>(intro, c => true).IsChecked = true;
            await Shell.Current.GoToAsync("//home");

            Tap("Set composer");
            await WaitForPage<SetOverviewPage>();
        }

        [Fact]
        public async Task FindASet_OpensTheCatalogueSetPageOrRefusesAStoredSet()
        {
            Tap("Browse catalog");
            var start = await WaitForPage<StartNewSetPage>();
            Find<Entry>(start, e => true).Text = "999";
            Tap("FIND");
            await WaitForAlert("Set number 999-1 not found.");

            Find<Entry>(start, e => true).Text = "10220";
            Tap("FIND");
            await WaitForPage<Views.Catalog.SetInfoPage>();
            Assert.Equal("Volkswagen T1 Camper Van", ViewModel<SetInfoCatalogViewModel>().SetInfo.Description);

            await Shell.Current.GoToAsync("//home");
            await CollectSet("10220");
            await Shell.Current.GoToAsync("//home");
            Tap("Set composer");
            await WaitForPage<IntroPage>();
            Tap("START A NEW SET");
            Find<Entry>(await WaitForPage<StartNewSetPage>(), e => true).Text = "10220";
            Tap("FIND");
            await WaitForAlert("Set 10220-1 already exists.");
        }

        [Fact]
        public async Task CatalogueSetPage_LoadsMinifigsAndMocsOnTheirTabs()
        {
            Tap("Browse catalog");
            Find<Entry>(await WaitForPage<StartNewSetPage>(), e => true).Text = "6080";
            Tap("FIND");
            await WaitForPage<Views.Catalog.SetInfoPage>();
            var setInfoViewModel = ViewModel<SetInfoCatalogViewModel>();
            Assert.Equal(("6080-1", 1984, 12), (setInfoViewModel.SetInfo.Number, setInfoViewModel.SetInfo.Year, setInfoViewModel.SetInfo.PartCount));
            Assert.EndsWith("sets/6080-1.jpg", setInfoViewModel.SetInfo.ImageUrl);

            Tap("Minifigs");
            var minifigs = await WaitFor(() => setInfoViewModel.MinifigList, list => list.Count == 2);
            Assert.Equal(("fig-000101", 5), (minifigs[0].SetNumber, minifigs[0].NumberOfParts));
            Assert.True(setInfoViewModel.IsMinifigTabVisible);

            await Shell.Current.Navigation.PopAsync();
            Find<Entry>(CurrentPage, e => true).Text = "31058";
            Tap("FIND");
            await WaitForPage<Views.Catalog.SetInfoPage>();
            setInfoViewModel = ViewModel<SetInfoCatalogViewModel>();
            Tap("MOCs");
            var mocs = await WaitFor(() => setInfoViewModel.MocList, list => list.Count == 2);
            Assert.Equal("Flying Pterodactyl (2017)", mocs[0].NameAndYearDisplay);
            setInfoViewModel.OpenMocCommand.Execute(mocs[0]);
            Assert.Contains("https://catalogue.example/mocs/31058-2/", Browser.Opened);
        }

        [Fact]
        public async Task StartCollecting_StoresTheSortedPartsWithoutSpares()
        {
            await CollectSet("10220");

            var parts = JsonConvert.DeserializeObject<Models.Set>(Preferences.Get("ComposeSet10220-1", "")).Parts;
            Assert.Equal(new[] { "Red Brick 2 x 4", "Tan Tile 1 x 2", "Trans-Clear Window 1 x 4 x 3", "White Brick 2 x 4", "White Plate 1 x 2" },
                parts.Select(p => p.Color.Name + " " + p.Part.Name));
            Assert.Equal(("3001", "300121", "3001b", 5), (parts[0].Part.Number, parts[0].ElementId, parts[0].Part.External_Ids.BrickLink[0], parts[0].Color.External_Ids.BrickLink.Ext_Ids[0]));
            var setInfo = JsonConvert.DeserializeObject<Models.SetInfo>(Preferences.Get("ComposeSetInfo10220-1", ""));
            Assert.Equal(("10220-1", "Volkswagen T1 Camper Van", 3), (setInfo.Number, setInfo.Description, setInfo.CreatedWithBuildNumber));
            Assert.Equal("10220-1", Preferences.Get("ComposeAllSets", ""));
            Assert.Equal("Parts for set 10220-1", CurrentPage.Title);
        }

        [Fact]
        public async Task CollectParts_CountsWithinBoundsAndStoresProgress()
        {
            await CollectSet("10220");
            var partsViewModel = ViewModel<PartOverviewViewModel>();
            var window = partsViewModel.PartsFiltered.Single(p => p.Part.Number == "60594");

            partsViewModel.QuantityMinusCommand.Execute(window);
            Assert.Equal(0, window.QuantityCollected);
            partsViewModel.QuantityPlusCommand.Execute(window);
            partsViewModel.QuantityPlusCommand.Execute(window);
            partsViewModel.QuantityPlusCommand.Execute(window);
            Assert.Equal(2, window.QuantityCollected);
            partsViewModel.PartCompleteCommand.Execute(partsViewModel.PartsFiltered[0]);

            var setInfo = JsonConvert.DeserializeObject<Models.SetInfo>(Preferences.Get("ComposeSetInfo10220-1", ""));
            Assert.Equal(40, setInfo.Progress);
            Assert.Equal(2, JsonConvert.DeserializeObject<Models.Set>(Preferences.Get("ComposeSet10220-1", "")).Parts.Count(p => p.IsCompleted));

            UserDialogs.ConfirmAnswer = false;
            partsViewModel.MarkAllPiecesFoundCommand.Execute(null);
            Assert.Equal(2, partsViewModel.Set.Parts.Count(p => p.IsCompleted));
            UserDialogs.ConfirmAnswer = true;
            partsViewModel.MarkAllPiecesFoundCommand.Execute(null);
            Assert.True(JsonConvert.DeserializeObject<Models.SetInfo>(Preferences.Get("ComposeSetInfo10220-1", "")).IsComplete);
        }
    }
}
