using Zalronia.Core;
using Zalronia.DataBase;

// http://stackoverflow.com/questions/3100105/use-pre-compiled-linq-queries-with-input-variables
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace FenbeNia.Lookups
{
    public class AreaHelper
    {
	

		#region Operations on AreaCode(s)

		static readonly Func<ZalroniaDataContext, string, int?> GetCompiledAreaIdFromCode =
			System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, string value) =>
			(int?)(from a in dc.AreaCodes where a.Deleted == false && a.Code == value select a.Id).FirstOrDefault());

		/// <summary>
		/// Given an area code, return the PK of its entry in AreaCode table
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static int? GetAreaIdFromCode(string value, ZalroniaDataContext dc)
		{
			if (!string.IsNullOrEmpty(value))
			{
				int? id = GetCompiledAreaIdFromCode(dc, value);
				// The compiled query casts after FirstOrDefault, so no match comes back as 0
				// rather than null. Mapping 0 to null relies on no area row having Id 0.
				if (id == 0)
					id = null;
				return id;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Get the AreaCode.Id from a postcode value
		/// </summary>
		/// <param name="value"></param>
		/// <param name="dc"></param>
		/// <returns></returns>
		public static int? GetAreaIdFromPostcode(string value, ZalroniaDataContext dc)
		{
			int? res = null;
			// Blank or whitespace-only postcodes return null without a query. Unlike
			// GetAreaIdFromCode, the value is trimmed before matching.
			if (!string.IsNullOrWhiteSpace(value))
			{
				value = value.Trim();
				res = cq_getAreaCodeIdFromPostcode(dc, value);
				// The query selects int? and excludes null AreaId, so no match is already null. An
				// AreaId of 0 is also reported as not found.
				if (res == 0)
				{
					res = null;
				}
			}
			return res;
		}

		static readonly Func<ZalroniaDataContext, string, int?> cq_getAreaCodeIdFromPostcode =
			System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, string postcode) =>
			(from a in dc.AreaPostcodes where a.Deleted == false && a.AreaId != null && a.Postcode == postcode select (int?)a.AreaId).FirstOrDefault());

		public static List<int> GetAreaIdsFromCodeCommaString(string value, ZalroniaDataContext dc)
		{
			List<int> Ids = new List<int>();
			// A null value throws here. Entries are not trimmed, so in "N1, N2" the second entry
			// is " N2". Unknown codes are dropped and repeats are kept, so "N1,XX,N1" with N1 as
			// Id 5 gives [5, 5].
			var values = value.Split(',');
			foreach (var v in values)
			{
				var id = GetAreaIdFromCode(v, dc);
				if (id.HasValue)
				{
					Ids.Add(id.Value);
				}
			}
			return Ids;
		}

		
		public static int? GetAreaIdFromDescription(string value, ZalroniaDataContext dc)
		{
			if (!string.IsNullOrEmpty(value))
			{
				// only match area code if its not a delete area record 'deleted = 1'
				var area = dc.AreaCodes.FirstOrDefault(a => a.Description == value && !a.Deleted);
				// The first non-deleted match wins when several areas share a description.
				if (area != null)
				{
					return area.Id;
				}

			}
			return null;
		}

		/// <summary>
		/// Check for existing Code and Description, within a single context (dc). 
		/// if no row exists for code, a new area code object is created and
		/// submitted to the database
		/// </summary>
		/// <param name="code"></param>
		/// <param name="description"></param>
		/// <param name="user"></param>
		/// <param name="dc"></param>
		/// <returns></returns>
		public static AreaCode GetOrCreateAreaFromCode(string code, string description, string user, ZalroniaDataContext dc)
		{
			if (!string.IsNullOrEmpty(code))
			{
				// only match area code if its not a delete area record 'deleted = 1'
				var area = dc.AreaCodes.FirstOrDefault(a => a.Code == code && a.Deleted == false);
				if (area == null) // need to create
				{
					area = new AreaCode() { Created = DateTime.Now, LastModified = DateTime.Now, LastModifiedUser = user };
					area.Code = code;
					area.Description = description;
					dc.AreaCodes.InsertOnSubmit(area);
					// SubmitChanges sends every pending change tracked by dc, not only this
					// insert. Only non-deleted rows are matched, so a code whose only row is
					// deleted gets a new row.
					dc.SubmitChanges();
				}

				return area;

			}

			return null;
		}

		/// <summary>
		/// Return the code of the area with the given id, or an empty string
		/// </summary>
		/// <param name="id"></param>
		/// <param name="dc"></param>
		/// <returns></returns>
		public static string GetAreaCodeFromId(int id, ZalroniaDataContext dc)
		{
			// Deleted areas are included. More than one row with this id makes SingleOrDefault
			// throw.
			var area = dc.AreaCodes.SingleOrDefault(a => a.Id == id);
			if (area != null)
			{
				return area.Code ?? "";
			}

			return "";
		}

		/// <summary>
		/// Same as GetAreaIdFromCode, ut returning the actual object
		/// </summary>
		/// <param name="value"></param>
		/// <param name="dc"></param>
		/// <returns></returns>
		public static AreaCode GetAreaFromCode(string value, ZalroniaDataContext dc)
		{
			if (!string.IsNullOrEmpty(value))
			{
				var area = dc.AreaCodes.FirstOrDefault(a => a.Code == value && !a.Deleted);
				if (area != null)
				{
					return area;
				}
			}
			return null;
		}

		/// <summary>
		/// returnn the Area for an id
		/// </summary>
		/// <returns></returns>
		public static AreaCode GetAreaFromId(int id, ZalroniaDataContext dc)
		{
			// Deleted areas are returned as well.
			return dc.AreaCodes.SingleOrDefault(a => a.Id == id);
		}

        public static AreaCode GetAreaFromId(int? id, ZalroniaDataContext dc)
        {
            return dc.AreaCodes.SingleOrDefault(a => a.Id == id);
        }


		#endregion Operations on AreaCode(s)



		/// <summary>
		/// Returns a string description of any validation problem. Otherwise an empty string
		/// </summary>
		/// <param name="Id"></param>
		/// <param name="code"></param>
		/// <param name="description"></param>
		/// <param name="dc"></param>
		/// <returns></returns>
		public static string Validate(string Id, string code, string description, ZalroniaDataContext dc)
		{
			if (!string.IsNullOrWhiteSpace(code) && !string.IsNullOrWhiteSpace(description))
			{
				var areaCodeId = Id.ToNullInt32();
				if (areaCodeId.HasValue)
				{
					// An edit that keeps the row's own code passes, even if that row is deleted.
					// Otherwise any live row with the code counts as a duplicate.
					var codeItems = dc.AreaCodes.Where(ac => ac.Id == areaCodeId && ac.Code == code);
					if (codeItems.Any())
					{
						return "";
					}
				}

				var items = dc.AreaCodes.Where(ac => !ac.Deleted
								&& ac.Code == code);

				bool exists = items.Any();
				if (exists)
				{
					return "This area code already exists";
				}
                else return "";
			}
			else
				return "Area code and description required";
		}

		public class AreaCodeLookup
		{
			public int ID { get; set; }

			public int? AreaId { get; set; }

			public string Area { get; set; }

			public string Postcode { get; set; }

			public bool AreaDeleted { get; set; }

			public string Warning
			{
				get
				{
					string warning = "";
					if (AreaDeleted)
					{
						warning = "Area is deleted";
					}
					return warning;
				}
			}

			public string DisplayWarning
			{
				get
				{
					// These are CSS display values that show the warning element only when there
					// is text.
					return !string.IsNullOrWhiteSpace(Warning) ? "block" : "none";
				}
			}
		}

		// --------------------------------------------------------------------------------
		// These compiled queries are functional for matching areas and area postcodes
		// the compiled query should be more efficient than repeated attempts to resolve
		// the query 
		// --------------------------------------------------------------------------------

		static readonly Func<ZalroniaDataContext, string, AreaCode> cq_GetArea =
			System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, string areaCode) =>
		(from x in dc.AreaCodes where x.Code == areaCode && x.Deleted == false select x).FirstOrDefault());


		static readonly Func<ZalroniaDataContext, string, int?> cq_GetAreaId =
			System.Data.Linq.CompiledQuery.Compile((ZalroniaDataContext dc, string areaCode) =>
		(int?)(from x in dc.AreaCodes where x.Code == areaCode && x.Deleted == false select x.Id).FirstOrDefault());


		public static AreaCode cq_Get_AreaCode_ByCode(string code, ZalroniaDataContext dc)
		{
			// Unlike GetAreaFromCode, whitespace-only codes are rejected without a query.
			if (!string.IsNullOrWhiteSpace(code))
			{
				return cq_GetArea(dc, code);
			}
			return null;
		}


		public static int? cq_Get_AreaCodeId_ByCode(string code, ZalroniaDataContext dc)
		{
			if (!string.IsNullOrWhiteSpace(code))
			{
				// Unlike GetAreaIdFromCode, no match returns 0 here, because cq_GetAreaId casts
				// after FirstOrDefault. Callers must treat 0 as "not found".
				return cq_GetAreaId(dc, code);
			}
			return null;
		}


    }        
}
