/*
 * Wraps a user and a role as one grid row. Enabled reads whether the user's role list contains the
 * role and writes through ObjectsController.ChangeUserRoleRelation. The constructor subscribes to
 * the user's PropertyChanged and raises a TorbevikRoles change again as Enabled, so bindings
 * refresh. Dispose removes the subscription.
 */
using System;
using System.ComponentModel;
using System.Linq;
using UserManagement.UserManagementServiceReference;

namespace UserManagement.Business
{
    /// <summary>
    /// One user and role pair of the users and roles grids; Enabled tells and changes whether the
    /// user holds the role.
    /// </summary>
    public class UserRole : INotifyPropertyChanged, IEquatable<UserRole>, IDisposable
    {
        public UserRole(TORBEVIKUser user, TORBEVIKRole role)
        {
            User = user;
            Role = role;
            User.PropertyChanged += OnUserPropertyChanged;
        }

        public TORBEVIKUser User { get; private set; }

        public TORBEVIKRole Role { get; private set; }

        public bool Enabled
        {
            // Contains relies on TORBEVIKRole's own equality, not on an id match as RoleFeature
            // does, so whether a separately fetched copy counts depends on that type.
            get { return User.TorbevikRoles.Contains(Role); }
            set
            {
                // No change request is sent when the value already matches.
                if (value != Enabled)
                    ObjectsController.ChangeUserRoleRelation(User, Role, value);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnUserPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var handler = PropertyChanged;
            if (e.PropertyName == "TorbevikRoles" && handler != null)
                handler(this, new PropertyChangedEventArgs("Enabled"));
        }

        public bool Equals(UserRole other)
        {
            return other != null && ReferenceEquals(User, other.User) && ReferenceEquals(Role, other.Role);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as UserRole);
        }

        public override int GetHashCode()
        {
            return User.GetHashCode() ^ Role.GetHashCode();
        }

        public void Dispose()
        {
            User.PropertyChanged -= OnUserPropertyChanged;
        }
    }
}
