/*
 * Carries cancellation reasons in one message; the constructor starts the list empty, and each
 * CancellationTypeData holds an id, code, description and a Deleted flag.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Reasons a driver can give for cancelling a job.
    /// </summary>
    public class Zalronia_CancellationTypeList
    {
        public Zalronia_CancellationTypeList()
        {
            CancellationTypes = new List<CancellationTypeData>();
        }

        public List<CancellationTypeData> CancellationTypes { get; set; }
    }

    public class CancellationTypeData
    {
        public int CancellationTypeId { get; set; }
        public bool Deleted { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        /// <summary>
        /// Nullable: unset, true or false.
        /// </summary>
        public bool? PhotoRequired { get; set; }
    }
}
