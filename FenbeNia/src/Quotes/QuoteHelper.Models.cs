/*
 * Declares the data shapes that quote code passes around, all as classes nested in the partial
 * QuoteHelper class. They hold quote item rows, a quote with its items and error state, a created
 * order, product, waste type and permit lists, and records linking copied items to their copies.
 * Every member is an auto-property except TonnageDetails, which builds display text from four
 * nullable tonnage values. Nothing here talks to a database or service; the imported data
 * namespaces are not used in this file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Linq;
using System.Linq;
using System.Web;
using System.Xml.XPath;
using System.Xml.Xsl;
using System.Data.EntityClient;
using System.Data.Objects;
using System.Web.UI.WebControls;
using Zalronia.DataBase;
using System.Data.SqlClient;

namespace FenbeNia.Quotes
{
    public partial class QuoteHelper
    {
        #region Insert into QuoteItems

        /// <summary>
        /// One quote line as a flat row. It mixes stored values such as prices and dates with
        /// per-row flags like EnableEdit, EnableDelete and EnableDuplicate, which the row itself
        /// never sets.
        /// </summary>
        public class QuoteItemRowData
        {
            public int Id { get; set; }

            public int? QuoteId { get; set; }

            /// <summary>
            /// Nullable, so a row with no parent carries null here. ChildItem and
            /// ParentProductDescription are separate properties and are not kept in step with this
            /// one.
            /// </summary>
            public int? ParentQuoteItemId { get; set; }

            public string Product { get; set; }

            public string ProductDescription { get; set; }

            public int? ProductOrder { get; set; }

            public string UnitOfSaleCode { get; set; }

            public string OutletCode { get; set; }

            public string CustomerReference { get; set; }            

            public int? WasteTypeId { get; set; }

            public string WasteCode { get; set; }

            public decimal Quantity { get; set; }

            public DateTime? StartDate { get; set; }

            public string Supplier { get; set; }

            public decimal ProductPrice { get; set; }

            public decimal? CHPPU { get; set; }

            public decimal HaulageBuy { get; set; }

            public decimal HaulageSell { get; set; }

            public decimal PricePerUnit { get; set; }

            public decimal Nett { get; set; }

            public decimal TaxAmount { get; set; }

            public decimal VATAmount { get; set; }

            public decimal Total { get; set; }

            public bool Converted { get; set; }

            public bool Live { get; set; }

            public bool ChildItem { get; set; }

            public string ParentProductDescription { get; set; }

            public bool EnableEdit { get; set; }

            public bool EnableDelete { get; set; }
            public bool EnableDuplicate { get; set; }

            public bool Tonnage { get; set; }

            public string TonnageDetails 
            {
                get
                {
                    // "{0:C}" formats with the current thread culture's currency, so the symbol
                    // and separators depend on that culture. For example, a value of 12.5 over 2
                    // under en-GB gives "£12.50 over 2". A null Over value is written as empty
                    // text after "over ".
                    string gateTonnage = TonnageChargeValue == null ? "" : string.Format("{0} over {1}", string.Format("{0:C}", TonnageChargeValue), TonnageChargeOver);
                    string buyTonnage = TonnageBuyChargeValue == null ? "" : string.Format("{0} over {1}", string.Format("{0:C}", TonnageBuyChargeValue), TonnageBuyChargeOver);

                    // Appends the buy line only when its value is set, after a newline. If only
                    // the buy value is set, the result is an empty gate part followed by "\n" and
                    // the buy line.
                    return TonnageBuyChargeValue == null ? gateTonnage : gateTonnage + "\n" + buyTonnage;
                }
            }

            public decimal? TonnageChargeValue { get; set; }
            public decimal? TonnageChargeOver { get; set; }
            public decimal? TonnageBuyChargeValue { get; set; }
            public decimal? TonnageBuyChargeOver { get; set; }
            
            public int? OrderingNumber { get; set; }

            public bool IsHazQuote { get; set; }
            public int HazOrderItemId { get; set; }
            public string DisplayHazEdit { get; set; }
        }

        #endregion

        #region Create new quote via API

        /// <summary>
        /// Id is a long here, while QuoteObject and QuoteItemRowData use int ids.
        /// </summary>
        public class QuoteOrder
        {
            public long Id { get; set; }
            public string OrderNo { get; set; }
            public DateTime? Created { get; set; }
            public string CreatedBy { get; set; }
            public string ViewOrderUrl { get; set; }
        }

        /// <summary>
        /// Items sit in a list that starts out null until something assigns it.
        /// </summary>
        public class QuoteObject
        {
            public int Id { get; set; }
            public string QuoteNo { get; set; }
            public DateTime? QuoteRequested { get; set; }
            public DateTime? QuoteExpires { get; set; }
            public string Name { get; set; }
            public string Email { get; set; }
            public string Mobile { get; set; }
            public DateTime? DeliveryDate { get; set; }
            public string DeliveryAddressName { get; set; }
            public string DeliveryAddressLine1 { get; set; }
            public string DeliveryAddressLine2 { get; set; }
            public string DeliveryAddressLine3 { get; set; }
            public string DeliveryAddressTown { get; set; }
            public string DeliveryAddressPostcode { get; set; }
            public List<QuoteItemObject> items { get; set; }

            /// <summary>
            /// These fields let one object carry either quote data or a description of a failure.
            /// Nothing in the class keeps IsError in step with ErrorMessage or ErrorStack, so
            /// callers should test the flag itself.
            /// </summary>
            public bool IsError { get; set; }
            public string ErrorMessage { get; set; }
            public string ErrorStack { get; set; }
        }

        /// <summary>
        /// Property names are lower camel case, unlike the other classes here. Any name-based
        /// mapping, such as serialization, sees them exactly as written.
        /// </summary>
        public class QuoteItemObject
        {
            public int quoteItemId { get; set; }
            public string description { get; set; }
            public string wasteType { get; set; }
            public decimal quantity { get; set; }
            public string unit { get; set; }
            public decimal productPrice { get; set; }
            public string vatCode { get; set; }
            public decimal vatAmount { get; set; }
            public decimal taxAmount { get; set; }
            public decimal total { get; set; }
            public string permitID { get; set; }
            public string permit { get; set; }
        }

        public class QuotePermitObject
        {
            public long Id { get; set; }
            public string AuthorizedBy { get; set; }
            public int Days { get; set; }
            public decimal Charge1 { get; set; }
            public decimal Charge2 { get; set; }
        }

        #endregion

        public class QuoteProductObject
        {
            public int Id { get; set; }
            public string Code { get; set; }
            public string Description { get; set; }
        }

        /// <summary>
        /// Groups three lists. WasteTypes reuses QuoteProductObject, so waste types carry the same
        /// Id, Code and Description shape as products.
        /// </summary>
        public class QuoteProductInfo
        {
            public List<QuoteProductObject> Products { get; set; }
            public List<QuoteProductObject> WasteTypes { get; set; }
            public List<QuotePermitObject> Permits { get; set; }
        }

        #region Assign ParentItemId to new items using Id from the pre-copied items

        /// <summary>
        /// Each record pairs the id of a newly created item with the id of the item it was copied
        /// from. ParentItemId stays nullable so that items without a parent can be represented.
        /// </summary>
        public class CopyItemParentLink
        {
            public int NewItemId { get; set; }
            public int CopiedItemId { get; set; }
            public int? ParentItemId { get; set; }
        }

        #endregion
    }
}
