/*
 * Groups a set of mobile devices with their application types and a list of messages. The messages
 * are held as plain objects, so different message classes can share one list.
 */
using System;
using System.Collections.Generic;
using Zalronia.DataBase;

namespace FenbeNia.Messaging
{
	public class DevicesAndInitMessages
	{
		public string ApplicationTypes { get; set; }

		public List<object> Messages { get; set; }

		public List<MobileDevice> MobileDevices { get; set; }

        /// <summary>
        /// Default constructor
        /// </summary>
        public DevicesAndInitMessages()
		{
			// Only Messages starts as an empty list here; ApplicationTypes and MobileDevices stay
			// null until set.
			Messages = new List<object>();
		}

		public DevicesAndInitMessages(String TheseApplicationTypes, List<MobileDevice> MobileDevices)
		{
			this.ApplicationTypes = TheseApplicationTypes;
			this.MobileDevices = MobileDevices;
			this.Messages = new List<object>();
		}
	}
}
