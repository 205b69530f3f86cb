using System.Data.SqlClient;

namespace FenbeNia.Messaging.Shared
{
    /// <summary>
    /// Builds the user list messages for the handhelds from the website's membership tables,
    /// which the main database holds beside its own tables.
    /// </summary>
    public class UserMessageHelper
    {
        /// <summary>
        /// The named user, or every user when userName is null. The connection is opened here
        /// when it is closed, and left as it was found.
        /// </summary>
        public static Zalronia_UserList CreateMobileUserMessage(string userName, SqlConnection connection)
        {
            Zalronia_UserList returnList = new Zalronia_UserList();

            bool wasClosed = connection.State == System.Data.ConnectionState.Closed;
            if (wasClosed)
            {
                connection.Open();
            }
            try
            {
                using (var cmd = new SqlCommand("SELECT u.UserName, m.IsApproved, m.IsLockedOut FROM aspnet_Users u INNER JOIN aspnet_Membership m ON m.UserId = u.UserId WHERE @UserName IS NULL OR u.LoweredUserName = LOWER(@UserName) ORDER BY u.UserName", connection))
                {
                    cmd.Parameters.AddWithValue("@UserName", (object)userName ?? System.DBNull.Value);
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            returnList.Users.Add(new UserData()
                            {
                                UserName = reader.GetString(0),
                                Approved = reader.GetBoolean(1),
                                LockedOut = reader.GetBoolean(2),
                                Deleted = false
                            });
                        }
                    }
                }
            }
            finally
            {
                if (wasClosed)
                {
                    connection.Close();
                }
            }

            return returnList;
        }

        /// <summary>
        /// Tells the handhelds to remove the user; built from the name alone, so it can be sent
        /// after the user has gone.
        /// </summary>
        public static Zalronia_UserList CreateDeleteUserMessage(string userName)
        {
            Zalronia_UserList returnList = new Zalronia_UserList();
            returnList.Users.Add(new UserData() { UserName = userName, Deleted = true });
            return returnList;
        }
    }
}
