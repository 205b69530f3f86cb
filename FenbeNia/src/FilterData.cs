/*
 * Holds option lists for filtering, one list of items per category such as outlets, products and
 * invoice types, where each item carries an id, code, description, display text and a checked
 * state.
 */
using System.Collections.Generic;

namespace FenbeNia
{
    public class FilterData
    {
        public List<FilterDataItem> Outlets { get; set; }
        public List<FilterDataItem> TipOutlets { get; set; }
        public List<FilterDataItem> Products { get; set; }
        public List<FilterDataItem> PaymentTypes { get; set; }
        public List<FilterDataItem> AddressTypes { get; set; }
        public List<FilterDataItem> InvoiceCategories { get; set; }
        public List<FilterDataItem> InvoiceTransactionTypes { get; set; }
    }

    /// <summary>
    /// One selectable entry type, shared by all seven lists in FilterData.
    /// </summary>
    public class FilterDataItem
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public bool Checked { get; set; }
        public string Text { get; set; }
    }
}
