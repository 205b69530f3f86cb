/*
 * Holds raw image bytes with a ticket number and a lookup id, which is nullable, so it may be
 * absent.
 */
using System;
using FenbeNia.Finance.Posting.CustomExternal;
using FenbeNia.Finance.Posting;
using ZalroniaStoreDatabase;
using Zalronia.DataBase;
using System.Data.SqlClient;
using RenbeTix;

namespace FenbeNia.Finance.Posting.CustomExternal
{
    public class images
    {
        public byte[] image { get; set; }
        public long? lookupId { get; set; }
        public String ticketNo { get; set; }
    }
}
