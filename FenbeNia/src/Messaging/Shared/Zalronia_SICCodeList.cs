/*
 * Carries SIC codes in one message; the constructor starts the list empty, and each SICCodeData
 * holds an id, code, description and a Deleted flag.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Standard industrial classification codes.
    /// </summary>
    public class Zalronia_SICCodeList
    {
        public Zalronia_SICCodeList()
        {
            SICCodes = new List<SICCodeData>();
        }

        public List<SICCodeData> SICCodes { get; set; }
    }

    public class SICCodeData
    {
        public int SICCodeId { get; set; }
        public bool Deleted { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
