/*
 * The view and the presentation model for one selector entry reference each other: the view holds
 * a settable Model and the model exposes its View. IsSelected is write-only, so the view can be
 * told its selection state but not asked for it.
 */
using System;
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.Common.Presentation.Views.ModuleSelectorView
{
    public interface IModuleSelectorView
    {
        IModuleSelectorPresentationModel Model { get; set; }
        String Name { get; set; }
        Boolean IsSelected { set; }
    }

    public interface IModuleSelectorPresentationModel
    {
        IModuleSelectorView View { get; }
        void FireEvent();
        void SetName(string name);
    }
}
