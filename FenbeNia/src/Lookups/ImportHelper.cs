/*
 * Turns uploaded comma-separated text into database records: each public static method reads one
 * stream, treats its first record as a header, maps each later record by column position onto
 * entities of the caller's ZalroniaDataContext, and returns a ReturnInfo summary. Codes in the
 * data are turned into ids through lookup helpers before any entity is written. Each row runs in
 * its own try, so one bad row is noted in the feedback and the import goes on. Failures outside
 * that per-row handling end the run with Completed false. Most methods call SubmitChanges per row,
 * so rows written before a failure stay written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Zalronia.Core;
using Zalronia.DataBase;
using FenbeNia.Modules.Haz;
using FenbeNia.Prices;
using System.Data.SqlTypes;
using System.Data.Linq;
using CsvHelper.Configuration;
using CsvHelper;
using EventType = Zalronia.Core.Transaction.EventType;

namespace FenbeNia.Lookups
{
    /// <summary>
    /// Has no instance state: every member is static and works only through the stream, the user
    /// name and the data context passed to it, so the methods can be called in any order.
    /// </summary>
    public class ImportHelper
    {
        /// <summary>
        /// Outcome of one import run. Completed is true whenever the stream was read to its end,
        /// even if every data row failed; it is false only when an exception escapes the per-row
        /// handling. Most methods build Feedback as text separated by &lt;br/&gt;, but the UN
        /// number and consignment note imports separate their parts with Environment.NewLine.
        /// </summary>
        public class ReturnInfo
        {
            public bool Completed { get; set; }
            public string Feedback { get; set; }
        }

        /// <summary>
        /// Inserts one Product for each data row whose code (column 0) is not already known; a
        /// known code is noted as "row exists" and its product is left as it is. Column 18 is
        /// always read, so a row with fewer than 19 fields throws on the index access and is
        /// reported as a failed row.
        /// </summary>
        public static ReturnInfo ImportProducts(Stream data, string user, ZalroniaDataContext dc)
        {
            // Counts physical lines, the header included: the header is row 0 and the first data
            // line is row 1. Feedback messages quote this number, so it matches the line's
            // position in the file.
            int row = 0;
            // Incremented only after a new product has been committed, so existing, blank and
            // failed rows never add to it.
            int rowsLoaded = 0;
            string failPhrase = "";
            // Catches only what the per-row try does not, such as a failure while creating the
            // reader or reading the stream, and turns it into a ReturnInfo with Completed false.
            try
            {
                var txt = "";
                var feedback = "";
                // The first line read is always dropped as a header, whatever it holds; a file
                // without a header line loses its first data row.
                var header = true;
                // Disposing a StreamReader built this way also closes the underlying stream, so
                // data cannot be read again by the caller after this method returns.
                using (var sr = new StreamReader(data))
                {
                    // Peek returns -1 at the end of the stream, so the loop runs once per
                    // remaining line, blank lines included.
                    while (sr.Peek() >= 0)
                    {
                        txt = sr.ReadLine();

                        // Any exception while handling this line is caught below and recorded as
                        // "row failed" with its message; the loop then carries on with the next
                        // line.
                        try
                        {
                            if (txt != null)
                            {

                                if (header)
                                {
                                    header = false;
                                }
                                else
                                {


                                    // A plain split with no quote handling: a field holding a
                                    // comma inside quotes is cut in two and every later column
                                    // moves one place to the right, so input fields must not
                                    // contain commas.
                                    var values = txt.Split(',');

                                    // A row with an empty first column is skipped without feedback
                                    // and is not counted as loaded, although it still counts in
                                    // the total of rows read.
                                    if (!String.IsNullOrEmpty(values[0]))
                                    {
                                        var code = values[0];
                                        var description = values[1];
                                        var activityCode = values[2];
                                        var productType = values[3];
                                        var vatCode = values[4];
                                        var vehicleType = values[5];
                                        var unitOfSale = values[6];
                                        var defaultOutlet = values[8];
                                        var isWasteType = values[9];
                                        var isContainer = values[10];
                                        var isStockControl = values[11];
                                        var isProductComponent = values[12];
                                        var isBulkyWaste = values[13];
                                        var naCode = values[14];
                                        var volume = values[15];
                                        var conversion = values[16];
                                        var nonFerrous = values[17];
                                        var stockFallThroughProduct = values[18];

                                        // A null result means no product has this code yet, which
                                        // is the only case in which a new product is built;
                                        // otherwise the row only adds a "row exists" note.
                                        Product product = ProductHelper.GetProductFromCode(code, dc);

                                        if (product == null)
                                        {
                                            // Created, LastModified and LastModifiedUser are set
                                            // here, so every product written by this import
                                            // carries the importing user and the time of the run.
                                            var newProduct = new Product()
                                            {
                                                Created = DateTime.Now,
                                                LastModified = DateTime.Now,
                                                LastModifiedUser = user,
                                            };

                                            newProduct.Code = code;
                                            newProduct.Description = description;
                                            // Each code column is turned into an id by its own
                                            // helper; what is stored when a code is unknown
                                            // depends on those helpers, which this method does not
                                            // check.
                                            newProduct.ActivityCodeId = ActivityCodeHelper.GetActivityCodeIdFromCode(activityCode, dc);
                                            newProduct.ProductTypeId = ProductTypeHelper.GetProductTypeIdFromCode(productType, dc);
                                            newProduct.VATCodeId = VATCodeHelper.GetVatCodeIdFromCode(vatCode, dc);
                                            newProduct.VehicleTypeId = VehicleTypeHelper.GetVehicleTypeIdFromCode(vehicleType, dc);
                                            newProduct.UnitOfSaleId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(unitOfSale, dc, true);
                                            newProduct.DefaultOutletId = OutletHelper.GetOutletIdFromCode(defaultOutlet, dc);
                                            // A flag becomes true only for the exact text "1"; for
                                            // example "1" sets WasteType, while "0", "true" or "Y"
                                            // leave the property at its default. The same rule
                                            // holds for the four flags below and for NonFerrous.
                                            if (!String.IsNullOrEmpty(isWasteType))
                                                if (isWasteType == "1")
                                                    newProduct.WasteType = true;
                                            if (!String.IsNullOrEmpty(isContainer))
                                                if (isContainer == "1")
                                                    newProduct.Container = true;
                                            if (!String.IsNullOrEmpty(isStockControl))
                                                if (isStockControl == "1")
                                                    newProduct.StockControl = true;
                                            if (!String.IsNullOrEmpty(isProductComponent))
                                                if (isProductComponent == "1")
                                                    newProduct.ProductComponent = true;
                                            if (!String.IsNullOrEmpty(isBulkyWaste))
                                                if (isBulkyWaste == "1")
                                                    newProduct.BulkyItem = true;

                                            newProduct.NominalAccountCode = naCode;
                                            // Convert.ToDecimal parses with the current culture
                                            // and throws FormatException on text such as "abc";
                                            // since the product has not been handed to dc yet at
                                            // that point, such a row fails with nothing left
                                            // pending.
                                            if (!String.IsNullOrEmpty(volume))
                                                newProduct.Volume = Convert.ToDecimal(volume);
                                            if (!String.IsNullOrEmpty(conversion))
                                                newProduct.Conversion = Convert.ToDecimal(conversion);
                                            if (!String.IsNullOrEmpty(nonFerrous))
                                                if (nonFerrous == "1")
                                                    newProduct.NonFerrous = true;
                                            // Each new product is submitted before the next line
                                            // is read, so a fall-through code may name a product
                                            // that an earlier row of the same file has already
                                            // written to the database.
                                            if (!String.IsNullOrEmpty(stockFallThroughProduct))
                                                newProduct.StockFallThroughProductId = ProductHelper.GetProductIdFromCode(stockFallThroughProduct, dc);
                                            // The product is inserted and committed on its own, so
                                            // a failure on one row cannot roll back products
                                            // created by earlier rows.
                                            dc.Products.InsertOnSubmit(newProduct);
                                            try
                                            {
                                                dc.SubmitChanges();
                                            }
                                            catch
                                            {
                                                dc.Products.DeleteOnSubmit(newProduct);
                                                throw;
                                            }
                                            // Reached only when SubmitChanges succeeded; a failing
                                            // submit rethrows and skips this count.
                                            rowsLoaded++;
                                        }
                                        else
                                            feedback += string.Format("<br/>row exists: {0} PRODUCT: {1}", row, code);
                                    }

                                    // Runs for every data row, including blank-code and existing
                                    // rows, and sends whatever is still pending on dc at that
                                    // point.
                                    dc.SubmitChanges();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // If SubmitChanges throws, the failed product insert is withdrawn from
                            // dc before the exception reaches here, so later rows do not send it
                            // again.
                            feedback += "<br/>row failed: " + row.ToString() + " ex: " + ex.Message;
                        }
                        // Incremented after both success and failure, so the row number in every
                        // message stays aligned with the line's place in the file.
                        row++;
                    }
                }
                // row - 1 leaves out the header: a file with a header and three data lines ends
                // with row at 4 and reports "of 3".
                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", rowsLoaded, row - 1, feedback),
                };
            }
            catch (Exception ex)
            {
                // row here is the line being handled when the exception escaped, so the message
                // points at where reading stopped.
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", row, ex.Message),
                };
            }
        }

        /// <summary>
        /// Inserts a UN number for each row whose number (column 0) is not yet known; known numbers
        /// are listed, never updated. Columns 0 to 43 are all read, so a row needs at least 44
        /// fields. Failures keep only the row number, not the exception message.
        /// </summary>
        public static ReturnInfo ImportUNNumbers(Stream data, string user, ZalroniaDataContext dc)
        {
            int row = 0;
            int rowsLoaded = 0;

            try
            {
                var txt = "";

                List<string> existingData = new List<string>();
                // Holds only row numbers as text; the exception messages for those rows are
                // dropped.
                List<string> errorData = new List<string>();

                var header = true;
                using (var sr = new StreamReader(data))
                {
                    while (sr.Peek() >= 0)
                    {
                        txt = sr.ReadLine();

                        try
                        {
                            if (txt != null)
                            {
                                if (header)
                                {
                                    header = false;
                                }
                                else
                                {
                                    var values = txt.Split(',');

                                    if (!String.IsNullOrEmpty(values[0]))
                                    {
                                        // Checked before building anything, so a duplicate costs
                                        // one lookup and no insert.
                                        var existsFlag = HazWasteStreamHelper.DoesUNNumberAlreadyExist(values[0], dc);
                                        if (!existsFlag)
                                        {
                                            // Every field is copied by position as raw text; no
                                            // conversion happens here, so type checks, if any,
                                            // happen in CreateUNNumber or at SubmitChanges.
                                            var rnParams = new UNNumberParams
                                            {
                                                Number = values[0],
                                                Description = values[1],
                                                CL_Record = values[2],
                                                Classification = values[3],
                                                Packing_group = values[4],
                                                Transport_Category = values[5],
                                                Tanks = values[6],
                                                ONCE_ = values[7],
                                                EAC = values[8],
                                                Hazard_id = values[9],
                                                Class_and_Item_Number = values[10],
                                                Alternative_Class_and_Item_Num = values[11],
                                                Calc_name = values[12],
                                                CDGCPL2_Limited_Quantities = values[13],
                                                ADR_Transport_Category = values[14],
                                                ADR_Limited_Quantities = values[15],
                                                Specific_Generic_NOS = values[16],
                                                ADR_Label1 = values[17],
                                                ADR_Label2 = values[18],
                                                ADR_Label3 = values[19],
                                                Subsidiary_Hazard_String = values[20],
                                                Special_Provisions_String = values[21],
                                                Reversed_Char = values[22],
                                                upsize_ts = values[23],
                                                CLASSCODE = values[24],
                                                LABELS = values[25],
                                                SPECPROV = values[26],
                                                LIMITQUAN = values[27],
                                                PACKINST = values[28],
                                                SPECPACKPROV = values[29],
                                                MIXEDPACKPROV = values[30],
                                                UNTANKINST = values[31],
                                                UNTANKPROV = values[32],
                                                ADRTANKCODE = values[33],
                                                ADRTANKPROV = values[34],
                                                VEHTANK = values[35],
                                                CARRPACK = values[36],
                                                CARRBULK = values[37],
                                                CARRLOAD = values[38],
                                                CARROP = values[39],
                                                ORIGIN = values[40],
                                                TUNNELRESTRICTION = values[41],
                                                EXCEPTEDQTY = values[42],
                                                SHIPPINGNAME = values[43],
                                            };
                                            // CreateUNNumber builds the entity from these values
                                            // and the user; it is then inserted into dc on the
                                            // next step.
                                            var unNo = HazWasteStreamHelper.CreateUNNumber(rnParams, user, dc);

                                            dc.UNNumbers.InsertOnSubmit(unNo);
                                            // Committed per row, so one rejected UN number does
                                            // not undo the ones before it.
                                            try
                                            {
                                                dc.SubmitChanges();
                                            }
                                            catch
                                            {
                                                // Withdrawing the pending insert before rethrowing
                                                // keeps a failed UN number out of the change set
                                                // that later rows submit.
                                                dc.UNNumbers.DeleteOnSubmit(unNo);
                                                throw;
                                            }
                                            rowsLoaded++;
                                        }
                                        else
                                        {
                                            // Lines after this one still see the number as
                                            // existing if it was loaded earlier in the same file,
                                            // since each insert is already committed.
                                            existingData.Add(row.ToString() + "-" + values[0]);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The exception itself is not kept; only the line number is listed in
                            // the final summary.
                            errorData.Add(row.ToString());
                        }
                        row++;
                    }
                }

                // Same total as the other imports: rows read minus the header line.
                var finalFeedback = string.Format("Complete: {0} rows loaded of {1}. ", rowsLoaded, row - 1);
                // Aggregate without a seed throws on an empty list, which is why each list is
                // joined only when Count > 0; for example ["3-1203", "7-1090"] joins to "3-1203,
                // 7-1090".
                finalFeedback += existingData.Count > 0 ? Environment.NewLine + string.Format("Existing rows/numbers: {0}. ", existingData.Aggregate((i, j) => i + ", " + j)) : "";
                finalFeedback += errorData.Count > 0 ? Environment.NewLine + string.Format("Error rows: {0}. ", errorData.Aggregate((i, j) => i + ", " + j)) : "";

                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = finalFeedback,
                };
            }
            catch (Exception ex)
            {
                // As in the other imports, row is the line reached when the exception escaped.
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", row, ex.Message),
                };
            }
        }
        /// <summary>
        /// Bulk import of product area postcode
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ReturnInfo ImportAreaPostcoddes(Stream data, string user, ZalroniaDataContext dc)
        {
            // Links postcodes to areas: column 0 is an area code and column 1 a postcode. A pair
            // that already exists is noted, an unknown area code is noted, and only new pairs for
            // known areas are inserted and committed one by one.
            int row = 0;
            int rowsLoaded = 0;
            // Failures outside the per-row handling, such as stream errors, end the run here with
            // Completed false.
            try
            {
                var txt = "";
                var feedback = "";
                var header = true;
                // Disposing the reader also closes data.
                using (var sr = new StreamReader(data))
                {
                    while (sr.Peek() >= 0)
                    {
                        // Each loop pass reads exactly one line, header included, and row advances
                        // once per pass.
                        txt = sr.ReadLine();
                        try
                        {
                            if (txt != null)
                            {

                                if (header)
                                {
                                    header = false;
                                }
                                else
                                {
                                    // Split does not honour quotes, so neither the area code nor
                                    // the postcode can contain a comma.
                                    var values = txt.Split(',');

                                    // Both columns are needed; a row with either one blank is
                                    // skipped without any feedback and is not counted as loaded.
                                    if (!String.IsNullOrEmpty(values[0]) && !String.IsNullOrEmpty(values[1]))
                                    {
                                        var area_code = values[0];
                                        var postcode = values[1];
                                        // Duplicates are judged on the area and postcode together,
                                        // so one postcode may be linked to several areas; only a
                                        // repeat of the exact pair, for example "N1,AB1" on two
                                        // lines, gives "row exists" for the second.
                                        AreaPostcode areaPostcode = AreaPostcodeHelper.GetAreaFromAreaAndPostcode(area_code, postcode, dc);
                                        if (areaPostcode == null)
                                        {
                                            // A null id means no area has this code, so the row is
                                            // reported rather than inserted.
                                            var area_id = AreaHelper.GetAreaIdFromCode(area_code, dc);
                                            if (area_id != null)
                                            {
                                                var newAreaPostcode = new AreaPostcode
                                                {
                                                    Created = DateTime.Now,
                                                    LastModified = DateTime.Now,
                                                    LastModifiedUser = user,
                                                    AreaId = area_id,
                                                    Postcode = postcode,
                                                };
                                                // The new link is committed on its own so a failure
                                                // affects only this row.
                                                dc.AreaPostcodes.InsertOnSubmit(newAreaPostcode);
                                                try
                                                {
                                                    dc.SubmitChanges();
                                                }
                                                catch
                                                {
                                                    // The pending insert is withdrawn before rethrowing
                                                    // so later SubmitChanges calls do not try to send it
                                                    // again.
                                                    dc.AreaPostcodes.DeleteOnSubmit(newAreaPostcode);
                                                    throw;
                                                }
                                                // Counted only after a successful commit.
                                                rowsLoaded++;
                                            }
                                            else
                                                feedback += string.Format("<br/>area does not exist: {0} AREA: {1} , POSTCODE: {2}", row, area_code, postcode);
                                        }
                                        else
                                            feedback += string.Format("<br/>row exists: {0} AREA: {1} , POSTCODE: {2}", row, area_code, postcode);
                                    }

                                    // Runs for every data row, whichever branch was taken above,
                                    // and sends anything still pending on dc.
                                    dc.SubmitChanges();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            feedback += "<br/>row failed: " + row.ToString() + " ex: " + ex.Message;
                        }
                        // Advanced after both success and failure so messages quote the line's own
                        // position.
                        row++;
                    }
                }
                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", rowsLoaded, row - 1, feedback),
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", row, ex.Message),
                };
            }
        }
        /// <summary>
        /// Bulk import of product zone postcode
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ReturnInfo ImportZonePostcodes(Stream data, string user, ZalroniaDataContext dc)
        {
            // Links postcodes to zones, with column 0 a zone code and column 1 a postcode, in the
            // same way the area import does: existing pairs and unknown zone codes are reported,
            // new pairs for known zones are inserted and committed row by row.
            int row = 0;
            int rowsLoaded = 0;

            // Catches what escapes the per-row handling and returns Completed false with the row
            // reached.
            try
            {
                var txt = "";
                var feedback = "";
                var header = true;
                // Disposing the reader also closes data.
                using (var sr = new StreamReader(data))
                {
                    while (sr.Peek() >= 0)
                    {
                        txt = sr.ReadLine();
                        try
                        {
                            if (txt != null)
                            {
                                if (header)
                                {
                                    header = false;
                                }
                                else
                                {
                                    // Split does not honour quotes, so neither field can contain a
                                    // comma.
                                    var values = txt.Split(',');
                                    // Both columns must be non-empty, otherwise the row is skipped
                                    // silently and not counted.
                                    if (!String.IsNullOrEmpty(values[0]) && !String.IsNullOrEmpty(values[1]))
                                    {
                                        var zone_code = values[0];
                                        var postcode = values[1];
                                        // The duplicate check is on the zone code and postcode
                                        // together; the same postcode under a different zone is
                                        // treated as a new link.
                                        ZonePostcode zonePostcode = ZonePostcodeHelper.GetZoneCodeFromZoneAndPostcode(zone_code, postcode, dc);

                                        if (zonePostcode == null)
                                        {
                                            // A null id means the zone code is unknown and nothing
                                            // is inserted for this row.
                                            var zone_id = ZoneHelper.GetZoneIdFromCode(zone_code, dc);
                                            if (zone_id != null)
                                            {
                                                var newZonePostcode = new ZonePostcode
                                                {
                                                    Created = DateTime.Now,
                                                    LastModified = DateTime.Now,
                                                    LastModifiedUser = user,
                                                    ZoneId = zone_id,
                                                    Postcode = postcode,
                                                };

                                                // Inserted and committed per row so that earlier
                                                // links survive a later failure.
                                                dc.ZonePostcodes.InsertOnSubmit(newZonePostcode);
                                                try
                                                {
                                                    dc.SubmitChanges();
                                                }
                                                catch
                                                {
                                                    // Withdrawing the pending insert before rethrowing
                                                    // stops later submits from sending the failed link
                                                    // again.
                                                    dc.ZonePostcodes.DeleteOnSubmit(newZonePostcode);
                                                    throw;
                                                }
                                                rowsLoaded++;
                                            }
                                            else
                                                feedback += string.Format("<br/>area does not exist: {0} ZONE: {1} , POSTCODE: {2}", row, zone_code, postcode);
                                        }
                                        else
                                            feedback += string.Format("<br/>row exists: {0} ZONE: {1} , POSTCODE: {2}", row, zone_code, postcode);
                                    }

                                    // Called for every data row, including skipped and existing
                                    // ones.
                                    dc.SubmitChanges();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            feedback += "<br/>row failed: " + row.ToString() + " ex: " + ex.Message;
                        }
                        row++;
                    }
                }
                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", rowsLoaded, row - 1, feedback),
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", row, ex.Message),
                };
            }
        }
        /// <summary>
        /// Bulk import of prices
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ReturnInfo ImportPrice(Stream data, string user, ZalroniaDataContext dc)
        {
            // Creates prices from rows whose product code (column 0) and start date (column 9) are
            // both filled. Columns 0 to 15 are always read, so a row needs at least 16 fields;
            // column 16 is optional. Saving is left to PriceHelper.CreateUpdatePrice, which this
            // method calls once per accepted row.
            int row = 0;
            int rowsLoaded = 0;

            // Catches what escapes the per-row handling and returns Completed false with the row
            // reached.
            try
            {
                var txt = "";
                var feedback = "";
                var header = true;
                using (var sr = new StreamReader(data))
                {
                    while (sr.Peek() >= 0)
                    {
                        txt = sr.ReadLine();
                        try
                        {
                            if (txt != null)
                            {

                                if (header)
                                {
                                    header = false;
                                }
                                else
                                {
                                    // Split does not honour quotes, so prices and dates must not
                                    // contain commas.
                                    var values = txt.Split(',');

                                    //mandatory values
                                    if (!String.IsNullOrEmpty(values[0]) && !String.IsNullOrEmpty(values[9]))
                                    {
                                        // These stay null when their cells are blank, so
                                        // CreateUpdatePrice receives null rather than zero for a
                                        // missing price or end date.
                                        DateTime? start_dt = null;
                                        DateTime? end_dt = null;

                                        decimal? unit_min_price = null;
                                        decimal? unit_max_price = null;

                                        decimal? customer_min_price = null;
                                        decimal? customer_max_price = null;

                                        // An unknown product code does not fail the row: the code
                                        // is passed as both arguments of
                                        // GetOrCreateProductFromCode and the Id of the product it
                                        // returns is used.
                                        var product_id = ProductHelper.GetOrCreateProductFromCode(values[0], values[0], user, dc).Id;
                                        var price_group_id = PriceGroupHelper.GetPriceGroupIdFromCode(values[1], dc);
                                        int? waste_type_id = null;
                                        int? disposal_ticket_id = null;

                                        // The waste type is optional; when column 2 is blank,
                                        // waste_type_id stays null.
                                        if (!String.IsNullOrEmpty(values[2]))
                                            waste_type_id = ProductHelper.GetOrCreateWasteTypeFromCode(values[2], values[2], user, dc).Id;
                                        var outlet_id = OutletHelper.GetOutletIdFromCode(values[3], dc);
                                        // Unlike the outlet, zone and supplier columns, which are
                                        // only looked up, the unit goes through
                                        // GetOrCreateUnitFromCode with the code given twice, like
                                        // the product.
                                        var unit_id = UnitOfSaleHelper.GetOrCreateUnitFromCode(values[4], values[4], user, dc).Id;
                                        var zone_id = ZoneHelper.GetZoneIdFromCode(values[5], dc);
                                        var supplier_id = SupplierHelper.GetSupplierIdFromCode(values[6], dc);
                                        // Convert.ToDecimal parses with the current culture;
                                        // non-numeric text throws and the whole row is reported as
                                        // failed.
                                        if (!String.IsNullOrEmpty(values[7]))
                                            unit_min_price = Convert.ToDecimal(values[7]);
                                        if (!String.IsNullOrEmpty(values[8]))
                                            unit_max_price = Convert.ToDecimal(values[8]);
                                        // Always taken, because the mandatory check above already
                                        // required column 9; this is why start_dt.Value below
                                        // cannot be empty unless Convert.ToDateTime throws first.
                                        if (!String.IsNullOrEmpty(values[9]))
                                            start_dt = Convert.ToDateTime(values[9]);
                                        if (!String.IsNullOrEmpty(values[10]))
                                            end_dt = Convert.ToDateTime(values[10]);
                                        // Account and address are matched by their numbers rather
                                        // than by ids.
                                        var account_id = AccountHelper.GetAccountIdFromAccountNo(values[11], dc);
                                        var address_id = AddressHelper.GetAddressIdFromAddressNo(values[12], dc);
                                        // Text that CastAsBool cannot read gives its default,
                                        // false.
                                        var createZoneCharge = SettingsHelper.CastAsBool(values[13], false);
                                        if (!String.IsNullOrEmpty(values[14]))
                                            customer_min_price = Convert.ToDecimal(values[14]);
                                        if (!String.IsNullOrEmpty(values[15]))
                                            customer_max_price = Convert.ToDecimal(values[15]);

                                        // The length check lets a 16-field row through: values[16]
                                        // is read only when a 17th field exists, and otherwise
                                        // disposal_ticket_id stays null.
                                        if (values.Length > 16)
                                        {
                                            // The disposal ticket column is looked up through the
                                            // product code lookup, so it must name an existing
                                            // product code.
                                            if (!String.IsNullOrEmpty(values[16]))
                                                disposal_ticket_id = ProductHelper.GetProductIdFromCode(values[16], dc);
                                        }
                                        //create the price
                                        PriceHelper.CreateUpdatePrice(null, start_dt.Value, unit_min_price, unit_max_price,
                                            product_id, unit_id, waste_type_id, address_id, account_id, outlet_id, zone_id, price_group_id, supplier_id,
                                            createZoneCharge, customer_min_price, customer_max_price, 'S', disposal_ticket_id, end_dt, user, dc);

                                        // Counted as soon as CreateUpdatePrice returns without
                                        // throwing.
                                        rowsLoaded++;
                                    }
                                    else
                                    {
                                        // Rows missing either mandatory column are reported here
                                        // with their line number and are not counted.
                                        feedback += string.Format("<br/>line dosnt have product or start date, row: {0}", row);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            feedback += "<br/>row failed: " + row.ToString() + " ex: " + ex.Message;
                        }
                        row++;
                    }
                }
                // row - 1 leaves out the header line from the total.
                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", rowsLoaded, row - 1, feedback),
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", row, ex.Message),
                };
            }
        }
        /// <summary>
        /// Bulk import of tonnage price deals
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ReturnInfo ImportTonnagePrices(Stream data, string user, ZalroniaDataContext dc)
        {
            // Creates tonnage prices from rows with a product code (column 0) and a start date
            // (column 6). Column 14 is always read, so a row needs at least 15 fields. The record
            // is built and saved by PriceHelper.CreateUpdateTonnagePrice.
            int row = 0;
            int rowsLoaded = 0;

            // Catches what escapes the per-row handling and returns Completed false.
            try
            {
                var txt = "";
                var feedback = "";
                var header = true;
                using (var sr = new StreamReader(data))
                {
                    while (sr.Peek() >= 0)
                    {
                        txt = sr.ReadLine();
                        try
                        {
                            if (txt != null)
                            {

                                if (header)
                                {
                                    header = false;
                                }
                                else
                                {
                                    // Split does not honour quotes, so no field, the description
                                    // included, may contain a comma.
                                    var values = txt.Split(',');

                                    // mandatory
                                    if (!String.IsNullOrEmpty(values[0]) && !String.IsNullOrEmpty(values[6]))
                                    {
                                        // Unlike the price import, start_dt is passed to
                                        // CreateUpdateTonnagePrice as a nullable value.
                                        DateTime? start_dt = null;
                                        DateTime? end_dt = null;

                                        decimal? unit_min_price = null;
                                        decimal? unit_max_price = null;

                                        decimal? area_min_price = null;
                                        decimal? area_max_price = null;

                                        // Used when column 11 is blank.
                                        char type = 'S';

                                        // An unknown product code is resolved through
                                        // GetOrCreateProductFromCode with the code given twice, so
                                        // it does not fail the row.
                                        var product_id = ProductHelper.GetOrCreateProductFromCode(values[0], values[0], user, dc).Id;
                                        var price_group_id = PriceGroupHelper.GetPriceGroupIdFromCode(values[1], dc);
                                        int? waste_type_id = null;

                                        if (!String.IsNullOrEmpty(values[2]))
                                            waste_type_id = ProductHelper.GetOrCreateWasteTypeFromCode(values[2], values[2], user, dc).Id;
                                        var supplierId = SupplierHelper.GetSupplierIdFromCode(values[3], dc);
                                        // Current-culture decimal parsing; non-numeric text throws
                                        // and fails the row.
                                        if (!String.IsNullOrEmpty(values[4]))
                                            unit_min_price = Convert.ToDecimal(values[4]);
                                        if (!String.IsNullOrEmpty(values[5]))
                                            unit_max_price = Convert.ToDecimal(values[5]);
                                        if (!String.IsNullOrEmpty(values[6]))
                                            start_dt = Convert.ToDateTime(values[6]);

                                        var accountId = AccountHelper.GetAccountIdFromAccountNo(values[7], dc);
                                        var addressId = AddressHelper.GetAddressIdFromAddressNo(values[8], dc);
                                        if (!String.IsNullOrEmpty(values[9]))
                                            area_min_price = Convert.ToDecimal(values[9]);
                                        if (!String.IsNullOrEmpty(values[10]))
                                            area_max_price = Convert.ToDecimal(values[10]);

                                        // Convert.ToChar needs a string of exactly one character:
                                        // "S" works, while "SS" throws FormatException and the row
                                        // is reported as failed.
                                        if (!String.IsNullOrEmpty(values[11]))
                                            type = Convert.ToChar(values[11]);
                                        // Zone, account, address, supplier and price group are
                                        // only looked up here, never created.
                                        var zoneId = ZoneHelper.GetZoneIdFromCode(values[12], dc);

                                        if (!String.IsNullOrEmpty(values[13]))
                                            end_dt = Convert.ToDateTime(values[13]);

                                        // Read without a check, which is what makes the 15th field
                                        // required.
                                        var description = values[14];

                                        //create the deal
                                        PriceHelper.CreateUpdateTonnagePrice(null, accountId, addressId, product_id, waste_type_id, supplierId, price_group_id,
                                            unit_min_price, unit_max_price, start_dt, end_dt, area_min_price, area_max_price, type, description, zoneId, user, dc);

                                        // Counted once CreateUpdateTonnagePrice returns without
                                        // throwing.
                                        rowsLoaded++;
                                    }
                                    else
                                    {
                                        // Rows missing the product code or start date are reported
                                        // and not counted.
                                        feedback += string.Format("<br/>line dosnt have product or start date, row: {0}", row);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            feedback += "<br/>row failed: " + row.ToString() + " ex: " + ex.Message;
                        }
                        row++;
                    }
                }
                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", rowsLoaded, row - 1, feedback),
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", row, ex.Message),
                };
            }
        }
        /// <summary>
        /// Bulk import of Contacts.
        /// This method must be linked with imported Account/Address
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ReturnInfo ImportContacts(Stream data, string user, ZalroniaDataContext dc)
        {
            // Creates or updates contacts from rows naming an account number (column 0) or an
            // address number (column 1). Columns up to 9 are always read, so a row needs at least
            // 10 fields. The actual write is done by ContactHelper.CreateUpdateContact.
            int row = 0;
            int rowsLoaded = 0;

            // Catches what escapes the per-row handling and returns Completed false.
            try
            {
                var txt = "";
                var feedback = "";
                var header = true;
                using (var sr = new StreamReader(data))
                {
                    while (sr.Peek() >= 0)
                    {
                        txt = sr.ReadLine();
                        try
                        {
                            if (txt != null)
                            {

                                if (header)
                                {
                                    header = false;
                                }
                                else
                                {
                                    // Split does not honour quotes, so names, phone numbers and
                                    // emails must not contain commas.
                                    var values = txt.Split(',');

                                    // Either column is enough; only a row with both blank is
                                    // reported.
                                    if (!String.IsNullOrEmpty(values[0]) || !String.IsNullOrEmpty(values[1]))
                                    {
                                        var accountId = AccountHelper.GetAccountIdFromAccountNo(values[0], dc);
                                        var addressId = AddressHelper.GetAddressIdFromAddressNo(values[1], dc);
                                        var firstName = values[2];
                                        var surname = values[3];
                                        var title = values[4];
                                        var telephone = values[5];
                                        var email = values[6];
                                        var mobile = values[7];
                                        // Text that CastAsBool cannot read gives false.
                                        var isDefault = SettingsHelper.CastAsBool(values[8], false);
                                        // Resolved before the account/address check below, so this
                                        // call runs even for rows that end up writing no contact.
                                        var contactTypeId = ContactTypeHelper.GetOrCreateContactTypeIdFromCode(values[9], user, dc);

                                        // A contact is written only when at least one of the two
                                        // numbers matches a record; both lookups returning null
                                        // means nothing is written for this row.
                                        if (accountId != null || addressId != null)
                                        {

                                            ContactHelper.CreateUpdateContact(accountId, addressId, firstName, surname, "",
                                                title, telephone, mobile, contactTypeId, isDefault, email, user, dc);
                                        }

                                        rowsLoaded++;
                                    }
                                    else
                                    {
                                        // Reached only when both identifying columns are blank.
                                        feedback += string.Format("<br/>line dosnt have valid account or address, row: {0}", row);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            feedback += "<br/>row failed: " + row.ToString() + " ex: " + ex.Message;
                        }
                        row++;
                    }
                }
                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", rowsLoaded, row - 1, feedback),
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", row, ex.Message),
                };
            }
        }

        /// <summary>
        /// Bulk import of Vehicles
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ReturnInfo ImportVehicles(Stream data, string user, ZalroniaDataContext dc)
        {
            // Creates or updates vehicles row by row. A row is matched to an existing vehicle
            // first by id (column 0), then by registration (column 1); with no match a new vehicle
            // is inserted. Columns up to 19 are always read, so a row needs at least 20 fields.
            // Each row is committed on its own.
            int row = 0;
            int rowsLoaded = 0;

            // Catches what escapes the per-row handling and returns Completed false.
            try
            {
                var txt = "";
                var feedback = "";
                var header = true;
                using (var sr = new StreamReader(data))
                {
                    while (sr.Peek() >= 0)
                    {
                        txt = sr.ReadLine();
                        try
                        {
                            if (txt != null)
                            {

                                if (header)
                                {
                                    header = false;
                                }
                                else
                                {
                                    // Split does not honour quotes, so no vehicle field may
                                    // contain a comma.
                                    var values = txt.Split(',');

                                    // Column 0 must be filled for the row to be handled at all;
                                    // blank rows are skipped without feedback.
                                    if (!String.IsNullOrEmpty(values[0]))
                                    {
                                        var vehid = values[0];
                                        var registration = values[1];
                                        var make = values[2];
                                        var model = values[3];
                                        var supplierName = values[4];
                                        var carrierId = values[10];
                                        var fleetNo = values[11];

                                        var typeCode = values[5];
                                        var actCode = values[6];
                                        var driverName = values[7];

                                        var created = values[8];

                                        var maxweight = values[9];
                                        var isMobile = values[12];
                                        var isTracked = values[13];
                                        var loadsize = values[14];
                                        var partload = values[15];
                                        var partloadtolerance = values[16];

                                        var isSkipVehicle = values[17];
                                        var isMaterialVehicle = values[18];
                                        var palletCollectorCode = values[19];
                                        Vehicle veh = null;

                                        // Convert.ToInt32 throws on text that is not a whole
                                        // number, which fails the row before any vehicle is
                                        // touched.
                                        if (!string.IsNullOrEmpty(vehid))
                                            veh = VehicleHelper.GetVehicleFromId(Convert.ToInt32(vehid), dc);

                                        // The registration is the fallback key, so a row whose id
                                        // matches nothing can still update a vehicle with the same
                                        // registration.
                                        if (veh == null && !string.IsNullOrEmpty(registration))
                                            veh = VehicleHelper.GetVehicleFromReg(registration, dc);

                                        if (veh == null)
                                        {
                                            // The new vehicle is registered with dc straight away;
                                            // the fields set afterwards are still written, because
                                            // dc sends the tracked object's state at
                                            // SubmitChanges.
                                            veh = new Vehicle();
                                            veh.Created = DateTime.Now;
                                            dc.Vehicles.InsertOnSubmit(veh);
                                        }

                                        veh.LastModifiedUser = user;
                                        veh.LastModified = DateTime.Now;
                                        // These five fields are always overwritten, so a blank
                                        // cell clears the stored value on an existing vehicle.
                                        veh.Registration = registration;
                                        veh.Make = make;
                                        veh.Model = model;
                                        veh.CarrierId = carrierId;
                                        veh.FleetNo = fleetNo;

                                        // From here on a field is written only when its cell is
                                        // non-empty, so blank cells keep the stored value.
                                        if (!string.IsNullOrEmpty(typeCode))
                                            veh.VehicleTypeId = VehicleTypeHelper.GetVehicleTypeIdFromCode(typeCode, dc);

                                        if (!string.IsNullOrEmpty(actCode))
                                            veh.ActivityCode = ActivityCodeHelper.GetActivityCodeFromCode(actCode, dc);

                                        if (!string.IsNullOrEmpty(driverName))
                                            veh.DefaultDriverId = VehicleHelper.CreateVehicleDriver(driverName, user, dc);

                                        // SupplierId is set from the supplier name here and again
                                        // from the pallet collector code further down; when both
                                        // cells are filled, the pallet collector's supplier is
                                        // what is kept.
                                        if (!string.IsNullOrEmpty(supplierName))
                                            veh.SupplierId = SupplierHelper.GetSupplierIdFromName(supplierName, dc);

                                        // A filled column 8 replaces Created, also on an existing
                                        // vehicle.
                                        if (!string.IsNullOrEmpty(created))
                                            veh.Created = Convert.ToDateTime(created);

                                        if (!string.IsNullOrEmpty(maxweight))
                                            veh.MaxWeight = Convert.ToDecimal(maxweight);


                                        // Convert.ToBoolean accepts only "True" or "False" text,
                                        // in any letter case; a "1" or "Y" throws FormatException
                                        // and the row is reported as failed.
                                        if (!string.IsNullOrEmpty(isMobile))
                                            veh.IsMobile = Convert.ToBoolean(isMobile);

                                        if (!string.IsNullOrEmpty(isTracked))
                                            veh.IsTracking = Convert.ToBoolean(isTracked);

                                        // Current-culture decimal parsing; non-numeric text throws
                                        // and fails the row.
                                        if (!string.IsNullOrEmpty(loadsize))
                                            veh.Loadsize = Convert.ToDecimal(loadsize);

                                        if (!string.IsNullOrEmpty(partload))
                                            veh.PartLoad = Convert.ToDecimal(partload);

                                        if (!string.IsNullOrEmpty(partloadtolerance))
                                            veh.PartLoadTolerance = Convert.ToDecimal(partloadtolerance);

                                        if (!string.IsNullOrEmpty(isSkipVehicle))
                                            veh.ScheduleSkips = Convert.ToBoolean(isSkipVehicle);

                                        if (!string.IsNullOrEmpty(isMaterialVehicle))
                                            veh.ScheduleMaterials = Convert.ToBoolean(isMaterialVehicle);

                                        // Set last, so it overrides any supplier taken from the
                                        // name column.
                                        if (!string.IsNullOrEmpty(palletCollectorCode))
                                            veh.SupplierId = SupplierHelper.GetSupplierIdFromCode(palletCollectorCode, dc);

                                        // Counted before SubmitChanges runs on the next step.
                                        rowsLoaded++;

                                        // Commits this row's new or changed vehicle, together with
                                        // anything else pending on dc.
                                        dc.SubmitChanges();
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            feedback += "<br/>row failed: " + row.ToString() + " ex: " + ex.Message;
                        }
                        row++;
                    }
                }
                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", rowsLoaded, row - 1, feedback),
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", row, ex.Message),
                };
            }
        }

        /// <summary>
        /// Bulk import of Suppliers
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ReturnInfo ImportSuppliers(Stream data, string user, ZalroniaDataContext dc)
        {
            // Creates or updates suppliers. A row is matched by id (column 0) and then by code
            // (column 2); with no match a new supplier is inserted. Columns up to 31 are always
            // read, so a row needs at least 32 fields. Each row is committed on its own.
            int row = 0;
            int rowsLoaded = 0;

            // Catches what escapes the per-row handling and returns Completed false.
            try
            {
                var txt = "";
                var feedback = "";
                var header = true;
                using (var sr = new StreamReader(data))
                {
                    while (sr.Peek() >= 0)
                    {
                        txt = sr.ReadLine();
                        try
                        {
                            if (txt != null)
                            {
                                if (header)
                                    header = false;
                                else
                                {
                                    // Split does not honour quotes, so names and address lines
                                    // must not contain commas.
                                    var values = txt.Split(',');

                                    // Here the required column is the code (column 2), not the
                                    // first column; rows with a blank code are skipped without
                                    // feedback.
                                    if (!String.IsNullOrEmpty(values[2]))
                                    {
                                        var key = values[0];
                                        var Created = values[1];
                                        var Code = values[2];
                                        var Name = values[3];
                                        var Address1 = values[4];
                                        var Address2 = values[5];
                                        var Address3 = values[6];
                                        var Town = values[7];
                                        var Postcode = values[8];
                                        var County = values[9];
                                        var Deleted = values[10];
                                        var Haulier = values[11];
                                        var Internal = values[12];
                                        var Live = values[13];
                                        var Latitude = values[14];
                                        var Longitude = values[15];
                                        var Insurance = values[16];
                                        var InsuranceDate = values[17];
                                        var InsuranceExpiry = values[18];
                                        var Ref1 = values[19];
                                        var Ref2 = values[20];
                                        var Ref3 = values[21];
                                        var Ref4 = values[22];
                                        var Ref5 = values[23];
                                        var Ref6 = values[24];
                                        var WasteCarriersId = values[25];
                                        var WCIdExpiry = values[26];
                                        var WCIdIssuedBy = values[27];
                                        var supplierStatusCode = values[28];
                                        var doNotWeighWasteContainers = values[29];
                                        var Telephone = values[30];
                                        var SupplierGroup = values[31];

                                        Supplier sup = null;

                                        // Convert.ToInt32 throws on a non-numeric key, which fails
                                        // the row.
                                        if (!string.IsNullOrEmpty(key))
                                            sup = SupplierHelper.GetSupplierFromId(Convert.ToInt32(key), dc);

                                        if (sup == null && !string.IsNullOrEmpty(Code))
                                            sup = SupplierHelper.GetSupplierFromCode(Code, dc);

                                        if (sup == null)
                                        {
                                            // A new supplier is tracked by dc at once; the values
                                            // assigned below are sent with it at SubmitChanges.
                                            sup = new Supplier();
                                            sup.Created = DateTime.Now;
                                            dc.Suppliers.InsertOnSubmit(sup);
                                        }

                                        // Every field below is written only when its cell is
                                        // non-empty, so a blank cell keeps the stored value on an
                                        // existing supplier instead of clearing it.
                                        sup.LastModifiedUser = user;
                                        sup.LastModified = DateTime.Now;
                                        // A filled Created column overrides the import time, also
                                        // for existing suppliers.
                                        if (!string.IsNullOrEmpty(Created))
                                            sup.Created = Convert.ToDateTime(Created);

                                        if (!string.IsNullOrEmpty(Code))
                                            sup.Code = Code;

                                        if (!string.IsNullOrEmpty(Name))
                                            sup.Name = Name;
                                        if (!string.IsNullOrEmpty(Address1))
                                            sup.Address1 = Address1;
                                        if (!string.IsNullOrEmpty(Address2))
                                            sup.Address2 = Address2;
                                        if (!string.IsNullOrEmpty(Address3))
                                            sup.Address3 = Address3;
                                        if (!string.IsNullOrEmpty(Town))
                                            sup.Town = Town;
                                        if (!string.IsNullOrEmpty(Postcode))
                                            sup.Postcode = Postcode;
                                        if (!string.IsNullOrEmpty(County))
                                            sup.County = County;
                                        // When the text cannot be read as a boolean, CastAsBool
                                        // gives its default false.
                                        if (!string.IsNullOrEmpty(Deleted))
                                            sup.Deleted = SettingsHelper.CastAsBool(Deleted, false);
                                        if (!string.IsNullOrEmpty(Haulier))
                                            sup.Haulier = SettingsHelper.CastAsBool(Haulier, false);
                                        if (!string.IsNullOrEmpty(Internal))
                                            sup.Internal = SettingsHelper.CastAsBool(Internal, false);
                                        if (!string.IsNullOrEmpty(Live))
                                            sup.Live = SettingsHelper.CastAsBool(Live, false);
                                        // CastAsDecimal falls back to null here, so unreadable
                                        // coordinates are stored as null.
                                        if (!string.IsNullOrEmpty(Latitude))
                                            sup.Latitude = SettingsHelper.CastAsDecimal(Latitude, null);
                                        if (!string.IsNullOrEmpty(Longitude))
                                            sup.Longitude = SettingsHelper.CastAsDecimal(Longitude, null);
                                        if (!string.IsNullOrEmpty(Insurance))
                                            sup.Insurance = Insurance;
                                        // InsuranceDate is converted to a date, while
                                        // InsuranceExpiry below is stored as the raw text.
                                        if (!string.IsNullOrEmpty(InsuranceDate))
                                            sup.InsuranceDate = SettingsHelper.CastAsDateTime(InsuranceDate);
                                        if (!string.IsNullOrEmpty(InsuranceExpiry))
                                            sup.InsuranceExpiry = InsuranceExpiry;
                                        if (!string.IsNullOrEmpty(Ref1))
                                            sup.Ref1 = Ref1;
                                        if (!string.IsNullOrEmpty(Ref2))
                                            sup.Ref2 = Ref2;
                                        if (!string.IsNullOrEmpty(Ref3))
                                            sup.Ref3 = Ref3;
                                        if (!string.IsNullOrEmpty(Ref4))
                                            sup.Ref4 = Ref4;
                                        if (!string.IsNullOrEmpty(Ref5))
                                            sup.Ref5 = Ref5;
                                        if (!string.IsNullOrEmpty(Ref6))
                                            sup.Ref6 = Ref6;
                                        if (!string.IsNullOrEmpty(WasteCarriersId))
                                            sup.WasteCarriersId = WasteCarriersId;
                                        if (!string.IsNullOrEmpty(WCIdExpiry))
                                            sup.WCIdExpiry = SettingsHelper.CastAsDateTime(WCIdExpiry);
                                        if (!string.IsNullOrEmpty(WCIdIssuedBy))
                                            sup.WCIdIssuedBy = WCIdIssuedBy;
                                        // A non-empty status code uses the existing status with
                                        // that code. Only when none exists is a new SupplierStatus
                                        // built carrying that code and these audit values. Being
                                        // reachable from a tracked supplier, it is inserted along
                                        // with it at SubmitChanges.
                                        var existingStatus = string.IsNullOrEmpty(supplierStatusCode) ? null
                                            : dc.GetTable<SupplierStatus>().FirstOrDefault(s => s.Code == supplierStatusCode && s.Deleted == false);
                                        if (existingStatus != null)
                                            sup.SupplierStatus = existingStatus;
                                        else if (!string.IsNullOrEmpty(supplierStatusCode))
                                        {
                                            sup.SupplierStatus = new SupplierStatus();
                                            sup.SupplierStatus.Code = supplierStatusCode;
                                            sup.SupplierStatus.Created = DateTime.Now;
                                            sup.SupplierStatus.LastModified = DateTime.Now;
                                            sup.SupplierStatus.LastModifiedUser = user;
                                            sup.SupplierStatus.Deleted = false;
                                            sup.SupplierStatus.CreatedBy = user;
                                        }

                                        // Unreadable text gives false.
                                        if (!string.IsNullOrEmpty(doNotWeighWasteContainers))
                                            sup.DoNotWeighWasteContainers = SettingsHelper.CastAsBool(doNotWeighWasteContainers, false);
                                        if (!string.IsNullOrEmpty(Telephone))
                                            sup.Telephone = Telephone;
                                        if (!string.IsNullOrEmpty(SupplierGroup))
                                            sup.SupplierGroup = SupplierGroup;

                                        // Counted before SubmitChanges runs on the next step.
                                        rowsLoaded++;

                                        // Commits the supplier and, when one was built above, its
                                        // new status with it.
                                        dc.SubmitChanges();
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            feedback += "<br/>row failed: " + row.ToString() + " ex: " + ex.Message;
                        }
                        row++;
                    }
                }
                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", rowsLoaded, row - 1, feedback),
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", row, ex.Message),
                };
            }
        }

        /// <summary>
        /// Bulk import of trade bins
        /// </summary>
        /// <param name="data"></param>
        /// <param name="user"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static ReturnInfo ImportTradeBins(Stream data, string user, ZalroniaDataContext dc)
        {
            // Creates one trade bin per row whose product code (column 0) names an existing
            // product. Column 11 is always read, so a row needs at least 12 fields.
            // BinHelper.CreateBin builds the bin, the remaining fields are set on it, and each bin
            // is committed on its own.
            int row = 0;
            int rowsLoaded = 0;

            // Catches what escapes the per-row handling and returns Completed false.
            try
            {
                var txt = "";
                var feedback = "";
                var header = true;
                using (var sr = new StreamReader(data))
                {
                    while (sr.Peek() >= 0)
                    {
                        txt = sr.ReadLine();
                        try
                        {
                            if (txt != null)
                            {

                                if (header)
                                    header = false;
                                else
                                {
                                    // Split does not honour quotes, so notes and bay descriptions
                                    // must not contain commas.
                                    var values = txt.Split(',');

                                    if (!String.IsNullOrEmpty(values[0]))
                                    {
                                        // Columns are not read in order: 4 is the internal
                                        // referral, 9 the notes, 10 the external referral and 11
                                        // the quick bin location code.
                                        var product_code = values[0];
                                        var unit_code = values[1];
                                        var addressNo = values[2];
                                        var bayDescription = values[3];
                                        var assisted = values[5];
                                        var highlight = values[6];
                                        var active = values[7];
                                        var customerSupplied = values[8];
                                        var quickBin = values[11];
                                        var notes = values[9];
                                        var internalReferral = values[4];
                                        var externalReferral = values[10];

                                        if (!String.IsNullOrEmpty(product_code))
                                        {
                                            // Unlike the price imports, an unknown product code is
                                            // not created; the row is reported as failed instead.
                                            var product_id = ProductHelper.GetProductIdFromCode(product_code, dc);
                                            if (product_id.HasValue)
                                            {
                                                // An unreadable active flag counts as true, while
                                                // the other flags below count as false; the quick
                                                // bin column is looked up as a location code.
                                                var newTradeBin = BinHelper.CreateBin(user, externalReferral, internalReferral, bayDescription, product_id, ProductHelper.GetProductIdFromCode(unit_code, dc),
                                                   SettingsHelper.CastAsBool(active, true), LocationHelper.GetLocationIdFromCode(quickBin, dc), false, dc);
                                                // A null from CreateBin leaves the row uncounted and
                                                // adds no feedback.
                                                if (newTradeBin != null)
                                                {
                                                    newTradeBin.CustomerSupplied = SettingsHelper.CastAsBool(customerSupplied, false);
                                                    newTradeBin.Highlight = SettingsHelper.CastAsBool(highlight, false);
                                                    newTradeBin.Assisted = SettingsHelper.CastAsBool(assisted, false);
                                                    newTradeBin.AddressId = AddressHelper.GetAddressIdFromAddressNo(addressNo, dc);
                                                    newTradeBin.Notes = notes;
                                                    // Committed once the extra properties are set, so
                                                    // each bin is saved with them in one submit.
                                                    dc.SubmitChanges();
                                                    rowsLoaded++;
                                                }
                                            }
                                            else
                                                feedback += string.Format("<br/>row failed: {0} ex: product code {1} does not exist in system", row, product_code);
                                        }
                                        else
                                            feedback += string.Format("<br/>row failed: {0} ex: product column blank", row);
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // This variant formats the same "row failed" text with string.Format.
                            feedback += string.Format("<br/>row failed: {0} ex: {1}", row, ex.Message);
                        }
                        row++;
                    }
                }

                // row - 1 leaves out the header line from the total.
                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", rowsLoaded, row - 1, feedback),
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", row, ex.Message),
                };
            }
        }

        /// <summary>
        /// Bulk import of transactions
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static ReturnInfo ImportTransactions(Stream data, string user, ZalroniaDataContext dc)
        {
            // Loads tickets as transactions with line items. Rows sharing a date (column 0) and
            // ticket number (column 1) are grouped into one importer-created transaction, and each
            // product and unit pair on a ticket becomes one line item. Input is parsed by
            // CsvHelper rather than a plain split, so quoted fields may contain commas.
            int row = 0;
            int rowsLoaded = 0;

            // Catches what escapes the per-row handling and returns Completed false.
            try
            {
                var feedback = "";
                
                StreamReader readFile = new StreamReader(data);
                // The current culture is passed to CsvHelper's configuration.
                var config = new CsvConfiguration(System.Globalization.CultureInfo.CurrentCulture)
                {
                    HasHeaderRecord = true
                };
                using (var csv = new CsvReader(readFile, config))
                {
                    // Each Read moves to the next record; row is advanced once per record read.
                    while (csv.Read())
                    {
                        try
                        {
                            // Both the date and the ticket number are needed to find or create the
                            // transaction, so a row missing either is reported and skipped.
                            if (!String.IsNullOrEmpty(csv[0]) && !String.IsNullOrEmpty(csv[1]))
                            {


                                //Ticket
                                var date = csv[0];
                                var ticketno = csv[1];

                                //ticket values
                                var prod = csv[2];
                                var desc = csv[3];
                                var unit = csv[4];
                                var outlet = csv[5];
                                var area = csv[6];
                                var driver = csv[7];
                                var reg = csv[8];
                                var unitPrice = csv[9];
                                var totalPrice = csv[10];
                                var quantity = csv[11];
                                var netWeight = csv[12];
                                var customerOrderNo = csv[13];
                                var notes = csv[14];
                                var accountCode = csv[15];
                                var collectionAddressNo = csv[16];
                                var collectionAddressName = csv[17];
                                var collectionAddress1 = csv[18];
                                var collectionAddress2 = csv[19];
                                var collectionAddress3 = csv[20];
                                var collectionAddress4 = csv[21];
                                var collectionPostCode = csv[22];
                                var tipOutletCode = csv[24];
                                var tippTicketNo = csv[25];
                                var activity = csv[26];
                                var cashSale = csv[27];
                                var haulierName = csv[28];
                                var vatRate = csv[29];
                                var location = csv[30];
                                var wasteStream = csv[31];

                                // Matches only transactions whose CreatedBy contains "Importer";
                                // since new ones get "Importer_" plus the user, rows for the same
                                // date and ticket, in this file or a later one, land on the same
                                // transaction.
                                Transaction transaction = dc.Transactions.Where(a => a.Deleted == false && a.EventTimestamp == Convert.ToDateTime(date)
                                    && a.TicketNo == ticketno && a.CreatedBy.Contains("Importer")).FirstOrDefault();

                                if (transaction == null)
                                {
                                    // Kept when activity is blank or matches no case below.
                                    EventType record = EventType.TICKET;

                                    if (!string.IsNullOrEmpty(activity))
                                    {
                                        // "W" and "O" give RECEIVE and keep their own code; "B"
                                        // gives SALE; the digits map to other event types and have
                                        // the code rewritten to "B". For example "3" gives
                                        // WRITE_OFF with activity "B". Codes 2, 8 and 9 all give
                                        // ADJUSTMENT.
                                        switch (activity)
                                        {
                                            case "W":
                                            case "O":
                                                record = EventType.RECEIVE;
                                                break;
                                            case "B":
                                                record = EventType.SALE;
                                                activity = "B";
                                                break;
                                            case "0":
                                                record = EventType.TRANSFER;
                                                activity = "B";
                                                break;
                                            case "1":
                                                record = EventType.USE;
                                                activity = "B";
                                                break;
                                            case "2":
                                                record = EventType.ADJUSTMENT;
                                                activity = "B";
                                                break;
                                            case "3":
                                                record = EventType.WRITE_OFF;
                                                activity = "B";
                                                break;
                                            case "4":
                                                record = EventType.REBATE;
                                                activity = "B";
                                                break;
                                            case "5":
                                                record = EventType.SORT;
                                                activity = "B";
                                                break;
                                            case "6":
                                                record = EventType.Invoice;
                                                activity = "B";
                                                break;
                                            case "7":
                                                record = EventType.RETURN;
                                                activity = "B";
                                                break;
                                            case "8":
                                                record = EventType.ADJUSTMENT;
                                                activity = "B";
                                                break;
                                            case "9":
                                                record = EventType.ADJUSTMENT;
                                                activity = "B";
                                                break;
                                        }
                                    }

                                    // The CreatedBy prefix is what lets the lookup above recognise
                                    // this transaction on later rows.
                                    transaction = new Transaction
                                    {
                                        Created = DateTime.Now,
                                        CreatedBy = "Importer_"+user,
                                        EventTypeId = (int)record,
                                    };
                                    dc.Transactions.InsertOnSubmit(transaction);
                                    // Set after InsertOnSubmit; dc still writes them at
                                    // SubmitChanges, as the object is tracked.
                                    transaction.EventTimestamp = Convert.ToDateTime(date);
                                    transaction.TicketNo = ticketno;
                                    transaction.VehicleReg = reg;
                                    transaction.VehicleDriver = driver;
                                    transaction.AccountCode = accountCode;
                                    transaction.AccountId = AccountHelper.GetAccountIdFromAccountNo(accountCode, dc);
                                    transaction.CollectionAddressNo = collectionAddressNo;
                                    transaction.CollectionAddressName = collectionAddressName;
                                    transaction.CollectionAddress1 = collectionAddress1;
                                    transaction.CollectionAddress2 = collectionAddress2;
                                    transaction.CollectionAddress3 = collectionAddress3;
                                    transaction.CollectionAddress4 = collectionAddress4;
                                    transaction.CollectionPostcode = collectionPostCode;
                                    transaction.Notes = notes;
                                    transaction.CustomerOrderNo = customerOrderNo;
                                    // The same total column is stored on the transaction and on
                                    // its first line item; unreadable text gives 0.
                                    transaction.TotalPrice = SettingsHelper.CastAsDecimal(totalPrice, 0m);
                                    transaction.TippTicketNo = tippTicketNo;
                                    transaction.TipOutletCode = tipOutletCode;
                                    transaction.CashSale = SettingsHelper.CastAsBool(cashSale, false);
                                    transaction.HaulierName = haulierName;

                                }

                                //Line Item
                                TransactionItem lineItem = transaction.TransactionItems.Where(a => a.Deleted == false && a.ProductCode == prod && a.UnitOfSaleCode == unit).FirstOrDefault(); ;
                                // Only a new product and unit pair adds an item; a repeat of the
                                // same pair on the same ticket leaves the existing item unchanged.
                                if (lineItem == null)
                                {
                                    lineItem = new TransactionItem
                                    {
                                        Created = DateTime.Now,
                                        CreatedBy = "Importer_" + user,
                                        CreateInvoice = false,
                                        EventItemTypeId = 0
                                    };
                                    dc.TransactionItems.InsertOnSubmit(lineItem);
                                    // The activity switch runs only when the transaction is new,
                                    // so a later row for an existing ticket stores its activity
                                    // code as written, for example "3" instead of "B".
                                    lineItem.ProductCode = prod;
                                    lineItem.ProductDescription = desc;
                                    lineItem.UnitOfSaleCode = unit;
                                    lineItem.OutletCode = outlet;
                                    lineItem.AreaCode = area;
                                    lineItem.LocationCode = location;
                                    lineItem.WasteType = wasteStream;
                                    // Unreadable numbers become 0 rather than failing the row.
                                    lineItem.UnitPrice = SettingsHelper.CastAsDecimal(unitPrice, 0m);
                                    lineItem.Quantity = SettingsHelper.CastAsDecimal(quantity, 0m);
                                    lineItem.TotalPrice = SettingsHelper.CastAsDecimal(totalPrice, 0m);
                                    // The parsed value is multiplied by 1000, so "1.25" is stored
                                    // as 1250.
                                    if (!string.IsNullOrEmpty(netWeight))
                                        lineItem.Netweight = SettingsHelper.CastAsDecimal(netWeight, 0m) * 1000;
                                    lineItem.CreateInvoice = false;
                                    lineItem.ActivityCode = activity;
                                    // The parsed value is multiplied by 100, so "0.2" is stored as
                                    // 20.
                                    if (!string.IsNullOrEmpty(vatRate))
                                        lineItem.VatRate = SettingsHelper.CastAsDecimal(vatRate, 0m) * 100;

                                    // Adding the item to the transaction's collection ties it to
                                    // that transaction before submit.
                                    transaction.TransactionItems.Add(lineItem);
                                }

                                // Commits the new transaction and item, or whichever of them is
                                // new, before the next record is read, so the lookups on later
                                // rows can find them.
                                dc.SubmitChanges();
                                // Counted for every row that reaches this point, whether or not a
                                // new item was added.
                                rowsLoaded++;
                            }
                            else
                            {
                                // Rows without a date or ticket number are reported and not
                                // counted.
                                feedback += string.Format("<br/>line dosnt have valid date and ticketno, row: {0}", row);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The exception message is kept so the failing row can be traced.
                            feedback += "<br/>row failed: " + row.ToString() + " ex: " + ex.Message;
                        }
                        row++;
                    }
                }
                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", rowsLoaded, row - 1, feedback),
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", row, ex.Message),
                };
            }
        }


        /// <summary>
        /// Hands each record with a product code (column 1) to RMCProductImportHelper.ImportProduct
        /// as an ImportData object built from columns 0 to 34. Parsing is done by CsvHelper, so
        /// quoted fields may contain commas.
        /// </summary>
        public static ReturnInfo ImportRMCProducts(Stream data, string user, ZalroniaDataContext dc)
        {
            int row = 0;
            int rowsLoaded = 0;

            // Catches what escapes the per-row handling and returns Completed false.
            try
            {
                var feedback = "";


                StreamReader readFile = new StreamReader(data);
                // The current culture is passed to CsvHelper's configuration.
                var config = new CsvConfiguration(System.Globalization.CultureInfo.CurrentCulture)
                {
                    HasHeaderRecord = true
                };
                using (var csv = new CsvReader(readFile, config))
                {
                    while (csv.Read())
                    {
                        try
                        {
                            // A row without a product code is reported and skipped.
                            if (!String.IsNullOrEmpty(csv[1]))
                            {

                                var values = new FenbeNia.Modules.RMC.RMCProductImportHelper.ImportData();

                                // All other fields are passed on as raw text; conversion happens
                                // inside ImportProduct.
                                values.extProductId = csv[0];
                                values.productCode = csv[1];
                                values.description = csv[2];
                                values.conformDesc = csv[3];
                                values.outlet = csv[4];
                                values.category = csv[5];
                                values.concreteGrade = csv[6];
                                values.aggregateSize = csv[7];
                                values.aggregateType = csv[8];
                                values.cementType = csv[9];
                                values.mixType = csv[10];
                                values.clas = csv[11];
                                values.slump = csv[12];
                                values.minCemContent =  csv[13];
                                values.actualCemCont =  csv[14];
                                values.waterCemRatio =  csv[15];
                                values.pricedBatchBk =  csv[16];
                                values.fixedMix =  csv[17];
                                values.wra = csv[18];
                                values.airE = csv[19];
                                values.pump = csv[20];
                                values.newtonStrength =  csv[21];
                                values.specRequire =  csv[22];
                                values.fileId = csv[23];
                                values.categoryPick = csv[24];
                                values.chloride = csv[25];
                                values.dC = csv[26];
                                values.density = csv[27];
                                values.costPrice = csv[28];
                                values.sellPrice = csv[29];
                                values.deleted = csv[30];
                                // True only for the exact text "1"; any other value, "true"
                                // included, gives false. The same holds for setCodeAsId.
                                values.parentLink = (csv[31] == "1"? 1:0) != 0;
                                values.setCodeAsId = (csv[32] == "1" ? 1 : 0) != 0;
                                values.fullDescription = csv[33];
                                values.vatCode = csv[34];


                                // A row counts as loaded only when ImportProduct returns an id.
                                var pid = FenbeNia.Modules.RMC.RMCProductImportHelper.ImportProduct(values, user, dc);
                                if (pid.HasValue)
                                {
                                    rowsLoaded++;
                                }
                              



                            }
                            else
                            {
                                // Reported with the row number from the loop counter.
                                feedback += string.Format("<br/>line dosnt have produt code, row: {0}", row);
                            }
                        }
                        catch (Exception ex)
                        {
                            feedback += "<br/>row failed: " + row.ToString() + " ex: " + ex.Message;
                        }
                        row++;
                    }
                }
                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/>{2}", rowsLoaded, row - 1, feedback),
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", row, ex.Message),
                };
            }
        }


        /// <summary>
        /// Records stock adjustments: each valid row becomes one stock entry added to its outlet
        /// through StockControlHelper.AddStockItems. Columns up to 13 are always read, so a row
        /// needs at least 14 fields. importDateTime is used for rows without a readable date.
        /// </summary>
        public static ReturnInfo ImportStock(Stream data, DateTime importDateTime, string user, ZalroniaDataContext dc)
        {
            int row = 0;
            int rowsLoaded = 0;
            // Collects the ids returned by each AddStockItems call across all rows.
            List<long> createdStockIds = new List<long>();

            // Catches what escapes the per-row handling and returns Completed false.
            try
            {
                // Collects one line per row handled, valid or not, each ending in <br/>.
                StringBuilder feedback = new StringBuilder();
                var txt = "";
                var header = true;

                using (var sr = new StreamReader(data))
                {
                    while (sr.Peek() >= 0)
                    {
                        txt = sr.ReadLine();
                        try
                        {
                            if (txt != null)
                            {
                                if (header)
                                    header = false;
                                else
                                {
                                    // Split does not honour quotes, so notes must not contain
                                    // commas.
                                    var values = txt.Split(',');

                                    // Product, unit, outlet and stock value must all be filled; a
                                    // row missing any of them is skipped without feedback.
                                    if (!String.IsNullOrEmpty(values[0]) && !String.IsNullOrEmpty(values[1]) && !String.IsNullOrEmpty(values[2]) && !String.IsNullOrEmpty(values[4]))
                                    {
                                        var stockEntries = new List<StockControlHelper.StockEntry>();

                                        var productCode = values[0];
                                        var unitCode = values[1];
                                        var outletCode = values[2];
                                        var bayCode = values[3];
                                        var stockValue = values[4];
                                        var stockFinValue = values[5];
                                        var noteText = values[6];
                                        var ticketNo = values[7];
                                        var supplierCode = values[8];
                                        var outletCodeSource = values[9];
                                        var haulierCode = values[10];
                                        var bayCodeSource = values[11];
                                        var itemDate = values[12];
                                        var isAddition = values[13];

                                        // All three ids are needed before anything is written; the
                                        // source supplier, haulier, outlet and bays below are
                                        // optional.
                                        var outletId = OutletHelper.GetOutletIdFromCode(outletCode, dc);
                                        var productId = ProductHelper.GetProductIdFromCode(productCode, dc);
                                        var unitId = UnitOfSaleHelper.GetUnitOfSaleIdFromCode(unitCode, dc, true);

                                        // check at least outlet, product and unitId contians valid ids
                                        if (!outletId.HasValue || !productId.HasValue || !unitId.HasValue)
                                        {
                                            // The message names the codes exactly as given, so it
                                            // shows which of the three failed to resolve.
                                            feedback.AppendLine(string.Format("Invalid PROPERTY: Row {3} Product '{0}', Unit '{1}', Outlet '{2}'<br/>", productCode, unitCode, outletCode, row));
                                        }
                                        else
                                        {
                                            // then set all properties of a StockEntry object based on the raw data provided
                                            var stockEntry = new StockControlHelper.StockEntry();
                                            // A null from the date parser means the row's own date
                                            // is blank or unreadable, and the run's importDateTime
                                            // is used instead.
                                            var importedDateTime = StringHelper.GetDateFromString(itemDate);
                                            var isAdditon = StringHelper.GetBooleanFromString(isAddition);
                                            stockEntry.DateTime = importedDateTime.HasValue ? importedDateTime : importDateTime;
                                            stockEntry.ProductId = productId.Value;
                                            stockEntry.UnitId = unitId.Value;
                                            stockEntry.BayId = BayHelper.GetId(bayCode, dc);
                                            // Current-culture decimal parsing; a non-numeric value
                                            // throws and the row is reported as an error.
                                            stockEntry.Value = Convert.ToDecimal(stockValue);
                                            stockEntry.Notes = noteText;
                                            stockEntry.Addition = isAdditon;
                                            stockEntry.SourceTicketNo = ticketNo;
                                            stockEntry.SourceSupplierId = SupplierHelper.GetSupplierIdFromCode(supplierCode, dc);
                                            stockEntry.SourceOutletId = OutletHelper.GetOutletIdFromCode(outletCodeSource, dc);
                                            stockEntry.SourceHaulierId = SupplierHelper.GetHaulierIdFromCode(haulierCode, dc);
                                            stockEntry.SourceBayId = BayHelper.GetId(bayCodeSource, dc);

                                            // The financial value is optional and is set only when
                                            // given.
                                            if (!string.IsNullOrEmpty(stockFinValue))
                                                stockEntry.FinancialValue = Convert.ToDecimal(stockFinValue);

                                            // Each row gets its own one-item list, so
                                            // AddStockItems is called once per row.
                                            stockEntries.Add(stockEntry);

                                            // add the stock entries to the outlet's stock as an adjustment
                                            createdStockIds.AddRange(StockControlHelper.AddStockItems(outletId.Value, "", stockEntries, StockEnteredAt.ADJUSTMENT, null, null, user, dc));

                                            // The value quoted is the raw text from the file.
                                            feedback.AppendLine(string.Format("Stock Value Set: Row {4} Product '{0}', Unit '{1}', Outlet '{2}', Value '{3}'<br/>", productCode, unitCode, outletCode, stockValue, row));
                                            rowsLoaded++;
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures are listed with their exception message.
                            feedback.AppendLine(string.Format("Error Line {0}, Issue: {1}<br/>", row, ex.Message));
                        }
                        row++;
                    }
                }
                // The summary is followed by a blank line and then the per-row lines.
                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = string.Format("Complete: {0} rows loaded of {1}<br/><br/>{2}", rowsLoaded, row - 1, feedback.ToString()),
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", row, ex.Message),
                };
            }
        }

        /// <summary>
        /// Creates a consignment note for each row whose note number (column 0) is not yet known;
        /// only that column is read. Known numbers are listed, and failing rows are listed by row
        /// number only.
        /// </summary>
        public static ReturnInfo ImportConsignmentNotes(Stream data, string user, ZalroniaDataContext dc)
        {

            int row = 0;
            int rowsLoaded = 0;
            // Catches what escapes the per-row handling and returns Completed false.
            try
            {
                var txt = "";

                // Entries take the form "row-note number", collected for the final summary.
                List<string> existingData = new List<string>();
                List<string> errorData = new List<string>();

                var header = true;
                using (var sr = new StreamReader(data))
                {
                    while (sr.Peek() >= 0)
                    {
                        txt = sr.ReadLine();

                        try
                        {
                            if (txt != null)
                            {
                                if (header)
                                {
                                    header = false;
                                }
                                else
                                {
                                    // Split does not honour quotes, so the note number must not
                                    // contain a comma.
                                    var values = txt.Split(',');

                                    if (!String.IsNullOrEmpty(values[0]))
                                    {
                                        var noteNumber = values[0];
                                        // Checked before creating anything, so a repeated number
                                        // only adds to existingData.
                                        var existsFlag = HazConsignmentNoteHelper.DoesConsignmentNoteAlreadyExist(noteNumber, dc);
                                        if (!existsFlag)
                                        {
                                            // CreateScottishConsignmentNote builds the note from
                                            // its number and the user; it is then inserted and
                                            // committed on its own.
                                            var stransferNote = HazConsignmentNoteHelper.CreateScottishConsignmentNote(noteNumber, user, dc);
                                            dc.HazConsignmentNotes.InsertOnSubmit(stransferNote);
                                            try
                                            {
                                                dc.SubmitChanges();
                                            }
                                            catch
                                            {
                                                // The pending insert is withdrawn before rethrowing
                                                // so that later submits do not resend it.
                                                dc.HazConsignmentNotes.DeleteOnSubmit(stransferNote);
                                                throw;
                                            }
                                            rowsLoaded++;
                                        }
                                        else
                                        {
                                            // A number loaded earlier in the same file is seen as
                                            // existing here, since each insert is committed at
                                            // once.
                                            existingData.Add(row.ToString() + "-" + noteNumber);
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // The exception message is dropped; only the row number is listed.
                            errorData.Add(row.ToString());
                        }
                        row++;
                    }
                }

                // Aggregate throws on an empty list, which is why each list below is joined only
                // when it has entries.
                var finalFeedback = string.Format("Complete: {0} rows loaded of {1}. ", rowsLoaded, row - 1);
                finalFeedback += existingData.Count > 0 ? Environment.NewLine + string.Format("Existing rows/numbers: {0}. ", existingData.Aggregate((i, j) => i + ", " + j)) : "";
                finalFeedback += errorData.Count > 0 ? Environment.NewLine + string.Format("Error rows: {0}. ", errorData.Aggregate((i, j) => i + ", " + j)) : "";

                return new ReturnInfo()
                {
                    Completed = true,
                    Feedback = finalFeedback,
                };
            }
            catch (Exception ex)
            {
                return new ReturnInfo()
                {
                    Completed = false,
                    Feedback = string.Format("Error: failed row {0}, {1}", row, ex.Message),
                };
            }
        }
    }
}
