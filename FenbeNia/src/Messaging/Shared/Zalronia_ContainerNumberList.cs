/*
 * Carries numbered containers in one message; the constructor starts the list empty, and each
 * ContainerNumberData ties a container number and asset code to a status.
 */
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Numbered containers and their status.
    /// </summary>
    public class Zalronia_ContainerNumberList
    {
        public Zalronia_ContainerNumberList()
        {
            ContainerNumbers = new List<ContainerNumberData>();
        }

        public List<ContainerNumberData> ContainerNumbers { get; set; }
    }

    public class ContainerNumberData
    {
        /// <summary>
        /// Held as a nullable long, wider than the nullable int ContainerProductId.
        /// </summary>
        public long? ContainerNumberId { get; set; }
        public bool Deleted { get; set; }
        public int? ContainerProductId { get; set; }
        public string ContainerNumber { get; set; }
        public string AssetCode { get; set; }
        public string Status { get; set; }
    }
}
