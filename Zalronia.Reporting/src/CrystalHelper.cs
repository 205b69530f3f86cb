/*
 * Builds the extra Crystal parameter set for e-mailed reports: a new dictionary on each call, with
 * the single entry "mailrun" set to "True".
 */
using FenbeNia;
using Zalronia.Core;
using Zalronia.DataBase;
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;

namespace Zalronia.Reporting
{
	public static class CrystalHelper
	{
		static string mailrunText = "mailrun";

		public static Dictionary<string, string> CreateEmailParameters()
		{
			var parameterFields = new Dictionary<string, string>();

			parameterFields.Add(mailrunText, "True");

			return parameterFields;
		}
	}
}
