/*
 * Assigns a hazardous-waste consignment note to a skip job and logs what happened. For Scottish
 * outlets it takes a pre-created Scottish note that no job holds yet and links it. For other
 * countries it builds a new number from the address's prefix, postfix and increment counter,
 * checks that the counter has room and that the number is unused, inserts the note, advances the
 * counter and links the job. Every return in CreateAndAttachConsignmentNote goes through
 * LogAndReturn, which writes a log entry and hands back the note, or null on failure.
 */
using System;
using System.Linq;
using System.Web;
using Zalronia.Core;
using Zalronia.DataBase;
using Core = Zalronia.Core;

namespace FenbeNia.Modules.Haz
{
    public class HazConsignmentNoteHelper
{
    /// <summary>
    /// The note's id comes from skipJob.Id in every case, while JobType decides which of SkipJobId,
    /// MaterialJobId or CollectionId receives it. The method returns null on any failure after
    /// logging the reason under the supplied address id.
    /// </summary>
    public static HazConsignmentNote CreateAndAttachConsignmentNote(SkipJob skipJob, HazConsignmentNoteJobType JobType, int? AddressId, string Username, int DefaultConsignmentNoteIncrementValue, ZalroniaDataContext dc)
    {
        // Both the job and its order's outlet are required; otherwise the else branch logs an
        // error with a null lookup id when there is no job.
        if (skipJob != null && skipJob.SkipOrder.Outlet != null)
        {
            if (skipJob.SkipOrder.Outlet.Location == null)
            {
                return LogAndReturn("Outlet doesn't have a Location", LogAction.Error, AddressId, skipJob.Id.ToString(), null, skipJob, dc);
            }

            // The location stores the country as a number, which is cast to CountryType; None
            // means no country has been set.
            var CountryType = (CountryType)skipJob.SkipOrder.Outlet.Location.Country;
            if (CountryType == Core.CountryType.None)
            {
                return LogAndReturn("Location '" + skipJob.SkipOrder.Outlet.Location.Code + "' doesn't have a Country set for Outlet '" + skipJob.SkipOrder.Outlet.Code + "'", LogAction.Error, AddressId, skipJob.Id.ToString(), null, skipJob, dc);
            }

            // Is the job in Scotland?
            if (CountryType == Core.CountryType.Scotland)
            {
                // Try to get pre-created consignment note number
                HazConsignmentNote scottishConsignmentNoteNumber = dc.HazConsignmentNotes.Where(a => !a.Deleted && a.Type == (int)CountryType.Scotland && !a.SkipJobId.HasValue && !a.MaterialJobId.HasValue && !a.CollectionId.HasValue).OrderBy(a => a.Number).FirstOrDefault();
                // Free Scottish notes are those with none of the three job ids set, taken in
                // Number order. When none is left, the null query result is both logged against
                // and returned.
                if(scottishConsignmentNoteNumber == null)
                {
                    return LogAndReturn("Cannot get consignment note number as no more values available for " + Enum.GetName(typeof(CountryType), CountryType), LogAction.Error, AddressId, skipJob.Id.ToString(), scottishConsignmentNoteNumber, skipJob, dc);
                }
                else
                {
                    // No address, prefix or counter logic applies here, because the number already
                    // exists and only needs linking to the job.
                    scottishConsignmentNoteNumber = AssignJobIdScottish(scottishConsignmentNoteNumber, JobType, skipJob, dc);
                    return LogAndReturn("Assigned consignment note to " + skipJob.Id + ". " + Enum.GetName(typeof(CountryType), CountryType) + " - " + Enum.GetName(typeof(HazConsignmentNoteJobType), JobType) + ".", LogAction.Save, AddressId, skipJob.Id.ToString(), scottishConsignmentNoteNumber, skipJob, dc);
                }
            }

            // If not in Scotland, follow rest of process to create and attach consignment note number

            // Get address to calculate consignment note number
            if (!AddressId.HasValue)
            {
                return LogAndReturn("Cannot get consignment note number as no address provided for country type - " + Enum.GetName(typeof(CountryType), CountryType), LogAction.Error, AddressId, skipJob.Id.ToString(), null, skipJob, dc);
            }

            // Deleted addresses are treated as missing.
            var address = dc.Addresses.Where(a => !a.Deleted && a.Id == AddressId.Value).FirstOrDefault();
            if (address == null)
            {
                return LogAndReturn("Address " + AddressId.Value.ToString() + " not found", LogAction.Error, AddressId, skipJob.Id.ToString(), null, skipJob, dc);
            }

            // Check consignmentNoPrefix is set
            if (String.IsNullOrEmpty(address.ConsignmentNoPrefix))
            {
                return LogAndReturn("Address " + address.Id.ToString() + " has no Consignment Number Prefix", LogAction.Error, AddressId, skipJob.Id.ToString(), null, skipJob, dc);
            }

            // Check Address ConsignmentNoIncrementValue has not reached max value
            if(IsConsignmentNoteNumberAtMaxValue(address.ConsignmentNoPostfix, address.ConsignmentNoIncrementValue, dc))
            {
                // This check runs before the number is built so that a counter which has outgrown
                // the digits left by the postfix is reported as a clear error rather than as a
                // length exception.
                return LogAndReturn("Consignment note number has reached max value - Update Pre/Postfix on address " + address.Id.ToString(), LogAction.Error, AddressId, skipJob.Id.ToString(), null, skipJob, dc);
            }

            // Calculate ConsignmentNote number based on Address fields
            string consignmentNumber = "";
            // CreateNumberForConsignmentNote throws when the prefix or the postfix-plus-value is
            // too long; the message is logged and null returned.
            try {
                // A null counter uses the default as-is, while an existing counter is used plus
                // one. For example, prefix "AB", postfix "X" and counter 41 give the value "42"
                // and the number "ABQQQQ/X0042".
                consignmentNumber = CreateNumberForConsignmentNote(address.ConsignmentNoPrefix, address.ConsignmentNoPostfix, (address.ConsignmentNoIncrementValue is null ? DefaultConsignmentNoteIncrementValue.ToString() : (address.ConsignmentNoIncrementValue.Value + 1).ToString()));
            } catch(Exception e)
            {
                return LogAndReturn("Consignment note number failed: " + e.Message, LogAction.Error, AddressId, skipJob.Id.ToString(), null, skipJob, dc);
            }

                // Check consignmentNumber exists
                if (DoesConsignmentNoteAlreadyExist(consignmentNumber, dc))
            {
                // Only non-deleted notes count as duplicates. Returning here leaves the address
                // counter unchanged.
                return LogAndReturn("Consignment note number " + consignmentNumber + " already exists - " + Enum.GetName(typeof(HazConsignmentNoteJobType), JobType) + " JobId: " + skipJob.Id, LogAction.Error, AddressId, skipJob.Id.ToString(), null, skipJob, dc);
            }


            // Create HazConsignmentNote
            HazConsignmentNote hazConsignmentNote = new HazConsignmentNote
            {
                Created = DateTime.Now,
                CreatedBy = Username,
                LastModified = DateTime.Now,
                LastModifiedBy = Username,
                Type = (int)CountryType,
                Number = consignmentNumber,
            };
            // The new note has no Id yet, so only the note side of the link is set here; the job
            // is linked after saving.
            hazConsignmentNote = AssignJobId(hazConsignmentNote, JobType, skipJob.Id);

            // Update address.consignmentNoIncrementValue
            if (address.ConsignmentNoIncrementValue.HasValue)
            {
                // HasValue is true in this branch, so the counter always becomes the value used in
                // the number just built.
                address.ConsignmentNoIncrementValue = address.ConsignmentNoIncrementValue == null ? (int?)null : address.ConsignmentNoIncrementValue +1;
            } else
            {
                // This matches the number, which used the default unchanged when the counter was
                // null.
                address.ConsignmentNoIncrementValue = DefaultConsignmentNoteIncrementValue;
            }

            // Save HazConsignmentNote
            dc.HazConsignmentNotes.InsertOnSubmit(hazConsignmentNote);
            // This first submit saves the note and the new address counter together, and gives the
            // note its generated Id.
            dc.SubmitChanges();

            skipJob.HazConsignmentNoteId = hazConsignmentNote.Id;
            // A second submit is needed because the job's link uses the Id created by the first
            // one.
            dc.SubmitChanges();

            return LogAndReturn("Assigned consignment note to " + skipJob.Id + ". " + Enum.GetName(typeof(CountryType), CountryType) + " - " + Enum.GetName(typeof(HazConsignmentNoteJobType), JobType) + ".", LogAction.Save, AddressId, skipJob.Id.ToString(), hazConsignmentNote, skipJob, dc);
        } else
        {
            return LogAndReturn("No Skip Job/Outlet provided", LogAction.Error, AddressId, skipJob != null ? skipJob.Id.ToString() : null, null, skipJob, dc);
        }
    }

    /// <summary>
    /// The result is always 12 characters: a prefix padded with "Q" to six, a slash, then the
    /// postfix, zero padding and the value filling five. For example, prefix "ABCDEF", postfix null
    /// and value "7" give "ABCDEF/00007".
    /// </summary>
    private static string CreateNumberForConsignmentNote(string consignmentNoPrefix, string consignmentNoPostfix, string NumberValue)
    {
        // Prefix must be 6 chars. Check prefix etc
        int prefixSize = !String.IsNullOrEmpty(consignmentNoPrefix) ? consignmentNoPrefix.ToCharArray().Length : 0;
        // A negative padding means the prefix is longer than six characters, which throws.
        int prefixPadding = 6 - prefixSize;

        if(!(prefixPadding < 0))
        {
            for (int i = 0; i < prefixPadding; i++)
            {
                consignmentNoPrefix += "Q";
            }
        } else
        {
            throw new Exception("Unexpected error in CreateNumberForConsignmentNote() - Prefix has too many characters - Size = " + prefixSize.ToString());
        }

        // Postfix + incremental value must be 5 chars
        int postfixSize = consignmentNoPostfix is null ? 0 : consignmentNoPostfix.ToCharArray().Length;
        int numValueSize = !String.IsNullOrEmpty(NumberValue) ? NumberValue.ToCharArray().Length : 0;
        int totalSizeAfterPrefix = postfixSize + numValueSize;

        // For example, postfix "AB" with value "1000" totals six characters and throws.
        if(totalSizeAfterPrefix > 5)
        {
            throw new Exception("Unexpected error in CreateNumberForConsignmentNote() - Postfix has too many characters - Size = " + totalSizeAfterPrefix.ToString());
        }

        int postfixPadding = 5 - totalSizeAfterPrefix;

        string paddingValue = "";
        // Zeros go between the postfix and the value, so the value stays right-aligned.
        for (int i = 0; i < postfixPadding; i++)
        {
            paddingValue += "0";
        }

        return consignmentNoPrefix + "/" + consignmentNoPostfix + paddingValue + NumberValue;
    }

    /// <summary>
    /// The log entry uses the CreateConsignmentNote type and the skip job id as its lookup id. The
    /// note is passed straight through so callers can return in one statement.
    /// </summary>
    private static HazConsignmentNote LogAndReturn(string logText, LogAction logAction, int? AddressId, string lookUpId, HazConsignmentNote hazConsignmentNote, SkipJob skipJob, ZalroniaDataContext dc)
    {
        LogHelper.Log(logAction, logText, null, AddressId, lookUpId, LogType.CreateConsignmentNote, dc);
        return hazConsignmentNote;
    }

    /// <summary>
    /// The postfix length decides how many digits remain for the counter: zero characters leave
    /// five digits, one leaves four and two leaves three. For example, postfix "AB" with counter
    /// 999 makes 1000 the next value, which returns true. A null counter or a postfix of three or
    /// more characters returns false, leaving the length check in CreateNumberForConsignmentNote to
    /// reject numbers that are too long.
    /// </summary>
    private static bool IsConsignmentNoteNumberAtMaxValue(string ConsignmentNoPostfix, int? ConsignmentNoIncrementValue, ZalroniaDataContext dc)
    {
        if (!ConsignmentNoIncrementValue.HasValue)
        {
            return false;
        }

        int numSize = (ConsignmentNoPostfix is null ? 0 : ConsignmentNoPostfix.ToCharArray().Length);
        switch (numSize)
        {
            case 0:
                if (ConsignmentNoIncrementValue + 1 >= 100000)
                {
                    return true;
                }
                break;
            case 1:
                if (ConsignmentNoIncrementValue + 1 >= 10000)
                {
                    return true;
                }
                break;
            case 2:
                if (ConsignmentNoIncrementValue + 1 >= 1000)
                {
                    return true;
                }
                break;
            default:
                break;
        }

        return false;
    }

    /// <summary>
    /// This looks for an exact match on Number among non-deleted notes of any country type.
    /// </summary>
    public static bool DoesConsignmentNoteAlreadyExist(string NoteNumber, ZalroniaDataContext dc)
    {
        return dc.HazConsignmentNotes.Any(a => !a.Deleted && a.Number == NoteNumber);
    }

    /// <summary>
    /// The long id is narrowed to int. A JobType outside the three cases leaves every job field
    /// unset.
    /// </summary>
    private static HazConsignmentNote AssignJobId(HazConsignmentNote hazConsignmentNote, HazConsignmentNoteJobType JobType, long Id)
    {
        switch (JobType)
        {
            case HazConsignmentNoteJobType.Skip:
                hazConsignmentNote.SkipJobId = (int)Id;
                break;
            case HazConsignmentNoteJobType.LoadAndHaul:
                hazConsignmentNote.MaterialJobId = (int)Id;
                break;
            case HazConsignmentNoteJobType.Collection:
                hazConsignmentNote.CollectionId = (int)Id;
                break;
        }

        return hazConsignmentNote;
    }

    /// <summary>
    /// Unlike AssignJobId, this also links the job and saves right away, because a pre-created note
    /// already has its Id.
    /// </summary>
    private static HazConsignmentNote AssignJobIdScottish(HazConsignmentNote hazConsignmentNote, HazConsignmentNoteJobType JobType, SkipJob skipJob, ZalroniaDataContext dc)
    {
        switch (JobType)
        {
            case HazConsignmentNoteJobType.Skip:
                hazConsignmentNote.SkipJobId = (int)skipJob.Id;
                break;
            case HazConsignmentNoteJobType.LoadAndHaul:
                hazConsignmentNote.MaterialJobId = (int)skipJob.Id;
                break;
            case HazConsignmentNoteJobType.Collection:
                hazConsignmentNote.CollectionId = (int)skipJob.Id;
                break;
        }

        skipJob.HazConsignmentNoteId = hazConsignmentNote.Id;
        dc.SubmitChanges();

        return hazConsignmentNote;
    }

    /// <summary>
    /// This only builds the entity with no job ids set; the caller must insert and submit it. Once
    /// saved, it becomes available to the Scottish lookup in CreateAndAttachConsignmentNote.
    /// </summary>
    public static HazConsignmentNote CreateScottishConsignmentNote(string number, string user, ZalroniaDataContext dc)
    {
        return new HazConsignmentNote
            {
                Created = DateTime.Now,
                CreatedBy = user,
                LastModified = DateTime.Now,
                LastModifiedBy = user,
                Type = (int)CountryType.Scotland,
                Number = number,
            };
    }

    /// <summary>
    /// Only SkipJobId is matched, so notes linked through MaterialJobId or CollectionId are not
    /// found. Both a missing note and a null or empty number give an empty string.
    /// </summary>
    public static string GetConsignmentNoteNumer(long skipJobId, ZalroniaDataContext dc)
    {
        string dbValue = dc.HazConsignmentNotes.Where(a => a.SkipJobId == skipJobId).Select(a => a.Number).FirstOrDefault();

        if (dbValue != null && !String.IsNullOrEmpty(dbValue))
        {
            return dbValue;
        }

        return "";
    }
}
}
