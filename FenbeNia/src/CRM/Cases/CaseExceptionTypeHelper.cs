/*
 * Loads the exception types that are not deleted, sorted alphabetically by Description, as
 * selectable items carrying Id and Description.
 */
using Zalronia.DataBase;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace FenbeNia.CRM.Cases
{
    public class CaseExceptionTypeHelper
    {
        public class SelectedExceptionType
        {
            public int Id { get; set; }
            public string Description { get; set; }
            /// <summary>
            /// The query does not set this, so it stays false until a caller marks the types
            /// already chosen.
            /// </summary>
            public bool Selected { get; set; }
        }
        public static List<SelectedExceptionType> GetExceptionTypes(ZalroniaDataContext dc)
        {
         
            return dc.ExceptionTypes.Where(a => a.Deleted == false).OrderBy(a => a.Description).Select(a => new SelectedExceptionType
            {
                Id = a.Id,
                Description=a.Description
            }).ToList();
        }
    }
}
