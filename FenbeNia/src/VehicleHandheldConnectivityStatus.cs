/*
 * Holds one vehicle's handheld connectivity snapshot together with display strings for it, and
 * reduces the inbound and outbound status values and the outbound queue count to a single
 * ConnectionStates summary. The summary is not stored: ConnectionReportingState recomputes it on
 * each read from BitFieldInboundState, BitFieldOutboundState and OutboundQueuedQuantity, so those
 * must be set before it is read.
 */
using System;
using Zalronia.Core;

namespace FenbeNia
{
    public class VehicleHandheldConnectivityStatus
    {
        /// <summary>
        /// The categories ConnectionReportingState chooses between; explicit values keep each
        /// member's integer stable even if members are reordered.
        /// </summary>
        public enum ConnectionStates
        {
            UnknownOrIdle = 0,
            JustOutbound = 1,
            JustInbound = 2,
            ActiveGood = 3,
            ActiveComplex = 4,
        }

        /// <summary>
        /// Non zero means something queued up to send to device.
        /// null means unknown.
        /// </summary>
        public int? OutboundQueuedQuantity { get; set; }

        /// <summary>
        /// The branches are tested in order and the first match wins, so reordering them changes
        /// which state overlapping inputs get.
        /// </summary>
        public ConnectionStates ConnectionReportingState
        {
            get
            {
                // Every branch below assigns result, so this initial value is never itself
                // returned.
                ConnectionStates result = ConnectionStates.UnknownOrIdle;

                // Convert.ToInt32 of ToString("d") yields the enum member's underlying integer, so
                // each status is compared as a number; a null status never matches, which is why
                // both directions must be non-null and exactly Connected here.
                if ((
                        (
                             (BitFieldInboundState != null)
                        )
                        && (BitFieldInboundState == Convert.ToInt32(MobileConnectivityStatus.Connected.ToString("d")))
                    )
                    &&
                    (
                        (
                            (BitFieldOutboundState != null)
                        )
                        && (BitFieldOutboundState == Convert.ToInt32(MobileConnectivityStatus.Connected.ToString("d")))
                    )
                )
                {
                    // Example: both directions Connected and the queue count is null or 0 gives
                    // ActiveGood; a queue count of 3 gives ActiveComplex.
                    if ((OutboundQueuedQuantity == null) || (OutboundQueuedQuantity == 0))
                    {
                        result = ConnectionStates.ActiveGood;
                    }
                    else
                    {
                        result = ConnectionStates.ActiveComplex;
                    }
                }
                else if (
                        ((BitFieldInboundState != null) && (BitFieldOutboundState != null) && (BitFieldInboundState >= Convert.ToInt32(MobileConnectivityStatus.Connected.ToString("d"))) && (BitFieldOutboundState >= Convert.ToInt32(MobileConnectivityStatus.Connected.ToString("d"))))
                )
                {
                    // Reached when both statuses are at least Connected but not both exactly
                    // Connected, for example one equal to Connected and the other a higher member
                    // value.
                    result = ConnectionStates.ActiveComplex;
                }
                else if ((BitFieldInboundState == null
                        || BitFieldInboundState == Convert.ToInt32(MobileConnectivityStatus.NoConnection.ToString("d"))
                        || BitFieldInboundState == Convert.ToInt32(MobileConnectivityStatus.UnknownOrNotApplicable.ToString("d"))
                    ) && (BitFieldOutboundState == null
                        || BitFieldOutboundState == Convert.ToInt32(MobileConnectivityStatus.NoConnection.ToString("d"))
                        || BitFieldOutboundState == Convert.ToInt32(MobileConnectivityStatus.UnknownOrNotApplicable.ToString("d"))
                    ))
                {
                    // Null, NoConnection and UnknownOrNotApplicable are all treated as no
                    // activity, so this matches when neither direction reports anything else.
                    result = ConnectionStates.UnknownOrIdle;
                }
                else if ((BitFieldInboundState == null
                        || BitFieldInboundState == Convert.ToInt32(MobileConnectivityStatus.NoConnection.ToString("d"))
                        || BitFieldInboundState == Convert.ToInt32(MobileConnectivityStatus.UnknownOrNotApplicable.ToString("d"))
                    ) && (BitFieldOutboundState != null
                        && BitFieldOutboundState != Convert.ToInt32(MobileConnectivityStatus.NoConnection.ToString("d"))
                        && BitFieldOutboundState != Convert.ToInt32(MobileConnectivityStatus.UnknownOrNotApplicable.ToString("d"))
                    ))
                {
                    // Inbound shows no activity while outbound holds some other status.
                    result = ConnectionStates.JustOutbound;
                }
                else if ((BitFieldInboundState != null
                        && BitFieldInboundState != Convert.ToInt32(MobileConnectivityStatus.NoConnection.ToString("d"))
                        && BitFieldInboundState != Convert.ToInt32(MobileConnectivityStatus.UnknownOrNotApplicable.ToString("d"))
                    ) && (BitFieldOutboundState == null
                        || BitFieldOutboundState == Convert.ToInt32(MobileConnectivityStatus.NoConnection.ToString("d"))
                        || BitFieldOutboundState == Convert.ToInt32(MobileConnectivityStatus.UnknownOrNotApplicable.ToString("d"))
                    ))
                {
                    // Mirror of the previous case: only inbound holds a status other than null,
                    // NoConnection or UnknownOrNotApplicable.
                    result = ConnectionStates.JustInbound;
                }
                else
                {
                    // Both directions hold active statuses but not both are at or above Connected,
                    // so the mixed case is reported as complex.
                    result = ConnectionStates.ActiveComplex;
                }

                return result;
            }
        }

        /// <summary>
        /// Inbound status held as the integer value of a MobileConnectivityStatus member; null
        /// counts as no activity in ConnectionReportingState.
        /// </summary>
        public int? BitFieldInboundState { get; set; }

        /// <summary>
        /// Outbound counterpart of BitFieldInboundState, read the same way by
        /// ConnectionReportingState.
        /// </summary>
        public int? BitFieldOutboundState { get; set; }

        public long? VehicleId { get; set; }

        public string VehicleRegistration { get; set; }

        public bool VehicleIsScheduled { get; set; }

        public string LastBinDetails { get; set; }

        public bool IsMobile { get; set; }

        public string Vehicle_InboundQueueTraficLightColour { get; set; }

        public string Vehicle_InboundQueueComment { get; set; }

        public string Vehicle_OutboundQueueComment { get; set; }

        public string Vehicle_OutboundQueueTraficLightColour { get; set; }

        public string VehiclesToMobiles_ConnectivityStatusesPopupHtml { get; set; }

        public string InboundOutboundIsMobileConnectivityIconHTML { get; set; }

        public string ScheduleHeaderSummary { get; set; }

        /// <summary>
        /// The internal setter means only code in the same assembly can assign this and the next
        /// two properties.
        /// </summary>
        public string Vehicle_TypeDescription { get; internal set; }

        public int Vehicle_MessagingSystem { get; internal set; }

        public DateTime? Vehicle_ScheduleDate { get; internal set; }
    }
}
