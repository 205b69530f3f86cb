/*
 * Finds the Id of a non-deleted loading point by exact name through a query compiled once and
 * reused.
 */
using System;
using System.Data.Linq;
using System.Linq;
using System.Linq.Expressions;
using Zalronia.DataBase;

namespace FenbeNia
{
	public class LoadingPointHelper
	{
		static readonly Func<ZalroniaDataContext, string, int?>
			GetCompiledLoadingPointIdFromName =
			CompiledQuery.Compile<ZalroniaDataContext, string, int?>((ZalroniaDataContext dc, string value) =>
						dc.LoadingPoints.Where(i => i.Deleted == false && i.Name == value).Select(i => i.Id).FirstOrDefault());

		public static int? GetLoadingPointIdFromName(string value, ZalroniaDataContext dc)
		{
			// A null or empty name returns null without querying.
			if (!string.IsNullOrEmpty(value))
			{
				int? id = null;
				id = GetCompiledLoadingPointIdFromName(dc, value);
				// FirstOrDefault gives 0 when nothing matches, so 0 becomes null.
				if (id == 0)
					id = null;

				return id;
			}

			return null;
		}
	}
}
