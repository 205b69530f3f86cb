/*
 * Copies an object by reflection, taking only properties that carry a LINQ to SQL column mapping.
 */
using Zalronia.DataBase;
using System;
using System.Linq;
using System.Reflection;
using System.Data.Linq.Mapping;

namespace FenbeNia
{
    public static class CloneHelper
    {
        public static T Clone<T>(this T source)
        {
            // Needs a public parameterless constructor on T.
            T dest = (T)Activator.CreateInstance(typeof(T));

            // Database-generated columns are skipped, so the copy keeps its default values for
            // them, and unmapped properties are not copied.
            var cols = from p in typeof(T).GetProperties()
                       select new { Prop = p, Attr = (ColumnAttribute)p.GetCustomAttributes(typeof(ColumnAttribute), true).SingleOrDefault() }
                   into p where p.Attr != null && !p.Attr.IsDbGenerated select p;
            foreach (var p in cols)
                p.Prop.SetValue(dest, p.Prop.GetValue(source, null), null);

            return dest;
        }
    }
}
