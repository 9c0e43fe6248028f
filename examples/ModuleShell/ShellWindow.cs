/*
 * Builds a WPF shell window in code: a DockPanel holds a 200-unit-wide ItemsControl docked left as
 * ModuleRegion and a ContentControl filling the rest as ContentRegion, both exposed for callers to
 * fill. The dialog members show their window modally and return the nullable result of its
 * ShowDialog. Overloads without a parent window use the shell itself as parent.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Priredor.TORBEVIK.Infrastructure.Interfaces;
using Priredor.TORBEVIK.Modules.Common.Presentation.Views.DefaultDialog;
using Priredor.TORBEVIK.Modules.Common.Presentation.Views.DefaultInputDialog;
using Priredor.TORBEVIK.Modules.Common.Presentation.Views.ModalDialog;

namespace ModuleShell
{
    /// <summary>
    /// The shell's window: the module selectors on the left, the content region beside them; its
    /// dialogs are 010's.
    /// </summary>
    public class ShellWindow : Window, IShellView
    {
        public ShellWindow()
        {
            Title = "Module shell";
            Width = 1024;
            Height = 768;
            ModuleRegion = new ItemsControl { Width = 200 };
            ContentRegion = new ContentControl();
            var panel = new DockPanel();
            DockPanel.SetDock(ModuleRegion, Dock.Left);
            panel.Children.Add(ModuleRegion);
            // ContentRegion must be added last: by default a DockPanel stretches its last child
            // over whatever space the left-docked ModuleRegion leaves.
            panel.Children.Add(ContentRegion);
            Content = panel;
        }

        public ItemsControl ModuleRegion { get; private set; }

        public ContentControl ContentRegion { get; private set; }

        public bool HideNavigationRegion { set { } }

        /// <summary>
        /// Collapsed rather than Hidden, so the 200-unit column gives its width back to the content
        /// region.
        /// </summary>
        public bool HideModuleModuleRegion { set { ModuleRegion.Visibility = value ? Visibility.Collapsed : Visibility.Visible; } }

        public bool HideTopRegion { set { } }

        public void ShowView()
        {
            // Show is modeless and returns at once, unlike the dialog methods below.
            Show();
        }

        public void ModulesReady()
        {
        }

        public bool? ShowDialog(Exception ex, string header)
        {
            return ShowDialog(ex, header, this);
        }

        public bool? ShowDialog(Exception ex, string header, Window parent)
        {
            return new DefaultDialog(parent, ex, header).ShowDialog();
        }

        public bool? ShowDialog(string header, string text, MessageBoxImage image)
        {
            // This overload takes header before text and the one it calls takes text first, so
            // they are passed swapped to keep each in its role.
            return ShowDialog(text, header, this, image);
        }

        public bool? ShowDialog(string text, string header, Window parent, MessageBoxImage image)
        {
            return new DefaultDialog(parent, header, text, image).ShowDialog();
        }

        public bool? ShowModalWindow(Window window)
        {
            // Owner is set before ShowDialog so the modal window opens owned by the shell and
            // stays in front of it.
            window.Owner = this;
            return window.ShowDialog();
        }

        public bool? ShowModalWindow(Window window, string title)
        {
            window.Title = title;
            return ShowModalWindow(window);
        }

        public InputDialogResult ShowInputDialog(Window parent, string title)
        {
            var dialog = new DefaultInputDialog(parent, title);
            // Arguments are evaluated left to right, so TextInput is read only after ShowDialog
            // has returned and the dialog is closed.
            return new InputDialogResult(dialog.ShowDialog(), dialog.TextInput);
        }

        public bool? ShowModalDialog(Window parent, IVOBModalDialog control, string title)
        {
            return new TORBEVIKModalDialog(parent, control, title).ShowDialog();
        }
    }
}
