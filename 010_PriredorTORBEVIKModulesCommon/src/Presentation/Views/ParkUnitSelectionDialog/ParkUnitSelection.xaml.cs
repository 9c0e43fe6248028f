/*
 * Shows the park units passed in through ParkUnits in a grid and hands the rows the user selects
 * to whoever listens on ParkUnitDataHandler. The caller sets ParkUnits before the window loads,
 * because Window_Loaded binds the grid to it only once. The caller also attaches a handler before
 * OK is clicked, because ButtonOK_Click invokes the event directly. Cancel closes the window
 * without raising the event.
 */
using System.Windows;
using System.Windows.Controls;
using Priredor.TORBEVIK.Modules.Common.Entities;
using System.ComponentModel;


namespace Priredor.TORBEVIK.Modules.Common.Presentation.Views.ParkUnitSelectionDialog
{
    /// <summary>
    /// Interaction logic for ParkUnitSelection.xaml
    /// </summary>
    public partial class ParkUnitSelection : Window
    {
        private BindingList<ParkUnit> _parkUnits;
        public BindingList<ParkUnit> ParkUnits
        {
            get { return _parkUnits; }
            set { _parkUnits = value; }
        }

        private BindingList<ParkUnit> _parkUnitsSelected;
        public BindingList<ParkUnit> ParkUnitsSelected
        {
            get { return _parkUnitsSelected; }
            set { _parkUnitsSelected = value;}
        }

        public event ParkUnitSelectionDataHandler ParkUnitDataHandler;

        public ParkUnitSelection()
        {
            InitializeComponent();
        }

        private void ButtonOK_Click(object sender, RoutedEventArgs e)
        {
            ParkUnitDataHandler(this, new ParkUnitSelectionDataEvent(SelectedParkUnits));
            this.Close();
        }

        /// <summary>
        /// Cancel button: closes the window without raising ParkUnitDataHandler, so no selection is
        /// passed on.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Builds a new list on every read, so changing it does not change the grid's selection.
        /// With nothing selected it returns an empty list.
        /// </summary>
        public BindingList<ParkUnit> SelectedParkUnits
        {
            get
            {
                var rowHandles = GridControlParkUnits.View.GetSelectedRowHandles();
                BindingList<ParkUnit> selectedParkUnits = new BindingList<ParkUnit>();
                foreach (int rowHandle in rowHandles)
                {
                    // Each selected row handle is mapped to its data item. An item that is not a
                    // ParkUnit is added as null, because the as-cast does not throw.
                    selectedParkUnits.Add(GridControlParkUnits.GetRow(rowHandle) as ParkUnit);
                }

                return selectedParkUnits;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            GridControlParkUnits.DataSource = this.ParkUnits;
        }
    }
}
