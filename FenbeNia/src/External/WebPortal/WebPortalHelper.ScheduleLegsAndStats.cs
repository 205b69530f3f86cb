/*
 * Turns schedule legs, schedule leg bins, smart waste products and their mappings into exchange
 * records and queues them for the website through SaveToQue. When IsInScheduledSendTimeframe
 * returns false, a schedule leg or bin send is deferred by storing a ScheduledExternalMsg row
 * instead. Inbound ExternalMsgs are applied in the other direction: each message's key/value items
 * are switched on a lowercased key and copied onto a supplier, contact, portal stats account or
 * portal stats address found by the message identifier. The remaining methods call the portal
 * directly, over HTTP GET with an XML reply or through the SOAP client, and return a count, a
 * result string or a user list, with failures logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Zalronia.DataBase;
using Zalronia.Core.External;
using Zalronia.Core;
using FenbeNia.ZalroniaWebPortalService;
using DataType = Zalronia.Core.External.DataType;
using Core = Zalronia.Core;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {
        /// <summary>
        /// Send a Wid for creating/deleting
        /// </summary>
        public static void SendScheduleLeg(long scheduleLegId, string user, DataType type, ZalroniaDataContext dc, bool sendScheduleLegBins = true)
        {
            // If no leg has this id, the whole call does nothing, with no deferred row and no
            // queue entry. SingleOrDefault would throw if more than one row matched.
            var scheduleLeg = dc.ScheduleLegs.SingleOrDefault(s => s.Id == scheduleLegId);
            if (scheduleLeg != null)
            {
                // The database id is used both as the "wid" field sent to the portal and as the
                // identifier passed to SaveToQue.
                var wid = scheduleLeg.Id;
                // The deferred row carries only the identifier, table name, creator and time, not
                // the leg's field values.
                if (!IsInScheduledSendTimeframe(dc))
                {
                    // The DataType argument is not stored in this row; Type is always 0 here.
                    ScheduledExternalMsg scheduledMsg = new ScheduledExternalMsg
                    {
                        Identifier = wid.ToString(),
                        Table = "tradescheduleleg",
                        Type = 0,
                        Created = DateTime.Now,
                        CreatedBy = user
                    };

                    // SubmitChanges commits at once, so the deferred row is saved even if the
                    // caller never submits dc itself.
                    dc.ScheduledExternalMsgs.InsertOnSubmit(scheduledMsg);
                    dc.SubmitChanges();
                }
                else
                {
                    // CreateHeaderSection receives the id, the table name and the requested type;
                    // the fields added below go into its Items.
                    var item = CreateHeaderSection(wid, "tradescheduleleg", type);

                    item.Items.Add(new ExchangeRecordItem
                    {
                        Name = "wid",
                        Value = wid.ToString()
                    });

                    // A delete sends only "wid" and "deleted", whose value is true.ToString(),
                    // i.e. "True". Every other type sends the descriptive fields and no "deleted"
                    // item.
                    if (type != DataType.Delete)
                    {
                        item.Items.Add(new ExchangeRecordItem
                        {
                            Name = "legdescription",
                            Value = scheduleLeg.LegDescription
                        });

                        item.Items.Add(new ExchangeRecordItem
                        {
                            Name = "notes",
                            Value = scheduleLeg.Notes
                        });

                        // GetString turns a null Order into an empty string rather than throwing.
                        item.Items.Add(new ExchangeRecordItem
                        {
                            Name = "order",
                            Value = GetString(scheduleLeg.Order)
                        });

                        item.Items.Add(new ExchangeRecordItem
                        {
                            Name = "schedulewid",
                            Value = GetString(scheduleLeg.ScheduleId)
                        });

                    }
                    else
                    {
                        item.Items.Add(new ExchangeRecordItem
                        {
                            Name = "deleted",
                            Value = true.ToString()
                        });
                    }
                    // The leg is queued before any of its bins, so the bins' records follow the
                    // leg's in the queue.
                    SaveToQue(TargetType.Website, item, wid.ToString(), user, dc);

                    // Bins are sent only from this in-timeframe branch. Each one goes through
                    // SendScheduleLegBin with the same user and type, so a leg delete also queues
                    // a delete for every bin. Each call re-reads its bin by id and checks the
                    // timeframe again. Passing false sends the leg alone.
                    if (sendScheduleLegBins)
                    {
                        foreach (var bin in scheduleLeg.ScheduleLegBins)
                        {
                            SendScheduleLegBin(bin.Id, user, type, dc);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as SendScheduleLeg for a single bin: defer outside the
        /// timeframe, otherwise build and queue a record. It has no children to cascade to.
        /// </summary>
        public static void SendScheduleLegBin(long scheduleLegBinId, string user, DataType type, ZalroniaDataContext dc)
        {
            var scheduleLegBin = dc.ScheduleLegBins.SingleOrDefault(s => s.Id == scheduleLegBinId);
            if (scheduleLegBin != null)
            {
                var wid = scheduleLegBin.Id;
                if (!IsInScheduledSendTimeframe(dc))
                {
                    ScheduledExternalMsg scheduledMsg = new ScheduledExternalMsg
                    {
                        Identifier = wid.ToString(),
                        Table = "tradeschedulelegbin",
                        Type = 0,
                        Created = DateTime.Now,
                        CreatedBy = user
                    };

                    dc.ScheduledExternalMsgs.InsertOnSubmit(scheduledMsg);
                    dc.SubmitChanges();
                }
                else
                {
                    var item = CreateHeaderSection(wid, "tradeschedulelegbin", type);

                    item.Items.Add(new ExchangeRecordItem
                    {
                        Name = "wid",
                        Value = wid.ToString()
                    });

                    // For non-deletes the bin carries its own order plus the ids of its leg and
                    // bin. A null id becomes "" through GetString.
                    if (type != DataType.Delete)
                    {
                        item.Items.Add(new ExchangeRecordItem
                        {
                            Name = "order",
                            Value = GetString(scheduleLegBin.Order)
                        });

                        item.Items.Add(new ExchangeRecordItem
                        {
                            Name = "schedulelegwid",
                            Value = GetString(scheduleLegBin.ScheduleLegId)
                        });

                        item.Items.Add(new ExchangeRecordItem
                        {
                            Name = "binwid",
                            Value = GetString(scheduleLegBin.BinId)
                        });
                    }
                    else
                    {
                        item.Items.Add(new ExchangeRecordItem
                        {
                            Name = "deleted",
                            Value = true.ToString()
                        });
                    }
                    SaveToQue(TargetType.Website, item, wid.ToString(), user, dc);
                }
            }
        }

        /// <summary>
        /// Always sent as DataType.Normal and without a timeframe check. Removal travels as the
        /// "deleted" field from the product's Deleted flag, not as a Delete type.
        /// Where/FirstOrDefault takes the first match and does not throw on duplicates.
        /// </summary>
        public static void SendSmartWasteProduct(int id, string user, ZalroniaDataContext dc)
        {
            var smartWasteProduct = dc.SmartWasteProducts.Where(x => x.Id == id).FirstOrDefault();

            if (smartWasteProduct != null)
            {
                var item = CreateHeaderSection(smartWasteProduct.Id, "smartwasteproduct", DataType.Normal);

                item.Items.Add(new ExchangeRecordItem
                {
                    Name = "wid",
                    Value = smartWasteProduct.Id.ToString()
                });

                // SmartWasteId, description, volume and EWC code are assigned as they are, with no
                // GetString, so a null stays null in the item.
                item.Items.Add(new ExchangeRecordItem
                {
                    Name = "smartwasteid",
                    Value = smartWasteProduct.SmartWasteId
                });

                item.Items.Add(new ExchangeRecordItem
                {
                    Name = "smartwastedescription",
                    Value = smartWasteProduct.SmartWasteDescription
                });

                item.Items.Add(new ExchangeRecordItem
                {
                    Name = "smartwastevolume",
                    Value = smartWasteProduct.SmartWasteVolume
                });

                item.Items.Add(new ExchangeRecordItem
                {
                    Name = "smartwasteewccode",
                    Value = smartWasteProduct.SmartWasteEWCCode
                });

                // bool.ToString gives "True" or "False" for these flags.
                item.Items.Add(new ExchangeRecordItem
                {
                    Name = "iscontainer",
                    Value = smartWasteProduct.IsContainer.ToString()
                });

                item.Items.Add(new ExchangeRecordItem
                {
                    Name = "iswastetype",
                    Value = smartWasteProduct.IsWasteType.ToString()
                });

                item.Items.Add(new ExchangeRecordItem
                {
                    Name = "deleted",
                    Value = smartWasteProduct.Deleted.ToString()
                });

                // The product is queued before its mappings.
                SaveToQue(TargetType.Website, item, smartWasteProduct.Id.ToString(), user, dc);

                //Send the mapping to portal.
                foreach(var mapping in smartWasteProduct.SmartWasteProductMappings)
                {
                    // The already loaded mapping is passed in, so SendSmartWasteProductMapping
                    // skips its own query.
                    SendSmartWasteProductMapping(mapping.Id, user, dc, mapping);
                }
            }
        }
        
        /// <summary>
        /// When mapping is supplied, the id argument is not used and mapping.Id is sent instead.
        /// When mapping is null, the mapping is loaded by id, and a miss does nothing.
        /// </summary>
        public static void SendSmartWasteProductMapping(long id, string user, ZalroniaDataContext dc, SmartWasteProductMapping mapping = null)
        {
            if(mapping == null)
            {
                mapping = dc.SmartWasteProductMappings.Where(x => x.Id == id).FirstOrDefault();
            }
            
            if (mapping != null)
            {
                var item = CreateHeaderSection(mapping.Id, "smartwasteproductmapping", DataType.Normal);

                item.Items.Add(new ExchangeRecordItem
                {
                    Name = "wid",
                    Value = mapping.Id.ToString()
                });

                // Convert.ToString of a null boxed value gives an empty string, so a missing id is
                // sent as "".
                item.Items.Add(new ExchangeRecordItem
                {
                    Name = "smartwasteproductwid",
                    Value =  Convert.ToString(mapping.SmartWasteProductId)
                });

                item.Items.Add(new ExchangeRecordItem
                {
                    Name = "productwid",
                    Value = Convert.ToString(mapping.ProductId)
                });

                item.Items.Add(new ExchangeRecordItem
                {
                    Name = "deleted",
                    Value = mapping.Deleted.ToString()
                });

                SaveToQue(TargetType.Website, item, mapping.Id.ToString(), user, dc);
            }
        }

        /// <summary>
        /// Null becomes "", anything else uses its own ToString. For example, 5 becomes "5" and a
        /// null long? becomes "".
        /// </summary>
        public static string GetString(object data)
        {
            return data == null ? "" : data.ToString();
        }

        /// <summary>
        /// Null or "" gives null. Anything else goes through Convert.ToDecimal with the current
        /// culture, so "12.5" gives 12.5m where "." is the decimal separator, and a non-numeric
        /// string throws FormatException.
        /// </summary>
        public static decimal? GetNullDecimal(string data)
        {
            return string.IsNullOrEmpty(data) ? (decimal?)null : Convert.ToDecimal(data);
        }

        /// <summary>
        /// Applies one inbound message to a supplier whose id is the message Identifier read as an
        /// int. Messages flagged Deleted are ignored.
        /// </summary>
        public static void UpdateSupplier(long msgId, string user, ZalroniaDataContext dc)
        {
            var msg = dc.ExternalMsgs.SingleOrDefault(m => !m.Deleted && m.Id == msgId);
            if (msg != null)
            {
                try
                {
                    // A non-numeric Identifier throws here. The catch below logs it, nothing is
                    // submitted and Applied stays unset.
                    var supplier = dc.Suppliers.SingleOrDefault(s => !s.Deleted && s.Id == Convert.ToInt32(msg.Identifier));
                    if (supplier != null)
                    {
                        // Items are applied in stored order, so a repeated key leaves the last
                        // value. Keys match case-insensitively through ToLower, and keys not
                        // listed are skipped.
                        var items = msg.ExternalMsgItems.Where(a => !a.Deleted);
                        foreach (var item in items)
                        {
                            switch (item.Key.ToLower())
                            {
                                case "address1":
                                    supplier.Address1 = item.Value;
                                    break;
                                case "address2":
                                    supplier.Address2 = item.Value;
                                    break;
                                case "address3":
                                    supplier.Address3 = item.Value;
                                    break;
                                case "county":
                                    supplier.County = item.Value;
                                    break;
                                case "town":
                                    supplier.Town = item.Value;
                                    break;
                                case "postcode":
                                    supplier.Postcode = item.Value;
                                    break;
                                case "wastecarrierid":
                                    supplier.WasteCarriersId = item.Value;
                                    break;
                                case "wastecarrieridexpiry":
                                    // An empty expiry keeps the existing date. A value
                                    // Convert.ToDateTime cannot parse throws and aborts the whole
                                    // message.
                                    if (!string.IsNullOrEmpty(item.Value))
                                    {
                                        supplier.WCIdExpiry = Convert.ToDateTime(item.Value);
                                    }
                                    break;
                                case "insurance":
                                    supplier.Insurance = item.Value;
                                    break;
                                case "insuranceexpiry":
                                    // InsuranceExpiry takes the raw string, unlike WCIdExpiry,
                                    // which is parsed.
                                    supplier.InsuranceExpiry = item.Value;
                                    break;
                                case "lastmodifiedby":
                                    supplier.LastModifiedUser = item.Value;
                                    break;
                            }
                        }
                        // LastModified is stamped whenever the supplier was found, even if no item
                        // key matched.
                        supplier.LastModified = DateTime.Now;
                    }
                    // Applied is set even when no supplier was found, as long as nothing threw.
                    // One SubmitChanges commits the supplier edits and the Applied stamp together.
                    msg.Applied = DateTime.Now;
                    dc.SubmitChanges();
                }
                catch (Exception ex)
                {
                    // After an exception, changes already made to tracked objects stay pending in
                    // dc; this method does not submit them.
                    LogHelper.LogEventTo4Net(string.Format("ExternalZalroniaLiveHelper.UpdateSupplier() Id {0}, Table {1}, Error {2}", msg.Identifier, msg.Table, ex.Message + " " + ex.StackTrace));
                }
            }
        }

        /// <summary>
        /// Same flow as UpdateSupplier, applied to a contact found by the message Identifier.
        /// </summary>
        public static void UpdateSupplierContact(long msgId, string user, ZalroniaDataContext dc)
        {
            var msg = dc.ExternalMsgs.SingleOrDefault(m => !m.Deleted && m.Id == msgId);
            if (msg != null)
            {
                try
                {
                    var contact = dc.Contacts.SingleOrDefault(c => !c.Deleted && c.Id == Convert.ToInt32(msg.Identifier));
                    if (contact != null)
                    {
                        var items = msg.ExternalMsgItems.Where(a => !a.Deleted);
                        foreach (var item in items)
                        {
                            switch (item.Key.ToLower())
                            {
                                case "officetel":
                                    contact.OfficeTel = item.Value;
                                    break;
                                case "fax":
                                    contact.Fax = item.Value;
                                    break;
                                case "portalid":
                                    // Convert.ToInt64 throws on an empty or non-numeric value.
                                    // That aborts the whole message, including fields already
                                    // copied in this loop.
                                    contact.PortalId = Convert.ToInt64(item.Value);
                                    break;
                                case "lastmodifiedby":
                                    contact.LastModifiedUser = item.Value;
                                    break;
                            }
                        }
                        contact.LastModified = DateTime.Now;
                    }
                    msg.Applied = DateTime.Now;
                    dc.SubmitChanges();
                }
                catch (Exception ex)
                {
                    LogHelper.LogEventTo4Net(string.Format("ExternalZalroniaLiveHelper.UpdateSupplierContact() PortalId {0}, Table {1}, Error {2}", msg.Identifier, msg.Table, ex.Message + " " + ex.StackTrace));
                }
            }
        }

        /// <summary>
        /// Returns the number the portal reports, or null when the URL setting is empty, the
        /// request or XML parse fails, or the reply text is not an integer. For example, a reply
        /// whose only text is "3" gives 3, and "abc" gives null.
        /// </summary>
        public static int? GetUnreceivedJobRequestCount(ZalroniaDataContext dc)
        {
            int? retVal = null;
            string sendUrl = SettingsHelper.LoadSetting("webportalurl", dc);
            if (!string.IsNullOrEmpty(sendUrl))
            {
                // The webportalurl setting is used as a base, and the service path is appended
                // directly to it.
                var url = sendUrl + "/PortalService.asmx/RetrieveUnSentJobRequests";
                try
                {

                    var data = HttpGet.DownloadPage(url);
                    var doc = new XmlDocument();
                    doc.LoadXml(data);
                    var count = 0;
                    // InnerText joins every text node in the document, so the reply must contain
                    // only the number for TryParse to succeed.
                    retVal = int.TryParse(doc.InnerText, out count) ? count : (int?)null;
                }
                catch (Exception ex)
                {
                    LogHelper.LogErrorTo4Net("Failed to get unreceived job count from Portal - Url:" + url + "\r\n\r\n" + ex.Message);
                }
            }
            else
            {
                LogHelper.LogErrorTo4Net("Failed to get unreceived job count, Portal Url is missing");
            }
            return retVal;
        }

        /// <summary>
        /// An empty string means the checks passed: all three inputs were given and the portal did
        /// not report the user as existing.
        /// </summary>
        public static string CheckIfPortalUserExists(string user, string username, string password, ZalroniaDataContext dc)
        {
            if (!string.IsNullOrWhiteSpace(user) && !string.IsNullOrWhiteSpace(username) && !string.IsNullOrWhiteSpace(password))
            {
                try
                {
                    using (var client = GetPortalServiceSoapClient(dc))
                    {
                        // DoesUserExist is authenticated by the AuthHeader credentials and asked
                        // about user.
                        var exists = client.DoesUserExist(new AuthHeader
                            {
                                Username = username,
                                Password = password
                            }, user);

                        // ToNullBoolean true means taken. Null means the reply was not a boolean,
                        // and the raw reply is put into the error text. False falls through to the
                        // final "".
                        if (exists.ToNullBoolean() == true)
                        {
                            return "User already exists with this username on the Portal";
                        }
                        else if (exists.ToNullBoolean() == null)
                        {
                            return "Error occured contacting the Portal: " + exists;
                        }
                    }
                }
                catch (Exception ex)
                {
                    var msg = "Error occured contacting the Portal, error logged:\r\n\r\n" + ex.Message;
                    LogHelper.LogErrorTo4Net(msg);
                    return msg;
                }
            }
            else
            {
                // user is checked first, so a blank user reports "Username required" even when the
                // credentials are also missing.
                return string.IsNullOrWhiteSpace(user) ? "Username required" : "Authentication username and password missing";
            }
            return "";
        }

        /// <summary>
        /// Users starts as an empty list, so callers can iterate it even after a failure. Message
        /// is set only when the call fails.
        /// </summary>
        public class UsersWithIssuesReturn
        {
            public List<UserIssues> Users { get; set; }

            public string Message { get; set; }

            public UsersWithIssuesReturn()
            {
                Users = new List<UserIssues>();
            }
        }

        /// <summary>
        /// Any exception, including a null response or null Users list, leaves Users empty and
        /// places the logged text in Message.
        /// </summary>
        public static UsersWithIssuesReturn GetPortalUsersWithIssues(string username, string password, ZalroniaDataContext dc)
        {
            UsersWithIssuesReturn retVal = new UsersWithIssuesReturn();
            try
            {
                var client = GetPortalServiceSoapClient(dc);

                var response = client.GetUserIssues(new AuthHeader
                {
                    Username = username,
                    Password = password
                });

                retVal.Users.AddRange(response.Users);
            }
            catch (Exception ex)
            {
                var msg = "Error occured contacting the Portal, error logged:\r\n\r\n" + ex.Message;
                retVal.Message = msg;
                LogHelper.LogErrorTo4Net(msg);
            }
            return retVal;
        }

        /// <summary>
        /// Asks the portal to refresh report data of one kind. The enum goes into the query string
        /// as its integer value. Returns the reply's inner text, or null on a missing URL or any
        /// failure.
        /// </summary>
        public static string UpdatePortalReportData(PortalReportType type, ZalroniaDataContext dc)
        {
            string retVal = null;
            string sendUrl = SettingsHelper.LoadSetting("webportalurl", dc);
            if (!string.IsNullOrEmpty(sendUrl))
            {
                // For example, a type whose value is 2 produces
                // ".../UpdatePortalReportData?type=2".
                var url = string.Format("{0}/PortalService.asmx/UpdatePortalReportData?type={1}", sendUrl, (int)type);
                try
                {

                    var data = HttpGet.DownloadPage(url);
                    var doc = new XmlDocument();
                    doc.LoadXml(data);
                    retVal = doc.InnerText;
                }
                catch (Exception ex)
                {
                    LogHelper.LogErrorTo4Net("Failed to Update Portal Report Data of type " + type.ToString() + " on the Portal - Url:" + url + "\r\n\r\n" + ex.Message);
                }
            }
            else
            {
                LogHelper.LogErrorTo4Net("Failed to Update Portal Report Data, Portal Url is missing");
            }
            return retVal;
        }

        /// <summary>
        /// Same request pattern as UpdatePortalReportData. Returns the reply text or null.
        /// </summary>
        public static string UpdatePortalStats(bool includeCounts, string fromDate, string todate, ZalroniaDataContext dc)
        {
            string retVal = null;
            string sendUrl = SettingsHelper.LoadSetting("webportalurl", dc);
            if (!string.IsNullOrEmpty(sendUrl))
            {
                // includeCounts is formatted as "True" or "False". fromDate and todate are
                // inserted exactly as passed.
                var url = string.Format("{0}/PortalService.asmx/UpdatePortalStats?includeCounts={1}&fromDate={2}&toDate={3}", sendUrl, includeCounts, fromDate, todate);
                try
                {

                    var data = HttpGet.DownloadPage(url);
                    var doc = new XmlDocument();
                    doc.LoadXml(data);
                    retVal = doc.InnerText;
                }
                catch (Exception ex)
                {
                    LogHelper.LogErrorTo4Net("Failed to Update Portal Stats on the Portal - Url:" + url + "\r\n\r\n" + ex.Message);
                }
            }
            else
            {
                LogHelper.LogErrorTo4Net("Failed to Update Portal Stats on the Portal, Portal Url is missing");
            }
            return retVal;
        }

        /// <summary>
        /// Creates or updates the portal stats account whose id is the message Identifier.
        /// ToNullInt32 must give a value, or the message is skipped without logging. Unlike
        /// UpdateSupplier, Applied is not set here.
        /// </summary>
        public static void UpdatePortalStatsAccount(long msgId, string user, ZalroniaDataContext dc)
        {
            var msg = dc.ExternalMsgs.SingleOrDefault(m => !m.Deleted && m.Id == msgId);
            if (msg != null && Core.ExtensionMethods.ToNullInt32(msg.Identifier) != null)
            {
                try
                {
                    bool insert = false;
                    // A miss creates a new account and marks it for insertion below. A hit edits
                    // the tracked row in place.
                    var portalAccount = dc.PortalStatsAccounts.FirstOrDefault(p => p.Id == Convert.ToInt32(msg.Identifier));
                    if (portalAccount == null)
                    {
                        insert = true;
                        portalAccount = new PortalStatsAccount();
                    }
                    // The Id is assigned for both paths; for an existing row it is the same value
                    // it already had.
                    portalAccount.Id = Convert.ToInt64(msg.Identifier);
                    
                    var items = msg.ExternalMsgItems.Where(a => !a.Deleted);
                    foreach (var item in items)
                    {
                        switch (item.Key.ToLower())
                        {
                            case "accountzalroniaid":
                                // Convert.ToInt32 throws on an empty or non-numeric id and aborts
                                // the message. The count fields below instead fall back to 0.
                                portalAccount.AccountId = Convert.ToInt32(item.Value);
                                break;
                            case "accountno":
                                portalAccount.AccountNo = item.Value;
                                break;
                            case "accountname":
                                portalAccount.AccountName = item.Value;
                                break;
                            case "transactioncount":
                                // When ToNullInt32 returns null, default(int) stores 0. For
                                // example, "" gives 0 and "42" gives 42.
                                portalAccount.TransactionCount = Core.ExtensionMethods.ToNullInt32(item.Value) ?? default(int);
                                break;
                            case "transactionitemcount":
                                portalAccount.TransactionItemCount = Core.ExtensionMethods.ToNullInt32(item.Value) ?? default(int);
                                break;
                            case "transactionitemcomponentcount":
                                portalAccount.TransactionItemComponentCount = Core.ExtensionMethods.ToNullInt32(item.Value) ?? default(int);
                                break;
                            case "deleted":
                                // Convert.ToBoolean accepts "True" or "False" in any case and
                                // throws on anything else.
                                portalAccount.Deleted = Convert.ToBoolean(item.Value);
                                break;
                        }
                    }

                    // Only a new account is queued for insertion. SubmitChanges then writes either
                    // the insert or the edits to the tracked existing row.
                    if (insert)
                    {
                        dc.PortalStatsAccounts.InsertOnSubmit(portalAccount);
                    }
                    dc.SubmitChanges();
                }
                catch (Exception ex)
                {
                    LogHelper.LogEventTo4Net(string.Format("ExternalZalroniaLiveHelper.UpdatePortalStatsAccount() Id {0}, Table {1}, Error {2}", msg.Identifier, msg.Table, ex.Message + " " + ex.StackTrace));
                }
            }
        }

        /// <summary>
        /// Same upsert flow as UpdatePortalStatsAccount, for a portal stats address. The
        /// "portalstataccountid" item links it to its account.
        /// </summary>
        public static void UpdatePortalStatsAddress(long msgId, string user, ZalroniaDataContext dc)
        {
            var msg = dc.ExternalMsgs.SingleOrDefault(m => !m.Deleted && m.Id == msgId);
            if (msg != null && Core.ExtensionMethods.ToNullInt32(msg.Identifier) != null)
            {
                try
                {
                    bool insert = false;
                    var portalAddress = dc.PortalStatsAddresses.FirstOrDefault(p => p.Id == Convert.ToInt32(msg.Identifier));
                    if (portalAddress == null)
                    {
                        insert = true;
                        portalAddress = new PortalStatsAddress();
                    }

                    portalAddress.Id = Convert.ToInt64(msg.Identifier);
                    
                    var items = msg.ExternalMsgItems.Where(a => !a.Deleted);
                    foreach (var item in items)
                    {
                        switch (item.Key.ToLower())
                        {
                            case "portalstataccountid":
                                portalAddress.PortalStatsAccountId = Convert.ToInt32(item.Value);
                                break;
                            case "addresszalroniaid":
                                portalAddress.AddressId = Convert.ToInt32(item.Value);
                                break;
                            case "addressno":
                                portalAddress.AddressNo = item.Value;
                                break;
                            case "addressname":
                                portalAddress.AddressName = item.Value;
                                break;
                            case "transactioncount":
                                portalAddress.TransactionCount = Core.ExtensionMethods.ToNullInt32(item.Value) ?? default(int);
                                break;
                            case "transactionitemcount":
                                portalAddress.TransactionItemCount = Core.ExtensionMethods.ToNullInt32(item.Value) ?? default(int);
                                break;
                            case "transactionitemcomponentcount":
                                portalAddress.TransactionItemComponentCount = Core.ExtensionMethods.ToNullInt32(item.Value) ?? default(int);
                                break;
                            case "deleted":
                                portalAddress.Deleted = Convert.ToBoolean(item.Value);
                                break;
                        }
                    }

                    if (insert)
                    {
                        dc.PortalStatsAddresses.InsertOnSubmit(portalAddress);
                    }
                    dc.SubmitChanges();
                }
                catch (Exception ex)
                {
                    LogHelper.LogEventTo4Net(string.Format("ExternalZalroniaLiveHelper.UpdatePortalStatsAddress() Id {0}, Table {1}, Error {2}", msg.Identifier, msg.Table, ex.Message + " " + ex.StackTrace));
                }
            }
        }

        /// <summary>
        /// Queues a password-reset record for one portal user. wscreatedby is both the "user" field
        /// in the record and the creator passed to SaveToQue. It reads nothing from the database
        /// first.
        /// </summary>
        public static void SendPortalUserPasswordReset(int portalUserId, string wscreatedby, ZalroniaDataContext dc)
        {
            var item = CreateHeaderSection(portalUserId, "w5portaluserpr", DataType.Normal);

            item.Items.Add(new ExchangeRecordItem
            {
                Name = "wid",
                Value = portalUserId.ToString()
            });

            item.Items.Add(new ExchangeRecordItem
            {
                Name = "user",
                Value = wscreatedby
            });

            SaveToQue(TargetType.Website, item, portalUserId.ToString(), wscreatedby, dc);
        }

        /// <summary>
        /// Runs each lookup sender in turn with the same creator and context. This order puts
        /// SendSiteStyleIconClear before SendSiteStyleIcons and SendProductTypes before
        /// SendProducts.
        /// </summary>
        public static void SendInitialLookups(string wscreatedby, ZalroniaDataContext dc)
        {
            SendCompanies(wscreatedby, dc);
            SendCompanyInfo(wscreatedby, dc);
            SendContactTypes(wscreatedby, dc);
            SendSettings(wscreatedby, dc);
            SendSiteStyleIconClear(wscreatedby, dc);
            SendSiteStyleIcons(wscreatedby, dc);
            SendVATCodes(wscreatedby, dc);
            SendVATRates(wscreatedby, dc);
            SendUnitOfSale(wscreatedby, dc);
            SendOutlets(wscreatedby, dc);
            SendProductTypes(wscreatedby, dc);
            SendProducts(wscreatedby, dc);
        }
    }
}
