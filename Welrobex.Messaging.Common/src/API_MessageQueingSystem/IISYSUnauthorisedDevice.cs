/*
 * Describes one unauthorised device entry as read-only data, holding the device identifier, its
 * asset number and a timestamp, in the form that IISYSMQBridgeAPI lists them.
 */
namespace Welrobex.Messaging.Common.API_MessageQueingSystem
{
    using System;

    /// <summary>
    /// summary description for IISYSUnauthorisedDevice
    /// </summary>
    public interface IISYSUnauthorisedDevice
    {
        string      DeviceIdentifier { get; }
        DateTime    Timestamp { get; }
        string      AssetNumber { get; }

    }//End of the interface definition
}
