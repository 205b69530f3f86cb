/*
 * Entry point and Windows service wrapper around one static WelteBex server. When run by the
 * service host, Main hands control to ServiceBase.Run; when run interactively, it either handles
 * an install, uninstall or help switch and exits, or starts the server in console mode until
 * Escape is pressed. OnStart and OnStop only forward to the server and log.
 */
using System;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Reflection;

namespace Zalronia.MobileMessageServer
{
    public class ZalroniaMobileMessageService : ServiceBase
    {
        static WelteBex server = new WelteBex();

        static void Main(string[] args)
        {
            // Registered first so an exception no code catches, including one on the worker
            // thread, is logged as fatal.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionHandler);


            ZalroniaMobileMessageService service1 = new ZalroniaMobileMessageService();

            if (Environment.UserInteractive)
            {
                bool runInConsole = ProcessArguments(args);
                if(runInConsole)
                {
                    Console.WriteLine("Press escape to exit.");
                    service1.OnStart(null);
                    // Loops on key presses; ReadKey(true) blocks without echoing, and any key
                    // other than Escape is ignored.
                    while (!(Console.ReadKey(true).Key == ConsoleKey.Escape))
                    { }
                    // Stop only sets the cancel flag, so the worker thread may still finish its
                    // current message after this returns.
                    service1.OnStop();
                }
            }
            else
            {
                    Run(service1);
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        public ZalroniaMobileMessageService()
        {
            ServiceName = "WelteBex";
        }

        protected override void OnStart(string[] args)
        {
            // A failed start is logged here as well, because the service host only reports it in
            // the system log.
            try
            {
                server.Start();
            }
            catch (Exception ex)
            {
                WelteBexLogHelper.Log.Fatal("WelteBex - Failed to start.", ex);
                // Rethrown so the service host still sees the start as failed.
                throw;
            }
            WelteBexLogHelper.Log.Info("WelteBex - Started.");
        }

        protected override void OnStop()
        {
            server.Stop();
            WelteBexLogHelper.Log.Info("WelteBex - Stopped.");
        }

        static void UnhandledExceptionHandler(object sender, UnhandledExceptionEventArgs args)
        {
            Exception ex = (Exception)args.ExceptionObject;
            WelteBexLogHelper.Log.Fatal("Unhandled Exception", ex);
        }


        #region Arguements

        /// <summary>
        /// Switches are matched case-insensitively and the first recognised one wins: for args
        /// {"/x", "/U"}, "/x" is skipped and "/U" uninstalls, returning false so console mode never
        /// starts. With no recognised switch, including no arguments at all, it returns true.
        /// </summary>
        static bool ProcessArguments(string[] args)
        {
            //Return true to continue to run the process in console mode
            foreach (var arg in args)
            {
                try
                {
                    switch (arg.ToLower())
                    {
                        case "/i":
                            // install itself as service.
                            ManagedInstallerClass.InstallHelper(new string[] { Assembly.GetExecutingAssembly().Location });
                            return false;

                        case "/u":
                            // uninstall itself as service.
                            ManagedInstallerClass.InstallHelper(new string[] { "/u", Assembly.GetExecutingAssembly().Location });
                            return false;

                        case "/?":
                            DisplayHelp();
                            return false;

                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // An install or uninstall error is logged and the remaining arguments are
                    // still examined.
                    WelteBexLogHelper.Log.Warn(ex);
                }
            }

            return true;
        }

        static private void DisplayHelp()
        {
            Console.WriteLine();
            Console.WriteLine("WelteBex. Copyright 2015-2020 Welrobex Systems Ltd.");
            Console.WriteLine("Handles communication between mobile devices and the Zalronia 5 system.");
            Console.WriteLine("");
            Console.WriteLine("Usage:");
            Console.WriteLine("/i  Install as a Windows service.");
            Console.WriteLine("/u  Un-install existing Windows service.");
        }
        #endregion
    }
}
