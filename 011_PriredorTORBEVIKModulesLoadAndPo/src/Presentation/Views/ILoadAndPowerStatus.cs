/*
 * Contract between the status presentation model and its view, which refer to each other through
 * View and Model. The model offers three separate asynchronous fetches that each take an untyped
 * parameter. The view receives general status, notification users and inconsistencies only through
 * write-only properties.
 */
using System.Collections.Generic;
using Priredor.TORBEVIK.Composite.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Interfaces;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Presentation.Views
{
    public interface ILoadAndPowerStatusPresentationModel : IHeaderInfoProvider<string>
    {
        ILoadAndPowerStatusView View { get; set; }
        void GetGeneralStatusAsync(object param);
        void GetNotificationUsersAsync(object param);
        void GetInconsistenciesAsync(object param);
    }

    public interface ILoadAndPowerStatusView : IVOBView, IVOBCompositeView
    {
        ILoadAndPowerStatusPresentationModel Model { get; set; }
        PresentationLAPGenerelStatus GeneralStatus { set; }
        List<LAPNotificationUser> NotificationUsers { set; }
        List<PresentationInconsistency> Inconsistencies { set; }
    }
}
