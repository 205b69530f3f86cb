/*
 * Holds a list of users, each with a username, session id and last-active time; the list starts
 * empty rather than null.
 */
using System;
using System.Collections.Generic;

namespace FenbeNia
{
    public class MembershipActiveUsers
    {
        public List<User> Users { get; set; }

        public MembershipActiveUsers()
        {
            this.Users = new List<User>();
        }
        public class User
        {
            public string Username { get; set; }
            public string SessionId { get; set; }
            public DateTime LastActive { get; set; }
        }
    }
}
