/*
 * Base for presentation models that read session details on demand. Each protected property
 * resolves ISessionService from the container when accessed, so the values follow the current
 * session rather than one captured at construction.
 */
using Priredor.TORBEVIK.Modules.Common.Interfaces;
using Microsoft.Practices.Unity;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Infrastructure;
using Priredor.TORBEVIK.Contracts.Entities.Common;

namespace Priredor.TORBEVIK.Modules.Common.Base
{
    public class TORBEVIKPresentationModel
    {
        public TORBEVIKPresentationModel(IUnityContainer container)
        {
            Container = container;
        }

        protected string IpAddress
        {
            get
            {
                return Container.Resolve<ISessionService>().Session.OnlineConnection.Address;
            }
        }

        protected int UserId
        {
            get
            {
                return Container.Resolve<ISessionService>().Session.UserId;
            }
        }

        protected IVOBPark Park
        {
            get
            {
                return Container.Resolve<ISessionService>().Session.Park;
            }
        }

        /// <summary>
        /// Set only in the constructor, and unlike the module bases, null is not checked.
        /// </summary>
        protected IUnityContainer Container { get; private set; }
    }
}
