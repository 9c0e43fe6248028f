/*
 * Event data carrying the chosen ParkUnit list; the constructor keeps the caller's BindingList
 * itself, not a copy.
 */
namespace Priredor.TORBEVIK.Modules.Common.Presentation.Views.ParkUnitSelectionDialog
{
    using System;
    using System.ComponentModel;
    using Priredor.TORBEVIK.Modules.Common.Entities;

    public class ParkUnitSelectionDataEvent : EventArgs
    {
        public ParkUnitSelectionDataEvent(BindingList<ParkUnit> selected)
        {
            Selected = selected;
        }

        public BindingList<ParkUnit> Selected { get; set; }
    }
}
