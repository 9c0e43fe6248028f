/*
 * Shows a role's title, description and user level in DevExpress editors placed in gMainGrid, and
 * exposes them as plain properties. The non-empty title rule is attached only through
 * SubscribeValidation, and the validationSubscribed flag tracks whether it is attached.
 * CheckAllControlsValid validates every editor that is a direct child of the grid and reports
 * whether all passed.
 */
namespace UserManagement.Controls {

    using System.Windows;
    using System.Windows.Controls;

    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Editors.Validation;

    using UserManagement.Localization;


    /// <summary>
    /// Interaction logic for RoleDetailsControl.xaml
    /// </summary>
    public partial class RoleDetailsControl : UserControl {

        #region Data.

        private readonly ILocalizations _localizations;

        private bool validationSubscribed = false;

        #endregion Data.


        #region c'tor.

        public RoleDetailsControl() {

            // The control creates its own Localizations instance instead of taking one from
            // ServiceLocator.
            _localizations = new Localizations();

            InitializeComponent();
        }

        #endregion c'tor.


        #region Properties.

        public string RoleName {
            get {
                return teTitle.Text;
            }

            set {
                teTitle.Text = value;
            }
        }

        public string Description {
            get {
                return teDescription.Text;
            }

            set {
                teDescription.Text = value;
            }
        }

        public int UserLevel {
            get {
                // The user level is one-based and the combo index zero-based: index 0 is level 1,
                // and setting 3 selects index 2. With nothing selected, index -1 gives 0.
                return ceUserLevel.SelectedIndex + 1;
            }

            set {
                ceUserLevel.SelectedIndex = value - 1;
            }
        }

        #endregion Properties.


        #region Methods.

        public bool CheckAllControlsValid(bool highlightInvalid) {
            // With true, an inner pass runs without the title rule and its result is discarded,
            // because the recursive call with false skips this block. The rule is then attached
            // and stays attached, so the pass below and later edits flag an empty title.
            if (highlightInvalid) {
                UnsubscribeValidation();
                this.CheckAllControlsValid(false);
                SubscribeValidation();
            }

            var res = true;

            foreach (UIElement child in this.gMainGrid.Children) {
                var baseEdit = child as BaseEdit;

                if (baseEdit != null) {
                    // The &= operator, unlike &&, keeps validating the rest of the editors after
                    // one fails, so each invalid editor gets marked.
                    res &= baseEdit.DoValidate();
                }
            }

            return res;
        }

        public void SubscribeValidation() {
            // The flag stops the handler from being added twice, which would make it run twice on
            // every validation.
            if (!this.validationSubscribed) {
                this.validationSubscribed = true;
                this.teTitle.Validate += this.TitleFieldNotEmpty_Validate;
            }
        }

        #endregion Methods.


        #region events.

        private void UnsubscribeValidation() {
            if (this.validationSubscribed) {
                this.validationSubscribed = false;
                this.teTitle.Validate -= this.TitleFieldNotEmpty_Validate;
            }
        }

        private void TitleFieldNotEmpty_Validate(object sender, ValidationEventArgs e) {
            // A null or non-string value counts as empty and therefore invalid.
            e.IsValid = !string.IsNullOrEmpty(e.Value as string);
            var tag = ((FrameworkElement)sender).Tag as string;

            // The title editor's Tag "Title" gives "Title " followed by the second message. An
            // editor without a tag gets the first message instead.
            if (string.IsNullOrEmpty(tag)) {
                e.ErrorContent = this._localizations.GetLocalization("FieldIsRequired_Message1");
            }
            else {
                e.ErrorContent = tag + " " + this._localizations.GetLocalization("FieldIsRequired_Message2");
            }
        }

        #endregion events.

    }

}
