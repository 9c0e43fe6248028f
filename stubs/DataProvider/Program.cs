// Stand-in for the dataprovider server: hosts CommonService and LoadAndPowerService over
// BasicHttpBinding at http://127.0.0.1:PORT/dataprovider/services/, serving the data file it is given.
// Usage: DataProvider.exe DATAFILE [PORT]; it stops when its standard input closes or gets a line.
using System;
using System.ServiceModel;
using Priredor.TORBEVIK.Contracts.Interfaces;
using Priredor.TORBEVIK.Contracts.Interfaces.Common;

namespace Suite.Stubs.DataProvider
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: DataProvider.exe DATAFILE [PORT]");
                return 2;
            }

            var data = DataProviderData.Load(args[0]);
            int port = args.Length > 1 ? int.Parse(args[1]) : 8006;
            string address = string.Format("http://127.0.0.1:{0}/dataprovider/services/", port);

            var common = Host(new CommonServiceStandIn(data), typeof(IContractCommonService), address + "CommonService/");
            var loadAndPower = Host(new LoadAndPowerServiceStandIn(data), typeof(IContractLoadAndPowerService), address + "LoadAndPowerService/");
            Console.WriteLine("Listening on " + address);

            Console.ReadLine();
            common.Close();
            loadAndPower.Close();
            return 0;
        }

        private static ServiceHost Host(object service, Type contract, string address)
        {
            var binding = new BasicHttpBinding { MaxReceivedMessageSize = int.MaxValue, HostNameComparisonMode = HostNameComparisonMode.Exact };
            var host = new ServiceHost(service);
            host.AddServiceEndpoint(contract, binding, address);
            host.Open();
            return host;
        }
    }
}
