using System;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.RMC
{
    public class RMCConcreteGradeHelper
    {
        public static int? GetConcreteGradeIdFromCode(string value, ZalroniaDataContext dc)
        {
            // Unlike the aggregate size lookup, null or empty codes are queried as given.
            var concreteGrade = dc.RMCConcreteGrades.FirstOrDefault(a => a.Code == value && a.Deleted == false);

            if (concreteGrade != null)
            {
                return concreteGrade.Id;
            }
            else
            {
                return null;
            }
        }

        public static int? GetOrCreateConcreteGradeIdFromCode(string value, string user, ZalroniaDataContext dc)
        {
            var concreteGrade = dc.RMCConcreteGrades.FirstOrDefault(a => a.Code == value && a.Deleted == false);

            if (concreteGrade != null)
            {
                return concreteGrade.Id;
            }

            var newConcreteGrade = new RMCConcreteGrade { Created = DateTime.Now, CreatedBy = user };

            newConcreteGrade.Code = value;
            // A new grade uses its code as its description too.
            newConcreteGrade.Description = value;

            dc.RMCConcreteGrades.InsertOnSubmit(newConcreteGrade);
            // Submits every pending change on dc. Id is read after the insert is written.
            dc.SubmitChanges();

            return newConcreteGrade.Id;
        }
    }
}
