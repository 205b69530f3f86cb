/*
 * Defines a record of string values whose setters are limited to this assembly, and a query helper
 * that reads notes from the data context. NotesHelper.GetNotes runs its query at once and returns
 * a list of notes that are not deleted, sorted by name, optionally narrowed by their hazardous
 * flag.
 */
using Zalronia.DataBase;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.Entity;

namespace FenbeNia.Lookups
{
	public class UNNumberParams
	{
        /// <summary>
        /// Unlike the properties below, these are fields, and nothing outside this assembly can
        /// read or write them.
        /// </summary>
        internal string Class_and_Item_Number;
        internal string upsize_ts;

        /// <summary>
        /// The parameterless constructor leaves every value null, so code in this assembly must
        /// fill in the setters after construction.
        /// </summary>
        public UNNumberParams()
        {
        }

        /// <summary>
        /// Each property can be read anywhere but set only inside this assembly, so code in other
        /// assemblies sees the record as read-only.
        /// </summary>
        public string Number { get; internal set; }
        public string Description { get; internal set; }
        public string CL_Record { get; internal set; }
        public string Classification { get; internal set; }
        public string Packing_group { get; internal set; }
        public string Transport_Category { get; internal set; }
        public string Tanks { get; internal set; }
        public string ONCE_ { get; internal set; }
        public string EAC { get; internal set; }
        public string Hazard_id { get; internal set; }
        public string Alternative_Class_and_Item_Num { get; internal set; }
        public string Calc_name { get; internal set; }
        public string CDGCPL2_Limited_Quantities { get; internal set; }
        public string ADR_Transport_Category { get; internal set; }
        public string ADR_Limited_Quantities { get; internal set; }
        public string Specific_Generic_NOS { get; internal set; }
        public string ADR_Label1 { get; internal set; }
        public string ADR_Label2 { get; internal set; }
        public string ADR_Label3 { get; internal set; }
        public string Subsidiary_Hazard_String { get; internal set; }
        public string Special_Provisions_String { get; internal set; }
        public string Reversed_Char { get; internal set; }
        public string CLASSCODE { get; internal set; }
        public string LABELS { get; internal set; }
        public string SPECPROV { get; internal set; }
        public string LIMITQUAN { get; internal set; }
        public string PACKINST { get; internal set; }
        public string SPECPACKPROV { get; internal set; }
        public string MIXEDPACKPROV { get; internal set; }
        public string UNTANKINST { get; internal set; }
        public string UNTANKPROV { get; internal set; }
        public string ADRTANKCODE { get; internal set; }
        public string ADRTANKPROV { get; internal set; }
        public string VEHTANK { get; internal set; }
        public string CARRPACK { get; internal set; }
        public string CARRBULK { get; internal set; }
        public string CARRLOAD { get; internal set; }
        public string CARROP { get; internal set; }
        public string ORIGIN { get; internal set; }
        public string EXCEPTEDQTY { get; internal set; }
        public string TUNNELRESTRICTION { get; internal set; }
        public string SHIPPINGNAME { get; internal set; }
	}

    public class NotesHelper
	{
		/// <summary>
		/// A null filter skips the hazard test, so both hazardous and non-hazardous notes are
		/// returned. True returns only hazardous notes, and false returns only non-hazardous ones.
		/// </summary>
		static public List<Note> GetNotes( ZalroniaDataContext dc, bool? GetOnlyHazNotes=null )
		{
            // ToList runs the query while dc is still in use, so the returned list does not depend
            // on the context staying open.
            return (from n in dc.Notes
                    where n.Deleted == false && (GetOnlyHazNotes == null || n.HazardousNote == GetOnlyHazNotes )
                    orderby n.Name
                    select n).ToList();
        }
    }
}
