using System.Collections.Generic;
using System.Linq;
using FenbeNia.Models.UserUrlManagement;
using Zalronia.DataBase;
using Newtonsoft.Json;

namespace FenbeNia.Users
{
    /// <summary>
    /// Static helpers over the data context. Nothing is physically removed: deletions set Deleted
    /// along with LastModified and LastModifiedBy. Save and delete methods find urls and groups by
    /// name, while the tree and lookup methods use ids.
    /// </summary>
    public class UserProhibitedUrlAndUrlGroupHelper
    {

        /// <summary>
        /// Get back generic object that has all 
        /// the relevant date to display to the user
        /// </summary>
        /// <param name="selectedTab"></param>
        /// <param name="urlId"></param>
        /// <param name="urlGroupId"></param>
        /// <param name="users"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static UserUrlUrlGroupManagementVM InitialiseUserUrlUrlGroupManagementVM(int selectedTab, int urlId, int urlGroupId, List<string> users, ZalroniaDataContext dc)
        {
            // Initialise a user url urlGroup object
            var userUrlUrlGroupManagement = new UserUrlUrlGroupManagementVM();
            // set the selected tab, if there is no selected tab, then zero...
            userUrlUrlGroupManagement.SelectedTab = selectedTab;

            #region Set The Available Bits

            // Set the available users
            userUrlUrlGroupManagement.AvailableUsers = users;

            // Set the available urls
            userUrlUrlGroupManagement.UrlsAvailable = dc.ProhibitedUrls.Where(u => u.Deleted == false).Select(u => new ProhibitedUrlVM()
            {
                Id = u.Id,
                UrlName = u.UrlName,
                Url = u.Url
            }).OrderBy(u => u.UrlName).ToList();
            // Do the same for the available user urlGroups
            userUrlUrlGroupManagement.UrlGroupsAvailable = dc.ProhibitedUrlGroups.Where(u => u.Deleted == false).Select(u => new ProhibitedUrlGroupVM()
            {
                Id = u.Id,
                UrlGroupName = u.UrlGroupName
            }).OrderBy(u => u.UrlGroupName).ToList();

            // Get the url group names to populate user zone group
            var urlGroupNamesForUsersZone = dc.ProhibitedUrlGroups.Where(g => g.Deleted == false)
                .Select(g => g.UrlGroupName).ToList();

            #endregion

            // Ok, if there is a url selected
            if (urlId > 0)
            {
                // This lookup does not check Deleted, so a soft-deleted url still fills the name
                // fields. If no row matches, those fields keep their defaults while the lists
                // below are still built from urlId.
                var url = dc.ProhibitedUrls.FirstOrDefault(g => g.Id == urlId);
                // there is a selected url, set the info
                if (url != null)
                {
                    userUrlUrlGroupManagement.UrlId = url.Id;
                    userUrlUrlGroupManagement.UrlName = url.UrlName;
                    userUrlUrlGroupManagement.Url = url.Url;
                }
                // Now find all the associated users
                // Find the users that has this url directly attached to them
                var selectedUsers = dc.UserProhibitedUrlUrlGroups.Where(u => u.ProhibitedUrlId == urlId && u.Deleted == false)
                    .Select(p => p.Username).Distinct().ToList();
                // Distinct, because a user can have more than one live row for the same url.
                userUrlUrlGroupManagement.UrlsSelectedUsers = selectedUsers;

                // Get the selected urlGroups
                var selectedUrlGroups = dc.ProhibitedUrlUrlGroups.Where(g => g.ProhibitedUrlId == urlId && g.ProhibitedUrlGroupId != null && g.Deleted == false).Select(gr => gr.ProhibitedUrlGroupId).Distinct().ToList();
                if (selectedUrlGroups != null)
                {
                    foreach (var urlGId in selectedUrlGroups)
                    {
                        var urlG = dc.ProhibitedUrlGroups.FirstOrDefault(g => g.Id == urlGId);
                        if (urlG != null)
                        {
                            // The Contains check keeps each group name once, even if two group ids
                            // share a name.
                            if (!userUrlUrlGroupManagement.UrlsSelectedUrlGroups.Contains(urlG.UrlGroupName))
                                userUrlUrlGroupManagement.UrlsSelectedUrlGroups.Add(urlG.UrlGroupName);
                        }
                    }
                }
            }

            // Populate the list with the available options
            userUrlUrlGroupManagement.UrlsAvailableUsers.Clear();
            // The list is cleared first, so afterwards it holds exactly the users passed in,
            // whatever the view model started with.
            foreach (var user in users)
            {
                userUrlUrlGroupManagement.UrlsAvailableUsers.Add(user);
            }

            // Populate the list with the available urlGroups
            userUrlUrlGroupManagement.UrlsAvailableUrlGroups.Clear();
            // Every live group name, in query order. UrlGroupsAvailable, by contrast, is sorted by
            // name.
            foreach (var urlGroup in urlGroupNamesForUsersZone)
            {
                userUrlUrlGroupManagement.UrlsAvailableUrlGroups.Add(urlGroup);
            }


            // Retrieve all the urls
            var allUrls = dc.ProhibitedUrls.Where(r => r.Deleted == false).Select(r => new ProhibitedUrlVM()
            {
                Id = r.Id,
                UrlName = r.UrlName,
                Url = r.Url
            }).ToList();

            #region UrlGroup Zone

            // Ok, if there is a urlGroup selected
            if (urlGroupId > 0)
            {
                // As with urls, Deleted is not checked, so a soft-deleted group still sets
                // UrlGroupName.
                var urlGroup = dc.ProhibitedUrlGroups.FirstOrDefault(g => g.Id == urlGroupId);
                // there is a selected urlGroup, set the info
                if (urlGroup != null)
                {
                    userUrlUrlGroupManagement.UrlGroupName = urlGroup.UrlGroupName;
                    // you will have no username in this variable, because this is a urlGroup...
                }

                // Now find all the associated users (users that have this group)... this is an m2m table...
                var selectedUsers = dc.UserProhibitedUrlUrlGroups.Where(u => u.ProhibitedUrlGroupId == urlGroupId && u.Deleted == false)
                    .Select(p => p.Username).Distinct().ToList();
                // Every user with a live row for this group, whether or not the row also carries a
                // url id.
                userUrlUrlGroupManagement.UrlGroupsSelectedUsers = selectedUsers;

                // Get the selected urls
                var selectedUrlGroups = dc.ProhibitedUrlUrlGroups.Where(g => g.ProhibitedUrlGroupId == urlGroupId && g.ProhibitedUrlId != null && g.Deleted == false).Select(gr => gr.ProhibitedUrlId).Distinct().ToList();
                if (selectedUrlGroups != null)
                {
                    foreach (var uId in selectedUrlGroups)
                    {
                        var urlG = dc.ProhibitedUrls.FirstOrDefault(g => g.Id == uId);
                        if (urlG != null)
                        {
                            // The Contains check keeps each url name once, even if two url ids
                            // share a name.
                            if (!userUrlUrlGroupManagement.UrlGroupsSelectedUrls.Contains(urlG.UrlName))
                                userUrlUrlGroupManagement.UrlGroupsSelectedUrls.Add(urlG.UrlName);
                        }
                    }
                }
            }


            // Populate the list with the available options
            userUrlUrlGroupManagement.UrlGroupsAvailableUsers.Clear();
            foreach (var user in users)
            {
                userUrlUrlGroupManagement.UrlGroupsAvailableUsers.Add(user);
            }

            // Populate the list with the available urls
            userUrlUrlGroupManagement.UrlGroupsAvailableUrls.Clear();
            // allUrls is not sorted, unlike UrlsAvailable, which is ordered by name.
            foreach (var url in allUrls)
            {
                userUrlUrlGroupManagement.UrlGroupsAvailableUrls.Add(url);
            }
            #endregion

            return userUrlUrlGroupManagement;
        }


        /// <summary>
        /// This method will return a list of not allowed urls for a user...
        /// Both the urls directly assigned to them and the urls of the
        /// urlGroups they have been assigned to...
        /// </summary>
        /// <param name="username"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static List<string> GetProhibitedUrlsForUser(string username, ZalroniaDataContext dc)
        {
            var prohibitedUrlList = new List<string>();

            // A null, empty or blank username returns an empty list without reading the database.
            if (!string.IsNullOrWhiteSpace(username))
            {
                // A user's link rows can carry a direct url id, a group id, or both. For each row
                // the direct url is added first, then every live url in that row's group. Paths
                // come back lower-cased with a leading slash.
                var prohibitedUserUrlUrlGroupData = dc.UserProhibitedUrlUrlGroups.Where(x => x.Deleted == false && x.Username == username).ToList();
                if (prohibitedUserUrlUrlGroupData != null)
                {
                    foreach (var item in prohibitedUserUrlUrlGroupData)
                    {
                        // Now loop adding all the prohibited urls...
                        AddItemsToUrlList(prohibitedUrlList, item, dc);

                        // Loop in urlGroups...
                        var prohibitedUrlUrlGroupData = dc.ProhibitedUrlUrlGroups.Where(y => y.Deleted == false && y.ProhibitedUrlGroupId == item.ProhibitedUrlGroupId);

                        if (prohibitedUrlUrlGroupData != null)
                        {
                            foreach (var i in prohibitedUrlUrlGroupData)
                            {
                                AddItemsToUrlList(prohibitedUrlList, i, dc);
                            }
                        }
                    }
                }
            }

            return prohibitedUrlList;
        }


        /// <summary>
        /// This method will return back the tree format for all users
        /// that are managed via the urlGroup management screen...
        /// </summary>
        /// <param name="users"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static string GetAllUsers(List<string> users, ZalroniaDataContext dc)
        {
            // This is the the root of the tree...
            var treeViewData = new RootObject()
            {
                id = "root",
                text = "Users",
                children = new List<UserObject>()
            };

            // Loop for all users...
            foreach (var userName in users)
            {
                // Load user at root level...
                var userNode = new UserObject
                {
                    id = userName,
                    text = userName,
                    attributes = new ProhibitedUrlUrlGroupAttributes()
                    {
                        Id = 0,
                        ProhibitedType = ProhibitedUrlUrlGroupTypes.User,
                        Name = userName,
                        Url = string.Empty,
                        UserAttachedTo = string.Empty
                    },
                    children = new List<UsersUrlsAndUrlGroupsObject>()
                };

                // Add the node
                treeViewData.children.Add(userNode);
            }
            // Every user becomes a child of a single "root" node. Each carries type User, Id 0 and
            // an empty children list, and only the names passed in appear.
            return JsonConvert.SerializeObject(treeViewData);
        }


        /// <summary>
        /// This method will return back the tree format of all users
        /// with the urlGroups and urls that are blocked to them
        /// </summary>
        /// <param name="users"></param>
        /// <param name="dc"></param>
        /// <returns></returns>
        public static string GetAllUserProhibitedUrlsAndUrlGroups(List<string> users, ZalroniaDataContext dc)
        {
            // This is the the root of the tree...
            var treeViewData = new RootObject()
            {
                id = "root",
                text = "Users",
                children = new List<UserObject>()
            };

            // NOTE: go beyong urlGroup - go onto urls in urlGroup...
            // Loop for all users...
            foreach (var username in users)
            {
                // Load user at root level...
                var userNode = new UserObject
                {
                    id = username,
                    text = username,
                    attributes = new ProhibitedUrlUrlGroupAttributes()
                    {
                        Id = 0,
                        ProhibitedType = ProhibitedUrlUrlGroupTypes.User,
                        Name = username,
                        Url = string.Empty,
                        UserAttachedTo = string.Empty
                    },
                    children = new List<UsersUrlsAndUrlGroupsObject>()
                };


                // NOTE: the level directly under the user... is the existing urlGroup(s) that are attached to the user...

                // Get the urlGroups using the new userUrlUrlGroup m2m table - isolate the unique urlGroup ids
                var userUrlGroupsData = dc.UserProhibitedUrlUrlGroups.Where(u => u.Username == username && u.Deleted != true).ToList();
                if (userUrlGroupsData != null)
                {
                    // Select distinct userUrlUrlGroup
                    var uniqueUserUrlGroupIds = dc.UserProhibitedUrlUrlGroups.Where(u => u.Username == username && u.ProhibitedUrlGroupId.HasValue && u.Deleted != true)
                        .Select(u => u.ProhibitedUrlGroupId.HasValue ? u.ProhibitedUrlGroupId.Value : 0).Distinct().ToList();
                    if (uniqueUserUrlGroupIds != null)
                    {
                        // Group nodes are added to the user before the direct url loop runs, so
                        // under each user the groups always come before the directly attached
                        // urls.
                        foreach (var urlGroupId in uniqueUserUrlGroupIds)
                        {
                            // Add the urlGroup name...
                            var urlGroupNode = new UsersUrlsAndUrlGroupsObject();

                            // Get the urlGroup
                            var urlGroup = dc.ProhibitedUrlGroups.Where(g => g.Id == urlGroupId).Select(g => new ProhibitedUrlGroupVM()
                            {
                                Id = g.Id,
                                UrlGroupName = g.UrlGroupName,
                            }).FirstOrDefault();

                            // Set the text
                            urlGroupNode.text = urlGroup.UrlGroupName;
                            // Node ids join their parts with '|'. Group 7 named Finance under
                            // user1 gives "7|user1|Finance". Including the user keeps ids unique
                            // when several users share a group. The attributes below carry the
                            // group id and the user, the pair the delete method matches on for
                            // UrlGroup nodes.
                            urlGroupNode.id = urlGroupId + "|" + username + "|" + urlGroup.UrlGroupName;
                            // set the attributes for use later...
                            urlGroupNode.attributes = new ProhibitedUrlUrlGroupAttributes()
                            {
                                Id = urlGroupId,
                                ProhibitedType = ProhibitedUrlUrlGroupTypes.UrlGroup,
                                Name = urlGroup.UrlGroupName,
                                Url = string.Empty,
                                UserAttachedTo = username
                            };
                            // Create the children object
                            urlGroupNode.children = new List<UrlsInUrlGroupsObject>();

                            // Ok, let us read in, all the data for this urlGroup...
                            // NOTE: go beyong urlGroup - into urlGroup/url...
                            var userUrlGroupUrlsData = dc.ProhibitedUrlUrlGroups.Where(u => u.ProhibitedUrlGroupId == urlGroupId && u.ProhibitedUrlId != null && u.Deleted != true).Select(p => p.ProhibitedUrlId.HasValue ? p.ProhibitedUrlId.Value : 0).Distinct().ToList();
                            if (userUrlGroupUrlsData != null)
                            {
                                foreach (var urlInGroupId in userUrlGroupUrlsData)
                                {
                                    // Add the url name...
                                    var urlInGroupNode = new UrlsInUrlGroupsObject();

                                    // Get the url
                                    var url = dc.ProhibitedUrls.Where(p => p.Id == urlInGroupId).Select(p => new ProhibitedUrlVM()
                                    {
                                        Id = p.Id,
                                        UrlName = p.UrlName,
                                        Url = p.Url
                                    }).FirstOrDefault();

                                    // Set the text
                                    urlInGroupNode.text = url.UrlName;
                                    // A url inside a group gets five parts: url id, url name,
                                    // group id, user and group name. Url 12 named Reports in group
                                    // 7 "Finance" under user1 gives "12|Reports|7|user1|Finance".
                                    // The same url under two groups or two users therefore gets
                                    // distinct ids.
                                    urlInGroupNode.id = urlInGroupId + "|" + url.UrlName + "|" + urlGroupId + "|" + username + "|" + urlGroup.UrlGroupName;
                                    // Typed UrlInGroup, which the delete and copy methods leave
                                    // alone because they only act on the UrlGroup, Url and User
                                    // types.
                                    urlInGroupNode.attributes = new ProhibitedUrlUrlGroupAttributes()
                                    {
                                        Id = urlInGroupId,
                                        ProhibitedType = ProhibitedUrlUrlGroupTypes.UrlInGroup,
                                        Name = url.UrlName,
                                        Url = url.Url,
                                        UserAttachedTo = username
                                    };

                                    urlGroupNode.children.Add(urlInGroupNode);
                                }
                            }

                            // Add to root
                            userNode.children.Add(urlGroupNode);
                        }
                    }
                }


                // NOTE: the level directly under the user is the url(s) that are attached to the user...


                // Get the urls using the new userUrlUrlGroup m2m table - isolate the unique url ids
                var userUrlsData = dc.UserProhibitedUrlUrlGroups.Where(u => u.Username == username && u.ProhibitedUrlId != null && u.Deleted != true).Select(u => u.ProhibitedUrlId.HasValue ? u.ProhibitedUrlId.Value : 0).Distinct().ToList();
                if (userUrlsData != null)
                {
                    // Select distinct userUrlUrlGroup
                    if (userUrlsData != null)
                    {
                        foreach (var userUrlId in userUrlsData.Select(u => u))
                        {
                            // Add the url name...
                            var userUrlNode = new UsersUrlsAndUrlGroupsObject();

                            // Get the url
                            var url = dc.ProhibitedUrls.Where(p => p.Id == userUrlId).Select(p => new ProhibitedUrlVM()
                            {
                                Id = p.Id,
                                UrlName = p.UrlName,
                                Url = p.Url
                            }).FirstOrDefault();

                            // Set the text
                            userUrlNode.text = url.UrlName;
                            // A direct url id has three parts: url id, user and url name. Url 12
                            // named Reports under user1 gives "12|user1|Reports".
                            userUrlNode.id = userUrlId + "|" + username + "|" + url.UrlName;
                            // Id holds the url id and UserAttachedTo the user. These are the two
                            // fields the delete method matches on for Url nodes.
                            userUrlNode.attributes = new ProhibitedUrlUrlGroupAttributes()
                            {
                                Id = userUrlId,
                                ProhibitedType = ProhibitedUrlUrlGroupTypes.Url,
                                Name = url.UrlName,
                                Url = url.Url,
                                UserAttachedTo = username
                            };
                            // An empty list rather than null, so the node serializes with an empty
                            // children array like the other nodes.
                            userUrlNode.children = new List<UrlsInUrlGroupsObject>();

                            // Add to root
                            userNode.children.Add(userUrlNode);
                        }
                    }
                }

                // Add this user node
                treeViewData.children.Add(userNode);
            }


            // Return it...
            return JsonConvert.SerializeObject(treeViewData);
        }

        /// <summary>
        /// This method returns void, but will soft delete the data
        /// that is sent back to it...
        /// </summary>
        /// <param name="prohibitedUsersUrlAndUrlGroupsData"></param>
        /// <param name="dc"></param>
        /// <param name="user"></param>
        public static void DeleteProhibitedUsersUrlAndUrlGroupsData(string prohibitedUsersUrlAndUrlGroupsData, ZalroniaDataContext dc, string user)
        {
            // The payload is a JSON array of TreeNode objects, and every node must carry
            // attributes. Group nodes are soft-deleted only when their status is "2". Url nodes
            // are soft-deleted only when their status is "2" too. UrlInGroup and User nodes are not acted on
            // here. Each node is submitted on its own, so a failure partway keeps the nodes
            // already processed.
            var userUrlAndGroupData = JsonConvert.DeserializeObject<List<TreeNode>>(prohibitedUsersUrlAndUrlGroupsData);
            if (userUrlAndGroupData != null)
            {
                foreach (var treeNode in userUrlAndGroupData)
                {
                    // This is the urlGroup... is it deleted...
                    if (treeNode.attributes.ProhibitedType == ProhibitedUrlUrlGroupTypes.UrlGroup)
                    {
                        // Only status "2" removes a group link; any other status leaves the user's
                        // group rows as they are.
                        if (treeNode.status == "2")
                        {
                            // This has been deleted
                            // Find the prohibited urlGroup m2m record...
                            var prohibitedUrlUrlGroups = dc.UserProhibitedUrlUrlGroups
                                .Where(u => u.Username == treeNode.attributes.UserAttachedTo && u.ProhibitedUrlGroupId == treeNode.attributes.Id);
                            // This matches every row for the user and group, including rows that
                            // also carry a url id and rows already deleted. It touches only the
                            // user-to-group links; the group's own url membership is left alone.
                            if (prohibitedUrlUrlGroups != null)
                            {
                                // Rows from this query are tracked by the context, so the flags
                                // set here are written by the SubmitChanges below.
                                foreach (var urlGroup in prohibitedUrlUrlGroups)
                                {
                                    urlGroup.Deleted = true;
                                    urlGroup.LastModified = System.DateTime.Now;
                                    urlGroup.LastModifiedBy = user;
                                }
                            }
                            dc.SubmitChanges();
                        }
                    }

                    // This is the url...
                    if (treeNode.attributes.ProhibitedType == ProhibitedUrlUrlGroupTypes.Url && treeNode.status == "2")
                    {
                        // Find the prohibited url m2m record...
                        var prohibitedUrlUrlGroups = dc.UserProhibitedUrlUrlGroups
                            .Where(u => u.Username == treeNode.attributes.UserAttachedTo && u.ProhibitedUrlId == treeNode.attributes.Id).ToList();
                        // Matches every row for the user and url id, whether or not it also has a
                        // group id, so a url reached both directly and through a combined row is
                        // cleared in one pass.
                        if (prohibitedUrlUrlGroups != null)
                        {
                            foreach (var url in prohibitedUrlUrlGroups)
                            {
                                url.Deleted = true;
                                url.LastModified = System.DateTime.Now;
                                url.LastModifiedBy = user;
                            }
                        }
                        dc.SubmitChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Copies the groups and direct urls found in one tree onto every User node of a second
        /// tree. It only inserts or revives link rows, so blocks the target users already have are
        /// never removed. Both JSON arrays must be non-empty, otherwise nothing is written.
        /// </summary>
        public static void CopyProhibitedUsersUrlAndUrlGroupsDataToSelectedUsers(string existingUsersUrlAndUrlGroupsData, string selectedUsers, ZalroniaDataContext dc, string user)
        {
            var userUrlAndGroupData = JsonConvert.DeserializeObject<List<TreeNode>>(existingUsersUrlAndUrlGroupsData);
            var selectedUsersData = JsonConvert.DeserializeObject<List<TreeNode>>(selectedUsers);
            if (userUrlAndGroupData != null && userUrlAndGroupData.Count > 0 && selectedUsersData != null && selectedUsersData.Count > 0)
            {
                // The id lists are kept free of duplicates, so a group or url that appears under
                // several source nodes is written only once per target user.
                var userNames = new List<string>();
                var prohibitedUrlGroupIds = new List<int>();
                var prohibitedUrlIds = new List<int>();

                foreach (var treeNode in userUrlAndGroupData)
                {
                    // Every node must carry attributes, or this line throws. Nodes whose status is
                    // "0" are skipped for all three types.
                    if (treeNode.attributes.ProhibitedType == ProhibitedUrlUrlGroupTypes.User && treeNode.status != "0")
                    {
                        // this is for blitzout management...
                        if (!userNames.Contains(treeNode.text))
                        {
                            userNames.Add(treeNode.text);
                        }
                    }

                    if (treeNode.attributes.ProhibitedType == ProhibitedUrlUrlGroupTypes.UrlGroup && treeNode.status != "0")
                    {
                        // Get the urlG Id
                        if (!prohibitedUrlGroupIds.Contains(treeNode.attributes.Id))
                        {
                            prohibitedUrlGroupIds.Add(treeNode.attributes.Id);
                        }
                    }

                    if (treeNode.attributes.ProhibitedType == ProhibitedUrlUrlGroupTypes.Url && treeNode.status != "0")
                    {
                        // this is for blitzout management...
                        if (!prohibitedUrlIds.Contains(treeNode.attributes.Id))
                        {
                            prohibitedUrlIds.Add(treeNode.attributes.Id);
                        }
                    }
                }


                // Read in selected users...
                foreach (var userNode in selectedUsersData)
                {
                    // The target user name is taken from the node text, not its id, and nodes of
                    // any other type in the second tree are ignored.
                    if (userNode.attributes.ProhibitedType == ProhibitedUrlUrlGroupTypes.User)
                    {
                        // Save urlGroups to selected users..
                        foreach (var prohibitedUrlGroupId in prohibitedUrlGroupIds)
                        {
                            // Create a record...
                            var userUrlUrlGroup = dc.UserProhibitedUrlUrlGroups.FirstOrDefault(u => u.Username == userNode.text && u.ProhibitedUrlGroupId == prohibitedUrlGroupId);
                            // The lookup above matches on user and group only. Any existing row
                            // for that pair is reused instead of a second one being inserted, even
                            // one that also carries a url id. A soft-deleted row is revived rather
                            // than duplicated.
                            if (userUrlUrlGroup == null)
                            {
                                userUrlUrlGroup = new UserProhibitedUrlUrlGroup
                                {
                                    Created = System.DateTime.Now,
                                    CreatedBy = user,
                                    LastModified = System.DateTime.Now,
                                    LastModifiedBy = user,
                                    Deleted = false,
                                    Username = userNode.text,
                                    ProhibitedUrlGroupId = prohibitedUrlGroupId
                                };
                                // Save the user to this urlGroup
                                dc.UserProhibitedUrlUrlGroups.InsertOnSubmit(userUrlUrlGroup);
                            }
                            else
                            {
                                if (userUrlUrlGroup.Deleted == true)
                                {
                                    userUrlUrlGroup.Deleted = false;
                                }
                                userUrlUrlGroup.LastModified = System.DateTime.Now;
                                userUrlUrlGroup.LastModifiedBy = user;
                            }
                            // Each id is submitted separately, so a failure midway leaves the
                            // earlier ids already saved for this user.
                            dc.SubmitChanges();
                        }

                        // Save urls to selected users...
                        foreach (var prohibitedUrlId in prohibitedUrlIds)
                        {
                            // Create a record...
                            var userUrlUrlGroup = dc.UserProhibitedUrlUrlGroups.FirstOrDefault(u => u.Username == userNode.text && u.ProhibitedUrlId == prohibitedUrlId);
                            // Matches on user and url id only, so an existing row with this url is
                            // revived even if it also carries a group id.
                            if (userUrlUrlGroup == null)
                            {
                                userUrlUrlGroup = new UserProhibitedUrlUrlGroup
                                {
                                    Created = System.DateTime.Now,
                                    CreatedBy = user,
                                    LastModified = System.DateTime.Now,
                                    LastModifiedBy = user,
                                    Deleted = false,
                                    Username = userNode.text,
                                    ProhibitedUrlId = prohibitedUrlId
                                };
                                // Save the user to this url
                                dc.UserProhibitedUrlUrlGroups.InsertOnSubmit(userUrlUrlGroup);
                            }
                            else
                            {
                                if (userUrlUrlGroup.Deleted == true)
                                {
                                    userUrlUrlGroup.Deleted = false;
                                }
                                userUrlUrlGroup.LastModified = System.DateTime.Now;
                                userUrlUrlGroup.LastModifiedBy = user;
                            }
                            dc.SubmitChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches urls whose name contains compareString, and soft-deleted urls are included
        /// because Deleted is not filtered. Returns a JSON array of Id and UrlName; no match gives
        /// an empty array.
        /// </summary>
        public static string GetAllProhibitedUrls(string compareString, ZalroniaDataContext dc)
        {
            // This is the object for TextBoxList
            var urlsAndIds = new List<UrlIdsAndNames>();

            // Get the url data
            var urlsData = dc.ProhibitedUrls.Where(u => u.UrlName.Contains(compareString)).Distinct().ToList();
            if (urlsData != null)
            {
                foreach (var urlData in urlsData)
                {
                    var urlAI = new UrlIdsAndNames
                    {
                        Id = urlData.Id,
                        UrlName = urlData.UrlName
                    };
                    urlsAndIds.Add(urlAI);
                }
            }
            if (urlsData == null)
            {
                // No Url exists so show the default data
                var urlAI = new UrlIdsAndNames
                {
                    UrlName = "Default Url Name",
                    Id = 0
                };
                urlsAndIds.Add(urlAI);
            }

            // Serialize
            return JsonConvert.SerializeObject(urlsAndIds);
        }

        /// <summary>
        /// Matches groups whose name contains compareString, soft-deleted ones included. Returns a
        /// JSON array of Id and UrlGroupName; no match gives an empty array.
        /// </summary>
        public static string GetAllProhibitedUrlGroups(string compareString, ZalroniaDataContext dc)
        {
            // This is the object for TextBoxList
            var urlGroupsAndIds = new List<UrlGroupIdsAndNames>();

            // Get the urlGroup data
            var urlGroupsData = dc.ProhibitedUrlGroups.Where(u => u.UrlGroupName.Contains(compareString)).Distinct().ToList();
            if (urlGroupsData != null)
            {
                foreach (var urlGroupData in urlGroupsData)
                {
                    var urlGroupAI = new UrlGroupIdsAndNames
                    {
                        Id = urlGroupData.Id,
                        UrlGroupName = urlGroupData.UrlGroupName
                    };
                    urlGroupsAndIds.Add(urlGroupAI);
                }
            }
            if (urlGroupsData == null)
            {
                // No UrlGroup exists so show the default data
                var urlGroupAI = new UrlGroupIdsAndNames
                {
                    UrlGroupName = "Default Url Group Name",
                    Id = 0
                };
                urlGroupsAndIds.Add(urlGroupAI);
            }

            // Serialize
            return JsonConvert.SerializeObject(urlGroupsAndIds);
        }

        /// <summary>
        /// This rather unusual method will check to see
        /// if the url exists, if not, it will add it,
        /// and then the method will update the model passed
        /// in and add the id that is assigned to the record
        /// </summary>
        /// <param name="userUrlUrlGroupManagement"></param>
        /// <param name="dc"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        public static UserUrlUrlGroupManagementVM SaveProhibitedUrlData(UserUrlUrlGroupManagementVM userUrlUrlGroupManagement, ZalroniaDataContext dc, string user)
        {
            // if url exists
            var url = dc.ProhibitedUrls.FirstOrDefault(u => u.UrlName == userUrlUrlGroupManagement.UrlName);
            // UrlName is the lookup key. Saving with a name that already exists updates that row's
            // Url instead of adding a second row, and revives it if it was soft-deleted. The name
            // itself is never changed here.
            if (url == null)
            {
                // Does not exist, so create new record
                url = new ProhibitedUrl
                {
                    Created = System.DateTime.Now,
                    CreatedBy = user,
                    LastModified = System.DateTime.Now,
                    LastModifiedBy = user,
                    Deleted = false,
                    UrlName = userUrlUrlGroupManagement.UrlName,
                    Url = userUrlUrlGroupManagement.Url
                };

                dc.ProhibitedUrls.InsertOnSubmit(url);
            }
            else
            {
                // Update Url if a change has been made
                if (url.Deleted == true)
                    url.Deleted = false;
                if (url.Url != userUrlUrlGroupManagement.Url)
                    url.Url = userUrlUrlGroupManagement.Url;
                url.LastModified = System.DateTime.Now;
                url.LastModifiedBy = user;
            }

            dc.SubmitChanges();

            // For a new row the identity Id is only filled in by SubmitChanges, so this read must
            // stay after the submit above. Read before it, a newly inserted url would report Id 0.
            userUrlUrlGroupManagement.UrlId = url.Id;
            return userUrlUrlGroupManagement;
        }

        /// <summary>
        /// This rather unusual method will check to see
        /// if the users associated to this prohibited url,
        /// exist, if not, it will add them...
        /// </summary>
        /// <param name="userUrlUrlGroupManagement"></param>
        /// <param name="dc"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        public static UserUrlUrlGroupManagementVM SaveAssociatedUsersForProhibitedUrl(UserUrlUrlGroupManagementVM userUrlUrlGroupManagement, ZalroniaDataContext dc, string user)
        {
            // Nothing is saved unless a url with this name already exists; otherwise the model
            // comes back unchanged. Direct user links are the rows with this url id and no group
            // id.
            var prohibitedUrl = dc.ProhibitedUrls.FirstOrDefault(u => u.UrlName == userUrlUrlGroupManagement.UrlName);
            if (prohibitedUrl != null)
            {
                // Ok, let us set the id
                userUrlUrlGroupManagement.UrlId = prohibitedUrl.Id;

                // Is there a selection lsit for users...
                if (userUrlUrlGroupManagement.UrlsSelectedUsers != null && userUrlUrlGroupManagement.UrlsSelectedUsers.Count > 0)
                {
                    // Loop in the users...
                    foreach (var userName in userUrlUrlGroupManagement.UrlsSelectedUsers)
                    {
                        // Create a record
                        var userUrlUrlGroup = dc.UserProhibitedUrlUrlGroups.FirstOrDefault(u =>
                            u.Username == userName && u.ProhibitedUrlGroupId == null && u.ProhibitedUrlId == prohibitedUrl.Id);

                        if (userUrlUrlGroup == null)
                        {
                            userUrlUrlGroup = new UserProhibitedUrlUrlGroup
                            {
                                Created = System.DateTime.Now,
                                CreatedBy = user,
                                LastModified = System.DateTime.Now,
                                LastModifiedBy = user,
                                Deleted = false,
                                Username = userName,
                                ProhibitedUrlId = prohibitedUrl.Id
                            };
                            dc.UserProhibitedUrlUrlGroups.InsertOnSubmit(userUrlUrlGroup);
                        }
                        else
                        {
                            if (userUrlUrlGroup.Deleted == true)
                                userUrlUrlGroup.Deleted = false;
                            userUrlUrlGroup.LastModified = System.DateTime.Now;
                            userUrlUrlGroup.LastModifiedBy = user;
                        }
                        dc.SubmitChanges();
                    }
                }


                // Get the existing users associated to this url
                var existingUrlUsers = dc.UserProhibitedUrlUrlGroups.Where(u => u.ProhibitedUrlGroupId == null && u.ProhibitedUrlId == prohibitedUrl.Id).Select(u => u.Username).Distinct().ToList();

                // Ok, loop in the existing users, and see if the user is missing from the 
                // selected users that came back, if so, delete...
                if (existingUrlUsers != null)
                {
                    // This runs after the additions, so users just selected appear in both lists
                    // and stay live. The existing list includes rows that are already
                    // soft-deleted, and those get their audit fields refreshed again.
                    foreach (var urlUser in existingUrlUsers)
                    {
                        // UrlsSelectedUsers must not be null at this point. An empty list skips
                        // the additions above and soft-deletes every direct link of this url.
                        if (!userUrlUrlGroupManagement.UrlsSelectedUsers.Contains(urlUser))
                        {
                            // Yep, delete the record
                            var userUrlUrlGroup = dc.UserProhibitedUrlUrlGroups.FirstOrDefault(u =>
                                u.Username == urlUser && u.ProhibitedUrlGroupId == null && u.ProhibitedUrlId == prohibitedUrl.Id);
                            userUrlUrlGroup.Deleted = true;
                            userUrlUrlGroup.LastModified = System.DateTime.Now;
                            userUrlUrlGroup.LastModifiedBy = user;
                            dc.SubmitChanges();
                        }
                    }
                }
            }
            return userUrlUrlGroupManagement;
        }

        /// <summary>
        /// This rather unusual method will check to see
        /// if the urlGroups associated to this prohibited url,
        /// exist, if not, it will add them...
        /// </summary>
        /// <param name="userUrlUrlGroupManagement"></param>
        /// <param name="dc"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        public static UserUrlUrlGroupManagementVM SaveAssociatedUrlGroupsForProhibitedUrl(UserUrlUrlGroupManagementVM userUrlUrlGroupManagement, ZalroniaDataContext dc, string user)
        {
            // Group membership lives in ProhibitedUrlUrlGroups, and groups are chosen by name.
            // Nothing happens if no url has this name.
            var prohibitedUrl = dc.ProhibitedUrls.FirstOrDefault(u => u.UrlName == userUrlUrlGroupManagement.UrlName);
            if (prohibitedUrl != null)
            {
                // Ok, let us set the id
                userUrlUrlGroupManagement.UrlId = prohibitedUrl.Id;

                // Is there a selection lsit for urlGroups...
                if (userUrlUrlGroupManagement.UrlsSelectedUrlGroups != null && userUrlUrlGroupManagement.UrlsSelectedUrlGroups.Count > 0)
                {
                    // Loop in the urlGroups...
                    foreach (var urlGroupName in userUrlUrlGroupManagement.UrlsSelectedUrlGroups)
                    {
                        // Get the urlGroup
                        var urlGroup = dc.ProhibitedUrlGroups.FirstOrDefault(g => g.UrlGroupName == urlGroupName);
                        // A selected group name that matches no group is skipped without error.
                        if (urlGroup != null)
                        {
                            // Create a record
                            var userUrlUrlGroup = dc.ProhibitedUrlUrlGroups.FirstOrDefault(g => g.ProhibitedUrlGroupId == urlGroup.Id && g.ProhibitedUrlId == prohibitedUrl.Id);
                            if (userUrlUrlGroup == null)
                            {
                                userUrlUrlGroup = new ProhibitedUrlUrlGroup
                                {
                                    Created = System.DateTime.Now,
                                    CreatedBy = user,
                                    LastModified = System.DateTime.Now,
                                    LastModifiedBy = user,
                                    Deleted = false,
                                    ProhibitedUrlGroupId = urlGroup.Id,
                                    ProhibitedUrlId = prohibitedUrl.Id
                                };
                                dc.ProhibitedUrlUrlGroups.InsertOnSubmit(userUrlUrlGroup);
                            }
                            else
                            {
                                if (userUrlUrlGroup.Deleted == true)
                                    userUrlUrlGroup.Deleted = false;
                                userUrlUrlGroup.LastModified = System.DateTime.Now;
                                userUrlUrlGroup.LastModifiedBy = user;
                            }
                            dc.SubmitChanges();
                        }
                    }
                }


                // Get the existing urlgroups...
                var existingUrlUrlGroups = dc.ProhibitedUrlUrlGroups.Where(u => u.ProhibitedUrlId == prohibitedUrl.Id).Select(u => u.ProhibitedUrlGroupId).Distinct().ToList();

                // Ok, loop in the existing urlgroups, and see if the urlgroup is missing from the 
                // selected urlgroups that came back, if so, delete...
                if (existingUrlUrlGroups != null)
                {
                    // The existing list can include a null group id, which is skipped below.
                    // Removal compares group names, so UrlsSelectedUrlGroups must not be null; an
                    // empty list soft-deletes every membership of this url.
                    foreach (var urlUrlGroup in existingUrlUrlGroups)
                    {
                        // Is there a value?
                        if (urlUrlGroup != null)
                        {
                            // Get the urlGroup
                            var urlGroup = dc.ProhibitedUrlGroups.FirstOrDefault(g => g.Id == urlUrlGroup);
                            if (urlGroup != null)
                            {
                                if (!userUrlUrlGroupManagement.UrlsSelectedUrlGroups.Contains(urlGroup.UrlGroupName))
                                {
                                    // Yep, delete the record
                                    var userUrlUrlGroup = dc.ProhibitedUrlUrlGroups.FirstOrDefault(p => p.ProhibitedUrlGroupId == urlUrlGroup && p.ProhibitedUrlId == prohibitedUrl.Id);
                                    userUrlUrlGroup.Deleted = true;
                                    userUrlUrlGroup.LastModified = System.DateTime.Now;
                                    userUrlUrlGroup.LastModifiedBy = user;
                                    dc.SubmitChanges();
                                }
                            }
                        }
                    }
                }
            }
            return userUrlUrlGroupManagement;
        }

        /// <summary>
        /// This rather unusual method will check to see
        /// if the urlGroup exists, if not, it will add it,
        /// and then the method will update the model passed
        /// in and add the id that is assigned to the record
        /// </summary>
        /// <param name="userUrlUrlGroupManagement"></param>
        /// <param name="dc"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        public static UserUrlUrlGroupManagementVM SaveProhibitedUrlGroupData(UserUrlUrlGroupManagementVM userUrlUrlGroupManagement, ZalroniaDataContext dc, string user)
        {
            // if urlGroup exists
            var userUrlGroup = dc.ProhibitedUrlGroups.FirstOrDefault(u => u.UrlGroupName == userUrlUrlGroupManagement.UrlGroupName);
            // UrlGroupName is the lookup key. A matching group, even a soft-deleted one, is
            // revived and reused rather than duplicated.
            if (userUrlGroup == null)
            {
                // Does not exist, so create new record
                userUrlGroup = new ProhibitedUrlGroup
                {
                    Created = System.DateTime.Now,
                    CreatedBy = user,
                    LastModified = System.DateTime.Now,
                    LastModifiedBy = user,
                    Deleted = false,
                    UrlGroupName = userUrlUrlGroupManagement.UrlGroupName
                };

                dc.ProhibitedUrlGroups.InsertOnSubmit(userUrlGroup);
            }
            else
            {
                if (userUrlGroup.Deleted == true)
                    userUrlGroup.Deleted = false;
                userUrlGroup.LastModified = System.DateTime.Now;
                userUrlGroup.LastModifiedBy = user;
            }

            dc.SubmitChanges();

            // As with urls, a new group only gets its Id from the SubmitChanges above, so this
            // assignment must follow it or a new group reports 0.
            userUrlUrlGroupManagement.UrlGroupId = userUrlGroup.Id;
            return userUrlUrlGroupManagement;
        }

        /// <summary>
        /// This rather unusual method will check to see
        /// if the users associated to this urlGroup,
        /// exist, if not, it will add them...
        /// </summary>
        /// <param name="userUrlUrlGroupManagement"></param>
        /// <param name="dc"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        public static UserUrlUrlGroupManagementVM SaveAssociatedUsersForProhibitedUrlGroup(UserUrlUrlGroupManagementVM userUrlUrlGroupManagement, ZalroniaDataContext dc, string user)
        {
            // User links for a group are the rows with this group id and no url id. Nothing is
            // saved unless a group with this name exists.
            var prohibitedUrlGroup = dc.ProhibitedUrlGroups.FirstOrDefault(u => u.UrlGroupName == userUrlUrlGroupManagement.UrlGroupName);
            if (prohibitedUrlGroup != null)
            {
                // Ok, let us set the id
                userUrlUrlGroupManagement.UrlGroupId = prohibitedUrlGroup.Id;

                // Is there a selection lsit for users...
                if (userUrlUrlGroupManagement.UrlGroupsSelectedUsers != null && userUrlUrlGroupManagement.UrlGroupsSelectedUsers.Count > 0)
                {
                    // Loop in the users...
                    foreach (var userName in userUrlUrlGroupManagement.UrlGroupsSelectedUsers)
                    {
                        // There is a dummy record, ignore as this is where there are no users attached
                        if (userName != "No Users Assigned")
                        {
                            // Create a record
                            var userUrlUrlGroup = dc.UserProhibitedUrlUrlGroups.FirstOrDefault(u =>
                                u.Username == userName && u.ProhibitedUrlGroupId == prohibitedUrlGroup.Id && u.ProhibitedUrlId == null);

                            if (userUrlUrlGroup == null)
                            {
                                userUrlUrlGroup = new UserProhibitedUrlUrlGroup
                                {
                                    Created = System.DateTime.Now,
                                    CreatedBy = user,
                                    LastModified = System.DateTime.Now,
                                    LastModifiedBy = user,
                                    Deleted = false,
                                    Username = userName,
                                    ProhibitedUrlGroupId = prohibitedUrlGroup.Id
                                };
                                dc.UserProhibitedUrlUrlGroups.InsertOnSubmit(userUrlUrlGroup);
                            }
                            else
                            {
                                if (userUrlUrlGroup.Deleted == true)
                                    userUrlUrlGroup.Deleted = false;
                                userUrlUrlGroup.LastModified = System.DateTime.Now;
                                userUrlUrlGroup.LastModifiedBy = user;
                            }
                            dc.SubmitChanges();
                        }
                    }
                }


                // Get the existing users asspciated to this urlGroup
                var existingUrlGroupUsers = dc.UserProhibitedUrlUrlGroups.Where(u => u.ProhibitedUrlGroupId == prohibitedUrlGroup.Id && u.ProhibitedUrlId == null).Select(u => u.Username).Distinct().ToList();

                // Ok, loop in the existing users, and see if the user is missing from the 
                // selected users that came back, if so, delete...
                if (existingUrlGroupUsers != null)
                {
                    foreach (var urlUser in existingUrlGroupUsers)
                    {
                        // UrlGroupsSelectedUsers must not be null here. An empty list soft-deletes
                        // every user link of this group.
                        if (!userUrlUrlGroupManagement.UrlGroupsSelectedUsers.Contains(urlUser))
                        {
                            // Yep, delete the record
                            var userUrlUrlGroup = dc.UserProhibitedUrlUrlGroups.FirstOrDefault(u =>
                                u.Username == urlUser && u.ProhibitedUrlGroupId == prohibitedUrlGroup.Id && u.ProhibitedUrlId == null);
                            userUrlUrlGroup.Deleted = true;
                            userUrlUrlGroup.LastModified = System.DateTime.Now;
                            userUrlUrlGroup.LastModifiedBy = user;
                            dc.SubmitChanges();
                        }
                    }
                }
            }
            return userUrlUrlGroupManagement;
        }

        /// <summary>
        /// This rather unusual method will check to see
        /// if the urls associated to this urlGroup,
        /// exist, if not, it will add them...
        /// </summary>
        /// <param name="userUrlUrlGroupManagement"></param>
        /// <param name="dc"></param>
        /// <param name="user"></param>
        /// <returns></returns>
        public static UserUrlUrlGroupManagementVM SaveAssociatedUrlsForProhibitedUrlGroup(UserUrlUrlGroupManagementVM userUrlUrlGroupManagement, ZalroniaDataContext dc, string user)
        {
            // Urls are chosen by name. The placeholder "No Urls Assigned" is skipped, and names
            // that match no url are ignored.
            var prohibitedUrlGroup = dc.ProhibitedUrlGroups.FirstOrDefault(u => u.UrlGroupName == userUrlUrlGroupManagement.UrlGroupName);
            if (prohibitedUrlGroup != null)
            {
                // Ok, let us set the id
                userUrlUrlGroupManagement.UrlGroupId = prohibitedUrlGroup.Id;

                // Is there a selection lsit for urls...
                if (userUrlUrlGroupManagement.UrlGroupsSelectedUrls != null && userUrlUrlGroupManagement.UrlGroupsSelectedUrls.Count > 0)
                {
                    // Loop in the urls...
                    foreach (var urlName in userUrlUrlGroupManagement.UrlGroupsSelectedUrls)
                    {
                        // There is a dummy record, ignore as this is where there are no urls attached
                        if (urlName != "No Urls Assigned")
                        {
                            // Get the url
                            var urlGroup = dc.ProhibitedUrls.FirstOrDefault(g => g.UrlName == urlName);
                            if (urlGroup != null)
                            {
                                // Create a record
                                var userUrlUrlGroup = dc.ProhibitedUrlUrlGroups.FirstOrDefault(p => p.ProhibitedUrlGroupId == prohibitedUrlGroup.Id && p.ProhibitedUrlId == urlGroup.Id);
                                if (userUrlUrlGroup == null)
                                {
                                    userUrlUrlGroup = new ProhibitedUrlUrlGroup
                                    {
                                        Created = System.DateTime.Now,
                                        CreatedBy = user,
                                        LastModified = System.DateTime.Now,
                                        LastModifiedBy = user,
                                        Deleted = false,
                                        ProhibitedUrlGroupId = prohibitedUrlGroup.Id,
                                        ProhibitedUrlId = urlGroup.Id
                                    };
                                    dc.ProhibitedUrlUrlGroups.InsertOnSubmit(userUrlUrlGroup);
                                }
                                else
                                {
                                    if (userUrlUrlGroup.Deleted == true)
                                        userUrlUrlGroup.Deleted = false;
                                    userUrlUrlGroup.LastModified = System.DateTime.Now;
                                    userUrlUrlGroup.LastModifiedBy = user;
                                }
                                dc.SubmitChanges();
                            }
                        }
                    }
                }


                // Get the existing urls associated to this urlGroup
                var existingUrlGroupUrls = dc.ProhibitedUrlUrlGroups.Where(u => u.ProhibitedUrlGroupId == prohibitedUrlGroup.Id).Select(u => u.ProhibitedUrlId).Distinct().ToList();

                // Ok, loop in the existing urls, and see if the url is missing from the 
                // selected urls that came back, if so, delete...
                if (existingUrlGroupUrls != null)
                {
                    // The existing list can include a null url id, which is skipped below. Removal
                    // compares url names against UrlGroupsSelectedUrls, which must not be null.
                    foreach (var urlGroupUrl in existingUrlGroupUrls)
                    {
                        // Is there a value?
                        if (urlGroupUrl != null)
                        {
                            // Get the url
                            var urlGroup = dc.ProhibitedUrls.FirstOrDefault(g => g.Id == urlGroupUrl);
                            if (urlGroup != null)
                            {
                                if (!userUrlUrlGroupManagement.UrlGroupsSelectedUrls.Contains(urlGroup.UrlName))
                                {
                                    // Yep, delete the record
                                    var userUrlUrlGroup = dc.ProhibitedUrlUrlGroups.FirstOrDefault(p => p.ProhibitedUrlGroupId == prohibitedUrlGroup.Id && p.ProhibitedUrlId == urlGroupUrl);
                                    userUrlUrlGroup.Deleted = true;
                                    userUrlUrlGroup.LastModified = System.DateTime.Now;
                                    userUrlUrlGroup.LastModifiedBy = user;
                                    dc.SubmitChanges();
                                }
                            }
                        }
                    }
                }
            }
            return userUrlUrlGroupManagement;
        }

        /// <summary>
        /// THis will delete 
        /// - the user urlGroup from the system...
        /// </summary>
        /// <param name="userUrlUrlGroupManagement"></param>
        /// <param name="dc"></param>
        /// <param name="user"></param>
        public static void DeleteUrlGroupAndAssociatedData(UserUrlUrlGroupManagementVM userUrlUrlGroupManagement, ZalroniaDataContext dc, string user)
        {
            // Get the user urlGroup
            var urlGroup = dc.ProhibitedUrlGroups.FirstOrDefault(u => u.UrlGroupName == userUrlUrlGroupManagement.UrlGroupName);
            // Soft-deletes in three steps, each submitted on its own: user links, then membership
            // rows, then the group. A failure midway leaves the earlier steps saved while the
            // group stays live. Links are matched on group id only, so rows that also carry a url
            // id are cleared too. The urls themselves are left as they are.
            if (urlGroup != null)
            {
                // Remove the user urlGroup and urlGroups
                var usersAndUrlGroups = dc.UserProhibitedUrlUrlGroups.Where(u => u.ProhibitedUrlGroupId == urlGroup.Id).ToList();
                if (usersAndUrlGroups != null)
                {
                    foreach (var uandg in usersAndUrlGroups)
                    {
                        // Deleted is only flipped when false, but the audit fields are refreshed
                        // on every matched row, including rows already deleted.
                        if (uandg.Deleted == false)
                            uandg.Deleted = true;
                        uandg.LastModified = System.DateTime.Now;
                        uandg.LastModifiedBy = user;
                    }
                }
                dc.SubmitChanges();

                // Membership rows are read after the user links have been submitted, so each step
                // sees the committed state of the one before.
                var urlGroupAndUrls = dc.ProhibitedUrlUrlGroups.Where(u => u.ProhibitedUrlGroupId == urlGroup.Id).ToList();
                if (urlGroupAndUrls != null)
                {
                    foreach (var ganda in urlGroupAndUrls)
                    {
                        if (ganda.Deleted == false)
                            ganda.Deleted = true;
                        ganda.LastModified = System.DateTime.Now;
                        ganda.LastModifiedBy = user;
                    }
                }
                dc.SubmitChanges();

                // Remove the user urlGroup - soft delete...
                if (urlGroup.Deleted == false)
                    urlGroup.Deleted = true;
                urlGroup.LastModified = System.DateTime.Now;
                urlGroup.LastModifiedBy = user;
                // The group row is marked last, so the links and memberships are already cleared
                // by the time it disappears from the lists.
                dc.SubmitChanges();
            }
        }

        /// <summary>
        /// THis will delete 
        /// - the user url from the system...
        /// </summary>
        /// <param name="userUrlUrlGroupManagement"></param>
        /// <param name="dc"></param>
        /// <param name="user"></param>
        public static void DeleteUrlAndAssociatedData(UserUrlUrlGroupManagementVM userUrlUrlGroupManagement, ZalroniaDataContext dc, string user)
        {
            // Get the user url  
            var url = dc.ProhibitedUrls.FirstOrDefault(u => u.UrlName == userUrlUrlGroupManagement.UrlName);
            // Same three-step order as for groups: user links, then membership rows, then the url,
            // each submitted separately. Rows are matched on url id only, so links that also carry
            // a group id are cleared too.
            if (url != null)
            {
                // Remove the users and urls
                var usersAndUrls = dc.UserProhibitedUrlUrlGroups.Where(u => u.ProhibitedUrlId == url.Id).ToList();
                if (usersAndUrls != null)
                {
                    foreach (var uandu in usersAndUrls)
                    {
                        if (uandu.Deleted == false)
                            uandu.Deleted = true;
                        uandu.LastModified = System.DateTime.Now;
                        uandu.LastModifiedBy = user;
                    }
                }
                dc.SubmitChanges();

                // Remove the urlGroup urls
                var urlGroupAndUrls = dc.ProhibitedUrlUrlGroups.Where(u => u.ProhibitedUrlId == url.Id).ToList();
                if (urlGroupAndUrls != null)
                {
                    foreach (var ganda in urlGroupAndUrls)
                    {
                        if (ganda.Deleted == false)
                            ganda.Deleted = true;
                        ganda.LastModified = System.DateTime.Now;
                        ganda.LastModifiedBy = user;
                    }
                }
                dc.SubmitChanges();


                // Remove the user url (soft delete)
                if (url.Deleted == false)
                    url.Deleted = true;
                url.LastModified = System.DateTime.Now;
                url.LastModifiedBy = user;
                // The url row is marked last, after every link row that points at it.
                dc.SubmitChanges();
            }
        }


        #region PRIVATE METHODS

        /// <summary>
        /// This method returns the built search integer
        /// and will check that the number is in correct 
        /// format, if not, zero is returned out of the
        /// method...
        /// </summary>
        /// <param name="criteria"></param>
        /// <param name="searchParam"></param>
        /// <returns></returns>
        private static int GetSearchId(string criteria, string searchParam)
        {
            // searchParam must have the form "type|id" and must contain a '|'. Without one,
            // IndexOf returns -1 and Substring(0, -1) throws. With criteria "url", the value
            // "url|42" gives 42 and "group|42" gives 0. "url|abc" also gives 0, because a failed
            // TryParse leaves id at zero.
            if (!string.IsNullOrEmpty(searchParam))
            {
                // isolate which type to see if the same has been sent back in the lookup
                var lookupType = searchParam.Substring(0, searchParam.IndexOf('|'));

                // if not the same, no point continuing...
                if (criteria != lookupType)
                    return 0;

                // get the id from the searchParam
                var id = 0;

                // Try and parse it
                int.TryParse(searchParam.Substring(searchParam.IndexOf('|') + 1), out id);

                return id;
            }
            return 0;
        }

        private static void AddItemsToUrlList(List<string> prohibitedUrlList, string url, ZalroniaDataContext dc)
        {
            // Empty urls are skipped before Substring(0, 1), which would throw on an empty string.
            // "Reports/Index" becomes "/reports/index" and "/Admin" becomes "/admin".
            if (!string.IsNullOrEmpty(url) && !prohibitedUrlList.Contains(url))
            {
                // Add urls that need to be blocked...
                if (url.Substring(0, 1) != "/")
                {
                    prohibitedUrlList.Add("/" + url.ToLower());
                }
                else
                {
                    prohibitedUrlList.Add(url.ToLower());
                }
            }
        }

        /// <summary>
        /// Only urls that are not soft-deleted are added. A link row that carries only a group id
        /// finds no url here and adds nothing; the group's urls are handled by the caller.
        /// </summary>
        private static void AddItemsToUrlList(List<string> prohibitedUrlList, UserProhibitedUrlUrlGroup item, ZalroniaDataContext dc)
        {
            // get the url
            var prohibitedUrl = dc.ProhibitedUrls.FirstOrDefault(x => x.Deleted == false && x.Id == item.ProhibitedUrlId);

            if (prohibitedUrl != null && !string.IsNullOrEmpty(prohibitedUrl.Url) && !prohibitedUrlList.Contains(prohibitedUrl.Url))
            {
                // Add urls that need to be blocked...
                if (prohibitedUrl.Url.Substring(0, 1) != "/")
                {
                    prohibitedUrlList.Add("/" + prohibitedUrl.Url.ToLower());
                }
                else
                {
                    prohibitedUrlList.Add(prohibitedUrl.Url.ToLower());
                }
            }
        }

        /// <summary>
        /// Same rule for group membership rows: a soft-deleted url or a row without a matching url
        /// adds nothing. "Reports/Index" still becomes "/reports/index".
        /// </summary>
        private static void AddItemsToUrlList(List<string> prohibitedUrlList, ProhibitedUrlUrlGroup item, ZalroniaDataContext dc)
        {
            // get the url
            var prohibitedUrl = dc.ProhibitedUrls.FirstOrDefault(x => x.Deleted == false && x.Id == item.ProhibitedUrlId);

            if (prohibitedUrl != null && !string.IsNullOrEmpty(prohibitedUrl.Url) && !prohibitedUrlList.Contains(prohibitedUrl.Url))
            {
                // Add urls that need to be blocked...
                if (prohibitedUrl.Url.Substring(0, 1) != "/")
                {
                    prohibitedUrlList.Add("/" + prohibitedUrl.Url.ToLower());
                }
                else
                {
                    prohibitedUrlList.Add(prohibitedUrl.Url.ToLower());
                }
            }
        }

        #endregion


    }


}
