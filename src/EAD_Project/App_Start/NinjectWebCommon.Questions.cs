/*
 * Sets up Ninject dependency injection for the web application. Start registers the per-request
 * and Ninject HTTP modules, then has the bootstrapper build the kernel through CreateKernel, and
 * Stop shuts it down. CreateKernel adds the framework bindings and then the application's own
 * services, and disposes the kernel if any binding throws.
 */
using System;
using System.Web;

using Microsoft.Web.Infrastructure.DynamicModuleHelper;

using Ninject;
using Ninject.Web.Common;
using Ead_project.Models;


namespace Ead_project.App_Start
{
    public static class NinjectWebCommon 
    {
        private static readonly Bootstrapper bootstrapper = new Bootstrapper();

        public static void Start() 
        {
            DynamicModuleUtility.RegisterModule(typeof(OnePerRequestHttpModule));
            DynamicModuleUtility.RegisterModule(typeof(NinjectHttpModule));
            bootstrapper.Initialize(CreateKernel);
        }
        
        public static void Stop()
        {
            bootstrapper.ShutDown();
        }
        
        private static IKernel CreateKernel()
        {
            var kernel = new StandardKernel();
            try
            {
                kernel.Bind<Func<IKernel>>().ToMethod(ctx => () => new Bootstrapper().Kernel);
                kernel.Bind<IHttpModule>().To<HttpApplicationInitializationHttpModule>();
                RegisterServices(kernel);
                return kernel;
            }
            catch
            {
                kernel.Dispose();
                throw;
            }
        }

        private static void RegisterServices(IKernel kernel)
        {
            // No scope is given, so Ninject creates a new userRes each time an IuserRes is
            // resolved, for example for the QuestionController constructor.
            kernel.Bind<IuserRes>().To<userRes>();
        }        
    }
}
