/*
 * Collects usage records in memory and writes them to the database on a timer or on demand. All
 * state is static, so every instance shares one dictionary, logger, updater, interval and
 * cancellation source, and constructing another manager reconfigures them all. AddUsage and
 * DiscontinueUsage find records by the MD5 id of their five values. StoreUsage, called by the Run
 * loop or by ForceSyncProcess, pushes pending changes through VOBDBClientUsageUpdater and then
 * MarkAsStoredInDB. Init creates the updater, so it must run before any store.
 */
using LicenseManager.TORBEVIKClientUsage;
using LicenseManager.TORBEVIKClientUsage.Model;
using Serilog;
using Serilog.Events;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace LicenseManager.TORBEVIKClientUsageManager
{
    public class ClientUsageManager : IClientUsageManager
    {
        /// <summary>
        /// Keyed by TORBEVIKClientUsageId; records stay here after being stored or ended and leave
        /// only through Clear.
        /// </summary>
        private static ConcurrentDictionary<string, ClientUsage> ClientUsageDictionary = new ConcurrentDictionary<string, ClientUsage>();

        private static TimeSpan SecondsBetweenDBUpdate { get; set; }
        /// <summary>
        /// Read only when EnableSyncProcess starts a loop, so a loop that is already running keeps
        /// the token it was given.
        /// </summary>
        private static CancellationToken CancellationTokenUpdateUsage;
        /// <summary>
        /// DisableSyncProcess cancels it and puts a fresh source in its place, so a later
        /// EnableSyncProcess or new manager starts a loop that runs.
        /// </summary>
        private static CancellationTokenSource tokenSource = new CancellationTokenSource();
        private static string ConnectionString { get; set; }
        private static VOBDBClientUsageUpdater VOBDBClientUsageUpdater;
        private static string LastError { get; set; }


        public ClientUsageManager(string connectionString, TimeSpan secondsBetweenDBUpdate, int logLevel)
        {
            Init(connectionString, secondsBetweenDBUpdate, logLevel);
            LastError = "";
        }

        public void Init(string connectionString, TimeSpan secondsBetweenDBUpdate, int logLevel)
        {
            string localAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

            string TORBEVIKClientUsageLogPath = localAppDataPath + @"\Priredor\NortaRex Client\logs";
            string TORBEVIKClientUsageLogFile = TORBEVIKClientUsageLogPath + @"\UsageLog_.log";

            // The log folder sits under the user's local application data folder and is created
            // when missing, so the file sink can write to it.
            if (!Directory.Exists(TORBEVIKClientUsageLogPath))
            {
                Directory.CreateDirectory(TORBEVIKClientUsageLogPath);
            }

            //configure the logger.
            Log.CloseAndFlush();
            // Only level 5 logs everything; any other value keeps only Fatal events, which drops
            // the Information and Error calls in this class.
            if (logLevel == 5) // Verbose 
            {
                Log.Logger = new LoggerConfiguration()
                          .MinimumLevel.Verbose()
                          .WriteTo.File(TORBEVIKClientUsageLogFile, LogEventLevel.Verbose, outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}", fileSizeLimitBytes: 1 * 1024 * 1024 * 1024, rollingInterval: RollingInterval.Day, retainedFileCountLimit: 31)
                          .CreateLogger();
            }
            else // Fatal
            {
                Log.Logger = new LoggerConfiguration()
                          .MinimumLevel.Fatal()
                          .WriteTo.File(TORBEVIKClientUsageLogFile, LogEventLevel.Verbose, outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}", fileSizeLimitBytes: 1 * 1024 * 1024 * 1024, rollingInterval: RollingInterval.Day, retainedFileCountLimit: 31)
                          .CreateLogger();
            }

            Log.Information("Init");
            // Takes the token of the current source; after DisableSyncProcess this is the fresh,
            // uncancelled one.
            CancellationTokenUpdateUsage = tokenSource.Token;
            ConnectionString = connectionString;
            SecondsBetweenDBUpdate = secondsBetweenDBUpdate;
            VOBDBClientUsageUpdater = new VOBDBClientUsageUpdater(connectionString);
        }

        public void Clear()
        {
            Log.Information("Clear");
            ClientUsageDictionary.Clear();
        }

        /// <summary>
        /// The caller gets no task back: the method returns at the first wait in Run, and the loop
        /// then runs until its token is cancelled. Each call starts another loop, so two calls
        /// store twice per interval.
        /// </summary>
        public async void EnableSyncProcess()
        {
            Log.Information("EnableSyncProcess");
            await ClientUsageManager.Run(ClientUsageManager.SecondsBetweenDBUpdate, ClientUsageManager.CancellationTokenUpdateUsage);
        }

        public void DisableSyncProcess()
        {
            Log.Information("DisableSyncProcess");
            // Cancelling makes the pending Task.Delay throw TaskCanceledException, which Run
            // catches to end its loop.
            tokenSource.Cancel();
            tokenSource = new CancellationTokenSource();
            CancellationTokenUpdateUsage = tokenSource.Token;
        }

        public void ForceSyncProcess()
        {
            Log.Information("ForceSyncProcess");
            ClientUsageManager.StoreUsage();
        }

        public bool AddUsage(bool externalUser, int userType, int usageType, int deviceType, string usageTitle)
        {
            Log.Information("AddUsage");
            // The record is built to compute the id; it is kept only when the id is new, and
            // otherwise it is discarded and the stored record is counted again.
            ClientUsage clientUsage = new ClientUsage(externalUser, userType, usageType, deviceType, usageTitle);
            string TORBEVIKClientUsageId = clientUsage.TORBEVIKClientUsageId;
            if (!ClientUsageDictionary.ContainsKey(TORBEVIKClientUsageId))
            {
                // New Itam
                if (!ClientUsageDictionary.TryAdd(TORBEVIKClientUsageId, clientUsage))
                {
                    // TryAdd fails only if another thread added the same id after the ContainsKey
                    // check; that occurrence is then not counted.
                    return false;
                }
            }
            else
            {
                // Existing Itam, update occurences
                ClientUsageDictionary[TORBEVIKClientUsageId].Update();
            }
            return true;
        }

        public bool DiscontinueUsage(bool externalUser, int userType, int usageType, int deviceType, string usageTitle)
        {
            Log.Information("DiscontinueUsage");
            ClientUsage clientUsage;
            try
            {
                // Built only to compute the id; a usage that was never added is ignored, and the
                // method still returns true.
                clientUsage = new ClientUsage(externalUser, userType, usageType, deviceType, usageTitle);
          
                string TORBEVIKClientUsageId = clientUsage.TORBEVIKClientUsageId;
                if (ClientUsageDictionary.ContainsKey(TORBEVIKClientUsageId))
                {
                    // Update Usage Item 
                    ClientUsageDictionary[TORBEVIKClientUsageId].Discontinue();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "{Message}{NewLine}{Exception}", ex);
                return false;
            }
            return true;
        }

        public string GetLastError()
        {
            Log.Information("GetLastError");
            // Reading clears the error, so each message is returned only once.
            string lastError = ClientUsageManager.LastError;
            ClientUsageManager.LastError = "";
            return lastError;
        }

        public int GetUsageCount()
        {
            int usageCount = ClientUsageDictionary.Count;
            Log.Information("GetUsageCount: " + usageCount);
            return usageCount;
        }


        /// <summary>
        /// Synchronized on a static method locks on the type, so the timer loop and
        /// ForceSyncProcess never store at the same time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public static void StoreUsage()
        {
            long successfullyStored = 0;

            Log.Information("StoreUsage");

            // If the procedure is missing or the check fails, nothing is sent, and the updater's
            // message is copied to LastError below.
            if (VOBDBClientUsageUpdater.DBSupportUsageCollection())
            {
                foreach (KeyValuePair<string, ClientUsage> entry in ClientUsageDictionary)
                {
                    // Only records that are both stored and ended are skipped. Stored open records
                    // are sent on every pass so their Duration keeps growing in the database, with
                    // an Occurrences delta of 0 when nothing new arrived.
                    if (entry.Value.IsStoredInDB())
                    {
                        if (entry.Value.End.HasValue)
                        {
                            continue;
                        }
                    }
                    long occurrencesStored = 0;
                    DateTime lastStored;
                    if (VOBDBClientUsageUpdater.Update(entry.Value, out occurrencesStored, out lastStored))
                    {
                        entry.Value.MarkAsStoredInDB(occurrencesStored, lastStored);
                        successfullyStored++;
                    }
                    else
                    {
                        LastError = VOBDBClientUsageUpdater.LastError;
                        Log.Error("Failed to store usage: " + VOBDBClientUsageUpdater.LastError);
                        // The first failure stops the pass; the remaining records stay unstored
                        // and are tried again on the next pass.
                        break;
                    }
                }
            }

            // An error not yet read through GetLastError is kept; otherwise the updater's message,
            // possibly empty, becomes LastError.
            if (string.IsNullOrEmpty(LastError))
            {
                LastError = VOBDBClientUsageUpdater.LastError;
            }
            Log.Information("SuccessFullyStored: " + successfullyStored);
        }

        /// <summary>
        /// Waits one period before each store, so with a period of 60 s stores happen at 60 s, 120
        /// s and so on. A cancel during the wait surfaces as TaskCanceledException and ends the
        /// loop.
        /// </summary>
        public static async Task Run(TimeSpan period, CancellationToken cancellationToken)
        {
            Log.Information("Run");
            while (true)
            {
                try
                {
                    await Task.Delay(period, cancellationToken);

                    if (cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }

                    ClientUsageManager.StoreUsage();
                }
                catch (TaskCanceledException)
                {
                    break;
                }

                // Checked again after a store, so a cancel during StoreUsage ends the loop before
                // the next wait.
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }
            }
        }
    }
}
