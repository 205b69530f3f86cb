/*
 * View model for adding extra charges to a quote, derived from BaseVM. The parameterless
 * constructor is for model binding and leaves every list null. The constructor that takes a quote
 * id and data context loads the parent-item list, the existing extra-charge items and the periodic
 * charges through HazQuoteHelper. The context is used only during that construction and is not
 * stored. The fields then bind the inputs for one new charge, and ExtraChargeQuoteItems holds the
 * existing charges as nested ExtraQuoteItem rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using FenbeNia.Modules.Haz;
using DataBase = Zalronia.DataBase;

namespace FenbeNia.Models.Modules.Haz
{
    public class QuoteExtraChargesVM : BaseVM
    {
        public QuoteExtraChargesVM()
        {

        }
        /// <summary>
        /// The parent items and extra-charge items are read from the data context for this quote.
        /// The periodic charges come from a call that takes no arguments.
        /// </summary>
        public QuoteExtraChargesVM(int QuoteId, DataBase.ZalroniaDataContext dc)
        {
            this.QuoteId = QuoteId;
            this.ParentItemList = HazQuoteHelper.GetQuoteItemsForParentItemsList(QuoteId, dc);
            this.ExtraChargeQuoteItems = HazQuoteHelper.GetExtraChargeQuoteItems(QuoteId, dc);
            this.PeriodicCharges = HazQuoteHelper.GetPeriodicCharges();
            // The periodic-charge selection starts at -1 instead of the int default of 0.
            this.SelectedPeriodicCharge = -1;
        }

        #region Fields
        public string ProductCode { get; set; }
        public string UnitCode { get; set; }
        public string OutletCode { get; set; }
        public string PPU { get; set; }
        public string Lookup { get; set; }
        public string Ref { get; set; }
        public decimal? Qty { get; set; }
        public string Date { get; set; }
        public bool ExtraRequired { get; set; }
        public int? SubItemId { get; set; }
        public IEnumerable<SelectListItem> PeriodicCharges { get; set; }
        public int SelectedPeriodicCharge { get; set; }
        /// <summary>
        /// A new SelectList is built on every read, with Id as the option value and Text as the
        /// label, so 0 gives "B" and 1 gives "S". The posted value binds to SelectedBuySell as an
        /// int. It is separate from the char BuyOrSell field, so the two are not kept in step here.
        /// </summary>
        public IEnumerable<SelectListItem> BuySell
        {
            get
            {
                var localBuySell = new List<HazQuoteHelper.ItemForSelectList>
                {
                    new HazQuoteHelper.ItemForSelectList {Id = 0, Text = "B"},
                    new HazQuoteHelper.ItemForSelectList {Id = 1, Text = "S"}
                };
                return new SelectList(localBuySell, "Id", "Text");
            }
        }
        public int SelectedBuySell { get; set; }
        public IEnumerable<SelectListItem> ParentItemList { get; set; }
        public int SelectedParentItem { get; set; }
        public int QuoteId { get; set; }
        public string CustOrderNo { get; set; }
        public char BuyOrSell { get; set; }
        public string Frequency { get; set; }
        /// <summary>
        /// This list is null on an instance made with the parameterless constructor.
        /// </summary>
        public List<ExtraQuoteItem> ExtraChargeQuoteItems { get; set; }
        public decimal Total { get; set; }
        /// <summary>
        /// This is a saved extra-charge row. Its Date is a nullable DateTime and its SubItemId is a
        /// non-nullable int, while the outer input fields with the same names are a string and an
        /// int?, so values must be converted when copied between them.
        /// </summary>
        public class ExtraQuoteItem
        {
            public string ProductCode { get; set; }
            public string UnitCode { get; set; }
            public string OutletCode { get; set; }
            public string PPU { get; set; }
            public string Lookup { get; set; }
            public string Ref { get; set; }
            public decimal? Qty { get; set; }
            public DateTime? Date { get; set; }
            public string ParentItem { get; set; }
            public string CustOrderNo { get; set; }
            public char BuyOrSell { get; set; }
            public string Frequency { get; set; }
            public int SubItemId { get; set; }
        }
        #endregion

    }
}
