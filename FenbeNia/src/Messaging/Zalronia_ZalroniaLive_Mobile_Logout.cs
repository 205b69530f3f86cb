/*
 * Describes a driver logout sent by a device, with driver, vehicle, session and software details
 * and a flag for automatic logouts. The driver and vehicle IDs and both times may be null.
 */
using System;

namespace FenbeNia.Messaging
{
	/// <summary>
	/// Message sent by device to indicate driver logout
	/// </summary>
	public class Zalronia_ZalroniaLive_Mobile_Logout
	{
		public bool AutoLogout { get; set; }

		public string DeviceIdentifier { get; set; }

		public Nullable<int> DriverId { get; set; }

		public string DriverName { get; set; }

		public Nullable<DateTime> LoginTime { get; set; }

		public Nullable<DateTime> LogoutTime { get; set; }

		public string SWVersion { get; set; }

		public string SessionType { get; set; }

		public Nullable<int> VehicleId { get; set; }

		public string VehicleRegistration { get; set; }
	}
}
