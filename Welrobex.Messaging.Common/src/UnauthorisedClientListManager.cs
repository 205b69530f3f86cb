/*
 * Keeps a per-service list of devices recorded as unauthorised, keyed by device identifier, and
 * persists it as a CSV file beside the service's executable. UnauthorisedClientListManager loads
 * the list at construction, adds new devices and rewrites the whole file under the shared mutex
 * from MessageQueingSystemHelper. Clearing takes two steps. FlagForDeleteUnauthorisedClientListing
 * only creates a flag file; the next read of the UnauthorisedClientListing property sees it,
 * deletes the CSV and the flag, and reloads the list from the now-missing file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Welrobex.Messaging.Common;

namespace Welrobex.Messaging.Common
{
    #region UnauthorisedClient Class

    /// <summary>
    /// This class is for a Windows client based 'outbound' messaging queue mechanism.
    /// </summary>
    public class UnauthorisedClient : API_MessageQueingSystem.IISYSUnauthorisedDevice
    {
        /// <summary>
        /// Records are written as 'id,,timestamp', so the timestamp sits in the third field and the
        /// second field is empty. AssetNumber is not stored.
        /// </summary>
        private const char CSV_Delimiter = ',';

        #region Public Properties

        public string DeviceIdentifier { get; set; }
        public DateTime Timestamp { get; set; }
        public string AssetNumber { get; set; }

        #endregion Public Properties

        #region Construction

        public UnauthorisedClient(string thisDeviceIdentifier, DateTime thisTimestamp)
        {
            DeviceIdentifier = thisDeviceIdentifier;
            Timestamp = thisTimestamp;
        }

        public UnauthorisedClient(string CSV_Record)
        {
            // Only fields 0 and 2 are read, matching the layout ToString writes: 'DEV1,,<time>'
            // splits into 'DEV1', '' and the time text.
            string[] fields = CSV_Record.Split(CSV_Delimiter);
            DeviceIdentifier = fields[0];
            // A line with fewer than three fields, or a time that DateTime.Parse rejects, falls
            // into the catch and is stamped with the current local time.
            try
            {
                Timestamp = DateTime.Parse(fields[2]);
            }
            catch
            {
                Timestamp = DateTime.Now;
            }
        }

        #endregion Construction

        #region ToString() Output Text

        /// <summary>
        /// Prepare an output string that is readable by tests and can
        ///  be used as a description if needed.
        /// </summary>
        /// <returns>returns a CSV String Description</returns>
        public override string ToString()
        {
            // Timestamp.ToString and the reader's DateTime.Parse both use the current culture, so
            // a file round-trips when it is written and read under the same culture.
            return string.Format("{0}{1}{1}{2}",
                                    DeviceIdentifier,
                                    CSV_Delimiter,
                                    Timestamp.ToString());
        }

        #endregion ToString() Output Text

    }//public class UnauthorisedClient {

    #endregion UnauthorisedClient Class

    #region UnauthorisedClientListing Class

    /// <summary>
    /// This class is for a Windows client based 'outbound' messaging queue mechanism whereby
    /// it is possible for the Windows client to be controlled from the server once
    /// the server has been determined to be trusted. Part of this mechanism has been developed
    /// for proof of concept.
    /// </summary>
    public class UnauthorisedClientListing : Dictionary<string, UnauthorisedClient>
    {
        public const string FILE_NAME = "UnauthorisedClientListing.csv";
        public const string FILE_DELETE_FLAG_NAME = "UnauthorisedClientListingDelete.txt";

        #region Properties

        public string FilePath { get { return _FilePath; } }
        private string _FilePath = null;

        #endregion private Variables and Properties

        #region Construction

        private UnauthorisedClientListing()
        {
            // The private constructor places the file in the directory of the executing assembly.
            _FilePath = Path.Combine(MessageQueingSystemHelper.AssemblyDirectory, FILE_NAME);
            Initialise_this();
        }

        public UnauthorisedClientListing(string thePath)
        {
            _FilePath = thePath;
            Initialise_this();
        }

        private void Initialise_this()
        {
            if (File.Exists(FilePath))
            {
                UnauthorisedClient thisUnauthorisedClient;
                using (StreamReader stream = new StreamReader(FilePath))
                {
                    // Reads to the end of the file and skips lines with a blank identifier. A
                    // repeated identifier makes Add throw, so each device must appear only once.
                    while (stream.Peek() != -1)
                    {
                        thisUnauthorisedClient = new UnauthorisedClient(stream.ReadLine());
                        if (thisUnauthorisedClient != null && !string.IsNullOrWhiteSpace(thisUnauthorisedClient.DeviceIdentifier))
                        {
                            Add(thisUnauthorisedClient.DeviceIdentifier, thisUnauthorisedClient);
                        }
                    }
                    stream.Close();
                }
            }
        }

        #endregion Construction

    }

    #endregion UnauthorisedClientListing Class

    public class UnauthorisedClientListManager
    {
        private InstalledMQBridgeServiceHelper thisServiceInstanceHelper;

        #region Properties

        private UnauthorisedClientListing _UnauthorisedClientListing = null;
        
        public UnauthorisedClientListing UnauthorisedClientListing
        {
            get
            {
                // Every read checks for the delete flag first, so any caller can trigger the
                // pending clear and then receive the reloaded list.
                if (File.Exists(UnauthorisedClientListingDeleteFlagged_FileFullPath))
                {
                    DeleteUnauthorisedClientListing_IfFlaggedForDelete();
                }
                return _UnauthorisedClientListing; 
            }
            set
            { _UnauthorisedClientListing = value; }
        }

        public List<API_MessageQueingSystem.IISYSUnauthorisedDevice> API_MessageQueingSystem_IISYSUnauthorisedDeviceListView
        {
            get
            {
                List<API_MessageQueingSystem.IISYSUnauthorisedDevice> result = new List<API_MessageQueingSystem.IISYSUnauthorisedDevice>();
                // Goes through the property getter, so a pending delete flag is handled before the
                // copy is made. The result is a new list that holds the same client objects.
                foreach (KeyValuePair<string, UnauthorisedClient> UnauthorisedClient in UnauthorisedClientListing)
                {
                    result.Add(UnauthorisedClient.Value);
                }
                return result;
            }
        }

        #endregion Properties

        #region Construction

        public UnauthorisedClientListManager(InstalledMQBridgeServiceHelper thisService)
        {
            thisServiceInstanceHelper = thisService;
            // Loads from the CSV path derived from the service's install path; a missing file
            // yields an empty list.
            this.UnauthorisedClientListing = new UnauthorisedClientListing(UnauthorisedClientListing_FileFullPath);
        }

        #endregion Construction

        #region Methods

        public void UpdateUnauthorisedClientListing()
        {
            try
            {
                MessageQueingSystemHelper.MutexWaitOne("UpdateUnauthorisedClientListing");
                try
                {
                    // File.CreateText truncates the file, so the whole listing is rewritten each
                    // time rather than appended to.
                    using (StreamWriter listingStream = File.CreateText(UnauthorisedClientListing_FileFullPath))
                    {
                        foreach (KeyValuePair<string, UnauthorisedClient> UnauthorisedClient in this.UnauthorisedClientListing)
                        {
                            listingStream.WriteLine(UnauthorisedClient.Value.ToString());
                        }
                        listingStream.Close();
                    }
                }
                finally
                {
                    MessageQueingSystemHelper.ReleaseMutex("UpdateUnauthorisedClientListing");
                }
            }
            catch (Exception ex)
            {
                // If writing fails, the lock is released before this exception is thrown.
                throw new Exception(string.Format("UnauthorisedClientListing: failed to write to {0}", UnauthorisedClientListing_FileFullPath), ex);
            }
        }

        public void AddAndSaveUnauthorisedClientIfRequired(string DeviceIdentifier, DateTime Timestamp)
        {
            // Only unseen identifiers are added and saved, so repeated reports of one device keep
            // the first timestamp and cause no extra write.
            if (!this.UnauthorisedClientListing.ContainsKey(DeviceIdentifier))
            {
                UnauthorisedClient thisClient = new UnauthorisedClient(DeviceIdentifier, Timestamp);
                this.UnauthorisedClientListing.Add(DeviceIdentifier, thisClient);
                UpdateUnauthorisedClientListing();
            }
        }

        /// <summary>
        /// MQBridgeAdmin should not have the rights to delete a file.
        /// The message queing system Is within a .NET managed context, but is a service
        /// Running as a standalone Windows Service.
        /// </summary>
        public void FlagForDeleteUnauthorisedClientListing()
        {
            MessageQueingSystemHelper.MutexWaitOne("FlagForDeleteUnauthorisedClientListing");
            try
            {
                // The flag is created only once.
                // DeleteUnauthorisedClientListing_IfFlaggedForDelete removes it when it clears the
                // listing.
                if (!File.Exists(UnauthorisedClientListingDeleteFlagged_FileFullPath))
                {
                    // This path and UnauthorisedClientListingDeleteFlagged_FileFullPath both
                    // resolve to the directory of InstalledFullPath, so the existence check and
                    // the created file match. The single byte written is a space.
                    using (FileStream DeleteFlag = File.Create(Path.Combine(thisServiceInstanceHelper.InstallDirectory, UnauthorisedClientListing.FILE_DELETE_FLAG_NAME)))
                    {
                        Byte[] DeleteFlagData = new byte[] {32};
                        DeleteFlag.Write(DeleteFlagData, 0, 1);
                        DeleteFlag.Close();
                    }
                }
            }
            finally
            {
                MessageQueingSystemHelper.ReleaseMutex("FlagForDeleteUnauthorisedClientListing");
            }
        }



        /// <summary>
        /// Because MQBridgeAdmin cant delete a file.
        /// MQBridgeAdmin Uses an empty File create to flag to the Messaging Queue Service that it should
        ///  delete the file. The Messaging Queuing Service checks for the file regularaly and 
        ///  recreates the file in its new empty version, if it is found.
        /// </summary>
        internal void DeleteUnauthorisedClientListing_IfFlaggedForDelete()
        {
            // Any exception, including one from the deletes or the reload, is swallowed. The
            // current list, and possibly the flag, then stay in place.
            try
            {
                MessageQueingSystemHelper.MutexWaitOne("DeleteUnauthorisedClientListing_IfFlaggedForDelete");
                try
                {
                    if (File.Exists(UnauthorisedClientListingDeleteFlagged_FileFullPath))
                    {
                        if (File.Exists(UnauthorisedClientListing_FileFullPath))
                        {
                            // The CSV is removed before the flag, so a failure between the two
                            // leaves the flag behind and the next read of the property tries
                            // again.
                            File.Delete(UnauthorisedClientListing_FileFullPath);
                        }
                        File.Delete(UnauthorisedClientListingDeleteFlagged_FileFullPath);
                        // Reloading from the now-missing file gives an empty listing.
                        this.UnauthorisedClientListing = new UnauthorisedClientListing(UnauthorisedClientListing_FileFullPath);
                    }
                }
                finally
                {
                    MessageQueingSystemHelper.ReleaseMutex("DeleteUnauthorisedClientListing_IfFlaggedForDelete");
                }
            }
            catch
            {
            }
        }

        #endregion Methods

        #region Scanning MQBridgeServer 

        public string UnauthorisedClientListing_FileFullPath
        {
            get
            {
                string ipath;
                // Treats InstalledFullPath as a file when it ends in '.exe' or '.dll', compared
                // case-insensitively, and as a directory otherwise. For example, in
                // 'C:\Svc\MQBridgeServerService.exe' the '.exe' starts at Length-4, so the CSV
                // goes to 'C:\Svc\UnauthorisedClientListing.csv', while 'C:\Svc' gives the same
                // result by being used as it is.
                int exeIndex = thisServiceInstanceHelper.InstalledFullPath.ToLower().LastIndexOf(".exe");
                int dllIndex = thisServiceInstanceHelper.InstalledFullPath.ToLower().LastIndexOf(".dll");
                int PriorIndex = thisServiceInstanceHelper.InstalledFullPath.Length-4;
                if (exeIndex == PriorIndex || dllIndex == PriorIndex)
                {
                    ipath = Path.GetDirectoryName(thisServiceInstanceHelper.InstalledFullPath);
                }
                else
                {
                    ipath = thisServiceInstanceHelper.InstalledFullPath;
                }
                return Path.Combine(ipath, UnauthorisedClientListing.FILE_NAME);
            }
        }

        public string UnauthorisedClientListingDeleteFlagged_FileFullPath
        {
            get
            {
                // Unlike the CSV path, this always takes the parent directory of
                // InstalledFullPath, whatever its extension.
                return Path.Combine(Path.GetDirectoryName(thisServiceInstanceHelper.InstalledFullPath), UnauthorisedClientListing.FILE_DELETE_FLAG_NAME);
            }
        }
        #endregion Scanning MQBridgeServer 
    }
}
