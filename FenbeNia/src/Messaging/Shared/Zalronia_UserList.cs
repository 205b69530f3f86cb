using System.Collections.Generic;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// The website's users who can log on to the site and banksman handhelds.
    /// </summary>
    public class Zalronia_UserList
    {
        /// <summary>
        /// The list starts empty, never null, so receivers can iterate without checking.
        /// </summary>
        public Zalronia_UserList()
        {
            Users = new List<UserData>();
        }

        public List<UserData> Users { get; set; }
    }

    public class UserData
    {
        public string UserName { get; set; }
        public bool Approved { get; set; }
        public bool LockedOut { get; set; }
        public bool Deleted { get; set; }
    }
}
