/*
 * Creates, updates, soft-deletes and stamps weighbridge templates and their item rows through a
 * LINQ to SQL data context, and can build a new template from an existing weighbridge job. Inbound
 * data arrives as plain objects holding codes as strings, and the save methods resolve those codes
 * to entities through the lookup helpers before calling SubmitChanges. A caller saves the header
 * first with SaveTemplate, then passes the returned id to SaveTemplateItem for each row. Deletion
 * only sets a Deleted flag, and the job conversion skips job rows already flagged that way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using Zalronia.DataBase;
using FenbeNia.Lookups;

namespace FenbeNia.Modules.Weighbridge
{
    public class WeighbridgeTemplateHelper
    {
        /// <summary>
        /// Inbound header shape: supplier, outlet, location, zone, area, account and address are
        /// held as codes or numbers, and SaveTemplate turns them into entities. Dates are strings
        /// so that an empty value can mean no date.
        /// </summary>
        public class Template
        {
            public bool HasValidData { get; set; }
            public long? Id { get; set; }
            public string StartDate { get; set; }
            public string EndDate { get; set; }
            public string Name { get; set; }
            public string Vehicle { get; set; }
            public string Driver { get; set; }
            public string Supplier { get; set; }
            public string Outlet { get; set; }
            public string Location { get; set; }
            public int? AccountId { get; set; }
            public string AccountNo { get; set; }
            public int? AddressId { get; set; }
            public string AddressNo { get; set; }
            public string AddressName { get; set; }
            public string Address1 { get; set; }
            public string Address2 { get; set; }
            public string Address3 { get; set; }
            public string Address4 { get; set; }
            public string Postcode { get; set; }
            public bool Pinned { get; set; }
            public string Zone { get; set; }
            public string Area { get; set; }
            public string CustomerOrderRef { get; set; }
            public int? TotalAllowedTickets { get; set; }
            public int? TotalAllowedWeight { get; set; }
            public string Notes { get; set; }
            public List<TemplateItem> Items;
            
            /// <summary>
            /// Items is created here so callers can add rows without a null check, and HasValidData
            /// starts as true.
            /// </summary>
            public Template()
            {
                Items = new List<TemplateItem>();

                this.HasValidData = true;
            }
        }

        /// <summary>
        /// Inbound item shape. A null Id tells SaveTemplateItem to insert a new row rather than
        /// update one.
        /// </summary>
        public class TemplateItem
        {
            public long? Id { get; set; }
            public string Product { get; set; }
            public string Unit { get; set; }
            public string Container { get; set; }
            public string EWC { get; set; }
            public decimal? UnitPrice { get; set; }
            public decimal? ProductPrice { get; set; }
            public int? BayId { get; set; }
        }

        public class ItemSaveBack
        {
            public long Id { get; set; }
            public int RowId { get; set; }
        }

        /// <summary>
        /// A null data.Id inserts a new header; a value loads the existing one. Both paths then
        /// share the same field population on the tracked entity, so the id returned is either the
        /// new or the existing one.
        /// </summary>
        public static long SaveTemplate(WeighbridgeTemplateHelper.Template data, string user, ZalroniaDataContext dc)
        {
            //check for update
            WeighbridgeTemplate template = null;

            //find new/existing header record
            if (!data.Id.HasValue)
            {
                //create
                template = new WeighbridgeTemplate { Created = DateTime.Now, CreatedBy = user };
                // The new header is written straight away with only its creation fields, and the
                // second SubmitChanges below writes everything else. If a later step throws, for
                // example a date conversion, the row already exists in that bare state.
                dc.WeighbridgeTemplates.InsertOnSubmit(template);
                dc.SubmitChanges();

            }
            else
            {
                //update
                template = dc.WeighbridgeTemplates.FirstOrDefault(a => a.Id == data.Id);
            }

            //populate header data
            template.LastModified = DateTime.Now;
            template.LastModifiedBy = user;
            // An empty or null string clears the stored date. Otherwise Convert.ToDateTime parses
            // the text and throws FormatException if it cannot.
            if (!String.IsNullOrEmpty(data.StartDate))
            {
                template.StartDate = Convert.ToDateTime(data.StartDate);
            }
            else
            {
                template.StartDate = null;
            }
            if (!String.IsNullOrEmpty(data.EndDate))
            {
                template.EndDate = Convert.ToDateTime(data.EndDate);
            }
            else
            {
                template.EndDate = null;
            }
            template.Name = data.Name;
            template.Vehicle = data.Vehicle;
            template.Driver = data.Driver;
            // These calls pass the codes to the lookup helpers as given, so any null or empty code
            // handling depends on those helpers.
            template.Supplier = SupplierHelper.GetSupplierFromCode(data.Supplier, dc);
            template.Outlet = OutletHelper.GetOutletFromCode(data.Outlet, dc);
            template.Location = LocationHelper.GetLocationFromCode(data.Location, dc);

            // An account number takes priority. With none, the account id is derived from the
            // address number, so a template with only an AddressNo still gets an account.
            if (!string.IsNullOrEmpty(data.AccountNo))
            {
                template.Account = AccountHelper.GetAccountFromAccountNo
                        (data.AccountNo, dc);
            }
            else
            {
                template.AccountId = AccountHelper.GetAccountIdFromAddressNo(data.AddressNo, dc);
            }
            // The address entity is always taken from AddressNo, whichever branch set the account.
            template.Address = AddressHelper.GetAddressFromAddressNo
                        (data.AddressNo, dc);

            //update default address info
            template.AddressNo = data.AddressNo;
            template.AddressName = data.AddressName;
            template.Address1 = data.Address1;
            template.Address2 = data.Address2;
            template.Address3 = data.Address3;
            template.Address4 = data.Address4;
            template.Postcode = data.Postcode;

            //handle nullables here
            template.Zone = ZoneHelper.GetZoneFromCode(data.Zone, dc);
            template.AreaCode = AreaHelper.GetAreaFromCode(data.Area, dc);

            //update other values
            template.CustomerOrderRef = data.CustomerOrderRef;
            template.Pinned = data.Pinned;
            template.TotalAllowedTickets = data.TotalAllowedTickets;
            template.TotalAllowedWeight = data.TotalAllowedWeight;
            template.Notes = data.Notes;

            //save down
            dc.SubmitChanges();

            //return new/existing id
            return template.Id;
        }

        /// <summary>
        /// Same create-or-update pattern as SaveTemplate. The header link is set only when
        /// creating, so updating an item never moves it to another template.
        /// </summary>
        public static long SaveTemplateItem(long templateId, TemplateItem data, string user, ZalroniaDataContext dc)
        {
            //get template header
            var template = dc.WeighbridgeTemplates.FirstOrDefault(a => a.Id == templateId);

            //check for update
            WeighbridgeTemplateItem item = null;

            //find new/existing item record
            if (!data.Id.HasValue)
            {
                //create
                item = new WeighbridgeTemplateItem { Created = DateTime.Now, CreatedBy = user, WeighbridgeTemplate = template };
                // Submitted before the fields are filled in, matching SaveTemplate, so the second
                // SubmitChanges writes the values.
                dc.WeighbridgeTemplateItems.InsertOnSubmit(item);
                dc.SubmitChanges();

            }
            else
            {
                //update
                item = dc.WeighbridgeTemplateItems.FirstOrDefault(a => a.Id == data.Id);
            }

            //update values
            item.LastModified = DateTime.Now;
            item.LastModifiedBy = user;
            item.Product = ProductHelper.GetProductFromCode(data.Product, dc);
            item.UnitOfSale = UnitOfSaleHelper.GetUnitOfSaleFromCode(data.Unit, dc);
            item.EWCCode = EWCHelper.GetEWCFromCode(data.EWC, dc);
            // The container is resolved through the product lookup, so data.Container must be a
            // product code.
            item.ContainerId = ProductHelper.GetProductIdFromCode(data.Container, dc);
            item.ProductPrice = data.ProductPrice;
            item.UnitPrice = data.UnitPrice;
            item.BayId = data.BayId;

            //save down
            dc.SubmitChanges();

            //return new/existing ids
            return item.Id;
        }

        /// <summary>
        /// Soft delete: the row stays in the table with Deleted set and the audit fields stamped.
        /// An unknown id does nothing and raises no error.
        /// </summary>
        public static void DeleteTemplate(long id, string user, ZalroniaDataContext dc)
        {
            var template = dc.WeighbridgeTemplates.FirstOrDefault(a => a.Id == id);
            if (template != null)
            {
                template.Deleted = true;
                template.LastModified = DateTime.Now;
                template.LastModifiedBy = user;
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Only LastUsed changes, so recording a use does not count as an edit in LastModified. An
        /// unknown id is ignored.
        /// </summary>
        public static void LogLastUsed(long id, ZalroniaDataContext dc)
        {
            var template = dc.WeighbridgeTemplates.FirstOrDefault(a => a.Id == id);
            if (template != null)
            {

                template.LastUsed = DateTime.Now;

                //save down
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// Soft-deletes a single item row. The parent template and its other rows are left
        /// untouched, and an unknown id does nothing.
        /// </summary>
        public static void DeleteItemTemplate(long id, string user, ZalroniaDataContext dc)
        {
            var item = dc.WeighbridgeTemplateItems.FirstOrDefault(a => a.Id == id);
            if (item != null)
            {
                item.Deleted = true;
                item.LastModified = DateTime.Now;
                item.LastModifiedBy = user;
                dc.SubmitChanges();
            }
        }

        public class ProductOut
        {
            public string Unit { get; set; }
            public string Ewc { get; set; }
        }


        /// <summary>
        /// Returns the new template id, or 0 when no job has that id, so callers must check for 0
        /// rather than catch an exception. The template remembers its source job through
        /// CreatedByWeighbridgeJobId.
        /// </summary>
        public static long ConvertWeighbridgeJobToTemplate(long id, string user, ZalroniaDataContext dc)
        {
            //lookup job
            var job = dc.WeighbridgeJobs.FirstOrDefault(a => a.Id == id);

            if (job != null)
            {
                //create new template
                var template = new WeighbridgeTemplate
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                    CreatedByWeighbridgeJobId = id
                };

                //populate the fields from the job
                template.OutletId = job.OutletId;

                //set vehicle and driver
                if (!String.IsNullOrEmpty(job.VehicleOverride))
                {
                    template.Vehicle = job.VehicleOverride;
                }
                else
                {
                    template.Vehicle = job.Vehicle != null ? job.Vehicle.Registration : "";
                }
                // Same rule for the driver: the override first, then the linked driver's Name,
                // else "".
                if (!String.IsNullOrEmpty(job.DriverOverride))
                {
                    template.Driver = job.DriverOverride;
                }
                else
                {
                    template.Driver = job.Driver != null ? job.Driver.Name : "";
                }

                // Only these header fields are copied. Name, dates, location, Pinned and the
                // ticket and weight limits are left unset on the new template.
                template.Supplier = job.Supplier;
                template.Zone = job.Zone;
                template.AreaCode = job.AreaCode;
                template.CustomerOrderRef = job.CustomerOrderRef;
                template.AccountId = job.AccountId;
                template.AddressId = job.AddressId;
                template.AddressName = job.AddressName;
                template.AddressNo = job.AddressNo;
                template.Address1 = job.Address1;
                template.Address2 = job.Address2;
                template.Address3 = job.Address3;
                template.Address4 = job.Address4;
                template.Postcode = job.Postcode;
                template.Notes = job.Notes;

                //go through job rows
                foreach (var item in job.WeighbridgeJobItems.Where(a=>a.Deleted==false))
                {
                    //insert row
                    template.WeighbridgeTemplateItems.Add(new WeighbridgeTemplateItem
                    {
                        Product = item.Product,
                        UnitOfSale = item.UnitOfSale,
                        ContainerId = item.ContainerId,
                        EWCCode = item.EWCCode,
                        ProductPrice = item.ProductPrice,
                        UnitPrice = item.UnitPrice,
                        BayId = item.BayId
                    });
                }

                //save down
                dc.WeighbridgeTemplates.InsertOnSubmit(template);
                // The items were added through the template's collection, so this single submit
                // inserts the header and all its rows together.
                dc.SubmitChanges();

                //log id
                return template.Id;
            }
            else
            {
                //fail
                return 0;
            }
        }
    }
}
