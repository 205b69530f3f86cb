/*
 * Keeps one user's outstanding-ticket screen state in the user setting "hazoutstanding" as a
 * serialized Data object: sorting, search text, date range, column visibility and filter
 * selections. SaveData writes the whole object, and GetData reads it back or returns default
 * columns when nothing is stored. FillSelectedItems merges a saved filter selection into a freshly
 * loaded option list by setting Checked on the options whose ids match.
 */
using System.Collections.Generic;
using Zalronia.DataBase;

namespace FenbeNia.Modules.Haz
{
    public class HazOutstandingMemoryHelper
    {
        public class Data
        {
            public Data()
            {
                Columns = new OTColumnObject();
            }

            /// <summary>
            /// Dates and sort settings are held as strings, exactly as they will be serialized.
            /// </summary>
            public string EventCommand { get; set; }
            public string SortWay { get; set; }
            public string SortBy { get; set; }
            public string Green { get; set; }
            public string SearchText { get; set; }
            public string FromDate { get; set; }
            public string ToDate { get; set; }
            public string SearchAccountNo { get; set; }
            public string SearchAddressNo { get; set; }
            /// <summary>
            /// The filter lists stay null until they are set; FillSelectedItems treats a null
            /// selection as "no saved choice".
            /// </summary>
            public int OutstandingTicketCount { get; set; }
            public OTColumnObject Columns { get; set; }
            public List<FilterDataItem> Products { get; set; }
            public List<FilterDataItem> Zones { get; set; }
            public List<FilterDataItem> Outlets { get; set; }
            public List<FilterDataItem> ProductGroups { get; set; }
            public List<FilterDataItem> UserLocations { get; set; }
            public List<FilterDataItem> Vehicles { get; set; }
            public List<FilterDataItem> Status { get; set; }
        }

        public static void SaveData(Data data, string user, ZalroniaDataContext dc)
        {
            string val = SerializationHelper.ConvertClassToString(data);
            SettingsHelper.SaveUserSetting("hazoutstanding", user, val, dc);
        }

        public static Data GetData(string user, ZalroniaDataContext dc)
        {
            string dbVal = SettingsHelper.LoadSetting("hazoutstanding", user, dc);

            if (!string.IsNullOrEmpty(dbVal))
            {
                // Only a non-empty stored value is deserialized; anything else falls through to
                // the defaults.
                return (Data)SerializationHelper.DeSerializeAnObject(dbVal, "hazoutstandingticket");
            }
            else
            {
                // These defaults show most columns but hide AccountName, the tip columns, Zone and
                // Driver.
                return new Data
                {
                    Columns = new OTColumnObject
                    {
                        OrderNo = true,
                        Date = true,
                        ConsignmentNoteNumber = true,
                        Vehicle = true,
                        Status = true,
                        AccountNo = true,
                        AccountName = false,
                        AddressName = true,
                        Postcode = true,
                        TotalPrice = true,
                        QtyOfWasteStreamItems = true,
                        QtyOfExtraCharges = true,
                        OnSite = true,
                        TipTicketNo = false,
                        TipWeight = false,
                        TipOutletCode = false,
                        Zone = false,
                        Outlet = true,
                        Driver = false
                    }
                };
            }
        }

        /// <summary>
        /// finalList is the same list object as fullList, so the items passed in are changed in
        /// place and returned. Only Checked is ever set to true here, and items that do not match
        /// keep their earlier value. For example, full ids 1, 2 and 3 with a selection holding id 2
        /// check only item 2.
        /// </summary>
        public static List<FilterDataItem> FillSelectedItems(List<FilterDataItem> selectedList, List<FilterDataItem> fullList)
        {
            if(selectedList == null)
            {
                // With no saved selection, the full list is returned with no item changed.
                return fullList;
            }

            List<FilterDataItem> finalList = fullList;

            for (int i = 0; i < selectedList.Count; i++)
            {
                foreach(FilterDataItem f in finalList)
                {
                    if(f.Id == selectedList[i].Id)
                    {
                        f.Checked = true;
                        // The break stops at the first matching id, so if fullList holds duplicate
                        // ids, only the first of them is checked.
                        break;
                    }
                }
            }

            return finalList;
        }
    }
}
