/*
 * Presentation model for the load and power content view; it holds the view and the Unity
 * container.
 */
using Microsoft.Practices.Unity;

using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Business.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Presentation.Views.LoadAndPowerOverview
{
    /// <summary>
    /// Load and Power content presentation model.
    /// </summary>
    public class LoadAndPowerContentPresentationModel : ILoadAndPowerContentPresentationModel
    {
        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="container">The application's unity container.</param>
        public LoadAndPowerContentPresentationModel(IUnityContainer container, ILoadAndPowerContentView view)
        {
            // The view and model reference each other: the constructor stores the view and then
            // sets itself as the view's Model. The view must therefore exist before this model is
            // built, and it is tied to this instance afterwards.
            this.View = view;
            this.View.Model = this;
            this.container = container;
        }
        #endregion

        #region public properties
        public ILoadAndPowerContentView View { get; set; }
        #endregion

        #region private properties
        private IUnityContainer container;

        #endregion
    }
}
