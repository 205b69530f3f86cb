/*
 * Lists notification filter attributes; StringValue holds a field name, often with a Zalronia
 * prefix that the member name lacks, and DescriptionStringValue holds a label.
 */
namespace Zalronia.Core.MobileNotifications
{
    public enum MobileNotificationFilterAttribute
    {
        /// <summary>
        /// SessionType, UserName and LinkedId carry no description attribute, unlike the other
        /// members.
        /// </summary>
        [StringValue("SessionType")]
        SessionType,
        [StringValue("ZalroniaVehicleId"), DescriptionStringValue("Vehicle")]
        VehicleId,
        [StringValue("ZalroniaRoundId"), DescriptionStringValue("Round")]
        RoundId,
        [StringValue("UserName")]
        UserName,
        [StringValue("ZalroniaDriverId"), DescriptionStringValue("Driver")]
        DriverId,
        [StringValue("ZalroniaRoundTemplateId"), DescriptionStringValue("Round Template")]
        RoundTemplateId,
        [StringValue("ZalroniaUserId"), DescriptionStringValue("User")]
        UserId,
        [StringValue("Event"), DescriptionStringValue("Event")]
        Event,
        [StringValue("LinkedId")]
        LinkedId,
    }
}
