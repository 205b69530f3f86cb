/*
 * Imports weighbridge tickets and turns each one into a local weighbridge job or a row in an
 * emailed CSV. Tickets come either as rows read over ODBC from the source table move, or as
 * pipe-delimited lines from files in a folder. ProcessDataIn picks the source. Both readers fill
 * an InfoTechFields record, call SetIdentifiersAndPerformChecks to resolve local ids and settle
 * the ticket type, then dispatch to ProcessInternalSkipJob, ProcessExternalJob or
 * ProcessTradeItem. Per-ticket failures are kept in ExternalImportExceptions through
 * UpdatedProcessedExportStatus, which on completion also stamps string30 = '1' on the source row
 * so the ODBC query skips it on later runs.
 */
using System;
using System.Linq;
using System.Text;
using System.Configuration;
using System.Data;
using System.Data.Odbc;
using System.IO;
using Zalronia.DataBase;
using Zalronia.Core;
using ZalroniaStoreDatabase;
using FenbeNia.Messaging;
using System.Net.Mail;
using Zalronia.Core.Modules.Weighbridge;

namespace FenbeNia.Modules.Weighbridge
{
    /// <summary>
    /// All members are static and no per-run object exists, so the only state carried from one call
    /// to the next is the static User field.
    /// </summary>
    public class WeighbridgeInfoTechHelper
    {
        /// <summary>
        /// Replaced by ProcessDataIn at the start of each run. ProcessTradeItem,
        /// ProcessInternalSkipJob, ProcessExternalJob, StampImportedInfoTechRecord and the email
        /// step read this field rather than a user parameter, so ProcessDataIn must run before any
        /// of them.
        /// </summary>
        private static string User = "InfoTechImport";

        private static string GetJobsFromDate = null;
        private static string GetJobsToDate = null;
        /// <summary>
        /// Ticket categories derived by InfoTechFields.ImportType. Internal skip tickets carry a
        /// skip job reference in their comments, external ones carry the reference 000, and trade
        /// ones carry the trade product code. Undefined covers any other ticket, and
        /// SetIdentifiersAndPerformChecks always gives such a ticket an error message.
        /// </summary>
        public enum ImportType
        {
            InternalSkip = 0,
            External = 1,
            Trade = 2,
            Undefined = 3
        }

        /// <summary>
        /// Entry point for one import run. A non-empty connection string takes priority, and the
        /// folder is then ignored. With no connection string, every file in the folder is imported
        /// in turn. With neither, nothing happens.
        /// </summary>
        public static void ProcessDataIn(string infoTechConnStr, string folderPath, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext dcMessage)
        {
            User = user;

            // OverwriteCurrentValues reloads the Settings rows from the database, so setting
            // changes made since the context was created reach the lookups below.
            dc.Refresh(System.Data.Linq.RefreshMode.OverwriteCurrentValues, dc.Settings);

            if (true)
            {
                if (!string.IsNullOrEmpty(infoTechConnStr))
                    GetWeighbridgeJobsFromODBC(infoTechConnStr, user, dc, dcImage, dcMessage);
                else if (!string.IsNullOrEmpty(folderPath))
                {
                    if (System.IO.Directory.Exists(folderPath))
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(folderPath);
                        // Files are taken oldest first by creation time, so earlier exports are
                        // applied before later ones. GetFiles without options lists only the top
                        // folder, so the processing and processed subfolders created later are
                        // never read back in.
                        FileInfo[] filesArray = dirInfo.GetFiles().OrderBy(p => p.CreationTime).ToArray();

                        foreach (FileInfo fileInfo in filesArray)
                        {
                            GetWeighbridgeJobsFromFile(fileInfo.FullName, user, dc, dcImage, dcMessage);
                        }
                    }
                    else
                        LogHelper.LogEventTo4Net("Invalid Path: " + folderPath);
                }
            }
        }

        /// <summary>
        /// Imports one export file. The file is moved under a timestamped name into a processing
        /// subfolder, read line by line, and then moved to a processed subfolder under the same
        /// name. An error that escapes the per-line handler is only logged, and the file is left in
        /// processing. External tickets from all lines are gathered into one CSV, which is emailed
        /// once after the last line.
        /// </summary>
        private static void GetWeighbridgeJobsFromFile(string fullPath, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext dcMessage)
        {
            CsvBuilder csvExtTickets = null;

            // Splits on the last backslash and the last dot. For a path ending \in\jobs.txt, path
            // is the folder with its trailing backslash, name is jobs and ext is txt. A file name
            // with no dot makes LastIndexOf return -1 and Substring throw, before the try block.
            var path = fullPath.Substring(0, fullPath.LastIndexOf("\\") + 1);
            var fileName = fullPath.Substring(fullPath.LastIndexOf("\\") + 1);
            var name = fileName.Substring(0, fileName.LastIndexOf("."));
            var ext = fileName.Substring(fileName.LastIndexOf(".") + 1);

            // Read once per file. It is used both for the external-ticket check in
            // SetIdentifiersAndPerformChecks and as the recipient of the CSV.
            var toEmail = SettingsHelper.LoadSetting("wwinfotechextticketsdumpemail", dc);

            try
            {
                // Process file
                if (File.Exists(fullPath))
                {
                    // The timestamp keeps repeated exports that share a name from colliding in the
                    // processing and processed folders. For example, jobs.txt becomes jobs_
                    // followed by day, month name, year, an underscore and the 12-hour time, then
                    // .txt.
                    var name2 = string.Format("{0}_{1}.{2}", name, DateTime.Now.ToString("ddMMMyyyy_hhmmss"), ext);

                    if (!Directory.Exists(string.Format("{0}\\processing", path)))
                    {
                        Directory.CreateDirectory(string.Format("{0}\\processing", path));
                    }

                    if (!Directory.Exists(string.Format("{0}\\processed", path)))
                    {
                        Directory.CreateDirectory(string.Format("{0}\\processed", path));
                    }

                    var newFileName = string.Format("{0}\\processing\\{1}", path, name2);
                    var backupFileName = string.Format("{0}\\processed\\{1}", path, name2);

                    // Moving the file before reading takes it out of the scanned folder, so a
                    // later run does not import it again even if this run stops part way.
                    File.Move(fullPath, newFileName);

                    using (System.IO.StreamReader textfile = File.OpenText(newFileName))
                    {
                        string asciiLine = string.Empty;

                        while ((asciiLine = textfile.ReadLine()) != null)
                        {
                            // A fresh record is made per line. If parsing fails on the first
                            // field, InfoTechTicketNo stays 0, and the error below is filed under
                            // ticket 0.
                            InfoTechFields fields = new InfoTechFields();
                            bool success = false;

                            try
                            {
                                // Expects at least 17 fields in fixed positions. A shorter line
                                // throws IndexOutOfRangeException, and a field that does not
                                // convert throws FormatException. Both are caught per line, so the
                                // following lines still import.
                                string[] lineFields = asciiLine.Split('|');

                                fields.InfoTechTicketNo = Convert.ToInt32(lineFields[0]);
                                fields.Date = Convert.ToDateTime(lineFields[1]);
                                fields.VehicleReg = Convert.ToString(lineFields[2]);
                                if (!string.IsNullOrEmpty(fields.VehicleReg))
                                    fields.VehicleReg = fields.VehicleReg.Trim();
                                fields.ProductCode = Convert.ToString(lineFields[3]);
                                if (!string.IsNullOrEmpty(fields.ProductCode))
                                    fields.ProductCode = fields.ProductCode.Trim();
                                fields.MaterialOrWasteCode = Convert.ToString(lineFields[4]);
                                if (!string.IsNullOrEmpty(fields.MaterialOrWasteCode))
                                    fields.MaterialOrWasteCode = fields.MaterialOrWasteCode.Trim();

                                fields.Comments = Convert.ToString(lineFields[5]);
                                if (!string.IsNullOrEmpty(fields.Comments))
                                    fields.Comments = fields.Comments.Trim();
                                fields.Status = Convert.ToInt32(lineFields[6]);
                                fields.Weight1 = Convert.ToInt32(lineFields[7]);
                                fields.Weight1TallyNo = Convert.ToInt32(lineFields[8]);
                                fields.Weight1Date = Convert.ToDateTime(lineFields[9]);
                                // Times are kept as text. They are only copied into the external
                                // CSV and the skip job comment.
                                fields.Weight1Time = Convert.ToString(lineFields[10]);
                                fields.Weight2 = Convert.ToInt32(lineFields[11]);
                                fields.Weight2TallyNo = Convert.ToInt32(lineFields[12]);
                                fields.Weight2Date = Convert.ToDateTime(lineFields[13]);
                                fields.Weight2Time = Convert.ToString(lineFields[14]);
                                fields.NettWeight = Convert.ToInt32(lineFields[15]);
                                fields.Signature = Convert.ToString(lineFields[16]);
                                if (!string.IsNullOrEmpty(fields.Signature))
                                    fields.Signature = fields.Signature.Trim();

                                // Status 9 marks a ticket deleted in the export. Such lines are
                                // skipped without touching the exception table. The ODBC query
                                // never returns them, because it selects only states 2 and 5.
                                if (fields.Status == 9)
                                {
                                    Console.WriteLine(String.Format("Ticket {0} is flagged as deleted", fields.InfoTechTicketNo));
                                    continue;
                                }

                                // Resolves vehicle, product, material and skip job ids and fills
                                // InvalidFieldsMessage. The trade product code it loads decides
                                // the Trade case, so ImportType is only reliable after this call.
                                fields.SetIdentifiersAndPerformChecks(SettingsHelper.LoadSetting("wwinfotechtradeproduct", dc), SettingsHelper.LoadSetting("wwinfotechexttcketref", dc), toEmail, dc);

                                // External tickets go on despite any message, because they are
                                // only copied into the CSV. Any other type with a message is filed
                                // as Errored and skipped. An Undefined ticket always carries a
                                // message, so it never reaches the switch below.
                                if (!string.IsNullOrEmpty(fields.InvalidFieldsMessage) && fields.ImportType != ImportType.External)
                                {
                                    Console.WriteLine(fields.InvalidFieldsMessage);

                                    UpdatedProcessedExportStatus(fields.InfoTechTicketNo, ImportStatus.Errored, fields.InvalidFieldsMessage, user, null, dc);
                                    continue;
                                }

                                // A ticket whose first stored status is Processing is skipped,
                                // leaving success false, and nothing is marked. Tickets that are
                                // Errored or have no row are processed again, so a ticket
                                // corrected at the source imports on a later run.
                                if (GetImportStatus(fields.InfoTechTicketNo, dc) != ImportStatus.Processing)
                                {
                                    Console.WriteLine(string.Format("Processing infotech ticket {0} ", fields.InfoTechTicketNo));

                                    // With the Processing status, UpdatedProcessedExportStatus
                                    // only runs its lookup and writes nothing.
                                    UpdatedProcessedExportStatus(fields.InfoTechTicketNo, ImportStatus.Processing, null, user, null, dc);

                                    // There is no Undefined case, because those tickets were
                                    // already turned away by the message check.
                                    switch (fields.ImportType)
                                    {
                                        case ImportType.InternalSkip:
                                            success = ProcessInternalSkipJob(fields, SettingsHelper.LoadSetting("wwinfotechimagepath", dc), null, user, dc, dcImage, dcMessage);
                                            break;
                                        case ImportType.External:
                                            success = ProcessExternalJob(fields, ref csvExtTickets, null, dc);
                                            break;
                                        case ImportType.Trade:
                                            success = ProcessTradeItem(fields, SettingsHelper.LoadSetting("wwinfotechimagepath", dc), null, dc, dcImage, dcMessage);
                                            break;
                                    }
                                }

                                // In the file path, every successful ticket, external ones
                                // included, is marked Complete at once, before the CSV is emailed.
                                // With no connection string, marking Complete only clears the
                                // ticket's exception rows.
                                if (success)
                                {
                                    UpdatedProcessedExportStatus(fields.InfoTechTicketNo, ImportStatus.Complete, null, user, null, dc);
                                }
                            }
                            catch (Exception exp)
                            {
                                // Any exception from parsing or processing is stored against the
                                // ticket together with the stack trace. A new row is added unless
                                // a row with the same ticket and exactly the same message already
                                // exists.
                                UpdatedProcessedExportStatus(fields.InfoTechTicketNo, ImportStatus.Errored, string.Format("Problem occurred while importing InfoTech record {0}: {1}\n{2}", fields.InfoTechTicketNo, exp.Message, exp.StackTrace), user, null, dc);
                                continue;
                            }
                        }

                        // Called once per file, after all lines. A null builder means no external
                        // ticket was seen, and nothing is sent. The returned flag is not checked
                        // in this path, unlike the ODBC path.
                        EmailExternalJobsFile(csvExtTickets, toEmail, User, dc);
                    }

                    // Reached only when the reading block finished without an exception escaping
                    // the per-line handler.
                    File.Move(newFileName, backupFileName);
                }
            }
            catch (Exception exp)
            {
                // Errors caught here come from folder creation, the moves, opening the file or the
                // email step. They are logged, but no ticket status changes.
                Console.WriteLine(string.Format("Problem running InfoTech data import (main file read block): {0}\n{1}", exp.Message, exp.StackTrace));
                LogHelper.LogEventTo4Net(string.Format("Problem running InfoTech data import (main file read block): {0}\n{1}", exp.Message, exp.StackTrace));
            }
        }

        /// <summary>
        /// Reads every unimported ticket from the source database in one pass and handles each row
        /// the way the file reader handles a line. Each Complete here stamps the source row.
        /// External tickets are marked Complete only after the CSV email is sent, so with no
        /// address set, or a failed send, they are read again on the next run and appear in the
        /// next CSV.
        /// </summary>
        private static void GetWeighbridgeJobsFromODBC(string infoTechConnStr, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext dcMessage)
        {
            Console.WriteLine("Weighbridge Jobs Import - Start");

            var strSQL = "";
            // Selects weighed-in (2) and weighed-out (5) tickets that are not yet stamped with
            // string30 = '1', ordered by first weighing date. date2 appears twice in the list and
            // is read for both Date and Weight2Date.
            strSQL = "Select   ticket2     ,   ";
            strSQL += "        date2       ,   ";
            strSQL += "        code        ,   ";
            strSQL += "        string6     ,   ";
            strSQL += "        string13    ,   ";
            strSQL += "        string7     ,   ";
            strSQL += "        state       ,   ";
            strSQL += "        weight1     ,   ";
            strSQL += "        serial1     ,   ";
            strSQL += "        date1       ,   ";
            strSQL += "        time1       ,   ";
            strSQL += "        weight2     ,   ";
            strSQL += "        serial2     ,   ";
            strSQL += "        date2       ,   ";
            strSQL += "        time2       ,   ";
            strSQL += "        nett        ,   ";
            strSQL += "        string29    ,   ";
            strSQL += "        string30        ";
            strSQL += "From    move            ";
            strSQL += "Where   state in (2, 5) ";
            strSQL += "And     string30 != '1' ";
            strSQL += "Order By Date1";

            try
            {
                // This connection stays open while rows are read. Stamping a completed ticket
                // opens a second connection from the same string inside the loop.
                using (OdbcConnection connection = new OdbcConnection(infoTechConnStr))
                {
                    connection.Open();
                    Console.WriteLine("Connection open");

                    using (OdbcCommand command = new OdbcCommand(strSQL, connection))
                    {
                        Console.WriteLine("Command ready");
                        using (OdbcDataReader reader = command.ExecuteReader())
                        {
                            Console.WriteLine("Command ready");
                            // ProcessExternalJob creates the builder on the first external ticket,
                            // so it stays null when the run has none.
                            CsvBuilder csvExternalTickets = null;
                            // Ticket numbers of external rows already added to the CSV. They are
                            // marked Complete together once the email has gone.
                            var externalTicketNos = new System.Collections.Generic.List<long>();

                            var toEmail = SettingsHelper.LoadSetting("wwinfotechextticketsdumpemail", dc);

                            while (reader.Read())
                            {
                                InfoTechFields fields = new InfoTechFields();
                                bool success = false;

                                try
                                {
                                    // A database null in a numeric or date column makes Convert
                                    // throw InvalidCastException, and the row is then filed as
                                    // Errored by the handler below.
                                    fields.InfoTechTicketNo = System.Convert.ToInt32(reader["ticket2"]);
                                    fields.Date = Convert.ToDateTime(reader["date2"]);
                                    fields.VehicleReg = Convert.ToString(reader["code"]);
                                    if (!string.IsNullOrEmpty(fields.VehicleReg))
                                        fields.VehicleReg = fields.VehicleReg.Trim();
                                    fields.ProductCode = Convert.ToString(reader["string6"]);
                                    if (!string.IsNullOrEmpty(fields.ProductCode))
                                        fields.ProductCode = fields.ProductCode.Trim();
                                    fields.MaterialOrWasteCode = Convert.ToString(reader["string13"]);
                                    if (!string.IsNullOrEmpty(fields.MaterialOrWasteCode))
                                        fields.MaterialOrWasteCode = fields.MaterialOrWasteCode.Trim();

                                    fields.Comments = Convert.ToString(reader["string7"]);
                                    if (!string.IsNullOrEmpty(fields.Comments))
                                        fields.Comments = fields.Comments.Trim();
                                    fields.Status = Convert.ToInt32(reader["state"]);
                                    fields.Weight1 = Convert.ToInt32(reader["weight1"]);
                                    fields.Weight1TallyNo = Convert.ToInt32(reader["serial1"]);
                                    fields.Weight1Date = Convert.ToDateTime(reader["date1"]);
                                    fields.Weight1Time = Convert.ToString(reader["time1"]);
                                    fields.Weight2 = Convert.ToInt32(reader["weight2"]);
                                    fields.Weight2TallyNo = Convert.ToInt32(reader["serial2"]);
                                    fields.Weight2Date = Convert.ToDateTime(reader["date2"]);
                                    fields.Weight2Time = Convert.ToString(reader["time2"]);
                                    fields.NettWeight = Convert.ToInt32(reader["nett"]);
                                    fields.Signature = Convert.ToString(reader["string29"]);
                                    if (!string.IsNullOrEmpty(fields.Signature))
                                        fields.Signature = fields.Signature.Trim();
                                    // string30 is the column the query filters on and the one
                                    // StampImportedInfoTechRecord sets to 1.
                                    fields.ReadDate = Convert.ToString(reader["string30"]);
                                    if (!string.IsNullOrEmpty(fields.ReadDate))
                                        fields.ReadDate = fields.ReadDate.Trim();

                                    fields.SetIdentifiersAndPerformChecks(SettingsHelper.LoadSetting("wwinfotechtradeproduct", dc), SettingsHelper.LoadSetting("wwinfotechexttcketref", dc), toEmail, dc);

                                    if (!string.IsNullOrEmpty(fields.InvalidFieldsMessage) && fields.ImportType != ImportType.External)
                                    {
                                        Console.WriteLine(fields.InvalidFieldsMessage);

                                        // The connection string only matters for Complete; an
                                        // Errored status never touches the source row.
                                        UpdatedProcessedExportStatus(fields.InfoTechTicketNo, ImportStatus.Errored, fields.InvalidFieldsMessage, user, infoTechConnStr, dc);
                                        continue;
                                    }

                                    if (GetImportStatus(fields.InfoTechTicketNo, dc) != ImportStatus.Processing)
                                    {
                                        Console.WriteLine(string.Format("Processing infotech ticket {0} ", fields.InfoTechTicketNo));

                                        UpdatedProcessedExportStatus(fields.InfoTechTicketNo, ImportStatus.Processing, null, user, infoTechConnStr, dc);

                                        switch (fields.ImportType)
                                        {
                                            case ImportType.InternalSkip:
                                                success = ProcessInternalSkipJob(fields, SettingsHelper.LoadSetting("wwinfotechimagepath", dc), infoTechConnStr, user, dc, dcImage, dcMessage);
                                                break;
                                            case ImportType.External:
                                                success = ProcessExternalJob(fields, ref csvExternalTickets, infoTechConnStr, dc);
                                                break;
                                            case ImportType.Trade:
                                                success = ProcessTradeItem(fields, SettingsHelper.LoadSetting("wwinfotechimagepath", dc), infoTechConnStr, dc, dcImage, dcMessage);
                                                break;
                                        }
                                    }

                                    // External tickets are held back, because marking them
                                    // Complete would stamp the source row, and that must wait
                                    // until the CSV has been mailed.
                                    if (success && fields.ImportType == ImportType.External)
                                    {
                                        externalTicketNos.Add(fields.InfoTechTicketNo);
                                    }
                                    else if (success)
                                    {
                                        UpdatedProcessedExportStatus(fields.InfoTechTicketNo, ImportStatus.Complete, null, user, infoTechConnStr, dc);
                                    }
                                }
                                catch (Exception exp)
                                {
                                    UpdatedProcessedExportStatus(fields.InfoTechTicketNo, ImportStatus.Errored, string.Format("Problem occurred while importing InfoTech record {0}: {1}\n{2}", fields.InfoTechTicketNo, exp.Message, exp.StackTrace), user, infoTechConnStr, dc);
                                    continue;
                                }
                            }

                            // With no address, the email is not attempted, so no external ticket
                            // is stamped. With an address but no external tickets,
                            // EmailExternalJobsFile returns true and the empty list makes the loop
                            // do nothing.
                            if (!string.IsNullOrEmpty(toEmail) && EmailExternalJobsFile(csvExternalTickets, toEmail, User, dc))
                            {
                                foreach (var ticketNo in externalTicketNos)
                                    UpdatedProcessedExportStatus(ticketNo, ImportStatus.Complete, null, user, infoTechConnStr, dc);
                            }
                        }
                    }

                    connection.Close();
                }
            }
            catch (Exception exp)
            {
                // A failure while opening the connection or reading rows ends the whole run.
                // Tickets already stamped stay stamped, and the rest are picked up on the next
                // run.
                Console.WriteLine(string.Format("Problem running InfoTech data import: {0}\n{1}", exp.Message, exp.StackTrace));
                LogHelper.LogEventTo4Net(string.Format("Problem running InfoTech data import: {0}\n{1}", exp.Message, exp.StackTrace));
            }

            LogHelper.LogErrorTo4Net("Weighbridge Jobs Import - End");
            Console.WriteLine("Weighbridge Jobs Import - End");
        }

        /// <summary>
        /// Creates a weighbridge job for a trade ticket from the vehicle's round on the ticket's
        /// calendar day, links the job to that round and its template, adds one weighed item and
        /// completes the ticket. It returns false only when no round or outlet is found or an
        /// exception occurs. If the job or the item is not created, it still returns true.
        /// </summary>
        private static bool ProcessTradeItem(InfoTechFields fields, string imgFilePath, string infoTechConnStr, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext dcMessage)
        {
            try
            {
                // Takes the first undeleted round for the resolved VehicleId whose date falls on
                // the same calendar day as the ticket; the time part is ignored on both sides.
                var round = dc.Rounds.Where(x => x.Deleted == false && x.VehicleId == fields.VehicleId && x.Date.HasValue && x.Date.Value.Date == fields.Date.Date).FirstOrDefault();

                //If there is no round/template defined, then the data remains in the InfoTech DB for checking and appears in the exception report
                //To clear these exceptions, the data will need to be corrected and this program re-run.
                if (round != null)
                {
                    // An empty outlet code is handled like a missing outlet: the ticket is filed
                    // as Errored and the method returns false.
                    var outletCode = round.RoundTemplate.Outlet != null ? round.RoundTemplate.Outlet.Code : "";

                    if (!string.IsNullOrEmpty(outletCode))
                    {
                        if (round.Schedule != null && round.Schedule.Driver != null)
                        {
                            fields.Driver = round.Schedule.Driver.Name;
                        }

                        if (round.RoundTemplate.Vehicle != null && round.RoundTemplate.Vehicle.SupplierId != null)
                        {
                            fields.HaulierCode = round.RoundTemplate.Vehicle.Supplier.Code;
                        }

                        var accNo = "";
                        var accName = "";
                        var addrNo = "";
                        var addrName = "";
                        var zoneCode = "";
                        var areaCode = "";

                        // The bill-to account and address come from the internal account found for
                        // the round's outlet. Without one, they stay empty strings.
                        var internalAccountId = WeighbridgeInternalAccountHelper.GetInternalAccount(round.RoundTemplate.Outlet, dc);
                        if (internalAccountId.HasValue)
                        {
                            var internalAccount = dc.Accounts.Where(a => a.Id == internalAccountId).FirstOrDefault();

                            if (internalAccount != null)
                            {
                                accNo = internalAccount.AccountNo;
                                accName = internalAccount.Name;

                                if (internalAccount.Address != null)
                                {
                                    addrNo = internalAccount.Address.AddressNo;
                                    addrName = internalAccount.Address.Name;
                                    areaCode = internalAccount.Address.AreaCode != null ? internalAccount.Address.AreaCode.Code : "";
                                    zoneCode = internalAccount.Address.Zone != null ? internalAccount.Address.Zone.Code : "";
                                }
                            }
                        }

                        long? accountId = null;
                        long? addressId = null;

                        // Trade jobs start as Transfer with NotStarted status. Completion comes
                        // later, through CompleteTicket.
                        OperationJobType operationType = OperationJobType.Transfer;
                        JobStatusType jobStatus = JobStatusType.NotStarted;

                        var jobRef = "";
                        string comments = "";
                        var contactName = "";

                        string regNo1 = fields.VehicleReg;
                        string regNo2 = fields.VehicleReg;
                        string haulierNo = fields.HaulierCode;
                        string outletNo = outletCode;
                        string billToAccNo = accNo;
                        string billToAddrNo = addrNo;
                        string billToAddrName = addrName;
                        string delAddrNo = "";
                        string delAddrName = "";
                        string delAddrLine1 = "";
                        string delAddrLine2 = "";
                        string delAddrLine3 = "";
                        string delAddrCounty = "";
                        string delAddrZoneCode = zoneCode;
                        string delAddrAreaCode = areaCode;
                        string delAddrPostCode = "";
                        string contactTel = "";
                        string contactMob = "";
                        string contactEmail = "";
                        bool autoSelectPlanned = false;
                        bool autoCreatePrinted = false;
                        var notes = "";
                        var driver = "";
                        var carrierId = "";
                        var carrierNo = "";
                        var ttbcNo = "";
                        var ttbcRefNo = "";
                        // The job date is the round's date. The round lookup guarantees it falls
                        // on the same day as the ticket.
                        var jobDate = round.Date;
                        long? importReference = null;
                        bool override_haulier = false;
                        var haulageRef = "";
                        var onHold = "";
                        var onHoldReason = "";
                        var onHoldRaisedBy = "";
                        var sicCode = (int?)null;

                        string currency = "";

                        // Create the job
                        var jobId = WeighbridgeHelper.CreateUpdateJob(accountId, addressId, operationType, jobStatus, jobRef, jobRef, comments, regNo1, regNo2, haulierNo, outletNo,
                                                                    billToAccNo, billToAddrNo, billToAddrName, delAddrNo, delAddrName, delAddrLine1, delAddrLine2, delAddrLine3, delAddrCounty, delAddrZoneCode, delAddrAreaCode, delAddrPostCode, carrierId, carrierNo, contactName,
                                                                    contactTel, null, null, contactMob, autoSelectPlanned, autoCreatePrinted, contactEmail, ttbcNo, ttbcRefNo, notes, jobDate, importReference, override_haulier, driver, haulageRef, onHold, onHoldReason, onHoldRaisedBy, currency, sicCode, User, fields.Direction, null, dc);

                        // A null id means the job was not created. The item and completion steps
                        // are then skipped, and the method still returns true.
                        if (jobId.HasValue)
                        {
                            var job = dc.WeighbridgeJobs.Where(a => a.Id == jobId).FirstOrDefault();

                            if (job != null)
                            {
                                // NettWeight is an int, so the parse always succeeds. Quantity is
                                // the weight divided by 1000, so 2350 becomes 2.35.
                                Decimal netWeight = 0;
                                Decimal.TryParse(Convert.ToString(fields.NettWeight), out netWeight);

                                // The round links are submitted before the item is added, so the
                                // separate context used by CompleteTicket sees them.
                                job.RoundTemplateId = round.RoundTemplateId;
                                job.RoundId = round.Id;
                                dc.SubmitChanges();

                                // Weights, tally numbers and direction come straight from the
                                // ticket. The price fields are left null, and the product price
                                // side is marked S.
                                var itemParams = new WeighbridgeHelper.UpdateJobItemParams
                                {
                                    // Job
                                    WeighbridgeJobId = jobId.Value,

                                    // Job Item
                                    WeighbridgeJobItemId = null,
                                    JobItemId = "",
                                    ProductId = fields.MaterialOrWasteId,
                                    EwcCodeId = ProductHelper.GetEWCCodeIdForProductId(fields.MaterialOrWasteId, dc),
                                    UnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode("KG", dc, true),
                                    ContainerId = null,
                                    PenId = null,
                                    LoadingPointId = null,
                                    Quantity = netWeight / 1000,
                                    RequestedQuantity = null,
                                    Type = OperationJobType.Weighbridge,

                                    Value1 = Convert.ToString(fields.Weight1),
                                    Value2 = Convert.ToString(fields.Weight2),
                                    NetWeight = Convert.ToString(netWeight),

                                    PPU = null,
                                    PPUPriceId = null,
                                    PPUPriceLevel = null,
                                    ProductPrice = null,
                                    ProductPriceBuyOrSell = "S",
                                    HaulSellUnit = "U",
                                    HaulSell = null,
                                    HaulBuy = "",
                                    HaulBuyUnit = "U",
                                    PPUModified = null,
                                    Tax = null,
                                    PaymentNet = null,
                                    InputTypeValue1 = WeightInputType.Manual,
                                    InputTypeValue2 = WeightInputType.Manual,
                                    TareWeightFileDate = null,
                                    TareWeightFileWeight = null,
                                    WeighbridgeTallyNo1 = Convert.ToString(fields.Weight1TallyNo),
                                    WeighbridgeTallyNo2 = Convert.ToString(fields.Weight2TallyNo),
                                    WeighbridgeDeviceId = null,
                                    Direction = fields.Direction,
                                    HaulagePartLoadFromPrice = false,
                                    ContractNo = "",
                                    MinPrice = null,
                                    MaxPrice = null,
                                    OriginalPrice = null,
                                    GenerateWasteAnalysisTicket = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("generatewbwanalysisticket", dc), false),
                                    FlatRate = false,
                                    BayId = null
                                };

                                // The completion step below runs only when the item was created.
                                long? itemId = WeighbridgeHelper.CreateUpdateJobItem(itemParams, User, null, dc, dcMessage);

                                if (itemId.HasValue)
                                {
                                    byte[] imgSignature = null;

                                    if (!string.IsNullOrEmpty(fields.Signature))
                                    {
                                        imgSignature = GetImage(imgFilePath, fields.Signature, dc);
                                    }

                                    var completeSetting = WeighbridgeHelper.GetWeighbridgeCompleteSettings(dc);

                                    // Completion runs on a separate data context built from the
                                    // "Zalronia" connection string, so it sees only what dc has
                                    // already submitted.
                                    var completeOutcome = WeighbridgeHelper.CompleteTicket(jobId.Value, null, imgSignature, fields.CarrierId, User, false, null, null, null, null, ConfigHelper.GetInstalledModules(dc).Contains("trade"), completeSetting, new ZalroniaDataContext(ConfigurationManager.ConnectionStrings["Zalronia"].ConnectionString), dcImage, dcMessage, false);
                                }

                                // Logged whenever the job exists, whether or not the item and
                                // completion succeeded.
                                LoggedDataHelper.Log(LogAction.Insert, "Weighbridge auto trade job created ticketno " + job.TicketNo + ", template " + round.RoundTemplate.Description, job.AccountId, job.AddressId, job.Id.ToString(), LogType.Job, dc, true);
                            }
                        }
                    }
                    else
                    {
                        // The ticket is left unstamped at the source, so it comes back on the next
                        // run once the outlet is set.
                        UpdatedProcessedExportStatus(fields.InfoTechTicketNo, ImportStatus.Errored, string.Format("Missing outlet for weighbrige entry for trade job InfoTech reference {0}, Vehicle {1}, Date {2}", fields.InfoTechTicketNo, fields.VehicleReg, fields.Date), User, infoTechConnStr, dc);
                        return false;
                    }
                }
                else
                {
                    UpdatedProcessedExportStatus(fields.InfoTechTicketNo, ImportStatus.Errored, string.Format("Missing round weighbrige entry for trade job InfoTech reference {0}, Vehicle {1}, Date {2}.", fields.InfoTechTicketNo, fields.VehicleReg, fields.Date), User, infoTechConnStr, dc);
                    return false;
                }

                return true;
            }
            catch (Exception exp)
            {
                // Any exception is filed against the ticket and reported as failure, so the caller
                // does not mark the ticket Complete.
                UpdatedProcessedExportStatus(fields.InfoTechTicketNo, ImportStatus.Errored, string.Format("Unable to generate external jobs email: {0}\n{1}", exp.Message, exp.StackTrace), User, infoTechConnStr, dc);
                return false;
            }
        }

        /// <summary>
        /// Appends one CSV row for an external ticket. The first call creates the builder with its
        /// header row, and the ref parameter lets the caller keep that same builder across tickets.
        /// The local database is written only when an exception occurs.
        /// </summary>
        private static bool ProcessExternalJob(InfoTechFields fields, ref CsvBuilder csvExtTickets, string infoTechConnStr, ZalroniaDataContext dc)
        {
            try
            {
                if (csvExtTickets == null)
                {
                    csvExtTickets = new CsvBuilder();
                    csvExtTickets.AppendRecord(new string[] { "Ticket No", "Date", "Registration", "Skip Size", "Product", "Comments", "Product In/Out", "Tare Weight (kg)", "Tare Tally No", "Tare Date", "Gross Weight (kg)", "Gross Tally No", "Gross Date Time", "Net Weight (kg)", "Signature" });
                }

                // Status 2 means weighing in, so the second weighing is the tare and the first is
                // the gross; any other status swaps these roles. For a status 2 ticket with
                // Weight1 12000 and Weight2 4000, Tare is 4000 and Gross is 12000. Every "000," in
                // the comments is removed, so "000,late" becomes "late".
                csvExtTickets.AppendRecord(new string[] {
                    Convert.ToString(fields.InfoTechTicketNo),
                    string.Format("{0:dd/MM/yyyy}", fields.Date),
                    fields.VehicleReg,
                    fields.ProductCode,
                    fields.MaterialOrWasteCode,
                    string.IsNullOrEmpty(fields.Comments) ? "" : fields.Comments.Replace("000,", ""),
                    fields.Status == 2 ? "In" : "Out", //In = 2, Out = 5
                    Convert.ToString(fields.Status == 2 ? fields.Weight2 : fields.Weight1),
                    Convert.ToString(fields.Status == 2 ? fields.Weight2TallyNo : fields.Weight1TallyNo),
                    Convert.ToString(fields.Status == 2 ? string.Format("{0} {1}", fields.Weight2Date, fields.Weight2Time) : string.Format("{0} {1}", fields.Weight1Date, fields.Weight1Time)),
                    Convert.ToString(fields.Status == 2 ? fields.Weight1 : fields.Weight2),
                    Convert.ToString(fields.Status == 2 ? fields.Weight1TallyNo : fields.Weight2TallyNo),
                    Convert.ToString(fields.Status == 2 ? string.Format("{0} {1}", fields.Weight1Date, fields.Weight1Time) : string.Format("{0} {1}", fields.Weight2Date, fields.Weight2Time)),
                    Convert.ToString(fields.NettWeight),
                    fields.Signature});

                return true;
            }
            catch (Exception exp)
            {
                UpdatedProcessedExportStatus(fields.InfoTechTicketNo, ImportStatus.Errored, string.Format("Unable to generate external jobs email: {0}\n{1}", exp.Message, exp.StackTrace), User, infoTechConnStr, dc);
                return false;
            }
        }

        /// <summary>
        /// Sends the CSV as an attachment named after the subject. Returns true when there is
        /// nothing to send (null builder), false for an empty CSV, and otherwise whatever
        /// MailHelper reports as Sent.
        /// </summary>
        private static bool EmailExternalJobsFile(CsvBuilder csvExtTickets, string toEmail, string user, ZalroniaDataContext dc)
        {
            if (csvExtTickets != null)
            {
                var csv = csvExtTickets.ToString();

                var fromEmail = SettingsHelper.LoadSetting("wwinfotechextticketsdumpemail", dc);

                if (!string.IsNullOrEmpty(csv))
                {
                    // Encoding.ASCII replaces any non-ASCII character in the ticket data with '?'.
                    var stream = new MemoryStream(Encoding.ASCII.GetBytes(csv));

                    // The subject includes the current time, and the attachment name is the
                    // subject followed by .csv.
                    var subject = string.Format("CALBELOR InfoTech External Tickets Data Dump {0}", DateTime.Now);

                    var emailParams = new MailHelper.EmailParameters
                    {
                        Type = EmailType.Messaging,
                        ToAddressString = toEmail,
                        User = user,
                        LogMailSend = false,
                        MailMessage = new MailMessage
                        {
                            Subject = subject,
                            Body = "Please find the latest InfoTech external ticket data dump attached",
                            Priority = MailPriority.Normal
                        }
                    };

                    var acknowledgement = MailHelper.SendMail(emailParams, stream, string.Format("{0}.csv", subject), dc);

                    return acknowledgement.Sent;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                csvExtTickets = null;
            }

            return true;
        }

        /// <summary>
        /// Records a weighing against an existing skip job. It finds the skip job by reference,
        /// replaces any earlier weighbridge job for it, creates a completed Buy job with one
        /// weighed item, and completes the ticket. It returns true only when both the job and the
        /// item were created; the CompleteTicket outcome is not read.
        /// </summary>
        private static bool ProcessInternalSkipJob(InfoTechFields fields, string imgFilePath, string infoTechConnStr, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext dcMessage)
        {
            try
            {
                bool importOk = true;
                var customerAccountId = SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("weighbridgeinternalaccid", dc), 0);

                // Matches the reference against OriginalTicketNo when that is set, and otherwise
                // against TicketNo. This is the same rule SetIdentifiersAndPerformChecks used to
                // fill SkipJobId.
                var Job = dc.SkipJobs.Where(x => x.Deleted == false && ((x.OriginalTicketNo == null ? x.TicketNo : x.OriginalTicketNo) == fields.WS5TicketReference)).FirstOrDefault();

                if (Job != null)
                {
                    // A re-sent ticket for the same skip job replaces the earlier import instead
                    // of adding a second job. If the earlier job is invoiced, importOk becomes
                    // false and nothing more is done.
                    var importedJob = dc.WeighbridgeJobs.Where(x => x.SkipJobId == Job.Id && x.Deleted == false).FirstOrDefault();
                    if (importedJob != null)
                    {
                        importOk = DeletePreExistingWeighbridgeJob(fields.InfoTechTicketNo, importedJob, user, infoTechConnStr, dc);
                    }

                    if (importOk)
                    {
                        // For weigh-in tickets, the configured default tipping outlet wins. For
                        // weigh-out tickets, or when no default is set, the skip job's own tipping
                        // outlet is used. For example, with the setting empty, a weigh-out ticket
                        // whose job has TippOutletId 7 gets the code of outlet 7. A non-numeric
                        // setting makes Convert.ToInt32 throw, and the ticket is filed as Errored.
                        string tippOutCode = null;
                        string tippOutletSettingValue = SettingsHelper.LoadSetting("wbinfotechdeftippoutletid", dc);
                        if (!string.IsNullOrEmpty(tippOutletSettingValue) && fields.Direction == Direction.In)
                        {
                            tippOutCode = OutletHelper.GetOutletCodeFromId(Convert.ToInt32(tippOutletSettingValue), dc);
                        }

                        if (Job.TippOutletId != null && String.IsNullOrEmpty(tippOutCode))
                        {
                            tippOutCode = OutletHelper.GetOutletCodeFromId(Job.TippOutletId, dc);
                        }

                        // The zone and area codes stay null when the skip order has no zone or
                        // area.
                        var delAddrZoneCode = Job.SkipOrder.ZoneId.HasValue ? Job.SkipOrder.Zone.Code : null;
                        var delAddrAreaCode = Job.SkipOrder.AreaId.HasValue ? Job.SkipOrder.AreaCode.Code : null;

                        byte[] imgSignature = null;

                        if (!string.IsNullOrEmpty(fields.Signature))
                        {
                            imgSignature = GetImage(imgFilePath, fields.Signature, dc);
                        }

                        // Any status other than 2 or 5 counts as In.
                        Direction dir = fields.Status == 2 ? Direction.In : fields.Status == 5 ? Direction.Out : Direction.In; //Expecting 2 or 5 (2 is Weighing In, 5 is weighing out), but just in case set to 'In'.
                        // The job driver is taken from the skip job when it has one, and otherwise
                        // from the vehicle's default driver found during the checks.
                        var jobId = WeighbridgeHelper.CreateUpdateJob(null, Job.Id, OperationJobType.Buy, JobStatusType.Complete, fields.Date.ToString(), "", string.Format("{0:dd/MM/yyyy} {1:hh:mm}", fields.Date, fields.Weight1Time), fields.VehicleReg, (Job.Driver != null ? Job.Driver : fields.Driver),
                                                                     null, tippOutCode, Job.SkipOrder.Account.AccountNo, Job.SkipOrder.DeliveryAddressNo, Job.SkipOrder.DeliveryAddressName, Job.SkipOrder.DeliveryAddressLine1, Job.SkipOrder.DeliveryAddressLine2,
                                                                     Job.SkipOrder.DeliveryAddressLine3, Job.SkipOrder.DeliveryAddressLine4, Job.SkipOrder.DeliveryAddressCounty, Job.SkipOrder.DeliveryAddressPostcode, delAddrZoneCode, delAddrAreaCode, "", fields.CarrierId, Job.HaulierRef, Job.SkipOrder.ContactName, null,
                                                                     Job.SkipOrder.ContactTel, null, imgSignature, Job.SkipOrder.CustOrderNo, Job.SkipOrder.TTBC, false, fields.Notes, null, null, "", null, null, false,
                                                                     fields.InfoTechTicketNo.ToString(), null, null, null, null, null, Job.SkipOrder.Address.SicCodeId,
                                                                     User, fields.Driver, null, dir, null, dc);
                        // Each later step overwrites importOk, so the result reflects the last
                        // step reached.
                        importOk = jobId.HasValue;
                        if (jobId.HasValue)
                        {
                            var direction = fields.Status == 2 ? Direction.In : fields.Status == 5 ? Direction.Out : Direction.In; //Expecting 2 or 5 (2 is Weighing In, 5 is weighing out), but just in case set to 'In'.
                            Decimal netWeight = 0;
                            Decimal.TryParse(Convert.ToString(fields.NettWeight), out netWeight);

                            // Unlike trade items, the prices and payment are set to zero, and the
                            // container comes from the resolved ProductId. Quantity is again the
                            // net weight divided by 1000.
                            var itemParams = new WeighbridgeHelper.UpdateJobItemParams
                            {
                                // Job
                                WeighbridgeJobId = jobId.Value,

                                // Job Item
                                WeighbridgeJobItemId = null,
                                JobItemId = "",
                                ProductId = fields.MaterialOrWasteId,
                                EwcCodeId = fields.EwcCodeId,
                                UnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode("KG", dc, true),
                                ContainerId = fields.ProductId,
                                Quantity = netWeight / 1000,

                                Type = OperationJobType.Buy,

                                Value1 = Convert.ToString(fields.Weight1),
                                Value2 = Convert.ToString(fields.Weight2),
                                NetWeight = String.Format("{0}", fields.NettWeight),

                                PPU = "0",
                                ProductPrice = "0",
                                ProductPriceBuyOrSell = "S",
                                HaulSellUnit = "U",
                                HaulSell = "0",
                                HaulBuyUnit = "U",
                                PaymentNet = "0",
                                InputTypeValue1 = WeightInputType.Manual,
                                InputTypeValue2 = WeightInputType.Manual,
                                WeighbridgeTallyNo1 = Convert.ToString(fields.Weight1TallyNo),
                                WeighbridgeTallyNo2 = Convert.ToString(fields.Weight2TallyNo),
                                Direction = direction,
                                HaulagePartLoadFromPrice = false,
                                ContractNo = "",
                                GenerateWasteAnalysisTicket = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("generatewbwanalysisticket", dc), false)
                            };

                            long? itemId = WeighbridgeHelper.CreateUpdateJobItem(itemParams, User, null, dc, dcMessage);
                            importOk = itemId.HasValue;

                            if (itemId.HasValue)
                            {
                                var completeSetting = WeighbridgeHelper.GetWeighbridgeCompleteSettings(dc);

                                var completeOutcome = WeighbridgeHelper.CompleteTicket(jobId.Value, null, imgSignature, fields.CarrierId, User, false, null, null, null, null, ConfigHelper.GetInstalledModules(dc).Contains("trade"), completeSetting, new ZalroniaDataContext(ConfigurationManager.ConnectionStrings["Zalronia"].ConnectionString), dcImage, dcMessage, false);
                            }
                        }
                    }
                }
                else
                {
                    // The message holds only the reference, so re-running an unchanged ticket
                    // matches the existing row and adds no duplicate.
                    UpdatedProcessedExportStatus(fields.InfoTechTicketNo, ImportStatus.Errored, string.Format("Skip job {0} not found", fields.WS5TicketReference), User, infoTechConnStr, dc);
                    importOk = false;
                }

                return importOk;
            }
            catch (Exception exp)
            {
                UpdatedProcessedExportStatus(fields.InfoTechTicketNo, ImportStatus.Errored, string.Format("Unable to update skip job: {0}\n{1}", exp.Message, exp.StackTrace), User, infoTechConnStr, dc);
                return false;
            }
        }

        /// <summary>
        /// Keeps the per-ticket exception table in step with the import. Errored with a message
        /// adds a row, unless the ticket already has one with exactly that message, and then
        /// submits. New or Processing only runs the lookup and writes nothing. Complete deletes
        /// every row for the ticket; with a connection string, it does so only after the source row
        /// is stamped.
        /// </summary>
        private static void UpdatedProcessedExportStatus(long? infoTechTicketNo, ImportStatus status, string message, string user, string infoTechConnStr, ZalroniaDataContext dc)
        {
            if (status != ImportStatus.Complete)
            {
                var existingEx = dc.ExternalImportExceptions.Where(x => x.TicketNo == infoTechTicketNo && x.Message == message).FirstOrDefault();

                if (status == ImportStatus.Errored && !string.IsNullOrEmpty(message))
                {
                    if (existingEx == null)
                    {
                        existingEx = new ExternalImportException
                        {
                            TicketNo = Convert.ToInt32(infoTechTicketNo.Value),
                            Message = message,
                            ImportStatus = Convert.ToInt32(status),
                            Created = DateTime.Now,
                            CreatedBy = user
                        };

                        dc.ExternalImportExceptions.InsertOnSubmit(existingEx);
                    }

                    // SubmitChanges also saves any other pending changes the caller has made on
                    // dc.
                    dc.SubmitChanges();
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(infoTechConnStr))
                {
                    if (StampImportedInfoTechRecord(infoTechTicketNo, infoTechConnStr, dc))
                    {
                        // Removes every row for the ticket, whatever its message. If stamping
                        // failed, the rows stay and a new Errored row has been added.
                        dc.ExternalImportExceptions.DeleteAllOnSubmit(dc.ExternalImportExceptions.Where(x => x.TicketNo == infoTechTicketNo));
                        dc.SubmitChanges();
                    }
                }
                else
                {
                    dc.ExternalImportExceptions.DeleteAllOnSubmit(dc.ExternalImportExceptions.Where(x => x.TicketNo == infoTechTicketNo));
                    dc.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Sets string30 to 1 on the source row, which takes the ticket out of the import query. On
        /// failure, it files an Errored exception through UpdatedProcessedExportStatus. That call
        /// cannot lead back here, because only Complete stamps.
        /// </summary>
        private static bool StampImportedInfoTechRecord(long? infoTechTicketNo, string infoTechConnStr, ZalroniaDataContext dc)
        {
            try
            {
                using (OdbcConnection connection = new OdbcConnection(infoTechConnStr))
                {
                    connection.Open();

                    // For ticket 1234, this produces Update move Set string30 = '1' Where ticket2
                    // = 1234.
                    var strSQL = string.Format("Update move Set string30 = '{0}' Where ticket2 = {1}", 1, infoTechTicketNo);
                    using (OdbcCommand command = new OdbcCommand(strSQL, connection))
                    {
                        command.ExecuteNonQuery();
                    }

                    connection.Close();
                }

                return true;
            }
            catch (Exception exp)
            {
                UpdatedProcessedExportStatus(infoTechTicketNo, ImportStatus.Errored, string.Format("Unable to stamp InfoTech record: {0}\n{1}", exp.Message, exp.StackTrace), User, infoTechConnStr, dc);
                return false;
            }
        }

        /// <summary>
        /// One imported ticket. It holds the raw values from the file or row, the ids and vehicle
        /// details filled in by SetIdentifiersAndPerformChecks, and the type, reference, notes and
        /// direction, which are recomputed from those values on every read.
        /// </summary>
        public class InfoTechFields
        {
            public long InfoTechTicketNo { get; set; }
            /// <summary>
            /// The order of the tests matters: a ticket with the trade product is Trade even if its
            /// comments hold a reference. ProductCode must equal TradeProduct exactly, and
            /// TradeProduct is upper-cased, so a lower-case code does not match. For example,
            /// comments "000,late" give External, "12/3456 late" give InternalSkip, and empty
            /// comments give Undefined.
            /// </summary>
            public ImportType ImportType
            {
                get
                {
                    if (ProductCode == TradeProduct)
                        return ImportType.Trade;
                    else if (WS5TicketReference == "000")
                        return ImportType.External;
                    else if (!string.IsNullOrEmpty(WS5TicketReference) && WS5TicketReference != "000")
                        return ImportType.InternalSkip;
                    else
                        return ImportType.Undefined;
                }
            }

            public long? SkipJobId { get; set; }

            /// <summary>
            /// Takes the text before the first comma, trims it, and cuts it at the first space, so
            /// " 12/34567 extra, notes" gives "12/34567". Trade tickets and empty comments give
            /// null.
            /// </summary>
            public string WS5TicketReference
            {
                get
                {
                    /* Available references from comments:
                     * :null                            All is ok
                     * :xx/xxxxx 
                     * :x/xxxxx
                     * :x/xxxx
                     * :xx/xxxx
                     * :000
                     * xx/xxxxx 
                     * x/xxxxx
                     * x/xxxx
                     * xx/xxxx
                     * 000
                     * Trade Items with a product: trade product always DUST, can contain a ticket ref
                     */

                    if (!string.IsNullOrEmpty(Comments) && ProductCode != TradeProduct)
                    {
                        // Split always returns at least one element, so split[0] is either the
                        // text before the first comma or the whole comment.
                        var split = Comments.Split(',');

                        if (split.Count() > 0 && split[0] != null)
                        {
                            var value = split[0].Trim();

                            if (!string.IsNullOrEmpty(value))
                            {
                                if (value.IndexOf(" ") != -1)
                                    return value.Substring(0, value.IndexOf(" "));
                                else if (value.Length == 3 && value.Substring(0, 3) == "000")
                                    return "000";
                                else
                                    return value;
                            }
                            else
                                return null;
                        }
                        else
                            return null;
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            /// <summary>
            /// Returns the text after the first comma, trimmed, so "12/3456,call site" gives "call
            /// site". Without a comma, the whole trimmed comment is returned, reference included.
            /// Trade comments are returned untrimmed.
            /// </summary>
            public string Notes
            {
                get
                {
                    /*
                     * For Skip job Type Comment = ',' then notes
                     * For External Job Type Comment = note
                     * For Trade Item Comment = note
                     */

                    if (!string.IsNullOrEmpty(Comments))
                    {
                        if (ProductCode != TradeProduct)
                        {
                            int index = Comments.IndexOf(",");
                            if (index != -1)
                                return Comments.Substring(index + 1).Trim();
                            else
                                return Comments.Trim();
                        }
                        else
                        {
                            return Comments;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
            }

            /// <summary>
            /// Ids set by SetIdentifiersAndPerformChecks. Each stays null when no lookup matches.
            /// </summary>
            public int? VehicleId { get; set; }
            public int? ProductId { get; set; }
            public int? MaterialOrWasteId { get; set; }
            public string Driver { get; set; }
            public string HaulierCode { get; set; }
            public string CarrierId { get; set; }
            public int? EwcCodeId { get; set; }

            public DateTime Date { get; set; }
            public string VehicleReg { get; set; }
            public string ProductCode { get; set; }
            public string MaterialOrWasteCode { get; set; }
            public string Comments { get; set; }

            public int Status { get; set; }
            public int Weight1 { get; set; }
            public int Weight1TallyNo { get; set; }
            public DateTime Weight1Date { get; set; }
            public string Weight1Time { get; set; }
            public int Weight2 { get; set; }
            public int Weight2TallyNo { get; set; }
            public DateTime Weight2Date { get; set; }
            public string Weight2Time { get; set; }
            public int NettWeight { get; set; }
            public string Signature { get; set; }
            public string ReadDate { get; set; }

            /// <summary>
            /// SetIdentifiersAndPerformChecks replaces these values. ImportType, WS5TicketReference
            /// and Notes read TradeProduct, so reading them before that call compares against DUST.
            /// </summary>
            private string TradeProduct = "DUST";
            private string ExtTicketRef = "000";
            private string ExternalTicketDumpEmail = "";

            public string InvalidFieldsMessage { get; set; }

            /// <summary>
            /// Resolves local ids from the raw codes, trying the third-party lookup table first and
            /// the local code second. It then copies the vehicle's driver, haulier and carrier, and
            /// appends each failed check to InvalidFieldsMessage as HTML ending in a line break.
            /// The vehicle check applies to every type. The other checks depend on ImportType,
            /// which is read only after TradeProduct has been set.
            /// </summary>
            public void SetIdentifiersAndPerformChecks(string tradeProduct, string extTicketRef, string extTicketDumpEmail, ZalroniaDataContext dc)
            {
                if (string.IsNullOrEmpty(tradeProduct))
                    TradeProduct = "DUST";
                else
                    TradeProduct = tradeProduct.ToUpper();

                if (string.IsNullOrEmpty(extTicketRef))
                    ExtTicketRef = "000";
                else
                    ExtTicketRef = extTicketRef.ToUpper();

                ExternalTicketDumpEmail = extTicketDumpEmail;

                ProductId = ThirdPartyLookupHelper.GetIdFromThirdPartyCode(ProductCode, LookupType.Product, dc);
                if (!ProductId.HasValue)
                    ProductId = ProductHelper.GetProductIdFromCode(ProductCode, dc);

                // Skip tickets resolve the material through a lookup that also takes Direction.
                // Other types try the third-party code first, then the product code.
                if (ImportType == ImportType.InternalSkip)
                    MaterialOrWasteId = ThirdPartyLookupHelper.GetInOutWasteProductIdFromThirdPartyCode(MaterialOrWasteCode, Direction, dc);
                else
                {
                    MaterialOrWasteId = ThirdPartyLookupHelper.GetIdFromThirdPartyCode(MaterialOrWasteCode, LookupType.Product, dc);
                    if (!MaterialOrWasteId.HasValue)
                        MaterialOrWasteId = ProductHelper.GetProductIdFromCodeForEWCValidityCheck(MaterialOrWasteCode, dc);
                }

                EwcCodeId = EWCHelper.GetEWCIdFromProductCode(MaterialOrWasteCode, dc);

                VehicleId = ThirdPartyLookupHelper.GetIdFromThirdPartyCode(VehicleReg, LookupType.Vehicle, dc);
                if (!VehicleId.HasValue)
                    VehicleId = VehicleHelper.GetVehicleIdFromCode(VehicleReg, dc);

                // InvalidFieldsMessage starts as null, and appending to null yields just the new
                // text.
                if (!VehicleId.HasValue)
                    InvalidFieldsMessage += string.Format("Vehicle '{0}' not found <br />", VehicleReg);
                else
                {
                    // The carrier id comes from the vehicle itself, otherwise from its supplier's
                    // waste carriers id, and is null when neither exists.
                    var vehicle = dc.Vehicles
                                    .Where(x => x.Id == VehicleId)
                                    .Select(x => new
                                    {
                                        Driver = x.DefaultDriverId == null ? string.Empty : x.Driver.Name,
                                        HaulierCode = x.SupplierId == null ? string.Empty : x.Supplier.Code,
                                        CarrierId = x.CarrierId != null ? x.CarrierId : (x.SupplierId == null ? null : x.Supplier.WasteCarriersId)
                                    })
                                    .FirstOrDefault();

                    if (vehicle != null)
                    {

                        Driver = vehicle.Driver;
                        HaulierCode = vehicle.HaulierCode;
                        CarrierId = vehicle.CarrierId;
                    }
                }

                if (ImportType == ImportType.InternalSkip)
                {
                    // Uses the same matching rule as ProcessInternalSkipJob uses to find the skip
                    // job.
                    SkipJobId = dc.SkipJobs.Where(x => x.Deleted == false && ((x.OriginalTicketNo == null ? x.TicketNo : x.OriginalTicketNo) == WS5TicketReference)).Select(x => (long?)x.Id).FirstOrDefault();

                    if (!SkipJobId.HasValue)
                        InvalidFieldsMessage += string.Format("Zalronia skip job {0} not found. <br />", WS5TicketReference);

                    if (!ProductId.HasValue)
                        InvalidFieldsMessage += string.Format("Container lookup '{0}' not found. Please map this item code via the <a target='_blank' href='/Administration/lookups/ThirdPartyLookup.aspx?thirdpartycode={1}'>\"Administration / Lookups / Third Party Lookups\"</a> page <br />", ProductCode, ProductCode);

                    if (!MaterialOrWasteId.HasValue)
                        InvalidFieldsMessage += string.Format("Material/Waste lookup '{0}' not found. Please map this item code via the <a target='_blank' href='/Administration/lookups/ThirdPartyLookup.aspx?thirdpartycode={1}'>\"Administration / Lookups / Third Party Lookups\"</a> page <br />", MaterialOrWasteCode, MaterialOrWasteCode);
                }
                else if (ImportType == ImportType.External && string.IsNullOrEmpty(extTicketDumpEmail))
                {
                    // Callers let External tickets through even when they carry a message, so this
                    // text is not filed. In the ODBC path, the missing address instead stops both
                    // the email and the stamping.
                    InvalidFieldsMessage += string.Format("There is no email setup to receive InfoTech external ticket jobs <br />");
                }
                else if (ImportType == ImportType.Undefined)
                {
                    InvalidFieldsMessage += string.Format("Undefined InfoTech Ticket Type Ref {0} <br />", InfoTechTicketNo);
                }
            }

            /// <summary>
            /// Used for the material lookup, the choice of tipping outlet and the direction of the
            /// job and its item.
            /// </summary>
            public Direction Direction
            {
                get
                {
                    return Status == 2 ? Direction.In : Status == 5 ? Direction.Out : Direction.In; //2 = weighing in, 5 = weighing out (dont worry if neither of these occur)
                }
            }
        }

        /// <summary>
        /// Returns the status of the first exception row for the ticket, or New (0) when there is
        /// none. Errored rows give Errored, which callers treat like New and process again.
        /// </summary>
        private static ImportStatus GetImportStatus(long? ticketNo, ZalroniaDataContext dc)
        {
            // Enum.Parse accepts any numeric string, so a stored value outside ImportStatus still
            // yields a value, and that value compares unequal to Processing.
            int val = dc.ExternalImportExceptions.Where(x => x.TicketNo == ticketNo).Select(x => x.ImportStatus).FirstOrDefault() ?? 0;
            return (ImportStatus)Enum.Parse(typeof(ImportStatus), val.ToString());
        }

        /// <summary>
        /// These values are stored as ints in ExternalImportException.ImportStatus, and
        /// GetImportStatus reads them back by number.
        /// </summary>
        private enum ImportStatus
        {
            Errored = -1,
            New = 0,
            Complete = 1,
            Processing = 2
        }

        /// <summary>
        /// Reads a signature file from the configured image folder, adding a trailing backslash
        /// when it is missing. For example, folder C:\sig and file 42.png give C:\sig\42.png.
        /// Returns null when either part is empty or the file does not exist.
        /// </summary>
        private static byte[] GetImage(string imagePath, string fileName, ZalroniaDataContext dc)
        {
            string imgFilePath = imagePath;
            if (!string.IsNullOrEmpty(imgFilePath) && !imgFilePath.EndsWith("\\"))
                imgFilePath += "\\";

            if (!string.IsNullOrEmpty(imgFilePath) && !string.IsNullOrEmpty(fileName))
            {
                var localFile = string.Format("{0}{1}", imgFilePath, fileName);
                if (File.Exists(localFile))
                {
                    return File.ReadAllBytes(localFile);
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Soft-deletes an earlier weighbridge job and its items, and any linked live transaction
        /// with its items, then logs and returns true. If any live transaction item has an invoice,
        /// it files an Errored exception instead, returns false and changes nothing.
        /// </summary>
        private static bool DeletePreExistingWeighbridgeJob(Int64? infoTechTicketNo, WeighbridgeJob weighbridgeJob, string user, string infoTechConnStr, ZalroniaDataContext dc)
        {
            var transaction = dc.Transactions.Where(x => x.Deleted == false && x.WeighbridgeTicketId == weighbridgeJob.Id).FirstOrDefault();

            if (transaction != null)
            {
                if (transaction.TransactionItems.Any(x => x.Deleted == false && x.InvoiceId != null))
                {
                    UpdatedProcessedExportStatus(infoTechTicketNo, ImportStatus.Errored, string.Format("Cannot re-create weighbridge job for InfoTech Ticket No {0} as it is already invoiced", infoTechTicketNo), user, infoTechConnStr, dc);
                    return false;
                }

                transaction.TransactionItems.ToList().ForEach(x => { x.Deleted = true; x.LastModifiedBy = user; });

                transaction.LastModifiedBy = user;
                transaction.Deleted = true;
            }

            weighbridgeJob.WeighbridgeJobItems.ToList().ForEach(x => { x.Deleted = true; x.LastModifiedBy = user; });

            weighbridgeJob.Deleted = true;

            LoggedDataHelper.Log(LogAction.Delete, string.Format("Deleted previous attempt at importing weighbridge job for Info-Tech ref {0}", infoTechTicketNo), weighbridgeJob.AccountId, weighbridgeJob.AddressId, weighbridgeJob.Id.ToString(), LogType.Job, dc, true);
            // A single SubmitChanges saves the transaction, the job, their items and the log entry
            // together.
            dc.SubmitChanges();

            return true;
        }
    }
}
