using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Priredor.TORBEVIK.Modules.Common.Interfaces;

namespace Priredor.TORBEVIK.Modules.Common.Entities
{
    /// <summary>
    /// Holds a list of users behind a read-only view and looks users up by Id. The caller's list is
    /// used directly and is not copied.
    /// </summary>
    public class UserList : IUserList
    {
        private List<IUser> userList = new List<IUser>();

        public UserList(List<IUser> userList)
        {
            this.userList = userList;
        }

        public ReadOnlyCollection<IUser> Users 
        {
            get
            {
                return userList.AsReadOnly();
            }
        }

        public IUser GetUserById(int id) 
        {
            // First throws InvalidOperationException when no user has this Id. When several users
            // share the Id, the first one in list order is returned.
            return userList.First(user => user.Id == id);
        }
    }
}
