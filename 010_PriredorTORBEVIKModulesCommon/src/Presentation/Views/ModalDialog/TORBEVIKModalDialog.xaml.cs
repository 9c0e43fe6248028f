/*
 * Hosts a supplied view in an owned window laid over the parent's client area, sizes a border
 * around the view and shows the given title. The view is told it is active once the window has
 * loaded. When the view raises OnDialogClosed, its result becomes this window's DialogResult and
 * the window closes. Because WPF only accepts DialogResult on a window opened with ShowDialog, the
 * window must be shown that way.
 */
namespace Priredor.TORBEVIK.Modules.Common.Presentation.Views.ModalDialog
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Priredor.TORBEVIK.Infrastructure.Interfaces;

    /// <summary>
    /// Interaction logic for TORBEVIKModalDialog.xaml
    /// </summary>
    public partial class TORBEVIKModalDialog : Window
    {
        private readonly IVOBModalDialog control;

        public TORBEVIKModalDialog(Window parent, IVOBModalDialog control, String title)
        {
            InitializeComponent();

            this.control = control;

            Loaded += TORBEVIKModalDialog_Loaded;

            SetupDialog(parent);

            control.OnDialogClosed += control_OnDialogClosed;

            controlPlaceholder.Children.Add(control.View);

            // The border is 10 wider and 50 taller than the view, so a 300 by 200 view gets a 310
            // by 250 border.
            theBorder.Width = control.View.Width + 10;
            theBorder.Height = control.View.Height + 50;

            txtHeader.Text = title;
        }

        private void TORBEVIKModalDialog_Loaded(object sender, RoutedEventArgs e)
        {
            control.ViewActivated();
        }

        private void control_OnDialogClosed(object sender, TORBEVIKModalDialogEventArgs e)
        {
            DialogResult = e.DialogResult;
            Close();
        }

        /// <summary>
        /// Sizes and positions the dialog so it covers the client area of the parent window.
        /// </summary>
        /// <param name="parent">The parent window.</param>
        private void SetupDialog(Window parent)
        {
            // Half the gap between the maximized and full screen widths becomes the side and
            // bottom margin. For example, widths of 1936 and 1920 give 8, and a caption height of
            // 23 then gives a top offset of 31.
            var borderWidth = ((SystemParameters.MaximizedPrimaryScreenWidth - SystemParameters.FullPrimaryScreenWidth) / 2);
            var topOffset = borderWidth + SystemParameters.WindowCaptionHeight;

            Owner = parent;

            Width = parent.RenderSize.Width - (borderWidth * 2);
            Height = parent.RenderSize.Height - (topOffset + borderWidth);

            WindowStartupLocation = WindowStartupLocation.Manual;
            Left = parent.Left + borderWidth;
            Top = parent.Top + topOffset;
        }
    }
}
