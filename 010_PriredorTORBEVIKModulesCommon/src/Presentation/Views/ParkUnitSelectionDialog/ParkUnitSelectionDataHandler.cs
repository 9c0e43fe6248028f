/*
 * Handler signature for park unit selection data, taking the sender and a
 * ParkUnitSelectionDataEvent.
 */
namespace Priredor.TORBEVIK.Modules.Common.Presentation.Views.ParkUnitSelectionDialog
{
    public delegate void ParkUnitSelectionDataHandler(object sender, ParkUnitSelectionDataEvent e);
}
