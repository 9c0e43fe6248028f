/*
 * Autofac module that attaches to every component registration and, after each instance is
 * activated, sets its public writable ILog properties to a log4net logger named for the instance's
 * concrete type. It also hooks each registration's Preparing event with OnComponentPreparing.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using Autofac;
using Autofac.Core;
using Autofac.Core.Activators.Reflection;
using log4net;

namespace Priredor.NortaRex.DowntimeScheduler.Client.IoC
{
    [ExcludeFromCodeCoverage]
    public partial class LogModule : Autofac.Module
    {
        /// <summary>
        /// Runs once per registration, so every component built by the container gets both
        /// handlers.
        /// </summary>
        protected override void AttachToComponentRegistration(IComponentRegistry componentRegistry,
            IComponentRegistration registration)
        {
            registration.Preparing += OnComponentPreparing;
            registration.Activated += (sender, e) => InjectLoggerProperties(e.Instance);
        }

        private static void InjectLoggerProperties(object instance)
        {
            var instanceType = instance.GetType();

            // Get all the injectable properties to set.
            foreach (var prop in instanceType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                         .Where(p => p.PropertyType == typeof(ILog) && p.CanWrite && p.GetIndexParameters().Length == 0))
            {
                prop.SetValue(instance, LogManager.GetLogger(instanceType), null);
            }
        }
    }
}
