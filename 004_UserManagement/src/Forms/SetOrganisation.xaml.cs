/*
 * A dialog for choosing or typing an organisation in a DevExpress combo box. The caller fills the
 * list through SetDropDownSources, may preset Organisation, and reads Organisation after
 * ShowDialog returns true. OK copies the combo text into the property. Cancel leaves the property
 * at its preset value.
 */
namespace UserManagement.Forms {

    using System.Windows;
    using System.Windows.Input;


    /// <summary>
    /// Interaction logic for SetOrganisation.xaml
    /// </summary>
    public partial class SetOrganisation : Window {


        #region Data

        /// <summary>
        /// Changes only through the Organisation setter, so it stays empty unless preset or
        /// confirmed with OK.
        /// </summary>
        string organisation = string.Empty;

        #endregion Data


        #region c'tor.

        public SetOrganisation() {
            Loaded += (sender, e) => MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));

            InitializeComponent();
        }


        #endregion c'tor.


        #region Public Methods.

        public void SetDropDownSources(string[] organisations) {
            ceOrganisation.ItemsSource = organisations;
        }

        #endregion Public Methods.


        #region Properties.

        public string Organisation {
            get {
                return organisation;
            }

            set {
                // The combo text is written only when the value changes.
                if (organisation != value) {
                    organisation = value;
                    ceOrganisation.Text = value;
                }
            }
        }

        #endregion Properties.


        #region events.

        private void bntOk_Click(object sender, RoutedEventArgs e) {
            // Stores whatever text the combo holds, whether picked from the list or typed,
            // including an empty string.
            Organisation = ceOrganisation.Text;
            DialogResult = true;
            Close();
        }

        #endregion events.

    }

}
