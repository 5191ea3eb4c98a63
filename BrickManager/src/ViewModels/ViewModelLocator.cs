/*
 * Exposes one property per view model, so views can reach them all through a single object. Each
 * property asks the shared IocContainer to resolve its type.
 */
using BrickManager.Services;
using BrickManager.ViewModels.Catalog;
using BrickManager.ViewModels.Compose;
using BrickManager.ViewModels.General;

namespace BrickManager.ViewModels
{
    public class ViewModelLocator
    {
        /// <summary>
        /// Resolution happens on every read, so whether a view gets a fresh or a shared instance
        /// depends on how the container registered that type. A registration problem only shows up
        /// when the property is read.
        /// </summary>
        public AppShellViewModel AppShellViewModel => IocContainer.Instance.Resolve<AppShellViewModel>();
        public IntroViewModel IntroViewModel => IocContainer.Instance.Resolve<IntroViewModel>();
        public StartNewSetViewModel StartNewSetViewModel => IocContainer.Instance.Resolve<StartNewSetViewModel>();
        public PartOverviewViewModel PartOverviewViewModel => IocContainer.Instance.Resolve<PartOverviewViewModel>();
        public ShowImageViewModel ShowImageViewModel => IocContainer.Instance.Resolve<ShowImageViewModel>();
        public SetOverviewViewModel SetOverviewViewModel => IocContainer.Instance.Resolve<SetOverviewViewModel>();
        public CommentsViewModel CommentsViewModel => IocContainer.Instance.Resolve<CommentsViewModel>();
        public SetInfoViewModel SetInfoViewModel => IocContainer.Instance.Resolve<SetInfoViewModel>();
        public MissingPiecesViewModel MissingPiecesViewModel => IocContainer.Instance.Resolve<MissingPiecesViewModel>();
        public AboutViewModel AboutViewModel => IocContainer.Instance.Resolve<AboutViewModel>();
        public HomeViewModel HomeViewModel => IocContainer.Instance.Resolve<HomeViewModel>();
        public SetInfoCatalogViewModel SetInfoCatalogViewModel => IocContainer.Instance.Resolve<SetInfoCatalogViewModel>();
    }
}
