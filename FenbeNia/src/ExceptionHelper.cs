/*
 * Looks up exception types by description or by id on the passed data context. The description
 * lookups return the first non-deleted row whose text matches exactly, or null when none does.
 */
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia
{
    public class ExceptionHelper
    {
        public static int? GetExceptionIdFromDescription(string desc, ZalroniaDataContext dc)
        {
            var exception = dc.ExceptionTypes.FirstOrDefault(a => a.Deleted == false && a.Description == desc);

            if (exception != null)
                return exception.Id;
            else
                return null;
        }

        public static string GetExceptionDescription(int id, ZalroniaDataContext dc)
        {
            // Unlike the description lookups, this also matches deleted rows. An unknown id gives
            // an empty string rather than null.
            var exception = dc.ExceptionTypes.FirstOrDefault(a => a.Id == id);

            if (exception != null)
                return exception.Description;
            else
                return "";
        }

        public static ExceptionType GetExceptionTypeFromDescription(string desc, ZalroniaDataContext dc)
        {
            var exception = dc.ExceptionTypes.FirstOrDefault(a => a.Deleted == false && a.Description == desc);

            if (exception != null)
                return exception;
            else
                return null;
        }

    }
}
