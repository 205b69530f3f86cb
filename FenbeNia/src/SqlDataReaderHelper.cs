/*
 * Holds two database helpers: a column-existence check on an open SqlDataReader, and an extension
 * that returns the SQL an Entity Framework ObjectQuery would run.
 */
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Linq.Expressions;

namespace FenbeNia
{
    public static class SqlDataReaderHelper
    {
        public static bool HasColumn(SqlDataReader Reader, string ColumnName)
        {
            foreach (DataRow row in Reader.GetSchemaTable().Rows)
            {
                // Matches each schema row's ColumnName exactly, case-sensitively.
                if (row["ColumnName"].ToString() == ColumnName)
                    return true;
            } //Still here? Column not found. 
            return false;
        }
        public static string LinqQueryToSqlString<T>(this IQueryable<T> t)
        {
            string sql = "";
            var oquery = t as System.Data.Objects.ObjectQuery<T>;
            // Any other kind of IQueryable yields an empty string.
            if (oquery != null)
                sql = oquery.ToTraceString();
            return sql;
        }
    }
}
