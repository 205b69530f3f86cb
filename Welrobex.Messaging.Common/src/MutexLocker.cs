/*
 * Wraps one named system mutex that several processes share to serialise work on the
 * unauthorised-client listing. The constructor opens the mutex if it already exists, or else
 * creates it unowned with an access rule granting Everyone full control. WaitOne and ReleaseMutex
 * then lock and unlock it for the caller, and Dispose releases and disposes the handle.
 */
using log4net;
using System;
using System.IO;
using AccessControl = System.Security.AccessControl;
using Principal = System.Security.Principal;
using NetSecurity = System.Security.Permissions;
using System.Threading;

namespace Welrobex.Messaging.Common
{
    [NetSecurity.SecurityPermission(NetSecurity.SecurityAction.Assert, UnmanagedCode = true, Unrestricted = true)]
    public class MutexLocker : IDisposable
    {

        #region Private Variables

        private Mutex _mutex;

        #endregion Private Variables

        public static ILog log = log4net.LogManager.GetLogger("MQBridgeServer");

        /// <summary>
        /// if SecurityException is hit, then say admin it is a problem and nake admin run the service one off manually.
        /// </summary>
        /// <param name="id"></param>
        [NetSecurity.SecurityPermission(NetSecurity.SecurityAction.Assert, UnmanagedCode = true, Unrestricted = true)]
        public MutexLocker(string id)
        {
            log.Info("MutexLocker create");
            bool createdNew;
            Principal.SecurityIdentifier everyone;
            AccessControl.MutexSecurity mutexSecurity;

            // WorldSid is the Everyone group, so processes under other accounts can open a mutex
            // that this process creates.
            everyone = new Principal.SecurityIdentifier(Principal.WellKnownSidType.WorldSid, null);
            mutexSecurity = new AccessControl.MutexSecurity();
            mutexSecurity.AddAccessRule(new AccessControl.MutexAccessRule(everyone, AccessControl.MutexRights.FullControl, AccessControl.AccessControlType.Allow));
            try
            {
                log.Info("MutexLocker new");

                if (Mutex.TryOpenExisting(id, out _mutex))
                {
                    log.Info("Mutex.TryOpenExisting(id, out _mutex))");
                    AccessControl.MutexSecurity thisSecurity = _mutex.GetAccessControl();
                }
                else
                {
                    log.Info("About to new Mutex(false, id, out createdNew, mutexSecurity);");
                    // If another process created the name after the open attempt, this constructor
                    // opens that mutex instead of making a second one, and createdNew is then
                    // false.
                    _mutex = new Mutex(false, id, out createdNew, mutexSecurity);
                    // The Global Mutex is via the service running as an administrator

                    log.Info("Done new Mutex(false, id, out createdNew, mutexSecurity);");
                }
            }
            catch (WaitHandleCannotBeOpenedException whcboe)
            {
                log.Info("MutexLocker whcboe");
                log.Error("whcboe", whcboe);
                throw whcboe;
            }
            catch (System.UnauthorizedAccessException)
            {
                // here if start up an MQBridgeClient application as opposed to a service.
                // As an App
                try
                {
                    // Retries the open with an explicit FullControl request. A failure here is
                    // logged but not rethrown.
                    _mutex = Mutex.OpenExisting(id, AccessControl.MutexRights.FullControl);
                }
                catch (Exception ex)
                {
                    log.Info("MutexLocker OpenExistingMutexException");
                    log.Error("OpenExistingMutexException", ex);
                }
            }
        }

        public void Dispose()
        {
            if (_mutex != null)
            {
                // Dispose must run on the thread that holds the mutex, because ReleaseMutex throws
                // when the caller does not own it. Setting the field to null makes a second
                // Dispose do nothing.
                _mutex.ReleaseMutex();
                _mutex.Dispose();
            }
            _mutex = null;
        }

        [NetSecurity.SecurityPermission(NetSecurity.SecurityAction.Assert, UnmanagedCode = true, Unrestricted = true)]
        internal void WaitOne()
        {
            // Waits with no timeout. If a previous owner ended without releasing, the wait throws
            // AbandonedMutexException while still granting ownership.
            _mutex.WaitOne();
        }

        [NetSecurity.SecurityPermission(NetSecurity.SecurityAction.Assert, UnmanagedCode = true, Unrestricted = true)]
        internal void ReleaseMutex()
        {
            _mutex.ReleaseMutex();
        }
    }
}
