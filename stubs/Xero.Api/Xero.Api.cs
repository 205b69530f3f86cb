// Stands for Xero's .NET SDK (Xero.Api; not served on NuGet): the accounting API's contacts,
// searched with a where clause, with their receivable balances, read over HttpClient from the
// API address the caller gives (GET Contacts?where=...). Xero's answer, or its refusal, is what
// the caller gets; no credentials are sent, as the callers give none.
using System;
using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using Xero.Api.Core.Endpoints;

namespace Xero.Api.Core
{
    public class XeroCoreApi
    {
        public XeroCoreApi(string baseUri)
        {
            BaseUri = baseUri;
            Contacts = new ContactsEndpoint(baseUri);
        }

        public string BaseUri { get; private set; }

        public ContactsEndpoint Contacts { get; private set; }
    }
}

namespace Xero.Api.Core.Endpoints
{
    public class ContactsEndpoint
    {
        private static readonly HttpClient Http = new HttpClient();
        private readonly string _baseUri;
        private readonly List<string> _where = new List<string>();

        public ContactsEndpoint(string baseUri)
        {
            _baseUri = baseUri;
        }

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
            var request = new HttpRequestMessage(HttpMethod.Get, _baseUri + "Contacts?where=" + Uri.EscapeDataString(string.Join(" AND ", _where)));
            request.Headers.Add("Accept", "application/json");
            HttpResponseMessage response = Http.SendAsync(request).Result;
            response.EnsureSuccessStatusCode();
            return JsonConvert.DeserializeObject<ContactsResponse>(response.Content.ReadAsStringAsync().Result).Contacts ?? new List<Xero.Api.Core.Model.Contact>();
        }

        private class ContactsResponse
        {
            public List<Xero.Api.Core.Model.Contact> Contacts { get; set; }
        }
    }
}

namespace Xero.Api.Core.Model
{
    public class Contact
    {
        [JsonProperty("ContactID")]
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
