/*
 * Declares the shared routed commands for user and role actions, all owned by MainWindow. Most are
 * RoutedUICommands carrying display text and a name, while SetAccessLevel is a plain RoutedCommand
 * without text.
 */
using System.Windows.Input;

namespace UserManagement.Classes
{
  public static class UserCommand
  {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add…", "AddUser", typeof(MainWindow));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit…", "EditUser", typeof(MainWindow));
        public static readonly RoutedUICommand ChangePassword = new RoutedUICommand("Change Password…", "ChangePassword", typeof(MainWindow));
        /// <summary>
        /// UserCommand.SetAccessLevel and RoleCommand.SetAccessLevel share a name but are separate
        /// instances, and command bindings match by instance, so a binding for one does not handle
        /// the other.
        /// </summary>
        public static readonly RoutedCommand SetAccessLevel = new RoutedCommand("SetAccessLevel", typeof(MainWindow));
        public static readonly RoutedUICommand SetOrganisation = new RoutedUICommand("Set Organisation…", "SetOrganisation", typeof(MainWindow));
    }

    public static class RoleCommand
    {
        public static readonly RoutedUICommand Add = new RoutedUICommand("Add…", "AddRole", typeof(MainWindow));
        public static readonly RoutedUICommand Edit = new RoutedUICommand("Edit…", "EditRole", typeof(MainWindow));
        public static readonly RoutedUICommand Remove = new RoutedUICommand("Remove…", "RemoveRole", typeof(MainWindow));
        public static readonly RoutedCommand SetAccessLevel = new RoutedCommand("SetAccessLevel", typeof(MainWindow));
    }
}
