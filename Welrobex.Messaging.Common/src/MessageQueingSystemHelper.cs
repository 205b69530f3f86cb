/*
 * Finds installed services whose executable path ends in MQBridgeServerService.exe and gives
 * static access to their unauthorised-client listings under an optional named mutex. Each
 * InstalledMQBridgeServiceHelper holds a service's name and executable path and, when asked for,
 * an UnauthorisedClientListManager bound to it. The static mutex wrappers do nothing until
 * EnableUnauthorisedClientListingSupport has created the shared lock, so listing reads and writes
 * are only serialised after that call.
 */
using System;
using System.IO;
using System.Reflection;
using System.Data.SqlClient;
using System.Messaging;
using System.Collections.Generic;
using System.Management;
using System.Security.AccessControl;
using System.Security.Permissions;
using System.Security.Principal;
using System.Xml.Serialization;
using log4net;
using Welrobex.Messaging.Common;

namespace Welrobex.Messaging.Common
{
    public class InstalledMQBridgeServiceHelper
    {
        public UnauthorisedClientListManager UnauthorisedClientsManager { get; set; }

        internal IMessageQueuingSystem ThisMessageQueuingSystem { get; set; }
        internal MessagingConfiguration Configuration { get; set; }

        #region Constructors

        /// <summary>
        /// The manager is created only when EnableUnauthorisedClientsManager is true; otherwise
        /// UnauthorisedClientsManager stays null.
        /// </summary>
        public InstalledMQBridgeServiceHelper(string ServiceDisplayName, string PathName, bool EnableUnauthorisedClientsManager = false)
        {
            WindowsService_DisplayName = ServiceDisplayName;
            InstalledFullPath = PathName;
            if (EnableUnauthorisedClientsManager)
            {
                UnauthorisedClientsManager = new UnauthorisedClientListManager(this);
            }
        }

        #endregion Constructors

        public string WindowsService_DisplayName { get; set; }
        public string InstalledFullPath { get; set; }
        public string InstallDirectory
        {
            get
            {
                // Derived from InstalledFullPath on each read, so
                // 'C:\Svc\MQBridgeServerService.exe' gives 'C:\Svc'.
                return Path.GetDirectoryName(InstalledFullPath);
            }
        }
    }

    [SecurityPermission(SecurityAction.Assert, UnmanagedCode = true, Unrestricted = true)]
    public class MessageQueingSystemHelper

    {
        private static MutexLocker mut;

        #region UnauthorisedClientsListing

        public static void EnableUnauthorisedClientListingSupport()
        {
            // The 'Local\' prefix scopes the named mutex to the current session. After this call,
            // MutexWaitOne and ReleaseMutex lock and unlock it instead of returning at once.
            MutexLoaded = true;
            mut = new MutexLocker("Local\\UnauthorisedClientListing");
        }

        [SecurityPermission(SecurityAction.Assert, UnmanagedCode = true, Unrestricted = true)]
        internal static void MutexWaitOne(string WantingToDo)
        {
            if (MutexLoaded)
            {
                // Blocks until the shared mutex is free. Each call must be matched by ReleaseMutex
                // on the same thread.
                mut.WaitOne();
            }
        }

        [SecurityPermission(SecurityAction.Assert, UnmanagedCode = true, Unrestricted = true)]
        internal static void ReleaseMutex(string HasFinishedDoing)
        {
            if (MutexLoaded)
            {
                mut.ReleaseMutex();
            }
        }

        public static bool MutexLoaded = false;

        [SecurityPermission(SecurityAction.Assert, UnmanagedCode = true, Unrestricted = true)]
        public static List<InstalledMQBridgeServiceHelper> GetInstalledMQBridgeServiceList()
        {
            List<InstalledMQBridgeServiceHelper> theseServiceList = new List<InstalledMQBridgeServiceHelper>();
            ObjectQuery q = new ObjectQuery("SELECT * FROM Win32_Service WHERE PathName like '%MQBridgeServerService.exe'");
            ManagementObjectSearcher s = new ManagementObjectSearcher(q);
            ManagementObjectCollection c = s.Get();

            InstalledMQBridgeServiceHelper thisService;
            foreach (ManagementObject o in c)
            {
                // The service name is the text between the first pair of double quotes in the WMI
                // object path, which has the form ...Win32_Service.Name="...". Helpers built here
                // have no UnauthorisedClientsManager.
                thisService = new InstalledMQBridgeServiceHelper(o.Path.Path.Split('"')[1], o["PathName"].ToString());
                theseServiceList.Add(thisService);
            }
            return theseServiceList;
        }

        [SecurityPermission(SecurityAction.Assert, UnmanagedCode = true, Unrestricted = true)]
        public static void DeleteUnAuthorisedDevicesListingFrom(InstalledMQBridgeServiceHelper thisMQBridge)
        {
            // Requires a helper built with EnableUnauthorisedClientsManager true, because the
            // manager is null otherwise. The same holds for Update.
            thisMQBridge.UnauthorisedClientsManager.FlagForDeleteUnauthorisedClientListing();
        }

        [SecurityPermission(SecurityAction.Assert, UnmanagedCode = true, Unrestricted = true)]
        public static void Update(InstalledMQBridgeServiceHelper thisMQBridge)
        {
            thisMQBridge.UnauthorisedClientsManager.UpdateUnauthorisedClientListing();
        }

        #endregion UnauthorisedClientsListing

        public static ILog log = LogManager.GetLogger("MQBridgeServer");

        public static string MessageQueuingSystemEXEName = "MQBridgeServerService.exe";

        public static string AssemblyDirectory
        {
            get
            {
                string codeBase = Assembly.GetExecutingAssembly().CodeBase;
                UriBuilder uri = new UriBuilder(codeBase);
                // CodeBase is a file URI, so its path is unescaped before use, turning '%20' into
                // a space before the directory is taken.
                string path = Uri.UnescapeDataString(uri.Path);

                return System.IO.Path.GetDirectoryName(path);
            }
        }
    }
}
