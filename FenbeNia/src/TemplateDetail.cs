/*
 * Plain data holders with no behavior: a document template's layout and delivery settings, a set
 * of switches and counts for choosing which accounts a letter goes to, and the details of one
 * trade round sheet with its list of address stops.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia
{
    public class TemplateDetail
    {
        public long Id { get; set; }
        public string DocNo { get; set; }
        public string Name { get; set; }
        public string Header { get; set; }
        /// <summary>
        /// Heights and orientation are stored as text, and nothing here checks their format.
        /// </summary>
        public string HeaderHeight { get; set; }
        public string Content { get; set; }
        public string Footer { get; set; }
        public string FooterHeight { get; set; }
        public string Orientation { get; set; }
        public int Type { get; set; }
        public bool DataInHeadAndFoot { get; set; }
        public string EmailTo { get; set; }
        public bool GenericItemsTable { get; set; }
    }

    public class LetterOptions
    {

        public bool ActiveAcounts { get; set; }
        public bool Live { get; set; }

        public int SkipMonths { get; set; }

        public int MaterialMonths { get; set; }

        public bool SitesWithNoOrders { get; set; }

        public bool AccountsOnStop { get; set; }

        public bool OnlyRecieveEmailInvoices { get; set; }

        public bool AccountsOverCreditLimit { get; set; }

        public int AddressType { get; set; }

        public bool NonCashAccounts { get; set; }

        public bool CashAccounts { get; set; }
        /// <summary>
        /// Nullable, so "no company chosen" can be told apart from every real company id.
        /// </summary>
        public int? CompanyId { get; set; }
        public bool BrokerAccounts { get; set; }
    }

    public class TradeRoundsheetInfo
    {
        public int RoundLegId { get; set; }
        public DateTime Date { get; set; }
        public string RoundName { get; set; }
        public string Driver { get; set; }
        public string Vehicle { get; set; }
        public bool SignForm { get; set; }
        public string EmailTo { get; set; }
        /// <summary>
        /// Starts out null; nothing in this class creates the list, so a caller must assign it
        /// before reading it.
        /// </summary>
        public List<RoundHelper.RoundAddressItem> RoundAddressItems { get; set; }
    }
}
