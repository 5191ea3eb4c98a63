/*
 * Drives the app through each user job from start to finish. Every test begins from the reset
 * state that TestApp.Start gives. It taps labels and buttons by their visible text, and it polls
 * until the expected page, list or alert appears. It then checks the view models, the JSON stored
 * in Preferences under keys built from the set number, and the recorded browser, clipboard, mail
 * and toast calls. Most tests reach the parts page through CollectSet, which goes Home, intro,
 * new-set search, set info and CONTINUE. Catalogue lookups go to the local server whose address
 * TestApp puts in REBRICKABLE_BASE_URL.
 */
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
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. It clears
        /// preferences, alerts, opened links, composed mails and toasts, and it restarts the
        /// headless app, so no test sees another test's stored sets.
        /// </summary>
        public JobTests() => Start();

        [Fact]
        public void Start_OpensOnHomeWithAboutInTheFlyout()
        {
            // "//home" is the Shell route of the page the app opens on.
            Assert.Equal("//home", Shell.Current.CurrentState.Location.ToString());
            Assert.Equal("Brick Manager", CurrentPage.Title);
            Assert.Contains(Shell.Current.Items, item => item.Title == "About");
        }

        [Fact]
        public async Task SetComposer_OpensTheIntroUntilItIsTickedAway()
        {
            // With fresh preferences the first visit shows the intro page.
            Tap("Set composer");
            var intro = await WaitForPage<IntroPage>();
            // The check box found first in the intro's tree is the one that stops the intro; the
            // second visit below goes straight to the set overview.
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
            // The number is joined with the version entry, left at its default here, so "999" is
            // looked up as "999-1", as the alert shows.
            Find<Entry>(start, e => true).Text = "999";
            Tap("FIND");
            await WaitForAlert("Set number 999-1 not found.");

            Find<Entry>(start, e => true).Text = "10220";
            Tap("FIND");
            await WaitForPage<Views.Catalog.SetInfoPage>();
            Assert.Equal("Volkswagen T1 Camper Van", ViewModel<SetInfoCatalogViewModel>().SetInfo.Description);

            // Collecting the set stores it. A later search through the composer then refuses it
            // instead of opening its set info page.
            await Shell.Current.GoToAsync("//home");
            await CollectSet("10220");
            await Shell.Current.GoToAsync("//home");
            Tap("Set composer");
            // The intro still shows here because this test never ticked it away.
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
            // The tuple lets one assertion compare number, year and part count together.
            Assert.Equal(("6080-1", 1984, 12), (setInfoViewModel.SetInfo.Number, setInfoViewModel.SetInfo.Year, setInfoViewModel.SetInfo.PartCount));
            Assert.EndsWith("sets/6080-1.jpg", setInfoViewModel.SetInfo.ImageUrl);

            Tap("Minifigs");
            // Minifigs load only after their tab is tapped. WaitFor polls every 10 ms for up to
            // 500 tries, until both have arrived.
            var minifigs = await WaitFor(() => setInfoViewModel.MinifigList, list => list.Count == 2);
            Assert.Equal(("fig-000101", 5), (minifigs[0].SetNumber, minifigs[0].NumberOfParts));
            Assert.True(setInfoViewModel.IsMinifigTabVisible);

            // Popping returns to the search page, so its entry is reused for the next lookup.
            await Shell.Current.Navigation.PopAsync();
            Find<Entry>(CurrentPage, e => true).Text = "31058";
            Tap("FIND");
            await WaitForPage<Views.Catalog.SetInfoPage>();
            setInfoViewModel = ViewModel<SetInfoCatalogViewModel>();
            Tap("MOCs");
            var mocs = await WaitFor(() => setInfoViewModel.MocList, list => list.Count == 2);
            Assert.Equal("Flying Pterodactyl (2017)", mocs[0].NameAndYearDisplay);
            // Opening a MOC goes through Browser, which records each opened address instead of
            // showing it.
            setInfoViewModel.OpenMocCommand.Execute(mocs[0]);
            Assert.Contains("https://catalogue.example/mocs/31058-2/", Browser.Opened);
        }

        [Fact]
        public async Task StartCollecting_StoresTheSortedPartsWithoutSpares()
        {
            // The handler records the loading text at the moment the update event is sent. The
            // initial "" only turns into null if the event fires, so the null check proves both
            // that the event was sent and that the loading indicator was already hidden by then.
            var loadingWhenStored = "";
            MessagingCenter.Subscribe<object>(this, "UpdateSetsEvent", _ => loadingWhenStored = UserDialogs.Loading);
            await CollectSet("10220");
            MessagingCenter.Unsubscribe<object>(this, "UpdateSetsEvent");
            Assert.Null(loadingWhenStored);

            // The stored parts are ordered by colour name, then part name. Red, Tan, Trans-Clear
            // and two Whites give the five entries below.
            var parts = JsonConvert.DeserializeObject<Models.Set>(Preferences.Get("ComposeSet10220-1", "")).Parts;
            Assert.Equal(new[] { "Red Brick 2 x 4", "Tan Tile 1 x 2", "Trans-Clear Window 1 x 4 x 3", "White Brick 2 x 4", "White Plate 1 x 2" },
                parts.Select(p => p.Color.Name + " " + p.Part.Name));
            // The first part is read with its element id, its BrickLink part id and its BrickLink
            // colour id, 5 for red.
            Assert.Equal(("3001", "300121", "3001b", 5), (parts[0].Part.Number, parts[0].ElementId, parts[0].Part.External_Ids.BrickLink[0], parts[0].Color.External_Ids.BrickLink.Ext_Ids[0]));
            var setInfo = JsonConvert.DeserializeObject<Models.SetInfo>(Preferences.Get("ComposeSetInfo10220-1", ""));
            // CreatedWithBuildNumber records the build that stored the set. RuleTests shows that
            // export is refused for sets stored below build 3.
            Assert.Equal(("10220-1", "Volkswagen T1 Camper Van", 3), (setInfo.Number, setInfo.Description, setInfo.CreatedWithBuildNumber));
            // With one set stored, the list of stored set numbers is exactly that set's number.
            Assert.Equal("10220-1", Preferences.Get("ComposeAllSets", ""));
            Assert.Equal("Parts for set 10220-1", CurrentPage.Title);
        }

        [Fact]
        public async Task CollectParts_CountsWithinBoundsAndStoresProgress()
        {
            await CollectSet("10220");
            var partsViewModel = ViewModel<PartOverviewViewModel>();
            var window = partsViewModel.PartsFiltered.Single(p => p.Part.Number == "60594");

            // Minus at zero is ignored, so the count never goes below 0.
            partsViewModel.QuantityMinusCommand.Execute(window);
            Assert.Equal(0, window.QuantityCollected);
            partsViewModel.QuantityPlusCommand.Execute(window);
            partsViewModel.QuantityPlusCommand.Execute(window);
            // The third tap is ignored, so this part's count tops out at 2.
            partsViewModel.QuantityPlusCommand.Execute(window);
            Assert.Equal(2, window.QuantityCollected);
            partsViewModel.PartCompleteCommand.Execute(partsViewModel.PartsFiltered[0]);

            var setInfo = JsonConvert.DeserializeObject<Models.SetInfo>(Preferences.Get("ComposeSetInfo10220-1", ""));
            // Two of the five parts now read as complete: the first by its command, and the window
            // by reaching its top count. The stored progress is 40, which is 2 of 5 as a
            // percentage.
            Assert.Equal(40, setInfo.Progress);
            Assert.Equal(2, JsonConvert.DeserializeObject<Models.Set>(Preferences.Get("ComposeSet10220-1", "")).Parts.Count(p => p.IsCompleted));

            // Declining the confirmation leaves the parts unchanged. Accepting it marks every part
            // found and stores the set as complete.
            UserDialogs.ConfirmAnswer = false;
            partsViewModel.MarkAllPiecesFoundCommand.Execute(null);
            Assert.Equal(2, partsViewModel.Set.Parts.Count(p => p.IsCompleted));
            UserDialogs.ConfirmAnswer = true;
            partsViewModel.MarkAllPiecesFoundCommand.Execute(null);
            Assert.True(JsonConvert.DeserializeObject<Models.SetInfo>(Preferences.Get("ComposeSetInfo10220-1", "")).IsComplete);
        }

        [Fact]
        public async Task FilterAndSort_ThePartsThroughTheirPopups()
        {
            await CollectSet("10220");
            var partsViewModel = ViewModel<PartOverviewViewModel>();
            // Completing the first part and then ticking the page's first check box hides
            // completed parts, so 5 − 1 = 4 remain listed.
            partsViewModel.PartCompleteCommand.Execute(partsViewModel.PartsFiltered[0]);
            Find<CheckBox>(CurrentPage, c => true).IsChecked = true;
            Assert.Equal(4, partsViewModel.PartsFiltered.Count);

            // Tapping this glyph label opens the colour filter popup, as the next assertion
            // checks.
            Tap("\U000F03D8");
            Assert.True(partsViewModel.IsColorFilterPopupOpen);
            // NONE clears every colour. Ticking only White and applying leaves the white brick and
            // plate, and it closes the popup.
            Tap("NONE");
            partsViewModel.PartColors.Single(c => c.Name == "White").IsChecked = true;
            Tap("APPLY");
            Assert.Equal(new[] { "3001", "3023" }, partsViewModel.PartsFiltered.Select(p => p.Part.Number));
            Assert.False(partsViewModel.IsColorFilterPopupOpen);
            // Reopening with ALL restores every colour, so the sort checks below see all four
            // uncompleted parts.
            Tap("\U000F03D8");
            Tap("ALL");
            Tap("APPLY");

            // This glyph opens the sort popup. On the parts page it has no "Last edited" option.
            Tap("\U000F04BC");
            Assert.Null(Find<Label>(CurrentPage, l => l.Text == "Last edited"));
            Tap("Brick name");
            Assert.Equal(new[] { "Brick 2 x 4", "Plate 1 x 2", "Tile 1 x 2", "Window 1 x 4 x 3" }, partsViewModel.PartsFiltered.Select(p => p.Part.Name));
            Assert.False(partsViewModel.IsSortByPopupOpen);
            Tap("\U000F04BC");
            // Reversing the name sort puts the window, last by name, first.
            Tap("Reverse sort order");
            Assert.Equal("Window 1 x 4 x 3", partsViewModel.PartsFiltered[0].Part.Name);
            Tap("\U000F04BC");
            Tap("Color");
            // The reverse order stays on when the sort field changes, so colours come out
            // descending: White, White, Trans-Clear, Tan.
            Assert.Equal(new[] { "White", "White", "Trans-Clear", "Tan" }, partsViewModel.PartsFiltered.Select(p => p.Color.Name));
        }

        [Fact]
        public async Task PartImage_CopiesTheElementIdAndExploresBricklink()
        {
            await CollectSet("10220");
            var partsViewModel = ViewModel<PartOverviewViewModel>();
            // The image page receives the part's name, colour name and element id, and it builds
            // the image address from the part number.
            partsViewModel.ShowImageCommand.Execute(partsViewModel.PartsFiltered[0]);
            var imagePage = await WaitForPage<Views.General.ShowImage>();
            var imageViewModel = (ViewModels.General.ShowImageViewModel)imagePage.BindingContext;
            Assert.Equal(("Brick 2 x 4", "Red", "300121"), (imageViewModel.Name, imageViewModel.Color, imageViewModel.ElementId));
            var image = Find<Image>(imagePage, i => true);
            Assert.Equal("https://img.catalogue.example/parts/3001.png", Assert.IsType<UriImageSource>(image.Source).Uri.AbsoluteUri);

            // Tapping the element id label copies it to the clipboard and shows exactly one toast.
            Tap("300121");
            Assert.Equal("300121", await Clipboard.GetTextAsync());
            Assert.Single(Plugin.Toast.CrossToastPopUp.Shown);
            // The Bricklink search is keyed by the element id, not by the part number.
            Tap("Explore at Bricklink");
            Assert.Contains("https://www.bricklink.com/v2/search.page?q=300121", Browser.Opened);
        }

        [Fact]
        public async Task Comments_AreStoredWithTheSetWhenLeavingThePage()
        {
            await CollectSet("10220");
            ViewModel<PartOverviewViewModel>().ShowCommentsCommand.Execute("10220-1");
            var commentsPage = await WaitForPage<CommentsPage>();
            Assert.Equal("Comments for set 10220-1", commentsPage.Title);
            // There is no save button. Leaving the page writes the editor text into the stored
            // SetInfo.Comments.
            Find<Editor>(commentsPage, e => true).Text = "Missing the roof";

            await Shell.Current.Navigation.PopAsync();
            Assert.Equal("Missing the roof", JsonConvert.DeserializeObject<Models.SetInfo>(Preferences.Get("ComposeSetInfo10220-1", "")).Comments);
        }

        [Fact]
        public async Task ExportOneSet_ListsTheMissingPartsAsBrickLinkXml()
        {
            await CollectSet("10220");
            var partsViewModel = ViewModel<PartOverviewViewModel>();
            // Completing the red brick, BrickLink colour 5, removes it from the export. Four of
            // the five parts remain as Items.
            partsViewModel.PartCompleteCommand.Execute(partsViewModel.PartsFiltered[0]);
            partsViewModel.QuantityPlusCommand.Execute(partsViewModel.PartsFiltered[3]);
            partsViewModel.ExportMissingPiecesCommand.Execute(null);
            await WaitForPage<MissingPiecesPage>();
            var xml = ViewModel<MissingPiecesViewModel>().Xml;

            Assert.Equal(4, xml.Split("<Item>").Length - 1);
            Assert.DoesNotContain("<Color>5</Color>", xml);
            // Removing carriage returns makes the checks hold whichever line ending the XML writer
            // uses.
            Assert.Contains("<ItemID>3069b</ItemID>\n    <Color>19</Color>\n    <MinQty>3</MinQty>", xml.Replace("\r", ""));
            Assert.Contains("<ItemID>3001b</ItemID>\n    <Color>1</Color>\n    <MinQty>5</MinQty>", xml.Replace("\r", ""));
            Assert.Contains("<ItemID>60594</ItemID>", xml);
            // The copy button puts the exact XML on the clipboard and shows a single toast.
            Tap("COPY TO CLIPBOARD");
            Assert.Equal(xml, await Clipboard.GetTextAsync());
            Assert.Single(Plugin.Toast.CrossToastPopUp.Shown);
        }

        [Fact]
        public async Task SetsInProgress_OpensSearchesDeletesAndExportsTheStoredSets()
        {
            await CollectSet("10220");
            await Shell.Current.GoToAsync("//home");
            await CollectSet("6080");
            // One part of 6080 is completed, so the two stored sets differ in progress.
            ViewModel<PartOverviewViewModel>().PartCompleteCommand.Execute(ViewModel<PartOverviewViewModel>().PartsFiltered[0]);
            await Shell.Current.GoToAsync("//home");
            Tap("Set composer");
            await WaitForPage<IntroPage>();
            // The intro still shows because it was never ticked away; this button leads to the
            // stored sets.
            Tap("CONTINUE AN EXISTING SET");
            await WaitForPage<SetOverviewPage>();
            var setsViewModel = ViewModel<SetOverviewViewModel>();
            Assert.Equal(new[] { "6080-1", "10220-1" }, setsViewModel.Sets.Select(s => s.Number));

            // The search query filters the list at once. Clearing it brings both sets back.
            setsViewModel.SearchQuery = "CASTLE";
            Assert.Equal("6080-1", setsViewModel.Sets.Single().Number);
            setsViewModel.SearchQuery = "";
            setsViewModel.ShowSortPopupCommand.Execute(null);
            Tap("Set number");
            setsViewModel.ShowSortPopupCommand.Execute(null);
            Tap("Reverse sort order");
            // After sorting by set number and reversing, 10220-1 comes first.
            Assert.Equal(new[] { "10220-1", "6080-1" }, setsViewModel.Sets.Select(s => s.Number));

            setsViewModel.SetSelectedCommand.Execute(setsViewModel.Sets[0]);
            var partsViewModel = (PartOverviewViewModel)(await WaitForPage<PartOverview>()).BindingContext;
            // The confirmation answer is still true from Start, so every part is marked found.
            partsViewModel.MarkAllPiecesFoundCommand.Execute(null);
            partsViewModel.BackCommand.Execute(null);
            await WaitForPage<SetOverviewPage>();
            // Going back through BackCommand refreshes the overview, which now shows 100 for the
            // completed set.
            Assert.Equal(100, setsViewModel.Sets.Single(s => s.Number == "10220-1").Progress);

            setsViewModel.ExportMissingPiecesCommand.Execute(null);
            // Exporting from the overview covers all stored sets. With 10220-1 complete, a single
            // Item remains.
            Assert.Single(((MissingPiecesViewModel)(await WaitForPage<MissingPiecesPage>()).BindingContext).Xml.Split("<Item>").Skip(1));
            await Shell.Current.Navigation.PopAsync();

            // Deleting with the default confirmation removes the set from the stored list and
            // removes its parts key.
            setsViewModel.DeleteSetCommand.Execute(setsViewModel.Sets.Single(s => s.Number == "6080-1"));
            Assert.Equal("10220-1", Preferences.Get("ComposeAllSets", ""));
            Assert.False(Preferences.ContainsKey("ComposeSet6080-1"));
            setsViewModel.SearchQuery = "6080";
            Assert.Empty(setsViewModel.Sets);
        }

        [Fact]
        public async Task DownloadInstructions_OpensTheSetNumberBeforeItsDash()
        {
            await CollectSet("10220");
            ViewModel<PartOverviewViewModel>().OpenInstructionsBrowserCommand.Execute(null);
            // Only the part of the set number before its dash goes into the instructions address.
            Assert.Contains("https://www.lego.com/service/buildinginstructions/10220", Browser.Opened);
        }

        [Fact]
        public async Task About_ShowsTheVersionAndComposesMails()
        {
            await CollectSet("10220");
            await Shell.Current.GoToAsync("//about");
            var aboutPage = await WaitForPage<Views.General.AboutPage>();
            // The About page shows the version as a plain "1.2" label.
            Assert.NotNull(Find<Label>(aboutPage, l => l.Text == "1.2"));

            Tap("developer@brickmanager.example");
            // The composed mail goes to a configured address, not to the text the label shows.
            Assert.Equal("developer@mail.example", Email.Composed.Single().To.Single());
            Tap("E-mail appsettings");
            // The second mail's body carries the stored sets as JSON, both the set info and its
            // parts.
            Assert.Contains("\"Description\":\"Volkswagen T1 Camper Van\"", Email.Composed[1].Body);
            Assert.Contains("\"Name\":\"Window 1 x 4 x 3\"", Email.Composed[1].Body);
            Tap("Visit website");
            Assert.Contains("https://app-website.example", Browser.Opened);
        }

        [Fact]
        public async Task CatalogueClient_AnswersTheFourLookups()
        {
            // The four static lookups are called directly, without any page, against the server
            // named in REBRICKABLE_BASE_URL.
            var set = await Rebrickable.Api.RebrickableApiClient.GetSetBySetNumber("31058-1");
            var parts = await Rebrickable.Api.RebrickableApiClient.GetPartListBySetNumber("31058-1");
            var minifigs = await Rebrickable.Api.RebrickableApiClient.GetMinifigsBySetNUmber("6080-1");
            var builds = await Rebrickable.Api.RebrickableApiClient.GetAlternativeBuildsBySetNumber("31058-1");

            Assert.Equal(("Mighty Dinosaurs", 7), (set.Name, set.Num_Parts));
            // Is_Spare arrives as the string "false", not as a bool.
            Assert.Equal(("306926", "false", "3069b"), (parts.Results[1].Element_Id, parts.Results[1].Is_Spare, parts.Results[1].Part.Part_Num));
            Assert.Equal("King", minifigs.Results[1].Name);
            Assert.Equal("https://catalogue.example/mocs/MOC-1234/", builds.Results[1].Moc_Url);
        }
    }
}
