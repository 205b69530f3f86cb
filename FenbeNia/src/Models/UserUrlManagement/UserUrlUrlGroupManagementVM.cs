using System.Collections.Generic;

using FenbeNia.Models;

namespace FenbeNia.Models.UserUrlManagement {
    /// <summary>
    /// Carries the state of a screen with three sets of fields: users, single URLs, and URL groups.
    /// Each set pairs an "available" list with a "selected" list, and the user set adds text fields
    /// for user data to delete, copy or restrict. SelectedTab is an int that the screen uses to
    /// pick among these. The constructor fills every list property with an empty list, while the
    /// string and id properties keep their defaults.
    /// </summary>
    public class UserUrlUrlGroupManagementVM : BaseVM {
        public int SelectedTab { get; set; }

        public List<string> AvailableUsers { get; set; }
        public List<string> SelectedUsers { get; set; }
        public string UserDataForDeleting { get; set; }
        public string UserDataForCopying { get; set; }
        public string UsersGettingNewRestrictions { get; set; }


        /// <summary>
        /// Fields for the URL set: the current URL's id, name and address, the URL records offered,
        /// and available or selected users and URL groups held as strings.
        /// </summary>
        public int UrlId { get; set; }
        public string UrlName { get; set; }
        public string Url { get; set; }
        public List<ProhibitedUrlVM> UrlsAvailable { get; set; }
        public List<string> UrlsAvailableUsers { get; set; }
        public List<string> UrlsSelectedUsers { get; set; }
        public List<string> UrlsAvailableUrlGroups { get; set; }
        public List<string> UrlsSelectedUrlGroups { get; set; }


        /// <summary>
        /// Fields for the URL group set: the current group's id and name, the group records
        /// offered, available or selected users, and the URLs offered and selected.
        /// </summary>
        public int UrlGroupId { get; set; }
        public string UrlGroupName { get; set; }
        public List<ProhibitedUrlGroupVM> UrlGroupsAvailable { get; set; }
        public List<string> UrlGroupsAvailableUsers { get; set; }
        public List<string> UrlGroupsSelectedUsers { get; set; }
        public List<ProhibitedUrlVM> UrlGroupsAvailableUrls { get; set; }
        public List<string> UrlGroupsSelectedUrls { get; set; }




        /// <summary>
        /// Every list starts empty so the screen can enumerate or add to it without null checks;
        /// the string properties such as UserDataForDeleting stay null until set.
        /// </summary>
        public UserUrlUrlGroupManagementVM() {
            AvailableUsers = new List<string>();
            SelectedUsers = new List<string>();

            UrlsAvailable = new List<ProhibitedUrlVM>();
            UrlsAvailableUsers = new List<string>();
            UrlsSelectedUsers = new List<string>();
            UrlsAvailableUrlGroups = new List<string>();
            UrlsSelectedUrlGroups = new List<string>();

            UrlGroupsAvailable = new List<ProhibitedUrlGroupVM>();
            UrlGroupsAvailableUsers = new List<string>();
            UrlGroupsSelectedUsers = new List<string>();
            UrlGroupsAvailableUrls = new List<ProhibitedUrlVM>();
            UrlGroupsSelectedUrls = new List<string>();
        }
    }
}
