/*
 * Imports weighbridge data from an external SQL Server database, in either of two schemas (version
 * 3 and version 4), into the local data context. ProcessDataInVer3 or ProcessDataInVer4 reads the
 * run settings, fills the shared static date window and schema name, optionally imports product
 * types, products, hauliers, vehicles and accounts, and then imports completed weighings. Each
 * weighing row is copied into a WinWeighFields object, whose SetIdentifiersAndPerformChecks
 * resolves local ids and collects validation messages. A valid row goes first to
 * CreateMaterialOrderTransaction, which returns null when the row has no booking reference, and
 * then to CreateWeighbridgeTransaction; each builds a weighbridge job, completes it and adjusts
 * the resulting transactions. UpdatedProcessedExportStatus writes each ticket's progress to a
 * status table in the external database, which the job queries read to skip finished tickets, and
 * keeps the local exception rows in step.
 */
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ZalroniaStoreDatabase;
using FenbeNia.Lookups;
using FenbeNia.Prices;
using FenbeNia.External;
using FenbeNia.Messaging;
using Zalronia.Core;
using WeighbridgeCore = Zalronia.Core.Modules.Weighbridge;

namespace FenbeNia.Modules.Weighbridge
{
    /// <summary>
    /// All members are static, and the private static fields hold the state of one import run. The
    /// Process methods write that state and the query builders read it, so a Process method must
    /// run before any of the Get methods that build date-filtered or schema-qualified SQL.
    /// </summary>
    public class WeighbridgeWinWeighHelper
    {
        private static string User = "WinWeighImport";
        /// <summary>
        /// Lower bound of the fetch window, as date text that the queries place inside Cast('...'
        /// As DateTime). It is set by ProcessDataInVer3 and ProcessDataInVer4 and stays null until
        /// one of them runs.
        /// </summary>
        private static string GetJobsFromDate = null;
        /// <summary>
        /// A complete SQL fragment, starting with AND, that limits the second timestamp to before
        /// the upper bound. The job queries append it as it stands, so it has to name the column of
        /// the schema being read.
        /// </summary>
        private static string GetJobsToDate = null;
        /// <summary>
        /// Schema name that adjustSchema puts into version 4 queries. ProcessDataInVer4 overwrites
        /// it from the winweigh4dbschema setting on every run; an empty setting makes adjustSchema
        /// use dbo instead.
        /// </summary>
        private static string v4Schema = "Flexpoint";

        /// <summary>
        /// Carries one weighing row from either schema together with the local records and ids
        /// found from its codes. The job import fills the raw fields from the reader, calls
        /// SetIdentifiersAndPerformChecks once, and then hands the object to the create methods,
        /// which read both the raw text and the resolved entities.
        /// </summary>
        public class WinWeighFields
        {

            /// <summary>
            /// Data context given to the constructor; every lookup in
            /// SetIdentifiersAndPerformChecks runs against it, so the entities it finds belong to
            /// the same context that the create methods later submit.
            /// </summary>
            private ZalroniaDataContext dc;
            /// <summary>
            /// Unit code used to resolve UnitId. CreateMaterialOrderTransaction replaces it with
            /// the order item's unit only after the checks have run, so UnitId keeps the unit found
            /// from this default.
            /// </summary>
            public string UnitCode = "KG";
            /// <summary>
            /// Unit code taken from the version 4 row. Version 3 rows keep this default, so their
            /// Quantity is always the net weight divided by 1000; only the value P switches
            /// Quantity to the package count in WW4Quantity.
            /// </summary>
            public string WW4UnitCode = "T";

            /// <summary>
            /// Starts VatRate at 20. Version 3 rows overwrite it from BTWPERCENTAGE when that
            /// column has a value; version 4 rows keep 20.
            /// </summary>
            public WinWeighFields(ZalroniaDataContext dcp)
            {
                int taxLiveRate = 20;
                dc = dcp;
                this.VatRate = taxLiveRate; 
            }

            /// <summary>
            /// Resolves the row's codes to local records and builds InvalidFieldsMessage, so every
            /// raw field it reads (codes, Site, Plant, the corrected weights, WW4UnitCode,
            /// WW4Quantity) must be set before the call. Each failed check appends its own line
            /// starting with \r, and callers treat any non-empty message as a rejected row.
            /// Account, address, vehicle and product ids are set only when their lookup returns a
            /// record, so a miss leaves them null.
            /// </summary>
            public void SetIdentifiersAndPerformChecks()
            {
                
                
               // Haulier code is resolved without a check, so an unknown haulier does not reject
               // the row here; CreateMaterialOrderTransaction later compares this id with the
               // order item's haulier.
               this.HaulierId = SupplierHelper.GetHaulierIdFromCode(this.HaulierCode, dc);
                // An EWC of N/A in any letter case counts as no EWC. This matters below, because
                // an empty EWC selects a different outlet activity and skips the EWC capability
                // check.
                if (!string.IsNullOrEmpty(this.EWCCode) && this.EWCCode.ToUpper() == "N/A")
                {
                    this.EWCCode = "";
                }
                // The EWC id is looked up only for a non-empty code, so rows without an EWC keep
                // EWCCodeId null, and that null is passed on to the weighbridge job item.
                if (!string.IsNullOrEmpty(this.EWCCode))
                this.EWCCodeId = EWCHelper.GetEWCIdFromCode(this.EWCCode, dc);
                // At this point UnitCode is still its default KG for every caller shown, so the
                // unit found is the KG unit.
                this.UnitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(UnitCode, dc, true);
                

                // Account lookup by the raw account code. The Account entity is kept as well as
                // its id because CreateWeighbridgeTransaction reads its price group and cash-sale
                // flag.
                this.Account = AccountHelper.GetAccountFromAccountNo(this.AccountCode, dc);
                if (this.Account != null)
                {
                    this.AccountId = this.Account.Id;
                }
                // Only an address that is not deleted and whose link to this account has no end
                // date is accepted. The address number must equal the stored AddressNo exactly;
                // the first such link wins.
                this.Address = dc.AccountAddresses.Where(x => x.AccountId == this.AccountId && x.EndDate == null && x.Address.AddressNo == this.AddressNo && x.Address.Deleted == false).Select(x => x.Address).FirstOrDefault();
                if (this.Address != null)
                {
                    this.AddressId = this.Address.Id;
                    // Update AddressNo to ensure any trim or name change will be correct once 
                    // the transaction has been processed
                    this.AddressNo = this.Address.AddressNo;
                }

                // Vehicle lookup by registration; the entity is kept so the create methods can
                // read the vehicle's default driver name.
                this.Vehicle = VehicleHelper.GetVehicleFromReg(this.VehicleReg, dc);
                if (this.Vehicle != null)
                {
                    this.VehicleId = this.Vehicle.Id;
                }

                // Product lookup by code; the entity is kept because both create methods pass it
                // to the VAT exemption check.
                this.Product = ProductHelper.GetProductFromCode(this.ProductCode, dc);
                if (this.Product != null)
                {
                    this.ProductId = this.Product.Id;
                }

                // The checks only append, so one row can report several problems in a single
                // message, each on its own line. InvalidFieldsMessage starts null, and appending
                // to null in C# gives just the new text.
                if (!this.AccountId.HasValue) this.InvalidFieldsMessage = this.InvalidFieldsMessage + string.Format("\rAccount '{0}' not found", this.AccountCode);
                // The account is reported as [unknown] when the account lookup failed, so the
                // message can still be built without reading a null Account.
                if (!this.AddressId.HasValue) this.InvalidFieldsMessage = this.InvalidFieldsMessage + string.Format("\rAddress location '{0}' not found for customer account {1}", this.AddressNo, Account != null ? this.Account.AccountNo : "[unknown]");
                if (!this.ProductId.HasValue) this.InvalidFieldsMessage = this.InvalidFieldsMessage + string.Format("\rProduct '{0}' not found", this.ProductCode);
                // Only version 4 rows can set WW4UnitCode to P. With P the quantity is the package
                // count, so a missing WW4Quantity rejects the row rather than letting Quantity
                // import it as 0.
                if (WW4UnitCode == "P" && !this.WW4Quantity.HasValue) this.InvalidFieldsMessage = this.InvalidFieldsMessage + string.Format("\rQuantity is null for ticket '{0}' at outlet '{1}'", this.TicketNo, this.Site.Name);
                // Chooses the outlet from the corrected weights and the EWC: first weight at least
                // the second with no EWC looks for activity code T, with an EWC W; a lighter first
                // weight looks for Q without an EWC and O with one. Example: 18000 then 8000 with
                // an EWC looks for a W outlet. In every branch the outlet must not be deleted, its
                // ExternalSystemId must equal Site.SiteId, and its Plant must be empty or equal
                // Plant; the first match wins.
                if (this.CorrectedWeight1 >= this.CorrectedWeight2)
                {
                    if (string.IsNullOrEmpty(this.EWCCode))
                    {
                        // An outlet with no Plant matches any row; an outlet with a Plant matches
                        // only rows with that exact Plant, so a row with an empty Plant can only
                        // use outlets without one.
                        this.Outlet = dc.Outlets.Where(o => o.Deleted == false &&
                                                            o.ExternalSystemId == this.Site.SiteId &&
                                                            (o.ActivityId.HasValue && o.ActivityCode.Code.Trim() == "T" && ((o.Plant == null || o.Plant == "") ? true : o.Plant == this.Plant))).FirstOrDefault();
                    }
                    else
                    {
                        this.Outlet = dc.Outlets.Where(o => o.Deleted == false &&
                                                            o.ExternalSystemId == this.Site.SiteId &&
                                                            (o.ActivityId.HasValue && o.ActivityCode.Code.Trim() == "W" && ((o.Plant == null || o.Plant == "") ? true : o.Plant == this.Plant))).FirstOrDefault();
                    }


                }
                else
                {
                    if (string.IsNullOrEmpty(this.EWCCode))
                    {
                        this.Outlet = dc.Outlets.Where(o => o.Deleted == false &&
                                                            o.ExternalSystemId == this.Site.SiteId &&
                                                            (o.ActivityId.HasValue && o.ActivityCode.Code.Trim() == "Q" && ((o.Plant == null || o.Plant == "") ? true : o.Plant == this.Plant))).FirstOrDefault();
                    }
                    else
                    {
                        this.Outlet = dc.Outlets.Where(o => o.Deleted == false &&
                                                            o.ExternalSystemId == this.Site.SiteId &&
                                                            (o.ActivityId.HasValue && o.ActivityCode.Code.Trim() == "O" && ((o.Plant == null || o.Plant == "") ? true : o.Plant == this.Plant))).FirstOrDefault();
                        
                    }
                }
                
                
               
                // OutletId is derived from Outlet, so this one check reports a failed search from
                // whichever of the four branches ran.
                if (!this.OutletId.HasValue) this.InvalidFieldsMessage = this.InvalidFieldsMessage + string.Format("\rOutlet '{0}' not found", this.Site.Name);
                // With an EWC and an outlet, the outlet must have a non-deleted waste activity for
                // that EWC. The ticket code is trimmed and has its spaces removed while the stored
                // code is only trimmed, so '17 05 04' is compared as '170504'.
                if (!string.IsNullOrEmpty(this.EWCCode) && this.OutletId.HasValue)
                {
                    if (!this.Outlet.WasteActivities.Where(x => x.Deleted == false && x.EwcCodeId.HasValue &&
                                                                x.EWCCode.Code.Trim() == this.EWCCode.Trim().Replace(" ", "")).Any())
                        this.InvalidFieldsMessage = this.InvalidFieldsMessage + string.Format("\r Ticket {0}: Outlet '{1}' cannot process EWC {2}", TicketNo, this.Outlet.Name, this.EWCCode);
                }
            }

            // The WeighbridgeWinWeighData class to obtain WinWeigh transaction data generic to both V3 and V4
            // it contains the DATA, plus useful functions to find ID's instead of spamming the process ....

            // The following field relates to the WeighbridgeJob Class .... 
            // these fields need to be added and/or set within the first file, later data
            // copied to the ProductNetMaterialData(ResultsList) to ensure all data is present
            // for the Wiegh and WaterMark etc. processes ....

            public long? TicketNo { get; set; }

            /// <summary>
            /// Filled by SetIdentifiersAndPerformChecks from VehicleReg; VehicleId is set only when
            /// a vehicle is found.
            /// </summary>
            public Vehicle Vehicle { get; set; }

            public int? VehicleId { get; set; }

            public string VehicleReg { get; set; }

            /// <summary>
            /// Resolved from HaulierCode; the material order path accepts the ticket when this
            /// equals the order item's haulier.
            /// </summary>
            public int? HaulierId { get; set; }

            public string HaulierCode { get; set; }


            /// <summary>
            /// Resolved from AccountCode and non-null whenever AccountId has a value, which
            /// CreateWeighbridgeTransaction relies on when it reads the price group.
            /// </summary>
            public Account Account { get; set; }

            public int? AccountId { get; set; }

            public string AccountCode { get; set; }

            // fine as an Address exists for a CustomerAccount
            public Address Address { get; set; }

            /// <summary>
            /// Set only when Address is found; both create methods use it to match orders or
            /// prices, and CreateWeighbridgeTransaction reads the zone from Address through it.
            /// </summary>
            public int? AddressId { get; set; }

            /// <summary>
            /// Read from the row's AddressNo column, which the job query picks from the origin or
            /// destination by weight order; SetIdentifiersAndPerformChecks replaces it with the
            /// stored value once the address is found.
            /// </summary>
            public string AddressNo { get; set; }  // Added 21/11/16 to Help Out Address Match for Material Orders ....


            /// <summary>
            /// Resolved from ProductCode; ProductId is what orders and prices are matched on.
            /// </summary>
            public Product Product { get; set; }

            public int? ProductId { get; set; }

            public string ProductCode { get; set; }

            /// <summary>
            /// Unit resolved from UnitCode, passed to the price lookup and to the standalone job
            /// item.
            /// </summary>
            public int? UnitId { get; set; }

            // This field effectively can be either a value in , or a WP4 that is 
            // a PackagesAmount .... the load quantity basically in either number of pacakges or a material quantity in tonnes,
            // Both present the same WinWeighField which we will need a new switch to handle .... 

            public decimal? WW4Quantity { get; set; }

            public string Origin { get; set; }

            public string Destination { get; set; }

            /// <summary>
            /// A non-empty value sends the row through the material order path, where it must equal
            /// an order's Reference1; an empty value makes CreateMaterialOrderTransaction return
            /// null.
            /// </summary>
            public string BookingRef { get; set; }

            public string CustomerOrderNo { get; set; }

            // WEIGHBRIDGE TRANSACTION DATE & INFORMATION ....
  

            public decimal Weight1 { get; set; }         //    WEIGHT_1, SCALE_1, SEQNO_1
                                                         //    TIMESTAMP_2
                                                         //    WEIGHT_2, SCALE_2, SEQNO_2
                                                         //   DIRECTION
            public string TimeIn { get; set; }      // TIMESTAMP_1
            /// <summary>
            /// Scale of the first weighing, from WEEGBRUG1 or SCALE_1, kept as text.
            /// </summary>
            public string WB1 { get; set; }
            /// <summary>
            /// Passed to the weighbridge job item as WeighbridgeTallyNo1; TallyNo2 goes to
            /// WeighbridgeTallyNo2.
            /// </summary>
            public string TallyNo1 { get; set; } // SEQNO_1

            /// <summary>
            /// Compared with Weight1 to set direction: Weight1 at least Weight2 gives In, otherwise
            /// Out, and the smaller of the two is passed as the tare weight. Example: 18000 then
            /// 8000 is In with tare 8000.
            /// </summary>
            public decimal Weight2 { get; set; }
            /// <summary>
            /// Text of the second timestamp, parsed as the time off site; it dates the jobs and
            /// transactions that are created.
            /// </summary>
            public string TimeOut { get; set; }     //  TIMESTAMP_2
            public string WB2 { get; set; }
            public string TallyNo2 { get; set; }

            /// <summary>
            /// Net weight as read from NETTO or NET; Quantity divides it by 1000, so 12500 gives
            /// 12.5.
            /// </summary>
            public decimal? NettWeight { get; set; }

            /// <summary>
            /// Filled from the query's corrected columns: in version 3 they take the values of a
            /// correcting row when one exists, in version 4 they equal the raw weights. Only the
            /// outlet choice reads them; direction and tare use Weight1 and Weight2.
            /// </summary>
            public decimal CorrectedWeight1 { get; set; }  // When a Tare is updated, Status = 'F', we will use this 
            public decimal CorrectedWeight2 { get; set; }  // to check which is the greater weight for input ....

            //   NET         
            public decimal Quantity
            {
                // Package count when WW4UnitCode is P, otherwise the net weight divided by 1000; a
                // null source gives 0. Example: NettWeight 12500 with unit T gives 12.5, and that
                // figure is the quantity priced and written to the job items.
                get
                {
                    if (this.WW4UnitCode == "P")
                        return this.WW4Quantity.GetValueOrDefault();
                    else
                        return this.NettWeight.GetValueOrDefault() / 1000;
                }
            }

            //   Direction 
            public string WeightType { get; set; }  // Direction

            //   STATUS
            public string Status { get; set; }

            //   ORIGBONNR   - Transaction which triggered the Corrective Action, null if this is the original Registration
            //   WEEGBON     - The Actual Notes for a Transaction ....

            public string Notes { get; set; }

            // TRANSACTION PRICE AND BILLING INFORMATION ....

            //   BETAALWIJZE - Matches PaymentType 

            public string PaymentType { get; set; }

            //   BEDRAGTARIEF  -  Tare Charge, all Non 'FREE' PAYMENTS
            //   BEDRAGOVERMIN 
            //   BEDRAGMIN     

            public decimal? AmountRate { get; set; }
            /// <summary>
            /// Filled only by version 3 rows, from BEDRAGBOVENMIN when the column has a value.
            /// </summary>
            public decimal? MaxRate { get; set; }
            /// <summary>
            /// Filled only by version 3 rows, from BEDRAGMIN when the column has a value.
            /// </summary>
            public decimal? MinRate { get; set; }

            //   BEDRAGNETTO

            public decimal? Nett { get; set; }

            //   BTWPERCENTAGE
            public decimal? VatRate { get; set; }

            //   BEDRAGEXCLBTW
            public decimal? AmountExclVat { get; set; } 

            //   BEDRAGBTW
            public decimal? VatAmount { get; set; }     
    
            //   BEDRAGINCLBTW

            public decimal? AmountInclVat { get; set; }
 
             // last modified Date 

            public DateTime? LastModified { get; set; }  // CHANGED

            /// <summary>
            /// Copied from the row's USERID column in both schemas.
            /// </summary>
            public string UserId { get; set; }   // USERID

            /// <summary>
            /// Version 4 selects CONTAINER_NO as null, so this is an empty string for those rows.
            /// </summary>
            public string ContainerNo { get; set; }   // CONTAINER_NO



            // TIME ON SITE NEEDS CALCULATING DELTA FROM TIMESTAMP_2 TO TIMESTAMP_1

            public string TimeOnSite { get; set; }  // TIME_ON_SITE            

            // EWC_CODE from PRODUCT Table Using PRODNR


            public int? EWCCodeId { get; set; }

            /// <summary>
            /// From the product's EWC_CODE; an empty value or N/A means no EWC, which changes the
            /// outlet activity searched for.
            /// </summary>
            public string EWCCode { get; set; }

            // To Determine 'Exported' Transactions from Winweigh, use the View 
            // WS5EXPORTSTATUS ON the Winweigh to determine 'new' Lines ... 


            public long? OriginalTicketNo { get; set; }

            public string ShortNotes { get; set; }


            /// <summary>
            /// Null until a check fails. A non-empty value makes the job import record the row as
            /// Errored with this text and move on to the next row.
            /// </summary>
            public string InvalidFieldsMessage { get; set; }

            public Outlet Outlet { get; set; }

            /// <summary>
            /// Null when no outlet was found; callers test it before reading Outlet.Name for status
            /// messages.
            /// </summary>
            public int? OutletId
            {
                get
                {
                    if (this.Outlet != null)
                        return this.Outlet.Id;
                    return null;
                }
            }

            /// <summary>
            /// Passed as the outlet code to the job creation helpers; null when no outlet was
            /// found.
            /// </summary>
            public string OutletCode
            {
                get
                {
                    if (this.Outlet != null)
                        return this.Outlet.Code;
                    return null;
                }
            }


            /// <summary>
            /// From the product's PLANT in version 3. Version 4 selects null, which the reader
            /// turns into an empty string, so version 4 rows only match outlets with no Plant.
            /// </summary>
            public string Plant { get; set; }

            /// <summary>
            /// Found by site id in the list read at the start of the job import. Its SiteId filters
            /// outlets and keys the status row, and it is null when the row's site id is not in
            /// that list.
            /// </summary>
            public WinWeighSITE Site { get; set; }

            // -- OUTLET / ACCOUNT INFORMATION ... -- Account Lookup

            public string AddressName { get; set; }

            /// <summary>
            /// Filled only by version 3 rows, from ADRES.
            /// </summary>
            public string AddressDetails { get; set; }

            public string Postcode { get; set; }

            public string AddressLine4 { get; set; }

            public string Tel { get; set; }

            public string Fax { get; set; }

            public string IsCustomer { get; set; }

            public string IsHaulier { get; set; }

            public string AddressComments { get; set; }

            // WLN 

            public string WCLicenseNo { get; set; }

            public string WCLicenseExpiry { get; set; }

            /// <summary>
            /// From ATW_ATT_NO in version 3 and TRANSFER_NOTE_NO in version 4; passed to the
            /// weighbridge job.
            /// </summary>
            public string ATWAttNo { get; set; }

            public string TransactionCategory { get; set; }

            /// <summary>
            /// Filled only by version 3 rows; version 4 rows leave it null.
            /// </summary>
            public string WAMSSiteNo { get; set; }

            public string RoundNo { get; set; }

            /// <summary>
            /// From the query's ISCORRECT: always 1 in version 4, and 0 in version 3 when this row
            /// has been superseded by a correcting row. When false, the create methods soft-delete
            /// the resulting transactions and turn off invoicing.
            /// </summary>
            public bool IsValid { get; set; }
            /// <summary>
            /// The row's own STATUS, read again under the alias TRANSSTATUS.
            /// </summary>
            public string TransStatus { get; set; }
        }

        /// <summary>
        /// Id and description of one external site. The job import reads the whole list once and
        /// searches it by id for each row.
        /// </summary>
        public class WinWeighSITE
        {
            public int SiteId { get; set; }
            public string Name { get; set; }

            /// <summary>
            /// Stores the id and name as given; nothing is validated.
            /// </summary>
            public WinWeighSITE(int id, string name)
            {
                this.SiteId = id;
                this.Name = name;
            }
        }

        /// <summary>
        /// Version 3 entry point; an empty connection string does nothing. It refreshes settings
        /// and material orders, builds the fetch window into the shared statics, checks the
        /// optional sync window and the shared winweighrunning flag, and then runs the imports
        /// while holding that flag.
        /// </summary>
        public static void ProcessDataInVer3(string dbConnStr, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            if (!string.IsNullOrEmpty(dbConnStr))
            {

                WeighbridgeWinWeighHelper.User = "WinWeighImport Version 3";

                // Sort out Settings from the database ... 

                dc.Refresh(System.Data.Linq.RefreshMode.OverwriteCurrentValues, dc.Settings);
                // Material orders and items are refreshed so that the order matching in
                // CreateMaterialOrderTransaction sees current rows rather than values cached in
                // this context by an earlier run.
                dc.Refresh(System.Data.Linq.RefreshMode.OverwriteCurrentValues, dc.MaterialOrders);
                dc.Refresh(System.Data.Linq.RefreshMode.OverwriteCurrentValues, dc.MaterialOrderItems);

                // Get Last Fetch Time ....

                double fetchDateHours = Convert.ToDouble(SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("winweighfetchdatalastupdated", dc), 0));
                // Hours of look-back and excluded trailing days come from settings, with 0 and 2
                // passed as the defaults when the setting is missing.
                double fetchDateExclPrevDays = Convert.ToDouble(SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("winweighexclprevdayno", dc), 2));


                // DateTime.Today is midnight at the start of today, so with the default of 2 the
                // bound is midnight two days back: weighings from the last two full days and today
                // are left for a later run.
                DateTime fetchDateTo = DateTime.Today.AddDays(-fetchDateExclPrevDays);

                string stopAtDate = "";

                stopAtDate = SettingsHelper.LoadSetting("winweighstopatdate", dc);

                // Logs the raw stop-date setting, which is empty when none is configured.
                LogHelper.LogEventTo4Net(stopAtDate);

                // A stop date overrides the excluded-days bound. The day after it is used, so
                // weighings on the stop date itself are still included; a fixed fallback date
                // written in the code is passed for a value that cannot be read.
                if (!string.IsNullOrEmpty(stopAtDate))
                {
                    fetchDateTo = SettingsHelper.CastAsDateTime(stopAtDate, Convert.ToDateTime("31 May 2017")).AddDays(1);
                }

                // Zero hours means fetch everything from a fixed start date written in the code.
                // Any other value looks back that many hours from now; for example, 48 fetches
                // weighings from two days before this moment.
                if (fetchDateHours == 0)
                {  // All Data Since %VBStartDate% ....
                    GetJobsFromDate = Convert.ToDateTime("1 Jan 2017").ToString("dd MMM yyyy");
                }
                else
                {  // Fetch from the configured number of hours before now to be sure that all data imported correctly ....

                    // The same text is used by every version 3 query that filters on the window,
                    // including the vehicle import.
                    GetJobsFromDate = DateTime.Now.AddHours(-fetchDateHours).ToString("dd MMM yyyy hh:mm:ss");

                   
                }
                    // The upper bound is kept as a ready SQL fragment on the version 3 column
                    // TIJDSTIP2 and appended to the job query later.
                    GetJobsToDate = " AND w.TIJDSTIP2 < Cast('" + fetchDateTo.ToString("dd MMM yyyy") + "' As Datetime) ";

                    // Optional sync window, read as text and parsed with Convert.ToDateTime only
                    // when it is non-empty.
                    string syncstart = SettingsHelper.LoadSetting("winweighsyncstart", dc);
                    string syncend = SettingsHelper.LoadSetting("winweighsyncend", dc);

                bool transferNow = true;
                // No import runs when a start is set and now is before it, or an end is set and
                // now is after it; && binds tighter than ||, so each half tests its own setting.
                if (!string.IsNullOrEmpty(syncstart) && DateTime.Now < Convert.ToDateTime(syncstart) ||
                    !string.IsNullOrEmpty(syncend) && DateTime.Now > Convert.ToDateTime(syncend))
                {
                    transferNow = false;
                }

                // winweighrunning is the same key the version 4 import uses, so a run of either
                // blocks the other. It is set to "1" here and reset when the import ends, also
                // when it throws.
                if (transferNow && !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("winweighrunning", dc), false))
                {
                    SettingsHelper.SaveSetting("winweighrunning", "1", dc);
                    try
                    {

                    // With winweightransonly set, the reference imports are skipped and only the
                    // job import runs.
                    if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("winweightransonly", dc), false))
                    {
                        // Get information about EWC Product Types Waste Product and Bill of lading ....

                        GetProductTypesVer3(dbConnStr, user, dc);
                        // Reference data is imported before the jobs, so the code lookups in
                        // SetIdentifiersAndPerformChecks can find products, hauliers, vehicles and
                        // accounts created earlier in this same run.
                        GetProductsVer3(dbConnStr, user, dc);
                        GetHauliersVer3(dbConnStr, user, dc);
                        GetVehiclesVer3(dbConnStr, user, dc);
                        GetAccountsVer3(dbConnStr, user, dc);
                    }

                    // Lastly, Get All WeighbridgeJobs Completed on Winweigh from the last FetchDate ....
                    GetWeighbridgeJobsVer3(dbConnStr, user, dc, dcImage, mc);
                    }
                    finally
                    {
                    SettingsHelper.SaveSetting("winweighrunning", "0", dc);
                    }
                }
            }
        }

        /// <summary>
        /// Copies every distinct WASTE_TYPE id and description into local product types; it opens
        /// its own connection and does not depend on the fetch window.
        /// </summary>
        private static void GetProductTypesVer3(string dbConnStr, string user, ZalroniaDataContext dc)
        {
            Console.WriteLine("WinWeigh 3 Product Type Import - Start");

            string sqlstr = "";
            // Each import method opens and disposes its own connection, so the connection string
            // is the only state passed between them.
            using (SqlConnection conn = new SqlConnection(dbConnStr))
            {
                conn.Open();

                sqlstr = "Select   Distinct ";
                sqlstr += "        ID, ";
                sqlstr += "        Description ";
                sqlstr += "From    WASTE_TYPE ";



                using (var command = new SqlCommand(sqlstr, conn))
                {

                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Console.WriteLine(string.Format("Creating/Updating Product Type {0} {1}", Convert.ToString(reader["ID"]), Convert.ToString(reader["Description"])));
                            // One create-or-update call per row; a failure here throws out of the
                            // whole import, and the finally block in the Process method still
                            // clears the running flag.
                            ProductTypeHelper.CreateUpdateProductType(Convert.ToString(reader["ID"]), Convert.ToString(reader["Description"]), user, dc);
                        }
                    }

                    conn.Close();

                }

            }

            Console.WriteLine("WinWeigh 3 Product Type Import - End");
        }


        /// <summary>
        /// Reads distinct EWC code and product name pairs for products that appear on weighings in
        /// the fetch window, so GetJobsFromDate must be set first, and creates or updates each EWC.
        /// </summary>
        private static void GetEWCCodesVer3(string dbConnStr, string user, ZalroniaDataContext dc)
        {
            Console.WriteLine("WinWeigh 3 EWC Import - Start");

            string sqlstr = "";
            using (SqlConnection conn = new SqlConnection(dbConnStr))
            {
                conn.Open();

                sqlstr = "Select   Distinct ";
                sqlstr += "        p.EWC_CODE, ";
                sqlstr += "        p.PRODUKT ";
                sqlstr += "From    PRODUKT as p ";
                sqlstr += "        Inner Join AFGEWERKT as w On p.PRODNR = w.PRODNR ";
                // GetJobsFromDate is placed inside the quoted Cast, so its text format decides how
                // SQL Server reads the date.
                sqlstr += "Where   w.TIJDSTIP2 >=  Cast('" + GetJobsFromDate + "' As DateTime) ";



                using (var command = new SqlCommand(sqlstr, conn))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Console.WriteLine(string.Format("Creating/Updating EWC {0} {1}", Convert.ToString(reader["EWC_CODE"]), Convert.ToString(reader["PRODUKT"])));
                            EWCHelper.CreateUpdateEWC(Convert.ToString(reader["EWC_CODE"]), Convert.ToString(reader["PRODUKT"]), user, dc);
                        }
                    }

                    conn.Close();

                }

            }
            Console.WriteLine("WinWeigh 3 EWC Import - End");
        }

        /// <summary>
        /// Imports every product row with no date filter. Products with an EWC code are created
        /// with type letter W and the rest with Q, the same letters the outlet search uses; the
        /// other fixed arguments are the same for every product.
        /// </summary>
        private static void GetProductsVer3(string dbConnStr, string user, ZalroniaDataContext dc)
        {
            Console.WriteLine("WinWeigh 3 Product Import - Start");

            string sqlstr = "";
            using (SqlConnection conn = new SqlConnection(dbConnStr))
            {
                conn.Open();

                sqlstr = "Select   Distinct ";
                sqlstr += "        p.PRODNR, ";
                sqlstr += "        p.PRODUKT, ";
                sqlstr += "        p.EWC_CODE, ";
                sqlstr += "        p.WASTE_TYPE, ";
                sqlstr += "        p.ABP_CATEGORY ";
                sqlstr += "From    PRODUKT as p ";


                using (var command = new SqlCommand(sqlstr, conn))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Console.WriteLine(string.Format("Creating/Updating Product {0} {1}", Convert.ToString(reader["PRODNR"]), Convert.ToString(reader["PRODUKT"])));
                            // Convert.ToString turns a DBNull EWC_CODE into an empty string, so a
                            // null code takes the Q branch.
                            if (!string.IsNullOrEmpty(Convert.ToString(reader["EWC_CODE"])))
                            {
                                ProductHelper.CreateUpdateProductBasic(Convert.ToString(reader["PRODNR"]), Convert.ToString(reader["PRODUKT"]), Convert.ToString(reader["EWC_CODE"]), "W", Convert.ToString(reader["WASTE_TYPE"]), "1", null, Convert.ToString(reader["ABP_CATEGORY"]), user, dc);
                            }
                            else
                            {
                                ProductHelper.CreateUpdateProductBasic(Convert.ToString(reader["PRODNR"]), Convert.ToString(reader["PRODUKT"]), Convert.ToString(reader["EWC_CODE"]), "Q", Convert.ToString(reader["WASTE_TYPE"]), "1", null, Convert.ToString(reader["ABP_CATEGORY"]), user, dc);

                            }
                        }
                    }

                    conn.Close();

                }

            }

            Console.WriteLine("WinWeigh 3 Product Import - End");
        }

        /// <summary>
        /// Imports addresses flagged ISTRANSPORTEUR = 'J' as suppliers with the haulier flag set;
        /// the single ADRES text is split on commas into up to three address lines.
        /// </summary>
        private static void GetHauliersVer3(string dbConnStr, string user, ZalroniaDataContext dc)
        {
            Console.WriteLine("WinWeigh 3 Hauliers Import - Start");

            string sqlstr = "";
            using (SqlConnection conn = new SqlConnection(dbConnStr))
            {
                conn.Open();

                sqlstr = "Select   Distinct ";
                sqlstr += "        a.ADRESNR, ";
                sqlstr += "        a.NAAM, ";
                sqlstr += "        a.ADRES, ";
                sqlstr += "        a.PLAATS, ";
                sqlstr += "        a.POSTCODE ";
                sqlstr += "From    ADRES as a ";
                // No date filter: every haulier address is imported on each run.
                sqlstr += "Where   ISTRANSPORTEUR = 'J' ";


                using (var command = new SqlCommand(sqlstr, conn))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Example: 'A, B, C, D' gives A, ' B' and ' C'; D is dropped and the
                            // parts are not trimmed. An empty ADRES stays empty, and the second
                            // and third lines are then blank.
                            string address1 = Convert.ToString(reader["ADRES"]);
                            string[] splitAdd = null;
                            if (!string.IsNullOrEmpty(address1))
                            {
                                splitAdd = address1.Split(',');
                            }
                            string address2 = "";
                            string address3 = "";

                            if (splitAdd != null && splitAdd.Count() > 0)
                            {
                                address1 = splitAdd[0];
                                if (splitAdd.Count() > 1)
                                    address2 = splitAdd[1];
                                if (splitAdd.Count() > 2)
                                    address3 = splitAdd[2];
                            }

                            string town = Convert.ToString(reader["PLAATS"]);
                            string postcode = Convert.ToString(reader["POSTCODE"]);
                            
                            Console.WriteLine(string.Format("Creating/Updating Haulier {0} {1}", Convert.ToString(reader["ADRESNR"]), Convert.ToString(reader["NAAM"])));
                            // Town and postcode come from PLAATS and POSTCODE; the null argument
                            // is passed for every haulier.
                            SupplierHelper.CreateUpdateSupplier(Convert.ToString(reader["ADRESNR"]), Convert.ToString(reader["NAAM"]), address1, address2, address3, town, null, postcode, true, user, dc);
                        }
                    }

                    conn.Close();

                }

            }

            Console.WriteLine("WinWeigh 3 Hauliers Import - End");
        }

        /// <summary>
        /// Imports only vehicles that appear on weighings since GetJobsFromDate, so the window must
        /// be set first; each vehicle's stored id is looked up by VOERTUIGNR and passed to
        /// CreateUpdateVehicle with the haulier number, description and VEHICLE_ID_NO.
        /// </summary>
        private static void GetVehiclesVer3(string dbConnStr, string user, ZalroniaDataContext dc)
        {
            Console.WriteLine("WinWeigh 3 Vehicles Import - Start");

            string sqlstr = "";
            using (SqlConnection conn = new SqlConnection(dbConnStr))
            {
                conn.Open();

                sqlstr = "Select   Distinct ";
                sqlstr += "        v.VOERTUIGNR, ";
                sqlstr += "        v.VOERTUIG, v.TRANSPORTEURNR, v.VEHICLE_ID_NO ";
                sqlstr += "From    VOERTUIG as v ";
                sqlstr += "        Inner Join AFGEWERKT as w On v.VOERTUIGNR = w.VOERTUIGNR ";
                // Select Distinct over the join returns each vehicle once even when it has many
                // weighings in the window.
                sqlstr += "Where   w.TIJDSTIP2 >= Cast('" + GetJobsFromDate + "' As DateTime) ";


                using (var command = new SqlCommand(sqlstr, conn))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Console.WriteLine(string.Format("Creating/Updating Vehicle {0} {1}", Convert.ToString(reader["VOERTUIGNR"]), Convert.ToString(reader["VOERTUIG"])));
                            // The registration number is both the lookup code and the value passed
                            // to CreateUpdateVehicle, so the lookup finds the record an earlier
                            // run created.
                            int? vehicleId  = VehicleHelper.GetVehicleIdFromCode(Convert.ToString(reader["VOERTUIGNR"]), dc);
                            
                            VehicleHelper.CreateUpdateVehicle(vehicleId, Convert.ToString(reader["VOERTUIGNR"]), null, null,  null,null,
                                                              Convert.ToString(reader["TRANSPORTEURNR"]),Convert.ToString(reader["VOERTUIG"]), null, null, false, Convert.ToString(reader["VEHICLE_ID_NO"]), user, dc);
                        }
                    }

                    conn.Close();

                }

            }

            Console.WriteLine("WinWeigh 3 Vehicles Import - End");
        }

        /// <summary>
        /// Creates or updates an account for each customer and location pair, then the location's
        /// address, and links that address to the account when the address number is new. Rows are
        /// sorted by account and address number, so an account header is written once for each of
        /// its locations.
        /// </summary>
        private static void GetAccountsVer3(string dbConnStr, string user, ZalroniaDataContext dc)
        {
            Console.WriteLine("WinWeigh 3 Account Import - Start");
            SettingsHelper.DefaultNewAccountSettings settings = SettingsHelper.LoadDefaultNewAccountSettings(dc);

            // A second settings load is used for account creation, with InvoiceMaxItems set to
            // 999; the address creation below reads InvoiceGroupLevel1 and
            // FromImportKeepExistingIfNull from the first load.
            SettingsHelper.DefaultNewAccountSettings settingsSpecial = SettingsHelper.LoadDefaultNewAccountSettings(dc);
            // Only known integration charges once a month, others charge per invoice, this is causing a problem with 
            settingsSpecial.InvoiceMaxItems = 999; // too many lines on an invoice with one product and only one account ...
            // This is resulting in historical outlets with thousands of lines which
            // wont print -----------------------

            string sqlstr = "";
            using (SqlConnection conn = new SqlConnection(dbConnStr))
            {
                conn.Open();

                sqlstr = "Select   Distinct ";
                sqlstr += "         a.ADRESNR as AccountNo, ";
                sqlstr += "         Upper(a.NAAM) as AccountName, ";
                sqlstr += "         l.LOCATIENR as AddressNo, ";
                sqlstr += "         Upper(LOCATIE) As AddressName, ";
                sqlstr += "         Upper(a.ADRES) As Line1, ";
                sqlstr += "         UPPER(a.PLAATS) as County, ";
                sqlstr += "         UPPER(a.POSTCODE) as Postcode, ";
                sqlstr += "         TELEFOON as Tel, ";
                sqlstr += "         FAX ";
                sqlstr += "From     ADRES as a  with (nolock) ";
                sqlstr += "         Inner Join CLIENT_SOURCE as cl with (nolock) on a.ADRESNR = cl.CLIENT ";
                sqlstr += "         Inner JoIn LOCATIE AS l with (nolock) ON l.LOCATIENR = cl.SOURCE_CODE ";
                sqlstr += "ORDER BY AccountNo, AddressNo ";


                using (var command = new SqlCommand(sqlstr, conn))
                {

                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Rows with an empty account number are skipped entirely.
                            string customerNo = Convert.ToString(reader["AccountNo"]);
                            
                            // We will use a Trim of AddressNo, so we need to compare after the trim, assignment will however be performed with the Trimmed Address
                            // so we dont need to worry about updating this to the correct result, we just need to ignore the addresses as AddressNo = WinWeighAddressNo.Trim
                            // as this represents allocating to the right customers Address .... Example ACCT:318B1121 exists for 318B112 and 318B111.1 and we then just trim
                            // the 318B111.1 to 318B111 --- ??? or something similar ....
                            
                            if (!string.IsNullOrEmpty(customerNo))
                            {
                                string activeInd = "Active";
                                string BillingEmail = "";
                                string customerName = Convert.ToString(reader["AccountName"]);
                                string addressName = Convert.ToString(reader["AddressName"]);
                                String addressno = Convert.ToString(reader["AddressNo"]);
                                string line1 = Convert.ToString(reader["Line1"]);
                                string[] splitAdd = null;
                                // Line1 holds the whole ADRES text until it is split here.
                                if (!string.IsNullOrEmpty(line1))
                                {
                                    splitAdd = line1.Split(',');
                                }
                                string line2 = "";
                                string line3 = "";
                                string line4 = "";

                                if (splitAdd != null && splitAdd.Count() > 0)
                                {
                                    // Each of up to four comma parts is trimmed and has double
                                    // quotes removed; further parts are dropped. Example: 'A, "B",
                                    // C' gives A, B and C, with the fourth line empty.
                                    line1 = splitAdd[0].Trim().Replace("\"", "");
                                    if (splitAdd.Count() > 1)
                                        line2 = splitAdd[1].Trim().Replace("\"", "");
                                    if (splitAdd.Count() > 2)
                                        line3 = splitAdd[2].Trim().Replace("\"", "");
                                    if (splitAdd.Count() > 3)
                                        line4 = splitAdd[3].Trim().Replace("\"", "");
                                }
                                // County comes from PLAATS and gets the same trimming and quote
                                // removal as the address lines.
                                string county = Convert.ToString(reader["County"]);
                                if (!string.IsNullOrEmpty(county))
                                    county = county.Trim().Replace("\"", "");
                                string postcode = Convert.ToString(reader["Postcode"]);
                                string contactName = "";
                                string fax = Convert.ToString(reader["Fax"]);
                                string tel = Convert.ToString(reader["Tel"]);


                                Console.WriteLine(string.Format("Creating/Updating Account {0} {1}", customerNo, customerName));
                           
                                // Creates or updates the account header with settingsSpecial and
                                // the split address; the location itself is handled separately
                                // below.
                                AccountHelper.CreateAcccountBase(settingsSpecial, customerNo, customerName, postcode, contactName, BillingEmail, 
                                                                 tel, "", line1, line2, line3, line4, county, 
                                                                 "", null, activeInd, null, "0", "", 
                                                                 "WinWeigh", null, new FenbeNia.Finance.CreditControl.FinanceSetting(null, dc), dc);

                                Console.WriteLine(string.Format("Creating/Updating Address {0} {1}", addressno, addressName));
                                
                               // CREATED HEADER DETAILS, NOW ADD / UPDATE ANY SITES ....

                                /*
                                The query should do the following:
                                1. find the account
                                2. do a linear search of the addresses for the address ... 
                                3. add the address to the account if it doesnt exist in some way ... 
                                    Also need to ensure that address is being linked to the correct Account through
                                    an accountaddress row ....
                                */


                                  
                                int? AccountId = AccountHelper.GetAccountIdFromAccountNo(customerNo, dc, false);
                                


                                // Re-reads the account from the database, overwriting cached
                                // values, so this context's copy matches what CreateAcccountBase
                                // wrote.
                                dc.Refresh(System.Data.Linq.RefreshMode.OverwriteCurrentValues, dc.Accounts.Where(x => x.Id == AccountId));

                                
                                // First looks for an open, non-deleted address with this address
                                // number linked to a different account. The projection is a
                                // non-nullable int, so FirstOrDefault yields 0 rather than null
                                // when nothing matches, which is why the checks below test for
                                // both.
                                int? existingAddressId = dc.AccountAddresses.Where(x => x.AccountId != AccountId && x.EndDate == null && x.Address.AddressNo == addressno && x.Address.Deleted == false).Select(x => x.Address.Id).FirstOrDefault();

                                bool LinkVeryLastAddressToAccount = false;

                                // Only when no other account uses the number is this account's own
                                // address searched; a miss there becomes null so the helper
                                // creates a new address.
                                if (existingAddressId == null || existingAddressId == 0)
                                {
                                    existingAddressId = dc.AccountAddresses.Where(x => x.AccountId == AccountId && x.EndDate == null && x.Address.AddressNo == addressno && x.Address.Deleted == false).Select(x => x.Address.Id).FirstOrDefault();
                                    
                                    if (existingAddressId == null || existingAddressId == 0)
                                        existingAddressId = null;

                                }
                                // The link flag is set only when neither search found an address.
                                // When the number is found on another account, that address is the
                                // one updated below and no new link to this account is added.
                                if (!existingAddressId.HasValue || existingAddressId == 0)
                                    LinkVeryLastAddressToAccount = true;

                                // Zone and area are found by matching the start of the postcode.
                                // The helper returns null when it did not create or update an
                                // address, and the later steps are then skipped.
                                Address Address = AddressHelper.CreateUpdateAddress(existingAddressId, AccountId, addressName, addressno, line1, line2, line3, line4, county, postcode,
                                                                                    ZonePostcodeHelper.GetZoneFromValueStartsWith(postcode, dc),
                                                                                    AreaPostcodeHelper.GetAreaFromValueStartsWith(postcode, dc),
                                                                                    null, null, null, settings.InvoiceGroupLevel1, settings.FromImportKeepExistingIfNull, null, null, "", "", user, dc);

                                // If we succeeded in creating or updating an address then ...
                                if (Address != null)
                                {
                                    // Based on different names of same address. Appears address replacement means there is need
                                    // to update orders for start ....
                                    var ordersnotdelete = from o in dc.MaterialOrders
                                                          where o.Deleted == false
                                                          && o.AddressId == Address.Id
                                                          select o;

                                    // Every non-deleted material order pointing at this address
                                    // gets its delivery fields copied from the stored address,
                                    // with Town going into DeliveryAddressLine4. These edits are
                                    // only tracked in dc and are written at its next
                                    // SubmitChanges.
                                    foreach (MaterialOrder mo in ordersnotdelete)
                                    {
                                        mo.DeliveryAddressName = Address.Name;
                                        mo.DeliveryAddressLine1 = Address.Line1;
                                        mo.DeliveryAddressLine2 = Address.Line2;
                                        mo.DeliveryAddressLine3 = Address.Line3;
                                        mo.DeliveryAddressLine4 = Address.Town;
                                        mo.DeliveryAddressCounty = Address.County;
                                        mo.DeliveryAddressPostcode = Address.Postcode;
                                    }

                                }

                                // Adds the account-address link only for a newly created address
                                // and a resolved account.
                                if (Address != null && AccountId != null && LinkVeryLastAddressToAccount)
                                {
                                    AccountAddressHelper.AddAddressToAccount(Address.Id, (int)AccountId, false, user, dc);
                                }
                            }
                        }
                    }

                    conn.Close();

                }

            }

            Console.WriteLine("WinWeigh 3 Account Import - End");
        }

        /// <summary>
        /// Loads all sites, then reads each finished weighing in the window that has no Complete or
        /// Processing status, turns the row into a WinWeighFields, validates it and hands it to the
        /// two create methods, writing the ticket's status at each stage. A failure on one row is
        /// caught and recorded, so the loop goes on to the next row.
        /// </summary>
        private static void GetWeighbridgeJobsVer3(string dbConnStr, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            Console.WriteLine("Winweigh 3 Weighbridge Jobs Import - Start");
            string sqlstr = "";
            List<WinWeighSITE> AllSites = new List<WinWeighSITE>();
            using (SqlConnection conn = new SqlConnection(dbConnStr))
            {
                conn.Open();

                // The site list is read once and searched in memory for each row; a row whose site
                // id is not in it gets a null Site.
                sqlstr = "Select Site_ID, DESCRIPTION from Site";
                using (var command = new SqlCommand(sqlstr, conn))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            AllSites.Add(new WinWeighSITE(Convert.ToInt32(reader["Site_ID"]), Convert.ToString(reader["DESCRIPTION"])));

                        }
                        reader.Close();
                    }
                }

                conn.Close();
            }

            
            // Many columns choose between the row and its correcting rows by STATUS: for T the
            // values come from cort, for C from the row itself, and otherwise from corc when it
            // has one, falling back to the row. AddressNo follows the same choice and takes the
            // origin when the first chosen weight is at least the second, else the destination, so
            // 18000 then 8000 takes HERKOMST.
            sqlstr = "SELECT   w.BONNR, ";
            sqlstr += "        w.VOERTUIGNR, ";
            sqlstr += "        Case w.Status When 'T' Then cort.TRANSPORTEURNR When 'C' Then w.TRANSPORTEURNR Else isnull(corc.TRANSPORTEURNR, w.TRANSPORTEURNR) End As TRANSPORTEURNR, ";
            sqlstr += "        Case w.Status When 'T' Then cort.KLANTNR When 'C' Then w.KLANTNR Else isnull(corc.KLANTNR, w.KLANTNR) End As KLANTNR, ";
            // New for allocatioon of site, need to find postcode matches to account. Null values used, not certain if we have pass through here.
            sqlstr += "        Case WHEN (ISNULL((Case w.Status When 'T' Then cort.WEGING1 When 'C' Then w.WEGING1 Else isnull(corc.WEGING1, w.WEGING1) End), 0) >= ISNULL((Case w.Status When 'T' Then cort.WEGING2 When 'C' Then w.WEGING2 Else isnull(corc.WEGING2, w.WEGING2) End), 0)) THEN(Case w.Status When 'T' Then cort.HERKOMST When 'C' Then w.HERKOMST Else isnull(corc.HERKOMST, w.HERKOMST) End) ELSE(Case w.Status When 'T' Then cort.BESTEMMING When 'C' Then w.BESTEMMING Else isnull(corc.BESTEMMING, w.BESTEMMING) END) END as AddressNo, ";
            sqlstr += "        w.PRODNR, ";
            sqlstr += "        w.HERKOMST, ";
            sqlstr += "        Case w.Status When 'T' Then cort.BOOKING_REF When 'C' Then w.BOOKING_REF Else isnull(corc.BOOKING_REF, w.BOOKING_REF) End As BOOKING_REF, ";
            // The raw weights default to 0 when null, so Convert.ToDecimal in the loop never
            // receives DBNull for them.
            sqlstr += "        ISNULL(w.WEGING1, 0) As WEGING1, ";
            sqlstr += "        w.TIJDSTIP1, ";
            sqlstr += "        w.WEEGBRUG1, ";
            sqlstr += "        w.VOLGNR1, ";
            sqlstr += "        ISNULL(w.WEGING2, 0) As WEGING2, ";
            sqlstr += "        w.TIJDSTIP2, ";
            sqlstr += "        w.WEEGBRUG2, ";
            sqlstr += "        w.VOLGNR2, ";
            sqlstr += "        w.NETTO, ";
            sqlstr += "        w.SOORTWEGING, ";
            sqlstr += "        w.STATUS, ";
            sqlstr += "        w.ORIGBONNR, ";
            sqlstr += "        w.WEEGBON, ";
            sqlstr += "        w.BETAALWIJZE, ";
            sqlstr += "        w.BEDRAGTARIEF, ";
            sqlstr += "        w.BEDRAGBOVENMIN, ";
            sqlstr += "        w.BEDRAGMIN, ";
            sqlstr += "        w.BEDRAGNETTO, ";
            sqlstr += "        w.BTWPERCENTAGE,  ";
            sqlstr += "        w.BEDRAGEXCLBTW, ";
            sqlstr += "        w.BEDRAGBTW, ";
            sqlstr += "        w.BEDRAGINCLBTW, ";
            sqlstr += "        w.CHANGED, ";
            sqlstr += "        w.USERID, ";
            sqlstr += "        w.CONTAINER_NO, ";
            sqlstr += "        w.TIME_ON_SITE, ";
            sqlstr += "        p.EWC_CODE, ";
            sqlstr += "        w.ATW_ATT_NO,  ";
            sqlstr += "        w.TRANSACTION_CATEGORY, ";
            sqlstr += "        w.WAMS_SITE_NO, ";
            sqlstr += "        w.ROUND_NO, ";
            // The site is STATION unless that is 0, in which case SITE is used, each taken from
            // the row chosen by STATUS; the same rule keys the status table join below.
            sqlstr += "        Case When (Case w.Status When 'T' Then cort.STATION When 'C' Then w.STATION Else isnull(corc.STATION, w.STATION) End) = 0 Then (Case w.Status When 'T' Then cort.SITE When 'C' Then w.SITE Else isnull(corc.SITE, w.SITE) End) ";
            sqlstr += "            Else(Case w.Status When 'T' Then cort.STATION When 'C' Then w.STATION Else isnull(corc.STATION, w.STATION) End) ";
            sqlstr += "        End As SITE,  ";
            sqlstr += "        l.LOCATIE as NAAM, ";
            sqlstr += "        a.ADRES, ";
            sqlstr += "        a.POSTCODE, ";
            sqlstr += "        a.PLAATS, ";
            sqlstr += "        a.TELEFOON, ";
            sqlstr += "        a.FAX, ";
            sqlstr += "        a.ISKLANT, ";
            sqlstr += "        a.ISTRANSPORTEUR, ";
            sqlstr += "        a.OPMERKINGEN, ";
            sqlstr += "        a.WASTE_CARRIERS_LICENCE_NUMBER, ";
            sqlstr += "        a.WCLN_EXPIRY_DATE, ";
            sqlstr += "        a.WTN_EXPIRY_DATE, ";
            sqlstr += "        p.PLANT,  ";
            // ISCORRECT is 0 for an O row that has a C row pointing at it and for a T row whose
            // correcting row exists; every other row gets 1, which becomes IsValid.
            sqlstr += "        CASE WHEN w.Status = 'O' And ISNULL(corc.BONNR, 0) != 0 Then 0 When w.Status = 'T' And IsNull(cort.BONNR, 0) != 0 Then 0 Else 1 End As ISCORRECT, ";
            sqlstr += "        w.STATUS as TRANSSTATUS, ";
            sqlstr += "        ISNULL(Case w.Status When 'T' Then cort.WEGING1 When 'C' Then w.WEGING1 Else isnull(corc.WEGING1, w.WEGING1) End, 0) As CorrectedWeight1, ";
            sqlstr += "        ISNULL(Case w.Status When 'T' Then cort.WEGING2 When 'C' Then w.WEGING2 Else isnull(corc.WEGING2, w.WEGING2) End, 0) As CorrectedWeight2 ";
            sqlstr += "FROM    AFGEWERKT as w with (nolock) ";
            // corc finds a C row naming this row's BONNR in its ORIGBONNR at the same site, where
            // site is STATION or, when that is 0, SITE.
            sqlstr += "        LEFT OUTER JOIN AFGEWERKT as corc with (nolock) On w.BONNR = corc.ORIGBONNR AND (Case When w.STATION = 0 Then w.SITE Else w.STATION End) = (Case When corc.STATION = 0 Then corc.SITE Else corc.Station End) And corc.STATUS = 'C' ";
            // cort is joined only for T rows and finds the C row that shares this row's ORIGBONNR
            // at the same site.
            sqlstr += "        LEFT OUTER JOIN AFGEWERKT as cort with (nolock) On w.ORIGBONNR = cort.ORIGBONNR AND (Case When w.STATION = 0 Then w.SITE Else w.STATION End) = (Case When cort.STATION = 0 Then cort.SITE Else cort.Station End) And cort.STATUS = 'C' And w.STATUS = 'T' ";

            // Inner join on the chosen account number, so rows whose account has no ADRES row are
            // never selected.
            sqlstr += "        INNER JOIN ADRES AS a with (nolock) ON (Case w.Status When 'T' Then cort.KLANTNR When 'C' Then w.KLANTNR Else isnull(corc.KLANTNR, w.KLANTNR) End) = a.ADRESNR ";
            // Left join, so a row whose chosen location number has no LOCATIE row is still read,
            // with an empty NAAM.
            sqlstr += "        LEFT OUTER JOIN LOCATIE AS l with (nolock) ON l.LOCATIENR = Case WHEN (ISNULL((Case w.Status When 'T' Then cort.WEGING1 When 'C' Then w.WEGING1 Else isnull(corc.WEGING1, w.WEGING1) End), 0) >= ISNULL((Case w.Status When 'T' Then cort.WEGING2 When 'C' Then w.WEGING2 Else isnull(corc.WEGING2, w.WEGING2) End), 0)) THEN(Case w.Status When 'T' Then cort.HERKOMST When 'C' Then w.HERKOMST Else isnull(corc.HERKOMST, w.HERKOMST) End) ELSE(Case w.Status When 'T' Then cort.BESTEMMING When 'C' Then w.BESTEMMING Else isnull(corc.BESTEMMING, w.BESTEMMING) END) END ";
            sqlstr += "        LEFT OUTER JOIN PRODUKT AS p with (nolock) ON w.PRODNR = p.PRODNR ";
            sqlstr += "        LEFT OUTER JOIN WS5ExportsStatus AS s ON w.BONNR = s.BONNR AND (Case When (Case w.Status When 'T' Then cort.STATION When 'C' Then w.STATION Else isnull(corc.STATION, w.STATION) End) = 0 Then (Case w.Status When 'T' Then cort.SITE When 'C' Then w.SITE Else isnull(corc.SITE, w.SITE) End) ";
            sqlstr += "                    Else(Case w.Status When 'T' Then cort.STATION When 'C' Then w.STATION Else isnull(corc.STATION, w.STATION) End) End) = s.SITEID ";
            // A ticket with no status row, or with status -1 or 0, is selected; Complete (1) and
            // Processing (2) are not, so errored tickets are tried again on every run.
            sqlstr += "WHERE   IsNull(s.STATUS, 0) In (-1, 0) ";
            sqlstr += "AND     w.TIJDSTIP2 >=  Cast('" + GetJobsFromDate + "' As DateTime) ";
            // Products BARRIER and TEST, and rows with no or zero net weight, are never imported.
            sqlstr += "AND     w.PRODNR Not In ('BARRIER', 'TEST') ";
            sqlstr += "AND     ISNULL(w.NETTO, 0) != 0 ";
            // GetJobsToDate adds the upper bound; rows are read oldest second timestamp first.
            sqlstr += GetJobsToDate;
            sqlstr += "Order By w.TIJDSTIP2 ";

            // The site list connection is closed before this one opens, so each run uses two
            // connections in sequence.
            using (SqlConnection conn = new SqlConnection(dbConnStr))
            {
                conn.Open();

                using (var command = new SqlCommand(sqlstr, conn))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // A new object for each row, so values from one row never carry into
                            // the next.
                            WinWeighFields currentTransaction = new WinWeighFields(dc);
                            try
                            {
                                currentTransaction.TicketNo = Convert.ToInt64(reader["BONNR"]);

                                currentTransaction.VehicleReg = Convert.ToString(reader["VOERTUIGNR"]);
                                currentTransaction.HaulierCode = Convert.ToString(reader["TRANSPORTEURNR"]);
                                currentTransaction.AccountCode = Convert.ToString(reader["KLANTNR"]);
                                currentTransaction.ProductCode = Convert.ToString(reader["PRODNR"]);
                                currentTransaction.BookingRef = Convert.ToString(reader["BOOKING_REF"]);
                                currentTransaction.CustomerOrderNo = "";

                                currentTransaction.Weight1 = Convert.ToDecimal(reader["WEGING1"]);
                                currentTransaction.TimeIn = Convert.ToString(reader["TIJDSTIP1"]);
                                currentTransaction.WB1 = Convert.ToString(reader["WEEGBRUG1"]);
                                currentTransaction.TallyNo1 = Convert.ToString(reader["VOLGNR1"]);

                                currentTransaction.Weight2 = Convert.ToDecimal(reader["WEGING2"]);
                                currentTransaction.TimeOut = Convert.ToString(reader["TIJDSTIP2"]);
                                currentTransaction.WB2 = Convert.ToString(reader["WEEGBRUG2"]);
                                currentTransaction.TallyNo2 = Convert.ToString(reader["VOLGNR2"]);

                                currentTransaction.NettWeight = Convert.ToDecimal(reader["NETTO"]);
                                currentTransaction.WeightType = Convert.ToString(reader["SOORTWEGING"]);
                                currentTransaction.Status = Convert.ToString(reader["STATUS"]);
                                // ORIGBONNR is stored only when its text is neither blank nor 0;
                                // DBNull converts to an empty string and is skipped.
                                if (reader["ORIGBONNR"] != null) {
                                    if (Convert.ToString(reader["ORIGBONNR"]).Trim() != "" && Convert.ToString(reader["ORIGBONNR"]).Trim() != "0")
                                        currentTransaction.OriginalTicketNo = Convert.ToInt64(reader["ORIGBONNR"]);
                                }
                                currentTransaction.Notes = Convert.ToString(reader["WEEGBON"]);
                                currentTransaction.PaymentType = Convert.ToString(reader["BETAALWIJZE"]);


                                currentTransaction.AddressNo = Convert.ToString(reader["AddressNo"]);
                                // Price columns are copied only when present. ObjectIsNullOrEmpty
                                // treats DBNull as empty, so a missing amount stays null instead
                                // of failing Convert.ToDecimal.
                                if (!ObjectIsNullOrEmpty(reader["BEDRAGTARIEF"]))
                                    currentTransaction.AmountRate = Convert.ToDecimal(reader["BEDRAGTARIEF"]);
                                if (!ObjectIsNullOrEmpty(reader["BEDRAGBOVENMIN"]))
                                    currentTransaction.MaxRate = Convert.ToDecimal(reader["BEDRAGBOVENMIN"]);
                                if (!ObjectIsNullOrEmpty(reader["BEDRAGMIN"]))
                                    currentTransaction.MinRate = Convert.ToDecimal(reader["BEDRAGMIN"]);
                                // A present BTWPERCENTAGE replaces the constructor's rate of 20.
                                if (!ObjectIsNullOrEmpty(reader["BTWPERCENTAGE"]))
                                    currentTransaction.VatRate = Convert.ToDecimal(reader["BTWPERCENTAGE"]);
                                if (!ObjectIsNullOrEmpty(reader["BEDRAGEXCLBTW"]))
                                    currentTransaction.AmountExclVat = Convert.ToDecimal(reader["BEDRAGEXCLBTW"]);
                                if (!ObjectIsNullOrEmpty(reader["BEDRAGBTW"]))
                                    currentTransaction.VatAmount = Convert.ToDecimal(reader["BEDRAGBTW"]);
                                if (!ObjectIsNullOrEmpty(reader["BEDRAGINCLBTW"]))
                                    currentTransaction.AmountInclVat = Convert.ToDecimal(reader["BEDRAGINCLBTW"]);
                                if (!ObjectIsNullOrEmpty(reader["CHANGED"]))
                                    currentTransaction.LastModified = Convert.ToDateTime(reader["CHANGED"]);

                                currentTransaction.UserId = Convert.ToString(reader["USERID"]);
                                currentTransaction.ContainerNo = Convert.ToString(reader["CONTAINER_NO"]);
                                currentTransaction.EWCCode = Convert.ToString(reader["EWC_CODE"]);
                                // TryParse leaves 0 for an unreadable site value; Find returns
                                // null when no site has the id.
                                int SiteId = 0;
                                Int32.TryParse(Convert.ToString(reader["SITE"]), out SiteId);
                                // Site is matched by id alone against the list read at the start
                                // of the method.
                                currentTransaction.Site = AllSites.Find(delegate(WinWeighSITE x) { return x.SiteId == SiteId; });
                                currentTransaction.Plant = Convert.ToString(reader["PLANT"]);
                                currentTransaction.AddressName = Convert.ToString(reader["NAAM"]);
                                currentTransaction.AddressDetails = Convert.ToString(reader["ADRES"]);
                                currentTransaction.Postcode = Convert.ToString(reader["POSTCODE"]);
                                currentTransaction.AddressLine4 = Convert.ToString(reader["PLAATS"]);
                                currentTransaction.Tel = Convert.ToString(reader["TELEFOON"]);
                                currentTransaction.Fax = Convert.ToString(reader["FAX"]);
                                currentTransaction.IsCustomer = Convert.ToString(reader["ISKLANT"]);
                                currentTransaction.IsHaulier = Convert.ToString(reader["ISTRANSPORTEUR"]);
                                currentTransaction.AddressComments = Convert.ToString(reader["OPMERKINGEN"]);
                                currentTransaction.WCLicenseNo = Convert.ToString(reader["WASTE_CARRIERS_LICENCE_NUMBER"]);
                                currentTransaction.WCLicenseExpiry = Convert.ToString(reader["WCLN_EXPIRY_DATE"]);
                                currentTransaction.ATWAttNo = Convert.ToString(reader["ATW_ATT_NO"]);
                                currentTransaction.TransactionCategory = Convert.ToString(reader["TRANSACTION_CATEGORY"]);
                                currentTransaction.WAMSSiteNo = Convert.ToString(reader["WAMS_SITE_NO"]);
                                currentTransaction.RoundNo = Convert.ToString(reader["ROUND_NO"]);
                                // ISCORRECT arrives as 0 or 1, and Convert.ToBoolean maps any
                                // non-zero number to true.
                                currentTransaction.IsValid = Convert.ToBoolean(reader["ISCORRECT"]);
                                currentTransaction.TransStatus = Convert.ToString(reader["TRANSSTATUS"]);
                                currentTransaction.CorrectedWeight1 = Convert.ToDecimal(reader["CorrectedWeight1"]);
                                currentTransaction.CorrectedWeight2 = Convert.ToDecimal(reader["CorrectedWeight2"]);


                                // Every field above must be filled before this call, since it
                                // reads Site, Plant, the corrected weights and the codes.
                                currentTransaction.SetIdentifiersAndPerformChecks();
                                if (!string.IsNullOrEmpty(currentTransaction.InvalidFieldsMessage))
                                {
                                    Console.WriteLine(currentTransaction.InvalidFieldsMessage);
                                    // A row that fails validation is recorded as Errored with the
                                    // full message and skipped; it stays selectable and is checked
                                    // again on the next run.
                                    UpdatedProcessedExportStatus(currentTransaction.TicketNo, currentTransaction.Site.SiteId, currentTransaction.OutletId.HasValue ? currentTransaction.Outlet.Name : "Unknown", ImportStatus.Errored, currentTransaction.InvalidFieldsMessage, 3, user, dbConnStr, dc);
                                    continue;
                                }


                                Console.WriteLine(string.Format("Processing ticket {0} from outlet {1}", currentTransaction.TicketNo, currentTransaction.OutletId.HasValue ? currentTransaction.Outlet.Name : "unknown"));
                                // The ticket is marked Processing before any local records are
                                // created; the final status is written only when a create method
                                // returns true.
                                UpdatedProcessedExportStatus(currentTransaction.TicketNo, currentTransaction.Site.SiteId, currentTransaction.OutletId.HasValue ? currentTransaction.Outlet.Name : "Unknown", ImportStatus.Processing, null, 3, user, dbConnStr, dc);
                                // A null result means no booking reference, and the row is then
                                // priced as a plain weighbridge ticket; false means the create
                                // method has already recorded an error.
                                bool? result = CreateMaterialOrderTransaction(currentTransaction, 3, user, dbConnStr, dc, dcImage, mc);
                                if (!result.HasValue)
                                {

                                    result = CreateWeighbridgeTransaction(currentTransaction, 3, user, dbConnStr, dc, dcImage, mc);
                                }
                                // On anything but true the last status written stands: Errored
                                // after a recorded failure, or Processing when the completion step
                                // did not finish.
                                if (result == true)
                                {
                                    UpdatedProcessedExportStatus(currentTransaction.TicketNo, currentTransaction.Site.SiteId, currentTransaction.OutletId.HasValue ? currentTransaction.Outlet.Name : "Unknown", ImportStatus.Complete, null, 3, user, dbConnStr, dc);
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception is recorded with site 0 and no outlet name, so it
                                // writes the status row for site 0 rather than for the ticket's
                                // own site.
                                UpdatedProcessedExportStatus(currentTransaction.TicketNo, 0, null, ImportStatus.Errored, ex.Message + "\r" + ex.StackTrace, 3, user, dbConnStr, dc);
                            }
                        }
                    }
                }

                conn.Close();
            }
            LogHelper.LogErrorTo4Net("WinWeigh 3 Weighbridge Jobs Import - End");
            Console.WriteLine("WinWeigh 3 Weighbridge Jobs Import - End");
        }



        /// <summary>
        /// ////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        ///                              WinWeighIV - Version 4 
        /// /////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
        /// </summary>
        public static void ProcessDataInVer4(string dbConnStr, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            // Version 4 entry point, following the version 3 flow with its own winweigh4 settings,
            // the TIMESTAMP_2 column for the upper bound and the schema name from
            // winweigh4dbschema. It shares the winweighrunning flag with version 3, so only one of
            // the two imports runs at a time.
            if (!string.IsNullOrEmpty(dbConnStr))
            {

                WeighbridgeWinWeighHelper.User = "WinWeighImport Version 4";

                // Sort out Settings from the database ... 

                dc.Refresh(System.Data.Linq.RefreshMode.OverwriteCurrentValues, dc.Settings);
                dc.Refresh(System.Data.Linq.RefreshMode.OverwriteCurrentValues, dc.MaterialOrders);
                dc.Refresh(System.Data.Linq.RefreshMode.OverwriteCurrentValues, dc.MaterialOrderItems);

                // Get Last Fetch Time ....

                double fetchDateHours = Convert.ToDouble(SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("winweigh4fetchdatalastupdated", dc), 0));
                double fetchDateExclPrevDays = Convert.ToDouble(SettingsHelper.CastAsInt(SettingsHelper.LoadSetting("winweigh4exclprevdayno", dc), 2));

                // Same bound rule as version 3: with the default of 2, weighings from the last two
                // full days and today are left for a later run.
                DateTime fetchDateTo = DateTime.Today.AddDays(-fetchDateExclPrevDays);

                string stopAtDate = "";

                stopAtDate = SettingsHelper.LoadSetting("winweigh4stopatdate", dc);

                LogHelper.LogEventTo4Net(stopAtDate);

                if (!string.IsNullOrEmpty(stopAtDate))
                {
                    // As in version 3, the day after the stop date becomes the bound, so the stop
                    // date itself is included.
                    fetchDateTo = SettingsHelper.CastAsDateTime(stopAtDate, Convert.ToDateTime("31 May 2017")).AddDays(1);

                }

                    // Sets GetJobsFromDate for the version 4 EWC import; the version 4 job query
                    // writes its own lower bound.
                    if (fetchDateHours == 0)
                {  // All Data Since %VBStartDate% ....
                    GetJobsFromDate = Convert.ToDateTime("1 Jan 2017").ToString("dd MMM yyyy");

                }
                else
                {  // Fetch from the configured number of hours before now to be sure that all data imported correctly ....

                    GetJobsFromDate = DateTime.Now.AddHours(-fetchDateHours).ToString("dd MMM yyyy hh:mm:ss");
                }


                // The upper bound uses the version 4 column name and is appended to the job query.
                GetJobsToDate = " AND w.TIMESTAMP_2 < Cast('" + fetchDateTo.ToString("dd MMM yyyy") + "' As Datetime) ";

                string syncstart = SettingsHelper.LoadSetting("winweigh4syncstart", dc);
                string syncend = SettingsHelper.LoadSetting("winweigh4syncend", dc);
                // Read on every run and kept in the static field, so adjustSchema uses it in every
                // later version 4 query; an empty setting makes them use dbo.
                v4Schema = SettingsHelper.LoadSetting("winweigh4dbschema", dc);

                bool transferNow = true;
                // Same sync window rule as version 3, with the winweigh4 keys.
                if (!string.IsNullOrEmpty(syncstart) && DateTime.Now < Convert.ToDateTime(syncstart) ||
                    !string.IsNullOrEmpty(syncend) && DateTime.Now > Convert.ToDateTime(syncend))
                {
                    transferNow = false;
                }

                // Same key as version 3, so a version 3 run in progress also blocks this one.
                if (transferNow && !SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("winweighrunning", dc), false))
                {

                    SettingsHelper.SaveSetting("winweighrunning", "1", dc);
                    try
                    {

                    // With winweigh4transonly set, only the job import runs.
                    if (!SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("winweigh4transonly", dc), false))
                    {
                        // Get information about EWC Product Types Waste Product and Bill of lading ....

                        GetProductTypesVer4(dbConnStr, user, dc);
                        GetProductsVer4(dbConnStr, user, dc);
                        GetHauliersVer4(dbConnStr, user, dc);
                        GetVehiclesVer4(dbConnStr, user, dc);
                        GetAccountsVer4(dbConnStr, user, dc);
                    }

                    // Lastly, Get All WeighbridgeJobs Completed on Winweigh from the last FetchDate ....
                    GetWeighbridgeJobsVer4(dbConnStr, user, dc, dcImage, mc);
                    }
                    finally
                    {
                    SettingsHelper.SaveSetting("winweighrunning", "0", dc);
                    }

                }
            }
        }


        /// <summary>
        /// Copies every distinct CODE and DESCR from the schema-qualified WASTE_TYPE table into
        /// local product types.
        /// </summary>
        private static void GetProductTypesVer4(string dbConnStr, string user, ZalroniaDataContext dc)
        {
            Console.WriteLine("WinWeigh 4 Product Type Import - Start");

            string sqlstr = "";
            using (SqlConnection conn = new SqlConnection(dbConnStr))
            {
                conn.Open();

                sqlstr = "Select   Distinct ";
                sqlstr += "        CODE, ";
                sqlstr += "        DESCR ";
                sqlstr += "From    schema.WASTE_TYPE ";


                // adjustSchema must run on the finished text before the command is built, or the
                // literal word schema reaches the server.
                adjustSchema(ref sqlstr);

                using (var command = new SqlCommand(sqlstr, conn))
                {

                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Console.WriteLine(string.Format("Creating/Updating Product Type {0} {1}", Convert.ToString(reader["CODE"]), Convert.ToString(reader["DESCR"])));
                            ProductTypeHelper.CreateUpdateProductType(Convert.ToString(reader["CODE"]), Convert.ToString(reader["DESCR"]), user, dc);
                        }
                    }

                    conn.Close();

                }

            }

            Console.WriteLine("WinWeigh 4 Product Type Import - End");
        }


        /// <summary>
        /// Reads distinct EWC code and description pairs for products on weighings whose first
        /// timestamp is on or after GetJobsFromDate, then creates or updates each EWC.
        /// </summary>
        private static void GetEWCCodesVer4(string dbConnStr, string user, ZalroniaDataContext dc)
        {
            Console.WriteLine("WinWeigh 4 EWC Import - Start");

            string sqlstr = "";
            using (SqlConnection conn = new SqlConnection(dbConnStr))
            {
                conn.Open();

                sqlstr = "Select   Distinct ";
                sqlstr += "        p.EWC_CODE, ";
                sqlstr += "        p.DESCRIPTION ";
                sqlstr += "From    schema.PRODUCT as p ";
                sqlstr += "        Inner Join schema.WEIGHING as w On p.Code = w.Code ";
                // Unlike the version 3 EWC query, this filters on the first timestamp.
                sqlstr += "Where   w.TIMESTAMP_1 >=  Cast('" + GetJobsFromDate + "' As DateTime) ";


                adjustSchema(ref sqlstr);

                using (var command = new SqlCommand(sqlstr, conn))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Console.WriteLine(string.Format("Creating/Updating EWC {0} {1}", Convert.ToString(reader["EWC_CODE"]), Convert.ToString(reader["DESCRIPTION"])));
                            EWCHelper.CreateUpdateEWC(Convert.ToString(reader["EWC_CODE"]), Convert.ToString(reader["DESCRIPTION"]), user, dc);
                        }
                    }

                    conn.Close();

                }

            }
            Console.WriteLine("WinWeigh 4 EWC Import - End");
        }

        /// <summary>
        /// Imports every product row; as in version 3, products with an EWC code get type letter W
        /// and the rest Q.
        /// </summary>
        private static void GetProductsVer4(string dbConnStr, string user, ZalroniaDataContext dc)
        {
            Console.WriteLine("WinWeigh 4 Product Import - Start");

            string sqlstr = "";
            using (SqlConnection conn = new SqlConnection(dbConnStr))
            {
                conn.Open();

                sqlstr = "Select   Distinct ";
                sqlstr += "        p.CODE, ";
                sqlstr += "        p.NAME, ";
                sqlstr += "        p.EWC_CODE, ";
                sqlstr += "        p.WASTE_TYPE, ";
                sqlstr += "        p.ABP_CATEGORY ";
                sqlstr += "From    schema.PRODUCT as p ";


                adjustSchema(ref sqlstr);
                using (var command = new SqlCommand(sqlstr, conn))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            Console.WriteLine(string.Format("Creating/Updating Product {0} {1}", Convert.ToString(reader["CODE"]), Convert.ToString(reader["NAME"])));
                            // A DBNull EWC_CODE converts to an empty string and takes the Q
                            // branch.
                            if (!string.IsNullOrEmpty(Convert.ToString(reader["EWC_CODE"])))
                            {
                                ProductHelper.CreateUpdateProductBasic(Convert.ToString(reader["CODE"]), Convert.ToString(reader["NAME"]), Convert.ToString(reader["EWC_CODE"]), "W", Convert.ToString(reader["WASTE_TYPE"]), "1", null, Convert.ToString(reader["ABP_CATEGORY"]), user, dc);
                            }
                            else
                            {
                                ProductHelper.CreateUpdateProductBasic(Convert.ToString(reader["CODE"]), Convert.ToString(reader["NAME"]), Convert.ToString(reader["EWC_CODE"]), "Q", Convert.ToString(reader["WASTE_TYPE"]), "1", null, Convert.ToString(reader["ABP_CATEGORY"]), user, dc);

                            }
                        }
                    }

                    conn.Close();

                }

            }

            Console.WriteLine("WinWeigh 4 Product Import - End");
        }

        /// <summary>
        /// Addresses with IS_HAULIER = 1 become suppliers with the haulier flag set; address lines
        /// arrive in separate columns, so no splitting is needed.
        /// </summary>
        private static void GetHauliersVer4(string dbConnStr, string user, ZalroniaDataContext dc)
        {
            Console.WriteLine("WinWeigh 4 Hauliers Import - Start");

            string sqlstr = "";
            using (SqlConnection conn = new SqlConnection(dbConnStr))
            {
                conn.Open();

                sqlstr = "Select   Distinct ";
                sqlstr += "        a.CODE, ";
                sqlstr += "        a.NAME_1, ";
                sqlstr += "        a.ADDRESS, ";
                sqlstr += "        a.ADDRESS_2, ";
                sqlstr += "        a.ADDRESS_3, ";
                sqlstr += "        a.ADDRESS_4, ";
                sqlstr += "        a.CITY, ";
                sqlstr += "        a.ZIPCODE ";
                sqlstr += "From    schema.ADDRESS as a ";
                // No date filter: every haulier is imported on each run.
                sqlstr += "Where   IS_HAULIER = 1 ";

                adjustSchema(ref sqlstr);
                using (var command = new SqlCommand(sqlstr, conn))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string address1 = Convert.ToString(reader["ADDRESS"]);
                            string address2 = Convert.ToString(reader["ADDRESS_2"]);
                            string address3 = Convert.ToString(reader["ADDRESS_3"]);
                            string address4 = Convert.ToString(reader["ADDRESS_4"]);
                            string town = Convert.ToString(reader["CITY"]);
                            string postcode = Convert.ToString(reader["ZIPCODE"]);
                            Console.WriteLine(string.Format("Creating/Updating Haulier {0} {1}", Convert.ToString(reader["CODE"]), Convert.ToString(reader["NAME_1"])));
                            // The first three address columns, CITY and ZIPCODE are passed.
                            SupplierHelper.CreateUpdateSupplier(Convert.ToString(reader["CODE"]), Convert.ToString(reader["NAME_1"]), address1, address2, address3, town, null, postcode, true, user, dc);
                        }
                    }

                    conn.Close();

                }

            }

            Console.WriteLine("WinWeigh 4 Hauliers Import - End");
        }

        /// <summary>
        /// Unlike version 3, every vehicle row is imported, not only those on recent weighings.
        /// </summary>
        private static void GetVehiclesVer4(string dbConnStr, string user, ZalroniaDataContext dc)
        {
            Console.WriteLine("WinWeigh 4 Vehicles Import - Start");

            string sqlstr = "";
            using (SqlConnection conn = new SqlConnection(dbConnStr))
            {
                conn.Open();

                sqlstr = "Select   Distinct ";
                sqlstr += "        v.LICENSEPLATE, ";
                sqlstr += "        v.DESCRIPTION, v.HAULIER, v.VEHICLE_ID ";
                // No join and no date filter, so the fetch window does not affect this import.
                sqlstr += "From    schema.VEHICLE as v ";



                adjustSchema(ref sqlstr);
                using (var command = new SqlCommand(sqlstr, conn))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {

                            Console.WriteLine(string.Format("Creating/Updating Vehicle {0} {1}", Convert.ToString(reader["LICENSEPLATE"]), Convert.ToString(reader["DESCRIPTION"])));
                            int? vehicleId = VehicleHelper.GetVehicleIdFromCode(Convert.ToString(reader["LICENSEPLATE"]), dc);
                            
                            VehicleHelper.CreateUpdateVehicle(vehicleId, Convert.ToString(reader["LICENSEPLATE"]), null, null, null, null,
                                                              Convert.ToString(reader["HAULIER"]), Convert.ToString(reader["DESCRIPTION"]), null, null, false, Convert.ToString(reader["VEHICLE_ID"]), user, dc);
                        }
                    }

                    conn.Close();

                }

            }

            Console.WriteLine("WinWeigh 4 Vehicles Import - End");
        }

        /// <summary>
        /// Same account and address flow as version 3, with account numbers cut to 15 characters,
        /// site locations and blocked addresses left out, separate address line columns, and
        /// contact and email taken from the row.
        /// </summary>
        private static void GetAccountsVer4(string dbConnStr, string user, ZalroniaDataContext dc)
        {
            Console.WriteLine("WinWeigh 4 Account Import - Start");

            SettingsHelper.DefaultNewAccountSettings settings = SettingsHelper.LoadDefaultNewAccountSettings(dc);

            // As in version 3, account creation uses this second load with InvoiceMaxItems set to
            // 999, and address creation reads the first.
            SettingsHelper.DefaultNewAccountSettings settingsSpecial = SettingsHelper.LoadDefaultNewAccountSettings(dc);
            // Only known integration charges once a month, others charge per invoice, this is causing a problem with 
            settingsSpecial.InvoiceMaxItems = 999; // too many lines on an invoice with one product and only one account ...
            // This is resulting in historical outlets with thousands of lines which
            // wont print -----------------------

            string sqlstr = "";
            using (SqlConnection conn = new SqlConnection(dbConnStr))
            {
                conn.Open();

                sqlstr = "Select    Distinct ";
                // Substring keeps at most the first 15 characters, so two codes sharing their
                // first 15 characters map to the same account number.
                sqlstr += "         Substring(a.CODE, 1, 15) as AccountNo, ";
                sqlstr += "         Upper(a.NAME_1) as AccountName, ";
                sqlstr += "         l.CODE as AddressNo, ";
                sqlstr += "         Upper(l.NAME) As AddressName, ";
                sqlstr += "         Upper(a.Address) As Line1, ";
                sqlstr += "         Upper(a.Address_2) As Line2, ";
                sqlstr += "         Upper(a.Address_3) As Line3, ";
                sqlstr += "         Upper(a.Address_4) As Line4, ";
                sqlstr += "         UPPER(a.CITY) as County, ";
                sqlstr += "         UPPER(a.ZIPCODE) as Postcode, ";
                sqlstr += "         PHONENO as Tel, ";
                sqlstr += "         a.FAXNO, ";
                sqlstr += "         a.Contact, ";
                sqlstr += "         a.Email ";
                sqlstr += "From     schema.Address as a  with (nolock) ";
                sqlstr += "         Inner Join schema.Customer_Location as cl with (nolock) on a.Code = cl.Customer ";
                sqlstr += "         Inner JoIn schema.Location AS l with (nolock) ON l.Code = cl.location ";
                // In SQL a NULL compared with != 1 is not true, so locations with a null IS_SITE
                // and addresses with a null BLOCK are left out as well.
                sqlstr += "Where    l.IS_SITE != 1 ";
                sqlstr += "And      a.BLOCK != 1 ";
                sqlstr += "ORDER BY AccountNo, AddressNo ";

                adjustSchema(ref sqlstr);
                using (var command = new SqlCommand(sqlstr, conn))
                {

                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string customerNo = Convert.ToString(reader["AccountNo"]);
                            if (!string.IsNullOrEmpty(customerNo))
                            {
                                string activeInd = "Active";

                                string customerName = Convert.ToString(reader["AccountName"]);
                                string addressName = Convert.ToString(reader["AddressName"]);

                                String addressno = Convert.ToString(reader["AddressNo"]);
                                // The address lines are used as read, without the comma split or
                                // quote removal of version 3.
                                string line1 = Convert.ToString(reader["Line1"]);
                                string line2 = Convert.ToString(reader["Line2"]);
                                string line3 = Convert.ToString(reader["Line3"]);
                                string line4 = Convert.ToString(reader["Line4"]);
                                string county = Convert.ToString(reader["County"]);
                                if (!string.IsNullOrEmpty(county))
                                    county = county.Trim().Replace("\"", "");
                                string postcode = Convert.ToString(reader["Postcode"]);
                                string contactName = Convert.ToString(reader["Contact"]);
                                string fax = Convert.ToString(reader["FaxNo"]);
                                string tel = Convert.ToString(reader["Tel"]);
                                // A non-empty email also sets BillingEmailSent to 1, which is
                                // passed alongside it.
                                string BillingEmail = Convert.ToString(reader["Email"]);
                                string BillingEmailSent = "";
                                if (!string.IsNullOrEmpty(BillingEmail))
                                    BillingEmailSent = "1";

                                Console.WriteLine(string.Format("Creating/Updating Account {0} {1}", customerNo, customerName));

                                // Same header call as version 3, but with the contact, email and
                                // sent flag from the row.
                                AccountHelper.CreateAcccountBase(settingsSpecial, customerNo, customerName, postcode, contactName, BillingEmail, 
                                                                 "", tel, line1, line2, line3, line4, county, 
                                                                 BillingEmailSent, null, activeInd, null, "0", "", 
                                                                 "WinWeigh", null, new FenbeNia.Finance.CreditControl.FinanceSetting(null, dc), dc);

                                Console.WriteLine(string.Format("Creating/Updating Address {0} {1}", addressno, addressName));


                                // CREATED HEADER DETAILS, NOW ADD / UPDATE ANY SITES ....

                                /*
                                The query should do the following:
                                1. find the account
                                2. do a linear search of the addresses for the address ... 
                                3. add the address to the account if it doesnt exist in some way ... 
                                    Also need to ensure that address is being linked to the correct Account through
                                    an accountaddress row ....
                                */


                                int? AccountId = AccountHelper.GetAccountIdFromAccountNo(customerNo, dc, false);



                                // Re-reads the account so this context's copy matches what
                                // CreateAcccountBase wrote.
                                dc.Refresh(System.Data.Linq.RefreshMode.OverwriteCurrentValues, dc.Accounts.Where(x => x.Id == AccountId));

                                // Same two-step search as version 3: an address with this number
                                // on another account wins, and FirstOrDefault on the int
                                // projection gives 0 when nothing matches.
                                int? existingAddressId = dc.AccountAddresses.Where(x => x.AccountId != AccountId && x.EndDate == null && x.Address.AddressNo == addressno && x.Address.Deleted == false).Select(x => x.Address.Id).FirstOrDefault();

                                bool LinkVeryLastAddressToAccount = false;

                                if (existingAddressId == null || existingAddressId == 0)
                                {
                                    existingAddressId = dc.AccountAddresses.Where(x => x.AccountId == AccountId && x.EndDate == null && x.Address.AddressNo == addressno && x.Address.Deleted == false).Select(x => x.Address.Id).FirstOrDefault();

                                    if (existingAddressId == null || existingAddressId == 0)
                                        existingAddressId = null;

                                }
                                // The link flag is set only when neither search found an address.
                                if (!existingAddressId.HasValue || existingAddressId == 0)
                                    LinkVeryLastAddressToAccount = true;

                                // Zone and area come from matching the start of the postcode, as
                                // in version 3.
                                Address Address = AddressHelper.CreateUpdateAddress(existingAddressId, AccountId, addressName, addressno, line1, line2, line3, line4, county, postcode,
                                                                                    ZonePostcodeHelper.GetZoneFromValueStartsWith(postcode, dc),
                                                                                    AreaPostcodeHelper.GetAreaFromValueStartsWith(postcode, dc),
                                                                                    null, null, null, settings.InvoiceGroupLevel1, settings.FromImportKeepExistingIfNull, null, null, "", "", user, dc);

                                // If we succeeded in creating or updating an address then ...
                                if (Address != null)
                                {
                                    // Based on different names of same address. Appears address replacement means there is need
                                    // to update orders for start ....
                                    var ordersnotdelete = from o in dc.MaterialOrders
                                                          where o.Deleted == false
                                                          && o.AddressId == Address.Id
                                                          select o;

                                    // Delivery fields on non-deleted orders for this address are
                                    // refreshed from the stored address; the edits are written at
                                    // dc's next SubmitChanges.
                                    foreach (MaterialOrder mo in ordersnotdelete)
                                    {
                                        mo.DeliveryAddressName = Address.Name;
                                        mo.DeliveryAddressLine1 = Address.Line1;
                                        mo.DeliveryAddressLine2 = Address.Line2;
                                        mo.DeliveryAddressLine3 = Address.Line3;
                                        mo.DeliveryAddressLine4 = Address.Town;
                                        mo.DeliveryAddressCounty = Address.County;
                                        mo.DeliveryAddressPostcode = Address.Postcode;
                                    }

                                }

                                // Adds the account-address link only for a new address and a
                                // resolved account.
                                if (Address != null && AccountId != null && LinkVeryLastAddressToAccount)
                                {
                                    AccountAddressHelper.AddAddressToAccount(Address.Id, (int)AccountId, false, user, dc);
                                }
                            }
                        }
                    }

                    conn.Close();

                }

            }

            Console.WriteLine("WinWeigh 4 Account Import - End");
        }

        /// <summary>
        /// Version 4 job import, with the same per-row flow as version 3 over the WEIGHING table.
        /// Corrections are not joined in, so every row is valid and the raw weights serve as the
        /// corrected weights.
        /// </summary>
        private static void GetWeighbridgeJobsVer4(string dbConnStr, string user, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            Console.WriteLine("Weighbridge Jobs Import - Start");
            string sqlstr = "";
            List<WinWeighSITE> AllSites = new List<WinWeighSITE>();
            using (SqlConnection conn = new SqlConnection(dbConnStr))
            {
                conn.Open();

                // Site 1 is excluded from the list, so rows from it get a null Site.
                sqlstr = "Select Distinct s.Id, s.Descr From schema.DL_SITE as s with (nolock) Where Id != 1";

                adjustSchema(ref sqlstr);

                using (var command = new SqlCommand(sqlstr, conn))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            AllSites.Add(new WinWeighSITE(Convert.ToInt32(reader["Id"]), Convert.ToString(reader["Descr"])));

                        }
                        reader.Close();
                    }
                }

                conn.Close();
            }

            // AddressNo is SOURCE when WEIGHT_1 is at least WEIGHT_2, else DESTINATION, and the
            // LOCATION join uses the same choice; for example, 18000 in and 8000 out takes SOURCE.
            sqlstr = "SELECT   w.TICKETNO, ";
            sqlstr += "        w.VEHICLE, ";
            sqlstr += "        w.HAULIER As HAULIER, ";
            sqlstr += "        w.CUSTOMER As CUSTOMER, ";
            // New for allocatioon of site, need to find postcode matches to account. Null values used, not certain if we have pass through here.
            sqlstr += "        Case When IsNull(w.WEIGHT_1, 0) >= isnull(w.WEIGHT_2, 0) THEN w.SOURCE ELSE w.DESTINATION End as AddressNo, ";
            sqlstr += "        w.PRODUCT, ";
            sqlstr += "        w.SOURCE, ";
            sqlstr += "        w.BOOKING As BOOKING_REF, ";
            sqlstr += "        ISNULL(w.WEIGHT_1, 0) As WEIGHT_1, ";
            sqlstr += "        w.TIMESTAMP_1, ";
            sqlstr += "        w.SCALE_1, ";
            sqlstr += "        w.SEQNO_1, ";
            sqlstr += "        ISNULL(w.WEIGHT_2, 0) As WEIGHT_2, ";
            sqlstr += "        w.TIMESTAMP_2, ";
            sqlstr += "        w.SCALE_2, ";
            sqlstr += "        w.SEQNO_2, ";
            sqlstr += "        w.NET, ";
            // Quantity and UNIT_OF_SALE feed WW4Quantity and WW4UnitCode, which switch the
            // Quantity property to a package count for unit P.
            sqlstr += "        w.Quantity, ";
            sqlstr += "        w.UNIT_OF_SALE, ";
            sqlstr += "        w.DIRECTION , ";
            sqlstr += "        w.STATUS, ";
            sqlstr += "        w.ORIGINAL_TICKETNO, ";
            sqlstr += "        w.CHANGED, ";
            sqlstr += "        w.USERID, ";
            // CONTAINER_NO and, further down, PLANT are selected as null, so ContainerNo and Plant
            // become empty strings.
            sqlstr += "        null as CONTAINER_NO, ";
            sqlstr += "        p.EWC_CODE, ";
            sqlstr += "        w.TRANSFER_NOTE_NO,  ";
            sqlstr += "        w.TRANSACTION_CATEGORY, ";
            sqlstr += "        w.ROUND_NO, ";
            sqlstr += "        w.ORIGINAL_LOCATION As SITE, ";
            
            sqlstr += "        w.NOTES, ";
            sqlstr += "        l.NAME , ";
            sqlstr += "        a.ADDRESS, ";
            sqlstr += "        a.ADDRESS_2, ";
            sqlstr += "        a.ADDRESS_3, ";
            sqlstr += "        a.ADDRESS_4, ";
            
            sqlstr += "        a.ZIPCODE, ";
            sqlstr += "        a.CITY, ";
            sqlstr += "        a.PHONENO, ";
            sqlstr += "        a.FAXNO, ";
            sqlstr += "        a.IS_CUSTOMER, ";
            sqlstr += "        a.IS_HAULIER, ";
            sqlstr += "        a.NOTES as AddressNotes, ";
            sqlstr += "        a.WASTE_CARRIER_LICENCE, ";
            sqlstr += "        a.WCL_EXPIRY, ";
            sqlstr += "        null as PLANT,  ";
            // ISCORRECT is always 1 here, so IsValid is true for every version 4 row.
            sqlstr += "        1 As ISCORRECT, ";
            sqlstr += "        w.STATUS as TRANSSTATUS, ";
            sqlstr += "        isnull(w.WEIGHT_1, 0) As CorrectedWeight1, ";
            sqlstr += "        ISNULL(w.WEIGHT_2, 0) As CorrectedWeight2 ";
            sqlstr += "FROM    schema.WEIGHING as w with (nolock) ";
            sqlstr += "        INNER JOIN schema.ADDRESS AS a with (nolock) ON w.CUSTOMER = a.CODE ";
            // Left join, so rows whose location code is missing still import with an empty NAME.
            sqlstr += "        LEFT OUTER JOIN schema.LOCATION AS l with (nolock) ON l.CODE = Case WHEN IsNull(w.WEIGHT_1, 0) >= ISNULL(w.WEIGHT_2, 0) THEN w.SOURCE ELSE w.DESTINATION END ";
            sqlstr += "        LEFT OUTER JOIN schema.PRODUCT AS p with (nolock) ON w.PRODUCT = p.CODE ";
            // The status row is matched on ticket number and ORIGINAL_LOCATION, the same value
            // read as the row's site.
            sqlstr += "        LEFT OUTER JOIN schema.[WS5EXPORTSTATUS] AS s with (nolock) ON w.TICKETNO = s.TICKETNO AND w.ORIGINAL_LOCATION = s.LOCATION ";
            sqlstr += "WHERE   IsNull(s.STATUS, 0) In (-1, 0) ";
            // The lower bound is a fixed date in the query text rather than GetJobsFromDate.
            sqlstr += "AND     w.TIMESTAMP_2 >=  Cast('1 Nov 2020' As DateTime) ";
            sqlstr += "AND     w.PRODUCT Not In ('BARRIER', 'TEST') ";
            sqlstr += "AND     ISNULL(w.NET, 0) != 0 ";
            // Only rows with status F are imported.
            sqlstr += "AND     w.Status = 'F' ";
            // GetJobsToDate supplies the upper bound on TIMESTAMP_2.
            sqlstr += GetJobsToDate;
            sqlstr += "Order By w.TIMESTAMP_2 ";

            // Replaces every schema prefix in the whole text with the configured name.
            adjustSchema(ref sqlstr);

            using (SqlConnection conn = new SqlConnection(dbConnStr))
            {
                conn.Open();

                using (var command = new SqlCommand(sqlstr, conn))
                {
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // A new object per row, so nothing carries over between rows.
                            WinWeighFields currentTransaction = new WinWeighFields(dc);
                            try
                            {
                                currentTransaction.TicketNo = Convert.ToInt64(reader["TICKETNO"]);

                                currentTransaction.VehicleReg = Convert.ToString(reader["VEHICLE"]);
                                currentTransaction.HaulierCode = Convert.ToString(reader["HAULIER"]);
                                currentTransaction.AccountCode = Convert.ToString(reader["CUSTOMER"]);
                                currentTransaction.ProductCode = Convert.ToString(reader["PRODUCT"]);
                                currentTransaction.BookingRef = Convert.ToString(reader["BOOKING_REF"]);
                                currentTransaction.CustomerOrderNo = "";

                                currentTransaction.Weight1 = Convert.ToDecimal(reader["WEIGHT_1"]);
                                currentTransaction.TimeIn = Convert.ToString(reader["TIMESTAMP_1"]);
                                currentTransaction.WB1 = Convert.ToString(reader["SCALE_1"]);
                                currentTransaction.TallyNo1 = Convert.ToString(reader["SEQNO_1"]);

                                currentTransaction.Weight2 = Convert.ToDecimal(reader["WEIGHT_2"]);
                                currentTransaction.TimeOut = Convert.ToString(reader["TIMESTAMP_2"]);
                                currentTransaction.WB2 = Convert.ToString(reader["SCALE_2"]);
                                currentTransaction.TallyNo2 = Convert.ToString(reader["SEQNO_2"]);

                                currentTransaction.NettWeight = Convert.ToDecimal(reader["NET"]);
                                // Setting this replaces the default T; only the value P changes
                                // how Quantity is computed.
                                currentTransaction.WW4UnitCode = Convert.ToString(reader["UNIT_OF_SALE"]);

                                // WW4Quantity is set only for unit P with a non-empty Quantity;
                                // Convert.ToString of DBNull is empty, so the first text test
                                // already excludes it.
                                if (currentTransaction.WW4UnitCode == "P" && Convert.ToString(reader["Quantity"]) != "" && reader["Quantity"] != DBNull.Value)
                                   currentTransaction.WW4Quantity = Convert.ToDecimal(reader["Quantity"]);

                                currentTransaction.WeightType = Convert.ToString(reader["DIRECTION"]);
                                currentTransaction.Status = Convert.ToString(reader["STATUS"]);
                                // ORIGINAL_TICKETNO is stored only when its text is neither blank
                                // nor 0.
                                if (reader["ORIGINAL_TICKETNO"] != null)
                                {
                                    if (Convert.ToString(reader["ORIGINAL_TICKETNO"]).Trim() != "" && Convert.ToString(reader["ORIGINAL_TICKETNO"]).Trim() != "0" )
                                        currentTransaction.OriginalTicketNo = Convert.ToInt64(reader["ORIGINAL_TICKETNO"]);
                                }
                                currentTransaction.Notes = Convert.ToString(reader["NOTES"]);
                                currentTransaction.AddressNo = Convert.ToString(reader["AddressNo"]);
                                if (!ObjectIsNullOrEmpty(reader["CHANGED"]))
                                    currentTransaction.LastModified = Convert.ToDateTime(reader["CHANGED"]);

                                currentTransaction.UserId = Convert.ToString(reader["USERID"]);
                                currentTransaction.ContainerNo = Convert.ToString(reader["CONTAINER_NO"]);
                                currentTransaction.EWCCode = Convert.ToString(reader["EWC_CODE"]);
                                int SiteId = 0;
                                // An unreadable site value leaves 0, and Find then returns null
                                // unless a site has id 0.
                                Int32.TryParse(Convert.ToString(reader["SITE"]), out SiteId);
                                // Site is matched against the list read at the start, from which
                                // site 1 was excluded.
                                currentTransaction.Site = AllSites.Find(delegate(WinWeighSITE x) { return x.SiteId == SiteId; });
                                currentTransaction.Plant = Convert.ToString(reader["PLANT"]);
                                currentTransaction.AddressName = Convert.ToString(reader["NAME"]);
                                currentTransaction.Postcode = Convert.ToString(reader["ZIPCODE"]);
                                currentTransaction.AddressLine4 = Convert.ToString(reader["CITY"]);
                                currentTransaction.Tel = Convert.ToString(reader["PHONENO"]);
                                currentTransaction.Fax = Convert.ToString(reader["FAXNO"]);
                                currentTransaction.IsCustomer = Convert.ToString(reader["IS_CUSTOMER"]);
                                currentTransaction.IsHaulier = Convert.ToString(reader["IS_HAULIER"]);
                                currentTransaction.AddressComments = Convert.ToString(reader["AddressNotes"]);
                                currentTransaction.WCLicenseNo = Convert.ToString(reader["WASTE_CARRIER_LICENCE"]);
                                currentTransaction.WCLicenseExpiry = Convert.ToString(reader["WCL_EXPIRY"]);
                                currentTransaction.ATWAttNo = Convert.ToString(reader["TRANSFER_NOTE_NO"]);
                                currentTransaction.TransactionCategory = Convert.ToString(reader["TRANSACTION_CATEGORY"]);
                                currentTransaction.RoundNo = Convert.ToString(reader["ROUND_NO"]);
                                currentTransaction.IsValid = Convert.ToBoolean(reader["ISCORRECT"]);
                                currentTransaction.TransStatus = Convert.ToString(reader["TRANSSTATUS"]);
                                currentTransaction.CorrectedWeight1 = Convert.ToDecimal(reader["CorrectedWeight1"]);
                                currentTransaction.CorrectedWeight2 = Convert.ToDecimal(reader["CorrectedWeight2"]);

                                // All fields must be filled before this call, as in version 3.
                                currentTransaction.SetIdentifiersAndPerformChecks();

                                if (!string.IsNullOrEmpty(currentTransaction.InvalidFieldsMessage))
                                {
                                    Console.WriteLine(currentTransaction.InvalidFieldsMessage);
                                    // Invalid rows are recorded as Errored and retried on the next
                                    // run.
                                    UpdatedProcessedExportStatus(currentTransaction.TicketNo, currentTransaction.Site.SiteId, currentTransaction.OutletId.HasValue ? currentTransaction.Outlet.Name : "Unknown", ImportStatus.Errored, currentTransaction.InvalidFieldsMessage, 4, user, dbConnStr, dc);
                                    continue;
                                }

                                Console.WriteLine(string.Format("Processing ticket {0} from outlet {1}", currentTransaction.TicketNo, currentTransaction.OutletId.HasValue ? currentTransaction.Outlet.Name : "unknown"));
                                UpdatedProcessedExportStatus(currentTransaction.TicketNo, currentTransaction.Site.SiteId, currentTransaction.OutletId.HasValue ? currentTransaction.Outlet.Name : "Unknown", ImportStatus.Processing, null, 4, user, dbConnStr, dc);
                                // Null means no booking reference; the row then goes to the plain
                                // weighbridge path.
                                bool? result = CreateMaterialOrderTransaction(currentTransaction, 4, user, dbConnStr, dc, dcImage, mc);
                                if (!result.HasValue)
                                {

                                    result = CreateWeighbridgeTransaction(currentTransaction, 4, user, dbConnStr, dc, dcImage, mc);
                                }
                                // Only a true result marks the ticket Complete and clears its
                                // exception rows.
                                if (result == true)
                                {
                                    UpdatedProcessedExportStatus(currentTransaction.TicketNo, currentTransaction.Site.SiteId, currentTransaction.OutletId.HasValue ? currentTransaction.Outlet.Name : "Unknown", ImportStatus.Complete, null, 4, user, dbConnStr, dc);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Exceptions are recorded against site 0 with no outlet name.
                                UpdatedProcessedExportStatus(currentTransaction.TicketNo, 0, null, ImportStatus.Errored, ex.Message + "\r" + ex.StackTrace, 4, user, dbConnStr, dc);
                            }
                        }
                    }
                }

                conn.Close();
            }
            LogHelper.LogErrorTo4Net("Weighbridge Jobs Import - End");
            Console.WriteLine("Weighbridge Jobs Import - End");
        }

        /// <summary>
        /// Values written into the external status table. The job queries select tickets at New or
        /// Errored and tickets with no row, so Errored tickets are retried while Processing and
        /// Complete ones are not.
        /// </summary>
        private enum ImportStatus
        {
            /// <summary>
            /// Also used to decide whether an exception row is stored locally.
            /// </summary>
            Errored = -1,
            New = 0,
            Complete = 1,
            /// <summary>
            /// Written before the create methods run; a ticket left at this value is not selected
            /// again.
            /// </summary>
            Processing = 2
        }

        /// <summary>
        /// Imports a ticket against a live material order found by booking reference. It returns
        /// null when there is no booking reference, false after recording an error, true when an
        /// existing job is already invoiced, and otherwise the completion flag of the new
        /// weighbridge job. An earlier job for the same ticket and outlet is soft-deleted and
        /// rebuilt, prices come from the order item, and VAT comes from the order address and the
        /// product.
        /// </summary>
        public static bool? CreateMaterialOrderTransaction(WinWeighFields winWeighData, int version, string user, string dbConnStr, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            // Default VAT rate, replaced once the VAT code is resolved.
            int taxLiveCoreRate = 20;
            // Fetched once and passed to every job helper below; when it asks for sending, a
            // loading ticket is sent after the job item is created.
            LoadingListSendCommandData sendCommandData = FenbeNia.Messaging.ZalroniaLive.Banksman.LoadingTicket_Helper.GetMaybeSendingALoadingList(dc);
            DateTime TimeOnSite = DateTime.Now;
            try
            {
                DateTime TimeOffSite = DateTime.Now;
                // TryParse writes DateTime.MinValue into its out argument on failure, so an
                // unreadable TimeOut gives the minimum date, not the current time.
                DateTime.TryParse(winWeighData.TimeOut, out TimeOffSite);
                DateTime.TryParse(winWeighData.TimeIn, out TimeOnSite);

                // Without a booking reference, null is returned before anything is written, which
                // sends the row to the plain weighbridge path.
                if (string.IsNullOrEmpty(winWeighData.BookingRef))
                    return null;
                // Find the order that we require .... Material Order ... date = TimeOffSite
                // Find the Job item with the correct and matching  product ID
                // if 0 results in both, then fail the transaction here ....
                MaterialOrder matOrder = dc.MaterialOrders.Where(x => x.Deleted == false && x.Status == (int)Zalronia.Core.Modules.Material.OrderStatusType.Live && x.Reference1 == winWeighData.BookingRef && x.Date <= TimeOffSite && x.AccountId == winWeighData.AccountId && x.AddressId == winWeighData.AddressId && (x.Expires ?? DateTime.Today).AddDays(1) >= TimeOffSite).FirstOrDefault();
                if (matOrder != null)
                {
                    // Find the target material order item ....

                    MaterialOrderItem orderItem = matOrder.MaterialOrderItems.Where(x => x.ProductId == winWeighData.ProductId && x.OutletId == winWeighData.OutletId && x.Status == (int)Zalronia.Core.Modules.Material.OrderStatusType.Live && x.Deleted == false).FirstOrDefault();
                    if (orderItem != null)
                    {
                        // Compare the Haulage value & Haulier Id to see if the HaulageRequired and Haulierisvalid
                        if (orderItem.MaterialOrder.HaulageRequired == null || orderItem.MaterialOrder.HaulageRequired == (int)Zalronia.Core.HaulageType.None || orderItem.HaulierId == null || orderItem.MaterialOrder.HaulageRequired != (int)Zalronia.Core.HaulageType.None && orderItem.HaulierId == winWeighData.HaulierId)
                        {
                            // in a perfect world, we would have the booking ref when we setup the weighing or other transaction
                            // however, we are creating Weighbridge jobs almost all the time through front end, so we should
                            // check for existing material jobs first, they will have product resolution and the like as
                            // part of the initial booking ....

                            // we will use winWeighData.OutletId, winWeighData.TicketNo ....
                            // we then recalculate the numbers and markups and such
                            // delete the records and associated records, the spawn a NEW Material Job
                            // and populate it with the relevant information .....


                            string TicketNo = Convert.ToString(winWeighData.TicketNo);
                            // An earlier material job for this ticket and outlet on the same order
                            // means the ticket is being imported again.
                            MaterialJob matJob = orderItem.MaterialOrder.MaterialJobs.Where(x => x.TicketNo == TicketNo && x.Outlet.Id == winWeighData.OutletId && x.Deleted == false).FirstOrDefault();
                            if (matJob != null)
                            {
                                Transaction t = dc.Transactions.Where(x => x.Deleted == false && x.MaterialTicketId == matJob.Id).FirstOrDefault();
                                if (t != null)
                                {
                                    // A non-deleted transaction item that already has an invoice
                                    // stops the rebuild: an error is recorded and true is
                                    // returned, which makes the job loop mark the ticket Complete
                                    // and clear its exception rows, so it is not fetched again.
                                    if (t.TransactionItems.Any(x => !x.Deleted && x.InvoiceId != null))
                                    {
                                        UpdatedProcessedExportStatus(winWeighData.TicketNo, winWeighData.Site.SiteId, winWeighData.OutletId.HasValue ? winWeighData.Outlet.Name : "Unknown", ImportStatus.Errored, string.Format("Cannot re-create material job {0} from outlet {1} as it is already invoiced", winWeighData.TicketNo, winWeighData.OutletCode), version, user, dbConnStr, dc);
                                        return true;
                                    }
                                    else
                                    {
                                        // Otherwise the transaction and its items are
                                        // soft-deleted, stamped with the import user.
                                        t.TransactionItems.ToList().ForEach(x =>
                                        {
                                            x.Deleted = true;
                                            x.LastModifiedBy = user;
                                        });

                                        t.LastModifiedBy = user;
                                        t.Deleted = true;

                                    }
                                }
                                // Job items and the job follow, and the job is also set to
                                // Cancelled; one SubmitChanges writes all of these changes.
                                matJob.MaterialJobItems.ToList().ForEach(x =>
                                {
                                    x.Deleted = true;
                                    x.LastUpdatedBy = user;
                                });

                                matJob.Deleted = true;
                                matJob.Status = (int)Zalronia.Core.JobStatusType.Cancelled;
                                // After the submit, the linked weighbridge job, if any, is removed
                                // the same way; when its transaction is invoiced,
                                // DeletePreExistingWeighbridgeJob records the error and returns
                                // true, and this method returns true as well.
                                dc.SubmitChanges();
                                // Before we exit out , we should resolve the weighbridge Job 
                                // with the MaterialJob
                                if (matJob.WeighbridgeJob != null && DeletePreExistingWeighbridgeJob(winWeighData, matJob.WeighbridgeJob, version, user, dbConnStr, dc))
                                    return true;
                            }


                            // Defaults used when no price is found: VAT code 1 at rate 20, zero
                            // amounts and sell side.
                            int? existingPriceBandingId = null;
                            int? priceId = orderItem.PriceId;
                            decimal? unitPrice = null;
                            int? priceLevel = orderItem.PriceLevel;
                            bool flatRate = orderItem.FlatRate;
                            string vatCode = "1";
                            decimal? vatRate = taxLiveCoreRate;
                            decimal? unitAmount = 0;
                            decimal? amountExclVat = 0;
                            decimal? vatAmount = 0;
                            decimal? amountInlVat = 0;
                            string priceBuyOrSell = "S";
                            bool priceWasAdjustedByMinMax = false;
                            decimal? taxAmount = 0;

                            // Haulage unit sell and buy rates from the order item, later
                            // multiplied by Quantity for the job item.
                            decimal? haulSellUnit = orderItem.HaulierUnitSell;
                            decimal? haulBuyUnit = orderItem.HaulierUnitCost;
                            // Replaces UnitCode with the order item's unit or KG; the checks have
                            // already run, so UnitId is not recomputed from it.
                            winWeighData.UnitCode = orderItem.UnitId == null ? "KG" : orderItem.UnitOfSale.Code;

                            // Banded price for the item at the ticket's time off site;
                            // Convert.ToDateTime parses the raw TimeOut text here.
                            PriceHelper.ProductPrice priceRef = MaterialPriceHelper.GetProductBandPriceRef(orderItem.Id, orderItem.PriceId, orderItem.MaterialOrder.CashSale, orderItem.ProductPrice, Convert.ToDateTime(winWeighData.TimeOut), dc);

                            if (priceRef != null)
                            {
                                unitPrice = priceRef.Price;
                                existingPriceBandingId = priceRef.PriceBandingId;
                            }

                            // Without a banded price, the order item's own UnitPrice is used.
                            if (unitPrice == null)
                                unitPrice = orderItem.UnitPrice;

                            // VAT code and rate come from the order's address and the ticket's
                            // product.
                            vatCode = VATCodeHelper.VatCodeExemptChecker(matOrder.Address, winWeighData.Product, null);
                            vatRate = VATCodeHelper.GetVatRateFromCode(vatCode, dc);
                            // We have the info we required to create an external Job (Material Job and WeighbridgeJob if
                            // the order Haulage required field exceeds none...)
                            // We have the info to create the transaction based on the material job only .... 

                            unitAmount = unitPrice;
                            // Haulage sold per unit is added to the unit price, while haulage per
                            // load is added once to the net. Example: price 10, haulage 2 per
                            // unit, quantity 12.5 gives unit 12, net 150, VAT at 20 of 30 and
                            // gross 180; with haulage 50 per load instead, net is 125 + 50 = 175
                            // and VAT 35.
                            if (orderItem.HaulierSellCode != (int)Zalronia.Core.External.HaulageUnit.Load)
                                unitAmount = unitAmount + orderItem.HaulierUnitSell.GetValueOrDefault();
                            amountExclVat = unitAmount * winWeighData.Quantity;
                            // Haulage charged per load is added once to the whole amount
                            if (orderItem.HaulierSellCode == (int)Zalronia.Core.External.HaulageUnit.Load)
                                amountExclVat = amountExclVat + orderItem.HaulierUnitSell.GetValueOrDefault();
                            // VAT is rounded to 2 places; a null rate or net counts as 0.
                            vatAmount = Math.Round((vatRate / 100).GetValueOrDefault() * (amountExclVat).GetValueOrDefault(), 2);
                            amountInlVat = amountExclVat.GetValueOrDefault() + vatAmount.GetValueOrDefault();
                            // The order item's buy-or-sell flag is passed to the job item as text.
                            priceBuyOrSell = orderItem.ProductPriceBuyOrSell.ToString();

                            


                            // Product and pen fields are empty strings when the order item has
                            // none.
                            MaterialJobHelper.JobItem item = new MaterialJobHelper.JobItem()
                                                                {
                                                                    HaulageCostUnitCode = orderItem.HaulierCostCode.ToString(),
                                                                    MaterialOrderItemId = orderItem.Id,
                                                                    HaulageCostUnitCost = orderItem.HaulierUnitCost,
                                                                    PenCode = orderItem.PenId == null ? "" : orderItem.Pen.Code,
                                                                    Product = orderItem.ProductId == null ? "" : orderItem.Product.Description,
                                                                    ProductCode = orderItem.ProductId == null ? "" : orderItem.Product.Code,
                                                                    Qty = winWeighData.Quantity,
                                                                    Nett = amountExclVat,
                                                                    Vatt = vatAmount,
                                                                    Total = amountInlVat,
                                                                    PriceBandingId = existingPriceBandingId
                                                                };

                            // A second price query for the item supplies only the min/max
                            // adjustment flag and the tax figure; its prices do not replace the
                            // amounts above.
                            List<MaterialPriceHelper.InputParamters> inputParams = new List<MaterialPriceHelper.InputParamters>();
                            inputParams.Add(new MaterialPriceHelper.InputParamters { MaterialOrderItemId = orderItem.Id, Quantity =  winWeighData.Quantity});
                            MaterialPriceHelper.PriceQueryOutput priceResult = MaterialPriceHelper.GetMaterialPrices(inputParams, dc);

                            if (priceResult != null)
                            {
                                foreach (MaterialPriceHelper.PriceOutputItem priceItem in priceResult.PriceItems)
                                {
                                    // One adjusted price item is enough to flag the whole job.
                                    if (priceItem.MinMaxPriceAdjusted == true)
                                    {
                                        priceWasAdjustedByMinMax = true;
                                        break;
                                    }
                                }

                                // This tax is added to the job total and passed to the job item,
                                // but not to the VAT calculation.
                                taxAmount = priceResult.Tax;

                            }

                            List<MaterialJobHelper.JobItem> JobItemList = new List<MaterialJobHelper.JobItem>();

                            JobItemList.Add(item);

                            // Creates the material job as New with account payment; the total
                            // passed is the gross plus taxAmount, and the job date is the date
                            // part of TimeIn, or the current time when TimeIn is empty.
                            long? jobId = MaterialJobHelper.CreateUpdateJob(PaymentMethodType.Account, null, matOrder.Id, TicketNo, null, JobItemList, JobStatusType.New,
                                !string.IsNullOrEmpty(winWeighData.TimeIn) ? Convert.ToDateTime(winWeighData.TimeIn).ToShortDateString() : DateTime.Now.ToString(), null,
                                winWeighData.Notes, null, winWeighData.Quantity, null, taxAmount, amountExclVat, vatAmount, amountInlVat + taxAmount, priceWasAdjustedByMinMax,
                                winWeighData.OutletCode, winWeighData.HaulierCode, user, matOrder.CustOrderNo, orderItem.VehicleTypeId == null ? "" : orderItem.VehicleType.Code, null, null, null, dc);
                            if (jobId != null)
                            {
                                // if we have successfully created the new job, update TimeOffsite ....
                                matJob = dc.MaterialJobs.Where(x => x.Id == jobId).FirstOrDefault(); 
                                if (matJob != null)
                                {
                                    // The job date becomes the exact time off site; the change is
                                    // written by a later SubmitChanges on dc.
                                    matJob.Date = TimeOffSite;

                                }

                                // Weight1 at least Weight2 gives In: 18000 then 8000 is In, and
                                // 8000 then 18000 is Out.
                                WeighbridgeCore.Direction direction = winWeighData.Weight1 >= winWeighData.Weight2 ? WeighbridgeCore.Direction.In : WeighbridgeCore.Direction.Out;
                                // Create the Weighbridge Job ....

                                // this may well be important, as we have already created a materialJob entity outside the scope of the DC in this call
                                // therefore, we have a race condition on the ORM for the association of the job item and weighbridgejob ...

                                long? weighbridgeId = WeighbridgeHelper.CreateUpdateJob(null, jobId, OperationJobType.Weighing, JobStatusType.Complete, winWeighData.TimeOnSite, winWeighData.TimeOut, "", winWeighData.VehicleReg, (winWeighData.VehicleId == null) ? "" : (winWeighData.Vehicle.DefaultDriverId == null ? "" : winWeighData.Vehicle.Driver.Name), winWeighData.HaulierCode, winWeighData.OutletCode,
                                                                                        orderItem.MaterialOrder.Account.AccountNo, orderItem.MaterialOrder.Address.AddressNo, winWeighData.AddressName,
                                                                                        orderItem.MaterialOrder.Address.Line1, orderItem.MaterialOrder.Address.Line2, orderItem.MaterialOrder.Address.Line3, orderItem.MaterialOrder.Address.Town, orderItem.MaterialOrder.Address.County,
                                                                                        winWeighData.Postcode, orderItem.MaterialOrder.ZoneId == null ? "" : orderItem.MaterialOrder.Zone.Code,
                                                                                        orderItem.MaterialOrder.AreaId == null ? "" : orderItem.MaterialOrder.AreaCode.Code, null, null, orderItem.MaterialOrder.ContactName,
                                                                                        winWeighData.Tel, orderItem.MaterialOrder.ContactEmail, null, null, orderItem.MaterialOrder.CustOrderNo, !amountInlVat.HasValue, false, winWeighData.Notes, null, null, "",
                                                                                        null, null, false, winWeighData.ATWAttNo, winWeighData.TransactionCategory, winWeighData.WAMSSiteNo,
                                                                                        winWeighData.RoundNo, "", null, winWeighData.TicketNo,
                                                                                        orderItem.MaterialOrder.SicCodeId,
                                                                                        user, direction, sendCommandData, dc);

                                // The first non-deleted item of the new material job supplies
                                // product, pen and unit for the weighbridge job item, and the same
                                // query supplies its JobItemId.
                                MaterialJobItem newJobItem = dc.MaterialJobItems.Where(a => a.MaterialJobId == jobId && a.Deleted == false).FirstOrDefault();

                                // CREATE ONE JOB ITEM AS TRANSACTION ...
                                WeighbridgeHelper.UpdateJobItemParams jobItemParams = new WeighbridgeHelper.UpdateJobItemParams()
                                {
                                    WeighbridgeJobItemId = null,
                                    JobItemId = Convert.ToString(dc.MaterialJobItems.Where(x => x.Deleted == false && x.MaterialJobId == jobId).Select(x => x.Id).FirstOrDefault()),

                                    WeighbridgeJobId = weighbridgeId.Value,
                                    ProductId = newJobItem.ProductId,
                                    PenId = newJobItem.PenId,
                                    EwcCodeId = winWeighData.EWCCodeId,
                                    UnitId = newJobItem.UnitId,
                                    Value1 = Convert.ToString(winWeighData.Weight1),
                                    Value2 = Convert.ToString(winWeighData.Weight2),
                                    Direction = direction,
                                    NetWeight = Convert.ToString(winWeighData.NettWeight),
                                    ProductPrice = Convert.ToString(unitPrice),
                                    PPUPriceId = Convert.ToString(priceId),
                                    PPUPriceLevel = Convert.ToString(priceLevel),
                                    PriceBandingId = existingPriceBandingId,
                                    PPUModified = "",
                                    Tax = Convert.ToString(taxAmount),
                                    PaymentNet = Convert.ToString(amountExclVat),
                                    TareWeightFileDate = winWeighData.TimeIn,
                                    TareWeightFileWeight = Convert.ToString(winWeighData.Weight1 > winWeighData.Weight2 ? winWeighData.Weight2 : winWeighData.Weight1),
                                    WeighbridgeTallyNo1 = winWeighData.TallyNo1,
                                    WeighbridgeTallyNo2 = winWeighData.TallyNo2,
                                    WeighbridgeDeviceId = null,
                                    HaulagePartLoadFromPrice = false,

                                    ProductPriceBuyOrSell = priceBuyOrSell,
                                    HaulSellUnit = Convert.ToString(haulSellUnit),
                                    HaulSell = Convert.ToString(haulSellUnit * winWeighData.Quantity),
                                    HaulBuy = Convert.ToString(haulBuyUnit * winWeighData.Quantity),
                                    HaulBuyUnit = Convert.ToString(haulBuyUnit),

                                    InputTypeValue1 = WeighbridgeCore.WeightInputType.OverallWeight,
                                    InputTypeValue2 = WeighbridgeCore.WeightInputType.OverallWeight,
                                    Quantity = winWeighData.Quantity,
                                    RequestedQuantity = winWeighData.Quantity,
                                    ContainerId = ProductHelper.GetProductIdFromCode("FC", dc), // Full Container
                                    Type = OperationJobType.Weighing,
                                    PPU = Convert.ToString(unitAmount),
                                    GenerateWasteAnalysisTicket = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("generatewbwanalysisticket", dc), true)
                                };

                                // Creates the weighbridge job item priced from the order: the tare
                                // passed is the smaller weight, 8000 in the example above, and
                                // haulage sell and buy are the unit rates times Quantity.
                                long itemId = WeighbridgeHelper.CreateUpdateJobItem(jobItemParams, user, sendCommandData, dc, mc);

                                // Sends a loading ticket only when the data fetched at the start
                                // asks for it.
                                if (sendCommandData != null && sendCommandData.SendTheCommand == true)
                                {
                                    ExternalBanksmanHelper.SendLoadingTicketForAWeighbridgeJob(sendCommandData, dc, mc);
                                }

                                if (weighbridgeId != null)
                                {
                                    // Re-reads the job and item, sets time on and off site from
                                    // the parsed timestamps, dates the job at the time off site
                                    // and attaches the item before submitting.
                                    WeighbridgeJob weighbridgeJob = dc.WeighbridgeJobs.Where(x => x.Id == weighbridgeId).FirstOrDefault();
                                    WeighbridgeJobItem jobItem = dc.WeighbridgeJobItems.Where(x => x.Id == itemId).FirstOrDefault();
                                    if (weighbridgeJob != null && jobItem != null)
                                    {
                                        weighbridgeJob.TimeOnSite = Convert.ToString(TimeOnSite);
                                        weighbridgeJob.TimeOffSite = Convert.ToString(TimeOffSite);
                                        weighbridgeJob.Date = TimeOffSite;
                                        weighbridgeJob.WeighbridgeJobItems.Add(jobItem);
                                        dc.SubmitChanges();

                                    }
                                }

                                // Complete the Weighbridge Job, as going through the WinWeigh information,
                                // we have all of the required information for an Instant complete ....
                                // Failing to Automatically Complete a Job, then we just leave it in the pending queue for the
                                // next logistics guy to go ahead and finalise ....

                                WeighbridgeHelper.WeighbridgeCompleteSettings wbSettings = WeighbridgeHelper.GetWeighbridgeCompleteSettings(dc);

                                // Completes the ticket at once; the transactions it produces are
                                // then found by job id and adjusted.
                                WeighbridgeHelper.WeighbridgeJobComplete weighbridgeJobComplete = WeighbridgeHelper.CompleteTicket(weighbridgeId.Value, null, null, null, user, false, null, null, null, null, false, wbSettings, dc, dcImage, mc);

                                // The material ticket transaction gets the original ticket number
                                // and the parsed times.
                                TransactionItem materialTransItem = dc.TransactionItems.Where(x => x.Transaction.MaterialTicketId == jobId && x.Deleted == false && x.Transaction.EventTypeId == (int)Zalronia.Core.Transaction.EventType.MaterialTicket).FirstOrDefault();
                                if (materialTransItem != null)
                                {
                                    materialTransItem.Transaction.OriginalTicketNo = Convert.ToString(winWeighData.OriginalTicketNo);
                                    // A buy-side item raises neither a sales nor a purchase
                                    // invoice.
                                    if (materialTransItem.ProductPriceBuyOrSell == 'B')
                                    {
                                        materialTransItem.CreateInvoice = false;
                                        materialTransItem.CreateInvoicePurchase = false;
                                    }

                                    // A valid ticket with a null or zero total is marked TBC and
                                    // not invoiced.
                                    if (winWeighData.IsValid && (materialTransItem.TotalPrice == null || materialTransItem.TotalPrice == 0))
                                    {
                                        materialTransItem.TBC = true;
                                        materialTransItem.CreateInvoice = false;
                                    }

                                    // An invalid ticket has its item and transaction soft-deleted,
                                    // with the reason added to the modifier text.
                                    if (!winWeighData.IsValid)
                                    {
                                        materialTransItem.CreateInvoice = false;
                                        materialTransItem.Deleted = true;
                                        materialTransItem.LastModifiedBy = user + " - flag incorrect transaction as deleted";
                                        materialTransItem.Transaction.Deleted = true;
                                        materialTransItem.Transaction.LastModifiedBy = user + " - flag incorrect transaction as deleted";
                                    }

                                    materialTransItem.Transaction.TimeOnSite = Convert.ToString(TimeOnSite);
                                    materialTransItem.Transaction.EventTimestamp = TimeOffSite;
                                    materialTransItem.Transaction.TimeOffSite = Convert.ToString(TimeOffSite);
                                    dc.SubmitChanges();
                                }

                                // The weighbridge ticket transaction is adjusted the same way and
                                // gets the same times.
                                TransactionItem ti = dc.TransactionItems.Where(x => x.Transaction.WeighbridgeTicketId == weighbridgeId && x.Deleted == false && x.Transaction.EventTypeId == (int)Zalronia.Core.Transaction.EventType.WeighbridgeTicket).FirstOrDefault();
                                if (ti != null)
                                {
                                    ti.Transaction.OriginalTicketNo = Convert.ToString(winWeighData.OriginalTicketNo);
                                    ti.Transaction.EventTimestamp = TimeOffSite;
                                    ti.Transaction.TimeOnSite = Convert.ToString(TimeOnSite);
                                    ti.Transaction.TimeOffSite = Convert.ToString(TimeOffSite);
                                    // This transaction never raises a purchase invoice, and a
                                    // buy-side item also raises no sales invoice.
                                    ti.CreateInvoicePurchase = false;
                                    if (ti.ProductPriceBuyOrSell == 'B')
                                    {
                                        ti.CreateInvoice = false;
                                    }
                                    if (!winWeighData.IsValid)
                                    {
                                        ti.CreateInvoice = false;
                                        ti.Deleted = true;
                                        ti.LastModifiedBy = user + " - flag incorrect transaction as deleted";
                                        ti.Transaction.Deleted = true;
                                        ti.Transaction.LastModifiedBy = user + " - flag incorrect transaction as deleted";
                                    }
                                    dc.SubmitChanges();
                                }
                                // Returns the completion flag; false here leaves the ticket at
                                // Processing in the caller without an error row.
                                return weighbridgeJobComplete.Complete;
                            }
                            else
                            {
                                // A failed job creation is logged and recorded as Errored with the
                                // booking reference, order number, product and site.
                                Console.WriteLine(string.Format("Failed to create job for WinWeigh booking ref {0}, order no {1}, Product {2} Outlet {3} ", winWeighData.BookingRef, matOrder.OrderNo, winWeighData.ProductCode, winWeighData.Site.Name));
                                UpdatedProcessedExportStatus(winWeighData.TicketNo, winWeighData.Site.SiteId, winWeighData.OutletId.HasValue ? winWeighData.Outlet.Name : "Unknown", ImportStatus.Errored, string.Format("Failed to create job for WinWeigh booking ref {0}, order no {1}, Product {2} Unit {3} Outlet {4} ", winWeighData.BookingRef, matOrder.OrderNo, winWeighData.ProductCode, "KG", winWeighData.Site.Name), version, user, dbConnStr, dc);
                                return false;
                            }
                        }
                        else
                        {
                            // The haulier mismatch message shows the item's haulier code, empty
                            // when it has none, beside the ticket's haulier code.
                            Console.WriteLine(string.Format("Failed to create job for WinWeigh booking ref {0}, order no {1}, Product {2} Outlet {3}. Haulier mismatch {4} with {5}", winWeighData.BookingRef, matOrder.OrderNo, winWeighData.ProductCode, winWeighData.Site.Name, orderItem.HaulierId == null ? "" : orderItem.Supplier.Code, winWeighData.HaulierCode));
                            UpdatedProcessedExportStatus(winWeighData.TicketNo, winWeighData.Site.SiteId, winWeighData.OutletId.HasValue ? winWeighData.Outlet.Name : "Unknown", ImportStatus.Errored, string.Format("Failed to create job for WinWeigh booking ref {0}, order no {1}, Product {2} Unit {3} Outlet {4}. Haulier mismatch {5} with {6} ", winWeighData.BookingRef, matOrder.OrderNo, winWeighData.ProductCode, "KG", winWeighData.Site.Name, orderItem.HaulierId == null ? "" : orderItem.Supplier.Code, winWeighData.HaulierCode), version, user, dbConnStr, dc);
                            return false;
                        }

                    }
                    else
                    {
                        // No live item for this product and outlet on the matched order.
                        Console.WriteLine(string.Format("Could not find order item for Zalronia order no {0}, Product {1} Outlet {2} ", matOrder.OrderNo, winWeighData.ProductCode, winWeighData.Site.Name));
                        UpdatedProcessedExportStatus(winWeighData.TicketNo, winWeighData.Site.SiteId, winWeighData.OutletId.HasValue ? winWeighData.Outlet.Name : "Unknown", ImportStatus.Errored, string.Format("Could not find order item for Zalronia order no {0}, Product {1} Unit {2} Outlet {3} ", matOrder.OrderNo, winWeighData.ProductCode, "KG", winWeighData.Site.Name), version, user, dbConnStr, dc);
                        return false;
                    }
                }
                // Reached only when no order matched; the booking reference is reported as the
                // order number.
                Console.WriteLine(string.Format("No matching order found for WinWeigh account {0} address {1} order no: {2}", winWeighData.AccountCode, winWeighData.AddressNo, winWeighData.BookingRef));
                UpdatedProcessedExportStatus(winWeighData.TicketNo, winWeighData.Site.SiteId, winWeighData.OutletId.HasValue ? winWeighData.Outlet.Name : "Unknown", ImportStatus.Errored, string.Format("No matching order found for WinWeigh account {0} address {1} order no: {2}", winWeighData.AccountCode, winWeighData.AddressNo, winWeighData.BookingRef), version, user, dbConnStr, dc);
                return false;
            }
            catch (Exception ex)
            {
                // Any exception is logged and recorded as Errored, and false is returned so the
                // caller does not mark the ticket Complete.
                Console.WriteLine(ex.Message + "\n" + ex.StackTrace);
                UpdatedProcessedExportStatus(winWeighData.TicketNo, winWeighData.Site.SiteId, winWeighData.OutletId.HasValue ? winWeighData.Outlet.Name : "", ImportStatus.Errored, ex.Message + "\r" + ex.StackTrace, version, user, dbConnStr, dc);
                return false;
            }
        }


        /// <summary>
        /// Imports a ticket as a standalone weighbridge job priced from the account, address,
        /// outlet, product, unit, zone and haulier. Without a non-zero gross amount or a non-zero
        /// price id it records No price found and returns false. An earlier job for the same ticket
        /// and outlet is soft-deleted first unless it is invoiced, in which case true is returned;
        /// the new job is then completed and its transaction items adjusted for buy-side prices and
        /// invalid rows.
        /// </summary>
        public static bool? CreateWeighbridgeTransaction(WinWeighFields winWeighData, int version, string user, string dbConnStr, ZalroniaDataContext dc, ZalroniaStoreDataContext dcImage, ZalroniaMessageContext mc)
        {
            // Default VAT rate, replaced only when a price is found.
            int taxLiveCoreRate = 20;
            LoadingListSendCommandData sendCommandData = FenbeNia.Messaging.ZalroniaLive.Banksman.LoadingTicket_Helper.GetMaybeSendingALoadingList(dc);
            try
            {
                int? winPriceBandingId = null;


                int? priceId = null;
                decimal? unitPrice = null;
                decimal? haulSellUnit = null;
                char? haulSellCode = null;
                string vatCode = "1";
                decimal? vatRate = taxLiveCoreRate;
                decimal? unitAmount = 0;
                decimal? amountExclVat = 0;
                decimal? vatAmount = 0;
                decimal? amountInlVat = 0;
                string priceBuyOrSell = "S";
 
                decimal? taxAmount = 0;
                bool flatRate = false;

                Console.WriteLine("Getting Price");

                // Create List of Parmaters ready for the call, you can query multiple Products with one call, which
                // may save a little time in the process, becomes more important in the future....
                List<MaterialPriceHelper.InputParamters> inputParams = new List<MaterialPriceHelper.InputParamters>();
                // Current Single Parameter to list .....
                MaterialPriceHelper.InputParamters input = new MaterialPriceHelper.InputParamters();
                // Main Function to Calculate the Price ....
                if (winWeighData.AccountId != null)
                {
                    // Price group and cash-sale flag are read only when the account was found.
                    input.PriceLookupParams.AccountId = winWeighData.AccountId;
                    input.PriceLookupParams.PriceGroupId = winWeighData.Account.PriceGroupId;
                    input.CashSale = winWeighData.Account.CashSalesAc;

                }
                // Quantity is 12.5 for a 12500 net weight in tonnes, or the package count for unit
                // P.
                input.Quantity = winWeighData.Quantity;
                input.PriceLookupParams.AddressId = winWeighData.AddressId;
                input.PriceLookupParams.OutletId = winWeighData.OutletId;
                input.PriceLookupParams.ProductId = winWeighData.ProductId;
                input.PriceLookupParams.UnitId = winWeighData.UnitId;
                // Zone comes from the resolved address, and is null when none was found.
                input.PriceLookupParams.ZoneId = winWeighData.AddressId == null ? null : winWeighData.Address.ZoneId;
                input.PriceLookupParams.SupplierId = null;
                input.PriceLookupParams.HaulierId = winWeighData.HaulierId;
                input.PriceLookupParams.HaulierCode = winWeighData.HaulierCode;
                // Prices are looked up for the calendar date of TimeIn, with the time cut off, or
                // for today when TimeIn is empty.
                input.PriceLookupParams.Date = !string.IsNullOrEmpty(winWeighData.TimeIn) ? Convert.ToDateTime(Convert.ToDateTime(winWeighData.TimeIn).ToShortDateString()) : DateTime.Today;
                input.ProductPrice = null;

                // Add the parameters for the call to the List ...
                inputParams.Add(input);
                MaterialPriceHelper.PriceQueryOutput priceResult = MaterialPriceHelper.GetMaterialPrices(inputParams, dc);
                
                // Only the first price item is used; with none, the amounts stay 0 and priceId
                // stays null, which fails the price check below.
                if (priceResult != null && priceResult.PriceItems != null && priceResult.PriceItems.Count > 0 )
                {
                    unitPrice = priceResult.PriceItems[0].ProductPrice;
                    haulSellUnit = priceResult.PriceItems[0].HaulageSellUnitPrice;
                    haulSellCode = priceResult.PriceItems[0].HaulageSellUnitCode;
                    
                    winPriceBandingId = priceResult.PriceItems[0].PriceBandingId;
                    vatCode = VATCodeHelper.VatCodeExemptChecker(winWeighData.Address, winWeighData.Product, null);
                    vatRate = VATCodeHelper.GetVatRateFromCode(vatCode, dc);
                    unitAmount = unitPrice;
                    // Per-unit haulage joins the unit price and per-load haulage is added once.
                    // Example: price 8, per-unit haulage 3, quantity 2.0 gives unit 11, net 22,
                    // VAT at 20 of 4.40 and gross 26.40.
                    if (priceResult.PriceItems[0].HaulageSellUnitCode != (char)Zalronia.Core.External.HaulageUnit.Load)
                        unitAmount = unitAmount + priceResult.PriceItems[0].HaulageSellUnitPrice;
                    
                    amountExclVat = unitAmount * winWeighData.Quantity;
                    if (priceResult.PriceItems[0].HaulageSellUnitCode == (char)Zalronia.Core.External.HaulageUnit.Load)
                        amountExclVat = amountExclVat + priceResult.PriceItems[0].HaulageSellUnitPrice;

                    // When the price item has no product price, net and gross stay null through
                    // the lifted nullable arithmetic, and the job below receives true from
                    // !amountInlVat.HasValue.
                    vatAmount = Math.Round((vatRate / 100).GetValueOrDefault() * (amountExclVat).GetValueOrDefault(), 2);
                    amountInlVat = amountExclVat + vatAmount;
                    priceId = priceResult.PriceItems[0].PriceId;
                    priceBuyOrSell = priceResult.PriceItems[0].ProductPriceBuyOrSell;
                    if (priceBuyOrSell == "B")
                    {
                        Console.WriteLine("Buy");
                    }

                }
                


                // A ticket goes ahead with a non-zero gross or a non-zero price id, so a zero
                // price still imports when a price record was found.
                if ((amountInlVat ?? 0) != 0 || (priceId.HasValue && priceId != 0))
                {

                    long? WeigbridgeId = null;
                    // An earlier live job for this ticket and outlet means the ticket is being
                    // imported again.
                    WeighbridgeJob weighbridgeJob = dc.WeighbridgeJobs.Where(x => x.Deleted == false && x.TicketNo == winWeighData.TicketNo && x.OutletId == winWeighData.OutletId).FirstOrDefault();
                    if (weighbridgeJob != null)
                    {
                        WeigbridgeId = weighbridgeJob.Id;
                        // true means that job's transaction is invoiced, so the error is already
                        // recorded and nothing is rebuilt.
                        if (DeletePreExistingWeighbridgeJob(winWeighData, weighbridgeJob, version, user, dbConnStr, dc) == true)
                            return true;
                        // The old job has been soft-deleted, so the id is cleared and a new job is
                        // created instead of the old one being updated.
                        WeigbridgeId = null;
                    }

                    Console.WriteLine("Creating Job");
                    
                    // Weight1 at least Weight2 gives In.
                    WeighbridgeCore.Direction direction = winWeighData.Weight1 >= winWeighData.Weight2 ? WeighbridgeCore.Direction.In : WeighbridgeCore.Direction.Out;

                    // Creates the job as MSW with status New; the DateTime argument is TimeOut for
                    // an inbound ticket and TimeIn for an outbound one, and address lines come
                    // from the resolved Address.
                    WeigbridgeId = WeighbridgeHelper.CreateUpdateJob(WeigbridgeId, null, OperationJobType.MSW, JobStatusType.New, winWeighData.TimeIn, winWeighData.TimeOut, "",
                                                                     winWeighData.VehicleReg, (winWeighData.VehicleId == null) ? "" : (winWeighData.Vehicle.DefaultDriverId == null ? "" : winWeighData.Vehicle.Driver.Name), winWeighData.HaulierCode, winWeighData.OutletCode,
                                                                     winWeighData.AccountCode, winWeighData.AddressNo, winWeighData.AddressName,
                                                                     winWeighData.Address.Line1, winWeighData.Address.Line2, winWeighData.Address.Line3,
                                                                     winWeighData.Address.Town, winWeighData.Address.County, winWeighData.Postcode, null, null, null,
                                                                     null, "", winWeighData.Tel, null, null, null, null, !amountInlVat.HasValue, false, winWeighData.Notes, null, null, null,
                                                                     winWeighData.Weight1 >= winWeighData.Weight2 ? Convert.ToDateTime(winWeighData.TimeOut) : Convert.ToDateTime(winWeighData.TimeIn), null, false,
                                                                     winWeighData.ATWAttNo, winWeighData.TransactionCategory, winWeighData.WAMSSiteNo,
                                                                     winWeighData.RoundNo, "", null, winWeighData.TicketNo, null, user, direction, sendCommandData, dc);
                    if (WeigbridgeId != null)
                    {

                        // Tare date is TimeIn for inbound and TimeOut for outbound, tare weight is
                        // the smaller weight, and haulage buy values are empty.
                        WeighbridgeHelper.UpdateJobItemParams jobItemParams = new WeighbridgeHelper.UpdateJobItemParams()
                        {
                            WeighbridgeJobId = (long)WeigbridgeId,
                            WeighbridgeJobItemId = null,
                            JobItemId = "",
                            ProductId = winWeighData.ProductId,
                            EwcCodeId = winWeighData.EWCCodeId,
                            UnitId = winWeighData.UnitId,
                            ContainerId = ProductHelper.GetProductIdFromCode("FC", dc), // Full Container
                            PenId = null,
                            LoadingPointId = null,
                            Quantity = winWeighData.Quantity,
                            RequestedQuantity = winWeighData.Quantity,
                            Type = OperationJobType.MSW,
                            Value1 = Convert.ToString(winWeighData.Weight1),
                            Value2 = Convert.ToString(winWeighData.Weight2),
                            NetWeight = Convert.ToString(winWeighData.NettWeight.GetValueOrDefault()),
                            PPU = Convert.ToString(unitAmount),
                            PPUPriceId = Convert.ToString(priceId),
                            PPUPriceLevel = null,
                            ProductPrice = Convert.ToString(unitPrice),
                            HaulSellUnit = Convert.ToString(haulSellUnit),
                            HaulSell = Convert.ToString(haulSellUnit * winWeighData.Quantity),
                            HaulBuy = Convert.ToString(""),
                            HaulBuyUnit = Convert.ToString(""),
                            PPUModified = null,
                            Tax = Convert.ToString(taxAmount),
                            PaymentNet = Convert.ToString(amountExclVat),
                            InputTypeValue1 = WeighbridgeCore.WeightInputType.OverallWeight,
                            InputTypeValue2 = WeighbridgeCore.WeightInputType.OverallWeight,

                            TareWeightFileDate = winWeighData.Weight1 >= winWeighData.Weight2 ? winWeighData.TimeIn : winWeighData.TimeOut,
                            TareWeightFileWeight = Convert.ToString(winWeighData.Weight1 > winWeighData.Weight2 ? winWeighData.Weight2 : winWeighData.Weight1),
                            WeighbridgeTallyNo1 = winWeighData.TallyNo1,
                            WeighbridgeTallyNo2 = winWeighData.TallyNo2,
                            WeighbridgeDeviceId = null,
                            Direction = winWeighData.Weight1 >= winWeighData.Weight2 ? WeighbridgeCore.Direction.In : WeighbridgeCore.Direction.Out,
                            HaulagePartLoadFromPrice = false,
                            GenerateWasteAnalysisTicket = SettingsHelper.CastAsBool(SettingsHelper.LoadSetting("generatewbwanalysisticket", dc), true),
                            FlatRate = flatRate,
                            ProductPriceBuyOrSell = priceBuyOrSell,
                            PriceBandingId = winPriceBandingId
                        };

                        // Creates the item and returns its id, used to attach it below.
                        long wbItemId = WeighbridgeHelper.CreateUpdateJobItem(jobItemParams, user, sendCommandData, dc, mc);

                        // weighbridgeJob still points at the soft-deleted old job, or is null, so
                        // it is read again by the new id before the item is attached.
                        if (weighbridgeJob == null || weighbridgeJob.Id != WeigbridgeId)
                            weighbridgeJob = dc.WeighbridgeJobs.Where(x => x.Id == WeigbridgeId).FirstOrDefault();
                        WeighbridgeJobItem jobItem = dc.WeighbridgeJobItems.Where(x => x.Id == wbItemId).FirstOrDefault();
                        // Attaching the item and submitting happen before the loading ticket is
                        // sent and the job is completed.
                        weighbridgeJob.WeighbridgeJobItems.Add(jobItem);
                        dc.SubmitChanges();

                        // Sends a loading ticket only when the data fetched at the start asks for
                        // it.
                        if (sendCommandData != null && sendCommandData.SendTheCommand == true)
                        {
                            ExternalBanksmanHelper.SendLoadingTicketForAWeighbridgeJob(sendCommandData, dc, mc);
                        }


                        // Complete Weighbridge Job 

                        Console.WriteLine("Completing Ticket");

                        WeighbridgeHelper.WeighbridgeCompleteSettings wbSettings = WeighbridgeHelper.GetWeighbridgeCompleteSettings(dc);

                        // Completes the ticket with the fixed text carrier reg as one of its
                        // arguments.
                        WeighbridgeHelper.WeighbridgeJobComplete weighbridgeJobComplete = WeighbridgeHelper.CompleteTicket(WeigbridgeId.Value, null, null, "carrier reg", user, false, null, null, null, null, false, wbSettings, dc, dcImage, mc);

                        // Only a completed ticket has its time off site and transaction adjusted:
                        // the timestamp comes from TimeOut, and the live items are then checked
                        // one by one.
                        if (weighbridgeJobComplete.Complete)
                        {
                            weighbridgeJob.TimeOffSite = winWeighData.TimeOut;
                            Transaction txs = dc.Transactions.Where(x => x.WeighbridgeTicketId == weighbridgeJob.Id && x.Deleted == false).FirstOrDefault();
                            if (txs != null)
                            {
                                txs.EventTimestamp = Convert.ToDateTime(winWeighData.TimeOut);
                                txs.TimeOffSite = winWeighData.TimeOut;
                                txs.OriginalTicketNo = Convert.ToString(winWeighData.OriginalTicketNo);

                                foreach (TransactionItem item in txs.TransactionItems.Where(x => !x.Deleted))
                                {
                                    // Invalid or buy-side items raise no sales invoice, buy-side
                                    // items also raise no purchase invoice, and invalid rows
                                    // soft-delete both the item and the transaction.
                                    if (winWeighData.IsValid == false || item.ProductPriceBuyOrSell == 'B')
                                    {
                                        item.CreateInvoice = false;
                                        if (item.ProductPriceBuyOrSell == 'B')
                                        {
                                            item.CreateInvoicePurchase = false;
                                        }

                                        if (!winWeighData.IsValid)
                                        {
                                            item.Deleted = true;
                                            item.LastModifiedBy = user + " - flag incorrect transaction as deleted";
                                            item.Transaction.Deleted = true;
                                            item.Transaction.LastModifiedBy = user + " - flag incorrect transaction as deleted";
                                        }
                                    }
                                }
                            }
                            dc.SubmitChanges();
                        }
                        // false leaves the ticket at Processing in the caller.
                        return weighbridgeJobComplete.Complete;
                    }
                    else
                    {
                        // A null job id from the helper is recorded as Errored.
                        UpdatedProcessedExportStatus(winWeighData.TicketNo, winWeighData.Site.SiteId, winWeighData.OutletId.HasValue ? winWeighData.Outlet.Name : "Unknown", ImportStatus.Errored, string.Format("Failed to create weighbridge job {0}", winWeighData.TicketNo), version, user, dbConnStr, dc);
                        return false;
                    }
                }
                // Reached when no usable price was found; nothing was written locally.
                UpdatedProcessedExportStatus(winWeighData.TicketNo, winWeighData.Site.SiteId, winWeighData.OutletId.HasValue ? winWeighData.Outlet.Name : "Unknown", ImportStatus.Errored, "No price found", version, user, dbConnStr, dc);
                return false;

            }   
            catch (Exception ex)
            {
                // Exceptions are logged and recorded as Errored, and false stops the caller from
                // marking the ticket Complete.
                Console.WriteLine(ex.Message + "\n" + ex.StackTrace);
                UpdatedProcessedExportStatus(winWeighData.TicketNo, winWeighData.Site.SiteId, winWeighData.OutletId.HasValue ? winWeighData.Outlet.Name : "", ImportStatus.Errored, ex.Message + "\r" + ex.StackTrace, version, user, dbConnStr, dc);
                return false;
            }
        }

        /// <summary>
        /// Records a ticket's state in two places: an insert-or-update on the external status
        /// table, keyed by ticket and site, and the local ExternalImportExceptions table. A failure
        /// of the external write is logged and the local step still runs. Errored with a message
        /// adds an exception row unless an identical one exists, Complete deletes all of that
        /// ticket's rows for the site and version, and New or Processing change nothing locally.
        /// </summary>
        private static void UpdatedProcessedExportStatus(long? ticketNo, int? winWeighSiteId, string outletName, ImportStatus status, string message, int version, string user, string dbConnStr, ZalroniaDataContext dc)
        {
            string sqlstr = "";

            // A missing ticket number becomes 0 for both the SQL text and the local rows.
            ticketNo = ticketNo ?? 0;

            try
            {
                using (SqlConnection conn = new SqlConnection(dbConnStr))
                {
                    conn.Open();
                    // Version 3 uses WS5ExportsStatus keyed by BONNR and SITEID; version 4 uses
                    // the schema-qualified WS5EXPORTSTATUS keyed by TICKETNO and LOCATION.
                    if (version == 3)
                    {
                        // The IF COUNT test turns the statement into an upsert: the first status
                        // for a ticket and site inserts a row stamped with GETDATE(), and later
                        // ones update status and time. A null site id is written as 0.
                        sqlstr = "If (Select Count(BONNR) From WS5ExportsStatus WHERE BONNR = '" + ticketNo + "' AND SITEID = " + Convert.ToString(winWeighSiteId ?? 0) + ") = 0 ";
                        sqlstr += "   Insert Into WS5ExportsStatus (BONNR, SITEID, STATUS, CHANGED) Values ('" + ticketNo + "', " + Convert.ToString(winWeighSiteId ?? 0) + ", " + Convert.ToString((int)status) + ", GETDATE())";
                        sqlstr += "Else ";
                        sqlstr += "   UPDATE WS5ExportsStatus SET CHANGED = GETDATE(), Status = " + Convert.ToString((int)status) + " WHERE BONNR = '" + ticketNo + "' AND SITEID = " + Convert.ToString(winWeighSiteId ?? 0);
                    }
                    else if (version == 4)
                    {
                        // Same upsert for version 4, keyed by ticket and location.
                        sqlstr = "If (Select Count([TICKETNO]) From schema.WS5EXPORTSTATUS WHERE TICKETNO = '" + ticketNo + "' AND LOCATION = " + Convert.ToString(winWeighSiteId ?? 0) + ") = 0 ";
                        sqlstr += "   Insert Into schema.WS5EXPORTSTATUS (TICKETNO, LOCATION, STATUS, CHANGED) Values ('" + ticketNo + "', " + Convert.ToString(winWeighSiteId ?? 0) + ", " + Convert.ToString((int)status) + ", GETDATE())";
                        sqlstr += "Else ";
                        sqlstr += "   UPDATE schema.WS5EXPORTSTATUS SET CHANGED = GETDATE(), Status = " + Convert.ToString((int)status) + " WHERE TICKETNO = '" + ticketNo + "' AND LOCATION = " + Convert.ToString(winWeighSiteId ?? 0);

                        // Only the version 4 text has a schema prefix to replace.
                        adjustSchema(ref sqlstr);
                    }

                    using (var command = new SqlCommand(sqlstr, conn))
                    {
                        command.ExecuteNonQuery();
                    }

                    conn.Close();

                }
            }
            catch (Exception ex)
            {
                // The failed SQL text and the reason go to the console and to the log.
                Console.WriteLine(string.Format("Could not run \"{0}\" \n Reason: {1}", sqlstr, ex.Message));
                LogHelper.LogEventTo4Net(string.Format("Could not run \"{0}\" \n Reason: {1}", sqlstr, ex.Message));
            }

            // Exception rows are matched on site, ticket, message and version, so a repeated
            // identical error adds nothing, while a different message for the same ticket adds
            // another row.
            if (status != ImportStatus.Complete)
            {
                // Looked up for every status except Complete but used only in the Errored branch.
                ExternalImportException exportException = dc.ExternalImportExceptions.Where(x => x.SiteId == winWeighSiteId && x.TicketNo == ticketNo && x.Message == message && x.ThirdPartySystemVersion == version).FirstOrDefault();
                // Errored without a message, as well as New and Processing, leaves the local table
                // unchanged.
                if (status == ImportStatus.Errored && !string.IsNullOrEmpty(message))
                {
                    if (exportException == null)
                    {
                        // The ticket number is stored as an int, and a null outlet name is stored
                        // as the text null.
                        exportException = new ExternalImportException()
                        {
                            TicketNo = Convert.ToInt32(ticketNo.Value),
                            SiteId = winWeighSiteId ?? 0,
                            SiteName = outletName ?? "null",
                            Message = message,
                            Created = DateTime.Now,
                            CreatedBy = user,
                            ImportStatus = (int)status,
                            ThirdPartySystemVersion = version
                        };
                        dc.ExternalImportExceptions.InsertOnSubmit(exportException);
                    }
                    // SubmitChanges writes every pending change on dc, not only this row.
                    dc.SubmitChanges();
                }
            }
            else
            {
                // Completing a ticket removes all of its exception rows for this site and version,
                // whatever their messages.
                dc.ExternalImportExceptions.DeleteAllOnSubmit(dc.ExternalImportExceptions.Where(x => x.SiteId == winWeighSiteId && x.TicketNo == ticketNo && x.ThirdPartySystemVersion == version));
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Clears an earlier weighbridge job for a re-imported ticket. When its live transaction
        /// has an invoiced item, it records an Errored status and returns true without deleting
        /// anything, telling the caller to stop; otherwise it soft-deletes the transaction with its
        /// items, then the job items and the job, submits, and returns false so the caller creates
        /// a new job.
        /// </summary>
        private static bool DeletePreExistingWeighbridgeJob(WinWeighFields winWeighData, WeighbridgeJob weighbridgeJob, int version, string user, string dbConnStr, ZalroniaDataContext dc)
        {
            Transaction deleteTransaction = dc.Transactions.Where(x => x.Deleted == false && x.WeighbridgeTicketId == weighbridgeJob.Id).FirstOrDefault();
            if (deleteTransaction != null)
            {
                // Any single non-deleted invoiced item blocks the whole rebuild.
                if (deleteTransaction.TransactionItems.Any(x => !x.Deleted && x.InvoiceId != null))
                {
                    UpdatedProcessedExportStatus(winWeighData.TicketNo, winWeighData.Site.SiteId, winWeighData.OutletId.HasValue ? winWeighData.Outlet.Name : "Unknown", ImportStatus.Errored, string.Format("Cannot re-create weighbridge job {0} from outlet {1} as it is already invoiced", winWeighData.TicketNo, winWeighData.OutletCode), version, user, dbConnStr, dc);
                    return true;
                }
                else
                {
                    deleteTransaction.TransactionItems.ToList().ForEach(x =>
                    {
                        x.Deleted = true;
                        x.LastModifiedBy = user;
                    });
                    deleteTransaction.LastModifiedBy = user;
                    deleteTransaction.Deleted = true;
                }
            }
            // Job items and the job are soft-deleted whether or not a transaction was found.
            weighbridgeJob.WeighbridgeJobItems.ToList().ForEach(x =>
            {
                x.Deleted = true;
                x.LastModifiedBy = user;
            });
            weighbridgeJob.Deleted = true;
            dc.SubmitChanges();

            // false tells the caller it may build a replacement job.
            return false;
        }

        /// <summary>
        /// True for null, for DBNull, since Convert.ToString turns DBNull.Value into an empty
        /// string, and for any value whose text is empty.
        /// </summary>
        private static bool ObjectIsNullOrEmpty(object data)
        {
            return data == null || Convert.ToString(data) == "";
        }

        /// <summary>
        /// Returns the value as a quoted SQL literal with each single quote doubled, or the bare
        /// word null for a null or empty string; for example it's becomes 'it''s'.
        /// </summary>
        private static string SqlSafe(string value)
        {
            if (!string.IsNullOrEmpty(value))
                return "'" + value.Replace("'", "''") + "'";
            else
                return "null";
        }

        /// <summary>
        /// Returns the ExternalId of the first non-deleted reference for this table name and local
        /// id, or null when none exists.
        /// </summary>
        public static string GetExternalReferenceId(string table, long WSId, ZalroniaDataContext dc)
        {
            return dc.ExternalTableReferences.Where(x => x.Table == table && x.WSId == WSId && x.Deleted == false).Select(x => x.ExternalId).FirstOrDefault();
        }

        /// <summary>
        /// Replaces every occurrence of the text schema in the query with v4Schema, so version 4
        /// queries write table names as schema.NAME and must call this before building the command.
        /// Example: From schema.PRODUCT with the setting X becomes From X.PRODUCT.
        /// </summary>
        public static void adjustSchema(ref string sql)
        {
            // An empty or null schema name falls back to dbo.
            if (!string.IsNullOrEmpty(v4Schema))
            {
                sql = sql.Replace("schema", v4Schema);
            }
            else
            {
                sql = sql.Replace("schema", "dbo");
            }
        }
    }
}
