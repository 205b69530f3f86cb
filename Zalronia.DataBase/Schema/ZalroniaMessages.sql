-- Tables of the message queue database that WelteBex reads before anything in it makes them:
-- the inbound queue, its journal with the columns of the messaging schema upgrade
-- (Welrobex.Messaging.Common's DatabaseUpgradeHelper), and the failed-inbound queue, which also holds the journal
-- columns (Processed, OutcomeDescription, ReprocessWithoutValidation) that the journal's reader reads from its rows.
-- WelteBex adds the journal's metadata columns itself at start (WS5MessagingSQLSchemaUpgrade),
-- and each device's outbound queue and journal are made when first used.
-- Run it on an empty database named as the appservicemessagequeconn setting says; for the
-- SQL Server stand-in in stubs/SqlServer: mono SqlServerStandIn.exe <port> <data folder> --load ZalroniaMessages=<this file>
GO
CREATE TABLE [dbo].[Zalronia_Inbound](
  [Id] [bigint] NOT NULL IDENTITY (1,1) PRIMARY KEY,
  [Created] [datetime] NULL,
  [Expires] [datetime] NULL,
  [Label] [varchar](255) NULL,
  [Body] [varbinary](max) NULL
  )
GO
CREATE TABLE [dbo].[Zalronia_Inbound_Journal](
  [Id] [bigint] NOT NULL IDENTITY (1,1) PRIMARY KEY,
  [Created] [datetime] NULL,
  [Expires] [datetime] NULL,
  [Label] [varchar](255) NULL,
  [Id_InTheServerInboundMessageTable] [bigint] NULL,
  [SourceMQBridgeRequestId] [varchar](128) NULL,
  [Processed] [datetime] NULL,
  [Body] [varbinary](max) NULL,
  [DeviceIdentifier] [varchar](128) NULL,
  [OutcomeDescription] [nvarchar](max) NULL,
  [ReprocessWithoutValidation] [bit] NULL DEFAULT 0
  )
GO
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
  [Processed] [datetime] NULL,
  [OutcomeDescription] [nvarchar](max) NULL,
  [ReprocessWithoutValidation] [bit] NULL DEFAULT 0,
  [ValidationError] [nvarchar](max) NULL,
  [ExceptionMessage] [nvarchar](max) NULL,
  [ExceptionDetail] [nvarchar](max) NULL,
  CONSTRAINT [PK_Zalronia_Inbound_Failed] PRIMARY KEY ([Id])
  )
GO
