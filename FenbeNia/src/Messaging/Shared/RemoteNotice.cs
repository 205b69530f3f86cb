using System;
using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// A notice shown on the handhelds from StartDate until Expiry, to the devices whose user,
    /// vehicle, round, driver or template match the filters. Sent in Zalronia_RemoteNoticesList
    /// and acknowledged by its Guid.
    /// </summary>
    public class RemoteNotice
    {
        public RemoteNotice()
        {
            Filters = new List<Filter>();
        }

        public Guid Guid { get; set; }
        public long? NotificationId { get; set; }
        public string Author { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? Expiry { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string IconOrdinal { get; set; }
        public bool Deleted { get; set; }
        public List<Filter> Filters { get; set; }

        /// <summary>
        /// One condition on the devices a notice is for: the attribute, how it is compared, and
        /// the values, separated by "|" once resolved to ids.
        /// </summary>
        public class Filter
        {
            public string Attribute { get; set; }
            public string Function { get; set; }
            public string Values { get; set; }
        }
    }
}
