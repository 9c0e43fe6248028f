/*
 * Pairs the configuration presentation model with its view, and each holds the other.
 * GetConfigurationAsync takes a parent element and an option, and the view accepts results only
 * through a write-only Logs setter.
 */
using System.Collections.Generic;
using System.Windows;
using Priredor.TORBEVIK.Modules.Common.Entities;
using Priredor.TORBEVIK.Modules.Common.Interfaces;
using Priredor.TORBEVIK.Modules.LoadAndPower.Entities;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Presentation.Views
{
    public interface ILoadAndPowerConfigurationPresentationModel : IHeaderInfoProvider<string>
    {
        ILoadAndPowerConfigurationView View { get; set; }
        void GetConfigurationAsync(UIElement parent, OptionTypes option);
    }

    public interface ILoadAndPowerConfigurationView : IVOBView
    {
        ILoadAndPowerConfigurationPresentationModel Model { get; set; }
        List<PresentationConfigurationLog> Logs { set; }
    }
}
