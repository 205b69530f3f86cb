/*
 * Each member pairs a user-facing label, held in DescriptionStringValue, with an image file name,
 * held in StringValue, and the enum value picks which pair applies. No member has an explicit
 * number, so each takes its position: UNKNOWN is 0 and also the default, and Round is 54. Most
 * file names are dialog_icon_ plus the lower-cased member name plus .png, but several members
 * break that pattern, so read the attribute rather than building the name. From ADDITIONAL_NOTES
 * to WEIGHT the members run in alphabetical order of file name, and putting a new member inside
 * that run renumbers every member after it.
 */
namespace Zalronia.Core.MobileNotifications
{
    /// <summary>
    /// The StringValue is the icon file name; the description is the label shown to the user.
    /// </summary>
    public enum MobileNotificationIconType
    {
        /// <summary>
        /// UNKNOWN shares the additional-notes image, so it still shows an icon.
        /// </summary>
        [DescriptionStringValue("Unknown"), StringValue("dialog_icon_additional_notes.png")]
        UNKNOWN,
        /// <summary>
        /// Because UNKNOWN uses this same file, the file name alone cannot tell the two members
        /// apart; only the label can.
        /// </summary>
        [DescriptionStringValue("Additional Notes"), StringValue("dialog_icon_additional_notes.png")]
        ADDITIONAL_NOTES,
        [DescriptionStringValue("Analysis"), StringValue("dialog_icon_analysis.png")]
        ANALYSIS,
        [DescriptionStringValue("Attention"), StringValue("dialog_icon_attention.png")]
        ATTENTION,
        [DescriptionStringValue("Back"), StringValue("dialog_icon_back.png")]
        BACK,
        [DescriptionStringValue("Bay"), StringValue("dialog_icon_bay.png")]
        BAY,
        [DescriptionStringValue("Bug"), StringValue("dialog_icon_bug.png")]
        BUG,
        [DescriptionStringValue("Call"), StringValue("dialog_icon_call.png")]
        CALL,
        [DescriptionStringValue("Camera"), StringValue("dialog_icon_camera.png")]
        CAMERA,
        [DescriptionStringValue("Cancel"), StringValue("dialog_icon_cancel.png")]
        CANCEL,
        /// <summary>
        /// CARD_PAYMENT, CASH_PAYMENT and CHEQUE_PAYMENT each have their own file, so each payment
        /// method shows a different icon.
        /// </summary>
        [DescriptionStringValue("Card Payment"), StringValue("dialog_icon_card_payment.png")]
        CARD_PAYMENT,
        [DescriptionStringValue("Cash Payment"), StringValue("dialog_icon_cash_payment.png")]
        CASH_PAYMENT,
        [DescriptionStringValue("Change Outlet"), StringValue("dialog_icon_change_outlet.png")]
        CHANGE_OUTLET,
        [DescriptionStringValue("Cheque Payment"), StringValue("dialog_icon_cheque_payment.png")]
        CHEQUE_PAYMENT,
        [DescriptionStringValue("Clock"), StringValue("dialog_icon_clock.png")]
        CLOCK,
        [DescriptionStringValue("Container"), StringValue("dialog_icon_container.png")]
        CONTAINER,
        [DescriptionStringValue("Daywork"), StringValue("dialog_icon_daywork.png")]
        DAYWORK,
        /// <summary>
        /// EXTRA_FUEL and FUEL point at separate files, so they show different icons even though
        /// both names contain fuel.
        /// </summary>
        [DescriptionStringValue("Extra Fuel"), StringValue("dialog_icon_extra_fuel.png")]
        EXTRA_FUEL,
        [DescriptionStringValue("Fuel"), StringValue("dialog_icon_fuel.png")]
        FUEL,
        [DescriptionStringValue("Globe"), StringValue("dialog_icon_globe.png")]
        GLOBE,
        [DescriptionStringValue("Google Maps"), StringValue("dialog_icon_google_maps.png")]
        GOOGLE_MAPS,
        [DescriptionStringValue("Graph"), StringValue("dialog_icon_graph.png")]
        GRAPH,
        /// <summary>
        /// LOAD_ITEM keeps _item in both its name and its file name, which matches the unload_item
        /// file that UNLOAD uses.
        /// </summary>
        [DescriptionStringValue("Load Item"), StringValue("dialog_icon_load_item.png")]
        LOAD_ITEM,
        [DescriptionStringValue("Location"), StringValue("dialog_icon_location.png")]
        LOCATION,
        [DescriptionStringValue("No Entry"), StringValue("dialog_icon_no_entry.png")]
        NO_ENTRY,
        [DescriptionStringValue("Notes"), StringValue("dialog_icon_notes.png")]
        NOTES,
        [DescriptionStringValue("Odometer"), StringValue("dialog_icon_odometer.png")]
        ODOMETER,
        [DescriptionStringValue("Parking"), StringValue("dialog_icon_parking.png")]
        PARKING,
        [DescriptionStringValue("Pen"), StringValue("dialog_icon_pen.png")]
        PEN,
        [DescriptionStringValue("Printer"), StringValue("dialog_icon_printer.png")]
        PRINTER,
        [DescriptionStringValue("Product"), StringValue("dialog_icon_product.png")]
        PRODUCT,
        [DescriptionStringValue("Questionnaire"), StringValue("dialog_icon_questionnaire.png")]
        QUESTIONNAIRE,
        [DescriptionStringValue("Recycle"), StringValue("dialog_icon_recycle.png")]
        RECYCLE,
        [DescriptionStringValue("Reset"), StringValue("dialog_icon_reset.png")]
        RESET,
        /// <summary>
        /// This label stays in capitals, unlike the title-case labels around it.
        /// </summary>
        [DescriptionStringValue("RFID"), StringValue("dialog_icon_rfid.png")]
        RFID,
        [DescriptionStringValue("Risks"), StringValue("dialog_icon_risks.png")]
        RISKS,
        [DescriptionStringValue("Sad Droid"), StringValue("dialog_icon_sad_droid.png")]
        SAD_DROID,
        [DescriptionStringValue("Spanner"), StringValue("dialog_icon_spanner.png")]
        SPANNER,
        /// <summary>
        /// STAR and START differ by one letter in name, label and file, so check which one is meant
        /// when choosing.
        /// </summary>
        [DescriptionStringValue("Star"), StringValue("dialog_icon_star.png")]
        STAR,
        [DescriptionStringValue("Start"), StringValue("dialog_icon_start.png")]
        START,
        /// <summary>
        /// The descriptions drop the "Tablet" prefix that the member names carry.
        /// </summary>
        [DescriptionStringValue("Downgrade"), StringValue("dialog_icon_tablet_downgrade.png")]
        TABLET_DOWNGRADE,
        [DescriptionStringValue("Update"), StringValue("dialog_icon_tablet_update.png")]
        TABLET_UPDATE,
        /// <summary>
        /// The member name has the ICON_ prefix, but the file name does not.
        /// </summary>
        [DescriptionStringValue("Target"), StringValue("dialog_icon_target.png")]
        ICON_TARGET,
        [DescriptionStringValue("Tick"), StringValue("dialog_icon_tick.png")]
        TICK,
        [DescriptionStringValue("Trailer"), StringValue("dialog_icon_trailer.png")]
        TRAILER,
        [DescriptionStringValue("Transfer"), StringValue("dialog_icon_transfer.png")]
        TRANSFER,
        /// <summary>
        /// The member is UNLOAD, but the file is unload_item.
        /// </summary>
        [DescriptionStringValue("Unload"), StringValue("dialog_icon_unload_item.png")]
        UNLOAD,
        /// <summary>
        /// The member name has the ICON_ prefix, but the file name does not.
        /// </summary>
        [DescriptionStringValue("Upload"), StringValue("dialog_icon_upload.png")]
        ICON_UPLOAD,
        [DescriptionStringValue("User"), StringValue("dialog_icon_user.png")]
        USER,
        [DescriptionStringValue("Vehicle"), StringValue("dialog_icon_vehicle.png")]
        VEHICLE,
        /// <summary>
        /// VEHICLE_CHECK has its own file, separate from the file VEHICLE uses.
        /// </summary>
        [DescriptionStringValue("Vehicle Check"), StringValue("dialog_icon_vehicle_check.png")]
        VEHICLE_CHECK,
        [DescriptionStringValue("Warning"), StringValue("dialog_icon_warning.png")]
        WARNING,
        [DescriptionStringValue("Waste Type"), StringValue("dialog_icon_waste_type.png")]
        WASTE_TYPE,
        /// <summary>
        /// WEIGHT, at 53, is the last member of the alphabetical run of file names.
        /// </summary>
        [DescriptionStringValue("Weight"), StringValue("dialog_icon_weight.png")]
        WEIGHT,
        /// <summary>
        /// Round is the only member not written in upper case, and it sits after WEIGHT, outside
        /// the alphabetical order, as number 54. Adding new members after it leaves every existing
        /// number unchanged.
        /// </summary>
        [DescriptionStringValue("Round"), StringValue("dialog_icon_round.png")]
        Round,
    }
}
