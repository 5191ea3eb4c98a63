/*
 * Holds one application-wide Windsor container. Initialize must run before Instance is read, and
 * Instance throws until it has; Initialize builds the container and installs the installers that
 * FromAssembly.InThisApplication finds from the executing assembly.
 */
using System;
using System.Reflection;
using Castle.Windsor;
using Castle.Windsor.Installer;

namespace BrickManager.Services
{
    public static class IocContainer
    {
        private static WindsorContainer _container;

        public static WindsorContainer Instance
        {
            get
            {
                if (_container == null)
                {
                    throw new Exception("Ioc container must be initialized before it can be used.");
                }
                return _container;
            }
        }

        public static void Initialize()
        {
            if (_container != null)
            {
                // Later calls return here, so the installers run only once.
                return;
            }

            _container = new WindsorContainer();
            _container.Install(FromAssembly.InThisApplication(Assembly.GetExecutingAssembly()));
        }
    }
}
