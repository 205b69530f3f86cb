/*
 * Sends waste records to the SmartWaste web API and keeps the local link tables in step with it.
 * PostTransaction checks an invoiced waste-out line and resolves the records SmartWaste needs:
 * product, waste carrier, project phase, waste management route and waste destination. It then
 * builds a wasteItem, attaches zipped ticket images and creates or updates the item on the remote
 * side. PostSupplier and PostOutlet push a supplier as a waste carrier, or an outlet as a waste
 * destination, and record the returned remote ids locally. The Assign methods re-link an existing
 * carrier or destination to a project.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO.Compression;
using System.Linq;
using System.Web;
using FenbeNia.SmartWaste;
using Zalronia.Core;
using static FenbeNia.HttpPost;
using Zalronia.DataBase;
using ZalroniaStoreDatabase;

namespace FenbeNia.External.SmartWaste
{
    /// <summary>
    /// Extends the base SmartWaste helper, whose ApiUrl and wasteItem types are used throughout,
    /// with the create/update calls to the remote API.
    /// </summary>
    public class ExternalSmartWastePostHelper : ExternalSmartWasteHelper
    {
        /// <summary>
        /// Starts the rate list empty so the outlet lookup in PostTransaction finds nothing instead
        /// of failing when the caller supplies no rates.
        /// </summary>
        public ExternalSmartWastePostHelper() => OutletProductRecycleRates = new List<SmartWasteOutletRecycleRatesHelper.OutletProductRecycleRate>();

        /// <summary>
        /// Recycle rates per outlet code, set by the caller before PostTransaction; only the first
        /// entry matching the transaction's tip outlet code is used.
        /// </summary>
        public List<SmartWasteOutletRecycleRatesHelper.OutletProductRecycleRate> OutletProductRecycleRates { get; set; }

        /// <summary>
        /// Posts one transaction as a SmartWaste waste item for each linked company/project.
        /// Problems are collected in FailedMessages rather than thrown; an empty list with a
        /// SmartWasteId means the post succeeded.
        /// </summary>
        public PostTransactionResult PostTransaction(Config config, long transactionId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore, Transaction trans = null)
        {
            // Divisor applied to the net weight when the item has no components and its single
            // product comes from the waste type.
            int bay = 1000;
            PostTransactionResult result = new PostTransactionResult();

            // When no transaction is passed in, only one not yet marked as posted is loaded; a
            // caller-supplied transaction skips that check.
            if (trans == null)
                trans = dc.Transactions.SingleOrDefault(t => t.Id == transactionId && t.SmartWastePosted == null);

            if (trans != null)
            {
                // Number of days to wait after the invoice date before posting, with 3 as the
                // fallback when the setting gives no number.
                var daysAfterInvoiceToPost = SettingsHelper.LoadSetting("smartwaste_postdaysafterinvoice", dc).ToDefaultedInt32(3);
                // Only the first non-deleted waste-out line that has a dated invoice drives the
                // post; the other lines are ignored.
                var transactionItem = trans.TransactionItems.FirstOrDefault(ti => !ti.Deleted && ti.EventItemTypeId == (int)Zalronia.Core.Transaction.ItemType.WasteOut && ti.Invoice != null && ti.Invoice.InvoiceDate.HasValue);
                // With the default of 3 days, an invoice dated day D is eligible from day D+3
                // onward, because the comparison uses <=.
                if (transactionItem != null && transactionItem.Invoice.InvoiceDate.Value.AddDays(daysAfterInvoiceToPost) <= DateTime.Today)
                {
                    var transactionCompany = SmartWasteHelper.Get_CompanyAndProject_ForTransaction(transactionItem);
                    // The same filter is applied in the loop below; companies lacking either
                    // SmartWaste id are skipped silently, and only when none qualify is a message
                    // added.
                    if (transactionCompany.Any(cc => cc.SmartWasteCompanyId.HasValue && cc.SmartWasteProjectId.HasValue))
                    {
                        foreach (var company in transactionCompany.Where(cc => cc.SmartWasteCompanyId.HasValue && cc.SmartWasteProjectId.HasValue))
                        {
                            ExternalSmartWasteHelper.wasteItem w = new wasteItem();

                            var product = SmartWasteHelper.Get_SmartWasteProduct_ForProduct(transactionItem.ProductId, transactionItem.ProductCode, dc);

                            // A missing product only records a message; the early return further
                            // down stops the post, so product is known to be set where it is used
                            // for the skip size.
                            if (product == null || string.IsNullOrWhiteSpace(product.SmartWasteId))
                                result.FailedMessages.Add($"No SmartWaste Product for {transactionItem.ProductCode}");

                            var postWaste = new PostResult();
                            // The supplier comes from the transaction's SupplierFromId and falls
                            // back to the default supplier setting; that same code is then used to
                            // look up the carrier and the supplier id.
                            var supplierCode = SupplierHelper.GetSupplierCodeFromId(trans.SupplierFromId, dc);
                            if (string.IsNullOrWhiteSpace(supplierCode))
                                supplierCode = SettingsHelper.LoadSetting("smartwaste_defaultsupplier", dc);
                            if (!string.IsNullOrWhiteSpace(supplierCode))
                            {
                                // Finds or creates the SmartWaste waste carrier for this supplier
                                // under the company and project; the returned id is later sent
                                // both on the item and to the destination lookup.
                                postWaste = SmartWasteHelper.Get_SmartWasteWasteCarrier_ForSupplier(config, company.SmartWasteCompanyId.Value, company.SmartWasteProjectId.Value, supplierCode, user, dc, dcStore);
                                if (!string.IsNullOrEmpty(postWaste.Message))
                                    result.FailedMessages.Add(postWaste.Message);
                                else if (string.IsNullOrWhiteSpace(postWaste.ReturnedId))
                                    result.FailedMessages.Add($"Could not find or create SmartWaste Waste Carrier for supplier {supplierCode}");
                            }
                            else
                                result.FailedMessages.Add("No supplier on transaction and no default in System Settings");

                            // The project phase is resolved from the transaction's phase, address
                            // and event time; it must carry a SmartWaste phase id.
                            var projectPhase = ProjectPhaseHelper.Get_ProjectPhase_ForTransaction(trans.ProjectPhase, trans.AddressId, trans.EventTimestamp, dc);

                            if (projectPhase == null || string.IsNullOrWhiteSpace(projectPhase.SmartWasteProjectPhaseId))
                                result.FailedMessages.Add($"Address and/or Transaction need a Project Phase with a SmartWaste Id");

                            // The route from the outlet waste ratio takes priority; when it cannot
                            // be looked up, the waste type's own route is used instead.
                            int? wmr = null;
                            var supplierId = SupplierHelper.GetSupplierIdFromCode(supplierCode, dc);
                            if (transactionItem.ProductId.HasValue && supplierId.HasValue)
                                wmr = OutletWasteRatioHelper.GetSmartWasteWasteManagementRoute(transactionItem.ProductId.Value, supplierId.Value, trans.TipOutletId, dc);

                            var ticketItemWaste = ProductHelper.GetProductFromCode(transactionItem.WasteType, dc);

                            // A missing waste type and a missing route are both recorded here, so
                            // the later fallback to the waste type's route never runs with a null
                            // waste type.
                            if (ticketItemWaste == null)
                                result.FailedMessages.Add($"Waste Type not found {transactionItem.WasteType}");
                            else if (!wmr.HasValue && !ticketItemWaste.SmartWasteWasteManagementRoute.HasValue)
                                result.FailedMessages.Add($"Outlet Waste Ratio lookup and Waste Type don't have a SmartWaste Waste Management Route");

                            w.wasteProducts = new List<wasteProductType>();

                            var postOutletRateParams = new PostOutletRateParams()
                            {
                                Date = transactionItem.Transaction.EventTimestamp
                            };

                            // Deleted components are left out; when any components remain, each
                            // one becomes its own waste product line.
                            var transactionItemComponents = transactionItem.TransactionItemComponents.Where(tic => !tic.Deleted).ToArray();
                            if (transactionItemComponents != null && transactionItemComponents.Any())
                                foreach (var transactionItemComponent in transactionItemComponents)
                                {
                                    var smartWasteProduct = SmartWasteHelper.Get_SmartWasteProduct_ForProduct(transactionItemComponent.ProductId, transactionItemComponent.Name, dc);
                                    if (smartWasteProduct == null || string.IsNullOrWhiteSpace(smartWasteProduct.SmartWasteId))
                                        result.FailedMessages.Add($"Could not find SmartWaste Product for component {transactionItemComponent.Name}");
                                    else
                                    {
                                        // Component tonnage is the quantity divided by 1000 and
                                        // rounded half away from zero to two places; for example,
                                        // 1235 becomes 1.235, which rounds to "1.24".
                                        w.wasteProducts.Add(new wasteProductType()
                                        {
                                            wasteProductID = smartWasteProduct.SmartWasteId,
                                            tonnage = string.Format("{0:0.00}", Math.Round((transactionItemComponent.Quantity ?? 0) / 1000, 2, MidpointRounding.AwayFromZero))
                                        });
                                        postOutletRateParams.ProductIds.Add(transactionItemComponent.ProductId);
                                    }
                                }
                            else if (ticketItemWaste != null)
                            {
                                if (!wmr.HasValue)
                                    wmr = ticketItemWaste.SmartWasteWasteManagementRoute;

                                var smartWasteProduct = SmartWasteHelper.Get_SmartWasteProduct_ForProduct(ticketItemWaste.Id, ticketItemWaste.Code, dc);

                                if (smartWasteProduct == null || string.IsNullOrWhiteSpace(smartWasteProduct.SmartWasteId))
                                    result.FailedMessages.Add($"Could not find SmartWaste Product for waste type {ticketItemWaste.Code}");
                                else
                                {
                                    // This tonnage is not rounded; for example, a net weight of
                                    // 2345 gives 2.345 as text, while a null or non-positive
                                    // weight gives "0".
                                    w.wasteProducts.Add(new wasteProductType()
                                    {
                                        wasteProductID = smartWasteProduct.SmartWasteId,
                                        tonnage = ((transactionItem.Netweight > 0) ? transactionItem.Netweight / bay : (decimal?)0).ToString()
                                    });
                                    postOutletRateParams.ProductIds.Add(ticketItemWaste.Id);
                                }
                            }

                            var postRate = new PostResult();
                            if (!string.IsNullOrWhiteSpace(trans.TipOutletCode))
                            {
                                // Picks the first configured rate set for the tip outlet; with no
                                // match, null rates are passed on.
                                var recycleRate = OutletProductRecycleRates.FirstOrDefault(a => a.OutletCode == trans.TipOutletCode);

                                // Finds or creates the waste destination for the tip outlet,
                                // parented on the carrier id resolved above.
                                postRate = SmartWasteHelper.Get_SmartWasteWasteDestination_ForOutlet(config, company.SmartWasteCompanyId.Value, company.SmartWasteProjectId.Value, trans.TipOutletCode, postWaste.ReturnedId, recycleRate?.Rates, user, dc);

                                if (postRate != null && !String.IsNullOrEmpty(postRate.Message))
                                {
                                    // An Unauthorized reply gets an extra hint message added ahead
                                    // of the raw reply text.
                                    if (postRate.Message.Contains("Unauthorized"))
                                        result.FailedMessages.Add("Potential mismatch of SW Waste Destination and Outlet link, please clear down SW Waste Destination for the outlet");

                                    result.FailedMessages.Add(postRate.Message);
                                }
                                else if (postRate == null || string.IsNullOrWhiteSpace(postRate.ReturnedId))
                                    result.FailedMessages.Add($"Could not find or create SmartWaste Waste Destination for tip outlet {trans.TipOutletCode}");
                            }
                            else
                                result.FailedMessages.Add("No tip outlet set");

                            // Any message so far, including ones from earlier companies in this
                            // loop, ends the whole call here, so no later company is posted.
                            if (result.FailedMessages.Any()) return result;

                            // The date is written day/month/year without zero padding; day 5 of
                            // month 3 gives "5/3/" followed by the year.
                            w.dateEntered = $"{trans.EventTimestamp.Value.Day}/{trans.EventTimestamp.Value.Month}/{trans.EventTimestamp.Value.Year}";
                            w.wasteTransferNote = trans.TicketNo;
                            w.numberOfContainers = "1";
                            // Overall tonnage is the net weight divided by 1000 and rounded half
                            // away from zero to two places; for example, 2345 gives "2.35", and
                            // null gives "0.00".
                            w.overallTonnage = string.Format("{0:0.00}", Math.Round((transactionItem.Netweight ?? 0) / 1000, 2, MidpointRounding.AwayFromZero));

                            w.skipSize = new skipSize() { skipSizeID = product.SmartWasteId };
                            w.wasteCarrier = new wasteCarrier() { carrierID = postWaste.ReturnedId };
                            w.wasteDestination = new wasteDestination() { destinationID = postRate.ReturnedId };
                            w.projectPhase = new projectPhase() { projectPhaseID = projectPhase.SmartWasteProjectPhaseId };
                            w.wasteManagementLocation = new wasteManagementLocation() { wasteManagementLocationID = 2.ToString() };
                            // At this point ticketItemWaste is known to be non-null, because a
                            // missing waste type would have caused the early return.
                            w.wasteManagementRoute = new wasteManagementRoute() { wasteManagementRouteID = (wmr ?? ticketItemWaste.SmartWasteWasteManagementRoute).ToString() };

                            // An existing SmartWaste id on the transaction marks this as an
                            // update; the same check below chooses PUT over POST.
                            if (!string.IsNullOrWhiteSpace(transactionItem.Transaction.SmartWasteId))
                                w.wasteID = transactionItem.Transaction.SmartWasteId;

                            // JSON null values are swapped for empty strings before the payload is
                            // sent.
                            string jWasteItem = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(w);
                            if (!String.IsNullOrEmpty(jWasteItem)) jWasteItem = jWasteItem.Replace("null", "\"\"");

                            List<HttpFile> files = new List<HttpFile>();
                            // Collects the transaction's skip ticket images of the
                            // weighing/loading ticket type that are not deleted and not internal.
                            var images = dcStore.Images.Where(i => i.Deleted == false && i.Internal == false && i.LookupId == trans.SkipTicketId && i.Type == (int)StoreType.WeighingLoadingTicket);
                            if (images != null && images.Any())
                            {
                                // All matching images are packed into a single zip sent as one
                                // "file" part named after the ticket number.
                                using (var memoryStream = new System.IO.MemoryStream())
                                {
                                    using (var archive = new ZipArchive(memoryStream, ZipArchiveMode.Update, false))
                                    {
                                        foreach (var image in images)
                                        {
                                            var zipArchiveEntry = archive.CreateEntry(image.Name);
                                            using (var s = zipArchiveEntry.Open())
                                            {
                                                s.Write(image.ImageData, 0, image.ImageData.Length);
                                            }
                                        }
                                    }
                                    // The zip is read only after the archive's using block has
                                    // disposed it, which writes the complete archive into the
                                    // stream; MemoryStream.ToArray still works once the stream is
                                    // closed.
                                    files.Add(new HttpFile()
                                    {
                                        Name = "file",
                                        Filename = $"{trans.TicketNo}.zip",
                                        ContentType = "application/zip",
                                        Data = memoryStream.ToArray()
                                    });
                                }
                            }

                            var urlResult = "";
                            // PUT updates the existing waste item by its id; otherwise POST
                            // creates a new one and the reply carries the new id.
                            if (!string.IsNullOrWhiteSpace(transactionItem.Transaction.SmartWasteId))
                            {
                                string putUrl = $"{ApiUrl}/{company.CompanyId}/projects/{company.ProjectId}/waste-items/{transactionItem.Transaction.SmartWasteId}.xml?authToken={config.AuthToken}&username={config.Username}";
                                urlResult = HttpPut.PutData(putUrl, "wasteItem", jWasteItem, files.ToArray());
                            }
                            else
                            {
                                string postUrl = $"{ApiUrl}/{company.CompanyId}/projects/{company.ProjectId}/waste-items.xml?authToken={config.AuthToken}&username={config.Username}";
                                urlResult = HttpPost.PostData(postUrl, "wasteItem", jWasteItem, null, files.ToArray());
                            }

                            if (!string.IsNullOrWhiteSpace(urlResult))
                            {
                                var parsed = true;
                                try
                                {
                                    var document = new System.Xml.XmlDocument();
                                    document.LoadXml(urlResult);
                                    // The id is read as the inner text of the first child of the
                                    // second top-level node, which is the root element when the
                                    // reply begins with an XML declaration; each company
                                    // overwrites the previous value.
                                    result.SmartWasteId = document.ChildNodes[1].ChildNodes[0].InnerText;
                                }
                                catch (Exception)
                                {
                                    // Any reply that does not load as XML or lacks that node is
                                    // reported with the raw reply text.
                                    parsed = false;
                                }

                                if (!parsed)
                                    result.FailedMessages.Add($"Message from SmartWaste: {urlResult}");
                            }
                        }
                    }
                    else
                        result.FailedMessages.Add("Could not find company or project");
                }
                else
                    result.FailedMessages.Add("Not posting, item not found, not invoiced or invoice date not in range yet.");
            }
            else
                result.FailedMessages.Add("Transaction not found");

            return result;
        }

        /// <summary>
        /// Sometimes we want to post a supplier from something outside Smart Waste such as the Portal so useful to have this as it's own object, public static
        /// </summary>
        public static PostResult PostSupplier(Config config, int supplierId, int companyId, int projectId, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcStore)
        {
            // When the supplier is not found, the result is returned with all of its fields null.
            var result = new PostResult();

            var supplier = SupplierHelper.GetSupplierFromId(supplierId, dc);

            if (supplier != null)
            {
                try
                {
                    // Null address parts are sent as empty strings; carrierID starts empty and is
                    // filled in only when a local link already exists.
                    var wasteCarrier = new wasteCarrier()
                    {
                        carrierName = supplier.Name ?? "",
                        address1 = supplier.Address1 ?? "",
                        address2 = supplier.Address2 ?? "",
                        town = supplier.Town ?? "",
                        county = supplier.County ?? "",
                        postcode = supplier.Postcode ?? "",
                        carrierID = "",
                        wasteTransferNoteStorage = ""
                    };

                    List<HttpFile> files = new List<HttpFile>();
                    // Only non-deleted supplier licence documents flagged for SmartWaste are sent,
                    // each as both a licence entry and an attached file.
                    var documents = dcStore.Documents.Where(d => d.Deleted == false && d.SendToSmartWaste == true && d.Type == (int)Zalronia.Core.StoreType.SupplierLicense && d.LookupId == supplier.Id.ToString());
                    foreach (var document in documents)
                    {
                        // Each licence uses the document's file name as its number and evidence
                        // file, with an issue date of now and an expiry 30 years later.
                        wasteCarrier.licences.Add(new wasteCarrier.licence() { licenceNumber = document.Filenname, licenceIssueDate = DateTime.Now.ToShortDateString(), licenceExpiryDate = DateTime.Now.AddYears(30).ToShortDateString(), evidenceFilename = document.Filenname });
                        files.Add(new HttpFile()
                        {
                            Name = "file",
                            Filename = document.Filenname,
                            ContentType = document.ContentType,
                            Data = document.Data
                        });
                    }

                    // A non-deleted local carrier link for this supplier and SmartWaste company
                    // chooses an update of that carrier over creating a new one.
                    var carrierID = dc.SmartWasteWasteCarriers.Where(a => a.Deleted == false && a.SupplierId == supplier.Id && a.SmartWasteCompanyId == companyId).Select(a => a.CarrierId).FirstOrDefault();
                    if (!string.IsNullOrWhiteSpace(carrierID)) wasteCarrier.carrierID = carrierID;

                    string jCarrierItem = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(wasteCarrier);

                    string urlResult = "";
                    if (!string.IsNullOrWhiteSpace(carrierID))
                    {
                        // The local company and project ids are mapped to their SmartWaste
                        // references when the URL is built.
                        string postUrl = $"{ApiUrl}/{SmartWasteHelper.Get_SmartWasteCompany_CompanyId(companyId, dc)}/projects/{SmartWasteHelper.Get_SmartWasteProject_ProjectId(projectId, dc)}/waste-carriers/{carrierID}.xml?authToken={config.AuthToken}&username={config.Username}";
                        urlResult = HttpPut.PutData(postUrl, "wasteCarrier", jCarrierItem, files.ToArray());
                    }
                    else
                    {
                        string postUrl = $"{ApiUrl}/{SmartWasteHelper.Get_SmartWasteCompany_CompanyId(companyId, dc)}/projects/{SmartWasteHelper.Get_SmartWasteProject_ProjectId(projectId, dc)}/waste-carriers.xml?authToken={config.AuthToken}&username={config.Username}";
                        urlResult = HttpPost.PostData(postUrl, "wasteCarrier", jCarrierItem, null, files.ToArray());
                    }

                    if (!string.IsNullOrEmpty(urlResult))
                    {
                        var document = new System.Xml.XmlDocument();
                        document.LoadXml(urlResult);
                        // A reply without a carrierID element throws here and ends up in the catch
                        // below, which logs the failure.
                        carrierID = document.GetElementsByTagName("carrierID")[0].InnerText;

                        // Stores or refreshes the local link between the supplier and the carrier
                        // id; both ids are returned only when a local id comes back.
                        var id = SmartWasteHelper.CreateUpdate_SmartWasteWasteCarrier(supplier.Id, companyId, carrierID, user, dc);
                        if (id.HasValue)
                        {
                            result.ZalroniaId = id;
                            result.ReturnedId = carrierID;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Failures are returned in Message, and also written to the application log
                    // under the supplier id and to the error log.
                    result.Message = string.Format("Error during supplier {0} post: {1}", supplier.Code, ex.Message);
                    LogHelper.Log(LogAction.Error, "Supplier failed to sync with SmartWaste, check document file sizes", null, null, supplier.Id.ToString(), LogType.SupplierForSmartWasteSyncFailed, dc);
                    LogHelper.LogErrorTo4Net(string.Format("An error occurred in ExternalSmartWasteHelper.PostSupplier(): Supplier code {0}, the Waste Carrier for this supplier may have been removed from SmartWaste\r\n{1}\r\n{2}\r\n{3}", supplier.Code, ex.Message, ex.StackTrace, ex.Source));
                }
            }

            return result;
        }

        /// <summary>
        /// If a Waste Carrier has been removed from a company/project then it needs to be linked up again
        /// </summary>
        public static string AssignsupplierToProject(Config config, int companyId, int projectId, string supplierCode, int carrierId, ZalroniaDataContext dc)
        {
            // Returns an empty string for either accepted reply text, the raw reply for anything
            // else, and a formatted message if the call throws.
            var result = "";

            try
            {
                string postUrl = $"{ApiUrl}/{SmartWasteHelper.Get_SmartWasteCompany_CompanyId(companyId, dc)}/projects/{SmartWasteHelper.Get_SmartWasteProject_ProjectId(projectId, dc)}/waste-carriers/{carrierId}?authToken={config.AuthToken}&username={config.Username}";
                // The carrier is assigned by a POST with no body, and the URL has no .xml suffix.
                result = HttpPost.NoDataPost(postUrl);
                if (result == "Carrier is already assigned to project." || result == "{\"success\":true}")
                    return "";
            }
            catch (Exception ex)
            {
                return string.Format("Error during supplier {0} assign to project {1}: {2}", supplierCode, projectId, ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Used to manually sync an outlet to the Smart Waste site should the outlet be successfully added / updated
        /// but the sync failed
        /// </summary>
        public static PostResult PostOutlet(Config config, int outletId, int companyId, int projectId, string destinationId, string wasteCarrierId, List<rate> rates, string user, ZalroniaDataContext dc)
        {
            // When the outlet is not found, the result is returned with all of its fields null.
            var result = new PostResult();
            var outlet = OutletHelper.GetOutletFromId(outletId, dc);

            if (outlet != null)
            {
                try
                {
                    // With no carrier id given, falls back to the local carrier link of the
                    // outlet's supplier for this company.
                    if (String.IsNullOrWhiteSpace(wasteCarrierId) && outlet.Supplier != null)
                        wasteCarrierId = dc.SmartWasteWasteCarriers.Where(wc => wc.Deleted == false && wc.SmartWasteCompanyId == companyId && wc.SupplierId == outlet.Supplier.Id).Select(wc => wc.CarrierId).FirstOrDefault();

                    // A destination must have a parent carrier, so the method stops here with a
                    // message rather than posting.
                    if (String.IsNullOrWhiteSpace(wasteCarrierId))
                    {
                        result.Message = "No waste carrier or outlet has no supplier, the supplier must be associated to a SmartWaste Waste Carrier";
                        return result;
                    }

                    var wasteDestination = new wasteDestination()
                    {
                        destinationName = outlet.Name,
                        parentCarrierID = wasteCarrierId
                    };

                    // With no destination id given, reuses the local destination for this outlet
                    // and company whose parent is the same carrier, so a different carrier leads
                    // to a new destination.
                    if (string.IsNullOrWhiteSpace(destinationId))
                        destinationId = dc.SmartWasteWasteDestinations.Where(a => a.Deleted == false && a.OutletId == outletId && a.SmartWasteCompanyId == companyId && (wasteCarrierId != null ? a.ParentWasteCarrierId == wasteCarrierId : a.ParentWasteCarrierId == null)).Select(a => a.DestinationId).FirstOrDefault();

                    if (!string.IsNullOrWhiteSpace(destinationId))
                        wasteDestination.destinationID = destinationId;

                    // Null rates become an empty list, so the payload sends no rate entries
                    // instead of a null value.
                    wasteDestination.rate = rates != null ? rates : new List<rate>();

                    string jDestinationItem = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(wasteDestination);
                    // JSON null values are swapped for empty strings, as in the waste item
                    // payload.
                    if (!String.IsNullOrEmpty(jDestinationItem)) jDestinationItem = jDestinationItem.Replace("null", "\"\"");

                    var companyReference = SmartWasteHelper.Get_SmartWasteCompany_CompanyId(companyId, dc);
                    var projectreference = SmartWasteHelper.Get_SmartWasteProject_ProjectId(projectId, dc);

                    var urlResult = "";
                    // A known destination id is updated with PUT; otherwise POST creates one, and
                    // no files are attached either way.
                    if (!string.IsNullOrWhiteSpace(wasteDestination.destinationID))
                    {
                        var putUrl = $"{ApiUrl}/{companyReference}/projects/{projectreference}/waste-destinations/{wasteDestination.destinationID}.xml?authToken={config.AuthToken}&username={config.Username}";

                        urlResult = HttpPut.PutData(putUrl, "wasteDestination", jDestinationItem, null);
                    }
                    else
                    {
                        string postUrl = $"{ApiUrl}/{companyReference}/projects/{projectreference}/waste-destinations.xml?authToken={config.AuthToken}&username={config.Username}";
                        urlResult = HttpPost.PostData(postUrl, "wasteDestination", jDestinationItem, null, null);
                    }

                    if (!string.IsNullOrEmpty(urlResult))
                    {
                        var document = new System.Xml.XmlDocument();
                        document.LoadXml(urlResult);
                        // A reply without a destinationID element throws here and is caught below,
                        // which logs the failure.
                        destinationId = document.GetElementsByTagName("destinationID")[0].InnerText;

                        // Stores the link between the outlet, the company, the destination and its
                        // parent carrier; the ids are returned only when a local id comes back.
                        var id = SmartWasteHelper.CreateUpdate_SmartWasteWasteDestination(outlet.Id, companyId, destinationId, wasteCarrierId, user, dc);
                        if (id.HasValue)
                        {
                            result.ZalroniaId = id;
                            result.ReturnedId = destinationId;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // The error is returned in Message and written to the error log together with
                    // the outlet code.
                    result.Message = string.Format("Error during outlet {0} post: {1}", outlet.Code, ex.Message);
                    LogHelper.LogErrorTo4Net(string.Format("An error occurred in ExternalSmartWasteHelper.PostOutlet(): Outlet code {0}, the waste destination for this outlet may have been removed from SmartWaste\r\n{1}\r\n{2}\r\n{3}", outlet.Code, ex.Message, ex.StackTrace, ex.Source));
                }
            }

            return result;
        }

        /// <summary>
        /// If a Waste Destination has been removed from a company/project then it needs to be linked up again
        /// </summary>
        public static string AssignOutletToProject(Config config, int companyId, int projectId, string outletCode, int wasteDestinationId, ZalroniaDataContext dc)
        {
            // Follows the same reply handling as AssignsupplierToProject: an empty string on an
            // accepted reply, otherwise the raw reply or an error message.
            var result = "";

            try
            {
                string postUrl = $"{ApiUrl}/{SmartWasteHelper.Get_SmartWasteCompany_CompanyId(companyId, dc)}/projects/{SmartWasteHelper.Get_SmartWasteProject_ProjectId(projectId, dc)}/waste-destinations/{wasteDestinationId}?authToken={config.AuthToken}&username={config.Username}";
                result = HttpPost.NoDataPost(postUrl);
                if (result == "Waste Destination is already assigned to project." || result == "{\"success\":true}")
                    return "";
            }
            catch (Exception ex)
            {
                return string.Format("Error during outlet {0} assign to project {1}: {2}", outletCode, projectId, ex.Message);
            }

            return result;
        }

        /// <summary>
        /// Carries an event date together with the product ids of the lines added to a waste item;
        /// the list starts empty.
        /// </summary>
        public class PostOutletRateParams
        {
            public PostOutletRateParams() => ProductIds = new List<int>();

            public DateTime? Date { get; set; }
            public List<int> ProductIds { get; set; }
        }

        /// <summary>
        /// Outcome of PostTransaction: SmartWasteId is set from the last parsed reply, and
        /// FailedMessages collects every problem met.
        /// </summary>
        public class PostTransactionResult
        {
            public PostTransactionResult() => FailedMessages = new List<string>();

            public string SmartWasteId { get; set; }
            public List<string> FailedMessages { get; set; }
        }

        /// <summary>
        /// One group of items awaiting posting that share the same SmartWaste user id, which may be
        /// null.
        /// </summary>
        public class TransactionItemsForPost
        {
            public int? SmartWasteUserId { get; set; }
            public IEnumerable<TransactionItem> TransactionItems { get; set; }
        }

        /// <summary>
        /// ZalroniaId is the id of the local link row, ReturnedId is the id SmartWaste returned,
        /// and Message holds an error text.
        /// </summary>
        public class PostResult
        {
            public int? ZalroniaId { get; set; }
            public string ReturnedId { get; set; }
            public string Message { get; set; }
        }

        /// <summary>
        /// Fetches the items still to be posted and groups them by the first non-deleted SmartWaste
        /// user account on each transaction's account; items without such an account fall under a
        /// null key.
        /// </summary>
        public static IEnumerable<TransactionItemsForPost> Get_TransactionsItemsForPost(ZalroniaDataContext dc) =>
            SmartWasteTransactionHelper.Get_Transactions(new SmartWasteTransactionHelper.TransactionSearchParams() { ToBePosted = true }, dc)
            .Select(ti => new { TransactionItem = ti, SmartWasteUserId = ti.Transaction.Account.SmartWasteUserAccounts.Where(a => a.Deleted == false).Select(a => (int?)a.SmartWasteUserId).FirstOrDefault() })
            .GroupBy(ti => ti.SmartWasteUserId)
            .Select(g => new TransactionItemsForPost() { SmartWasteUserId = g.Key, TransactionItems = g.Select(a => a.TransactionItem) });
    }
}
