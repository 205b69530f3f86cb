/*
 * Turns one row of an RMC product import into stored data. ImportProduct gets or creates the
 * product by its code, then finds the product's RMC details through RMCProductId or queues a new
 * row. It overwrites every detail field from the row, turning lookup codes into ids and parsing
 * numbers through ToInt and ToDecimal, and submits. A second submit links the product to the
 * details only when the product does not already point at them. Both submits go through the
 * caller's data context, so any other changes pending in it are saved with them.
 */
using System;
using System.Globalization;
using System.Linq;
using Zalronia.DataBase;

namespace FenbeNia.Modules.RMC
{
    /// <summary>
    /// Imports ready mixed concrete products: a row of the product import makes or updates the
    /// product of its code and the product's concrete details.
    /// </summary>
    public class RMCProductImportHelper
    {
        /// <summary>
        /// One row of the RMC product import, as the file gives it.
        /// </summary>
        public class ImportData
        {
            /// <summary>
            /// Every field except parentLink and setCodeAsId is raw text. ImportProduct parses the
            /// numbers with the current culture and passes the flags to SettingsHelper.CastAsBool,
            /// so a malformed number throws and stops the row.
            /// </summary>
            public string extProductId { get; set; }
            public string productCode { get; set; }
            public string description { get; set; }
            public string conformDesc { get; set; }
            public string outlet { get; set; }
            public string category { get; set; }
            public string concreteGrade { get; set; }
            public string aggregateSize { get; set; }
            public string aggregateType { get; set; }
            public string cementType { get; set; }
            public string mixType { get; set; }
            public string clas { get; set; }
            public string slump { get; set; }
            public string minCemContent { get; set; }
            public string actualCemCont { get; set; }
            public string waterCemRatio { get; set; }
            public string pricedBatchBk { get; set; }
            public string fixedMix { get; set; }
            public string wra { get; set; }
            public string airE { get; set; }
            public string pump { get; set; }
            public string newtonStrength { get; set; }
            public string specRequire { get; set; }
            public string fileId { get; set; }
            public string categoryPick { get; set; }
            public string chloride { get; set; }
            public string dC { get; set; }
            public string density { get; set; }
            public string costPrice { get; set; }
            public string sellPrice { get; set; }
            public string deleted { get; set; }
            /// <summary>
            /// When true, the details' Product is set to this row's product; when false, the
            /// details' Product stays as it was.
            /// </summary>
            public bool parentLink { get; set; }
            /// <summary>
            /// Chooses PlantProductCode: true copies productCode, so "C30" is stored as "C30";
            /// false copies extProductId.
            /// </summary>
            public bool setCodeAsId { get; set; }
            public string fullDescription { get; set; }
            /// <summary>
            /// Passed only to the product lookup or creation and never stored on the RMC details.
            /// </summary>
            public string vatCode { get; set; }
        }

        /// <summary>
        /// Makes the product of the row's code (with its description and VAT code) where there is
        /// none, then makes or updates its RMC details: grade, aggregate, cement, mix type, class
        /// and slump by code (made where missing), the mix figures, flags and prices. The plant's
        /// code for the product is the row's product code with setCodeAsId, else its external
        /// id; with parentLink the details name the product as their parent. Returns the
        /// product's id, null for a row without a product code.
        /// </summary>
        public static int? ImportProduct(ImportData values, string user, ZalroniaDataContext dc)
        {
            Product product = ProductHelper.GetOrCreateProductFromCode(values.productCode, values.description, "", values.vatCode, user, dc);
            // A null product ends the import before any RMC details are read, changed or
            // submitted.
            if (product == null)
            {
                return null;
            }

            // An RMCProductId that points at no row is treated as no id: new details are made
            // here, and the product is relinked at the end.
            RMCProduct rmcProduct = product.RMCProductId.HasValue ? dc.RMCProducts.FirstOrDefault(r => r.Id == product.RMCProductId) : null;
            if (rmcProduct == null)
            {
                // Created and CreatedBy are set only here, so importing the same row again keeps
                // the stamps from the first import.
                rmcProduct = new RMCProduct()
                {
                    Created = DateTime.Now,
                    CreatedBy = user,
                };
                // The row is only queued here. Its Id is compared at the link check below, which
                // comes after the first SubmitChanges.
                dc.RMCProducts.InsertOnSubmit(rmcProduct);
            }

            // Text fields are overwritten as given, so an empty value in the row clears what was
            // stored.
            rmcProduct.FullDescription = values.fullDescription;
            rmcProduct.ConformDescription = values.conformDesc;
            rmcProduct.Category = values.category;
            // An empty code sets the id to null instead of keeping the old link.
            rmcProduct.ConrceteGradeId = String.IsNullOrEmpty(values.concreteGrade) ? null : RMCConcreteGradeHelper.GetOrCreateConcreteGradeIdFromCode(values.concreteGrade, user, dc);
            rmcProduct.AggregateSizeId = String.IsNullOrEmpty(values.aggregateSize) ? null : RMCAggregateSizeHelper.GetOrCreateAggregateSizeIdFromCode(values.aggregateSize, user, dc);
            rmcProduct.AggregateTypeId = String.IsNullOrEmpty(values.aggregateType) ? null : RMCAggregateTypeHelper.GetOrCreateAggregateTypeIdFromCode(values.aggregateType, user, dc);
            rmcProduct.CementTypeId = String.IsNullOrEmpty(values.cementType) ? null : RMCCementTypeHelper.GetOrCreateCementTypeIdFromCode(values.cementType, user, dc);
            rmcProduct.MixTypeId = String.IsNullOrEmpty(values.mixType) ? null : RMCMixTypeHelper.GetOrCreateMixTypeIdFromCode(values.mixType, user, dc);
            rmcProduct.ClassId = String.IsNullOrEmpty(values.clas) ? null : RMCClassHelper.GetOrCreateClassIdFromCode(values.clas, user, dc);
            // Slump is parsed as a number before lookup: "75" finds or makes slump 75, and a blank
            // cell leaves SlumpId null.
            int? slump = ToInt(values.slump);
            rmcProduct.SlumpId = slump.HasValue ? RMCSlumpHelper.GetOrCreateSlumpIdFromSlump(slump.Value, user, dc) : null;
            rmcProduct.MinimumCemContent = ToInt(values.minCemContent);
            rmcProduct.WaterCemRatio = ToDecimal(values.waterCemRatio);
            rmcProduct.BatchBookRef = values.pricedBatchBk;
            // Every flag is passed false as the CastAsBool default, and its stored value is
            // replaced on each import.
            rmcProduct.FixedMix = SettingsHelper.CastAsBool(values.fixedMix, false);
            rmcProduct.WRA = SettingsHelper.CastAsBool(values.wra, false);
            rmcProduct.AirE = SettingsHelper.CastAsBool(values.airE, false);
            rmcProduct.PumpMix = SettingsHelper.CastAsBool(values.pump, false);
            rmcProduct.NewtonStrength = ToDecimal(values.newtonStrength);
            rmcProduct.SpecialRequirements = values.specRequire;
            rmcProduct.FileId = values.fileId;
            rmcProduct.CategoryPick = SettingsHelper.CastAsBool(values.categoryPick, false);
            rmcProduct.Chloride = ToInt(values.chloride);
            rmcProduct.DC = ToInt(values.dC);
            rmcProduct.Density = ToInt(values.density);
            rmcProduct.CostPrice = ToDecimal(values.costPrice);
            rmcProduct.SellPrice = ToDecimal(values.sellPrice);
            rmcProduct.Deleted = SettingsHelper.CastAsBool(values.deleted, false);
            rmcProduct.PlantProductCode = values.setCodeAsId ? values.productCode : values.extProductId;
            if (values.parentLink)
            {
                rmcProduct.Product = product;
            }
            // Stamped on every import, even when no value changed.
            rmcProduct.LastModified = DateTime.Now;
            rmcProduct.LastModifiedBy = user;
            // This first submit saves the details and any lookups made above, so a new row has its
            // Id before the check below.
            dc.SubmitChanges();

            // True for new details, or when the product pointed at a missing row. Details that
            // already exist and are linked skip the second submit.
            if (product.RMCProductId != rmcProduct.Id)
            {
                product.RMCProduct = rmcProduct;
                product.LastModified = DateTime.Now;
                product.LastModifiedUser = user;
                dc.SubmitChanges();
            }

            return product.Id;
        }

        /// <summary>
        /// Goes through ToDecimal, so "12.0" is accepted. Convert.ToInt32 rounds halves to even, so
        /// "2.5" gives 2 and "3.5" gives 4. A value beyond int range throws OverflowException.
        /// </summary>
        private static int? ToInt(string value)
        {
            decimal? number = ToDecimal(value);
            return number.HasValue ? (int?)Convert.ToInt32(number.Value) : null;
        }

        /// <summary>
        /// Blank or whitespace text gives null. Parsing uses the current culture, so under a
        /// culture with a comma decimal separator "1,5" reads as 1.5. Text that is not a number
        /// throws FormatException.
        /// </summary>
        private static decimal? ToDecimal(string value)
        {
            return String.IsNullOrWhiteSpace(value) ? null : (decimal?)Convert.ToDecimal(value, CultureInfo.CurrentCulture);
        }
    }
}
