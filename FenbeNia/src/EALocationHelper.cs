/*
 * Looks up the id of a non-deleted EALocation whose code equals the given value and returns null
 * when none matches; when several match, the first returned by the query is used.
 */
using System.Linq;
using FenbeNia;
using Zalronia.DataBase;
using Zalronia.Core;

namespace FenbeNia
{
    public class EALocationHelper
    {

        public static int? GetEALocationIdFromCode(string value, ZalroniaDataContext dc)
        {
            var EALocationIdLKP = dc.EALocations.FirstOrDefault(a =>
                                                      a.Code == value && a.Deleted == false);
            return EALocationIdLKP != null ? new int?(EALocationIdLKP.Id) : null;
        }
    }
}
