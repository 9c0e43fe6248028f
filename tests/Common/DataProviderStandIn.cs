using System;
using System.Diagnostics;
using System.IO;
using Suite.Stubs.DataProvider;

namespace Suite.Tests.Common
{
    /// <summary>
    /// Runs the dataprovider stand-in (stubs/DataProvider) under Mono on 127.0.0.1:8006, the port that
    /// 008's ConfigurationFactory addresses, serving the given data; stops it on Dispose. Test classes
    /// that use it share the collection <see cref="Collection"/>, so only one runs at a time.
    /// </summary>
    public sealed class DataProviderStandIn : IDisposable
    {
        public const string Collection = "DataProvider stand-in";
        public const string Address = "127.0.0.1";

        private readonly Process process;
        private readonly string dataFile = Path.Combine(Path.GetTempPath(), "dataprovider_" + Guid.NewGuid().ToString("N") + ".xml");

        public DataProviderStandIn(DataProviderData data)
        {
            data.Save(dataFile);
            try
            {
                process = StandInProcess.Start("DataProvider.exe", "\"" + dataFile + "\" 8006", "dataprovider");
            }
            catch
            {
                File.Delete(dataFile);
                throw;
            }
        }

        public void Dispose()
        {
            try
            {
                process.StandardInput.Close();
                if (!process.WaitForExit(10000))
                {
                    process.Kill();
                    process.WaitForExit(10000);
                }
            }
            catch (InvalidOperationException)
            {
            }
            process.Dispose();
            File.Delete(dataFile);
        }
    }
}
