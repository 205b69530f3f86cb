/*
 * Asks the SQL Server behind the Zalronia connection string whether full-text search is installed,
 * using FULLTEXTSERVICEPROPERTY on a fresh connection each call.
 */
using Zalronia.Core;
using all = Zalronia.DataBase;
using System.Data.SqlClient;
using System.Configuration;

namespace FenbeNia.Search
{
    public class FullTextHelper
    {
        /// <summary>
        /// Uses the "Zalronia" connection string. Returns true only when the server reports 1.
        /// </summary>
        public static bool IsFullTextInstalled()
        {
            bool sys_CatalogFound = false;

            string connStr = ConfigurationManager.ConnectionStrings["Zalronia"].ToString();

            using (SqlConnection dbConn = new SqlConnection(connStr))
            using (SqlCommand cmd = new SqlCommand())
            {
                cmd.CommandText = "SELECT FULLTEXTSERVICEPROPERTY('IsFullTextInstalled')";

                cmd.Connection = dbConn;

                dbConn.Open();

                // ExecuteScalar returns the first column of the first row, which is cast straight
                // to int; any value other than 1 leaves the result false.
                int fullTextState = (int)cmd.ExecuteScalar();

                if (fullTextState == 1)
                {
                    sys_CatalogFound = true;
                }

                dbConn.Close();
            }

            return sys_CatalogFound;

        }
    }
}
