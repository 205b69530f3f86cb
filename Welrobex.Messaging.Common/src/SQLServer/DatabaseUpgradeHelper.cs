/*
 * Upgrades a SQL Server messaging schema in place by running four T-SQL batches, one after
 * another, over a single connection. The first two batches walk every user table whose name ends
 * in Journal: the first adds and drops columns, and the second creates indexes on them. The third
 * fills in Processed on older journal rows, and the fourth creates or extends the failed-inbound
 * table and adds two columns to one inbound journal table. Each column, index and table change
 * first checks the system catalog, so running the upgrade again skips work that is already done.
 * The batches must run in this order, because the indexes and the backfill use columns that the
 * first batch adds.
 */
using System;
using System.Data.SqlClient;
using log4net;

namespace Welrobex.Messaging.Common.SQLServer {
    /// <summary>
    /// Holds only the static Run entry point and keeps no state between calls.
    /// </summary>
    public class DatabaseUpgradeHelper {

        /// <summary>
        /// Runs the four upgrade batches against the database named by ConnectionString, writing a
        /// progress line to the console before each one. It returns nothing. An exception from any
        /// batch leaves Run before the later batches and before the completion message.
        /// </summary>
        public static void Run(string ConnectionString) { 

            // Walks the journal tables with a cursor over sysobjects. Because '_' is a LIKE
            // wildcard, '%_Journal' matches any user table whose name ends in Journal with at
            // least one character before it. For each table it drops MessageUID and
            // DeviceIdenifier if they are present, then picks a branch by the lowercased name.
            // Names containing inbound get four nullable columns, other names without tracking get
            // three, and tracking names get none. For example, Orders_Inbound_Journal takes the
            // first branch, Orders_Journal the second and Orders_Tracking_Journal neither.
            string journalColumnsSql = @"SET NOCOUNT ON;  

                DECLARE @journal_name nvarchar(256)
                DECLARE @SQL nvarchar(max)
    
                DECLARE journal_cursor CURSOR FOR   
                SELECT [Name] 
                FROM sysobjects 
                WHERE OBJECTPROPERTY(id, N'IsUserTable') = 1 AND (NAME like '%_Journal')

                OPEN journal_cursor  
                FETCH NEXT FROM journal_cursor   
                INTO @journal_name  

                WHILE @@FETCH_STATUS = 0  
                BEGIN  
                    IF EXISTS(SELECT 1 FROM sys.columns 
                                WHERE Name = N'MessageUID'
                                AND Object_ID = Object_ID(@journal_name))
	                BEGIN
							SET @SQL = 'ALTER TABLE [' + @journal_name + '] DROP COLUMN MessageUID'
		                    EXECUTE sp_executesql @SQL
					END

					IF EXISTS(SELECT 1 FROM sys.columns 
                                WHERE Name = N'DeviceIdenifier'
                                AND Object_ID = Object_ID(@journal_name))
	                BEGIN
							SET @SQL = 'ALTER TABLE [' + @journal_name + '] DROP COLUMN DeviceIdenifier'
		                    EXECUTE sp_executesql @SQL
					END
                    if (lower(@journal_name) LIKE '%inbound%')
                    BEGIN
	                    IF NOT EXISTS(SELECT 1 FROM sys.columns 
                                WHERE Name = N'Id_InTheServerInboundMessageTable'
                                AND Object_ID = Object_ID(@journal_name))
	                    BEGIN
		                    SET @SQL = 'ALTER TABLE [' + @journal_name + '] ADD Id_InTheServerInboundMessageTable BIGINT NULL' + CHAR(13)
		                    EXECUTE sp_executesql @SQL
	                    END

                        IF NOT EXISTS(SELECT 1 FROM sys.columns 
                                WHERE Name = N'SourceMQBridgeRequestId'
                                AND Object_ID = Object_ID(@journal_name))
	                    BEGIN
		                    SET @SQL = 'ALTER TABLE [' + @journal_name + '] ADD SourceMQBridgeRequestId varchar(128) NULL' + CHAR(13)
		                    EXECUTE sp_executesql @SQL
	                    END

	                    IF NOT EXISTS(SELECT 1 FROM sys.columns 
                                WHERE Name = N'Processed'
                                AND Object_ID = Object_ID(@journal_name))
	                    BEGIN
		                    SET @SQL = 'ALTER TABLE [' + @journal_name + '] ADD Processed DateTime NULL' + CHAR(13)
		                    EXECUTE sp_executesql @SQL
	                    END


	                    IF NOT EXISTS(SELECT 1 FROM sys.columns 
                                WHERE Name = N'DeviceIdentifier'
                                AND Object_ID = Object_ID(@journal_name))
	                    BEGIN
		                    SET @SQL = 'ALTER TABLE [' + @journal_name + '] ADD DeviceIdentifier varchar(128) NULL' + CHAR(13)
		                    EXECUTE sp_executesql @SQL
	                    END
                        
                    END
                    ELSE
                    if (NOT(lower(@journal_name) LIKE '%tracking%'))
                    BEGIN

                        IF NOT EXISTS(SELECT 1 FROM sys.columns 
                                WHERE Name = N'Id_InTheServerOutboundMessageTable'
                                AND Object_ID = Object_ID(@journal_name))
	                    BEGIN
		                    SET @SQL = 'ALTER TABLE [' + @journal_name + '] ADD Id_InTheServerOutboundMessageTable BIGINT NULL' + CHAR(13)
		                    EXECUTE sp_executesql @SQL
	                    END

                        IF NOT EXISTS(SELECT 1 FROM sys.columns 
                                WHERE Name = N'DestinationMQBridgeRequest'
                                AND Object_ID = Object_ID(@journal_name))
	                    BEGIN
		                    SET @SQL = 'ALTER TABLE [' + @journal_name + '] ADD DestinationMQBridgeRequest varchar(128) NULL' + CHAR(13)
		                    EXECUTE sp_executesql @SQL
	                    END

	                    IF NOT EXISTS(SELECT 1 FROM sys.columns 
                                WHERE Name = N'Processed'
                                AND Object_ID = Object_ID(@journal_name))
	                    BEGIN
		                    SET @SQL = 'ALTER TABLE [' + @journal_name + '] ADD Processed DateTime NULL' + CHAR(13)
		                    EXECUTE sp_executesql @SQL
	                    END

                    END

                    FETCH NEXT FROM journal_cursor   
                    INTO @journal_name  
                END 
  
                CLOSE journal_cursor;  
                DEALLOCATE journal_cursor";

            // Creates nonclustered indexes named after the table plus an underscore and the
            // column, for example Orders_Inbound_Journal_Label. Each CREATE sits inside an IF NOT
            // EXISTS on sys.indexes, so a rerun skips indexes already present. Label and Created
            // are indexed on every matched table, so each table is expected to have those columns.
            // Processed is indexed only when the name lacks tracking. The branch indexes follow
            // the same inbound versus non-tracking split as the column batch, and the table name
            // is spliced into dynamic SQL because CREATE INDEX cannot take it as a variable.
            string journalIndexesSql = @"
                DECLARE @journal_name nvarchar(256)
                DECLARE @SQL nvarchar(max)
    
                DECLARE journal_cursor CURSOR FOR   
                SELECT [Name] 
                FROM sysobjects 
                WHERE OBJECTPROPERTY(id, N'IsUserTable') = 1 AND (NAME like '%_Journal')

                OPEN journal_cursor  
                FETCH NEXT FROM journal_cursor   
                INTO @journal_name  

                WHILE @@FETCH_STATUS = 0  
                BEGIN  

                    SET @SQL = 'if NOT exists(SELECT * FROM sys.indexes WHERE name='''  + @journal_name + '_Label'' AND object_id = OBJECT_ID(''' + @journal_name + '''))
                    BEGIN 
                    CREATE NONCLUSTERED INDEX ['  + @journal_name + '_Label] ON [' + @journal_name + ']
                    (
	                    [Label] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                    END'

	                EXECUTE sp_executesql @SQL
	                	                
                    SET @SQL = 'if NOT exists(SELECT * FROM sys.indexes WHERE name='''  + @journal_name + '_Processed'' AND object_id = OBJECT_ID(''' + @journal_name + '''))
                    BEGIN 
                    CREATE NONCLUSTERED INDEX ['  + @journal_name + '_Processed] ON [' + @journal_name + ']
                    (
	                    [Processed] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                    END'

                    if (NOT(lower(@journal_name) LIKE '%tracking%'))
	                EXECUTE sp_executesql @SQL

                    SET @SQL = 'if NOT exists(SELECT * FROM sys.indexes WHERE name='''  + @journal_name + '_Created'' AND object_id = OBJECT_ID(''' + @journal_name + '''))
                    BEGIN 
                    CREATE NONCLUSTERED INDEX ['  + @journal_name + '_Created] ON [' + @journal_name + ']
                    (
	                    [Created] ASC
                    )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                    END'

	                EXECUTE sp_executesql @SQL


                    if (lower(@journal_name) LIKE '%inbound%')
                    BEGIN

                        SET @SQL = 'if NOT exists(SELECT * FROM sys.indexes WHERE name='''  + @journal_name + '_Id_InTheServerInboundMessageTable'' AND object_id = OBJECT_ID(''' + @journal_name + '''))
                        BEGIN 
                        CREATE NONCLUSTERED INDEX ['  + @journal_name + '_Id_InTheServerInboundMessageTable] ON [' + @journal_name + ']
                        (
	                        [Id_InTheServerInboundMessageTable] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END'

	                    EXECUTE sp_executesql @SQL

                        SET @SQL = 'if NOT exists(SELECT * FROM sys.indexes WHERE name='''  + @journal_name + '_SourceMQBridgeRequestId'' AND object_id = OBJECT_ID(''' + @journal_name + '''))
                        BEGIN 
                        CREATE NONCLUSTERED INDEX ['  + @journal_name + '_SourceMQBridgeRequestId] ON [' + @journal_name + ']
                        (
	                        [SourceMQBridgeRequestId] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END'

	                    EXECUTE sp_executesql @SQL

                        SET @SQL = 'if NOT exists(SELECT * FROM sys.indexes WHERE name='''  + @journal_name + '_DeviceIdentifier'' AND object_id = OBJECT_ID(''' + @journal_name + '''))
                        BEGIN 
                        CREATE NONCLUSTERED INDEX ['  + @journal_name + '_DeviceIdentifier] ON [' + @journal_name + ']
                        (
	                        [DeviceIdentifier] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END'

	                    EXECUTE sp_executesql @SQL


                    END 
                    ELSE
                    if (NOT(lower(@journal_name) LIKE '%tracking%'))
                    BEGIN 

                        SET @SQL = 'if NOT exists(SELECT * FROM sys.indexes WHERE name='''  + @journal_name + '_Id_InTheServerOutboundMessageTable'' AND object_id = OBJECT_ID(''' + @journal_name + '''))
                        BEGIN 
                        CREATE NONCLUSTERED INDEX ['  + @journal_name + '_Id_InTheServerOutboundMessageTable] ON [' + @journal_name + ']
                        (
	                        [Id_InTheServerOutboundMessageTable] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END'

	                    EXECUTE sp_executesql @SQL

                        SET @SQL = 'if NOT exists(SELECT * FROM sys.indexes WHERE name='''  + @journal_name + '_DestinationMQBridgeRequest'' AND object_id = OBJECT_ID(''' + @journal_name + '''))
                        BEGIN 
                        CREATE NONCLUSTERED INDEX ['  + @journal_name + '_DestinationMQBridgeRequest] ON [' + @journal_name + ']
                        (
	                        [DestinationMQBridgeRequest] ASC
                        )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END'

	                    EXECUTE sp_executesql @SQL

                    END

	                
                    
	                FETCH NEXT FROM journal_cursor   
                    INTO @journal_name  
                END 
  
                CLOSE journal_cursor;  
                DEALLOCATE journal_cursor";

            // For each inbound or non-tracking journal, finds the lowest Id whose Processed is
            // set. It then stamps every row below that Id with Processed 2000-01-01 and the
            // request column __PreUpgrade, overwriting whatever those rows held. Example: for Ids
            // 1 to 10 with Processed first set at Id 7, rows 1 to 6 are updated, while a null
            // Processed on rows 8 to 10 stays null. A table with no processed row is left
            // untouched. After one run the lowest processed Id is the table's lowest Id, so a
            // rerun updates nothing.
            string markPreUpgradeProcessedSql = @"
                DECLARE @journal_name nvarchar(256)
                DECLARE @SQL nvarchar(max)
    
                DECLARE journal_cursor CURSOR FOR   
                SELECT [Name] 
                FROM sysobjects 
                WHERE OBJECTPROPERTY(id, N'IsUserTable') = 1 AND (NAME like '%_Journal')

                OPEN journal_cursor  
                FETCH NEXT FROM journal_cursor   
                INTO @journal_name  

                WHILE @@FETCH_STATUS = 0  
                BEGIN  
                    
                    if (lower(@journal_name) LIKE '%inbound%')
                    BEGIN

                        SET @SQL = 'if exists 
	                                    (SELECT TOP 1 Processed 
	                                     FROM [' + @journal_name + ']
	                                     WHERE NOT Processed IS NULL)
                                    BEGIN 
	                                    UPDATE [' + @journal_name + ']
	                                    SET Processed = ''2000-01-01 00:00:00.000'', 
		                                    [SourceMQBridgeRequestId] = ''__PreUpgrade''
	                                    WHERE Id < (
	                                    Select TOP 1 Id
	                                      FROM [' + @journal_name + ']
	                                      WHERE NOT Processed IS NULL
	                                      ORDER BY Id ASC)
                                    END'
    
                        EXECUTE sp_executesql @SQL
                    END 
                    ELSE
                    if (NOT(lower(@journal_name) LIKE '%tracking%'))
                    BEGIN 

                        SET @SQL = 'if exists 
	                                    (SELECT TOP 1 Processed 
	                                     FROM [' + @journal_name + ']
	                                     WHERE NOT Processed IS NULL)
                                    BEGIN 
	                                    UPDATE [' + @journal_name + ']
	                                    SET Processed = ''2000-01-01 00:00:00.000'', 
		                                    [DestinationMQBridgeRequest] = ''__PreUpgrade''
	                                    WHERE Id < (
	                                    Select TOP 1 Id
	                                      FROM [' + @journal_name + ']
	                                      WHERE NOT Processed IS NULL
	                                      ORDER BY Id ASC)
                                    END'
    
                        EXECUTE sp_executesql @SQL

                    END

	                FETCH NEXT FROM journal_cursor   
                    INTO @journal_name  
                END 
  
                CLOSE journal_cursor;  
                DEALLOCATE journal_cursor";

            // The failed-inbound table is created with its full column set. The per-column checks
            // after the create add any columns that are missing from a table created earlier with
            // fewer columns. The last two checks alter Zalronia_Inbound_Journal by name. If that
            // table does not exist, Object_ID returns NULL, the NOT EXISTS test passes, and the
            // ALTER raises an error. ReprocessWithoutValidation has a default of 0, but the column
            // is nullable and the ALTER adds no WITH VALUES, so rows that already exist keep NULL;
            // only new rows get 0.
            string inboundFailedTableSql = @"DECLARE @SQL nvarchar(max)

                IF NOT EXISTS(SELECT 1 FROM sysobjects WHERE Name = N'Zalronia_Inbound_Failed' and xtype='U')                    
                    BEGIN
                        CREATE TABLE [dbo].[Zalronia_Inbound_Failed](
	                        [Id] [bigint] IDENTITY(1,1) NOT NULL,
	                        [Created] [datetime] NULL,
	                        [Expires] [datetime] NULL,
	                        [Label] [varchar](255) NULL,
	                        [Body] [varbinary](max) NULL,
	                        [Id_InTheServerInboundMessageTable] [bigint] NULL,
	                        [Id_InTheServerInboundJournalMessageTable] [bigint] NULL,
	                        [SourceMQBridgeRequestId] [varchar](128) NULL,
	                        [DeviceIdentifier] [varchar](128) NULL,
	                        [ValidationError] [nvarchar](max) NULL,
	                        [ExceptionMessage] [nvarchar](max) NULL,
	                        [ExceptionDetail] [nvarchar](max) NULL,
                         CONSTRAINT [PK_Zalronia_Inbound_Failed] PRIMARY KEY CLUSTERED 
                         (
	                        [Id] ASC
                         )WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, IGNORE_DUP_KEY = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                         ) ON [PRIMARY] TEXTIMAGE_ON [PRIMARY]
                    END

             IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'Id_InTheServerInboundMessageTable'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Failed'))
	            BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Failed] ADD Id_InTheServerInboundMessageTable bigint	NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END
             IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'Id_InTheServerInboundJournalMessageTable'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Failed'))
	            BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Failed] ADD Id_InTheServerInboundJournalMessageTable bigint NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END
             IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'SourceMQBridgeRequestId'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Failed'))
	            BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Failed] ADD SourceMQBridgeRequestId varchar(128)	NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END
             IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'DeviceIdentifier'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Failed'))
	            BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Failed] ADD DeviceIdentifier varchar(128) NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END
             IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'ValidationError'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Failed'))
	            BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Failed] ADD ValidationError nvarchar(MAX) NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END
             IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'ExceptionMessage'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Failed'))
	            BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Failed] ADD ExceptionMessage nvarchar(MAX) NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END
             IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'ExceptionDetail'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Failed'))
	            BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Failed] ADD ExceptionDetail	nvarchar(MAX) NULL' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END


                IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'OutcomeDescription'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Journal'))
	            BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Journal] ADD [OutcomeDescription] [nvarchar](max)' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END

                IF NOT EXISTS(SELECT 1 FROM sys.columns 
                    WHERE Name = N'ReprocessWithoutValidation'
                    AND Object_ID = Object_ID('Zalronia_Inbound_Journal'))
	            BEGIN
                    SET @SQL = 'ALTER TABLE [Zalronia_Inbound_Journal] ADD [ReprocessWithoutValidation] bit default 0' + CHAR(13)

                    EXECUTE sp_executesql @SQL
                END
";

            // One connection serves all four commands, and no transaction wraps them, so changes
            // made before a failing batch stay in place. The using block disposes the connection
            // whether Run finishes or throws.
            using (SqlConnection cn = new SqlConnection(ConnectionString)) {
                // Each message is written before its batch starts, so the last line on the console
                // before an error names the batch that was running.
                Console.WriteLine("Adding Improved Journalling Support.");
                // Each batch gets its own SqlCommand, disposed as soon as that batch has run.
                using (SqlCommand cmd = cn.CreateCommand()) {
                    // Only this batch starts with SET NOCOUNT ON, which suppresses row-count
                    // messages and does not change what the schema statements do.
                    cmd.CommandText = journalColumnsSql;
                    // The connection is opened once here, after the first command is set up and
                    // before anything executes. Every later command reuses it while it is still
                    // open.
                    cn.Open();
                    // Altering, indexing or updating large journal tables can take longer than
                    // the default timeout, so each command waits without a time limit.
                    cmd.CommandTimeout = 0;
                    // This batch must complete before the index and backfill batches, whose
                    // statements name the Processed, DeviceIdentifier and request columns added
                    // here.
                    cmd.ExecuteNonQuery();
                }

                Console.WriteLine("Adding Indexes For Improved Speed.");
                // The connection opened for the first command is still open, so this command only
                // needs its text and timeout set.
                using (SqlCommand cmd = cn.CreateCommand()) {
                    cmd.CommandText = journalIndexesSql;
                    cmd.CommandTimeout = 0;
                    // Each index statement checks sys.indexes first, so running this batch against
                    // tables indexed on an earlier run creates nothing new.
                    cmd.ExecuteNonQuery();
                }

                // The date in this message is the same literal that the backfill writes, so rows
                // marked by this step carry that Processed value together with the __PreUpgrade
                // request value.
                Console.WriteLine("Mark pre-upgrade data as processed on '2000-01-01 00:00:00.000' that would otherwise not get noted as processed.");
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    // This batch reads and writes Processed, SourceMQBridgeRequestId,
                    // DestinationMQBridgeRequest and Id, so it runs after the column batch has
                    // added the first three.
                    cmd.CommandText = markPreUpgradeProcessedSql;
                    cmd.CommandTimeout = 0;
                    // The number of rows changed is not reported; the return value of
                    // ExecuteNonQuery is discarded here as in the other batches.
                    cmd.ExecuteNonQuery();
                }


                // This batch runs last. Its two closing ALTERs name one inbound journal table
                // directly rather than going through the cursor, so an error there arrives after
                // all the journal work above has already been applied.
                Console.WriteLine("Upgrade to JIRA WSFIVE_8383 Schema. Upgrade the  Inbound failed queue.");
                using (SqlCommand cmd = cn.CreateCommand())
                {
                    // Unlike the three journal batches, this one uses no cursor. It works on fixed
                    // table names, creating the failed-inbound table first and then checking each
                    // of its columns.
                    cmd.CommandText = inboundFailedTableSql;
                    cmd.CommandTimeout = 0;
                    cmd.ExecuteNonQuery();
                }


                // The connection is closed here and disposed again when the using block ends. The
                // completion message below prints only if all four ExecuteNonQuery calls returned
                // without throwing.
                cn.Close();
                // This line is reached only after every batch has finished, so its absence from
                // the console output means a batch raised an error.
                Console.WriteLine("UPGRADES COMPLETED");
            }
            }
    }
}
