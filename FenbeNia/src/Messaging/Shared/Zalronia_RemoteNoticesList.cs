/*
 * Message wrapping a list of remote notices, and the constructor starts it empty so items can be
 * added at once.
 */
using System.Collections.Generic;
using System.Data.Linq;

namespace FenbeNia.Messaging.Shared
{
    public class Zalronia_RemoteNoticesList
    {
        public Zalronia_RemoteNoticesList()
        {
            RemoteNotices = new List<RemoteNotice>();
        }

        public List<RemoteNotice> RemoteNotices { get; set; }
    }
}
