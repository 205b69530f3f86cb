/*
 * Copies one row of inbound message metadata from a SqlDataReader into a MetaData_MessageProperty,
 * creating the object when the caller passes null.
 */
using System;
using System.Data.SqlClient;

namespace FenbeNia.Messaging
{
    public class MetaData_MessageProperty_Helper
    {
        /// <summary>
        /// Reads the row the reader currently points at. Every named column must exist in the
        /// result set, because the reader's string indexer throws for an unknown name. A DBNull
        /// column leaves that property unchanged, so an object reused across rows keeps values from
        /// earlier rows.
        /// </summary>
        public static void Populate_MessageQueueInboundMetaData_FromDataReader(SqlDataReader dr, bool NotAllDetails, ref MetaData_MessageProperty MetaData)
        {
            if (MetaData == null)
            {
                // Passing MetaData by ref lets the caller receive this new instance.
                MetaData = new MetaData_MessageProperty();
            }

            //Valid for ALL Message Types:
            if (dr["Created"] != DBNull.Value)
            {
                MetaData.Created = Convert.ToDateTime(dr["Created"]);
            }
            if (dr["VehicleScheduleId"] != DBNull.Value)
            {
                // Numeric and boolean columns go through their string form to ParseHelper rather
                // than being cast directly.
                MetaData.VehicleScheduleId = ParseHelper.TryParseLong(dr["VehicleScheduleId"].ToString());
            }
            if (dr["VehicleRegistration"] != DBNull.Value)
            {
                MetaData.VehicleRegistration = Convert.ToString(dr["VehicleRegistration"]);
            }
            if (dr["VehicleId"] != DBNull.Value)
            {
                MetaData.VehicleId = ParseHelper.TryParseInt32(dr["VehicleId"].ToString());
            }
            if (dr["DriverName"] != DBNull.Value)
            {
                MetaData.DriverName = Convert.ToString(dr["DriverName"]);
            }
            if (dr["LoggedIn"] != DBNull.Value)
            {
                MetaData.LoggedIn = ParseHelper.ParseBool(dr["LoggedIn"].ToString());
            }
            if (dr["AdditionalData"] != DBNull.Value)
            {
                MetaData.AdditionalData = Convert.ToString(dr["AdditionalData"]);
            }
            if (dr["TicketNumber"] != DBNull.Value)
            {
                MetaData.TicketNumber = Convert.ToString(dr["TicketNumber"]);
            }
            if (dr["TicketId"] != DBNull.Value)
            {
                MetaData.TicketId = dr["TicketId"].ToString();
            }
            if (dr["TicketTypeId"] != DBNull.Value)
            {
                MetaData.TicketTypeId = dr["TicketTypeId"].ToString();
            }
            if (dr["CurrentLoggedInTypeId"] != DBNull.Value)
            {
                MetaData.CurrentLoggedInTypeId = ParseHelper.TryParseInt32(dr["CurrentLoggedInTypeId"].ToString());
            }
        }
    }
}
