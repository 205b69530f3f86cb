/*
 * Registers a device in a software update group through one HTTP GET to a fixed provisioning
 * address. The service's XML reply is read straight into a ProvisioningResponse, which reports
 * success and a message.
 */
using System;
using System.IO;
using System.Net;
using System.Xml.Serialization;

namespace FenbeNia
{
    /// <summary>
    /// Class to help do stuff!
    /// </summary>
    public class ProvisioningHelper
    {
		/// <summary>
		/// XmlSerializer needs this type to be public with public settable properties and a
		/// parameterless constructor.
		/// </summary>
		public class ProvisioningResponse
		{
			public bool Success { get; set; }

			public string Message { get; set; }
		}

		/// <summary>
		/// Provisions the specified device identifier in a software update group
		/// </summary>
		/// <param name="deviceIdentifier"></param>
		/// <param name="softwareGroup"></param>
		/// <returns>the provisioning response</returns>
		public static ProvisioningResponse ProvisionDeviceInSoftwareUpdater(string deviceIdentifier, string softwareGroup)
		{
			// Both values are escaped and null becomes empty, so any text fits safely in the query
			// string.
			String provisionUrl = string.Format("http://softwareupdate.fleetupdates.example/provisioning.ashx?DeviceId={0}&SoftwareGroup={1}", Uri.EscapeDataString(deviceIdentifier ?? string.Empty), Uri.EscapeDataString(softwareGroup ?? string.Empty));

			// The call blocks until the server replies; network errors and HTTP error statuses
			// throw, and a body that is not matching XML makes Deserialize throw.
			using (Stream stream = WebRequest.Create(provisionUrl).GetResponse().GetResponseStream())
			{
				XmlSerializer xmlSerializer = new XmlSerializer(typeof(ProvisioningResponse));
				ProvisioningResponse response = (ProvisioningResponse)xmlSerializer.Deserialize(stream);
				return response;
			}
		}
	}
}
