/*
 * Repoints every table of a Crystal Reports document, and of each of its subreports, at a SQL
 * Server database reached through the OLE DB (ADO) driver. ChangeOleDbConnectionInfo turns the
 * caller's Shared ConnectionInfo into a Report Application Server ConnectionInfo built from COM
 * objects created by CLSID. In that object, a bag of provider settings is nested inside a bag of
 * query-engine attributes. An optional second connection is built the same way. When it is given,
 * tables whose qualified name contains IMAGE go to it. Each table is swapped for a fresh copy from
 * CreateBoTableCopy that carries the chosen connection, and the document then verifies its
 * database.
 */
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.ReportAppServer.ClientDoc;
using CrystalDecisions.ReportAppServer.DataDefModel;
using CrystalDecisions.Shared;
using System;
using System.Runtime.InteropServices;

namespace LanbeZo.Helpers
{
    /// <summary>
    /// Holds only static methods and no fields, so separate calls for different reports share no
    /// state here.
    /// </summary>
    public class CrystalReportHelper
    {
        /// <summary>
        /// Call this method before displaying or building a crystal report
        /// </summary>
        /// <param name="reportDocument"></param>
        /// <param name="crConnectionInfo"></param>
        /// <param name="crStoreConnectionInfo"></param>
        public static void ChangeOleDbConnectionInfo(ReportDocument reportDocument, CrystalDecisions.Shared.ConnectionInfo crConnectionInfo, CrystalDecisions.Shared.ConnectionInfo crStoreConnectionInfo)
        {
            // Outer bag of query-engine attributes; it later holds the inner bag under the
            // QE_LogonProperties key.
            var ownerLogonProperties =
              (PropertyBag)Activator.CreateInstance(
                  Marshal.GetTypeFromCLSID(new Guid("EC75982C-37CF-4F20-8736-92901B9FCAD7")));

            // Inner bag of provider connection keywords; it is created from the same CLSID as the
            // outer bag, so both levels are the same COM type.
            var logonProperties =
              (PropertyBag)Activator.CreateInstance(
                  Marshal.GetTypeFromCLSID(new Guid("EC75982C-37CF-4F20-8736-92901B9FCAD7")));

            logonProperties.Add("Application Intent", "READWRITE");
            logonProperties.Add("Auto Translate", "-1");
            logonProperties.Add("Connect Timeout", "15");
            // Server and database come from the caller; crConnectionInfo must not be null, as it
            // is dereferenced here without a check.
            logonProperties.Add("Data Source", crConnectionInfo.ServerName);
            logonProperties.Add("DataTypeCompatibility", "0");
            logonProperties.Add("General Timeout", "0");
            logonProperties.Add("Initial Catalog", crConnectionInfo.DatabaseName);
            // Written as the strings True or False; when True, the user name and password further
            // down are left unset.
            logonProperties.Add("Integrated Security", crConnectionInfo.IntegratedSecurity ? "True" : "False");
            logonProperties.Add("Locale Identifier", "1033");
            logonProperties.Add("MARS Connection", "0");
            logonProperties.Add("OLE DB Services", "-5");
            logonProperties.Add("Provider", "MSOLEDBSQL");
            logonProperties.Add("Tag with column collation when possible", "0");
            logonProperties.Add("Trust Server Certificate", "0");
            logonProperties.Add("Use DSN Default Properties", "False");
            logonProperties.Add("Use Encryption for Data", "0");
            ownerLogonProperties.Add("Database DLL", "crdb_ado.dll");
            ownerLogonProperties.Add("QE_DatabaseName", crConnectionInfo.DatabaseName);
            ownerLogonProperties.Add("QE_DatabaseType", "OLE DB (ADO)");
            // Nests the whole inner bag as a single attribute value, so every provider setting
            // above travels inside the outer bag.
            ownerLogonProperties.Add("QE_LogonProperties", logonProperties);
            ownerLogonProperties.Add("QE_ServerDescription", crConnectionInfo.ServerName);
            ownerLogonProperties.Add("QE_SQLDB", "True");
            ownerLogonProperties.Add("SSO Enabled", "False");

            // Wraps the attribute bag in a connection object of the CRQE kind; this one object is
            // handed to every table not routed to the second connection.
            var owner = (CrystalDecisions.ReportAppServer.DataDefModel.ConnectionInfo)Activator.CreateInstance(
                  Marshal.GetTypeFromCLSID(new Guid("0F0EEB0E-21BE-4BE8-98EB-79B21E5B4DA5")));
            owner.Attributes = ownerLogonProperties;
            owner.Kind = CrConnectionInfoKindEnum.crConnectionInfoKindCRQE;
            // userLogonInfo refers to the same object as owner, not a copy, so the credentials set
            // next land on owner itself.
            var userLogonInfo = owner;
            // Credentials are copied only for SQL logins; with integrated security, UserName and
            // Password are never assigned.
            if (crConnectionInfo.IntegratedSecurity == false)
            {
                userLogonInfo.UserName = crConnectionInfo.UserID;
                userLogonInfo.Password = crConnectionInfo.Password;
            }


            var ownerStoreLogonProperties =
              (PropertyBag)Activator.CreateInstance(
                  Marshal.GetTypeFromCLSID(new Guid("EC75982C-37CF-4F20-8736-92901B9FCAD7")));

            var storeLogonProperties =
              (PropertyBag)Activator.CreateInstance(
                  Marshal.GetTypeFromCLSID(new Guid("EC75982C-37CF-4F20-8736-92901B9FCAD7")));

            // Stays null when no second connection is given; the table loops test
            // crStoreConnectionInfo before using it, so this null is never passed to a table.
            CrystalDecisions.ReportAppServer.DataDefModel.ConnectionInfo storeConnectionInfo = null;

            // Builds the second connection with the same provider settings as the first; only the
            // server, the database and the credentials differ.
            if (crStoreConnectionInfo != null)
            {
                storeLogonProperties.Add("Application Intent", "READWRITE");
                storeLogonProperties.Add("Auto Translate", "-1");
                storeLogonProperties.Add("Connect Timeout", "15");
                storeLogonProperties.Add("Data Source", crStoreConnectionInfo.ServerName);
                storeLogonProperties.Add("DataTypeCompatibility", "0");
                storeLogonProperties.Add("General Timeout", "0");
                storeLogonProperties.Add("Initial Catalog", crStoreConnectionInfo.DatabaseName);
                storeLogonProperties.Add("Integrated Security", crStoreConnectionInfo.IntegratedSecurity ? "True" : "False");
                storeLogonProperties.Add("Locale Identifier", "1033");
                storeLogonProperties.Add("MARS Connection", "0");
                storeLogonProperties.Add("OLE DB Services", "-5");
                storeLogonProperties.Add("Provider", "MSOLEDBSQL");
                storeLogonProperties.Add("Tag with column collation when possible", "0");
                storeLogonProperties.Add("Trust Server Certificate", "0");
                storeLogonProperties.Add("Use DSN Default Properties", "False");
                storeLogonProperties.Add("Use Encryption for Data", "0");
                ownerStoreLogonProperties.Add("Database DLL", "crdb_ado.dll");
                ownerStoreLogonProperties.Add("QE_DatabaseName", crStoreConnectionInfo.DatabaseName);
                ownerStoreLogonProperties.Add("QE_DatabaseType", "OLE DB (ADO)");
                ownerStoreLogonProperties.Add("QE_LogonProperties", storeLogonProperties);
                ownerStoreLogonProperties.Add("QE_ServerDescription", crStoreConnectionInfo.ServerName);
                ownerStoreLogonProperties.Add("QE_SQLDB", "True");
                ownerStoreLogonProperties.Add("SSO Enabled", "False");
                var storeOwner = (CrystalDecisions.ReportAppServer.DataDefModel.ConnectionInfo)Activator.CreateInstance(
                      Marshal.GetTypeFromCLSID(new Guid("0F0EEB0E-21BE-4BE8-98EB-79B21E5B4DA5")));
                storeOwner.Attributes = ownerStoreLogonProperties;
                storeOwner.Kind = CrConnectionInfoKindEnum.crConnectionInfoKindCRQE;
                storeConnectionInfo = storeOwner;
                if (crStoreConnectionInfo.IntegratedSecurity == false)
                {
                    storeConnectionInfo.UserName = crStoreConnectionInfo.UserID;
                    storeConnectionInfo.Password = crStoreConnectionInfo.Password;
                }
            }

            // Table locations are changed through the Report Application Server view of the
            // document and its DatabaseController, not through the engine's own table collection.
            var reportClientDocument = reportDocument.ReportClientDocument;
            var databaseController = reportClientDocument.DatabaseController;
            var databaseTables = databaseController.Database.Tables;

            // Each table is replaced rather than edited: SetTableLocation receives the current
            // table together with a new copy that carries the chosen connection.
            foreach (CrystalDecisions.ReportAppServer.DataDefModel.Table table in databaseTables)
            {
                // Upper-casing makes the match case-insensitive. For example, dbo.ProductImages
                // becomes DBO.PRODUCTIMAGES, contains IMAGE, and goes to the second connection if
                // one was given, while dbo.Products stays on the first.
                var tableName = table.QualifiedName.ToUpper();
                if (tableName.Contains("IMAGE") && crStoreConnectionInfo != null)
                    databaseController.SetTableLocation(table, CreateBoTableCopy(table, storeConnectionInfo));
                else
                    databaseController.SetTableLocation(table, CreateBoTableCopy(table, userLogonInfo));
            }

            // The loop above does not reach subreport tables, so each subreport's tables are
            // looked up separately and repointed with the same IMAGE rule and the same two
            // connection objects.
            foreach (ReportDocument subreport in reportDocument.Subreports)
            {
                var subreportName = subreport.Name;
                var subreportController = reportClientDocument.SubreportController;
                // Subreports are addressed by name: the name read from the engine's subreport
                // selects the matching database in the client document.
                var subreportDatabase = subreportController.GetSubreportDatabase(subreportName);
                var subreportDatabaseTables = subreportDatabase.Tables;

                foreach (CrystalDecisions.ReportAppServer.DataDefModel.Table subreportTable in subreportDatabaseTables)
                {
                    var tableName = subreportTable.QualifiedName.ToUpper();
                    if (tableName.Contains("IMAGE") && crStoreConnectionInfo != null)
                        subreportController.SetTableLocation(subreportName, subreportTable,
                            CreateBoTableCopy(subreportTable, storeConnectionInfo));
                    else
                        subreportController.SetTableLocation(subreportName, subreportTable,
                            CreateBoTableCopy(subreportTable, userLogonInfo));
                }
            }

            // Called once, after all main and subreport tables have been moved, so the check sees
            // only the new locations.
            reportDocument.VerifyDatabase();
        }

        /// <summary>
        /// Creates a new table object from a fixed CLSID and fills in only the connection and the
        /// Name, QualifiedName and Alias of the given table; no other property of the original is
        /// read. The connection object is assigned as passed, so every copy made with it shares
        /// that one instance, as ChangeOleDbConnectionInfo relies on.
        /// </summary>
        public static CrystalDecisions.ReportAppServer.DataDefModel.Table CreateBoTableCopy(CrystalDecisions.ReportAppServer.DataDefModel.Table originalTable, CrystalDecisions.ReportAppServer.DataDefModel.ConnectionInfo connectionInfo)
        {
            var boTable = (CrystalDecisions.ReportAppServer.DataDefModel.Table)Activator.CreateInstance(
                Marshal.GetTypeFromCLSID(new Guid("0014F2C0-631B-4934-BE2C-93BDD100D898")));

            boTable.ConnectionInfo = connectionInfo;
            boTable.Name = originalTable.Name;
            boTable.QualifiedName = originalTable.QualifiedName;
            boTable.Alias = originalTable.Alias;
            return boTable;
        }
    }
}
