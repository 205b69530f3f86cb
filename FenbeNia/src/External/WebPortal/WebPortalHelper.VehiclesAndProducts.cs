/*
 * Reads VAT, unit-of-sale, vehicle, outlet, sales rep, product, contact and company rows through
 * the supplied ZalroniaDataContext and sends each row to the web portal. Each row becomes a header
 * from CreateHeaderSection, and its fields are added as named ExchangeRecordItem entries, mostly
 * as strings. The header then goes to SaveToQue with TargetType.WebPortal, the row id as its key
 * string and the caller's wscreatedby. The bulk methods either build headers themselves or pass
 * each row, or its id, to a single-record sender. The senders that look a row up by id skip it
 * silently when no row matches. No state is held between calls; the same context is used both to
 * read rows and to save headers.
 */
using System;
using System.Collections.Generic;
using System.Data.Linq;
using System.Linq;
using System.ServiceModel.PeerResolvers;
using System.Web;
using System.Web.UI;
using Zalronia.Core.External;
using Zalronia.DataBase;
using LanbeZo;

namespace FenbeNia.External.WebPortal
{
    public partial class WebPortalHelper : ExternalBase
    {



        /// <summary>
        /// Sends every VAT code row. Only code and description are added as items; the row id
        /// reaches the record only through CreateHeaderSection and as the SaveToQue key.
        /// </summary>
        public static void SendVATCodes(string wscreatedby, ZalroniaDataContext dc)
        {
            // =====================================================================
            //  SEND VAT CODES
            // =====================================================================
            var vatCode = from a in dc.VATCodes
                select a;

            // The query is enumerated here, so all rows are read when the loop starts. Each row
            // produces its own header and SaveToQue call, so an empty table sends nothing.
            foreach (var x in vatCode)
            {
                var exportDataHeader = CreateHeaderSection(x.Id, "vatcode", DataType.Normal);
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "code", Value = x.Code});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "description", Value = x.Description});


                SaveToQue(TargetType.WebPortal, exportDataHeader, $"{x.Id}", wscreatedby, dc);
            }
        }

        /// <summary>
        /// Sends every VAT rate row with its id, parent VAT code, start date and rate.
        /// </summary>
        public static void SendVATRates(  string wscreatedby, ZalroniaDataContext dc)
        {
            // =====================================================================
            //  SEND VAT RATES
            // =====================================================================
            var vatRates = from a in dc.VATRates
                select a;

            // Each rate is sent separately. The receiver links a rate to its code by the code
            // text, not by the code's id.
            foreach (var x in vatRates)
            {

                var exportDataHeader = CreateHeaderSection(x.Id, "vatrates", DataType.Normal);
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "wid", Value = $"{x.Id}"});
                // A rate without a linked VAT code sends an empty string rather than failing on a
                // null reference.
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "vatcode", Value = x.VATCode != null ? x.VATCode.Code : ""});
                // String interpolation formats the date with the current culture, so the text
                // depends on the machine's regional settings. A null nullable date would give an
                // empty string.
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "fromdate", Value = $"{x.DateFrom}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "rate", Value = $"{x.Rate}"});

                SaveToQue(TargetType.WebPortal, exportDataHeader, $"{x.Id}", wscreatedby, dc);
            }
        }

        /// <summary>
        /// Sends every unit of sale, including deleted ones. The deleted flag travels as an item so
        /// the receiver can tell them apart.
        /// </summary>
        public static void SendUnitOfSale(string wscreatedby, ZalroniaDataContext dc)
        {
            // =====================================================================
            //  SEND UNITS OF SALE
            // =====================================================================
            var unitOfSale = from a in dc.UnitOfSales
                select a;

            foreach (var x in unitOfSale)
            {
                var exportDataHeader = CreateHeaderSection(x.Id, "unitofsale", DataType.Normal);
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "wid", Value = $"{x.Id}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "code", Value = x.Code});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "description", Value = x.Description});
                // GetValueOrDefault turns a null flag into its type's default value, so the
                // receiver always gets a value and never an empty string.
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "chargeablecash", Value = $"{Convert.ToString(x.ChargeableCash.GetValueOrDefault())}" });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "chargeableaccount", Value = $"{Convert.ToString(x.ChargeableAccount.GetValueOrDefault())}" });

                // Interpolating a bool gives "True" or "False". That is the text form used for the
                // deleted flags throughout this class.
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "deleted", Value = $"{x.Deleted}"});

                SaveToQue(TargetType.WebPortal, exportDataHeader, $"{x.Id}", wscreatedby, dc);
            }
        }

        /// <summary>
        /// Looks up one vehicle by id and sends it. An id that matches no row sends nothing and
        /// raises no error.
        /// </summary>
        public static void SendVehicle(int id, string wscreatedby, ZalroniaDataContext dc)
        {
            // =====================================================================
            //  SEND VEHICLE
            // =====================================================================
            var vehicle = (from a in dc.Vehicles
                where a.Id == id
                select a).FirstOrDefault();

            // Only an existing vehicle is sent. Callers that pass a stale id get no record and no
            // exception.
            if (vehicle != null)
            {
                var exportDataHeader = CreateHeaderSection(vehicle.Id, "vehicle", DataType.Normal);
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "wid", Value = $"{vehicle.Id}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "registration", Value = vehicle.Registration});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "description", Value = vehicle.Description});
                // A null vehicle type id sends the default value, not an empty string. Compare
                // vehicletypecode on the next line, which falls back to an empty string when no
                // type is linked.
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "vehicletypeid", Value = $"{vehicle.VehicleTypeId.GetValueOrDefault()}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "vehicletypecode" , Value = vehicle.VehicleType != null ? vehicle.VehicleType.Code : "" });
                // CarrierId is passed as is, without formatting, so it is sent in its stored form.
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "carrierid", Value = vehicle.CarrierId});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "deleted", Value = $"{vehicle.Deleted}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "internal", Value = $"{vehicle.Internal}" });

                SaveToQue(TargetType.WebPortal, exportDataHeader, $"{vehicle.Id}", wscreatedby, dc);
            }
        }

        /// <summary>
        /// Sends every vehicle, including deleted and non-internal ones.
        /// </summary>
        public static void SendVehicles(string wscreatedby, ZalroniaDataContext dc)
        {
            // =====================================================================
            //  SEND VEHICLES
            // =====================================================================
            var vehicles = from a in dc.Vehicles
                select a;

            // Only the id is taken from each enumerated row. SendVehicle then runs its own query
            // for that id, so each vehicle costs one extra lookup.
            foreach (var x in vehicles)
            {
               SendVehicle(x.Id, wscreatedby, dc);
            }
        }

        /// <summary>
        /// Sends only vehicles flagged as internal and not deleted. A deleted internal vehicle is
        /// never re-sent here, so the deleted item these calls produce always reads False.
        /// </summary>
        public static void SendInternalVehicles(string wscreatedby, ZalroniaDataContext dc)
        {
            // =====================================================================
            //  SEND INTERNAL VEHICLES
            // =====================================================================
            var vehicles = from a in dc.Vehicles
                where a.Internal == true && a.Deleted == false
                            select a;

            // Uses the same path as SendVehicles, so the records match field for field. Only the
            // selection differs.
            foreach (var x in vehicles)
            {
                SendVehicle(x.Id, wscreatedby, dc);
            }
        }

        /// <summary>
        /// Sends every vehicle type with its id, code and description. No deleted flag is added for
        /// this record type.
        /// </summary>
        public static void SendVehicleType(string wscreatedby, ZalroniaDataContext dc)
        {
            // =====================================================================
            //  SEND VEHICLE TYPES
            // =====================================================================
            var vehicleTypes = from a in dc.VehicleTypes
                           select a;

            foreach (var x in vehicleTypes)
            {
                var exportDataHeader = CreateHeaderSection(x.Id, "vehicletype", DataType.Normal);
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = $"{x.Id}" });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "code", Value = x.Code });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "description", Value = x.Description });
              
                SaveToQue(TargetType.WebPortal, exportDataHeader, $"{x.Id}", wscreatedby, dc);
            }
        }

        /// <summary>
        /// Selects only the outlet ids and passes each to SendOutlet, which reloads the full row
        /// with its related location and activity code.
        /// </summary>
        public static void SendOutlets(string wscreatedby, ZalroniaDataContext dc)
        {
            // =====================================================================
            // SEND DATA - OUTLETS
            // =====================================================================
            var outlet = from a in dc.Outlets select a.Id;

            // Each int id converts implicitly to SendOutlet's nullable parameter.
            foreach (var x in outlet)
            {
                SendOutlet(x, wscreatedby, dc);
            }
        }


        /// <summary>
        /// Accepts a nullable id. Null, or an id that matches no outlet, sends nothing.
        /// </summary>
        public static void SendOutlet(int? outletId, string wscreatedby, ZalroniaDataContext dc)
        {
            // =====================================================================
            // SEND DATA - OUTLET
            // =====================================================================
            var outlet = (from a in dc.Outlets
                          where a.Id == outletId
                          select a).FirstOrDefault();

            // Only an outlet that was found is sent. There is no error path for a missing outlet.
            if (outlet != null)
            {
                
                var exportDataHeader = CreateHeaderSection(outlet.Id, "outlet", DataType.Normal);
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = $"{outlet.Id}" });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "code", Value = outlet.Code });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "name", Value = outlet.Name });
                // A missing location or activity code sends an empty string rather than failing.
                // The receiver matches them by code.
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "locationcode", Value = outlet.Location != null ? outlet.Location.Code : "" });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "activitycode", Value = outlet.ActivityCode != null ? outlet.ActivityCode.Code : "" });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "address1", Value = outlet.Address1 });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "address2", Value = outlet.Address2 });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "address3", Value = outlet.Address3 });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "town", Value = outlet.Town });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "postcode", Value = outlet.Postcode });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "licenseissuedby", Value = outlet.LicenseIssuedBy });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = $"{outlet.Deleted}" });
                // Convert.ToString on a null value returns an empty string, so an outlet without a
                // company sends an empty companywid.
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "companywid", Value = $"{Convert.ToString(outlet.CompanyId)}" });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "wastecode", Value = outlet.WasteCode });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "group", Value = outlet.Group });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "ticketprefix", Value = outlet.TicketPrefix });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "telephone", Value = outlet.Telephone });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "invoicename", Value = outlet.InvoiceName });
                // Interpolation of a null nullable coordinate gives an empty string. Unlike ticket
                // layout, the coordinates have no numeric fallback.
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "latitude", Value = $"{outlet.Latitude}" });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "longitude", Value = $"{outlet.Longitude}" });
                // A null ticket layout is sent as "0", so the receiver always gets a number for
                // this field.
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "ticketlayout", Value = $"{outlet.TicketLayout ?? 0}" });

                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "portalenabled", Value = $"{Convert.ToString(outlet.PortalEnabled)}" });




                SaveToQue(TargetType.WebPortal, exportDataHeader, $"{outlet.Id}", wscreatedby, dc);
            }
        }

        
        /// <summary>
        /// Reads the SalesReps table, not a separate round type table. It sends each rep as a
        /// roundtype record, with the rep's name as the description.
        /// </summary>
        public static void SendRoundTypes(string wscreatedby, ZalroniaDataContext dc)
        {
            // =====================================================================
            //  SEND DATA - ROUND TYPES
            // =====================================================================
            var roundType = from a in dc.SalesReps
                select a;

            // These are the same rows SendSalesReps sends, with the same id as key, but under the
            // "roundtype" record type with code, name and deleted only.
            foreach (var x in roundType)
            {
               
                var exportDataHeader = CreateHeaderSection(x.Id, "roundtype", DataType.Normal);
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "wid", Value = $"{x.Id}" });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "code", Value = x.Code });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "description", Value = x.Name });
                exportDataHeader.Items.Add(new ExchangeRecordItem { Name = "deleted", Value = $"{x.Deleted}" });
              
                SaveToQue(TargetType.WebPortal, exportDataHeader, $"{x.Id}", wscreatedby, dc);
            }
        }

        /// <summary>
        /// Sends every sales rep with its contact details. No deleted flag is included here, unlike
        /// the roundtype records built from the same rows.
        /// </summary>
        public static void SendSalesReps(string wscreatedby, ZalroniaDataContext dc)
        {
            // =====================================================================
            //  SEND DATA - SALES REPS
            // =====================================================================
            var roundType = from a in dc.SalesReps
                select a;

            foreach (var x in roundType)
            {

                var exportDataHeader = CreateHeaderSection(x.Id, "salesrep", DataType.Normal);
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "wid", Value = $"{x.Id}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "code", Value = x.Code});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "name", Value = x.Name});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "telephone", Value = x.Telephone});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "mobile", Value = x.Mobile});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "email", Value = x.Email});
                
                SaveToQue(TargetType.WebPortal, exportDataHeader, $"{x.Id}", wscreatedby, dc);
            }
        }


        /// <summary>
        /// Sends every product by passing each loaded entity straight to the Product overload. The
        /// rows are not queried again by id, unlike the vehicle and outlet loops.
        /// </summary>
        public static void SendProducts( string wscreatedby, ZalroniaDataContext dc)
        {
            // =====================================================================
            //  SEND DATA - Product 
            // =====================================================================

            var products = from a in dc.Products
                select a;

            // Enumerating the query loads each product. Related rows such as location, unit of
            // sale and EWC code are reached through navigation properties inside SendProduct.
            foreach (var x in products)
            {
              
                SendProduct(x, wscreatedby, dc);
            }
        }

        /// <summary>
        /// Looks up a product by id and sends it through the entity overload. An unknown id sends
        /// nothing.
        /// </summary>
        public static void SendProduct(int id, string wscreatedby, ZalroniaDataContext dc)
        {
          
            // =====================================================================
            //  SEND DATA - Product 
            // =====================================================================

            var product = (from a in dc.Products where a.Id == id select a).FirstOrDefault();
            if (product != null)
            {
                SendProduct(product, wscreatedby, dc);

            }
        }


        /// <summary>
        /// Builds and sends one product record from an already-loaded entity. It has no null check,
        /// so record must not be null; only the id overload guards against a missing row.
        /// </summary>
        public static void SendProduct(Product record, string wscreatedby, ZalroniaDataContext dc)
        {
           

            
                var exportDataHeader = CreateHeaderSection(record.Id, "product", DataType.Normal);
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "wid", Value = $"{record.Id}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "code", Value = record.Code});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "description", Value = record.Description});
                // Location and unit of sale fall back to an empty string when not linked. The
                // receiver gets their codes, not their ids.
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "locationcode", Value = record.Location != null ? record.Location.Code : ""});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "mapcolour", Value = record.MapColour});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "unitofsale", Value = record.UnitOfSale != null ? record.UnitOfSale.Code : ""});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "productcomponent", Value = $"{record.ProductComponent}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "recycled", Value = $"{record.Recycled}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "recycledpercentage", Value = $"{record.RecycledPercentage}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "container", Value = $"{record.Container}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "wastetype", Value = $"{record.WasteType}"});
                // Convert.ToString gives an empty string for null, so an unset flag is sent as
                // empty rather than False.
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "excludefromwastereport", Value = $"{Convert.ToString(record.ExcludeFromWasteReport)}"});
                // Prefers the conversion from the linked EWC code. It falls back to the product's
                // own value when no EWC code is linked or the code's conversion is null. For
                // example, an EWC conversion of 1.5 wins over a product conversion of 2. With no
                // EWC code, the 2 is sent.
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "conversion", Value = $"{record.EWCCode?.Conversion ?? record.Conversion}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "energyrecovery", Value = $"{record.EnergyRecovery}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "deleted", Value = $"{record.Deleted}"});
                // The hazardous flag is derived, not stored. A TypeOfWaste of 2 sends "1"; any
                // other value, or null (treated as 0), sends "0". For example, 1 gives "0" and 2
                // gives "1".
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "hazardous", Value = $"{((record.TypeOfWaste ?? 0) == 2 ? "1" : "0")}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "portaldescription", Value = record.PortalProductDescription});
                // The image is carried in ImageDataField instead of Value, so this item has no
                // text value.
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "portalimagewebsize", ImageDataField = record.PortalImage});
                // Uses the same EnergyRecovery property as the energyrecovery item above, so both
                // items always carry the same text.
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "energyrecovered", Value = $"{record.EnergyRecovery}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "energyrecoveredpercentage", Value = $"{Convert.ToString(record.EnergyRecoveredPercentage)}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "portalorder", Value = $"{Convert.ToString(record.PortalOrder)}"});
                // The related activity code, EWC code, product type and vehicle type are sent as
                // ids here, not as codes. A null id gives an empty string.
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "activitycodewid", Value = $"{Convert.ToString(record.ActivityCodeId)}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "ewcwid", Value = $"{Convert.ToString(record.EWCCodeId)}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "producttypewid", Value = $"{Convert.ToString(record.ProductTypeId)}"}); 
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "vehicletypewid", Value = $"{Convert.ToString(record.VehicleTypeId)}"});

                SaveToQue(TargetType.WebPortal, exportDataHeader, $"{record.Id}", wscreatedby, dc);
           
        }

        /// <summary>
        /// Looks up one contact by id and sends it. An unknown id sends nothing.
        /// </summary>
        public static void SendContact(int contactId,  string wscreatedby, ZalroniaDataContext dc)
        {
          
            // =====================================================================
            // SEND DATA - Contact for WebPortal
            // =====================================================================
            var contact = (from a in dc.Contacts
                where a.Id == contactId
                select a).FirstOrDefault();

            if (contact != null)
            {
                var exportDataHeader = CreateHeaderSection(contact.Id, "contact", DataType.Normal);
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "wid", Value = $"{contact.Id}"});
                // The account, address and supplier links are sent as raw ids. A null nullable id
                // interpolates to an empty string.
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "accountwid", Value = $"{contact.AccountId}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "addresswid", Value = $"{contact.AddressId}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "supplierwid", Value = $"{contact.SupplierId}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "firstname", Value = contact.FirstName});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "surname", Value = contact.Surname});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "title", Value = contact.Title});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "displayname", Value = contact.DisplayName});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "office", Value = contact.OfficeTel});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "mobile", Value = contact.MobileTel});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "email", Value = contact.Email});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "fax", Value = contact.Fax});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "jobtitle", Value = contact.JobTitle});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "receiveemails", Value = $"{contact.ReceiveEmailInvoices}"});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "accountsystemcontact", Value = $"{contact.AccountSystemContact}"});
                // A contact without a contact type sends an empty code.
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "contacttype", Value = contact.ContactType != null ? contact.ContactType.Code : ""});
                exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "deleted", Value = $"{contact.Deleted}"});
                // The portalid item is added only when PortalId is set. A contact with no portal
                // id therefore has no portalid item at all, rather than an empty one.
                if (contact.PortalId != null) {   exportDataHeader.Items.Add(new ExchangeRecordItem {Name = "portalid", Value = $"{contact.PortalId}"}); }
                

                SaveToQue(TargetType.WebPortal, exportDataHeader, $"{contact.Id}", wscreatedby, dc);
            }
        }




        /// <summary>
        /// Sends every company by passing each id to SendCompany, which builds and saves the
        /// company record.
        /// </summary>
        public static void SendCompanies( string wscreatedby, ZalroniaDataContext dc)
        {
            var companies = from x in dc.Companies
                select x;

            // Only the id of each enumerated company is used. The single-record sender is
            // responsible for the fields that go into the record.
            foreach (var x in companies)
            {
                SendCompany(x.Id, wscreatedby, dc);
            }
        }

    }
}
