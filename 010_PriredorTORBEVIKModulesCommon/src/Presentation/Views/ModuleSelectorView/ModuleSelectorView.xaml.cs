/*
 * Shows a module name in a selectable panel and passes every left mouse press to its presentation
 * model.
 */
namespace Priredor.TORBEVIK.Modules.Common.Presentation.Views.ModuleSelectorView
{
    using System.Windows.Controls;
    using System.Windows.Input;

    public partial class ModuleSelectorView : UserControl, IModuleSelectorView
    {
        public ModuleSelectorView()
        {
            InitializeComponent();

            // Every left-button press fires the model, even on an entry that is already selected.
            MouseLeftButtonDown += new MouseButtonEventHandler(ModuleSelectorView_MouseLeftButtonDown);
        }

        private void ModuleSelectorView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Model is read from DataContext, so this throws if no model was assigned or if
            // DataContext holds another type.
            Model.FireEvent();
        }

        public IModuleSelectorPresentationModel Model
        {
            get { return DataContext as IModuleSelectorPresentationModel; }
            set { DataContext = value; }
        }

        public string Name
        {
            get
            {
                // Returns null when the label holds content that is not a string.
                return moduleName.Content as string;
            }

            set
            {
                moduleName.Content = value;
            }
        }

        public bool IsSelected
        {
            set
            {
                myStackPanel.IsSelected = value;
            }
        }
    }
}
