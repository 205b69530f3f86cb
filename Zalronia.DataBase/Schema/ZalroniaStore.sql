-- Tables of the ZalroniaStore database, as the LINQ to SQL mapping of ZalroniaStoreDatabase.ZalroniaStoreDataContext defines them.
-- Made by: mono SqlServerStandIn.exe --script Zalronia.DataBase.dll ZalroniaStoreDatabase.ZalroniaStoreDataContext
-- Run it once on an empty database; on the SQL Server stand-in: --load ZalroniaStore=<this file>
GO
CREATE TABLE [dbo].[Image](
  [Id] BigInt NOT NULL IDENTITY,
  [AddedBySupplierPortal] Bit NOT NULL,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [Guid] NVarChar(50),
  [ImageData] VarBinary(MAX),
  [Internal] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [LookupId] BigInt NOT NULL,
  [Name] NVarChar(MAX),
  [Size] BigInt NOT NULL,
  [ThumbNail] VarBinary(MAX),
  [Type] Int NOT NULL,
  CONSTRAINT [PK_dbo.Image] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Document](
  [Id] BigInt NOT NULL IDENTITY,
  [ContentType] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Data] VarBinary(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [Filenname] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [LookupId] NVarChar(MAX),
  [Name] NVarChar(MAX),
  [PortalId] Int NOT NULL,
  [SendToPortal] Bit NOT NULL,
  [SendToSmartWaste] Bit NOT NULL,
  [Size] BigInt NOT NULL,
  [Target] Int NOT NULL,
  [Type] Int,
  [UploadedViaPortal] Bit NOT NULL,
  [Version] Int NOT NULL,
  [VirtualPath] NVarChar(MAX),
  CONSTRAINT [PK_dbo.Document] PRIMARY KEY ([Id])
  )
GO
