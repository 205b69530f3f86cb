/*
 * Defines the view models for the RMC order input form and related editors: order header and
 * contact details, batch books with their polynomial item lists, and job updates with their item
 * rows. Parent models create their nested objects and lists in their constructors. This lets views
 * and the model binder reach nested members such as AccountAddress.Address1 or
 * PolynomialItems.Items on a fresh instance. Required attributes on the order number and book
 * reference drive MVC validation. Display formats on PolynomialItem control how its quantity and
 * value are shown and edited.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace FenbeNia.Models.Modules.RMC
{
    public class OrderInputVM : BaseVM
    {
        /// <summary>
        /// Creates both address blocks, the image holder and the item list, so nested fields can be
        /// bound and rendered without null checks.
        /// </summary>
        public OrderInputVM()
        {
            AccountAddress = new AddressVM();
            AddressAddress = new AddressVM();
            Images = new ImagesVM();
            OrderItems = new List<OrderInputItemsVM>();
        }

        public long? OrderId { get; set; }
        /// <summary>
        /// Validation fails for a missing or empty order number.
        /// </summary>
        [Required]
        public string OrderNo { get; set; }
        public string DateOrder { get; set; }
        public string CreatedDateTime { get; set; }
        public string CreatedBy { get; set; }
        public string Status { get; set; }
        public string LoadSize { get; set; }

        #region Price

        public bool ShowPriceFields { get; set; }

        public string Quote { get; set; }
        public int? QuoteId { get; set; }

        #endregion

        public string TicketImgCount { get; set; }

        #region Contact Info

        /// <summary>
        /// ShowOrderbyInfo and ShowContactInfo are public fields rather than properties. The
        /// default MVC model binder does not fill them, so they keep "none" unless code assigns
        /// another value.
        /// </summary>
        public string ShowOrderbyInfo = "none";
        public bool OrderedByReceiveEmails { get; set; }
        public bool OrderedByReceiveSMS { get; set; }
        public string OrderedBy { get; set; }
        public string OrderedBySurname { get; set; }
        public string OrderedByTel { get; set; }
        public string OrderedByEmail { get; set; }
        public bool EmailSend { get; set; }
        public bool SMSSend { get; set; }

        public string ShowContactInfo = "none";
        public string AddressContact { get; set; }
        public string AddressContactSurname { get; set; }
        public string AddressTel { get; set; }
        public string Email { get; set; }

        #endregion

        #region Account Invoice Info
        public int? AccountId { get; set; }
        public string AccountCode { get; set; }
        public string AccountName { get; set; }
        /// <summary>
        /// AccountAddress is the invoice account's address and AddressAddress the delivery address,
        /// and both are AddressVM instances created by the constructor.
        /// </summary>
        public AddressVM AccountAddress { get; set; }

        #endregion

        #region Delivery Address Info
        public int? AddressId { get; set; }
        public string AddressCode { get; set; }
        public string AddressName { get; set; }
        public AddressVM AddressAddress { get; set; }
        public string AddressType { get; set; }

        public string HaulageCode { get; set; }
        public string Area { get; set; }
        public string Zone { get; set; }
        #endregion

        #region Extra Options Left
        public string Source { get; set; }
        public string SalesRep { get; set; }
        public string Reference1 { get; set; }

        public string Date { get; set; }
        public string Time { get; set; }

        public string Expires { get; set; }
        public string CustomerOrderNo { get; set; }
        public string CustOrderExpiresDate { get; set; }
        public string CustOrderExpiresNo { get; set; }

        public bool CashSale { get; set; }
        public bool TTBC { get; set; }
        public bool MoneyOutstanding { get; set; }
        public bool Flagged { get; set; }
        public bool SplitJobsInGrouping { get; set; }
        public bool Pinned { get; set; }

        public string AccessTimeFrom { get; set; }
        public string AccessTimeTo { get; set; }

        public string ExtRef1 { get; set; }
        #endregion

        #region Extra Options Right
        public string Reference2 { get; set; }
        public string Reference3 { get; set; }
        public string Notes { get; set; }
        public string PrivateNotes { get; set; }
        #endregion

        #region Extra Options Under
        public string Analysis1 { get; set; }
        public string Analysis2 { get; set; }
        public string Analysis3 { get; set; }
        #endregion

        //Items
        public List<OrderInputItemsVM> OrderItems { get; set; }

        //Images
        public ImagesVM Images { get; set; }

        //Other stuff
        public string ContactId { get; set; }
        public string OrderedById { get; set; }

        public bool StopOrderWhenAccountInactive { get; set; }
    }

    /// <summary>
    /// Plain address lines with no constructor, so every member is null until set.
    /// </summary>
    public class AddressVM
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Address4 { get; set; }
        public string Postcode { get; set; }
    }

    public class BatchBookVM : BaseVM
    {
        /// <summary>
        /// The polynomial holder's own constructor creates its empty Items list, so
        /// PolynomialItems.Items is ready to fill on a new BatchBookVM.
        /// </summary>
        public BatchBookVM()
        {
            PolynomialItems = new PolynomialVM();
        }

        public long? BatchBookId { get; set; }
        /// <summary>
        /// Validation fails when the book reference is missing or empty.
        /// </summary>
        [Required]
        public string BookRef { get; set; }

        public string FamilyCode { get; set; }
        public string Description { get; set; }
        public string Outlet { get; set; }
        public string OutletDescription { get; set; }

        public string MixType { get; set; }
        public string MixTypeDescription { get; set; }
        public string AggregateType { get; set; }
        public string AggregateTypeDescription { get; set; }
        public string AggregateSize { get; set; }
        public string AggregateSizeDescription { get; set; }
        public string CementType { get; set; }
        public string CementTypeDescription { get; set; }
        public int? MinimumCementContent { get; set; }
        public string Slump { get; set; }
        /// <summary>
        /// The strength is held as text here, unlike the decimal NewtonStrength on
        /// OrderInputProductVM, so copying between the two needs a conversion.
        /// </summary>
        public string NewtenStrength { get; set; }

        public string SystemID { get; set; }

        [UIHint("Currency")]
        public decimal? LatestCost { get; set; }

        [UIHint("Currency")]
        public decimal? CementCost { get; set; }

        [UIHint("Currency")]
        public decimal? ProductionCost { get; set; }

        /// <summary>
        /// PolyNomialId is a string while PolynomialVM.PolynomialId is an int, so matching the two
        /// needs a conversion.
        /// </summary>
        public string PolyNomialId { get; set; }
        public PolynomialVM PolynomialItems { get; set; }
    }

    /// <summary>
    /// One row in a polynomial item list. Id is a non-nullable long, so an unbound row has Id 0,
    /// while the product, unit and type ids are nullable.
    /// </summary>
    public class PolynomialItem
    {
        public long Id { get; set; }
        public int? ProductId { get; set; }
        public string Product { get; set; }
        public string ProductDescription { get; set; }
        public string PlantProductCode { get; set; }
        public int? UnitId { get; set; }
        public string Unit { get; set; }
        public string Type { get; set; }
        public int? TypeId { get; set; }
        public string Adjustment { get; set; }

        /// <summary>
        /// Shows at most two decimals and drops trailing zeros, so 2.5 displays as 2.5, 2.456 as
        /// 2.46 and 3 as 3. Edit fields use the same format.
        /// </summary>
        [DisplayFormat(DataFormatString = "{0:0.##}", ApplyFormatInEditMode = true)]
        public decimal? Qty { get; set; }

        /// <summary>
        /// Prefixes a literal pound sign to a two-decimal number with culture grouping, so 1234.5
        /// displays as £1,234.50 under en-GB, in edit mode too.
        /// </summary>
        [DisplayFormat(DataFormatString = "£{0:N2}", ApplyFormatInEditMode = true)]
        public decimal? Value { get; set; }

        public bool IsProductionCost { get; set; }
        public bool WaterAdjustmentAdded { get; set; }
    }

    public class PolynomialVM
    {
        public PolynomialVM()
        {
            Items = new List<PolynomialItem>();
        }
        public int PolynomialId { get; set; }
        public string Outlet { get; set; }
        public List<PolynomialItem> Items { get; set; }
    }

    /// <summary>
    /// Child row of UpdateJobItemVM, where Qty and QtyRecorded are separate nullable values.
    /// </summary>
    public class UpdateJobItemItemVM : BaseVM
    {
        public UpdateJobItemItemVM()
        {
        }
        public long Id { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public string UnitCode { get; set; }
        public string UnitDescription { get; set; }
        public string Type { get; set; }
        public decimal? Qty { get; set; }
        public decimal? QtyRecorded { get; set; }
    }

    public class UpdateJobItemVM : BaseVM
    {
        public UpdateJobItemVM()
        {
            // Items starts empty so child rows can be appended directly.
            Items = new List<UpdateJobItemItemVM>();
        }
        public long Id { get; set; }
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
        public string UnitCode { get; set; }
        public string UnitDescription { get; set; }
        public decimal? Qty { get; set; }
        public decimal? QtyWeighed { get; set; }

        [UIHint("Currency")]
        public decimal? UnitPrice { get; set; }

        public string CustomerOrderNo { get; set; }

        public List<UpdateJobItemItemVM> Items { get; set; }
    }

    public class UpdateJobVM : BaseVM
    {
        /// <summary>
        /// Builds the Insert row and the item list, so a form can bind Insert fields and existing
        /// rows on a new instance.
        /// </summary>
        public UpdateJobVM()
        {
            Items = new List<UpdateJobItemVM>();
            Insert = new NewItem();
        }
        public long? OrderId { get; set; }
        public long? JobId { get; set; }

        public string OrderNo { get; set; }

        public string Date { get; set; }
        public string TicketNo { get; set; }

        #region Account Invoice Info
        public int? AccountId { get; set; }
        public string AccountCode { get; set; }
        public string AccountName { get; set; }
        #endregion

        #region Account Delivery Address Info
        public int? AddressId { get; set; }
        public string AddressNo { get; set; }
        public string AddressName { get; set; }
        public string AddressLine1 { get; set; }
        public string AddressPostcode { get; set; }
        public string Address { get; set; }
        #endregion

        #region More Info
        public string CustomerOrderNo { get; set; }
        #endregion

        #region Concrete Info
        public string Slump { get; set; }
        public string BatchBookRef { get; set; }
        public string Outlet { get; set; }
        
        public string PrivateNotes { get; set; }
        public string ShortNotes { get; set; }
        public string Notes { get; set; }
        #endregion

        #region Total
        /// <summary>
        /// These totals are strings despite the Currency hint, so the template receives text and
        /// any sums must parse them first.
        /// </summary>
        [UIHint("Currency")]
        public string NettValue { get; set; }

        [UIHint("Currency")]
        public string VattValue { get; set; }
        
        [UIHint("Currency")]
        public string GrossValue { get; set; }
        #endregion

        public string ConfirmationMessage { get; set; }

        /// <summary>
        /// Insert holds the fields for one new line, kept apart from the existing rows in Items.
        /// </summary>
        public NewItem Insert { get; set; }
        public List<UpdateJobItemVM> Items { get; set; }

        public bool ShowViewMode { get; set; }

        /// <summary>
        /// Fields for a line to be added. It has no Id and does not derive from BaseVM, and Total
        /// is a nullable decimal without the currency hint.
        /// </summary>
        public class NewItem
        {
            public string ProductCode { get; set; }
            public string ProductDescription { get; set; }
            public string UnitCode { get; set; }

            [UIHint("Currency")]
            public decimal? UnitPrice { get; set; }
            public decimal? Total { get; set; }
            
            public decimal? Qty { get; set; }
            public decimal? QtyWeighed { get; set; }

            public string CustomerOrderNo { get; set; }

        }
    }
}
