// Stands for Xero's .NET SDK (Xero.Api; not served on NuGet): the accounting API's contacts,
// searched with a where clause, with their receivable balances. There is no Xero organisation
// to reach here, so the contacts endpoint finds no contact.
using System;
using System.Collections.Generic;
using Xero.Api.Core.Endpoints;

namespace Xero.Api.Core
{
    public class XeroCoreApi
    {
        public XeroCoreApi(string baseUri)
        {
            BaseUri = baseUri;
            Contacts = new ContactsEndpoint();
        }

        public string BaseUri { get; private set; }

        public ContactsEndpoint Contacts { get; private set; }
    }
}

namespace Xero.Api.Core.Endpoints
{
    public class ContactsEndpoint
    {
        private readonly List<string> _where = new List<string>();

        /// <summary>
        /// Adds a filter in Xero's where syntax, e.g. AccountNumber == "ACME01".
        /// </summary>
        public ContactsEndpoint Where(string where)
        {
            _where.Add(where);
            return this;
        }

        public IEnumerable<Xero.Api.Core.Model.Contact> Find()
        {
            return new List<Xero.Api.Core.Model.Contact>();
        }
    }
}

namespace Xero.Api.Core.Model
{
    public class Contact
    {
        public Guid Id { get; set; }
        public string AccountNumber { get; set; }
        public string Name { get; set; }
        public Balances Balances { get; set; }
    }

    public class Balances
    {
        public Balance AccountsReceivable { get; set; }
    }

    public class Balance
    {
        public decimal? Outstanding { get; set; }
        public decimal? Overdue { get; set; }
    }
}
