/*
 * Installer found through the RunInstaller attribute when the executable installs itself; it
 * registers the Windows service to run as NetworkService and to start automatically.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace Zalronia.MobileMessageServer
{
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            var processInstaller = new ServiceProcessInstaller();
            processInstaller.Account = ServiceAccount.NetworkService;
            Installers.Add(processInstaller);

            var serviceInstaller = new ServiceInstaller();
            // Matches the ServiceName the service class sets in its constructor.
            serviceInstaller.ServiceName = "WelteBex";
            serviceInstaller.DisplayName = "WelteBex";
            serviceInstaller.Description = "Handles communication between mobile devices and the Zalronia system. " +
           "WelteBex. Copyright 2015 Welrobex Interactive Systems Ltd.";

            serviceInstaller.StartType = ServiceStartMode.Automatic;
            Installers.Add(serviceInstaller);
        }
    }
}
