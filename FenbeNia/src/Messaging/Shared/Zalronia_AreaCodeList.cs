/*
 * Carries area codes in one message; the constructor starts the list empty, and each AreaCodeData
 * holds an AreaCodeId, code, description and a Deleted flag.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Area codes for the handhelds.
    /// </summary>
    public class Zalronia_AreaCodeList
    {
        public Zalronia_AreaCodeList()
        {
            AreaCodes = new List<AreaCodeData>();
        }

        public List<AreaCodeData> AreaCodes { get; set; }
    }

    public class AreaCodeData
    {
        public int AreaCodeId { get; set; }
        public bool Deleted { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
    }
}
