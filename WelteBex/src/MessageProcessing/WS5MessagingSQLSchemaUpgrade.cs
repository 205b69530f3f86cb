/*
 * Upgrades the inbound journal table by opening a SQL Server connection from the given connection
 * string and running one T-SQL batch that adds twelve metadata columns covering vehicle, driver,
 * ticket, login and outcome details. Progress is written to the console before the batch and after
 * it succeeds.
 */
using System;
using System.Data.SqlClient;

namespace Zalronia.MobileMessageServer.MessageProcessing
{
    /// <summary>
    /// Adds optional metadata columns to Zalronia_Inbound_Journal. Each column is added only if
    /// sys.columns does not already list it for that table, so running this again on an upgraded
    /// database changes nothing.
    /// </summary>
    public class WS5MessagingSQLSchemaUpgrade
    {
        /// <summary>
        /// Any exception from opening the connection or running the batch propagates to the caller;
        /// the using blocks still dispose the command and connection.
        /// </summary>
        public static void Run(string ConnectionString)
        {
            // Each block builds its ALTER TABLE in @SQL and runs it through sp_executesql. The
            // guard matches only on column name and the table's Object_ID, so a column already
            // present under that name is left alone whatever its type. Eleven columns are declared
            // NULL; ReprocessWithoutValidation is a bit with default 0 instead. If the table
            // itself is missing, Object_ID gives NULL, the guard finds no row and the ALTER raises
            // an error.
            string sqlStr = @"DECLARE @SQL nvarchar(max)

                IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'VehicleScheduleId'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Journal'))
                BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Journal] ADD [VehicleScheduleId] [bigint] NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END

                IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'VehicleRegistration'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Journal'))
                BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Journal] ADD [VehicleRegistration] [nvarchar](50) NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END
                
                IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'VehicleId'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Journal'))
                BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Journal] ADD [VehicleId] [int] NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END

                IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'DriverName'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Journal'))
                BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Journal] ADD [DriverName] [nvarchar](256) NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END

                IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'LoggedIn'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Journal'))
                BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Journal] ADD [LoggedIn] [bit] NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END

                IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'AdditionalData'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Journal'))
                BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Journal] ADD [AdditionalData] [nvarchar](max) NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END
                IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'TicketNumber'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Journal'))
                BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Journal] ADD [TicketNumber] [nvarchar](64) NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END
                IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'TicketId'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Journal'))
                BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Journal] ADD [TicketId] [nvarchar](128) NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END

                IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'TicketTypeId'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Journal'))
                BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Journal] ADD [TicketTypeId] [int] NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END

                IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'CurrentLoggedInTypeId'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Journal'))
                BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Journal] ADD [CurrentLoggedInTypeId] [int] NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END

                IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'OutcomeDescription'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Journal'))
                BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Journal] ADD [OutcomeDescription] nvarchar(MAX) NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END

                IF NOT EXISTS(SELECT 1 FROM sys.columns
                    WHERE Name = N'ReprocessWithoutValidation'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Journal'))
                BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Journal] ADD [ReprocessWithoutValidation] bit default 0' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END ";

            using (SqlConnection cn = new SqlConnection(ConnectionString))
            {
                // Printed before the connection opens, so it appears even when the upgrade then
                // fails.
                Console.WriteLine("WS5 Specific Upgrades to JIRA WSFIVE_8383  WS5 Add support for inbound meta data in zalronia_Inbound_journal");
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    // The whole script goes in as one command text, so all twelve checks run in a
                    // single round trip; no CommandTimeout is set, so the SqlCommand default
                    // applies.
                    cmd.CommandText = sqlStr;
                    // Opening comes after the command is prepared; the command needs an open
                    // connection only when it executes.
                    cn.Open();
                    // The batch has no explicit transaction, so if a later ALTER fails, columns
                    // added by earlier blocks remain.
                    cmd.ExecuteNonQuery();
                }
                cn.Close();
                // Reached only when the batch completed without an exception.
                Console.WriteLine("UPGRADES COMPLETED");
            }



        }
    }
}
