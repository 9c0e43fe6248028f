// Stand-in for the UserManagementWS server's database: the users, roles and features of the data file
// (its format is at the top of Program.cs), changed in memory by the service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UserManagement.UserManagementServiceReference;

namespace Suite.Stubs.UserManagementWS
{
    /// <summary>
    /// A user and what the server keeps beside the contract's fields.
    /// </summary>
    public class Account
    {
        public TORBEVIKUser User { get; set; }

        public string Password { get; set; }

        public bool Migrated { get; set; }

        public bool MustChangePassword { get; set; }
    }

    public class UserManagementData
    {
        public Dictionary<int, TORBEVIKFeature> Features { get; } = new Dictionary<int, TORBEVIKFeature>();

        public Dictionary<int, TORBEVIKRole> Roles { get; } = new Dictionary<int, TORBEVIKRole>();

        public Dictionary<int, Account> Accounts { get; } = new Dictionary<int, Account>();

        /// <summary>
        /// Roles whose users may log in to the administration.
        /// </summary>
        public HashSet<int> AdminRoles { get; } = new HashSet<int>();

        /// <summary>
        /// Roles whose users administer roles.
        /// </summary>
        public HashSet<int> RoleAdminRoles { get; } = new HashSet<int>();

        public static UserManagementData Load(string path)
        {
            var data = new UserManagementData();
            foreach (var line in File.ReadAllLines(path).Where(l => l.Trim().Length > 0 && !l.TrimStart().StartsWith("#")))
            {
                var f = line.Split('|').Select(s => s.Trim()).ToArray();
                int id = int.Parse(f[1]);
                switch (f[0])
                {
                    case "feature":
                        data.Features[id] = new TORBEVIKFeature { FeatId = id, FeatModule = f[2], FeatName = f[3], FeatDescription = f[4] };
                        break;
                    case "role":
                        var roleFlags = f[6].Split(' ');
                        data.Roles[id] = new TORBEVIKRole
                        {
                            RoleId = id, RoleName = f[2], RoleDescription = f[3], RoleAccessLevelId = int.Parse(f[4]),
                            TorbevikFeatures = Named(f[5], data.Features, line),
                            Locked = roleFlags.Contains("locked"), IsUserRole = roleFlags.Contains("userrole")
                        };
                        if (roleFlags.Contains("admin"))
                            data.AdminRoles.Add(id);
                        if (roleFlags.Contains("roleadmin"))
                            data.RoleAdminRoles.Add(id);
                        break;
                    case "user":
                        var userFlags = f[9].Split(' ');
                        var user = new TORBEVIKUser
                        {
                            UserId = id, UserName = f[2], UserFirstName = f[3], UserSurName = f[4], UserOrganisation = f[5], UserEmail = f[6],
                            TorbevikRoles = Named(f[8], data.Roles, line), Enabled = userFlags.Contains("enabled")
                        };
                        data.Accounts[id] = new Account { User = user, Password = f[7], Migrated = userFlags.Contains("migrated"), MustChangePassword = userFlags.Contains("changepassword") };
                        break;
                    default:
                        throw new InvalidDataException("Unknown record: " + line);
                }
            }
            return data;
        }

        /// <summary>
        /// The user with these initials, whatever their case, or null.
        /// </summary>
        public Account Find(string initials)
        {
            return Accounts.Values.FirstOrDefault(a => string.Equals(a.User.UserName, initials, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// The stored items with these ids, each once, or null when one is unknown.
        /// </summary>
        public static T[] Resolve<T>(IEnumerable<int> ids, Dictionary<int, T> items)
        {
            var distinct = ids.Distinct().ToList();
            return distinct.All(items.ContainsKey) ? distinct.Select(id => items[id]).ToArray() : null;
        }

        private static T[] Named<T>(string ids, Dictionary<int, T> items, string line)
        {
            var named = Resolve(ids.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(int.Parse), items);
            if (named == null)
                throw new InvalidDataException("Unknown id in: " + line);
            return named;
        }
    }
}
