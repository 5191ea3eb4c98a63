/*
 * Loads the shell's XAML layout, then registers the pages that are pushed on top of it by route
 * name, so that a GoToAsync call with one of these strings creates that page type.
 */
using BrickManager.Views.Catalog;
using BrickManager.Views.Compose;
using BrickManager.Views.General;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BrickManager
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShell : Shell
    {
        public AppShell()
        {
            InitializeComponent();

            // Every page the view models navigate to with GoToAsync.
            Routing.RegisterRoute("compose/collectIntro", typeof(IntroPage));
            Routing.RegisterRoute("compose/collectSetOverview", typeof(SetOverviewPage));
            Routing.RegisterRoute("compose/collectStartNewSet", typeof(StartNewSetPage));
            // Both Views.Compose and Views.Catalog declare a SetInfoPage, so each is written out
            // in full. The collect and catalogue routes open two different pages.
            Routing.RegisterRoute("compose/collectShowSetInfo", typeof(Views.Compose.SetInfoPage));
            Routing.RegisterRoute("compose/catalogShowSetInfo", typeof(Views.Catalog.SetInfoPage));
            Routing.RegisterRoute("compose/collectSetParts", typeof(PartOverview));
            Routing.RegisterRoute("compose/collectShowComments", typeof(CommentsPage));
            Routing.RegisterRoute("compose/collectMissingPieces", typeof(MissingPiecesPage));
            Routing.RegisterRoute("general/showPartImage", typeof(ShowImage));
        }
    }
}
