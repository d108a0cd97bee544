// Stand-in for the parts of Ninject.Web.Common and WebActivatorEx that App_Start/NinjectWebCommon*.cs use:
// neither package is served here. Bootstrapper makes MVC create controllers through the kernel, and
// ActivationManager runs the methods that the WebActivatorEx attributes name, at start and at stop.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.Compilation;
using System.Web.Mvc;
using Ninject;

[assembly: PreApplicationStartMethod(typeof(WebActivatorEx.ActivationManager), "Run")]

namespace Ninject.Web.Common
{
    public class Bootstrapper
    {
        private static IKernel kernel;

        public IKernel Kernel
        {
            get { return kernel; }
        }

        public void Initialize(Func<IKernel> createKernel)
        {
            kernel = createKernel();
            DependencyResolver.SetResolver(new KernelResolver(kernel));
        }

        public void ShutDown()
        {
            if (kernel != null)
            {
                kernel.Dispose();
                kernel = null;
            }
        }

        private class KernelResolver : IDependencyResolver
        {
            private readonly IKernel kernel;

            public KernelResolver(IKernel kernel)
            {
                this.kernel = kernel;
            }

            public object GetService(Type serviceType)
            {
                return kernel.TryGet(serviceType);
            }

            public IEnumerable<object> GetServices(Type serviceType)
            {
                return kernel.GetAll(serviceType);
            }
        }
    }

    public class OnePerRequestHttpModule : IHttpModule
    {
        /// <summary>
        /// Does nothing, so objects bound in request scope are never released when a request ends.
        /// Ninject.Web.Common's module disposes them at request end.
        /// </summary>
        public void Init(HttpApplication context) { }

        public void Dispose() { }
    }

    public class NinjectHttpModule : OnePerRequestHttpModule { }

    public class HttpApplicationInitializationHttpModule : OnePerRequestHttpModule { }
}

namespace WebActivatorEx
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class PreApplicationStartMethodAttribute : Attribute
    {
        public PreApplicationStartMethodAttribute(Type type, string methodName)
        {
            Type = type;
            MethodName = methodName;
        }

        public Type Type { get; private set; }
        public string MethodName { get; private set; }

        public void InvokeMethod()
        {
            Type.GetMethod(MethodName, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Invoke(null, null);
        }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class ApplicationShutdownMethodAttribute : PreApplicationStartMethodAttribute
    {
        public ApplicationShutdownMethodAttribute(Type type, string methodName) : base(type, methodName) { }
    }

    public static class ActivationManager
    {
        public static void Run()
        {
            var assemblies = BuildManager.GetReferencedAssemblies().Cast<Assembly>().ToList();
            // Start methods run in the order the assemblies and attributes are listed; this stub
            // has no Order property, unlike WebActivatorEx, which sorts by it.
            foreach (var start in Attributes(assemblies).Where(a => !(a is ApplicationShutdownMethodAttribute)))
            {
                start.InvokeMethod();
            }
            AppDomain.CurrentDomain.DomainUnload += delegate
            {
                foreach (var stop in Attributes(assemblies).OfType<ApplicationShutdownMethodAttribute>())
                {
                    stop.InvokeMethod();
                }
            };
        }

        private static IEnumerable<PreApplicationStartMethodAttribute> Attributes(IEnumerable<Assembly> assemblies)
        {
            return assemblies.SelectMany(a => a.GetCustomAttributes(typeof(PreApplicationStartMethodAttribute), false))
                .Cast<PreApplicationStartMethodAttribute>();
        }
    }
}
