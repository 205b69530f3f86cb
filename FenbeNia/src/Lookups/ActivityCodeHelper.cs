/*
 * Static helpers look up, create, soft-delete and validate activity code rows through the caller's
 * ZalroniaDataContext, and read a direction from a code's first letter. Each method runs its own
 * query. The create and delete methods call SubmitChanges themselves, so any changes already
 * pending on the same context are saved with them. GetOrCreateActivityCodeFromCode chains a lookup
 * by code to creation.
 */
using Zalronia.Core;
using Zalronia.Core.Modules.Weighbridge;
using System;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Lookups
{
    public class ActivityCodeHelper
    {
        public static int CreateActivityCode(string code, string description, string user, ZalroniaDataContext dc)
        {
            // Reuse is decided by description among non-deleted rows, not by code. If an active
            // row already has this description, its Id is returned even when its Code differs from
            // the code passed in, and nothing is saved.
            var activityCode = dc.ActivityCodes.Where(x => x.Description == description && x.Deleted == false).FirstOrDefault();
            if (activityCode == null)
            {
                activityCode = new ActivityCode();
                activityCode.Code = code;
                activityCode.Description = description;
                activityCode.Created = DateTime.Now;
                activityCode.LastModified = DateTime.Now;
                dc.ActivityCodes.InsertOnSubmit(activityCode);
                dc.SubmitChanges();
            }

            return activityCode.Id;
        }

        /// <summary>
        /// Passes an empty string as the code, so a newly created row gets "" as its Code.
        /// </summary>
        public static int CreateActivityCode(string description, string user, ZalroniaDataContext dc)
        {
            return CreateActivityCode("", description, user, dc);
        }

        public static int GetOrCreateActivityCodeFromCode(string code, string description, string user, ZalroniaDataContext dc)
        {
            // Looks up by code first. Only on a miss does it fall through to CreateActivityCode,
            // which matches by description and can return an existing row that holds a different
            // code.
            var activityCode = GetActivityCodeFromCode(code, dc);
            if (activityCode != null)
                return activityCode.Id;
            else
                return CreateActivityCode(code, description, user, dc);
        }

        public static ActivityCode GetActivityCodeFromCode(string value, ZalroniaDataContext dc)
        {
            // There is no Deleted filter here, so a soft-deleted row with this code can be
            // returned.
            ActivityCode facilityCode = dc.ActivityCodes.FirstOrDefault(a => a.Code == value);

            if (facilityCode != null)
            {
                return facilityCode;
            }
            else
            {
                return null;
            }
        }

        public static int? GetActivityCodeIdFromCode(string value, ZalroniaDataContext dc)
        {
            // Null, empty or whitespace codes skip the query and yield null. As in the lookup
            // above, deleted rows are not excluded.
            if (!string.IsNullOrWhiteSpace(value))
            {
                ActivityCode facilityCode = dc.ActivityCodes.FirstOrDefault(a => a.Code == value);
                if (facilityCode != null)
                {
                    return facilityCode.Id;
                }
            }
            return null;
        }

        public static string GetActivityCodeFromId(int? id, ZalroniaDataContext dc)
        {
            // A null id gives "", the same result as an id with no row, so callers cannot tell the
            // two cases apart.
            if (!id.HasValue)
            {
                return "";
            }
            return GetActivityCodeFromId(id.Value, dc);
        }

        public static string GetActivityCodeFromId(int id, ZalroniaDataContext dc)
        {
            ActivityCode activityCode = dc.ActivityCodes.FirstOrDefault(a => a.Id == id);

            if (activityCode != null)
            {
                return activityCode.Code;
            }
            else
            {
                return "";
            }
        }

        public static Direction? GetDirectionFromActivityCode(string activityCode)
        {
            if (String.IsNullOrEmpty(activityCode))
            {
                return null;
            }

            // Only the first character is read and the match is case-sensitive: "B12" gives
            // Inwards and "S4" gives Outwards, while "b12", "H1" and any unlisted letter all give
            // null.
            switch (activityCode[0])
            {
                //Inwards
                case 'B':
                case 'I':
                case 'W':
                    return Direction.Inwards;
                //Outwards
                case 'A':
                case 'C':
                case 'F':
                case 'M':
                case 'O':
                case 'Q':
                case 'R':
                case 'S':
                    return Direction.Outwards;
                //Both
                case 'H':
                case 'K':
                case 'P':
                case 'T':
                    return null;
            }
            return null;
        }

        public static bool IsWeihbridgeNewVehicleDefault(string code, ZalroniaDataContext dc)
        {
            // The code is trimmed, and null or empty becomes "", before an exact, case-sensitive
            // comparison with the stored setting. For example, " X1 " matches a setting of "X1",
            // but the setting itself is not trimmed.
            if (SettingsHelper.LoadSetting("wbnewdriverdefaultactivitytype", dc) == (string.IsNullOrEmpty(code) ? "" : code.Trim()))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static void Delete(int id, string user, ZalroniaDataContext dc)
        {
            // Soft delete: the row stays in place, is flagged Deleted and gets audit fields. An
            // unknown id does nothing and saves nothing.
            ActivityCode ac = dc.ActivityCodes.FirstOrDefault(a => a.Id == id);

            if (ac != null)
            {
                ac.Deleted = true;
                ac.LastModified = DateTime.Now;
                ac.LastModifiedUser = user;
                dc.SubmitChanges();
            }
        }
        /// <summary>
        /// Returns "" when the input is acceptable and a user message otherwise. It only reads and
        /// never saves.
        /// </summary>
        public static string Validate(string Id, string code, string description, ZalroniaDataContext dc)
        {
            //validation routine to check for duplicates
            if (!string.IsNullOrWhiteSpace(code) && !string.IsNullOrWhiteSpace(description))
            {
                int? activityCodeId = Id.ToNullInt32();

                //check for update object
                if (activityCodeId.HasValue)
                {
                    IQueryable<ActivityCode> list1 = dc.ActivityCodes
                            .Where(at => at.Id == activityCodeId && at.Code == code);

                    if (list1.Any())
                    {
                        //it's an update, but no change in duplicates so continue
                        return "";
                    }
                }
                // Any non-deleted row with the same code fails validation. This covers new records
                // and records renamed to a code that another active row already holds.
                IQueryable<ActivityCode> list = dc.ActivityCodes
                                .Where(at => at.Deleted == false && at.Code == code);

                if (list.Any())
                {
                    return "This activity code already exists";
                }


            }
            else
            {
                return "Activity code and description required";
            }

            return "";

        }

    }
}
