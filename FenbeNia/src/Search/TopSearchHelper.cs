/*
 * Installs, checks and removes the full-text search setup in the database named by a connection
 * string. ApplyDatabaseChanges and RemoveDatabaseChanges read a SQL script from the site's data
 * folder, cut it into batches and run each batch in order on one connection. They return a status
 * string, or the error text, instead of throwing. CheckForFullTextSetup reports whether the
 * ctSearchSkipOrders catalog exists.
 */
using System;
using System.Linq;
using Zalronia.Core;
using all = Zalronia.DataBase;
using System.Data.SqlClient;
using System.Web;
using System.IO;

namespace FenbeNia.Search
{
    public class TopSearchHelper
    {
        public static string ApplyDatabaseChanges(string user, string dbConnection)
        {
            try
            {
                // MapPath goes through HttpContext.Current, so this needs a live web request.
                string sScript = HttpContext.Current.Server.MapPath("/data/SQL_FullText/FullText.sql");

                FileInfo info = new FileInfo(sScript);
                string strsql = info.OpenText().ReadToEnd();

                using (SqlConnection conn = new SqlConnection(dbConnection))
                {
                    conn.Open();

                    SqlCommand spCmd = new SqlCommand("", conn);

                    // The script is cut at every occurrence of the exact text GO, not only where
                    // it stands on a line by itself. Empty pieces are dropped, and the rest run in
                    // file order.
                    foreach (string strnxt in strsql.Split(new string[] { "GO" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        spCmd.CommandText = strnxt;
                        spCmd.ExecuteNonQuery();
                    }

                    //Actual Clean up
                    spCmd.Dispose();
                    conn.Close();
                }
                return "applied sql";
            }
            catch (Exception err)
            {
                // Any failure, including a missing script, is returned as the message plus the
                // stack trace. Batches that ran before the failure stay applied.
                return err.Message + ", " + err.StackTrace;
            }
        }

        public static string CheckForFullTextSetup(string dbConnection)
        {
            string returnValue = "";

            
                // An empty or null connection string returns an empty string without touching the
                // database.
                if (!string.IsNullOrEmpty(dbConnection))
                {
                    using (SqlConnection conn = new SqlConnection(dbConnection))
                    {
                        conn.Open();

                        SqlCommand catalogCommand = new SqlCommand("SELECT * FROM sys.fulltext_catalogs WHERE [name] = 'ctSearchSkipOrders'", conn);
                        // ExecuteScalar gives null when no catalog row matches, and that is read
                        // as not installed.
                        object catalogExists = catalogCommand.ExecuteScalar();

                        if (catalogExists == null)
                        {
                            returnValue = "Full text catalog not installed yet";
                        }
                        else
                        {
                            returnValue = "Full text catalog is installed";
                        }

                        catalogCommand.Dispose();
                        conn.Close();
                    }
                }
            

            return returnValue;
        }

        public static string RemoveDatabaseChanges(string user, string dbConnection, all.ZalroniaDataContext dc)
        {
            try
            {
                

                // The request is logged before the script is read, so it is recorded even if the
                // removal then fails.
                LoggedDataHelper.Log(LogAction.Delete, user + " triggered full text removal function", null, null, "", LogType.Search, dc, true);

                string fullTextRemoveFilePath = HttpContext.Current.Server.MapPath("/data/SQL_FullText/FullTextRemove.sql");
                FileInfo info = new FileInfo(fullTextRemoveFilePath);
                string scriptContent = info.OpenText().ReadToEnd();

                using (SqlConnection conn = new SqlConnection(dbConnection))
                {
                    conn.Open();

                    SqlCommand spCmd = new SqlCommand("", conn);

                    // Batches are split the same way as in ApplyDatabaseChanges, and only those
                    // containing the use statement are skipped.
                    foreach (string strnxt in scriptContent.Split(new string[] { "GO" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if(!strnxt.Contains("use ixvitra_zalronia5"))  // as the main catelog got removed, we don't need to do the drop
                        {
                            spCmd.CommandText = strnxt;
                            spCmd.ExecuteNonQuery();
                        }  
                    }

                    //Actual Clean up
                    spCmd.Dispose();
                    conn.Close();
                }
                return "removed sql";
            }
            catch (Exception err)
            {
                return err.Message + ", " + err.StackTrace;
            }
        }
    }
}
