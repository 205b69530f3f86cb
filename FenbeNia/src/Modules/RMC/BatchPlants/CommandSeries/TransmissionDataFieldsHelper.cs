/*
 * Maps a version-neutral transmission data field to the string that one command series version
 * uses, by finding the enum member of the same name in that version's enum.
 */
using System;
using Zalronia.Core;
using Zalronia.Core.Modules.RMC.BatchPlant.CommandSeries;

namespace FenbeNia.Modules.RMC.BatchPlants.CommandSeries
{
    public class TransmissionDataFieldsHelper
    {
        public static string GetField(TransmissionDataFields field, string version)
        {
            // The lookup goes by member name, so a field maps only if the version enum has a
            // member named the same; when it doesn't, Enum.Parse throws and the catch returns an
            // empty string.
            string f = field.ToString();
            try {
                if (version == "1.3")
                {
                    TransmissionDataFieldsV1_3 v13 = (TransmissionDataFieldsV1_3)Enum.Parse(typeof(TransmissionDataFieldsV1_3), f);
                    return v13.GetStringValue();
                }
                else if (version == "1.10")
                {
                    TransmissionDataFieldsV1_10 v110 = (TransmissionDataFieldsV1_10)Enum.Parse(typeof(TransmissionDataFieldsV1_10), f);
                    return v110.GetStringValue();
                }
                else
                {
                    // Any version other than exactly "1.3" or "1.10" gives an empty string; the
                    // match is exact, so "1.03" is not matched.
                    return "";
                }
            } catch
            {
                return "";
            }
        }
    }
}
