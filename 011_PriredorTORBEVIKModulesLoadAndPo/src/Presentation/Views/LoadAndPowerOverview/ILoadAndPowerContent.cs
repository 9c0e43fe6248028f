/*
 * Minimal model–view pairing for the overview content: the two interfaces only reference each
 * other and carry no data members.
 */
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Presentation.Views.LoadAndPowerOverview
{
    public interface ILoadAndPowerContentPresentationModel
    {
        ILoadAndPowerContentView View { get; set; }
    }

    public interface ILoadAndPowerContentView : IVOBView
    {
        ILoadAndPowerContentPresentationModel Model { get; set; }
    }
}
