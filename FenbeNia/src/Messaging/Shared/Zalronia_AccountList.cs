using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Accounts for the handhelds; deleted accounts are sent with Deleted set.
    /// </summary>
    public class Zalronia_AccountList
    {
        /// <summary>
        /// The list starts empty, never null, so receivers can iterate without checking.
        /// </summary>
        public Zalronia_AccountList()
        {
            Accounts = new List<AccountData>();
        }

        public List<AccountData> Accounts { get; set; }
    }

    public class AccountData
    {
        public int AccountId { get; set; }
        public bool Deleted { get; set; }
        public string AccountNo { get; set; }
        public string Name { get; set; }
        public bool? Active { get; set; }
        public bool? OnStop { get; set; }
    }
}
