using System.Linq;
using Autofac;
using Autofac.Core;
using log4net;

namespace Priredor.NortaRex.DowntimeScheduler.Client.IoC
{
    public partial class LogModule
    {
        /// <summary>
        /// Adds a parameter that gives every ILog constructor argument a logger named for the
        /// component's concrete type.
        /// </summary>
        private static void OnComponentPreparing(object sender, PreparingEventArgs e)
        {
            var limitType = e.Component.Activator.LimitType;
            e.Parameters = e.Parameters.Union(new Parameter[]
            {
                new ResolvedParameter((p, i) => p.ParameterType == typeof(ILog), (p, i) => LogManager.GetLogger(limitType))
            });
        }
    }
}
