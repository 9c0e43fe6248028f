/*
 * Code-behind for a view holding an empty tab control; its presentation model lives in the WPF
 * DataContext, so markup bindings resolve against the model.
 */
using System.Windows.Controls;
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.LoadAndPower.Presentation.Views.LoadAndPowerOverview
{
    /// <summary>
    /// Interaction logic for LoadAndPowerContentView.xaml
    /// </summary>
    public partial class LoadAndPowerContentView : UserControl, ILoadAndPowerContentView
        ,IVOBView
    {
        public LoadAndPowerContentView()
        {
            // Loads the markup and creates tabControl1, so it must run before that field is used.
            InitializeComponent();
        }

        #region ILoadAndPowerContentView Members

        public ILoadAndPowerContentPresentationModel Model
        {
            // The as cast yields null, not an exception, when DataContext is unset or holds
            // another type.
            get { return this.DataContext as ILoadAndPowerContentPresentationModel; }
            set { this.DataContext = value; }
        }
        #endregion
        #region IVOBView Members
        public string ViewName
        {
           // Always the same constant.
           get { return "LoadAndPowerContentView"; }
        }
        #endregion
    }
}
