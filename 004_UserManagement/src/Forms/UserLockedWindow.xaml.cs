using System.Windows;

namespace UserManagement.Forms
{
    /// <summary>
    /// Shown modal over its owner while the user session is locked; the owner closes it on unlock.
    /// </summary>
    public partial class UserLockedWindow : Window
    {
        public UserLockedWindow()
        {
            InitializeComponent();
        }
    }
}
