-- Tables of the ZalroniaScheduler database, as the LINQ to SQL mapping of RenbeTix.ZalroniaSchedulerDataContext defines them.
-- Made by: mono SqlServerStandIn.exe --script RenbeTix.dll RenbeTix.ZalroniaSchedulerDataContext
-- Run it once on an empty database; on the SQL Server stand-in: --load ZalroniaScheduler=<this file>
GO
CREATE TABLE [dbo].[Jobs](
  [Id] Int NOT NULL IDENTITY,
  [ClientName] NVarChar(255),
  [ClientUrl] NVarChar(255),
  [Domain] NVarChar(255),
  [ReportName] NVarChar(255),
  [ReportType] NVarChar(50),
  [ReportTemplateId] Int,
  [EmailTo] NVarChar(MAX),
  [EmailCc] NVarChar(MAX),
  [EmailBcc] NVarChar(MAX),
  [EmailPriority] NVarChar(10),
  [Enabled] Bit,
  [Deleted] Bit,
  [CreatedOn] DateTime,
  [CreatedBy] NVarChar(50),
  CONSTRAINT [PK_dbo.Jobs] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[JobParams](
  [Id] Int NOT NULL IDENTITY,
  [JobId] Int NOT NULL,
  [Key] NVarChar(255),
  [Value] NVarChar(MAX),
  CONSTRAINT [PK_dbo.JobParams] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[JobQue](
  [Id] BigInt NOT NULL IDENTITY,
  [Sent] Bit,
  [SentDate] DateTime,
  [Source] Int,
  CONSTRAINT [PK_dbo.JobQue] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ReportQueue](
  [Id] BigInt NOT NULL IDENTITY,
  [ReportTypeId] Int NOT NULL,
  [ReportName] NVarChar(255),
  [Params] VarBinary(MAX),
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(50),
  [StartedDateTime] DateTime,
  [FinishedDateTime] DateTime,
  [CurrentCount] Int,
  [TotalCount] Int,
  [Message] NVarChar(MAX),
  [Cancelled] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(50),
  CONSTRAINT [PK_dbo.ReportQueue] PRIMARY KEY ([Id])
  )
GO
ALTER TABLE [dbo].[JobParams]
  ADD CONSTRAINT [Job_JobParam] FOREIGN KEY ([JobId]) REFERENCES [dbo].[Jobs]([Id])
GO
