/*
 * Stores and loads one user's column choices for the hazardous job details view as a serialized
 * string in the user setting "hazjobdetail". SaveData serializes a Data wrapper, and GetData reads
 * it back, or returns a Data with every listed column switched on when nothing is stored yet.
 */
using Zalronia.DataBase;

namespace FenbeNia.Modules.Haz
{
    public class HazJobDetailsMemoryHelper
    {
        public class Data
        {
            /// <summary>
            /// Columns starts non-null so that a new Data can be used without setting it first.
            /// </summary>
            public Data()
            {
                Columns = new JobColumnObject();
            }

            public JobColumnObject Columns { get; set; }
        }

        public static void SaveData(Data data, string user, ZalroniaDataContext dc)
        {
            string val = SerializationHelper.ConvertClassToString(data);
            SettingsHelper.SaveUserSetting("hazjobdetail", user, val, dc);
        }

        public static Data GetData(string user, ZalroniaDataContext dc)
        {
            string dbVal = SettingsHelper.LoadSetting("hazjobdetail", user, dc);

            if(!string.IsNullOrEmpty(dbVal))
            {
                // The stored string must deserialize back to Data, so changes to Data's shape
                // affect settings that are already saved.
                return (Data)SerializationHelper.DeSerializeAnObject(dbVal, "hazjobdetailcols");
            }
            else
            {
                return new Data
                {
                    Columns = new JobColumnObject
                    {
                        Accepted = true,
                        Selected = true,
                        Product = true,
                        Container = true,
                        Unit = true,
                        EWC = true,
                        RequestedQuantity = true,
                        ConfirmedQuantity = true,
                        TotalPrice = true,
                        UnitPrice = true,
                        COMAH = true,
                        TreatmentMethod = true,
                        UNNumber = true,
                        SampleReceived = true
                    }
                };
            }
        }
    }
}
