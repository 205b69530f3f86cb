/*
 * Carries EWC codes in one message; the constructor starts the list empty, and each EWCCodeData
 * holds an id, code, description and a Deleted flag.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// European Waste Catalogue codes.
    /// </summary>
    public class Zalronia_EWCCodeList
    {
        public Zalronia_EWCCodeList()
        {
            EWCCodes = new List<EWCCodeData>();
        }

        public List<EWCCodeData> EWCCodes { get; set; }
    }

    public class EWCCodeData
    {
        public int EWCCodeId { get; set; }
        public bool Deleted { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
