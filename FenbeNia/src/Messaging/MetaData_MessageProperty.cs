/*
 * Holds the metadata carried with an inbound mobile message, filled from a database row by
 * MetaData_MessageProperty_Helper. It also derives typed views of the string ticket fields: a
 * numeric ticket id, an application type enum, and from that a log category.
 */
using Zalronia.Core;
using System;
using System.Linq;

namespace FenbeNia.Messaging
{
    public class MetaData_MessageProperty
    {
        //Valid for ALL Message Types:
        public DateTime? Created { get; set; }
        public long? VehicleScheduleId { get; set; } //Must match VehicleSchedule.Id Both on Zalronia Server and Devices.
        public string VehicleRegistration { get; set; }
        public int? VehicleId { get; set; } //Set from Zalronia Server
        public string DriverName { get; set; }
        public int? DriverId { get; set; } //SEt from Zalronia Live Server
        public bool? LoggedIn { get; set; } //Set only when the message is a DeviceLogin.
        public string AdditionalData { get; set; }
        public string TicketId { get; set; }
        /// <summary>
        /// Throws rather than returning a default when TicketId is null, empty or not a whole
        /// number within long range. For example, "42" gives 42, while "42a" throws.
        /// </summary>
        public long TicketIdAsLong
        {
            get
            {
                long tid = -1;
                if (!long.TryParse(TicketId, out tid))
                {
                    throw new Exception(string.Format("MetaData_MessageProperty.TicketIdAsLong isinvalid for: '{0}' for message",TicketId));
                }
                return tid;
            }
        }
        public string TicketNumber { get; set; }
        public string TicketTypeId { get; set; }
        /// <summary>
        /// Never throws: a null or unrecognised TicketTypeId yields INVALID. Enum.TryParse also
        /// accepts a numeric string, mapping it to that underlying value even if no member has it,
        /// and it matches names case-sensitively.
        /// </summary>
        public MobileApplicationType TicketTypeIdAsEnum
        {
            get
            {
                MobileApplicationType tid;
                if(!Enum.TryParse(TicketTypeId,out tid))
                {
                    tid = MobileApplicationType.INVALID;
                }

                return tid;
            }
        }
        /// <summary>
        /// Materials logs as MobileMaterials, while RoRo, Skips and TradeWaste share Mobile. Any
        /// other type, including INVALID from an unparsable TicketTypeId, gives INVALID.
        /// </summary>
        public LogType LogType 
        {
            get
            {
                LogType lt;
                switch (TicketTypeIdAsEnum)
                {
                    case MobileApplicationType.ZalroniaLiveMaterials:
                        lt = LogType.MobileMaterials;
                        break;
                    case MobileApplicationType.ZalroniaLiveRoRo:
                        lt = LogType.Mobile;
                        break;
                    case MobileApplicationType.ZalroniaLiveSkips:
                        lt = LogType.Mobile;
                        break;
                    case MobileApplicationType.ZalroniaLiveTradeWaste:
                        lt = LogType.Mobile;
                        break;
                    default:
                        lt = LogType.INVALID;
                        break;
                }

                return lt;
            }
        }
        public int? CurrentLoggedInTypeId { get; set; } //Which Type of User is Previously Logged In on the Device who sent this Message?
    }
}
