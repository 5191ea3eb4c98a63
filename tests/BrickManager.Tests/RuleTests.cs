/*
 * Checks the rules and failure paths beneath the user jobs. These include input validation on the
 * search page, the catalogue client's null results and alerts for missing sets, lost connectivity
 * and transport failures, and storing nothing when a part list cannot be fetched. They also cover
 * the one-time tips, the build-number gate on export, declined deletes, and stored sets with
 * missing or null parts. Each test starts from TestApp.Start's reset. Some tests edit or remove
 * Preferences entries directly, then reopen a page so that it reads the changed data.
 */
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using BrickManager.ViewModels.Compose;
using BrickManager.Views.Compose;
using Newtonsoft.Json;
using Rebrickable.Api;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xunit;
using static BrickManager.Tests.TestApp;

namespace BrickManager.Tests
{
    /// <summary>
    /// The rules, branches and error paths the jobs rest on.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// Runs before every test, so network access, the catalogue address, confirmation answers
        /// and preferences changed by one test do not carry over to the next.
        /// </summary>
        public RuleTests() => Start();

        [Theory]
        [InlineData("10220a", "1")]
        [InlineData("10220", " ")]
        public async Task FindASet_RefusesAnythingButWholeNumbers(string number, string version)
        {
            Tap("Browse catalog");
            var start = await WaitForPage<StartNewSetPage>();
            // The search page has two entries, the set number first and the version second.
            var entries = start.Content.LogicalChildren.OfType<Entry>().ToList();
            entries[0].Text = number;
            entries[1].Text = version;
            Tap("FIND");

            // A non-digit in the number or a blank version gives exactly one alert, and the page
            // stays put.
            Assert.Equal("Please enter a valid set number.", UserDialogs.Alerts.Single());
            Assert.Same(start, CurrentPage);
        }

        [Fact]
        public async Task CatalogueClient_AlertsAndGivesNullOnNotFoundNoConnectionAndTransportFailure()
        {
            Assert.Null(await RebrickableApiClient.GetSetBySetNumber("999-1"));
            // A missing set gives null plus one alert. The part-list lookup for the same set also
            // gives null but adds no second alert.
            Assert.Equal("Set number 999-1 not found.", UserDialogs.Alerts.Single());
            Assert.Null(await RebrickableApiClient.GetPartListBySetNumber("999-1"));
            Assert.Single(UserDialogs.Alerts);

            // With no network access the client returns null and alerts without sending a request.
            Connectivity.NetworkAccess = NetworkAccess.None;
            Assert.Null(await RebrickableApiClient.GetMinifigsBySetNUmber("6080-1"));
            Assert.StartsWith("No internet", UserDialogs.Alerts.Last());

            Connectivity.NetworkAccess = NetworkAccess.Internet;
            // This address makes the request fail in transport, which yields the "Unexpected
            // error" alert. The next test's Start restores the address.
            System.Environment.SetEnvironmentVariable("REBRICKABLE_BASE_URL", "http://127.0.0.1:9/api/v3/lego");
            Assert.Null(await RebrickableApiClient.GetAlternativeBuildsBySetNumber("31058-1"));
            Assert.StartsWith("Unexpected error", UserDialogs.Alerts.Last());
        }

        [Fact]
        public async Task StartCollecting_StaysOnTheSetInfoPageWhenThePartsCannotBeFetched()
        {
            await FindSet("10220");
            var setInfoPage = CurrentPage;
            Connectivity.NetworkAccess = NetworkAccess.None;
            // CONTINUE offline leaves the user on the set info page and stores nothing: no parts,
            // no set info and no list of sets.
            Tap("CONTINUE");

            await WaitForAlert("No internet");
            Assert.Same(setInfoPage, CurrentPage);
            Assert.False(Preferences.ContainsKey("ComposeSet10220-1") || Preferences.ContainsKey("ComposeSetInfo10220-1"));
            Assert.False(Preferences.ContainsKey("ComposeAllSets"));

            Connectivity.NetworkAccess = NetworkAccess.Internet;
            // Once the network is back, the same button proceeds to the parts page.
            Tap("CONTINUE");
            await WaitForPage<PartOverview>();
        }

        [Fact]
        public async Task PartsPage_ShowsTheTipsOnlyTheFirstTime()
        {
            await CollectSet("10220");
            Assert.NotNull(Find<Label>(CurrentPage, l => l.Text == "Tips"));

            await Shell.Current.GoToAsync("compose/collectSetParts?setNumber=10220-1");
            // The title check lets the wait pass only once the newly opened parts page has been
            // given its title.
            var second = await WaitFor(() => CurrentPage, page => page is PartOverview && page.Title != null);
            Assert.Null(Find<Label>(second, l => l.Text == "Tips"));
        }

        [Fact]
        public async Task Export_RefusesSetsCreatedBeforeBuild3()
        {
            await CollectSet("10220");
            var setInfo = JsonConvert.DeserializeObject<Models.SetInfo>(Preferences.Get("ComposeSetInfo10220-1", ""));
            // The stored build number is lowered to 2, and the page is reopened so that it reads
            // the changed info.
            setInfo.CreatedWithBuildNumber = 2;
            Preferences.Set("ComposeSetInfo10220-1", JsonConvert.SerializeObject(setInfo));
            await Shell.Current.GoToAsync("compose/collectSetParts?setNumber=10220-1");
            var partsPage = await WaitFor(() => CurrentPage, page => page is PartOverview && page.Title != null);

            ((PartOverviewViewModel)partsPage.BindingContext).ExportMissingPiecesCommand.Execute(null);
            Assert.StartsWith("Exporting the missing pieces can only be done", UserDialogs.Alerts.Single());
            Assert.Same(partsPage, CurrentPage);
        }

        [Fact]
        public async Task SetsInProgress_KeepsASetWhenDeleteIsDeniedAndAlertsWhenItsPartsAreMissingOrOpensThemEmptyWhenNull()
        {
            await CollectSet("10220");
            await Shell.Current.GoToAsync("compose/collectSetOverview");
            var setsViewModel = ViewModel<SetOverviewViewModel>();

            // Declining the delete confirmation keeps the set both in the list and in Preferences.
            UserDialogs.ConfirmAnswer = false;
            setsViewModel.DeleteSetCommand.Execute(setsViewModel.Sets[0]);
            Assert.Single(setsViewModel.Sets);
            Assert.True(Preferences.ContainsKey("ComposeSet10220-1"));

            // Without its parts key the set cannot be opened. An alert shows, and the overview
            // stays current.
            Preferences.Remove("ComposeSet10220-1");
            setsViewModel.SetSelectedCommand.Execute(setsViewModel.Sets[0]);
            Assert.Equal("Error getting set data.", UserDialogs.Alerts.Single());
            Assert.IsType<SetOverviewPage>(CurrentPage);

            // A parts value of null opens as an empty list, and its export is an Inventory element
            // with no Items.
            Preferences.Set("ComposeSet10220-1", "{\"Parts\":null}");
            setsViewModel.SetSelectedCommand.Execute(setsViewModel.Sets[0]);
            var partsViewModel = (PartOverviewViewModel)(await WaitForPage<PartOverview>()).BindingContext;
            Assert.Empty(partsViewModel.PartsFiltered);
            partsViewModel.ExportMissingPiecesCommand.Execute(null);
            Assert.Equal("<Inventory>\n</Inventory>\n", ((MissingPiecesViewModel)(await WaitForPage<MissingPiecesPage>()).BindingContext).Xml.Replace("\r", ""));
        }
    }
}
