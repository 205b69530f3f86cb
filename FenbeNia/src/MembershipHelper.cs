/*
 * Looks up per-user data: a password hash from the context's GetUserInfo result, the user's active
 * location ids or codes from UserLocations, and a membership user's email or name through ASP.NET
 * Membership. On a miss or an empty user name, each method returns an empty string or an empty
 * list rather than null.
 */
using Zalronia.DataBase;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security;
using System.Web.Security;

namespace FenbeNia
{
    public class MembershipHelper 
    {
        public static string GetUserPasswordHash(string user, ZalroniaDataContext dc)
        {
            var result = dc.GetUserInfo(user);
            if (result != null)
            {
                var info = result.FirstOrDefault();
                return info != null ? info.Password : "";
            }
            else
            {
                return "";
            }
        }

		public static List<int> GetUserLocations(string user, ZalroniaDataContext dc)
		{
            if(string.IsNullOrEmpty(user))
            {
                return new List<int>();
            }
            else
            {
                // Both names are lowered before comparing, so "Bob" and "bob" get the same
                // locations; links or locations marked deleted are left out.
                return dc.UserLocations.Where(a => a.Deleted == false && a.Location != null && a.Username != null && a.Username.ToLower() == user.ToLower() && a.Location.Deleted == false).Select(a => a.LocationId.Value).ToList();
            }
		}

        public static List<string> GetUserLocationsAsString(string user,ZalroniaDataContext dc)
        {
            if(string.IsNullOrEmpty(user))
            {
                return new List<string>();
            }
            else
            {
                // Uses the same filter as GetUserLocations but returns location codes instead of
                // ids.
                return dc.UserLocations.Where(a => a.Deleted == false && a.Location != null && a.Username != null && a.Username.ToLower() == user.ToLower() && a.Location.Deleted == false).Select(a => a.Location.Code).ToList();
            }
           
        }
        public static string GetUserEmail(string user)
        {
            var result = Membership.GetUser(user);
            if (result != null)
            {
                return result.Email;
            }
            else
            {
                return "";
            }
        }

        internal static string GetUser()
        {
            // With no argument, Membership.GetUser() returns the signed-in user; when there is
            // none, an empty string is returned.
            var result = Membership.GetUser();
            if (result != null)
            {
                return result.UserName;
            }

            return "";
        }
    }
}
