// Stand-in for the UserManagementWS server that 004 (UserManagement) calls: hosts 004's IUserManagementWS
// over NetTcpBinding (security None) at net.tcp://127.0.0.1:PORT/UserManagementWS, serving the users,
// roles and features of the data file it is given; changes are kept in memory for the run.
// Usage: UserManagementWS.exe DATAFILE [PORT] (port 8007 unless given; 004 calls 8007); it stops when its
// standard input closes or gets a line.
//
// The data file has one record a line, fields separated by '|' (blanks around a field are dropped);
// empty lines and lines starting with '#' are skipped. A record names only features and roles above it.
//
//     feature | ID | MODULE | NAME | DESCRIPTION
//     role    | ID | NAME | DESCRIPTION | ACCESSLEVEL | FEATUREIDS | FLAGS
//     user    | ID | INITIALS | FIRSTNAME | SURNAME | ORGANISATION | EMAIL | PASSWORD | ROLEIDS | FLAGS
//
// Id lists are comma separated, flags blank separated. Role flags: locked, userrole (the role a new
// user starts with), admin (its users may log in to the administration), roleadmin (its users
// administer roles). User flags: enabled, migrated, changepassword (the next login asks for a new
// password). Users made by CreateUser are enabled and migrated.
using System;
using System.ServiceModel;
using UserManagement.UserManagementServiceReference;

namespace Suite.Stubs.UserManagementWS
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: UserManagementWS.exe DATAFILE [PORT]");
                return 2;
            }

            var data = UserManagementData.Load(args[0]);
            int port = args.Length > 1 ? int.Parse(args[1]) : 8007;
            string address = string.Format("net.tcp://127.0.0.1:{0}/UserManagementWS", port);

            var binding = new NetTcpBinding(SecurityMode.None) { MaxReceivedMessageSize = int.MaxValue, HostNameComparisonMode = HostNameComparisonMode.Exact };
            var host = new ServiceHost(new UserManagementService(data));
            host.AddServiceEndpoint(typeof(IUserManagementWS), binding, address);
            host.Open();
            Console.WriteLine("Listening on " + address);

            Console.ReadLine();
            host.Close();
            return 0;
        }
    }
}
