/*
 * Carries a mobile device's report that a skip job is complete: times, container numbers,
 * payments, weights, signatures and location. The outcome method first binds the message to its
 * job through SetSkipsBase, then writes a description, and it needs TimeComplete. The metadata
 * method builds MetaData from this message's own fields and then calls the outcome method, so the
 * outcome is set only after the metadata. The constructor starts Payments as an empty list.
 */
using System;
using System.Collections.Generic;
using Zalronia.DataBase;
using FenbeNia.Messaging.Shared;
using Zalronia.Core;

namespace FenbeNia.Messaging.ZalroniaLive.Skips
{
	public class Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket : InboundMessageBase_Skips
	{
		public override void SetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
		{
			// This binding runs before the TimeComplete check, so it has already happened even
			// when the method then throws.
			SetSkipsBase(this.SkipJobId, dc);
			if (this.TimeComplete.HasValue)
			{
				String	waitingCharge = "";
				if (this.MetaData != null)
				{
					;
				}
				// For ticket "T1" the result is "Skip Job T1 COMPLETED at <formatted time>. ".
				// waitingCharge stays empty on every path, so the text ends with that space.
				OutcomeDescription = String.Format("Skip Job {0} COMPLETED at {1}. {2}", this.TicketNumber, TimeComplete.Value.ToString(UFAN_DATE_TIME_FORMAT), waitingCharge);

			}
			else
			{
				// A completion without a time is rejected with an exception, and no outcome
				// description is set.
				throw new Exception(" A Completed job and no complete date time - Not allowed");
			}

		}
		public override void PopulateMissing_MetaData_ThenSetIZalroniaInboundMessageOutcome(ZalroniaDataContext dc)
		{
			// Any existing MetaData is replaced. TicketId is SkipJobId as text, and the "d" format
			// writes TicketTypeId as the enum's number, not its name.
			MetaData = new MetaData_MessageProperty()
			{
				Created = TimeComplete,
				VehicleScheduleId = null, // does not have one
				VehicleRegistration = this.VehicleRegistration,
				VehicleId = null,
				DriverName = null,
				DriverId = null,
				LoggedIn = null,
				AdditionalData = null,
				TicketId = SkipJobId.ToString(),
				TicketNumber = TicketNumber,
				TicketTypeId = MobileApplicationType.SkipCompleteJob.ToString("d"),
				CurrentLoggedInTypeId = null,
			};
			// This call comes after the assignment, so the outcome code sees the new MetaData.
			SetIZalroniaInboundMessageOutcome(dc);

		}
		public Zalronia_ZalroniaLiveSkip_Mobile_CompleteTicket()
			: base()
		{
			// Payments starts empty, so callers can add entries without first checking for null.
			Payments = new List<PaymentData>();
		}

		public string DeviceIdentifier { get;set;}
		/// <summary>
		/// This id drives both SetSkipsBase and the metadata TicketId.
		/// </summary>
		public long		SkipJobId { get;set; }
		public String	VehicleRegistration { get;set;}
		public 	String	TicketNumber { get;set;}
		public int?		DriverId { get;set;}
		public DateTime? TimeOnSite { get;set;}
		public DateTime? TimeComplete { get;set;}
		public String	SkipDeliveredNo { get;set;}
		public String	SkipCollectedNo { get;set;}
		public Int32?	DeliveredContainerNumberId { get;set;}
		public Int32?	CollectedContainerNumberId { get;set;}
		public decimal AmountReceivedCash { get;set;}
		public decimal AmountReceivedCheque { get;set;}
		public List<PaymentData> Payments { get;set;}
		public bool		ParkingTicketReceived { get;set;}
		public decimal		ParkingTicketValue { get;set;}
		public bool		WaitingTimeChargeable { get;set;}

		public String	NotesMobile { get;set;}
		public Int32?	WasteTypeId { get;set; }

		public string ConsignmentNoteNo {get; set;}
		public decimal? Latitude {get; set;}
		public decimal? Longitude {get; set;}

		public decimal?  OnboardGross {get; set;}
		public decimal?  OnboardTare  {get; set;}
		public decimal?  OnboardNet  {get; set;}

		public double? CustomerSatisfactionRating {get; set;}

		public bool NoOneOnSite {get; set;}

		public string				CustomerSignedBy		{ get; set;}
		public byte[]	CustomerSignature		{ get; set;}
		public string				DriverSignedBy			{ get; set;}
		public byte[]	DriverSignature			{ get; set;}

		public string				PrintOut			{ get; set;}
		public Int64?	EWCCodeId		{ get; set;}
		public Int32?	QuantityMultiplierConfirmed		{ get; set;}
		public String	AssociatedReferences	{ get; set;}
	}
}
