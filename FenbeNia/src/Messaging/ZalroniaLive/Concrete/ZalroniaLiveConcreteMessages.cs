/*
 * Plain data classes for messages between a mobile device and a server about concrete jobs: a
 * device requests tickets for a vehicle, the server answers with job, address and catalogue lists,
 * and can reorder or de-assign a job identified by a guid string.
 */
using System.Collections.Generic;
using Zalronia;
using System.Data.Linq;




namespace FenbeNia.Messaging.ZalroniaLive.Concrete
{
	public class Zalronia_ZalroniaLiveConcrete_Mobile_RequestTickets
	{
		public string DeviceIdentifier { get; set; }
		public int VehicleId { get; set; }
	}

	public class Zalronia_ZalroniaLiveConcreteJob_Server_TicketList
	{
		/// <summary>
		/// All three lists start empty, so a freshly built reply can be filled with Add without
		/// null checks; the public setters can still replace them with null.
		/// </summary>
		public Zalronia_ZalroniaLiveConcreteJob_Server_TicketList()
		{
			Jobs = new List<ConcreteJob>();
			Addresses = new List<ConcreteJobAddress>();
			ExtraItemCatalogues = new List<ExtraItemCatalogue>();
		}
		public List<ConcreteJob> Jobs { get; set; }
		public List<ConcreteJobAddress> Addresses { get; set; }
		public List<ExtraItemCatalogue> ExtraItemCatalogues { get; set; }
	}

	public class Zalronia_ZalroniaLiveConcreteJob_Server_ReOrder
	{
		public string JobGuid { get; set; }
		public int VehicleScheduleOrder { get; set; }
	}

	public class Zalronia_ZalroniaLiveConcreteJob_Server_DeAssign
	{
		public string ConcreteJobGuid { get; set; }
	}

}
