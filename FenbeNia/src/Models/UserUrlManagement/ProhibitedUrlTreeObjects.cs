using System.Collections.Generic;

namespace FenbeNia.Models.UserUrlManagement {
    /// <summary>
    /// The prohibited url tree as the management screen's tree view reads and posts it (JSON with
    /// lower case names): the root holds the users, a user its url groups and urls, a url group
    /// its urls.
    /// </summary>
    public class RootObject {
        public string id { get; set; }
        public string text { get; set; }
        public List<UserObject> children { get; set; }
    }

    public class UserObject {
        public string id { get; set; }
        public string text { get; set; }
        public ProhibitedUrlUrlGroupAttributes attributes { get; set; }
        public List<UsersUrlsAndUrlGroupsObject> children { get; set; }
    }

    public class UsersUrlsAndUrlGroupsObject {
        public string id { get; set; }
        public string text { get; set; }
        public ProhibitedUrlUrlGroupAttributes attributes { get; set; }
        public List<UrlsInUrlGroupsObject> children { get; set; }
    }

    public class UrlsInUrlGroupsObject {
        public string id { get; set; }
        public string text { get; set; }
        public ProhibitedUrlUrlGroupAttributes attributes { get; set; }
    }

    /// <summary>
    /// A node posted back from the tree: status "0" leaves it alone, "2" marks it deleted.
    /// </summary>
    public class TreeNode {
        public string id { get; set; }
        public string text { get; set; }
        public string status { get; set; }
        public ProhibitedUrlUrlGroupAttributes attributes { get; set; }
    }

    /// <summary>
    /// An entry of the url and url group pick lists.
    /// </summary>
    public class UrlIdsAndNames {
        public int Id { get; set; }
        public string UrlName { get; set; }
    }

    public class UrlGroupIdsAndNames {
        public int Id { get; set; }
        public string UrlGroupName { get; set; }
    }
}
