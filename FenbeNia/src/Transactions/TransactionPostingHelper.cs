/*
 * Exports unposted transaction items as CSV files for an external system and marks them as posted.
 * Settings are stored as JSON, one record per company code plus a default record. GenerateSQL
 * turns a Config into a query whose first column is always the item Id. GetTransactionsForPost
 * runs that query into a CsvBuilder, splitting off the Ids. Post appends the CSV to the configured
 * folder and stamps ExternalPostedDate on the exported items; PostTransactions picks which configs
 * to run, and ResetPostedStatus clears the stamp so items are exported again.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Xml.Serialization;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.Transactions.TransactionPosting;
using System.Data;
using System.Data.SqlTypes;
using Newtonsoft.Json;

namespace FenbeNia.Transactions
{
    public class TransactionPostingHelper
    {
        /// <summary>
        /// Result of a preview export: a generated file name and at most 50 CSV rows that are never
        /// written to disk.
        /// </summary>
        public class TestCSVReturn
        {
            public string FileName { get; set; }
            public CsvBuilder CsvBuilder { get; set; }
        }

        /// <summary>
        /// Query result split in two: the Ids taken from the first column, and the CSV built from
        /// the remaining columns. The constructor fills both, so callers can read them without null
        /// checks.
        /// </summary>
        public class GetCSVReturn
        {
            public GetCSVReturn()
            {
                this.TransactionItemIds = new List<int>();
                this.CsvBuilder = new CsvBuilder();
            }
            public List<int> TransactionItemIds { get; set; }
            public CsvBuilder CsvBuilder { get; set; }
        }


        /// <summary>
        /// Export settings, stored as JSON under "&lt;CompanyCode&gt;-transactionposting-config",
        /// or under "transactionposting-config" when CompanyCode is blank.
        /// </summary>
        public class Config
        {
            public Config()
            {
                this.SelectedColumns = new List<Column>();
            }

            public string CompanyCode { get; set; }

            public string NetworkPath { get; set; }

            public string FileName { get; set; }

            public string DateTimeFormat { get; set; }

            /// <summary>
            /// Raw SQL appended after the built-in WHERE conditions. It is added only if the
            /// screening helper accepts it, and it must start with its own "AND".
            /// </summary>
            public string SQLWhere { get; set; }

            /// <summary>
            /// Columns to export, in order. Each Name is both the CSV header and the key used to
            /// find a date Format.
            /// </summary>
            public List<Column> SelectedColumns { get; set; }

        }

        /// <summary>
        /// Builds the settings page model. CompanyCode is set after loading, so the page shows the
        /// requested company even when no company setting exists yet.
        /// </summary>
        public static TransactionPostingVM GetTransactionPostingViewModel(string companyCode, HttpContext context, ZalroniaDataContext dc)
        {
            TransactionPostingVM vm = new TransactionPostingVM();

            vm.Config = GetConfiguration(companyCode, dc);
            vm.Data = GetData(context);
            vm.SQLDisplay = GenerateSQL(vm.Config, null, null);
            vm.LastRunMessage = GetLastRunMessage(companyCode, dc);
            vm.Config.CompanyCode = companyCode;
            return vm;
        }

        /// <summary>
        /// Returns an empty Config, with a non-null column list, when no setting is stored or the
        /// JSON fails to parse. A parse failure is only logged. The CompanyCode comes from the
        /// stored JSON, and PostTransactions relies on that.
        /// </summary>
        private static Config GetConfiguration(string companyCode, ZalroniaDataContext dc)
        {
            Config ret = new Config();

            string savedConfig = "";
            if (!string.IsNullOrWhiteSpace(companyCode))
                savedConfig = SettingsHelper.LoadSetting(companyCode + "-transactionposting-config", dc);
            else
                savedConfig = SettingsHelper.LoadSetting("transactionposting-config", dc);

            if (!string.IsNullOrWhiteSpace(savedConfig))
            {
                try
                {
                    ret = JsonConvert.DeserializeObject<Config>(savedConfig);
                }
                catch (Exception e)
                {
                    LogHelper.LogErrorTo4Net("TransactionPostingHelper.GetConfiguration() - error on deserialize config setting: " + e.Message + "\r\n" + e.StackTrace);
                }
            }
            if (ret.SelectedColumns == null)
                ret.SelectedColumns = new List<Column>();

            return ret;
        }

        /// <summary>
        /// Reads the field catalogue from XML, preferring the Custom copy when it exists. With no
        /// HttpContext, an empty DBData is returned.
        /// </summary>
        private static DBData GetData(HttpContext context)
        {
            DBData ret = new DBData();

            if (context != null)
            {
                string filePath = context.Server.MapPath("/Data/TransactionPosting/Custom/trans.xml");
                if (!File.Exists(filePath))
                    filePath = context.Server.MapPath("/Data/TransactionPosting/trans.xml");
                string xmlData = File.ReadAllText(filePath, System.Text.Encoding.UTF8);


                ret = (DBData)SerializationHelper.DeSerializeXML<DBData>(xmlData);
            }

            return ret;
        }

        /// <summary>
        /// Load, change and save, so that saving columns keeps the other settings already stored.
        /// </summary>
        public static void SaveColumns(string companyCode, List<Column> selectedColumns, ZalroniaDataContext dc)
        {
            Config currentConfig = GetConfiguration(companyCode, dc);
            currentConfig.SelectedColumns = selectedColumns;
            SaveConfiguration(currentConfig, dc);
        }

        /// <summary>
        /// Copies every field except SelectedColumns onto the stored config, so column choices
        /// saved separately are kept.
        /// </summary>
        public static void UpdateConfiguration(Config newConfig, ZalroniaDataContext dc)
        {

            Config currentConfig = GetConfiguration(newConfig.CompanyCode, dc);

            currentConfig.CompanyCode = newConfig.CompanyCode;
            currentConfig.FileName = newConfig.FileName;
            currentConfig.NetworkPath = newConfig.NetworkPath;
            currentConfig.SQLWhere = newConfig.SQLWhere;
            currentConfig.DateTimeFormat = newConfig.DateTimeFormat;

            SaveConfiguration(currentConfig, dc);

        }

        /// <summary>
        /// A null CompanyCode is stored as "", so the JSON always holds a string. PostTransactions
        /// compares that stored code to decide whether a company has its own config.
        /// </summary>
        private static void SaveConfiguration(Config config, ZalroniaDataContext dc)
        {
            config.CompanyCode = config.CompanyCode ?? "";
            string json = JsonConvert.SerializeObject(config);
            if (!string.IsNullOrWhiteSpace(config.CompanyCode))
                SettingsHelper.SaveSetting(config.CompanyCode + "-transactionposting-config", json, dc);
            else
                SettingsHelper.SaveSetting("transactionposting-config", json, dc);
        }

        /// <summary>
        /// Uses the same query as a real run but limited to TOP 50. It sets no ExternalPostedDate
        /// and writes no file.
        /// </summary>
        public static TestCSVReturn GetTestCSVExport(string companyCode, ZalroniaDataContext dc)
        {

            TestCSVReturn ret = new TestCSVReturn();

            Config config = GetConfiguration(companyCode, dc);

            ret.FileName = GetFileName(config.FileName, config.DateTimeFormat) + ".csv";

            string sql = GenerateSQL(config, 50, null);

            ret.CsvBuilder = GetTransactionsForPost(config, sql, dc).CsvBuilder;

            return ret;

        }


        private static string GetFileName(string fileName, string dateFormat)
        {

            fileName = fileName.Replace("@datetime", DateTime.Now.ToString(dateFormat));
            fileName = fileName.Replace("@date", DateTime.Today.ToShortDateString());

            fileName = fileName.Replace(">", "");
            fileName = fileName.Replace("<", "");
            fileName = fileName.Replace(":", "");
            fileName = fileName.Replace("\"", "");
            fileName = fileName.Replace("\\", "");
            fileName = fileName.Replace("/", "");
            fileName = fileName.Replace("|", "");
            fileName = fileName.Replace("?", "");
            fileName = fileName.Replace("*", "");


            return fileName;

        }

        /// <summary>
        /// The query must return the item Id as its first column, as GenerateSQL always does. That
        /// column is dropped from the header and from every row, and its value is collected into
        /// TransactionItemIds.
        /// </summary>
        private static GetCSVReturn GetTransactionsForPost(Config config, string sql, ZalroniaDataContext dc)
        {
            GetCSVReturn ret = new GetCSVReturn();

            using (SqlConnection conn = new SqlConnection(dc.Connection.ConnectionString))
            {
                conn.Open();
                using (SqlCommand cmd = new SqlCommand(sql, conn))
                {
                    SqlDataReader dr = cmd.ExecuteReader();

                    DataTable schemaTable = dr.GetSchemaTable();

                    List<object> s = new List<object>();

                    for (int i = 0; i < dr.FieldCount; i++)
                    {
                        s.Add(dr.GetName(i));
                    }
                    s.RemoveAt(0);

                    // The header row uses the column aliases, that is the configured Column.Name
                    // values.
                    ret.CsvBuilder.AppendRecord(s.ToArray());

                    while (dr.Read())
                    {
                        List<object> data = new List<object>();
                        for (int i = 0; i < dr.FieldCount; i++)
                        {
                            switch (dr.GetDataTypeName(i).ToLower())
                            {
                                // Date columns use the Format of the selected column whose Name
                                // equals the column alias, with "dd/MM/yyyy HH:mm" as the default.
                                // An empty value becomes an empty cell instead of a conversion
                                // error.
                                case "datetime":
                                case "date":
                                case "time":
                                    string dateFormat = "dd/MM/yyyy HH:mm";

                                    Column column = config.SelectedColumns.FirstOrDefault(a => a.Name == dr.GetName(i));
                                    if (column != null && !string.IsNullOrWhiteSpace(column.Format))
                                        dateFormat = column.Format;

                                    if (dr[i].ToString().Trim().Length > 0)
                                        data.Add(Convert.ToDateTime(dr[i].ToString()).ToString(dateFormat));
                                    else
                                        data.Add("");

                                    break;

                                // A varchar of the form AA-BB-CCCC (dashes at positions 2 and 5,
                                // length at least 10) is rebuilt as BB/AA/CCCC. If that string
                                // parses, the cell is written as dd/MM/yyyy; otherwise the raw
                                // value is kept.
                                case "varchar":
                                    if (dr[i].ToString().Trim().Length >= 10 && dr[i].ToString()[2].ToString() == "-" && dr[i].ToString()[5].ToString() == "-")
                                    {
                                        string dt = dr[i].ToString().Substring(3,2).ToString() + "/" + dr[i].ToString().Substring(0,2).ToString() + "/" + dr[i].ToString().Substring(6,4).ToString();
                                        DateTime dtTest;
                                        if (DateTime.TryParse(dt, out dtTest))
                                            data.Add(dtTest.ToString("dd/MM/yyyy"));
                                        else
                                            data.Add(dr[i]);
                                    }
                                    else
                                        data.Add(dr[i]);
                                    break;

                                default:
                                    data.Add(dr[i]);
                                    break;
                            }
                        }

                        // Only Ids that convert to an int are recorded for marking, but the row is
                        // written to the CSV either way.
                        int? transactionItemId = Convert.ToString(data[0]).ToNullInt32();
                        if (transactionItemId.HasValue)
                        {
                            ret.TransactionItemIds.Add(transactionItemId.Value);
                        }
                        data.RemoveAt(0);
                        ret.CsvBuilder.AppendRecord(data.ToArray());
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// topX adds TOP n for previews. companyCodesOverride is used only when config.CompanyCode
        /// is blank; it exports items with no company code or with one of the listed codes.
        /// </summary>
        private static string GenerateSQL(Config config, int? topX, List<string> companyCodesOverride)
        {


            string sql = "Set transaction isolation level read uncommitted;Set nocount on; SELECT ";

            if (topX.HasValue)
            {
                sql += string.Format(" TOP {0}", topX);

            }

            // ti.Id must stay the first selected column, because GetTransactionsForPost strips it
            // off as the item key.
            sql += " ti.Id,";

            // Process all the fields
            for (int i = 0; i < config.SelectedColumns.Count; i++)
            {

                Column column = config.SelectedColumns[i];
                // Table and column names are bracket-quoted, and the alias is a single-quoted
                // string with quotes doubled. A Column with TableCode "ti" and DBName "Amount"
                // gives " [ti].[Amount] as 'Name'".
                sql += " " + QuoteIdentifier(column.TableCode) + "." + QuoteIdentifier(column.DBName) + " as '" + (column.Name ?? "").Replace("'", "''") + "'";

                // The last column ends with a space because "FROM" is appended with no leading
                // space.
                if (i < config.SelectedColumns.Count - 1)
                    sql += ",";
                else
                    sql += " ";

            }

            // Add join
            sql += "FROM dbo.TransactionItem ti ";
            // The table aliases ti, t and i are the values that Column.TableCode can refer to.
            sql += "INNER JOIN dbo.[Transaction] t ON ti.TransactionId = t.Id ";
            sql += "LEFT JOIN dbo.Invoice i ON ti.InvoiceId = i.Id ";

            // Add main where
            string whereSQL = " WHERE ti.Deleted = 0 ";
            // Together these conditions select live items on live transactions that have an
            // invoice, no query type, TBC = 0, and no ExternalPostedDate. The last condition is
            // what keeps an item from being exported twice once Post has stamped it.
            whereSQL += "AND t.Deleted = 0 ";
            whereSQL += "AND ti.InvoiceId IS NOT NULL ";
            whereSQL += "AND ti.InQueryTypeId IS NULL ";
            whereSQL += "AND ti.TBC = 0 ";

            whereSQL += "AND ti.ExternalPostedDate IS NULL ";

            if (!string.IsNullOrWhiteSpace(config.CompanyCode))
                whereSQL += "AND ti.CompanyCode = '" + config.CompanyCode.Replace("'", "''") + "' ";
            else if (companyCodesOverride != null && companyCodesOverride.Count > 0)
                whereSQL += "AND (ti.CompanyCode IS NULL OR ti.CompanyCode IN ('" + string.Join("','", companyCodesOverride.Select(code => (code ?? "").Replace("'", "''"))) + "')) ";

            sql += whereSQL;

            // add validation for user populated where clause

            if (!string.IsNullOrWhiteSpace(config.SQLWhere) && SqlInjectionScreeningHelper.CheckValidInput(config.SQLWhere))
                sql += config.SQLWhere;


            // Oldest events come first, so the CSV rows follow the order of the transaction
            // events.
            sql += " ORDER BY t.EventTimestamp ASC";

            return sql;
        }

        private static string QuoteIdentifier(string name)
        {
            return "[" + (name ?? "").Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Success starts true. Each Post call can set it to false and replace Message, so when
        /// several companies fail, only the last message remains. Any exception stops the remaining
        /// posts and is reported in the response.
        /// </summary>
        public static GenericResponse PostTransactions(ZalroniaDataContext dc)
        {

            GenericResponse ret = new GenericResponse()
            {
                Success = true
            };

            try
            {

                // The default config is used for single-company runs, and in multi-company mode
                // for companies that have no config of their own.
                Config config = GetConfiguration("", dc);

                bool multicompany = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("multicompanyenabled", dc), false);

                if (multicompany)
                {

                    List<string> unConfiguredCompanyCodes = new List<string>();

                    List<Company> companies = dc.Companies.Where(a => a.Deleted == false).OrderBy(a => a.CompanyCode).ToList();
                    
                    foreach(Company company in companies)
                    {

                        Config companyConfig = GetConfiguration(company.CompanyCode, dc);
                        // A company counts as configured only when its stored JSON carries its own
                        // code. GetConfiguration returns a null CompanyCode when nothing is
                        // stored, so those companies are gathered for one run under the default
                        // config.
                        if (companyConfig.CompanyCode != company.CompanyCode)
                        {
                            unConfiguredCompanyCodes.Add(company.CompanyCode);
                        }
                        else
                        {
                            Post(companyConfig, null, ret, dc);
                        }

                    }

                    if (unConfiguredCompanyCodes.Any())
                    {
                        Post(config, unConfiguredCompanyCodes, ret, dc);
                    }
                }
                else
                {
                    Post(config, null, ret, dc);
                }

            }
            catch (Exception err)
            {
                ret.Success = false;
                ret.Message = "TransactionPostingHelper.PostTransactions() error occured: " + err.Message;
                LogHelper.LogErrorTo4Net("TransactionPostingHelper.PostTransactions() error occured: " + err.Message + "\r\n" + err.StackTrace);
            }

            return ret;

        }

        /// <summary>
        /// Checks the target folder, builds the CSV and, only when at least one Id was read,
        /// appends it to the file. The items are then stamped. The file is written first, so if
        /// stamping fails, those rows stay unstamped and are exported again on the next run.
        /// </summary>
        private static void Post(Config config, List<string> companyCodesOverride, GenericResponse result, ZalroniaDataContext dc)
        {

            string networkPath = config.NetworkPath;
            if (string.IsNullOrWhiteSpace(networkPath))
            {
                result.Success = false;
                result.Message = "TransactionPostingHelper.PostTransactions() error occured: No network path set";
                return;
            }

            if (!Directory.Exists(networkPath))
            {
                result.Success = false;
                result.Message = "TransactionPostingHelper.PostTransactions() error occured: Path " + networkPath + " not found";
                return;
            }

            // Adds a trailing backslash so the folder and file name can be joined directly.
            if (networkPath.Last() != '\\')
                networkPath += '\\';

            string fileName = GetFileName(config.FileName, config.DateTimeFormat) + ".csv";

            string sql = GenerateSQL(config, null, companyCodesOverride);

            GetCSVReturn csvReturn = GetTransactionsForPost(config, sql, dc);



            if (csvReturn.TransactionItemIds != null && csvReturn.TransactionItemIds.Count > 0)
            {
                // AppendText adds to an existing file of the same name, for example when a
                // date-only template gives the same name twice in one day.
                using (StreamWriter sw = File.AppendText(networkPath + fileName))
                {
                    sw.Write(csvReturn.CsvBuilder);
                }

                // Split list into chunks of 250, update external posted date

                int totalCount = csvReturn.TransactionItemIds.Count();

                int batchSize = 250;

                // Items are stamped and saved in batches of 250, each batch committed with its own
                // SubmitChanges. Each item is looked up by Id, and Ids that no longer exist are
                // skipped.
                for (int i = 0; i <= totalCount; i += batchSize)
                {
                    List<int> chunk = csvReturn.TransactionItemIds.Skip(i).Take(batchSize).ToList();

                    foreach (int id in chunk)
                    {
                        TransactionItem ti = dc.TransactionItems.FirstOrDefault(a => a.Id == id);
                        if (ti != null)
                        {
                            ti.ExternalPostedDate = DateTime.Now;
                        }

                    }

                    dc.SubmitChanges();
                }

                // The company code is logged as the lookup key, and this text is what
                // GetLastRunMessage later shows.
                LogHelper.Log(LogAction.Action, string.Format("Last Run {0}, {1} items posted", DateTime.Now, csvReturn.TransactionItemIds.Count), null, null, config.CompanyCode, LogType.ExternalExportPosting, dc);

            }

        }

        /// <summary>
        /// Returns the Reason of the newest ExternalExportPosting log entry, or null when there is
        /// none. It filters by company only when a code is given.
        /// </summary>
        private static string GetLastRunMessage(string companyCode, ZalroniaDataContext dc)
        {
            IQueryable<LoggedData> loggedData = dc.LoggedDatas.Where(a => a.Deleted == false && a.LoggedType == (int)LogType.ExternalExportPosting);

            if (!string.IsNullOrWhiteSpace(companyCode))
            {
                loggedData = loggedData.Where(a => a.LookupId == companyCode);
            }

            return loggedData.OrderByDescending(a => a.ActionDate).Select(a => a.Reason).FirstOrDefault();
        }



        /// <summary>
        /// Clears ExternalPostedDate and ExternalPostedMessage on posted items, so the next
        /// PostTransactions run picks them up again. It can be filtered by the parent transaction's
        /// ticket number and by a minimum posted date; with neither filter, every posted item is
        /// reset. Each item is saved and logged on its own, with its previous date, and the count
        /// of items reset is returned.
        /// </summary>
        public static int ResetPostedStatus(string ticketNo, DateTime? fromDate, string user, ZalroniaDataContext dc)
        {

            IQueryable<TransactionItem> queryableResults = dc.TransactionItems.Where(a => a.Deleted == false && a.ExternalPostedDate != null);

            if (!string.IsNullOrWhiteSpace(ticketNo))
            {
                queryableResults = queryableResults.Where(a => a.Transaction.TicketNo == ticketNo);

            }

            if (fromDate.HasValue)
            {
                queryableResults = queryableResults.Where(a => a.ExternalPostedDate >= fromDate);
            }

            List<TransactionItem> transItems = queryableResults.ToList();

            foreach (TransactionItem ti in transItems)
            {
                DateTime? oldDate = ti.ExternalPostedDate;

                ti.ExternalPostedDate = null;
                ti.ExternalPostedMessage = null;

                ti.LastModified = DateTime.Now;
                ti.LastModifiedBy = user;
                dc.SubmitChanges();

                LogHelper.Log(LogAction.Edit, string.Format("External posted date reset, was {0}", oldDate), null, null, ti.Id.ToString(), LogType.TransactionItem, dc);
            }

            return transItems.Count;
        }
    }
}
