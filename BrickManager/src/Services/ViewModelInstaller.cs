using AutoMapper;
using Castle.MicroKernel.Registration;
using Castle.MicroKernel.SubSystems.Configuration;
using Castle.Windsor;
using Models;

namespace BrickManager.Services
{
    /// <summary>
    /// Found by IocContainer.Initialize. View models are transient, since each page keeps its own
    /// state in its view model; the mapper is shared.
    /// </summary>
    public class ViewModelInstaller : IWindsorInstaller
    {
        public void Install(IWindsorContainer container, IConfigurationStore store)
        {
            container.Register(Classes.FromThisAssembly()
                .BasedOn<BaseViewModel>()
                .If(type => type.Name.EndsWith("ViewModel"))
                .LifestyleTransient());

            var mapperConfiguration = new MapperConfiguration(configuration => configuration.AddProfile<RebrickableProfile>());
            container.Register(Component.For<IMapper>().Instance(mapperConfiguration.CreateMapper()));
        }
    }
}
