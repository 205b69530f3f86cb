/*
 * Declares what the MQ bridge exposes to callers: its Windows service display name, its install
 * path, and the list of unauthorised devices together with a way to delete that listing.
 */
namespace Welrobex.Messaging.Common.API_MessageQueingSystem
{
    using System;
    using System.Collections.Generic;

    public interface IISYSMQBridgeAPI
    {
        String WindowsService_DisplayName { get; }
        List<IISYSUnauthorisedDevice> ListOfUnauthorisedDevices { get; }
        void DeleteUnauthorisedDeviceListing();
        String InstalledFullPath { get; }
    }
}
