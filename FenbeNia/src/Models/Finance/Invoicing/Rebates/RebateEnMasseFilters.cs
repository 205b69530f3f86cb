/*
 * Turns the text filter fields posted from a rebate page into resolved ids and dates.
 * RebateEnMasseFiltersVM carries the raw codes and date strings plus a Both/Yes/No option list.
 * Validate looks each code up through the data context, builds a RebateEnMasseFilters with the
 * resolved values, and collects error messages. ValidatedFilters is filled even when some inputs
 * fail, so callers read IsValid and ValidationMessage after calling Validate before using it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Mvc;
using Zalronia.Core;
using Zalronia.DataBase;

namespace FenbeNia.Models.Finance.Invoicing.Rebates
{
    /// <summary>
    /// This is not a filter VM because it doesn't get passed into a new session or anything, it's just nice
    /// to have a view model to view form the client so we can pass all the data back to the controller and
    /// let it turn it into a viewmodel then pass that to the view for rendering. Same functionality
    /// </summary>
    public class RebateEnMasseFilters
    {
        /// <summary>
        /// Both id lists start empty; Validate adds at most one id to each.
        /// </summary>
        public RebateEnMasseFilters()
        {
            AccountIds = new List<int>();
            ProductIds = new List<int>();
        }

        public int? CompanyId {  get; set; }
        public DateTime? FromDate { get; set; }
        public DateTime? ToDate { get; set; }
        public List<int> AccountIds { get; set; }
        public List<int> ProductIds { get; set; }
        /// <summary>
        /// Nullable so that the Both choice, posted as an empty value, can be held as no filter
        /// beside true and false.
        /// </summary>
        public bool? CreateRebateEnMasse { get; set; }
        public bool IncludeRebated { get; set; }
        public bool HasPercentage { get; set; }
        public string TicketNo { get; set; }
    }

    public class RebateEnMasseFiltersVM
    {
        public RebateEnMasseFiltersVM()
        {
            // The empty value stands for Both, the other two for yes and no.
            IsCreateRebateEnMasseOptions = new List<SelectListItem>()
            {
                new SelectListItem() { Value = "",  Text = "Both" },
                new SelectListItem() { Value = "true",  Text = "Yes" },
                new SelectListItem() { Value = "false",  Text = "No" }
            };
        }

        // passed in from client
        public string CompanyCode {  get; set; }
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string AccountCode { get; set; }
        public string ProductCode { get; set; }
        
        /* bool not required, just nice to keep them in the same type */
        public bool IncludeRebated { get; set; }
        public string IsCreateRebateEnMasse { get; set; }
        public string TicketNo { get; set; }
        public List<SelectListItem> IsCreateRebateEnMasseOptions { get; set; }
        public bool IsValid { get; set; }
        public string ValidationMessage { get; set; }

        public RebateEnMasseFilters ValidatedFilters { get; set; }
        /// <summary>
        /// Every check runs even after an earlier one fails, so all messages are gathered in a
        /// single call.
        /// </summary>
        public void Validate(bool multiCompanyEnabled, ZalroniaDataContext dc)
        {
            // validate filters
            ValidatedFilters = new RebateEnMasseFilters()
            {
                IncludeRebated = this.IncludeRebated,
                CreateRebateEnMasse = IsCreateRebateEnMasse.ToNullBoolean(),
                TicketNo = this.TicketNo
            };

            List<string> Errors = new List<string>();

            // company
            if (multiCompanyEnabled)
            {
                // The company is looked up only when multiple companies are enabled; otherwise
                // CompanyId stays null. A blank code that resolves to null means no company
                // filter, while a non-blank code that resolves to nothing is an error.
                ValidatedFilters.CompanyId = CompanyHelper.GetCompanyIdFromCode(this.CompanyCode, dc);
                if (!string.IsNullOrWhiteSpace(this.CompanyCode) && ValidatedFilters.CompanyId == null)
                {
                    Errors.Add("Invalid company selected");
                }  
            }          

            // dates
            ValidatedFilters.FromDate = FromDate.ToNullDateTime();
            // Both dates are required. Blank text and text for which ToNullDateTime returns null
            // add the same message.
            if (string.IsNullOrWhiteSpace(FromDate) || (!string.IsNullOrWhiteSpace(FromDate) && ValidatedFilters.FromDate == null))
            {
                Errors.Add("Please enter a valid from date");
            }
            ValidatedFilters.ToDate = ToDate.ToNullDateTime();
            if (string.IsNullOrWhiteSpace(ToDate) || (!string.IsNullOrWhiteSpace(ToDate) && ValidatedFilters.ToDate == null))
            {
                Errors.Add("Please enter a valid to date");
            }

            // account
            int? AccountId = AccountHelper.GetAccountIdFromAccountNo(this.AccountCode, dc, false);
            // A blank account code means no account filter. A non-blank code that finds no account
            // is an error, and a found id is added to AccountIds.
            if (!string.IsNullOrWhiteSpace(this.AccountCode) && AccountId == null)
            {
                Errors.Add("Invalid account selected");
            }
            else if (AccountId != null)
            {
                ValidatedFilters.AccountIds.Add(AccountId.Value);
            }

            // product
            int? ProductId = ProductHelper.cq_GetProductId_ByCode(this.ProductCode, dc);
            // Products follow the same pattern as accounts: blank means no filter, an unknown code
            // is an error, and a found id goes into ProductIds.
            if (!string.IsNullOrWhiteSpace(this.ProductCode) && ProductId == null)
            {
                Errors.Add("Invalid product selected");
            }
            else if (ProductId != null)
            {
                ValidatedFilters.ProductIds.Add(ProductId.Value);
            }

            
            // Valid only when no message was collected. Messages are joined with an HTML line
            // break, so a bad from date plus an unknown account gives "Please enter a valid from
            // date<br />Invalid account selected", and a valid input gives an empty string.
            IsValid = Errors.Any() == false;
            ValidationMessage = string.Join("<br />", Errors);
        }
    }
}
