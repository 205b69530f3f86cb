-- Tables of the Zalronia database, as the LINQ to SQL mapping of Zalronia.DataBase.ZalroniaDataContext defines them.
-- Made by: mono SqlServerStandIn.exe --script Zalronia.DataBase.dll Zalronia.DataBase.ZalroniaDataContext
-- Run it once on an empty database; on the SQL Server stand-in: --load Zalronia=<this file>
GO
CREATE TABLE [dbo].[AccountAddress](
  [Id] Int NOT NULL IDENTITY,
  [AccountId] Int,
  [AddressId] Int,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [EndDate] DateTime,
  [StartDate] DateTime NOT NULL,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.AccountAddress] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[AccountManager](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [CreditControl] Bit NOT NULL,
  [Deleted] Bit NOT NULL,
  [Name] NVarChar(MAX),
  [Mobile] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.AccountManager] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[AccountSegment](
  [Id] Int NOT NULL IDENTITY,
  [Description] NVarChar(MAX),
  CONSTRAINT [PK_dbo.AccountSegment] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[AccountSyncConflict](
  [Id] Int NOT NULL IDENTITY,
  [AccountNo] NVarChar(MAX),
  [CompanyId] Int,
  [Deleted] Bit NOT NULL,
  [IsSupplierRecord] Bit NOT NULL,
  [Resolved] DateTime,
  [ResolvedBy] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [LastSyncFail] DateTime,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.AccountSyncConflict] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[AccountTerm](
  [Id] Int NOT NULL IDENTITY,
  [EndOfMonthExtend] Bit NOT NULL,
  [Days] Int,
  [Default] Bit NOT NULL,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  CONSTRAINT [PK_dbo.AccountTerm] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Account](
  [Id] Int NOT NULL IDENTITY,
  [AddressAreaRequired] Bit NOT NULL,
  [ExcludeFromBanksmanWasteAnalysis] Bit NOT NULL,
  [PriceGroupId] Int,
  [AccountManagerId] Int,
  [AccountNo] NVarChar(MAX),
  [AccountNoAlternative] NVarChar(MAX),
  [AccountNoLedger] NVarChar(MAX),
  [AccountSegmentId] Int,
  [Active] Bit NOT NULL,
  [AddressId] Int,
  [AdvancedWasteReportFormat] NVarChar(MAX),
  [AttachImagesToInvoices] Bit,
  [Broker] Bit NOT NULL,
  [ByPassCreditLimitCheck] Bit NOT NULL,
  [ByPassCreditLimitCheckExtention] DateTime,
  [CasePriorityDefaultId] Int,
  [CashSalesAc] Bit NOT NULL,
  [CompanyId] Int,
  [CreateInvoices] Bit NOT NULL,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [CreditControlId] Int,
  [CreditLimitCheckStopIfCommittedAboveCreditLimit] Bit NOT NULL,
  [CreditLimitCheckWarnIfCommittedAboveCreditLimit] Bit NOT NULL,
  [CurrencyId] Int,
  [Deleted] Bit NOT NULL,
  [DirectDebit] Bit NOT NULL,
  [DisableTicketsOnInvoices] Bit NOT NULL,
  [EmailInvoices] Bit NOT NULL,
  [ExternalReference1] NVarChar(MAX),
  [FinanceId] UniqueIdentifier,
  [ImagePortalLogoId] Int,
  [IncludeTransactionSchedule] Bit NOT NULL,
  [Internal] Bit NOT NULL,
  [Invoice3rdPartyPostMethod] Int NOT NULL,
  [Invoice3rdPartyXmlTemplateId] Int,
  [InvoiceCategory] NVarChar(MAX),
  [InvoiceCategoryId] Int,
  [InvoiceComment] NVarChar(MAX),
  [InvoiceGroupLevel1] Int,
  [InvoiceGroupLevel2] Bit NOT NULL,
  [InvoiceGroupLevel3] Bit NOT NULL,
  [InvoiceMaxItems] Int NOT NULL,
  [InvoiceOutputGrouping] Int NOT NULL,
  [InvoiceOutputGroupingTrade] Int,
  [InvoicePostTo3rdParty] Bit NOT NULL,
  [InvoiceTermsId] Int,
  [InvoiceTradeGroupLevel1] Int,
  [KeyCustomer] Bit NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedUser] NVarChar(MAX),
  [Name] NVarChar(MAX),
  [NoPost] Bit NOT NULL,
  [NominalAccountCode] NVarChar(MAX),
  [NominalCostCentreCode] NVarChar(MAX),
  [NominalDepartmentCode] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  [OnStop] Bit NOT NULL,
  [PortalCreated] Bit NOT NULL,
  [PortalEnableJobCreation] Bit NOT NULL,
  [PortalId] BigInt,
  [PrintInvoices] Bit NOT NULL,
  [SalesRepId] Int,
  [SicCodeId] Int,
  [SupplierId] Int,
  [WebAccountInit] Int NOT NULL,
  [WebEnabled] Bit NOT NULL,
  [AccountTermId] Int,
  [CarrierId] NVarChar(MAX),
  [CaseSLALookupId] Int,
  [PaymentTypeOutDefaultId] Int,
  [RestrictedInOutletIds] NVarChar(MAX),
  [UnitChargeOverride] Bit NOT NULL,
  [UnitColChargeableAccount] Bit NOT NULL,
  [UnitColChargeableCash] Bit NOT NULL,
  [UnitDelChargeableAccount] Bit NOT NULL,
  [UnitDelChargeableCash] Bit NOT NULL,
  [UnitExcChargeableAccount] Bit NOT NULL,
  [UnitExcChargeableCash] Bit NOT NULL,
  [WCIdExpiry] DateTime,
  [InvoiceIncludeOverride] Bit NOT NULL,
  [RMCMargin] Int,
  [UseIndustryStandardWeights] Bit NOT NULL,
  [SendOneInvoicePerEmail] Bit NOT NULL,
  CONSTRAINT [PK_dbo.Account] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ActionEvent](
  [Id] Int NOT NULL IDENTITY,
  [UnitOfSaleId] Int,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [TradeContractItemId] Int,
  [RoundId] Int,
  CONSTRAINT [PK_dbo.ActionEvent] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ActivityCode](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [LastModified] DateTime NOT NULL,
  [LastModifiedUser] NVarChar(MAX),
  [Created] DateTime NOT NULL,
  [Code] NVarChar(50),
  CONSTRAINT [PK_dbo.ActivityCode] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[AddressAccessTime](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [Value] NVarChar(MAX),
  CONSTRAINT [PK_dbo.AddressAccessTime] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[AddressHaulageRate](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [AddressId] Int,
  [SupplierId] Int,
  [OutletId] Int,
  [PayCode] Char(1),
  [Cost1] Money,
  [Cost2] Money,
  [Cost3] Money,
  [DateFrom] DateTime,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.AddressHaulageRate] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[AddressOutletProductCompany](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [AddressId] Int,
  [CompanyId] Int,
  [Created] DateTime,
  [Deleted] Bit NOT NULL,
  [ProductId] Int,
  CONSTRAINT [PK_dbo.AddressOutletProductCompany] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[AddressOutletZone](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [ZoneId] Int,
  [AddressId] Int,
  [Created] DateTime,
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.AddressOutletZone] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[AddressOutlet](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [OutletId] Int NOT NULL,
  [AddressId] Int NOT NULL,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.AddressOutlet] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[AddressProjectPhase](
  [Id] Int NOT NULL IDENTITY,
  [AddressId] Int,
  [Deleted] Bit NOT NULL,
  [FromDate] DateTime,
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [ProjectPhaseId] Int,
  [ToDate] DateTime,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.AddressProjectPhase] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[AddressReportGroup](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.AddressReportGroup] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[AddressRiskAssessment](
  [Id] Int NOT NULL IDENTITY,
  [AddressId] Int,
  [Created] DateTime,
  [Deleted] Bit NOT NULL,
  [Notes] NVarChar(MAX),
  [RiskIconId] Int,
  CONSTRAINT [PK_dbo.AddressRiskAssessment] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[AddressType](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [LastModified] DateTime NOT NULL,
  [LastModifiedUser] NVarChar(MAX),
  CONSTRAINT [PK_dbo.AddressType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Address](
  [Id] Int NOT NULL IDENTITY,
  [ShowCashValuesOnTicket] Bit NOT NULL,
  [ZoneId] Int,
  [RMCMargin] Int,
  [Active] Bit NOT NULL,
  [AddressNo] NVarChar(MAX),
  [AddressReportGroupId] Int,
  [AddressTypeId] Int,
  [AreaCodeId] Int,
  [AreaId] Int,
  [Assisted] Bit NOT NULL,
  [CongestionCharge] Bit NOT NULL,
  [County] NVarChar(MAX),
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [DefaultOrderNo] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [DutyOfCareCharge] Decimal(18,2),
  [DutyOfCareChargeRecurring] Int,
  [DutyOfCareDue] DateTime,
  [DutyOfCareMonthyPrice] Int,
  [DutyOfCarePaymentDue] DateTime,
  [DutyOfCarePaymentRequired] Bit NOT NULL,
  [ExpiresOn] DateTime,
  [ExternalReference1] NVarChar(MAX),
  [ExternalReference2] NVarChar(MAX),
  [ExternalReference3] NVarChar(MAX),
  [ExternalReference4] NVarChar(MAX),
  [FromAddressAccessTimeId] Int,
  [FullAddressString] NVarChar(MAX),
  [GroupingLevel1SubId] Int,
  [InvoiceCategoryId] Int,
  [InvoiceComment] NVarChar(MAX),
  [InvoiceGroupLevel1] Int NOT NULL,
  [InvoiceGroupLevel2] Bit NOT NULL,
  [InvoiceGroupLevel3] Bit NOT NULL,
  [InvoiceOutputGrouping] Int NOT NULL,
  [InvoiceOutputGroupingTrade] Int,
  [InvoiceTerms] NVarChar(MAX),
  [InvoiceTradeGroupLevel1] Int NOT NULL,
  [JobRefRequired] NVarChar(MAX),
  [LastModified] DateTime NOT NULL,
  [LastModifiedUser] NVarChar(MAX),
  [Latitude] Decimal(18,2),
  [Line1] NVarChar(MAX),
  [Line2] NVarChar(MAX),
  [Line3] NVarChar(MAX),
  [Live] Bit NOT NULL,
  [LoadSize] Int,
  [Longitude] Decimal(18,2),
  [Name] NVarChar(MAX),
  [NominalAccountCode] NVarChar(MAX),
  [NominalCostCentreCode] NVarChar(MAX),
  [NominalDepartmentCode] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  [OnStop] Bit NOT NULL,
  [OrderNoJobUnique] Bit NOT NULL,
  [OrderRefRequired] Bit NOT NULL,
  [PortalCreated] Bit NOT NULL,
  [PortalId] BigInt,
  [Postal] Bit,
  [Postcode] NVarChar(MAX),
  [Priority] Int,
  [SalesRepId] Int,
  [ShortName] NVarChar(MAX),
  [SicCodeId] Int,
  [ToAddressAccessTimeId] Int,
  [Town] NVarChar(MAX),
  [UPRN] BigInt,
  [USRN] Int,
  [VATCodeId] Int,
  [WasteAnalyserRequired] Bit NOT NULL,
  [WastePremisesCode] NVarChar(MAX),
  [Address1] NVarChar(MAX),
  [ConsignmentNoIncrementValue] Int,
  [ConsignmentNoPostfix] NVarChar(MAX),
  [ConsignmentNoPrefix] NVarChar(MAX),
  [PaymentTypeOutDefaultId] Int,
  [RestrictedOrderNo] Bit NOT NULL,
  [WaitingTimeCharge] Decimal(18,2),
  [LegId] Int,
  CONSTRAINT [PK_dbo.Address] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[AdobeSignAgreement](
  [Id] Int NOT NULL IDENTITY,
  [AgreementId] NVarChar(MAX),
  [AgreementLastPolled] DateTime,
  [AgreementLastStatus] Int NOT NULL,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LookupId] BigInt,
  [MailQueId] BigInt,
  [Signed] DateTime,
  [Type] Int NOT NULL,
  CONSTRAINT [PK_dbo.AdobeSignAgreement] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[AreaCode](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Created] DateTime NOT NULL,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [LastModified] DateTime NOT NULL,
  [LastModifiedUser] NVarChar(MAX),
  CONSTRAINT [PK_dbo.AreaCode] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[AreaPostcode](
  [Id] Int NOT NULL IDENTITY,
  [AreaId] Int,
  [Created] DateTime NOT NULL,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedUser] NVarChar(MAX),
  [Postcode] NVarChar(MAX),
  CONSTRAINT [PK_dbo.AreaPostcode] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[BackendServiceStatus](
  [Id] Int NOT NULL IDENTITY,
  [Duration] NVarChar(MAX),
  [FailedMessage] NVarChar(MAX),
  [Key] NVarChar(MAX),
  [Timestamp] DateTime NOT NULL,
  [Value] NVarChar(MAX),
  CONSTRAINT [PK_dbo.BackendServiceStatus] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[BatchPlantOutlet](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [Deleted] Bit NOT NULL,
  [BatchPlantId] Int,
  CONSTRAINT [PK_dbo.BatchPlantOutlet] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[BatchPlant](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [Code] NVarChar(MAX),
  [ConnectType] Int,
  [Deleted] Bit NOT NULL,
  [ExtReference1] NVarChar(MAX),
  [ExtReference2] NVarChar(MAX),
  [ExtReference3] NVarChar(MAX),
  [ExtReference4] NVarChar(MAX),
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [LastReceivedIn] DateTime,
  [LastSentOut] DateTime,
  [Name] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  [Version] NVarChar(MAX),
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.BatchPlant] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[BatchTicket](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [MerchFromOutletId] Int,
  [EWCCodeId] Int,
  [DriverId] Int,
  [VehicleId] Int,
  [HaulierId] Int,
  [UnitOfSaleId] Int,
  [ZoneId] Int,
  [AccountId] Int,
  [AddressId] Int,
  [Deleted] Bit NOT NULL,
  [Address1] NVarChar(MAX),
  [Address2] NVarChar(MAX),
  [Address3] NVarChar(MAX),
  [AddressName] NVarChar(MAX),
  [LastModified] DateTime NOT NULL,
  [LastModifiedUser] NVarChar(MAX),
  [Postcode] NVarChar(MAX),
  [TicketNo] NVarChar(MAX),
  [Town] NVarChar(MAX),
  [BatchId] Int,
  CONSTRAINT [PK_dbo.BatchTicket] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Batch](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [VehicleId] Int,
  [SupplierId] Int,
  [UnitOfSaleId] Int,
  [AddressId] Int NOT NULL,
  [BatchNo] Int,
  [Complete] Bit,
  [Deleted] Bit NOT NULL,
  [OrderNo] NVarChar(MAX),
  [TicketDate] DateTime,
  [LastModified] DateTime NOT NULL,
  [LastModifiedUser] NVarChar(MAX),
  CONSTRAINT [PK_dbo.Batch] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[BayOutlet](
  [Id] Int NOT NULL IDENTITY,
  [BayId] int,
  [OutletId] int,
  [Created] DateTime,
  [CreatedBy] NVarChar(100),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(100),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.BayOutlet] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Bay](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(50),
  [Description] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(100),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(100),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.Bay] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[BinLift](
  [Id] BigInt NOT NULL IDENTITY,
  [Created] DateTime,
  [Deleted] Bit NOT NULL,
  [FleetEyeDeviceIdentifier] VarChar(50),
  [FleetEyeSerialDataId] BigInt,
  [MOBATruckId] VarChar(20),
  [MOBATourGuid] VarChar(36),
  [MOBAServiceGuid] VarChar(36),
  [DataSource] VarChar(10),
  [WeighingSystem] VarChar(10),
  [Timestamp] DateTime,
  [SequenceNumber] Int,
  [BinLift] Int,
  [RFID] VarChar(20),
  [GrossWeight] Decimal(9,2),
  [TareWeight] Decimal(9,2),
  [NetWeight] Decimal(9,2),
  [StatusButtonA] Bit NOT NULL,
  [StatusButtonB] Bit NOT NULL,
  [StatusButtonC] Bit NOT NULL,
  [StatusButtonD] Bit NOT NULL,
  [Serviced] Bit NOT NULL,
  [Emptied] Bit NOT NULL,
  [Latitude] Decimal(9,6),
  [Longitude] Decimal(9,6),
  [RawData] VarChar(MAX),
  [DiagnosticMessage] VarChar(MAX),
  [Error] Bit NOT NULL,
  [CollectionId] bigint,
  [CollectionGuid] uniqueidentifier,
  [DriverId] int,
  [VehicleId] int,
  [RoundId] int,
  [BinLiftGuid] uniqueidentifier,
  [ErrorCode] int,
  [Override] int,
  [StatusCode] nvarchar(MAX),
  [LiftDesignator] int,
  [LastModified] DateTime,
  [LastModifiedBy] nvarchar(250),
  [MobileReceivedTimestamp] datetime,
  [AutoAllocated] bit,
  CONSTRAINT [PK_dbo.BinLift] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Bin](
  [Id] Int NOT NULL IDENTITY,
  [LocationId] Int,
  [Active] Bit NOT NULL,
  [AddressId] Int,
  [AssetNumber] NVarChar(MAX),
  [Assisted] Bit NOT NULL,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [CustomerSupplied] Bit NOT NULL,
  [Deleted] Bit NOT NULL,
  [ExternalReference] NVarChar(MAX),
  [Highlight] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  [ProductId] Int,
  [RFID] NVarChar(MAX),
  [RFIDAssignedDate] DateTime,
  [StatusId] Int,
  [WasteTypeId] Int,
  [SuspensionByDateId] Int,
  CONSTRAINT [PK_dbo.Bin] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[CancellationType](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [PhotoRequired] Bit,
  CONSTRAINT [PK_dbo.CancellationType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[CaseCategory](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Order] NVarChar(MAX),
  CONSTRAINT [PK_dbo.CaseCategory] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[CaseFlowItem](
  [Id] Int NOT NULL IDENTITY,
  [ActionDate] Int,
  [Assignee] NVarChar(MAX),
  [CaseFlowId] Int,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  [Order] Int,
  [Priority] Int,
  [PrivateNotes] NVarChar(MAX),
  [Subject] NVarChar(MAX),
  [Type] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.CaseFlowItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[CaseFlow](
  [Id] Int NOT NULL IDENTITY,
  [ExceptionId] Int,
  [LocationId] Int,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Title] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.CaseFlow] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[CaseSLA](
  [Id] Int NOT NULL IDENTITY,
  [Colour] NVarChar(MAX),
  [Created] DateTime,
  [Default] Bit NOT NULL,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [Minutes] Int NOT NULL,
  CONSTRAINT [PK_dbo.CaseSLA] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[CaseUserAssignedDefault](
  [Id] Int NOT NULL IDENTITY,
  [CancellationTypeId] Int,
  [CaseTypeId] Int NOT NULL,
  [Deleted] Bit NOT NULL,
  [ExceptionTypeId] Int,
  [User] NVarChar(MAX),
  CONSTRAINT [PK_dbo.CaseUserAssignedDefault] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[CaseUserLastViewed](
  [Id] Int NOT NULL IDENTITY,
  [CaseId] Int NOT NULL,
  [Deleted] Bit NOT NULL,
  [TimeLastViewed] DateTime NOT NULL,
  [User] NVarChar(MAX),
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.CaseUserLastViewed] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Case](
  [Id] Int NOT NULL IDENTITY,
  [AccountId] Int,
  [AddressId] Int,
  [CaseCategoryId] Int,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [StatusId] Int,
  [TypeId] Int NOT NULL,
  [TypeLookupId] Int,
  [CategoryId] Int,
  [ExceptionTypeId] Int,
  [LocationId] Int,
  [OutletId] Int,
  [ProductId] Int,
  [SLAAllowedDuration] Int,
  [SLADateTime] DateTime,
  [SupplierId] Int,
  [TypeLookupCode] NVarChar(MAX),
  [WasteTypeId] Int,
  CONSTRAINT [PK_dbo.Case] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[CollectionPrice](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [CHPrice] Decimal(18,2),
  [CollectionId] BigInt,
  [OverridePrice] Decimal(18,2),
  [Price] Decimal(18,2),
  [Created] DateTime,
  [CreatedBy] NVarChar(50),
  CONSTRAINT [PK_dbo.CollectionPrice] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Collection](
  [Id] BigInt NOT NULL IDENTITY,
  [EWCCodeId] Int,
  [DriverId] Int,
  [VehicleId] Int,
  [ExceptionTypeId] Int,
  [UnitOfSaleId] Int,
  [JobId] Int,
  [MobileOneOff] Bit NOT NULL,
  [AccountId] Int,
  [ActionEventId] Int,
  [AddressId] Int,
  [Assisted] Bit NOT NULL,
  [AssociatedTicketNo] NVarChar(MAX),
  [BinId] Int,
  [Collected] Bit NOT NULL,
  [Completed] Bit NOT NULL,
  [CompletedCollectionId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [CustomerOrderNo] NVarChar(MAX),
  [CustomerSignature] VarBinary(MAX),
  [Deleted] Bit NOT NULL,
  [DriverSignature] VarBinary(MAX),
  [ExceptionText] NVarChar(MAX),
  [FleetObserverId] Int,
  [GrossWeight] Decimal(18,2),
  [Guid] UniqueIdentifier NOT NULL,
  [HasImage] Bit NOT NULL,
  [Highlight] Bit NOT NULL,
  [IsGroupSummaryRecord] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Latitude] Decimal(18,2),
  [Lifter] NVarChar(MAX),
  [Longitude] Decimal(18,2),
  [MobileCustomerSignedName] NVarChar(MAX),
  [MobileDriverFeedback] NVarChar(MAX),
  [MobileReceived] NVarChar(MAX),
  [MobileTimeCancelled] NVarChar(MAX),
  [MobileTimeComplete] DateTime,
  [MobileTimeJobSelected] NVarChar(MAX),
  [MobileTimeOnSite] DateTime,
  [MobileTimeTicketPrinted] NVarChar(MAX),
  [MobileWasteException] NVarChar(MAX),
  [NetWeight] Decimal(18,2),
  [Notes] NVarChar(MAX),
  [OnStop] Bit NOT NULL,
  [OneOff] Bit NOT NULL,
  [Order] Int,
  [OutletId] Int,
  [ProductId] Int,
  [Qty] Int,
  [QtyRequested] Int,
  [RFID] NVarChar(MAX),
  [RawData] NVarChar(MAX),
  [RecycleBankActivated] NVarChar(MAX),
  [RecycleBankAvailable] NVarChar(MAX),
  [RequestedDate] DateTime,
  [RoundId] Int,
  [RoundLegId] Int,
  [Scheduled] Bit NOT NULL,
  [SealNo] NVarChar(MAX),
  [SequenceNumber] NVarChar(MAX),
  [Status] Int,
  [StatusButtons] NVarChar(MAX),
  [StreetName] NVarChar(MAX),
  [TareWeight] Decimal(18,2),
  [TimeSlotId] Int,
  [Timestamp] DateTime,
  [TradeContractItemId] Int,
  [TransferNotes] NVarChar(MAX),
  [Transferred] DateTime,
  [UpToDateInCobra] Bit NOT NULL,
  [WasteTypeId] Int,
  CONSTRAINT [PK_dbo.Collection] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Comment](
  [Id] Int NOT NULL IDENTITY,
  [AccountId] Int,
  [AddressId] Int,
  [Comment1] NVarChar(MAX),
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [MaterialOrderId] BigInt,
  [SkipOrderId] BigInt,
  CONSTRAINT [PK_dbo.Comment] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Company](
  [Id] Int NOT NULL IDENTITY,
  [AccountCodeAutoPreFixOut] NVarChar(MAX),
  [AddressLine1] NVarChar(MAX),
  [AddressLine2] NVarChar(MAX),
  [AddressLine3] NVarChar(MAX),
  [AddressLine4] NVarChar(MAX),
  [AddressPostcode] NVarChar(MAX),
  [AlternativeTelephone] NVarChar(MAX),
  [AttachImagesToTicket] Bit NOT NULL,
  [AttachTicketsToEmailInvoice] Bit NOT NULL,
  [AttachTicketsToInvoice] Bit NOT NULL,
  [BankCode] NVarChar(MAX),
  [CompanyCode] NVarChar(MAX),
  [CompanyName] NVarChar(MAX),
  [CreditControlEnableExternal] Bit NOT NULL,
  [CreditControlPassword] NVarChar(MAX),
  [CreditControlPath1] NVarChar(MAX),
  [CreditControlPath2] NVarChar(MAX),
  [CreditControlPath3] NVarChar(MAX),
  [CreditControlPath4] NVarChar(MAX),
  [CreditControlPath5] NVarChar(MAX),
  [CreditControlPath6] NVarChar(MAX),
  [CreditControlPath7] NVarChar(MAX),
  [CreditControlPath8] NVarChar(MAX),
  [CreditControlPath9] NVarChar(MAX),
  [CreditControlSDORegisterKey] NVarChar(MAX),
  [CreditControlSDORegisterSerial] NVarChar(MAX),
  [CreditControlSystem] Int,
  [CreditControlTokenExpires] DateTime,
  [CreditControlUsername] NVarChar(MAX),
  [CreditControlVersion] NVarChar(MAX),
  [CreditControlWhere] NVarChar(MAX),
  [CreditLedgerFilename] NVarChar(MAX),
  [CurrencyId] Int,
  [Deleted] Bit NOT NULL,
  [Email] NVarChar(MAX),
  [ExternalReference1] NVarChar(MAX),
  [ExternalReference2] NVarChar(MAX),
  [ExternalReference3] NVarChar(MAX),
  [ExternalReference4] NVarChar(MAX),
  [Fax] NVarChar(MAX),
  [ImageCompanyLogoId] Int,
  [ImageDocImageId] Int,
  [ImageInvoiceFooterId] Int,
  [ImageInvoiceHeaderId] Int,
  [ImageInvoiceSubFooterImageId] Int,
  [ImageRollPrinterHeaderId] Int,
  [ImageSignatureImageId] Int,
  [ImageTicketImageId] Int,
  [ImageWasteReportImageId] Int,
  [ImageWeighbridgeSignatureId] Int,
  [InvoiceEmail_AttachImages_Skip] NVarChar(MAX),
  [InvoiceFooterMessage] NVarChar(MAX),
  [InvoiceNo] NVarChar(MAX),
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [LicenseNo] NVarChar(MAX),
  [PaymentService] Int,
  [PermitNo] NVarChar(MAX),
  [PostingHaulageOnSeperateLineSage] Bit NOT NULL,
  [PostingIncludeDeptNoSage] Bit NOT NULL,
  [PostingLedgerFilename] NVarChar(MAX),
  [PostingNotes] NVarChar(MAX),
  [PostingSetSalesInvoiceNotesField] Bit NOT NULL,
  [PostingSetSalesInvoiceNotesFieldAsAddress] Bit NOT NULL,
  [PostingSetSalesInvoiceNotesFieldAsAddressLine1Cash] Bit NOT NULL,
  [PostingSetSalesInvoiceNotesFieldAsProductDescription] Bit NOT NULL,
  [PostingSetSalesInvoiceNotesFieldAsTicketNumber] Bit NOT NULL,
  [PostingStartDate] DateTime,
  [PostingUnanalyzedCode] NVarChar(MAX),
  [PreFixCode] NVarChar(MAX),
  [PreFixCodeForSupplier] NVarChar(MAX),
  [PreFixCodeToAccount] Bit NOT NULL,
  [PreFixCodeToSupplier] Bit NOT NULL,
  [PurchaseLedgerFilename] NVarChar(MAX),
  [PurchaseNo] NVarChar(MAX),
  [RegistrationNo] NVarChar(MAX),
  [SagePostSaType] Bit NOT NULL,
  [SelfBillNo] NVarChar(MAX),
  [Telephone] NVarChar(MAX),
  [ThirdPartyFinance_AllAccountsEnabled] Bit NOT NULL,
  [ThirdPartyFinance_DefaultContractNo] NVarChar(MAX),
  [ThirdPartyFinance_StartDate] DateTime,
  [ThirdPartyFinance_Type] Int,
  [ThirdPartyFinance_XmlPostingTemplateId] Int,
  [UseSuppliers] Bit NOT NULL,
  [VatReg] NVarChar(MAX),
  [WasteCarrierNo] NVarChar(MAX),
  [WasteCarrierNoExpiry] DateTime,
  [Website] NVarChar(MAX),
  [WeighbridgeCashAccountNo] NVarChar(MAX),
  [WeighbridgeInternalAccountNo] NVarChar(MAX),
  [EmailClientDomain] NVarChar(MAX),
  [EmailEnableSSL] Bit NOT NULL,
  [EmailFromAddress] NVarChar(MAX),
  [EmailFromDisplayName] NVarChar(MAX),
  [EmailInvoiceBCCAddress] NVarChar(MAX),
  [EmailInvoiceFromAddress] NVarChar(MAX),
  [EmailNoReplyAddress] NVarChar(MAX),
  [EmailOptionsEnabled] Bit NOT NULL,
  [EmailPassword] NVarChar(MAX),
  [EmailServer] NVarChar(MAX),
  [EmailUsername] NVarChar(MAX),
  [InvoiceReference1] NVarChar(MAX),
  [InvoiceReference2] NVarChar(MAX),
  [InvoiceReference3] NVarChar(MAX),
  [InvoiceReference4] NVarChar(MAX),
  [WeighbridgeTicketBody] NVarChar(MAX),
  [WeighbridgeTicketSubject] NVarChar(MAX),
  CONSTRAINT [PK_dbo.Company] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Competitor](
  [Id] Int NOT NULL IDENTITY,
  [Name] NVarChar(MAX),
  CONSTRAINT [PK_dbo.Competitor] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[CompletedCollection](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(50),
  CONSTRAINT [PK_dbo.CompletedCollection] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[CongestionPostcode](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Postcode] NVarChar(MAX),
  CONSTRAINT [PK_dbo.CongestionPostcode] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Consignment](
  [Id] Int NOT NULL IDENTITY,
  [CompanyName] NVarChar(MAX),
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [EWCCode] NVarChar(MAX),
  [EnquiryNo] NVarChar(MAX),
  [FromAddressLine1] NVarChar(MAX),
  [FromAddressLine2] NVarChar(MAX),
  [FromAddressLine3] NVarChar(MAX),
  [FromAddressLine4] NVarChar(MAX),
  [FromAddressPostCode] NVarChar(MAX),
  CONSTRAINT [PK_dbo.Consignment] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ContactType](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(MAX),
  CONSTRAINT [PK_dbo.ContactType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Contact](
  [Id] Int NOT NULL IDENTITY,
  [SupplierId] Int,
  [AccountId] Int,
  [AccountSystemContact] NVarChar(MAX),
  [AddressId] Int,
  [ContactPreferencesByEmail] Bit NOT NULL,
  [ContactTypeId] Int,
  [Created] DateTime,
  [Deleted] Bit NOT NULL,
  [DisplayName] NVarChar(MAX),
  [Email] NVarChar(MAX),
  [EmailCC] NVarChar(MAX),
  [Fax] NVarChar(MAX),
  [FirstName] NVarChar(MAX),
  [JobTitle] NVarChar(MAX),
  [LastModified] DateTime NOT NULL,
  [LastModifiedUser] NVarChar(MAX),
  [MobileTel] NVarChar(MAX),
  [MonthlyAccountSalesReport] Bit NOT NULL,
  [MonthlyAccountWasteReport] Bit NOT NULL,
  [OfficeTel] NVarChar(MAX),
  [PortalCreated] Bit NOT NULL,
  [PortalId] BigInt,
  [ReceiveEmailInvoices] Bit NOT NULL,
  [Surname] NVarChar(MAX),
  [SyncSharedName] NVarChar(MAX),
  [Title] NVarChar(MAX),
  [ContactPreferencesByDecisionMaker] Bit NOT NULL,
  [ContactPreferencesByLetter] Bit NOT NULL,
  [ContactPreferencesByMailshot] Bit NOT NULL,
  [ContactPreferencesByOther] Bit NOT NULL,
  [ContactPreferencesByTelephone] Bit NOT NULL,
  [ContactPreferencesByTexts] Bit NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [HazEmailOverride] Bit NOT NULL,
  [MaterialEmailOverride] Bit NOT NULL,
  [RMCEmailOverride] Bit NOT NULL,
  [ReceiveEmailDocs] Bit NOT NULL,
  [SkipEmailOverride] Bit NOT NULL,
  [TradeEmailOverride] Bit NOT NULL,
  CONSTRAINT [PK_dbo.Contact] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ContainerMovement](
  [Id] Int NOT NULL IDENTITY,
  [AccountId] Int NOT NULL,
  [AccountName] NVarChar(MAX),
  [AddressId] Int NOT NULL,
  [AddressName] NVarChar(MAX),
  [Comment] NVarChar(MAX),
  [ContainerId] Int NOT NULL,
  [Date] DateTime NOT NULL,
  [Direction] NVarChar(MAX),
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [Location] NVarChar(MAX),
  [ModuleType] NVarChar(MAX),
  [SkipOrderId] BigInt,
  [TicketNo] NVarChar(MAX),
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.ContainerMovement] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ContainerWeightAlert](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(100),
  [Live] Bit NOT NULL,
  [ProductId] Int,
  [WasteTypeId] Int,
  [UpperThreshold] Decimal(18,3),
  [LowerThreshold] Decimal(18,3),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(100),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.ContainerWeightAlert] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Container](
  [Id] Int NOT NULL IDENTITY,
  [LocationId] Int,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [Number] NVarChar(MAX),
  [ProductId] Int,
  [SerialNumber] NVarChar(MAX),
  [Status] Int NOT NULL,
  CONSTRAINT [PK_dbo.Container] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Coupling](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.Coupling] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[CreditCardTransaction](
  [Id] Int NOT NULL IDENTITY,
  [AVSCV2Result] NVarChar(MAX),
  [AccountId] Int,
  [AddressResult] NVarChar(MAX),
  [CV2Result] NVarChar(MAX),
  [City] NVarChar(MAX),
  [Created] DateTime,
  [Currency] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Firstname] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Line1] NVarChar(MAX),
  [Line2] NVarChar(MAX),
  [Line3] NVarChar(MAX),
  [PaymentId] BigInt,
  [PortalCreated] Bit NOT NULL,
  [PortalId] BigInt,
  [Postcode] NVarChar(MAX),
  [Refund] Bit NOT NULL,
  [RefundAmount] Int,
  [RefundReason] NVarChar(MAX),
  [SecurityKey] NVarChar(MAX),
  [Status] NVarChar(MAX),
  [StatusDBDetail] NVarChar(MAX),
  [StatusDetail] NVarChar(MAX),
  [Success] Bit NOT NULL,
  [Surname] NVarChar(MAX),
  [ThreeDSecureStatus] NVarChar(MAX),
  [TxAuthNo] NVarChar(MAX),
  [VPSTxId] NVarChar(MAX),
  [ValidationErrors] NVarChar(MAX),
  [VendorTxCode] NVarChar(MAX),
  [CreditCardId] Int,
  [CardEndDate] NVarChar(MAX),
  [CardNumber] NVarChar(MAX),
  [CardStartDate] NVarChar(MAX),
  [CardType] NVarChar(MAX),
  [NameOnCard] NVarChar(MAX),
  CONSTRAINT [PK_dbo.CreditCardTransaction] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[CreditCardType](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Active] Bit NOT NULL,
  [Deleted] Bit NOT NULL,
  [Name] NVarChar(MAX),
  CONSTRAINT [PK_dbo.CreditCardType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[CreditCard](
  [Id] Int NOT NULL IDENTITY,
  [AccountId] Int NOT NULL,
  [Active] Bit NOT NULL,
  [City] NVarChar(MAX),
  [Country] NVarChar(MAX),
  [Created] DateTime,
  [CreditCardNumber] NVarChar(MAX),
  [CreditCardType] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Email] NVarChar(MAX),
  [EndDate] NVarChar(MAX),
  [Expired] Bit NOT NULL,
  [IssueNumber] NVarChar(MAX),
  [LastModfiedBy] NVarChar(MAX),
  [LastModified] DateTime NOT NULL,
  [Line1] NVarChar(MAX),
  [Line2] NVarChar(MAX),
  [Line3] NVarChar(MAX),
  [Name] NVarChar(MAX),
  [Phone] NVarChar(MAX),
  [Postcode] NVarChar(MAX),
  [StartDate] NVarChar(MAX),
  [Token] NVarChar(MAX),
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.CreditCard] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[CreditControl](
  [Id] Int NOT NULL IDENTITY,
  [AccountId] Int,
  [AccountNoLedger] NVarChar(MAX),
  [CannotInvoice] Decimal(18,2),
  [Committed] Decimal(18,2) NOT NULL,
  [CompanyId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [CreditLimit] Decimal(18,2) NOT NULL,
  [Deleted] Bit NOT NULL,
  [LastUpdated] DateTime,
  [LastUpdatedBy] NVarChar(MAX),
  [NotAllocated] Decimal(18,2) NOT NULL,
  [NotInvoiced] Decimal(18,2) NOT NULL,
  [NotPosted] Decimal(18,2) NOT NULL,
  [OperationalBalance] Decimal(18,2) NOT NULL,
  [SalesLedgerBalance] Decimal(18,2) NOT NULL,
  [SalesLedgerLastSync] DateTime,
  [Status] NVarChar(MAX),
  [WorkInProgress] Decimal(18,2) NOT NULL,
  CONSTRAINT [PK_dbo.CreditControl] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[CreditReason](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.CreditReason] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Currency](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [CultureCode] NVarChar(MAX),
  CONSTRAINT [PK_dbo.Currency] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[DataCleanRunTracker](
  [Id] Int NOT NULL IDENTITY,
  [Description] NVarChar(MAX) NOT NULL,
  [StartSearchRun] DateTime,
  [SearchActivityOlderThan] DateTime,
  [SearchAccounts] NVarChar(MAX),
  [SearchLiveAccounts] Bit,
  [ExcludeTransactionsAndInvoices] Bit NOT NULL,
  [ResetPreviousResults] Bit,
  [StartClearDownRun] DateTime,
  [KeepAccounts] NVarChar(MAX),
  [SearchComplete] Bit NOT NULL,
  [ClearAccounts] Bit NOT NULL,
  [ClearAddresses] Bit NOT NULL,
  [ClearContacts] Bit NOT NULL,
  [ClearQuotes] Bit NOT NULL,
  [ClearBatches] Bit NOT NULL,
  [ClearSkipOrders] Bit NOT NULL,
  [ClearSkipJobs] Bit NOT NULL,
  [ClearMaterialOrders] Bit NOT NULL,
  [ClearMaterialJobs] Bit NOT NULL,
  [ClearWeighbridgeJobs] Bit NOT NULL,
  [ClearRMCOrders] Bit NOT NULL,
  [ClearRMCJobs] Bit NOT NULL,
  [ClearContracts] Bit NOT NULL,
  [ClearCollections] Bit NOT NULL,
  [ClearTransactions] Bit NOT NULL,
  [ClearInvoices] Bit NOT NULL,
  [ClearPayments] Bit NOT NULL,
  [ClearCreditCardTransactions] Bit NOT NULL,
  [ClearDownComplete] Bit NOT NULL,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(250) NOT NULL,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(250) NOT NULL,
  CONSTRAINT [PK_dbo.DataCleanRunTracker] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[DataCleanRun](
  [Id] Int NOT NULL IDENTITY,
  [TrackerId] Int,
  [Deleted] Bit NOT NULL,
  [AccountId] Int,
  [AddressId] Int,
  [LastBatchDate] DateTime,
  [LastCeditCardTransactionDate] DateTime,
  [LastCollectionDate] DateTime,
  [LastContractDate] DateTime,
  [LastInvoiceDate] DateTime,
  [LastMaterialJobDate] DateTime,
  [LastMaterialOrderDate] DateTime,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [LastPaymentDate] DateTime,
  [LastQuoteDate] DateTime,
  [LastSkipJobDate] DateTime,
  [LastSkipOrderDate] DateTime,
  [LastTransactionDate] DateTime,
  [LastWeighbridgeJobDate] DateTime,
  [OverallLastActivityDate] DateTime,
  CONSTRAINT [PK_dbo.DataCleanRun] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[DocRunTracker](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [OutletId] Int,
  [Completed] Bit NOT NULL,
  [Deleted] Bit NOT NULL,
  [FromDate] DateTime NOT NULL,
  [LastModifedBy] NVarChar(MAX),
  [LastModified] DateTime,
  [ModuleTypeId] Int NOT NULL,
  [PeriodType] NVarChar(MAX) NOT NULL,
  [RunDate] DateTime NOT NULL,
  [ToDate] DateTime NOT NULL,
  [UserStarted] NVarChar(MAX),
  CONSTRAINT [PK_dbo.DocRunTracker] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[DriverCompany](
  [Id] Int NOT NULL IDENTITY,
  [DriverId] Int,
  [CompanyId] Int NOT NULL,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.DriverCompany] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Driver](
  [Id] Int NOT NULL IDENTITY,
  [Name] NVarChar(MAX),
  [Code] NVarChar(50),
  [Pin] NVarChar(MAX),
  [PayrollId] NVarChar(MAX),
  [Created] DateTime,
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(100),
  [Deleted] Bit NOT NULL,
  [Internal] Bit NOT NULL,
  [CreatedBy] NVarChar(100),
  [Guid] UniqueIdentifier,
  [Notes] nvarchar(max),
  [PhoneNumber] nvarchar(20),
  [EnforceWorkOrder] bit default 0,
  CONSTRAINT [PK_dbo.Driver] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[DutyOfCareItem](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [DOCId] Int,
  [ContractId] Int,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [SkipOrderId] BigInt,
  CONSTRAINT [PK_dbo.DutyOfCareItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[DutyofCareUnsigned](
  [Id] Int NOT NULL IDENTITY,
  [DutyofCareId] Int,
  [IsSetForEmail] Bit NOT NULL,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [DocRunTrackerId] Int NOT NULL,
  CONSTRAINT [PK_dbo.DutyofCareUnsigned] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[DutyofCare](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [ContractId] Int,
  [ContractRef] NVarChar(MAX),
  [DateFrom] DateTime,
  [DateTo] DateTime,
  [Signed] Bit NOT NULL,
  [SignedDate] DateTime,
  [PriceAtRun] Decimal(18,2),
  [DOCRef] NVarChar(50),
  [DocRunTrackerId] Int,
  [PreviousDutyOfCareDue] DateTime,
  [PeriodType] Char(1),
  [Days] Int,
  [DayRate] Decimal(18,2),
  [PreviousDutyOfCarePaymentDue] DateTime,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [IsEmailed] bit NOT NULL DEFAULT 0,
  [IsSetForEmail] bit NOT NULL DEFAULT 0,
  [IsPrinted] bit NOT NULL DEFAULT 0,
  [SkipOrderId] bigint,
  [SkipOrderNo] NVarChar(MAX),
  [AddressId] int,
  [RunType] int,
  CONSTRAINT [PK_dbo.DutyofCare] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[DynamicStatsWasteCompletion](
  [Id] Int NOT NULL IDENTITY,
  [EmailedClientUser] DateTime,
  [AccId] Int,
  [AddressId] Int,
  [Deleted] Bit NOT NULL,
  [EmailedZalroniaUser] DateTime,
  [OrderId] NVarChar(MAX),
  [TicketNo] NVarChar(MAX),
  [Created] DateTime NOT NULL,
  [AccCode] NVarChar(MAX),
  [AccName] NVarChar(MAX),
  [AddressNo] NVarChar(MAX),
  [AddressName] NVarChar(MAX),
  [AddressPostcode] NVarChar(MAX),
  [CreatedBy] NVarChar(MAX),
  [OrderedWasteTypeCode] NVarChar(MAX),
  [OrderedWasteTypeDesc] NVarChar(MAX),
  [CompletedWasteTypeCode] NVarChar(MAX),
  CONSTRAINT [PK_dbo.DynamicStatsWasteCompletion] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [EAArea](
  [Id] INT NOT NULL IDENTITY,
  [EAArea] NVarChar(250),
  [AreaCodeId] int,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] BIT NOT NULL,
  [SEPAArea] NVarChar(250),
  [SEPAAreaDesc] NVarChar(250),
  [NIEAArea] NVarChar(250),
  [WRTypeId] int,
  [NRWArea] NVARCHAR(100),
  CONSTRAINT [PK_EAArea] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[EALocation](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.EALocation] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[EWCCode](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(10),
  [Description] NVarChar(MAX),
  [Catagory] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Created] DateTime,
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(100),
  [PushToHandheld] BIT,
  [CreatedBy] NVarChar(100),
  [DisposalOperationCodeId] int,
  [RecoveryOperationCodeId] int,
  [StateCode] int,
  [Conversion] decimal,
  [EAReportCode] NVarChar(10),
  [TypeOfWaste] int,
  [IsEOWCode] bit not null default 0,
  CONSTRAINT [PK_dbo.EWCCode] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[EWCWasteStream](
  [Id] Int NOT NULL IDENTITY,
  [EWCCodeId] Int,
  [AccountSegmentId] Int,
  [Deleted] Bit NOT NULL,
  [ProductId] Int,
  CONSTRAINT [PK_dbo.EWCWasteStream] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[EmailOpenRate](
  [Id] Int NOT NULL IDENTITY,
  [Browser] NVarChar(MAX),
  [Created] DateTime NOT NULL,
  [InvoiceId] NVarChar(MAX),
  [IsMobile] Bit NOT NULL,
  [UserAgent] NVarChar(MAX),
  [Version] NVarChar(MAX),
  CONSTRAINT [PK_dbo.EmailOpenRate] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[EmailRule](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [AccountId] Int,
  [AddressId] Int,
  [RuleId] Int,
  [Active] Bit NOT NULL,
  [LastMeet] DateTime,
  [Email] NVarChar(MAX),
  [Bcc] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.EmailRule] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Email](
  [Id] Int NOT NULL IDENTITY,
  [BCC] NVarChar(MAX),
  [CC] NVarChar(MAX),
  [EmailTo] NVarChar(MAX),
  [FailedMessage] NVarChar(MAX),
  [FromAddress] NVarChar(250),
  [InvoiceId] BigInt,
  [LookupId] NVarChar(250),
  [MaterialJobId] BigInt,
  [Message] NVarChar(MAX),
  [Sent] Bit NOT NULL,
  [SentTimestamp] DateTime NOT NULL,
  [SkipJobId] BigInt,
  [Subject] NVarChar(MAX),
  [Type] Int NOT NULL,
  [UserSent] NVarChar(250),
  CONSTRAINT [PK_dbo.Email] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[EventActionType](
  [Id] Int NOT NULL IDENTITY,
  [Description] NVarChar(255) NOT NULL,
  [Locked] Bit,
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(250) NOT NULL,
  [Created] DateTime,
  [CreatedBy] NVarChar(250) NOT NULL,
  [Deleted] Bit NOT NULL,
  [MapColour] nvarchar(20),
  [Code] nvarchar(10),
  [IncludeInSummary] bit,
  [RaiseNotification] bit,
  CONSTRAINT [PK_dbo.EventActionType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[EventAssigneeAsignee](
  [Id] Int NOT NULL IDENTITY,
  [Assigned] NVarChar(MAX),
  [Assignee] NVarChar(MAX),
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.EventAssigneeAsignee] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[EventAssignee](
  [Id] Int NOT NULL IDENTITY,
  [EventId] Int,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [Username] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.EventAssignee] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[EventStatus](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [Locked] Bit NOT NULL,
  CONSTRAINT [PK_dbo.EventStatus] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[EventUpdateHistory](
  [Id] Int NOT NULL IDENTITY,
  [Descr] NVarChar(MAX),
  [EventId] Int NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.EventUpdateHistory] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Event](
  [Id] Int NOT NULL IDENTITY,
  [ActionTypeId] Int NOT NULL,
  [AccountId] Int,
  [AddressId] Int,
  [Subject] NVarChar(500) NOT NULL,
  [Notes] NVarChar(MAX) NOT NULL,
  [Comments] NVarChar(MAX),
  [Assignee] NVarChar(1000) NOT NULL,
  [ContactId] Int,
  [ContactName] NVarChar(400),
  [ContactEmail] NVarChar(500),
  [ContactNumber] NVarChar(40),
  [Priority] Int,
  [StatusId] Int NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(500) NOT NULL,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(500) NOT NULL,
  [Deleted] Bit NOT NULL,
  [ActionDate] DateTime,
  [EndDate] DateTime,
  [LookupId] int,
  [ParentId] int,
  [CaseId] int,
  CONSTRAINT [PK_dbo.Event] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ExceptionType](
  [Id] Int NOT NULL IDENTITY,
  [Description] VarChar(MAX),
  [WasteTypeId] Int,
  [CollectionPossible] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(100),
  [Created] DateTime,
  [CreatedBy] NVarChar(100),
  [Deleted] Bit NOT NULL,
  [RequireImage] bit,
  [EmailCustomer] bit,
  [RaiseNotification] bit,
  [MobileApplicationTypes] nvarchar(max),
  [FeedbackRequired] Bit NOT NULL,
  CONSTRAINT [PK_dbo.ExceptionType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ExcludedProduct](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [ProductCode] NVarChar(MAX),
  CONSTRAINT [PK_dbo.ExcludedProduct] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ExternalImportException](
  [Id] Int NOT NULL IDENTITY,
  [Message] NVarChar(MAX),
  [SiteId] Int,
  [ThirdPartySystemVersion] Int NOT NULL,
  [TicketNo] BigInt,
  [ImportStatus] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [SiteName] NVarChar(MAX),
  CONSTRAINT [PK_dbo.ExternalImportException] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ExternalMsg](
  [Id] Int NOT NULL IDENTITY,
  [Applied] DateTime,
  [Created] DateTime,
  [Deleted] Bit NOT NULL,
  [Failed] DateTime,
  [FailedReason] NVarChar(MAX),
  [Identifier] NVarChar(MAX),
  [MsgDirection] TinyInt NOT NULL,
  [Sent] DateTime,
  [Table] NVarChar(MAX),
  [TargetType] TinyInt NOT NULL,
  [Application] NVarChar(MAX),
  [CreatedBy] NVarChar(MAX),
  [Type] TinyInt NOT NULL,
  CONSTRAINT [PK_dbo.ExternalMsg] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ExternalMsgItem](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [ImageData] VarBinary(MAX),
  [Key] NVarChar(MAX),
  [Value] NVarChar(MAX),
  [ExternalMsgId] Int,
  CONSTRAINT [PK_dbo.ExternalMsgItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ExternalTableReference](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Table] NVarChar(MAX),
  [WSId] BigInt NOT NULL,
  [ExternalId] NVarChar(MAX),
  CONSTRAINT [PK_dbo.ExternalTableReference] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ExternalTicket](
  [Id] Int NOT NULL IDENTITY,
  [TheirTicketNo] NVarChar(500) NOT NULL,
  [InvoiceNo] NVarChar(500) NOT NULL,
  [Notes] NVarChar(MAX) NOT NULL,
  [Paid] Bit NOT NULL,
  [Created] DateTime,
  [CreatedBy] NVarChar(500),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(500),
  [Deleted] Bit NOT NULL,
  [TransactionId] BigInt NOT NULL,
  [TransactionItemId] bigint,
  CONSTRAINT [PK_dbo.ExternalTicket] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[FacilityType](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [Description] NVarChar(MAX),
  [WRTypeId] Int NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.FacilityType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[FrequencySetup](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [Enabled] Bit NOT NULL,
  [Type] Int NOT NULL,
  [LookUpId] Int NOT NULL,
  [CurrentLevel] Decimal(18,2),
  [ResetLevel] Decimal(18,2),
  [LevelReachedText] NVarChar(MAX),
  [CarryOverExcess] Bit NOT NULL,
  [PreviousLevelResetDateTime] DateTime,
  [Email] NVarChar(250),
  [WithinPercentValue] Int,
  [WithinPercentEmail] NVarChar(250),
  [FrequencyType] Int NOT NULL,
  [EnableWarning] Bit NOT NULL,
  [EnableNotification] Bit NOT NULL,
  [EnableEmail] Bit NOT NULL,
  [EnableLimitWarning] Bit NOT NULL,
  [RunningTotal] Decimal(18,2),
  [LimitWarningEmailSent] Bit NOT NULL,
  [WeighbridgeWarningText] NVarChar(MAX),
  CONSTRAINT [PK_dbo.FrequencySetup] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[GreyList](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.GreyList] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[GroupingLevel1Sub](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [ExtraDescription1] NVarChar(MAX),
  [ExtraDescription2] NVarChar(MAX),
  [ExtraDescription3] NVarChar(MAX),
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.GroupingLevel1Sub] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazCOMAH](
  [Id] Int NOT NULL IDENTITY,
  [COMAH] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.HazCOMAH] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazComponentStatementLink](
  [Id] Int NOT NULL IDENTITY,
  [HazComponentId] Int,
  [HazStatementId] Int,
  [Deleted] Bit NOT NULL,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.HazComponentStatementLink] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazComponents](
  [Id] Int NOT NULL IDENTITY,
  [Component] NVarChar(50),
  [Concentration] NVarChar(50),
  [Created] DateTime,
  [CreatedBy] NVarChar(50),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(50),
  [Deleted] Bit,
  [HazWasteStreamId] Int NOT NULL,
  CONSTRAINT [PK_dbo.HazComponents] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazConsignmentNote](
  [Id] Int NOT NULL IDENTITY,
  [CollectionId] Int,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [MaterialJobId] Int,
  [Number] NVarChar(MAX),
  [SkipJobId] Int,
  [Type] Int NOT NULL,
  CONSTRAINT [PK_dbo.HazConsignmentNote] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazCustomLabel](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [Date] DateTime,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [DisposalOutletCode] NVarChar(MAX),
  [DisposalOutletDescription] NVarChar(MAX),
  [EHSRequired] Bit NOT NULL,
  [HazImageCode1] NVarChar(MAX),
  [HazImageCode2] NVarChar(MAX),
  [HazImageCode3] NVarChar(MAX),
  [HazardCodes] NVarChar(MAX),
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [PackingGroupCode] NVarChar(MAX),
  [Qty] Int,
  [ShippingName] NVarChar(MAX),
  [TicketNo] NVarChar(MAX),
  [Title] NVarChar(MAX),
  [UnNumber] NVarChar(MAX),
  [UnNumberDescription] NVarChar(MAX),
  CONSTRAINT [PK_dbo.HazCustomLabel] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazEnquiry](
  [Id] Int NOT NULL IDENTITY,
  [AccountId] Int,
  [AccountNo] NVarChar(50),
  [EnquiryNo] NVarChar(50),
  [UNNo] NVarChar(50),
  [UNShippingNo] NVarChar(50),
  [SamplingRequired] Bit,
  [DateLastSampled] DateTime,
  [HazNotes] NText,
  [Area] NVarChar(250),
  [VehicleLoadNotes] NText,
  [Code] NVarChar(8),
  [ShortName] NVarChar(50),
  [Name] NVarChar(250),
  [Address1] NVarChar(250),
  [Address2] NVarChar(250),
  [Address3] NVarChar(250),
  [Address4] NVarChar(250),
  [Postcode] NVarChar(50),
  [TelephoneNo] NVarChar(50),
  [FaxNo] NVarChar(50),
  [SiteAddressName] NVarChar(250),
  [SiteAddress1] NVarChar(250),
  [SiteAddress2] NVarChar(250),
  [SiteAddress3] NVarChar(250),
  [SiteAddress4] NVarChar(250),
  [SitePostcode] NVarChar(50),
  [SiteContactName] NVarChar(250),
  [SiteContactInfoName] NVarChar(250),
  [SiteContactInfoJobTitle] NVarChar(250),
  [SiteContactInfoTelNo] NVarChar(50),
  [SiteContactInfoMobile] NVarChar(50),
  [SiteContactInfoFax] NVarChar(50),
  [SiteContactInfoEmail] NVarChar(250),
  [ReceivedAtDepot] Bit,
  [EnquiryLocation] NVarChar(250),
  [EnquiryComments] NText,
  [QuoteDate] DateTime,
  [QuoteValidForDays] Int,
  [QuoteSentOn] DateTime,
  [QuoteSentBy] NVarChar(250),
  [QuoteSentTo] NVarChar(250),
  [QuoteAcceptedRcvdOn] DateTime,
  [QuoteAcceptedRcvdBy] NVarChar(250),
  [QuoteAcceptedOrderNo] NVarChar(50),
  [TheirReference] NVarChar(50),
  [SaleRep] NVarChar(50),
  [SalesArea] NVarChar(50),
  [SiteReference] NVarChar(250),
  [ContractTypeId] Int,
  [VoidReason] NText,
  [Voided] Bit,
  [VoidDate] DateTime,
  [VoidedBy] NVarChar(50),
  [StatusId] Int,
  [IsJobHazardous] Bit,
  [IsConsignmentNoteRequired] Bit,
  [IsTransportRequired] Bit,
  [IsDutyOfCareRequired] Bit,
  [WasteProducer] NText,
  [JobDetailsLFT] Bit,
  [TotalWeightKgs] Decimal(18,4),
  [Deleted] Bit,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  CONSTRAINT [PK_dbo.HazEnquiry] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazHazardCode](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Code] NVarChar(MAX),
  [Description] NVarChar(MAX),
  CONSTRAINT [PK_dbo.HazHazardCode] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazJobItem](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [SkipJobId] BigInt,
  [HazOrderItemId] Int,
  [Qty] Decimal(18,2),
  [Accepted] Bit,
  [Selected] Bit,
  [Reason] NVarChar(MAX),
  [DisposalSiteId] Int,
  [Price] Money,
  [TotalPrice] Money,
  [DisposalRate] Decimal(18,2),
  [Margin] Decimal(18,2),
  [Minimum] Decimal(18,2),
  [Maximum] Decimal(18,2),
  [TotalCost] Decimal(18,2),
  [MinTypeUnitOfSaleId] Int,
  [MaxTypeUnitOfSaleId] Int,
  [TaxCodeId] Int,
  [GrossWeight] Decimal(18,2),
  [TareWeight] Decimal(18,2),
  [NetWeight] Decimal(18,2),
  [TreatmentMethodId] Int,
  [HaulageSell] Decimal(18,0),
  [HaulageSellUnitOfSaleId] Int,
  [HaulageBuy] Decimal(18,0),
  [HaulageBuyUnitOfSaleId] Int,
  [SampleReceived] DateTime,
  [ProductDescription] nvarchar(max),
  [Analysis1] nvarchar(100),
  [Analysis2] nvarchar(100),
  [Analysis3] nvarchar(100),
  [UnitOfSaleId] int,
  [VATCodeId] Int,
  [RequestedQty] Decimal(18,2),
  CONSTRAINT [PK_dbo.HazJobItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazJobType](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  CONSTRAINT [PK_dbo.HazJobType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazJobWasteStreamOffShore](
  [Id] Int NOT NULL IDENTITY,
  [DeliverySiteId] Int,
  [UnitOfMeasurementId] Int,
  [Amount] Decimal(18,2),
  [ContainerTypeId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [DeliveryNote] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [ProductId] Int,
  [SkipJobId] BigInt,
  [TicketNo] NVarChar(MAX),
  CONSTRAINT [PK_dbo.HazJobWasteStreamOffShore] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazOrderItem](
  [Id] Int NOT NULL IDENTITY,
  [DisposalSiteId] Int,
  [EWCId] Int,
  [OrderId] Int,
  [UnitId] Int,
  [FrequencySetupId] Int,
  [Analysis1] NVarChar(MAX),
  [Analysis2] NVarChar(MAX),
  [Analysis3] NVarChar(MAX),
  [COMAHId] Int,
  [CaveatNotes] NVarChar(MAX),
  [ChargeAutoSelect] Bit NOT NULL,
  [ChargeItem] Bit NOT NULL,
  [ContainerId] Int,
  [CostCentre] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [DisposalRate] Decimal(18,2),
  [EHSRequired] Bit NOT NULL,
  [Form] NVarChar(MAX),
  [HaulageBuy] Decimal(18,2),
  [HaulageBuyUnitOfSaleId] Int,
  [HaulageSell] Decimal(18,2),
  [HaulageSellUnitOfSaleId] Int,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [LastTechnicalAssessmentAssessorId] Int,
  [MSDSRecieved] Bit NOT NULL,
  [MSDSRequired] Bit NOT NULL,
  [Margin] Decimal(18,2),
  [MaxTypeUnitOfSaleId] Int,
  [Maximum] Decimal(18,2),
  [MinTypeUnitOfSaleId] Int,
  [Minimum] Decimal(18,2),
  [Notes] NVarChar(MAX),
  [Price] Decimal(18,2),
  [PriceUnitId] Int,
  [ProductId] Int,
  [ProductDescription] NVarChar(MAX),
  [Quantity] Decimal(18,2),
  [Reference] NVarChar(MAX),
  [SampleReceived] DateTime,
  [SampleRequired] Bit NOT NULL,
  [TAAuthorizationLastDate] DateTime,
  [TIF] Bit NOT NULL,
  [TaxCodeId] Int,
  [TotalCost] Decimal(18,2),
  [TotalPrice] Decimal(18,2),
  [TreatmentMethodId] Int,
  [VATCodeId] Int,
  [WasteOperationCodeId] Int,
  [HazTechnicalAssessorId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.HazOrderItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazOrder](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [OutletId] Int,
  [ProductId] Int,
  [SkipOrderId] BigInt,
  [Deleted] Bit NOT NULL,
  [TrailerTypeId] Int,
  [CouplingsId] Int,
  [CouplingDiameter] Decimal(29, 4),
  [HoseTypeId] Int,
  [HoseTypeDiameter] Decimal(29, 4),
  [HoseTypeLength] Decimal(29, 4),
  [SolventAccepted] Bit NOT NULL,
  [VacuumLoad] Bit NOT NULL,
  [TopLoad] Bit NOT NULL,
  [JobType] Int,
  [TransportRequired] bit not null,
  [TransportHaulierId] Int,
  [VehicleTypeId] Int,
  [PortOfLanding] NVarChar(500),
  [CoordinationComments] NVarChar(Max),
  [ServiceFrequency] NVarChar(Max),
  [CreateConsignmentNote] bit not null,
  [QuoteId] int,
  CONSTRAINT [PK_dbo.HazOrder] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazPPEGroup](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  CONSTRAINT [PK_dbo.HazPPEGroup] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazPPEType](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  CONSTRAINT [PK_dbo.HazPPEType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazPPETypesLink](
  [Id] Int NOT NULL IDENTITY,
  [HazPPETypeId] Int NOT NULL,
  [Created] DateTime,
  [CreatedBy] NVarChar(50),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(50),
  [Deleted] Bit NOT NULL,
  [HazOrderId] Int,
  CONSTRAINT [PK_dbo.HazPPETypesLink] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazRiskPhrase](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [COMAHCode] NVarChar(MAX),
  [RiskPhrase] NVarChar(MAX),
  CONSTRAINT [PK_dbo.HazRiskPhrase] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazSample](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Code] NVarChar(MAX),
  [Description] NVarChar(MAX),
  CONSTRAINT [PK_dbo.HazSample] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazStatementLink](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(50),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(50),
  [Deleted] Bit NOT NULL,
  [HazWasteStreamId] Int NOT NULL,
  [HazStatementId] Int,
  CONSTRAINT [PK_dbo.HazStatementLink] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazStatements](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(25),
  [Description] NVarChar(250),
  [Created] DateTime,
  [CreatedBy] NVarChar(50),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(50),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.HazStatements] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazTechnicalAssessor](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Name] NVarChar(MAX),
  CONSTRAINT [PK_dbo.HazTechnicalAssessor] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazTypeLink](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [HazTypeId] Int NOT NULL,
  [HazWasteStreamId] Int NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.HazTypeLink] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazType](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  CONSTRAINT [PK_dbo.HazType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[HazWasteStream](
  [Id] Int NOT NULL IDENTITY,
  [QuoteItemId] Int,
  [UNIdentificationNoId] Int,
  [Deleted] Bit NOT NULL,
  [HazOrderItemId] Int,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [OrderItemId] Int,
  [ProductId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.HazWasteStream] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[InQueryType](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [Description] NVarChar(500),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.InQueryType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[IndustryStandardWeight](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Enabled] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [ProductId] Int,
  [WasteTypeId] Int,
  [Weight] Decimal(18,2) NOT NULL,
  CONSTRAINT [PK_dbo.IndustryStandardWeight] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[InvoiceCategory](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Name] NVarChar(MAX),
  CONSTRAINT [PK_dbo.InvoiceCategory] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[InvoiceItemScheduledLog](
  [Id] Int NOT NULL IDENTITY,
  [InvoiceItemId] BigInt NOT NULL,
  [Date] DateTime,
  [RoundTypeId] Int,
  [RoundTypeCode] NVarChar(50),
  [RoundTypeDesc] NVarChar(250),
  [RoundTemplateName] NVarChar(250),
  [Created] DateTime,
  [CreatedBy] NVarChar(50),
  CONSTRAINT [PK_dbo.InvoiceItemScheduledLog] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[InvoiceItem](
  [Id] BigInt NOT NULL IDENTITY,
  [InvoiceId] BigInt NOT NULL,
  [ContractItemId] BigInt,
  [TransactionItemId] BigInt,
  [ProductDescription] NVarChar(MAX),
  [EventTimestamp] DateTime,
  [ProductCapacity] Int,
  [ProductFrequency] Int,
  [Quantity] Decimal(9,3),
  [UnitPrice] Money,
  [UnitPriceOverride] Money,
  [UnitPriceFrequencyOveride] Int,
  [Days] Int,
  [DailyPrice] Money,
  [TotalPrice] Money,
  [HaulPrice] Money,
  [Vat] Decimal(18,3),
  [CollectionId] BigInt,
  [CollectionAddressName] NVarChar(MAX),
  [CollectionAddress1] NVarChar(MAX),
  [CollectionAddress2] NVarChar(MAX),
  [CollectionAddress3] NVarChar(MAX),
  [CollectionAddress4] NVarChar(MAX),
  [CollectionTown] NVarChar(MAX),
  [CollectionCounty] NVarChar(MAX),
  [CollectionPostcode] NVarChar(50),
  [AccountName] NVarChar(MAX),
  [AccountRef] NVarChar(50),
  [AccountAddress1] NVarChar(MAX),
  [AccountAddress2] NVarChar(MAX),
  [AccountAddress3] NVarChar(MAX),
  [AccountAddress4] NVarChar(MAX),
  [AccountTown] NVarChar(MAX),
  [AccountCounty] NVarChar(MAX),
  [AccountPostcode] NVarChar(50),
  [VehicleReg] NVarChar(50),
  [VehicleDriver] NVarChar(50),
  [TradeContractId] Int,
  [TradeContractRef] NVarChar(MAX),
  [WasteType] NVarChar(50),
  [UnitOfSaleCode] NVarChar(MAX),
  [UnitOfSaleDescription] NVarChar(MAX),
  [Outlet] NVarChar(MAX),
  [VatCode] NVarChar(50),
  [VatRate] Decimal(18,3),
  [RFID] NVarChar(MAX),
  [ExceptionText] NVarChar(MAX),
  [Grossweight] Decimal(9,2),
  [Tareweight] Decimal(9,2),
  [Netweight] Decimal(9,2),
  [Notes] VarChar(MAX),
  [ContractOrderNo] NVarChar(MAX),
  [ContractItemOrderNo] NVarChar(MAX),
  [ProductId] Int,
  [OutletId] Int,
  [ProductCode] NVarChar(50),
  [QtyMultiplier] Decimal(38,0),
  [AddressId] Int,
  [BaseDivider] Decimal(18,3),
  [BinsOnSite] NVarChar(50),
  [CollectionsPerFreq] NVarChar(50),
  [Consolidated] Bit,
  [ConsolidatedDate] Bit,
  [CreateZeroValueInvoiceData] Bit,
  [Deleted] bit,
  [ProductPrice] decimal,
  [PostedNominalCode] nvarchar(100),
  [PostedCostCentreCode] nvarchar(100),
  [PostedDepartmentCode] nvarchar(100),
  [HaulPriceTotal] decimal(9, 4),
  [PostedHaulSaleNominalCode] nvarchar(100),
  [PostedHaulSaleCostCentreCode] nvarchar(100),
  [PostedHaulSaleDepartmentCode] nvarchar(100),
  [PostedTaxSaleNominalCode] nvarchar(100),
  [PostedTaxSaleCostCentreCode] nvarchar(100),
  [PostedTaxSaleDepartmentCode] nvarchar(100),
  [PortalCreated] bit,
  [PortalId] int,
  [CHUnitPrice] money,
  [CHTotalPrice] money,
  [CHDailyPrice] money,
  [CompanyId] int,
  [CompanyCode] nvarchar(250),
  [InvoiceNotes] nvarchar(MAX),
  [TotalProductPrice] money,
  [CHQuantity] Decimal(18,2),
  [Period] nvarchar(30),
  [ThirdPartyContractNo] nvarchar(300),
  [ProductFreeForm] bit,
  [ProductFreeFormText] NVarChar(MAX),
  [ExternalItemId] UniqueIdentifier NULL,
  [AccountAddressName] nvarchar(max),
  [WasteTypeId] int,
  [WasteTypeDescription] nvarchar(max),
  [UnitOfSaleId] int,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [CreditingType] int,
  CONSTRAINT [PK_dbo.InvoiceItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[InvoiceRunTracker](
  [Id] Int NOT NULL IDENTITY,
  [CompanyId] Int,
  [Completed] Bit NOT NULL,
  [CompletedDateTime] DateTime,
  [FromDate] DateTime,
  [InvoiceEndId] BigInt,
  [InvoiceStartId] BigInt,
  [RunType] NVarChar(MAX),
  [ToDate] DateTime,
  [UserStarted] NVarChar(MAX),
  CONSTRAINT [PK_dbo.InvoiceRunTracker] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Invoice](
  [Id] BigInt NOT NULL IDENTITY,
  [AccountId] Int,
  [CompanyCode] NVarChar(MAX),
  [CompanyId] Int,
  [CreatedBy] NVarChar(MAX),
  [CreatedDate] DateTime,
  [CreditNoteAuthorized] DateTime,
  [CreditNoteAuthorizedBy] NVarChar(MAX),
  [CreditReason] NVarChar(MAX),
  [CreditReasonId] Int,
  [CreditingInvoiceId] BigInt,
  [Deleted] Bit NOT NULL,
  [DocumentId] BigInt,
  [FromDate] DateTime,
  [GroupingCategory] NVarChar(MAX),
  [GroupingLevel1] Int,
  [GroupingLevel1SubCode] NVarChar(MAX),
  [GroupingLevel1SubDesc] NVarChar(MAX),
  [GroupingLevel1SubExtraDesc1] NVarChar(MAX),
  [GroupingLevel1SubExtraDesc2] NVarChar(MAX),
  [GroupingLevel1SubExtraDesc3] NVarChar(MAX),
  [GroupingLevel2] Bit NOT NULL,
  [GroupingLevel3] Bit NOT NULL,
  [InDispute] Bit NOT NULL,
  [InvoiceDate] DateTime,
  [InvoiceFrequencyId] Int,
  [TrackerId] Int NOT NULL,
  [IsAuthorized] Bit NOT NULL,
  [IsAuthorizedRejected] Bit NOT NULL,
  [IsEmailed] Bit NOT NULL,
  [IsPosted] Bit,
  [IsPrinted] Bit NOT NULL,
  [IsSetForEmail] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [OriginalDocumentId] Int,
  [OutputGrouping] Int,
  [OutputGroupingTrade] Int,
  [PortalCreated] Bit NOT NULL,
  [PortalId] BigInt,
  [Prefix] NVarChar(MAX),
  [PurchaseDocId] BigInt,
  [PurchaseRunTrackerId] BigInt,
  [PurchaseSupplierCode] NVarChar(MAX),
  [PurchaseSupplierId] Int,
  [RunType] NVarChar(MAX),
  [SelfBillCode] NVarChar(MAX),
  [SelfBillDocId] BigInt,
  [SelfBillId] Int,
  [SelfBillTrackerId] Int,
  [ThirdPartyContractNo] NVarChar(MAX),
  [ToDate] DateTime,
  [TotalGross] Decimal(18,2),
  [TotalNett] Decimal(18,2),
  [TotalVat] Decimal(18,2),
  [UserMessage] NVarChar(MAX),
  [VatCode] NVarChar(MAX),
  [VatRate] Decimal(18,2),
  CONSTRAINT [PK_dbo.Invoice] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[JobAssociatedTicketNo](
  [Id] Int NOT NULL IDENTITY,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Location] Bit NOT NULL,
  [LocationType] Int,
  [MaterialJobId] BigInt,
  [MaterialJobItemId] BigInt,
  [Qty] Decimal(18,2),
  [Value] NVarChar(MAX),
  [Created] DateTime,
  [SkipJobId] BigInt,
  [InternalRefName] Bit NOT NULL,
  CONSTRAINT [PK_dbo.JobAssociatedTicketNo] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[JobException](
  [Id] Int NOT NULL IDENTITY,
  [CreatedBy] NVarChar(MAX),
  [Feedback] NVarChar(MAX),
  [JobExceptionTypeId] Int,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [ExceptionTypeId] Int,
  [Deleted] Bit NOT NULL,
  [JobId] BigInt NOT NULL,
  [JobTypeId] Int NOT NULL,
  [Created] DateTime NOT NULL,
  CONSTRAINT [PK_dbo.JobException] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[JobTicket](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [JobId] Int,
  [RentalProductId] Int,
  CONSTRAINT [PK_dbo.JobTicket] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[LedgerActivity](
  [Id] Int NOT NULL IDENTITY,
  [AccountId] Int,
  [AssociatedLedgerActivityId] Int NOT NULL,
  [Credit] Decimal(18,2),
  [Date] DateTime,
  [Debit] Decimal(18,2),
  [Deleted] Bit NOT NULL,
  [InvoiceId] BigInt,
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [LedgerActivityTypeId] Int,
  [Notes] NVarChar(MAX),
  [Oustanding] Decimal(18,2),
  [PaymentId] BigInt,
  [Reference] NVarChar(MAX),
  [Value] Decimal(18,2),
  [Highlight] Bit NOT NULL,
  CONSTRAINT [PK_dbo.LedgerActivity] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Leg](
  [Id] Int NOT NULL IDENTITY,
  [Notes] NVarChar(MAX),
  [Description] NVarChar(MAX),
  CONSTRAINT [PK_dbo.Leg] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[LetterOption](
  [Id] Int NOT NULL IDENTITY,
  [AccountsOnStop] Bit NOT NULL,
  [AccountsOverCreditLimit] Bit NOT NULL,
  [ActiveAccounts] Bit NOT NULL,
  [AddressType] Int NOT NULL,
  [BrokerAccounts] Bit NOT NULL,
  [CashAccounts] Bit NOT NULL,
  [CompanyId] Int,
  [Deleted] Bit NOT NULL,
  [Live] Bit NOT NULL,
  [MaterialMonths] Int NOT NULL,
  [NonCashAccounts] Bit NOT NULL,
  [OnlyREIContacts] Bit NOT NULL,
  [SitesWithNoOrders] Bit NOT NULL,
  [SkipMonths] Int NOT NULL,
  CONSTRAINT [PK_dbo.LetterOption] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[LicenceProduct](
  [Id] bigint NOT NULL IDENTITY,
  [ProductId] int,
  [LicenceId] int,
  [Deleted] bit NOT NULL,
  [Created] datetime NOT NULL,
  [CreatedBy] nvarchar(100),
  [LastModified] datetime,
  [LastModifiedBy] nvarchar(100),
  CONSTRAINT [PK_dbo.LicenceProduct] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[License](
  [Id] Int NOT NULL IDENTITY,
  [IssuedBy] nvarchar(200),
  [ValidFrom] datetime,
  [ValidTo] datetime,
  [Deleted] bit NOT NULL,
  [Created] datetime NOT NULL,
  [LastModified] datetime,
  [LastModifiedUser] nvarchar(100),
  [Description] nvarchar(250),
  [PermitNo] nvarchar(50),
  [IssuedDate] datetime,
  [Limit] int,
  [CreatedBy] nvarchar(100),
  CONSTRAINT [PK_dbo.License] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[LoadingPoint](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [Deleted] Bit NOT NULL,
  [Name] NVarChar(MAX),
  CONSTRAINT [PK_dbo.LoadingPoint] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Location](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(50),
  [Description] NVarChar(MAX),
  [Created] DateTime,
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(100),
  [CreatedBy] NVarChar(100),
  [Deleted] Bit NOT NULL,
  [AllwaysTare] bit,
  [Country] Int NOT NULL,
  CONSTRAINT [PK_dbo.Location] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[LoggedData](
  [Id] Int NOT NULL IDENTITY,
  [Action] NVarChar(MAX),
  [ActionDate] DateTime,
  [Deleted] Bit NOT NULL,
  [LoggedType] Int NOT NULL,
  [LookupId] NVarChar(MAX),
  [Reason] NVarChar(MAX),
  [User] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [AccountId] Int,
  [AddressId] Int,
  [ZalroniaVersion] NVarChar(MAX),
  CONSTRAINT [PK_dbo.LoggedData] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[LoggedTableData](
  [Id] Int NOT NULL IDENTITY,
  [After] NVarChar(MAX),
  [Before] NVarChar(MAX),
  [TableName] NVarChar(250),
  [Timestamp] DateTime NOT NULL,
  [Username] NVarChar(250),
  CONSTRAINT [PK_dbo.LoggedTableData] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[LoggedValue](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Field] NVarChar(MAX),
  [NewValue] NVarChar(MAX),
  [OldValue] NVarChar(MAX),
  [Table] NVarChar(MAX),
  [TableId] NVarChar(MAX),
  CONSTRAINT [PK_dbo.LoggedValue] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[MailQue](
  [Id] Int NOT NULL IDENTITY,
  [TradeContractId] Int,
  [MailRunTrackerId] BigInt,
  [AccountId] Int,
  [AddressId] Int,
  [AttachmentUrl] NVarChar(MAX),
  [BCC] NVarChar(MAX),
  [Cc] NVarChar(MAX),
  [Created] DateTime,
  [Deleted] Bit NOT NULL,
  [DutyOfCareId] BigInt,
  [EmailContentOverride] NVarChar(MAX),
  [EmailSubjectOverride] NVarChar(MAX),
  [ErrorReason] NVarChar(MAX),
  [InvoiceDocId] BigInt,
  [InvoiceId] BigInt,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [SentDateTime] DateTime,
  [Status] Int NOT NULL,
  [To] NVarChar(MAX),
  [TransactionId] BigInt,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.MailQue] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[MailRunTracker](
  [Id] BigInt NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [DutyOfCareRunTrackerId] Int,
  [InvoiceRunTrackerId] Int,
  [LastUpdated] DateTime,
  [LastUpdatedBy] NVarChar(MAX),
  [LetterOptionsId] Int,
  [LetterTemplateId] Int,
  [MailTemplateId] Int,
  [RunType] Int,
  [StartMailRunDateTime] DateTime,
  CONSTRAINT [PK_dbo.MailRunTracker] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[MailTemplate](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [TemplateType] Int,
  [CompanyId] Int,
  [InvoiceType] Int,
  [Content] NVarChar(MAX),
  [Subject] NVarChar(MAX),
  CONSTRAINT [PK_dbo.MailTemplate] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[MaterialJobItem](
  [Id] BigInt NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [MaterialJobId] BigInt,
  [MaterialOrderItemId] BigInt,
  [Qty] Decimal(18,2),
  [LastUpdated] DateTime,
  [LastUpdatedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [WeighbridgeJobItemId] BigInt,
  [CreatedFromWeighbridge] Bit NOT NULL,
  [TareWeight] Int,
  [TareWeightDateTime] DateTime,
  [TareWeightType] Char(1),
  [TareWeightUser] NVarChar(250),
  [TareTally] Int,
  [GrossWeight] Int,
  [GrossWeightDateTime] DateTime,
  [GrossWeightType] Char(1),
  [GrossWeightUser] NVarChar(250),
  [GrossTally] Int,
  [NetWeight] Int,
  [QtyRecorded] Decimal(18,3),
  [ExternalWeighbridgeTicketNo] NVarChar(500),
  [HaulageCostUnitCode] NVarChar(10),
  [HaulageCostUnitCost] Money,
  [Nett] Money,
  [Vatt] Money,
  [Total] Money,
  [ProductId] Int,
  [UnitId] Int,
  [PriceModifiedViaUpdateDetails] Bit NOT NULL,
  [PenId] Int,
  [VehicleTypeId] Int,
  [CustomerOrderNo] nvarchar(250),
  [EWCCodeId] int,
  [PriceId] int,
  [PriceLevel] int,
  [TaxCodeId] int,
  [VatCodeId] int,
  [HaulierSellCode] char(1),
  [HaulierSellUnitPrice] money,
  [SupplierBuy] money,
  [SupplierUnitCost] money,
  [SupplierHaulSell] money,
  [SupplierHaulBuy] money,
  [ProductPrice] money,
  [UnitPrice] money,
  [ProductPriceBuyOrSell] char DEFAULT 'S',
  [Notes] nvarchar(MAX),
  [VehicleLoadPositionId] int,
  [RebateHidden] bit,
  [PriceBandingId] int,
  [SpreadingSupplierId] int,
  [SpreadingUnitRate] money,
  [LoadingItemNotes] nvarchar(MAX),
  [LoadingItemExceptionId] int,
  [LoadingQuantity] decimal(18,3),
  CONSTRAINT [PK_dbo.MaterialJobItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[MaterialJob](
  [Id] BigInt NOT NULL IDENTITY,
  [AcceptedFromPortal] DateTime,
  [AcceptedFromPortalBy] NVarChar(MAX),
  [CancellationNotes] NVarChar(MAX),
  [OutletId] Int,
  [TippOutletId] Int,
  [VehicleTypeId] Int,
  [InQueryTypeId] Int,
  [VehicleScheduleId] BigInt,
  [WasteAnalysisExceptionTypeId] Int,
  [Deleted] Bit NOT NULL,
  [Cancelled] Bit NOT NULL,
  [Date] DateTime,
  [EstTimeToSite] NVarChar(MAX),
  [MaterialOrderId] BigInt,
  [MinMaxPriceAdjusted] Bit NOT NULL,
  [OriginalTicketNo] NVarChar(MAX),
  [TicketNo] NVarChar(MAX),
  [TimeComplete] DateTime,
  [TimeLoadingStarted] DateTime,
  [TimeOnCollectSite] DateTime,
  [TimeOnDeliverSite] DateTime,
  [TimeOnRouteToCollect] DateTime,
  [TimeOnRouteToDeliver] DateTime,
  [TimeUnloadingStarted] DateTime,
  [ConcreteActuallyDelivered] Decimal(18,2),
  [ConcreteDeclarationSignature] VarBinary(MAX),
  [ConcreteDeclarationSignedBy] NVarChar(MAX),
  [ConcreteExtraWaterSignature] VarBinary(MAX),
  [ConcreteExtraWaterSignedBy] NVarChar(MAX),
  [ConcreteTimeStartPour] DateTime,
  [ConcreteTimeStopPour] DateTime,
  [ConcreteUnauthorisedWater] Decimal(18,2),
  [ConcreteUncarriedQuantity] NVarChar(50),
  [CustomerFeedbackRating] Float,
  [Driver] NVarChar(MAX),
  [DriverFeedback] NVarChar(MAX),
  [DriverHandheldActual] NVarChar(MAX),
  [ExternalRef1] NVarChar(MAX),
  [ExternalRef2] NVarChar(MAX),
  [ExternalRef3] NVarChar(MAX),
  [ExternalRef4] NVarChar(MAX),
  [ExternalRef5] NVarChar(MAX),
  [FromEmployeeSignature] VarBinary(MAX),
  [FromEmployeeSignatureSignedBy] NVarChar(MAX),
  [FromOtherSignature] VarBinary(MAX),
  [FromOtherSignatureSignedBy] NVarChar(MAX),
  [Guid] NVarChar(MAX),
  [HandheldCalcPrices] Bit NOT NULL,
  [HaulierIdSetOnVehicleAssign] Int,
  [HaulierRef] NVarChar(MAX),
  [Latitude] Decimal(18,2),
  [LoadingAdditionalJobReference] NVarChar(MAX),
  [LoadingCompletionTimestamp] DateTime,
  [LoadingExceptionId] Int,
  [LoadingLastModified] NVarChar(MAX),
  [LoadingNotes] NVarChar(MAX),
  [Longitude] Decimal(18,2),
  [MobileCancellationTypeId] Int,
  [MobileCollectionNotes] NVarChar(MAX),
  [MobileDeliveryNotes] NVarChar(MAX),
  [MobileReceived] Bit NOT NULL,
  [ParkingTicket] NVarChar(MAX),
  [ParkingTicketValue] NVarChar(MAX),
  [PaymentNett] Decimal(18,2),
  [PaymentTotal] Decimal(18,2),
  [PaymentType] Int,
  [PaymentVatt] Decimal(18,2),
  [Source] Int,
  [Status] Int,
  [StatusMobile] Int,
  [TimeDelivered] DateTime,
  [TimeJobSelected] DateTime,
  [ToEmployeeSignature] VarBinary(MAX),
  [ToEmployeeSignatureSignedBy] NVarChar(MAX),
  [ToOtherSignature] VarBinary(MAX),
  [ToOtherSignatureSignedBy] NVarChar(MAX),
  [UnloadingAdditionalJobReference] NVarChar(MAX),
  [Vehicle] NVarChar(MAX),
  [WaitingTime] NVarChar(MAX),
  [WithinPercentQtyTolerance] Bit NOT NULL,
  [WeighbridgeJobId] BigInt,
  [CompletionOnHold] Bit NOT NULL,
  [CreatedByWeighbridge] Bit NOT NULL,
  [CustOrderNo] NVarChar(MAX),
  [JobStatusType] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [MaterialJobStatus] NVarChar(MAX),
  [MaterialJobWorkflowStatus] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  [Qty] Decimal(18,2),
  [ShortNotes] NVarChar(MAX),
  [Time] NVarChar(MAX),
  [TimeEstZoneRate] NVarChar(MAX),
  [TimeType] Int,
  [ToBeLabTested] Bit NOT NULL,
  [VehicleScheduleOrder] Int NOT NULL,
  [BulkyItem] NVarChar(MAX),
  [WasteAllocation] NVarChar(MAX),
  [WasteAnalysisNotes] NVarChar(MAX),
  [Created] DateTime,
  [Miles] Int,
  [PaymentId] BigInt,
  [Analysis1] NVarChar(MAX),
  [Analysis2] NVarChar(MAX),
  [Analysis3] NVarChar(MAX),
  [BatchNumber] NVarChar(MAX),
  [CancelledMobileReason] NVarChar(MAX),
  [CreatedBy] NVarChar(MAX),
  [CustomField] NVarChar(MAX),
  [EstTimeOverride] NVarChar(MAX),
  [EstTimeToSiteOverride] NVarChar(MAX),
  [NotesPrivate] NVarChar(MAX),
  [TimeScheduled] NVarChar(MAX),
  [TippTicketNo] NVarChar(MAX),
  [WaitingTimeCharge] NVarChar(MAX),
  [CancellationProductId] Int,
  [CancellationTypeId] Int,
  [CancelledMobileTime] DateTime,
  [IsMerchant] Bit NOT NULL,
  [WeighbridgeRequired_OnCollectMaterial] Bit NOT NULL,
  [WeighbridgeRequired_OnDeliverMaterial] Bit NOT NULL,
  [PaymentMobileTotal] Decimal(18,2),
  [PaymentMobileType] Int,
  [PaymentTax] Decimal(18,2),
  [HaulierId] Int,
  CONSTRAINT [PK_dbo.MaterialJob] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[MaterialOrderItem](
  [Id] BigInt NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [MaterialOrderId] BigInt NOT NULL,
  [ProductId] Int,
  [UnitId] Int,
  [OutletId] Int,
  [QtyReqd] Decimal(18,2),
  [ProductPrice] Money,
  [HaulierId] Int,
  [HaulierCostCode] Char(1),
  [HaulierUnitCost] Money,
  [HaulierCost] Money,
  [HaulierSellCode] Char(1),
  [HaulierUnitSell] Money,
  [HaulierSell] Money,
  [ProductUnitCost] Money,
  [CommisionUnitCost] Money,
  [CommissionCost] Money,
  [SpreaderUnitCost] Money,
  [SpreaderCost] Money,
  [UnitPrice] Money,
  [DscountPercentage] Decimal(18,2),
  [DiscountAmount] Money,
  [SubTotal] Money,
  [TaxCodeId] Int,
  [TaxAmount] Money,
  [Nett] Money,
  [VatCodeId] Int,
  [Vat] Money,
  [Total] Money,
  [Status] Int NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [SupplierUnitCost] Money,
  [SupplierHaulSell] Money,
  [SupplierHaulBuy] Money,
  [SupplierBuy] Money,
  [EWCCodeId] Int,
  [PriceId] Int,
  [PriceLevel] Int,
  [IsRecurrence] Bit NOT NULL,
  [PenId] Int,
  [VehicleTypeId] Int,
  [ParentOrderItemId] bigint,
  [CustomerOrderNo] nvarchar(250),
  [PriceUpdateType] int,
  [PriceUpdateFixedTo] datetime,
  [StartDate] datetime,
  [Notes] nvarchar(MAX),
  [Hidden] bit,
  [ZoneId] int,
  [FlatRate] bit,
  [ProductPriceBuyOrSell] char DEFAULT 'S',
  [AllowQuantityExceededOnCreate] Bit DEFAULT 1,
  [Order] int,
  [RebateHidden] bit,
  [OriginalMaterialOrderItemId] bigint,
  [QuoteItemId] int,
  [SpreadingSupplierId] int,
  [SpreadingUnitRate] money,
  [MinPrice] money,
  [MaxPrice] money,
  [RecurrenceJobQty] int,
  [FrequencySetupId] int,
  [ImportReference] nvarchar(MAX),
  CONSTRAINT [PK_dbo.MaterialOrderItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[MaterialOrder](
  [Id] BigInt NOT NULL IDENTITY,
  [OutletId] Int,
  [QuouteId] Int,
  [SupplierId] Int,
  [ZoneId] Int,
  [Deleted] Bit NOT NULL,
  [DeliveryAddressCounty] NVarChar(MAX),
  [DeliveryAddressLine1] NVarChar(MAX),
  [DeliveryAddressLine2] NVarChar(MAX),
  [DeliveryAddressLine3] NVarChar(MAX),
  [DeliveryAddressLine4] NVarChar(MAX),
  [DeliveryAddressName] NVarChar(MAX),
  [DeliveryAddressPostcode] NVarChar(MAX),
  [Latitude] Decimal(18,2),
  [Longitude] Decimal(18,2),
  [OrderNo] BigInt,
  [AddressId] Int,
  [AccountId] Int,
  [CashSale] Bit NOT NULL,
  [ContactName] NVarChar(MAX),
  [ContactTel] NVarChar(MAX),
  [CustOrderNo] NVarChar(MAX),
  [LoadSize] Int,
  [AddressTypeId] Int,
  [AlternativeBillingAddressId] Int,
  [Analysis1] NVarChar(MAX),
  [Analysis2] NVarChar(MAX),
  [Analysis3] NVarChar(MAX),
  [AreaId] Int,
  [CashReCalc] NVarChar(MAX),
  [CommissionNo] NVarChar(MAX),
  [ContactEmail] NVarChar(MAX),
  [ContactEmailSend] Bit NOT NULL,
  [ContactId] Int,
  [ContactMobile] NVarChar(MAX),
  [ContactSMSSend] Bit NOT NULL,
  [ContactSurname] NVarChar(MAX),
  [ContactTypeId] Int,
  [ContractNo] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [CustOrderNoExpires] DateTime,
  [CustOrderNoExpiresJobCount] Int,
  [CutOffTime] DateTime,
  [Date] DateTime,
  [DeliveryAddressNo] NVarChar(MAX),
  [Directions] NVarChar(MAX),
  [DisableJobCreation] NVarChar(MAX),
  [EmailUpdates] NVarChar(MAX),
  [Expires] DateTime,
  [FixedOutlet] NVarChar(MAX),
  [Flagged] Bit NOT NULL,
  [FromAccessTimeId] Int,
  [FromImport] NVarChar(MAX),
  [HaulageDirection] Bit NOT NULL,
  [HaulageRequired] NChar(1),
  [HaulierId] Int,
  [HaulierPayCode] NVarChar(MAX),
  [HaulierUnitCost] Decimal(18,2),
  [IsHaulage] Bit NOT NULL,
  [IsPartLoad] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [LicenceNumber] NVarChar(MAX),
  [MoneyOutstanding] Bit NOT NULL,
  [Notes] NVarChar(MAX),
  [NotesPrivate] NVarChar(MAX),
  [OrderSpend] Decimal(18,2),
  [OrderedBy] NVarChar(MAX),
  [OrderedByContactSurname] NVarChar(MAX),
  [OrderedByContactTypeId] Int,
  [OrderedByEmail] NVarChar(MAX),
  [OrderedByEmailSend] Bit NOT NULL,
  [OrderedById] Int,
  [OrderedBySMSSend] Bit NOT NULL,
  [OrderedByTel] NVarChar(MAX),
  [OutletOverrideAddressCounty] NVarChar(MAX),
  [OutletOverrideAddressLine1] NVarChar(MAX),
  [OutletOverrideAddressLine2] NVarChar(MAX),
  [OutletOverrideAddressLine3] NVarChar(MAX),
  [OutletOverrideAddressLine4] NVarChar(MAX),
  [OutletOverrideAddressName] NVarChar(MAX),
  [OutletOverrideAddressNo] NVarChar(MAX),
  [OutletOverrideAddressPostcode] NVarChar(MAX),
  [Pinned] Bit NOT NULL,
  [QuestionnaireId] Int,
  [RecurrenceScheduleVehicleId] Int,
  [Reference1] NVarChar(MAX),
  [Reference2] NVarChar(MAX),
  [Reference3] NVarChar(MAX),
  [Reference4] NVarChar(MAX),
  [RepId] Int,
  [ShortNotes] NVarChar(MAX),
  [ShowWBLoadingNotesTotals] Bit NOT NULL,
  [SicCodeId] Int,
  [SourceId] Int,
  [SpecialInstructions] NVarChar(MAX),
  [SplitJobsInGrouping] Bit NOT NULL,
  [SpreaderNo] NVarChar(MAX),
  [Status] Int,
  [TTBC] Bit NOT NULL,
  [ThirdPartyContractNo] NVarChar(MAX),
  [ToAccessTimeId] Int,
  [Type] NVarChar(MAX),
  [AreaCodeId] Int,
  [RecurrenceId] Int,
  CONSTRAINT [PK_dbo.MaterialOrder] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[MaterialScreenSignature](
  [Id] Int NOT NULL IDENTITY,
  [IsSelected] Bit,
  [HideCreateOrderWhenNotLive] Bit,
  [MaterialInputScreenTemplate] Int,
  CONSTRAINT [PK_dbo.MaterialScreenSignature] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[MobileDevice](
  [Id] Int NOT NULL IDENTITY,
  [ApplicationType] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [DeviceIdentifier] NVarChar(MAX),
  [DeviceSerial] NVarChar(MAX),
  [FirstLogonToday] DateTime,
  [FirstSeen] DateTime,
  [HBAndroidVersion] NVarChar(MAX),
  [HBDeviceManufacturer] NVarChar(MAX),
  [HBDeviceModel] NVarChar(MAX),
  [HBLastRebootTimestamp] DateTime,
  [HBLatitude] Decimal(18,2),
  [HBLocationAccuracy] Int,
  [HBLocationProvider] NVarChar(MAX),
  [HBLocationTimestamp] DateTime,
  [HBLongitude] Decimal(18,2),
  [HBMQBridgeRequestTimestamp] DateTime,
  [HBMdmInstalled] Bit NOT NULL,
  [HBMessagesCountStillTobeReceived] Int,
  [HBNetworkTechnology] NVarChar(MAX),
  [HBSpeedAtLocation] Int,
  [Imei] NVarChar(MAX),
  [Imsi] NVarChar(MAX),
  [LastLoginTime] DateTime,
  [LastSeen] DateTime,
  [LocationId] Int,
  [MobileDeviceLoginType] Int,
  [Msisdn] NVarChar(MAX),
  [SWVersion] NVarChar(MAX),
  [TradeWasteRoundId] Int,
  [UserName] NVarChar(MAX),
  [VehicleId] Int,
  [VehicleRegWITHNOSPACES] NVarChar(MAX),
  [InitialisedApplicationType] NVarChar(MAX),
  [AssetNumber] NVarChar(MAX),
  [LogonAlias] NVarChar(MAX),
  [LastVehicleCheckFailureCount] Int,
  [LastVehicleCheckTime] DateTime,
  [OldestQueuedMessage] DateTime,
  CONSTRAINT [PK_dbo.MobileDevice] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[MobileSetting](
  [Id] Int NOT NULL IDENTITY,
  [Key] NVarChar(MAX),
  [Value] NVarChar(MAX),
  CONSTRAINT [PK_dbo.MobileSetting] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[NominalCode](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [Order] Int,
  [ACorCS] Bit NOT NULL,
  [ProdSaleNomAc] NVarChar(100),
  [ProdSaleNomCC] NVarChar(100),
  [ProdSaleNomDep] NVarChar(100),
  [ProdCostNomAc] NVarChar(100),
  [ProdCostNomCC] NVarChar(100),
  [ProdCostNomDep] NVarChar(100),
  [HaulSellNomAc] NVarChar(100),
  [HaulSellNomCC] NVarChar(100),
  [HaulSellNomDep] NVarChar(100),
  [HaulCostNomAc] NVarChar(100),
  [HaulCostNomCC] NVarChar(100),
  [HaulCostNomDep] NVarChar(100),
  [TaxSellNomAc] NVarChar(100),
  [TaxSellNomCC] NVarChar(100),
  [TaxSellNomDep] NVarChar(100),
  [TaxCostNomAc] NVarChar(100),
  [TaxCostNomCC] NVarChar(100),
  [TaxCostNomDep] NVarChar(100),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [CompanyCode] nvarchar(50),
  [Notes] nvarchar(Max),
  [CompanyId] Int,
  CONSTRAINT [PK_dbo.NominalCode] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[NominalParamater](
  [Id] Int NOT NULL IDENTITY,
  [NominalCodeId] Int,
  [Code] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Type] NVarChar(MAX),
  [Value] NVarChar(MAX),
  CONSTRAINT [PK_dbo.NominalParamater] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Note](
  [Id] Int NOT NULL IDENTITY,
  [Name] NVarChar(MAX),
  [PaymentId] BigInt,
  [ScheduleLegId] Int,
  [Deleted] Bit NOT NULL,
  [HazardousNote] Bit,
  CONSTRAINT [PK_dbo.Note] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[NotificationMobileResponse](
  [Id] Int NOT NULL IDENTITY,
  [DriverId] Int,
  [VehicleId] Int,
  [DeviceId] NVarChar(MAX),
  [Latitude] Decimal(18,2),
  [LocationTimestamp] DateTime,
  [Longitude] Decimal(18,2),
  [MessageDismissed] DateTime,
  [MessagePresented] DateTime,
  [RoundId] Int,
  [UserId] NVarChar(MAX),
  [NotificationId] Int,
  CONSTRAINT [PK_dbo.NotificationMobileResponse] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[NotificationParam](
  [Id] Int NOT NULL IDENTITY,
  [NotificationId] Int NOT NULL,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Function] NVarChar(MAX),
  [Key] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Value] NVarChar(MAX),
  CONSTRAINT [PK_dbo.NotificationParam] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[NotificationUser](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Enabled] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Username] NVarChar(MAX),
  CONSTRAINT [PK_dbo.NotificationUser] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Notification](
  [Id] Int NOT NULL IDENTITY,
  [Guid] UniqueIdentifier,
  [ConfirmedDateTime] DateTime,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [LookupId] NVarChar(MAX),
  [NotifyDateTime] DateTime,
  [NotifyDescription] NVarChar(MAX),
  [NotifyTitle] NVarChar(MAX),
  [TargetDevice] Int NOT NULL,
  [TargetUser] NVarChar(MAX),
  [Type] Int NOT NULL,
  CONSTRAINT [PK_dbo.Notification] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[OutletLicence](
  [Id] bigint NOT NULL IDENTITY,
  [OutletId] int,
  [LicenceId] int,
  [Deleted] bit NOT NULL,
  [Created] datetime NOT NULL,
  [CreatedBy] nvarchar(100),
  [LastModified] datetime,
  [LastModifiedBy] nvarchar(100),
  CONSTRAINT [PK_dbo.OutletLicence] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[OutletPostcode](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [Deleted] Bit NOT NULL,
  [Postcode] NVarChar(MAX),
  CONSTRAINT [PK_dbo.OutletPostcode] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[OutletWasteRatio](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [SupplierId] Int,
  [Deleted] Bit NOT NULL,
  [ProductId] Int,
  [EnergyRecoveryRatio] Decimal(18,2),
  [RecycleRatio] Decimal(18,2),
  [SmartWasteWasteManagementRoute] Int,
  CONSTRAINT [PK_dbo.OutletWasteRatio] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Outlet](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(50),
  [Name] NVarChar(MAX),
  [ProductTypeId] Int,
  [Internal] Bit,
  [LocationId] Int,
  [Address1] NVarChar(MAX),
  [Address2] NVarChar(MAX),
  [Address3] NVarChar(MAX),
  [Town] NVarChar(MAX),
  [Postcode] NVarChar(MAX),
  [Latitude] Decimal(9,6),
  [Longitude] Decimal(9,6),
  [CostCentre] NVarChar(MAX),
  [ActivityId] Int,
  [WasteCode] NVarChar(100),
  [ExternalOutlet] Bit,
  [SupplierId] Int,
  [CustomerAccountId] Int,
  [Telephone] NVarChar(50),
  [NominalAccountCode] NVarChar(50),
  [NominalCostCentreCode] NVarChar(50),
  [NominalDepartmentCode] NVarChar(50),
  [WasteLevel] Int,
  [InvoiceName] NVarChar(50),
  [TicketPrefix] NVarChar(3),
  [Group] NVarChar(20),
  [TicketLayout] Int,
  [IsDefaultActivity] Bit NOT NULL,
  [IsDefaultSkipOrder] Bit NOT NULL,
  [IsDefaultMaterialOrder] Bit NOT NULL,
  [Deleted] Bit NOT NULL,
  [Created] DateTime NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedUser] NVarChar(100),
  [PushToHandheld] Bit NOT NULL,
  [Order] Int,
  [NominalAccountCodeCash] NVarChar(25),
  [NominalCostCentreCodeCash] NVarChar(25),
  [NominalDepartmentCodeCash] NVarChar(25),
  [LicenseIssuedBy] NVarChar(MAX),
  [Taxable] Bit NOT NULL,
  [IsDefaultWeighbridgeLocation] Bit NOT NULL,
  [AsphaltProducts] Bit NOT NULL,
  [IncludeOpsTippedAt] Bit NOT NULL,
  [BatchTicketNo] Int,
  [BatchTicketNoPreFix] NVarChar(50),
  [BatchTicketNoRequired] Bit NOT NULL,
  [Type] VarChar(1) NOT NULL,
  [MobileSite] Bit NOT NULL,
  [RestrictWeighbridgeProductSelection] Bit NOT NULL,
  [FacilityTypeId] Int,
  [EARegionalTypeId] Bit NOT NULL,
  [IncludeOpsMaterialSwitch] Bit NOT NULL,
  [CompanyId] Int,
  [Plant] NVarChar(250),
  [WeighbridgeQuestionnaireId] NVarChar(50),
  [PortalEnabled] Bit NOT NULL,
  [ExternalSystemId] Int,
  [OutletNo] NVarChar(20),
  [ExternalRef1] NVarChar(250),
  [ExternalRef2] NVarChar(250),
  [ExternalRef3] NVarChar(250),
  [IsDefaultActionEventForSkipOrder] Bit NOT NULL,
  [RestrictWeighbridgeProductSelectionExcludeActivity] Bit NOT NULL,
  [CreatedBy] NVarChar(250),
  [ThirdPartyContractNo] NVarChar(300),
  [IsDefaultRMCOrder] Bit NOT NULL,
  [DoNotEverRequireOutboundWeightsOnAHandheld] Bit NOT NULL,
  [IsLandfill] Bit NOT NULL,
  [LandfillTaxRegNo] NVarChar(50),
  [LandfillTaxRegNoIssueDate] NVarChar(50),
  [AcceptHazardousWaste] Bit NOT NULL,
  [InvoicePrefix] NVarChar(10),
  [IsDefaultHazOrder] Bit NOT NULL,
  [SendOutboundLoadingLists] bit,
  [Fax] nvarchar(250),
  [ContactEmail] nvarchar(max),
  [AllowStockProcessing] bit,
  CONSTRAINT [PK_dbo.Outlet] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[OutletProduct](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [Deleted] Bit NOT NULL,
  [ProductId] Int,
  CONSTRAINT [PK_dbo.OutletProduct] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PBWRunTrackerItem](
  [Id] Int NOT NULL IDENTITY,
  [TransactionItemId] BigInt,
  [PBWRunTrackerId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [TrackerId] Int,
  [TradeContractItemId] Int,
  CONSTRAINT [PK_dbo.PBWRunTrackerItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PBWRunTracker](
  [Id] Int NOT NULL IDENTITY,
  [Completed] DateTime,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [StartDate] DateTime,
  [TimePeriod] Int NOT NULL,
  [UpToDate] DateTime,
  CONSTRAINT [PK_dbo.PBWRunTracker] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PaymentBreakdown](
  [Id] BigInt NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [PaymentId] BigInt NOT NULL,
  [Value] Money,
  [MaterialJobId] BigInt,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [CollectionId] BigInt,
  [RMCJobId] BigInt,
  CONSTRAINT [PK_dbo.PaymentBreakdown] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PaymentType](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Type] NVarChar(MAX),
  CONSTRAINT [PK_dbo.PaymentType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Payment](
  [Id] BigInt NOT NULL IDENTITY,
  [MaterialJobId] BigInt,
  [RMCJobId] BigInt,
  [WeighbridgeJobId] BigInt,
  [TransactionId] BigInt,
  [Deleted] Bit NOT NULL,
  [SkipJobId] BigInt,
  [AccountId] Int,
  [Date] DateTime,
  [Guid] UniqueIdentifier,
  [PaymentTypeId] Int,
  [Reference] NVarChar(MAX),
  [Success] Bit NOT NULL,
  [Value] Decimal(18,2),
  [Bounced] Bit NOT NULL,
  [BouncedValue] Decimal(18,2),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Description] NVarChar(MAX),
  [Name] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  [PortalCreated] Bit NOT NULL,
  [PortalId] Int,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [IsPosted] Bit,
  CONSTRAINT [PK_dbo.Payment] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Pen](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [Code] NVarChar(250),
  [Description] NVarChar(MAX),
  [Active] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.Pen] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PeriodicChargeItem](
  [Id] Int NOT NULL IDENTITY,
  [TransactionItemId] BigInt NOT NULL,
  [PeriodicChargeRunTrackerId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [SkipOrderChargeId] BigInt,
  [TrackerId] Int,
  CONSTRAINT [PK_dbo.PeriodicChargeItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PeriodicChargeRunTracker](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [PeriodicChargeType] SmallInt,
  [UpToDate] DateTime,
  CONSTRAINT [PK_dbo.PeriodicChargeRunTracker] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PermitArea](
  [Id] Int NOT NULL IDENTITY,
  [AuthorizedBy] NVarChar(MAX),
  [Description] NVarChar(MAX),
  [CashPortalEnabled] NVarChar(MAX),
  [Charge1] Decimal(18,2),
  [Charge2] NVarChar(MAX),
  [Days] Int,
  [Deleted] Bit NOT NULL,
  [Group] NVarChar(MAX),
  CONSTRAINT [PK_dbo.PermitArea] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Permit](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [AccountId] Int,
  [AddressId] Int,
  [SkipOrderId] BigInt NOT NULL,
  [PermitAreaId] Int,
  [FromDate] DateTime,
  [ToDate] DateTime,
  [Billed] Bit NOT NULL,
  [BilledTransactionItemId] BigInt,
  [SkipOrderChargeId] BigInt,
  [SkipJobChargeId] BigInt,
  [ExtensionPermitId] Int,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [DateReqExtFromCouncil] DateTime,
  [DateRecExtFromCouncil] DateTime,
  [DateHiddenFromView] DateTime,
  [DateHiddenFromViewBy] NVarChar(250),
  [Ref] nvarchar(max),
  [CustomerOrderNo] nvarchar(max),
  [OverridePrice] money,
  [ExcludeFromAlerts] bit,
  [PaymentId] int,
  [PortalId] int,
  [PortalCreated] bit,
  [PPU] money,
  [Qty] decimal(18,2),
  [Status] int,
  [PreviousSystemPermit] Bit NOT NULL DEFAULT 0,
  CONSTRAINT [PK_dbo.Permit] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PortalRequest](
  [Id] bigint NOT NULL,
  [PortalId] bigint,
  [PortalRequestType] int,
  [Values] nvarchar(MAX),
  [ZalroniaLookupId] bigint,
  [PortalLookupId] bigint,
  [CompletedDate] datetime,
  [Accepted] bit DEFAULT 0,
  [Notes] nvarchar(MAX),
  [Deleted] bit DEFAULT 0,
  [Created] datetime,
  [CreatedBy] nvarchar(max),
  [LastModified] datetime,
  [LastModifiedBy] nvarchar(max),
  CONSTRAINT [PK_dbo.PortalRequest] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PortalStatsAccount](
  [Id] BigInt NOT NULL IDENTITY,
  [AccountId] Int NOT NULL,
  [AccountName] NVarChar(MAX),
  [AccountNo] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [TransactionCount] Int NOT NULL,
  [TransactionItemComponentCount] Int NOT NULL,
  [TransactionItemCount] Int NOT NULL,
  CONSTRAINT [PK_dbo.PortalStatsAccount] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PortalStatsAddress](
  [Id] bigint NOT NULL,
  [PortalStatsAccountId] bigint,
  [AddressId] bigint,
  [AddressNo] nvarchar(MAX),
  [AddressName] nvarchar(MAX),
  [TransactionCount] int,
  [TransactionItemCount] int,
  [TransactionItemComponentCount] int,
  [Deleted] bit DEFAULT 0,
  CONSTRAINT [PK_dbo.PortalStatsAddress] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PostingItem](
  [Id] Int NOT NULL IDENTITY,
  [PostingId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [InvoiceId] BigInt,
  CONSTRAINT [PK_dbo.PostingItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Posting](
  [Id] Int NOT NULL IDENTITY,
  [Type] NVarChar(20),
  [DateRun] DateTime,
  [DateUpTo] DateTime,
  [User] NVarChar(50),
  [Sent] Bit NOT NULL,
  [SentUrl] NVarChar(MAX),
  [ItemCount] BigInt,
  [Deleted] Bit NOT NULL,
  [PostRunType] Char(1),
  [LastModified] datetime,
  [LastModifiedBy] nvarchar(250),
  [Notes] nvarchar(max),
  [CompanyId] int,
  CONSTRAINT [PK_dbo.Posting] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PriceBanding](
  [Id] Int NOT NULL IDENTITY,
  [MaterialOrderItemId] BigInt,
  [PriceId] Int,
  [AccountPrice] Decimal(18,2),
  [CashPrice] Decimal(18,2),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [TradeContractItemId] Int,
  [BandingPeriodId] Int,
  [FromQuantity] Decimal(18,2),
  [ToQuantity] Decimal(18,2),
  [Created] DateTime,
  [CreatedBy] NVarChar(50),
  [TempKey] UniqueIdentifier,
  CONSTRAINT [PK_dbo.PriceBanding] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PriceBandingLog](
  [Id] BigInt NOT NULL IDENTITY,
  [PriceBandingId] Int,
  [TransactionItemId] BigInt,
  [Quantity] Decimal(18,2),
  [AccountPrice] Decimal(18,2),
  [CashPrice] Decimal(18,2),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.PriceBandingLog] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PriceGroup](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Created] DateTime,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [GroupPercentage] Decimal(18,2),
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(MAX),
  CONSTRAINT [PK_dbo.PriceGroup] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PriceUpdate2RunItem](
  [Id] BigInt NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [PriceUpdate2Id] Int NOT NULL,
  [OldPrice] Decimal(18,2),
  [NewPrice] Decimal(18,2),
  [RolledBackPrice] Bit NOT NULL,
  [RolledBackPriceBy] NVarChar(250),
  [RolledBackPriceDate] DateTime,
  [UpdateType] NVarChar(100),
  [Reference] NVarChar(100),
  [OrderId] nvarchar(50),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [RunStamp] nvarchar(50),
  [OrderNo] nvarchar(50),
  [OldPrice1] decimal(18,2),
  [OldPrice2] decimal(18,2),
  [OldPrice3] decimal(18,2),
  [NewPrice1] decimal(18,2),
  [NewPrice2] decimal(18,2),
  [NewPrice3] decimal(18,2),
  [Reference2] nvarchar(max),
  [OldPrice4] decimal(18,2),
  [OldPrice5] decimal(18,2),
  [OldPrice6] decimal(18,2),
  [OldPrice7] decimal(18,2),
  [OldPrice8] decimal(18,2),
  [NewPrice4] decimal(18,2),
  [NewPrice5] decimal(18,2),
  [NewPrice6] decimal(18,2),
  [NewPrice7] decimal(18,2),
  [NewPrice8] decimal(18,2),
  [OldPrice9] decimal(18,2),
  [NewPrice9] decimal(18,2),
  [OldPrice10] decimal(18,2),
  [NewPrice10] decimal(18,2),
  [NewPBWAboveValue] decimal(18,3),
  [OldPBWAboveValue] decimal(18,3),
  [OldPPU] decimal(18,3),
  [NewPPU] decimal(18,3),
  [OldQty] decimal(18,2),
  [NewQty] decimal(18,2),
  [OldTotal] decimal(18,2),
  [NewTotal] decimal(18,2),
  [SkipOrderChargeId] nvarchar(50),
  [IsPriceBandItem] Bit NOT NULL,
  CONSTRAINT [PK_dbo.PriceUpdate2RunItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PriceUpdate2](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [StartDate] DateTime,
  [Description] NVarChar(MAX),
  [Type] NVarChar(50),
  [TargetType] NVarChar(50),
  [NewPriceType] NVarChar(50),
  [NewPriceValue] Decimal(18,2),
  [Filters] NVarChar(MAX),
  [LastRun] DateTime,
  [LastTestExport] DateTime,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [NewPriceType2] nvarchar(50),
  [NewPriceValue2] decimal(18,2),
  [OrdersGreaterThanDate] datetime,
  [PriceEndate] datetime,
  [OrderMustHaveJob] bit,
  [OrderMustHaveValue] bit,
  [PriceChangeMinMax] bit,
  [ScheduledDate] datetime,
  [ScheduledBy] nvarchar(250),
  [ScheduledStatus] int,
  [ScheduledStarted] datetime,
  [ScheduledFinished] datetime,
  [MarkReplacedAsComplete] bit,
  [NewPriceType3] nvarchar(50),
  [NewPriceValue3] decimal(18,2),
  [IncreaseJobsAfterRun] bit,
  [OrderAddTonnage] bit,
  [NewPriceValue4] decimal(18,2),
  [NewPriceValue5] decimal(18,2),
  [NewPriceValue6] decimal(18,2),
  [NewPriceValue7] decimal(18,2),
  [NewPriceValue8] decimal(18,2),
  [NewPriceValue9] decimal(18,2),
  [NewPriceValue10] decimal(18,2),
  [IncludePriceBands] bit,
  [EmailTo] NVarChar(500),
  [PBWAboveKGChange] decimal(18,3),
  [SkipOrderChargesPPU] Money,
  [SkipOrderChargesQty] decimal(18,3),
  CONSTRAINT [PK_dbo.PriceUpdate2] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PriceUpdateExclusionList](
  [Id] Int NOT NULL IDENTITY,
  [AccountId] Int,
  [AddressId] Int,
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.PriceUpdateExclusionList] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Price](
  [Id] Int NOT NULL IDENTITY,
  [ProductId] Int,
  [UnitId] Int,
  [DateFrom] DateTime,
  [AccountId] Int,
  [AddressId] Int,
  [OutletId] Int,
  [ZoneId] Int,
  [PriceGroupId] Int,
  [SupplierId] Int,
  [PriceCash] Money,
  [PriceAccount] Money,
  [HaulageSellBand1] Money,
  [HaulageSellBand2] Money,
  [HaulageSellBand3] Money,
  [Available] Bit,
  [Deleted] Bit NOT NULL,
  [Created] DateTime,
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(100),
  [TonnageSurcharge] Bit NOT NULL,
  [TonnageSurchargeGreaterThan] decimal(18,3),
  [WasteTypeId] Int,
  [HaulageCostBand1] Money,
  [HaulageCostBand2] Money,
  [HaulageCostBand3] Money,
  [ToDate] DateTime,
  [ExternalRef1] NVARCHAR(250),
  [ExternalRef2] NVARCHAR(250),
  [ExternalRef3] NVARCHAR(250),
  [InclusiveOfTax] BIT,
  [MinPrice] money,
  [MaxPrice] money,
  [CreatedBy] nvarchar(250),
  [CustomerOrderNo] nvarchar(250),
  [TonnageMinQty] decimal(18,3),
  [TonnageMaxQty] decimal(18,3),
  [FlatRate] Bit NOT NULL,
  [ContainerId] int,
  [BuyOrSell] char DEFAULT 'S',
  [CreateZoneCharge] Bit NOT NULL,
  [DisposalTicketProductId] Int,
  CONSTRAINT [PK_dbo.Price] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ProductCharge](
  [Id] int IDENTITY,
  [Created] datetime,
  [CreatedBy] nvarchar(MAX),
  [LastModified] datetime,
  [LastModifiedBy] nvarchar(MAX),
  [Deleted] bit,
  [ParentProductId] int,
  [ChargeProductId] int,
  [UnitOfSaleId] int,
  [OutletId] int,
  [Date] datetime,
  [Reference1] nvarchar(MAX),
  [CustomerOrderNo] nvarchar(MAX),
  [Quantity] decimal(18,2),
  [PricePerUnit] money,
  [CHPricePerUnit] money,
  [BuyOrSell] char,
  [IsDefaultSelected] bit,
  [DoPriceLookup] bit,
  [UseInSkips] bit,
  CONSTRAINT [PK_dbo.ProductCharge] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ProductComponent](
  [Id] Int NOT NULL IDENTITY,
  [UnitOfSaleId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [ProductComponentId] Int,
  [ProductId] Int,
  [SkipJobId] BigInt,
  [SkipOrderId] BigInt,
  [ValueOf] Decimal(18,2),
  [AddressId] Int,
  [IsStockControl] Bit NOT NULL,
  [StockCalculationUnitId] Int,
  CONSTRAINT [PK_dbo.ProductComponent] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ProductContract](
  [Id] Int NOT NULL IDENTITY,
  [AddressId] Int,
  [BinId] Int,
  [ContractItemId] Int,
  [Deleted] Bit NOT NULL,
  [FromDate] DateTime,
  [ProductId] Int,
  [ToDate] DateTime,
  [TradeContractItemId] Int,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(50),
  [FromAddressId] Int,
  CONSTRAINT [PK_dbo.ProductContract] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ProductEstimatedWeight](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [ProductId] Int,
  [WasteTypeId] Int,
  [EstimatedWeight] Decimal(18,2),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [AccountId] int,
  CONSTRAINT [PK_dbo.ProductEstimatedWeight] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ProductRecyclePercentage](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [EndDate] DateTime,
  [EnergyRecoveryPercentage] Decimal(18,2) NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [ProductId] Int,
  [RecyclePercentage] Decimal(18,2) NOT NULL,
  [StartDate] DateTime,
  CONSTRAINT [PK_dbo.ProductRecyclePercentage] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ProductType](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(MAX),
  CONSTRAINT [PK_dbo.ProductType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ProductZone](
  [Id] Int NOT NULL IDENTITY,
  [ZoneId] Int,
  [Available] Bit NOT NULL,
  [ProductId] Int,
  CONSTRAINT [PK_dbo.ProductZone] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Product](
  [Id] Int NOT NULL IDENTITY,
  [DefaultOutletId] Int,
  [EWCCodeId] Int,
  [VehicleTypeId] Int,
  [RMCProductId] Int,
  [UnitOfSaleId] Int,
  [LocationId] Int,
  [RoundId] Int,
  [ActivityCodeId] Int,
  [Aggregate] Bit NOT NULL,
  [BulkyItem] Bit NOT NULL,
  [Code] NVarChar(MAX),
  [Container] Bit NOT NULL,
  [Conversion] Decimal(18,2),
  [Created] DateTime,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [EnergyRecoveredPercentage] Decimal(18,2),
  [EnergyRecovery] Bit NOT NULL,
  [ExtraItem] Bit NOT NULL,
  [HandheldPriceUpdatePercenatge] Decimal(18,2),
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(MAX),
  [NominalAccountCode] NVarChar(MAX),
  [NonFerrous] Bit NOT NULL,
  [ProductComponent] Bit NOT NULL,
  [ProductTypeId] Int,
  [Recycled] Bit,
  [RecycledPercentage] Decimal(18,2),
  [StockControl] Bit NOT NULL,
  [StockFallThroughProductId] Int,
  [VATCodeId] Int,
  [Volume] Decimal(18,2),
  [WasteType] Bit NOT NULL,
  [ABPCategory] NVarChar(MAX),
  [AppendNotesToOrders] Bit NOT NULL,
  [AutoQuote] Bit NOT NULL,
  [CancelCharge] Decimal(18,2),
  [Capacity] Int,
  [CreatedBy] NVarChar(MAX),
  [DefaultBayId] Int,
  [ExcludeFromWasteReport] Bit NOT NULL,
  [ExternalRef3] NVarChar(MAX),
  [ExtraDescription] NVarChar(MAX),
  [Hazardous] Bit NOT NULL,
  [IncluOfTax] Bit NOT NULL,
  [IsAdditionalWeighbridge] Bit NOT NULL,
  [MapColour] NVarChar(MAX),
  [MaterialInboundSwitchType] Bit NOT NULL,
  [MaxPrice] Decimal(18,2),
  [MobileSignatureIfCollectedGreaterThanQty] Decimal(18,2),
  [MoisturePercent] Decimal(18,2),
  [Multiplier] Decimal(18,2),
  [NominalCostCentreCode] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  [NotesPrivate] NVarChar(MAX),
  [Order] Int,
  [PortalImage] VarBinary(MAX),
  [PortalOrder] NVarChar(MAX),
  [PortalProductDescription] NVarChar(MAX),
  [PushToHandheld] Bit NOT NULL,
  [QuoteOrder] Int,
  [RepGroup] NVarChar(MAX),
  [RequiresContainerNo] Bit,
  [SmartWasteWasteManagementRoute] Int,
  [SpreaderRequired] Bit NOT NULL,
  [TaxCodeId] Int,
  [TypeOfWaste] Int,
  [LinkWeighbridgeQuantity] Bit NOT NULL,
  [StockLower] Decimal(18,2),
  [SingleInvoiceType] Bit NOT NULL,
  [EstWeight] Decimal(18,2),
  [ExcludeHaulageCalculations] Bit NOT NULL,
  [InvoiceIncludeOverride] Bit NOT NULL,
  [OpsDriverSheetColour] NVarChar(MAX),
  [WeighbridgeNetWeightWarningLevel] Decimal(18,2),
  CONSTRAINT [PK_dbo.Product] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ProhibitedUrlGroup](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [UrlGroupName] NVarChar(MAX),
  CONSTRAINT [PK_dbo.ProhibitedUrlGroup] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ProhibitedUrlUrlGroup](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [ProhibitedUrlGroupId] Int,
  [ProhibitedUrlId] Int,
  CONSTRAINT [PK_dbo.ProhibitedUrlUrlGroup] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ProhibitedUrl](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Url] NVarChar(MAX),
  [UrlName] NVarChar(MAX),
  CONSTRAINT [PK_dbo.ProhibitedUrl] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ProjectPhase](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [SmartWasteProjectPhaseId] NVarChar(MAX),
  CONSTRAINT [PK_dbo.ProjectPhase] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PurchaseOrder](
  [Id] Int NOT NULL IDENTITY,
  [SupplierId] Int,
  [CollectionId] BigInt,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Emailed] Bit NOT NULL,
  [EmailedTo] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [MaterialJobId] BigInt,
  [Printed] Bit NOT NULL,
  [SkipJobId] BigInt,
  [SupplierResponse] NVarChar(MAX),
  [SupplierResponseDescription] NVarChar(MAX),
  [SupplierResponseUser] NVarChar(MAX),
  [SupplierResponseWebTime] DateTime,
  [SupplierResponseZalroniaReceivedTime] DateTime,
  [TicketNo] NVarChar(MAX),
  CONSTRAINT [PK_dbo.PurchaseOrder] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[PurchaseRunTracker](
  [Id] BigInt NOT NULL IDENTITY,
  [CompanyId] Int,
  [Completed] Bit NOT NULL,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [RunType] NVarChar(MAX),
  [UpToDate] DateTime,
  CONSTRAINT [PK_dbo.PurchaseRunTracker] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[QuestionnaireQuestion](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [QuestionnaireId] Int,
  [Question] NVarChar(MAX),
  [AnswerType] Int,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [ShowQuestionNumber] bit,
  [CSS] nvarchar(max),
  [QuestionPrint] nvarchar(max),
  [Order] int,
  [CloseOnYesAnswer] bit,
  CONSTRAINT [PK_dbo.QuestionnaireQuestion] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[QuestionnaireResult](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [QuestionnaireId] Int,
  [SystemType] Int,
  [SystemId] Int,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.QuestionnaireResult] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Questionnaire](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [FooterMsg] NVarChar(MAX),
  [Name] NVarChar(MAX),
  [Title] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.Questionnaire] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[QuoteItem](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] VarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] VarChar(MAX),
  [Deleted] Bit NOT NULL,
  [QuoteId] Int,
  [ParentQuoteItemId] Int,
  [ProductId] Int,
  [UnitOfSaleId] Int,
  [OutletId] Int,
  [Quantity] Decimal(18,3),
  [StartDate] DateTime,
  [SupplierId] Int,
  [ProductPrice] Money NOT NULL,
  [HaulageBuy] Money NOT NULL,
  [HaulageSell] Money NOT NULL,
  [PricePerUnit] Money NOT NULL,
  [Goods] Money NOT NULL,
  [Nett] Money NOT NULL,
  [TaxCode] VarChar(50),
  [TaxAmount] Money NOT NULL,
  [VATCode] VarChar(50),
  [VATAmount] Money NOT NULL,
  [Total] Money NOT NULL,
  [LiveOnQuote] Bit NOT NULL,
  [Converted] Bit NOT NULL,
  [ConvertedBy] VarChar(MAX),
  [ConvertedOrderNumber] VarChar(MAX),
  [CustomerReference] VarChar(MAX),
  [IncludeOnPrintedQuote] Bit NOT NULL,
  [Notes] VarChar(MAX),
  [WasteTypeProductId] Int,
  [TonnageCharge] Bit NOT NULL,
  [TonnageChargeValue] Money,
  [TonnageOverTNS] Decimal(18,3),
  [TonnageBuySell] Char(1),
  [CustOrderNo] NVarChar(250),
  [CustOrderNoExpiresDate] DateTime,
  [CustOrderNoExpiresJobCount] Int,
  [Ref1] NVarChar(250),
  [Ref2] NVarChar(250),
  [Ref3] NVarChar(250),
  [PenId] Int,
  [VehicleTypeId] Int,
  [HaulageBuyCode] char(1),
  [HaulageSellCode] char(1),
  [TipOutletId] int,
  [ProductPriceCH] money,
  [TonnageChargeValueCH] MONEY,
  [PriceUpdateType] int,
  [PriceUpdateFixedTo] datetime,
  [TonnageOverTNSCH] decimal(18,3),
  [PortalCreated] bit,
  [PortalId] int,
  [Frequency] nvarchar(50),
  [LiftsPerWeek] int,
  [CreateBinsForAddress] bit,
  [SelfContainedCharge] bit,
  [SelfChargeUptoDate] datetime,
  [EWCCodeId] int,
  [TableName] nvarchar(50),
  [ProductPriceBuyOrSell] char DEFAULT 'S',
  [UnitPriceCH] money,
  [TonnageCustOrderNo] NVarChar(max),
  [RMCQuoteItemId] bigint,
  [TonnageMin] decimal(18,2),
  [TonnageMax] decimal(18,2),
  [OrderingNumber] int,
  [MinPrice] money,
  [MaxPrice] money,
  [LastPriceId] int,
  [ImportReference] nvarchar(MAX),
  CONSTRAINT [PK_dbo.QuoteItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[QuoteLostReason](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.QuoteLostReason] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[QuoteStatus](
  [Id] int NOT NULL IDENTITY,
  [Code] NVarChar(50),
  [Created] DateTime,
  [CreatedBy] VarChar(100),
  [LastModified] DateTime,
  [LastModifiedUser] VarChar(100),
  [Deleted] Bit NOT NULL,
  [SortOrder] int,
  CONSTRAINT [PK_dbo.QuoteStatus] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Quote](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] VarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] VarChar(MAX),
  [Deleted] Bit NOT NULL,
  [QuoteNumber] Int,
  [QuoteType] VarChar(MAX),
  [QuoteSource] VarChar(MAX),
  [Status] VarChar(MAX),
  [Notes] VarChar(MAX),
  [FollowUpDate] DateTime,
  [ExpiryDate] DateTime,
  [StartDate] DateTime,
  [CashQuote] Bit NOT NULL,
  [SalesRepId] Int,
  [QuoteContactName] VarChar(MAX),
  [QuoteContactTel] VarChar(250),
  [QuoteContactEmail] VarChar(MAX),
  [QuoteContactReceiveEmail] Bit NOT NULL,
  [QuoteContactReceiveSMS] Bit NOT NULL,
  [AccountId] Int,
  [AccountName] VarChar(MAX),
  [AccountAddressName] VarChar(MAX),
  [AccountAddressLine1] VarChar(MAX),
  [AccountAddressLine2] VarChar(MAX),
  [AccountAddressLine3] VarChar(MAX),
  [AccountAddressTown] VarChar(MAX),
  [AccountAddressPostcode] VarChar(MAX),
  [DeliveryAddressId] Int,
  [DeliveryAddressName] VarChar(MAX),
  [DeliveryAddressLine1] VarChar(MAX),
  [DeliveryAddressLine2] VarChar(MAX),
  [DeliveryAddressLine3] VarChar(MAX),
  [DeliveryAddressTown] VarChar(MAX),
  [DeliveryAddressPostcode] VarChar(MAX),
  [ZoneId] Int,
  [AreaCodeId] Int,
  [SiteContactName] VarChar(MAX),
  [SiteContactTel] VarChar(250),
  [SiteContactEmail] VarChar(MAX),
  [SiteContactReceiveEmail] Bit NOT NULL,
  [SiteContactReceiveSMS] Bit NOT NULL,
  [LostTo] VarChar(MAX),
  [LostBy] Money,
  [HeaderContent] VarChar(MAX),
  [BodyContent] VarChar(MAX),
  [FooterContent] VarChar(MAX),
  [AccountNo] NVarChar(15),
  [SicCode] NVarChar(10),
  [IsPortalRequest] Bit NOT NULL,
  [IsQuickQuote] Bit,
  [DeliveryAddressTypeId] Int,
  [LoadSize] int,
  [NotesPrivate] nvarchar(max),
  [PortalCreated] bit,
  [PortalId] int,
  [ReminderEmail] VarChar(MAX),
  [ReminderDate] DateTime,
  [ReminderSentTimestamp] DateTime,
  [LostReasonId] int,
  [RoundStartDate] DateTime,
  [RoundEndDate] DateTime,
  [InvoiceFrom] DateTime,
  [InvoiceTo] DateTime,
  [InvoiceTypeId] int,
  [Cycle] nchar(10),
  [JobStartDate] DateTime,
  [JobEndDate] DateTime,
  [StatusId] int,
  [QuoteContactSurname] varchar(max),
  [SiteContactSurname] varchar(max),
  [CompetitorId] int,
  [Name] varchar(max),
  [QuoteContactTypeId] int,
  [SiteContactTypeId] int,
  [Lead] bit,
  [IsNewAddress] bit,
  [Ref1] nvarchar(250),
  [Ref2] nvarchar(250),
  [Ref3] nvarchar(250),
  [PortalPermitEnableYesNoAnswer] bit,
  [SkipCollectionDate] datetime,
  [BuyersName] NVarChar(4000) NOT NULL,
  [InternalNotes] NVarChar(4000) NOT NULL,
  [CopiedFromQuoteId] int,
  [ImportReference] nvarchar(MAX),
  CONSTRAINT [PK_dbo.Quote] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCAggregateSize](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [ProductId] Int,
  CONSTRAINT [PK_dbo.RMCAggregateSize] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCAggregateType](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.RMCAggregateType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCBatchBook](
  [Id] BigInt NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [BatchBookReference] NVarChar(500),
  [FamilyCode] NVarChar(250),
  [Description] NVarChar(MAX),
  [AggregateSizeId] Int,
  [AggregateTypeId] Int,
  [CementTypeId] Int,
  [SlumpId] Int,
  [MixTypeId] Int,
  [OutletId] Int,
  [PolynomialId] Int,
  [CementPercent] Int,
  [WaterCemementRation] Int,
  [LatestProductionCost] Money,
  [LatestCementCost] Money,
  [LatestCostPrice] Money,
  [LatestSellPrice] Money,
  [BatchBookString] NVarChar(MAX),
  [SystemId] NVarChar(250),
  [NewtonStrengthId] Int,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  CONSTRAINT [PK_dbo.RMCBatchBook] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCCementType](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [Code] NVarChar(250),
  [Description] NVarChar(500),
  [PrimaryCode] NVarChar(250),
  [PrimaryPercent] Int,
  [SecondaryCode] NVarChar(250),
  [SecondaryPercent] Int,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  CONSTRAINT [PK_dbo.RMCCementType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCClass](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [Code] NVarChar(250),
  [Lower] Int,
  [Upper] Int,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  CONSTRAINT [PK_dbo.RMCClass] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCConcreteGrade](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [Code] NVarChar(250),
  [Description] NVarChar(500),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  CONSTRAINT [PK_dbo.RMCConcreteGrade] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCJobItem](
  [Id] BigInt NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [RMCJobId] BigInt,
  [RMCOrderItemId] BigInt,
  [Qty] Decimal(18,2),
  [LastUpdated] DateTime,
  [LastUpdatedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [WeighbridgeJobItemId] BigInt,
  [CreatedFromWeighbridge] Bit NOT NULL,
  [TareWeight] Int,
  [TareWeightDateTime] DateTime,
  [TareWeightType] Char(1),
  [TareWeightUser] NVarChar(250),
  [TareTally] Int,
  [GrossWeight] Int,
  [GrossWeightDateTime] DateTime,
  [GrossWeightType] Char(1),
  [GrossWeightUser] NVarChar(250),
  [GrossTally] Int,
  [NetWeight] Int,
  [QtyRecorded] Decimal(18,3),
  [ExternalWeighbridgeTicketNo] NVarChar(500),
  [HaulageCostUnitCode] NVarChar(10),
  [HaulageCostUnitCost] Money,
  [Nett] Money,
  [Vatt] Money,
  [Total] Money,
  [ProductId] Int,
  [UnitId] Int,
  [PriceModifiedViaUpdateDetails] Bit NOT NULL,
  [PenId] Int,
  [VehicleTypeId] Int,
  [CustomerOrderNo] NVarChar(250),
  [EWCCodeId] Int,
  [PriceId] Int,
  [TaxCodeId] Int,
  [HaulierSellUnitPrice] Money,
  [HaulierSellCode] Char(1),
  [SupplierBuy] Money,
  [ProductPrice] Money,
  [UnitPrice] Money,
  [SupplierUnitCost] Money,
  [SupplierHaulBuy] Money,
  [SupplierHaulSell] Money,
  [PriceLevel] Int,
  [VatCodeId] Int,
  [ProductPriceBuyOrSell] Char(1) NOT NULL,
  [Notes] NVarChar(250),
  [VehicleLoadPositionId] Int,
  [BatchBookRef] nvarchar(100),
  [SlumpId] int,
  [CementContent] int,
  [SlumpClassId] int,
  [SlumpValue] int,
  CONSTRAINT [PK_dbo.RMCJobItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCJobItemItem](
  [Id] Int NOT NULL IDENTITY,
  [JobItemId] BigInt,
  [UnitId] Int,
  [Deleted] Bit NOT NULL,
  [IsProductionCost] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Qty] Decimal(18,2),
  [QtyRecorded] Decimal(18,2),
  [QtyRecordedUnit] Decimal(18,2),
  [ProductId] Int,
  CONSTRAINT [PK_dbo.RMCJobItemItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCJob](
  [Id] BigInt NOT NULL IDENTITY,
  [OutletId] Int,
  [TippOutletId] Int,
  [InQueryTypeId] Int,
  [VehicleScheduleId] BigInt,
  [HaulierId] Int,
  [RMCOrderId] BigInt,
  [Deleted] Bit NOT NULL,
  [Date] DateTime,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Status] Int,
  [TicketNo] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  [ActuallyDelivered] Decimal(18,2),
  [CustomerFeedbackRating] Float,
  [CustomerSignature] VarBinary(MAX),
  [CustomerSignedBy] NVarChar(MAX),
  [DeclarationSignature] VarBinary(MAX),
  [DeclarationSignedBy] NVarChar(MAX),
  [Driver] NVarChar(MAX),
  [DriverFeedback] NVarChar(MAX),
  [DriverHandheldActual] NVarChar(MAX),
  [DriverSignature] VarBinary(MAX),
  [DriverSignedBy] NVarChar(MAX),
  [ExtraWaterSignature] VarBinary(MAX),
  [ExtraWaterSignedBy] NVarChar(MAX),
  [Guid] NVarChar(MAX),
  [Latitude] Decimal(18,2),
  [Longitude] Decimal(18,2),
  [MobileDeliveryNotes] NVarChar(MAX),
  [MobileReceived] Bit NOT NULL,
  [ParkingTicket] NVarChar(MAX),
  [ParkingTicketValue] NVarChar(MAX),
  [StatusMobile] Int,
  [TimeComplete] DateTime,
  [TimeJobSelected] DateTime,
  [TimeOnDeliverSite] DateTime,
  [TimeOnRouteToDeliver] DateTime,
  [TimeStartPour] DateTime,
  [TimeStopPour] DateTime,
  [UnauthorisedWater] Decimal(18,2),
  [UncarriedQuantity] NVarChar(50),
  [Vehicle] NVarChar(MAX),
  [WaitingTime] NVarChar(MAX),
  [WaitingTimeTicks] BigInt,
  [ColdIndicator] Bit NOT NULL,
  [CompletionOnHold] Bit NOT NULL,
  [CustOrderNo] NVarChar(MAX),
  [HaulierRef] NVarChar(MAX),
  [PaymentNett] Decimal(18,2),
  [PaymentTotal] Decimal(18,2),
  [PaymentVatt] Decimal(18,2),
  [PlantBatchRef] NVarChar(MAX),
  [PlantCompleted] DateTime,
  [PlantLastMessage] NVarChar(MAX),
  [PlantLoadTime] NVarChar(MAX),
  [PlantQty] Decimal(18,2),
  [PlantSlump] NVarChar(MAX),
  [RecievedFromPlant] DateTime,
  [SelectedBatchPlantId] Int,
  [SendingToPlant] DateTime,
  [SentToPlant] DateTime,
  [ShortNotes] NVarChar(MAX),
  [Time] NVarChar(MAX),
  [TimeEstZoneRate] NVarChar(MAX),
  [TimeType] Int,
  [VehicleScheduleOrder] Int NOT NULL,
  [BatchPlantId] Int,
  [WeighbridgeJobId] BigInt,
  [Analysis1] NVarChar(MAX),
  [Analysis2] NVarChar(MAX),
  [Analysis3] NVarChar(MAX),
  [CancellationNotes] NVarChar(MAX),
  [CancelledMobileReason] NVarChar(MAX),
  [CreatedBy] NVarChar(MAX),
  [EstTimeOverride] NVarChar(MAX),
  [FromOtherSignatureSignedBy] NVarChar(MAX),
  [ToOtherSignatureSignedBy] NVarChar(MAX),
  [MobileCollectionNotes] NVarChar(MAX),
  [NotesPrivate] NVarChar(MAX),
  [OriginalTicketNo] NVarChar(MAX),
  [PlantError] NVarChar(MAX),
  [TimeScheduled] NVarChar(MAX),
  [TippTicketNo] NVarChar(MAX),
  [CancelledMobileTime] DateTime,
  [Created] DateTime,
  [TimeDelivered] DateTime,
  [TimeOnCollectSite] DateTime,
  [TimeOnRouteToCollect] DateTime,
  [CreatedByWeighbridge] Bit NOT NULL,
  [HandheldCalcPrices] Bit NOT NULL,
  [MinMaxPriceAdjusted] Bit NOT NULL,
  [HaulierIdSetOnVehicleAssign] Int,
  [Miles] Decimal(18,2),
  [PaymentTax] Decimal(18,2),
  [PaymentType] Int,
  [Qty] Decimal(18,2),
  [VehicleTypeId] Int,
  CONSTRAINT [PK_dbo.RMCJob] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCMixType](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [Code] NVarChar(250),
  [Description] NVarChar(500),
  [Notes] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  CONSTRAINT [PK_dbo.RMCMixType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCNewtonStrengthChart](
  [Id] BigInt NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [FamilyCode] NVarChar(250),
  [Description] NVarChar(500),
  [NewtonStrength] decimal(18,3),
  [AggregateSizeId] Int,
  [SlumpId] Int,
  [MinimumCemContent] Int,
  [OutletId] Int,
  [CementTypeId] Int,
  [MixTypeId] Int,
  [ClassId] Int,
  [AggregateTypeId] Int,
  [NewtonCode] NVarChar(250),
  [WRA] Bit NOT NULL,
  [AirE] Bit NOT NULL,
  [PumpableMix] Bit NOT NULL,
  [IdCode] NVarChar(250),
  [Temp1] NVarChar(250),
  [Temp2] NVarChar(250),
  [Temp3] NVarChar(250),
  [Temp4] NVarChar(250),
  [Temp5] NVarChar(250),
  [Temp6] NVarChar(250),
  [Temp7] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  CONSTRAINT [PK_dbo.RMCNewtonStrengthChart] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCNewtonStrength](
  [Id] Int NOT NULL IDENTITY,
  [Description] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.RMCNewtonStrength] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCOrderItem](
  [Id] BigInt NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [OrderId] BigInt NOT NULL,
  [ProductId] Int,
  [UnitId] Int,
  [OutletId] Int,
  [QtyReqd] Decimal(18,2),
  [ProductCost] Money,
  [ProductUnitCost] Money,
  [ProductSell] Money,
  [ProductUnitSell] Money,
  [HaulierId] Int,
  [HaulierCostCode] Char(1),
  [HaulierUnitCost] Money,
  [HaulierCost] Money,
  [HaulierSellCode] Char(1),
  [HaulierUnitSell] Money,
  [HaulierSell] Money,
  [UnitPrice] Money,
  [TaxCodeId] Int,
  [TaxAmount] Money,
  [Nett] Money,
  [VatCodeId] Int,
  [Vat] Money,
  [Total] Money,
  [Status] Int NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [EWCCodeId] Int,
  [PriceId] Int,
  [PriceLevel] Int,
  [IsRecurrence] Bit NOT NULL,
  [PenId] Int,
  [VehicleTypeId] Int,
  [CustomerOrderNo] NVarChar(250),
  [PriceUpdateType] Int,
  [PriceUpdateFixedTo] DateTime,
  [StartDate] DateTime,
  [Notes] NVarChar(MAX),
  [Hidden] Bit NOT NULL,
  [ZoneId] Int,
  [FlatRate] Bit NOT NULL,
  [CustCemCont] int,
  [ActualCemCont] int,
  [NewtonStrength] decimal(18,2),
  [Margin] decimal(18,2),
  [BatchBookRef] nvarchar(100),
  [OriginalRMCOrderItemId] bigint,
  CONSTRAINT [PK_dbo.RMCOrderItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCOrderItemItem](
  [Id] BigInt NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [OrderItemId] BigInt,
  [ProductId] Int,
  [UnitId] Int,
  [Qty] Decimal(18,3),
  [Value] Money,
  [PolynomialItemId] Int,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [IsProductionCost] bit,
  [WaterAdjustmentAdded] bit,
  CONSTRAINT [PK_dbo.RMCOrderItemItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCOrder](
  [Id] BigInt NOT NULL IDENTITY,
  [OutletId] Int,
  [QuouteId] Int,
  [SupplierId] Int,
  [ZoneId] Int,
  [AccountId] Int,
  [AddressId] Int,
  [DeliveryAddressLine1] NVarChar(MAX),
  [DeliveryAddressName] NVarChar(MAX),
  [OrderNo] BigInt,
  [ContactName] NVarChar(MAX),
  [ContactTel] NVarChar(MAX),
  [Latitude] Decimal(18,2),
  [Longitude] Decimal(18,2),
  [CashSale] Bit NOT NULL,
  [ContactEmail] NVarChar(MAX),
  [ContactEmailSend] Bit NOT NULL,
  [Date] DateTime,
  [Deleted] Bit NOT NULL,
  [DeliveryAddressCounty] NVarChar(MAX),
  [DeliveryAddressLine2] NVarChar(MAX),
  [DeliveryAddressLine3] NVarChar(MAX),
  [DeliveryAddressLine4] NVarChar(MAX),
  [DeliveryAddressNo] NVarChar(MAX),
  [DeliveryAddressPostcode] NVarChar(MAX),
  [OrderedByEmail] NVarChar(MAX),
  [OrderedByEmailSend] Bit NOT NULL,
  [Status] Int,
  [AddressTypeId] Int,
  [AreaId] Int,
  [CustOrderNo] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Analysis1] NVarChar(MAX),
  [Analysis2] NVarChar(MAX),
  [Analysis3] NVarChar(MAX),
  [ContactSurname] NVarChar(MAX),
  [CreatedBy] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  [NotesPrivate] NVarChar(MAX),
  [OrderedBy] NVarChar(MAX),
  [OrderedByContactSurname] NVarChar(MAX),
  [OrderedByTel] NVarChar(MAX),
  [Reference1] NVarChar(MAX),
  [Reference2] NVarChar(MAX),
  [Reference3] NVarChar(MAX),
  [ContactSMSSend] Bit NOT NULL,
  [Flagged] Bit NOT NULL,
  [MoneyOutstanding] Bit NOT NULL,
  [OrderedBySMSSend] Bit NOT NULL,
  [Pinned] Bit NOT NULL,
  [SplitJobsInGrouping] Bit NOT NULL,
  [TTBC] Bit NOT NULL,
  [Created] DateTime,
  [CustOrderNoExpires] DateTime,
  [Expires] DateTime,
  [AlternativeBillingAddressId] Int,
  [ContactId] Int,
  [CustOrderNoExpiresJobCount] Int,
  [LoadSize] Int,
  [OrderedById] Int,
  [RepId] Int,
  [SourceId] Int,
  [HaulageRequired] NChar(1),
  [FromAccessTimeId] Int,
  [ToAccessTimeId] Int,
  CONSTRAINT [PK_dbo.RMCOrder] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCPolynomialItem](
  [Id] Int NOT NULL IDENTITY,
  [K1] Decimal(18,2),
  [K2] Decimal(18,2),
  [K3] Decimal(18,2),
  [K4] Decimal(18,2),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [ProductId] Int,
  [RMCPolynomialId] Int,
  CONSTRAINT [PK_dbo.RMCPolynomialItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCPolynomial](
  [Id] Int NOT NULL IDENTITY,
  [Base] Int NOT NULL,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [KgIncrease] Int,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.RMCPolynomial] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCProduct](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [ConrceteGradeId] Int,
  [FullDescription] NVarChar(MAX),
  [ConformDescription] NVarChar(MAX),
  [AggregateSizeId] Int,
  [AggregateTypeId] Int,
  [CementTypeId] Int,
  [MinimumCemContent] Int,
  [ClassId] Int,
  [SlumpId] Int,
  [MixTypeId] Int,
  [WaterCemRatio] decimal(9,2),
  [BatchBookRef] NVarChar(500),
  [DynamicMix] Bit NOT NULL,
  [BatchId] Int,
  [LastCalculated] DateTime,
  [SpecialRequirements] NVarChar(MAX),
  [WRA] Bit NOT NULL,
  [AirE] Bit NOT NULL,
  [PumpMix] Bit NOT NULL,
  [CostPrice] Money,
  [SellPrice] Money,
  [NewtonStrength] decimal(18,3),
  [Category] NVarChar(250),
  [CategoryPick] Bit NOT NULL,
  [FileId] NVarChar(MAX),
  [Chloride] Int,
  [DC] Int,
  [Density] Int,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [FixedMix] bit,
  [Type] int,
  [ParentProductId] int,
  [PlantProductCode] nvarchar(500),
  [PlantUnitConversion] nvarchar(50),
  CONSTRAINT [PK_dbo.RMCProduct] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCSlump](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Slump] Int,
  [WaterAdjustment] Decimal(18,2),
  [Description] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.RMCSlump] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RMCWaterCementRatio](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [MixTypeId] Int,
  [CementTypeId] Int,
  [Deleted] Bit NOT NULL,
  [MinimumCemContent] Int,
  [AggregateSizeId] Int,
  [AggregateTypeId] Int,
  [SlumpId] Int,
  [WaterCementRatio] Decimal(18,2),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.RMCWaterCementRatio] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RebatePercentage](
  [Id] Int NOT NULL IDENTITY,
  [AccountId] Int,
  [Deleted] Bit NOT NULL,
  [FromDate] DateTime,
  [Percentage] Decimal(18,4),
  [ProductId] Int,
  [ToDate] DateTime,
  CONSTRAINT [PK_dbo.RebatePercentage] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Recurrence](
  [Id] Int NOT NULL IDENTITY,
  [Cc] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [DailyDay] Int,
  [DailyFrequencyType] Int,
  [DailyInterval] Int,
  [Deleted] Bit NOT NULL,
  [Enabled] Bit NOT NULL,
  [EndDate] DateTime,
  [ExecutionTime] NVarChar(50),
  [Friday] Bit NOT NULL,
  [GeneratorTemplateId] Int,
  [Internal] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Monday] Bit NOT NULL,
  [MonthlyDay] Int,
  [MonthlyRelative] Bit,
  [MonthlyRelativeInterval] Int,
  [Name] NVarChar(MAX),
  [RecurrenceFactor] Int,
  [RecurrenceType] SmallInt,
  [ReportIdName] NVarChar(MAX),
  [Saturday] Bit NOT NULL,
  [SaveToNetwork] Bit NOT NULL,
  [ScheduleItemTypeId] Int,
  [ScheduleJobId] Int,
  [StartDate] DateTime,
  [Sunday] Bit NOT NULL,
  [Thursday] Bit NOT NULL,
  [To] NVarChar(MAX),
  [Tuesday] Bit NOT NULL,
  [Wednesday] Bit NOT NULL,
  [DayOffset] Int,
  [RecurrenceMultiplier] Int,
  [FileFormat] Int,
  [TimespanPeriod] Int,
  [TimespanPeriodCustomFrom] Int,
  [TimespanPeriodCustomTo] Int,
  [GenerationStartDate] DateTime,
  CONSTRAINT [PK_dbo.Recurrence] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RiskIcon](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [ImageData] VarBinary(MAX),
  [Name] NVarChar(MAX),
  CONSTRAINT [PK_dbo.RiskIcon] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RoundCost](
  [Id] Int NOT NULL IDENTITY,
  [UnitId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  [PPU] Decimal(18,2),
  [ProductId] Int,
  [Qty] Decimal(18,2),
  [Reference] NVarChar(MAX),
  [RoundId] Int,
  [Total] Decimal(18,2),
  CONSTRAINT [PK_dbo.RoundCost] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RoundLeg](
  [Id] Int NOT NULL IDENTITY,
  [RoundId] Int NOT NULL,
  [LegDescription] NVarChar(MAX),
  [LegId] Int,
  [Notes] NVarChar(MAX),
  [Order] Int,
  CONSTRAINT [PK_dbo.RoundLeg] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RoundNote](
  [Id] Int NOT NULL IDENTITY,
  [RoundId] Int,
  [Note] NVarChar(MAX),
  [Timestamp] DateTime,
  [Username] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.RoundNote] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RoundPending](
  [Id] Int NOT NULL IDENTITY,
  [RoundTemplateId] Int,
  [Date] DateTime,
  [Deleted] Bit NOT NULL,
  [Scheduled] DateTime,
  [CollectionId] BigInt,
  [Created] DateTime,
  [CreatedBy] NVarChar(50),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [RoundId] Int,
  CONSTRAINT [PK_dbo.RoundPending] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RoundTemplateOrder](
  [Id] Int NOT NULL IDENTITY,
  [RoundTemplateId] Int,
  [Day] Int,
  [Order] Int,
  [ScheduleLegBinId] Int,
  [Week] Int,
  CONSTRAINT [PK_dbo.RoundTemplateOrder] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RoundTemplate](
  [Id] Int NOT NULL IDENTITY,
  [VehicleId] Int,
  [Description] VarChar(MAX),
  [DriverId] Int,
  [Active] Bit NOT NULL,
  [MultipleSchedules] Bit,
  [Signature] Bit NOT NULL,
  [IsTrade] Bit NOT NULL,
  [IsTradeTempHolder] Bit,
  [RoundTypeId] Int,
  [Deleted] bit,
  [LastModified] datetime,
  [LastModifiedBy] nvarchar(250),
  [CompanyId] int,
  [DefaultTipOutletId] int,
  [DefaultLocationId] int,
  [DefaultTipWasteTypeId] int,
  [GenerateTipWeighbridgeJobCount] int,
  [EnforceRoundOrder] bit,
  [Created] datetime,
  [CreatedBy] nvarchar(250),
  CONSTRAINT [PK_dbo.RoundTemplate] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RoundType](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Description] NVarChar(MAX),
  CONSTRAINT [PK_dbo.RoundType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Round](
  [Id] Int NOT NULL IDENTITY,
  [DriverId] Int,
  [Loader1Id] Int,
  [Loader2Id] Int,
  [VehicleId] Int,
  [RoundTemplateId] Int,
  [ScheduleId] Int,
  [ConfirmedDriver] NVarChar(MAX),
  [Date] DateTime,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [FuelUsed] Decimal(18,2),
  [LastSentToMobile] DateTime,
  [MileageEnd] Decimal(18,2),
  [MileageStart] Decimal(18,2),
  [Miles] Decimal(18,2),
  [MobileComplete] DateTime,
  [ScheduledDate] DateTime,
  [CompanyId] Int,
  [Completed] Bit NOT NULL,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [IsTrade] Bit NOT NULL,
  [IsTradeTempHolder] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [RoundTypeId] Int,
  [Signature] Bit NOT NULL,
  CONSTRAINT [PK_dbo.Round] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RoyaltyPercentage](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [Deleted] Bit NOT NULL,
  [ProductId] Int,
  [RoyaltyPercent] Decimal(18,4),
  [RoyaltyUnitPrice] Money,
  CONSTRAINT [PK_dbo.RoyaltyPercentage] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RunTrackerItem](
  [Id] Int NOT NULL IDENTITY,
  [RunTrackerId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Definition] NVarChar(MAX),
  [Identifier] NVarChar(MAX),
  [IdentifierType] Int,
  [ResultIdentifier] NVarChar(MAX),
  [ResultIdentifierType] Int,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(50),
  CONSTRAINT [PK_dbo.RunTrackerItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[RunTracker](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Params] NVarChar(MAX),
  [Type] Int,
  CONSTRAINT [PK_dbo.RunTracker] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SageAccountStatus](
  [Id] Int NOT NULL IDENTITY,
  [SageId] Int,
  [SageStatus] NVarChar(MAX),
  [IsCash] Bit NOT NULL,
  CONSTRAINT [PK_dbo.SageAccountStatus] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SalesRep](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(MAX),
  [Name] NVarChar(MAX),
  [Mobile] NVarChar(MAX),
  [Telephone] NVarChar(MAX),
  [EmailId] Int,
  [Email] NVarChar(MAX),
  CONSTRAINT [PK_dbo.SalesRep] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ScheduleBinTypeWasteType](
  [Id] Int NOT NULL IDENTITY,
  [ScheduleId] Int,
  [BinTypeId] Int,
  [WasteTypeId] Int,
  CONSTRAINT [PK_dbo.ScheduleBinTypeWasteType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ScheduleDay](
  [Id] Int NOT NULL IDENTITY,
  [ScheduleId] Int,
  [Day] Int NOT NULL,
  CONSTRAINT [PK_dbo.ScheduleDay] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ScheduleLegBin](
  [Id] Int NOT NULL IDENTITY,
  [ScheduleLegId] Int NOT NULL,
  [BinId] Int,
  [TimeSlotId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Order] Int,
  CONSTRAINT [PK_dbo.ScheduleLegBin] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ScheduleLeg](
  [Id] Int NOT NULL IDENTITY,
  [LegId] Int,
  [ScheduleId] Int,
  [Order] Int,
  [LegDescription] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  CONSTRAINT [PK_dbo.ScheduleLeg] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ScheduleWeek](
  [Id] Int NOT NULL IDENTITY,
  [ScheduleId] Int,
  [Week] Int NOT NULL,
  CONSTRAINT [PK_dbo.ScheduleWeek] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ScheduledExternalMsg](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Identifier] NVarChar(MAX),
  [SendDateTime] DateTime,
  [Table] NVarChar(MAX),
  [Type] Int,
  CONSTRAINT [PK_dbo.ScheduledExternalMsg] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Schedule](
  [Id] Int NOT NULL IDENTITY,
  [DriverId] Int,
  [VehicleId] Int,
  [RoundTemplateId] Int,
  [Name] NVarChar(MAX),
  [TradeContractItemId] Int,
  [ScheduleBinTypeWasteTypeId] Int,
  CONSTRAINT [PK_dbo.Schedule] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SelfBillRunTracker](
  [Id] Int NOT NULL IDENTITY,
  [CompanyId] Int,
  [RunType] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(50),
  [UpToDate] DateTime,
  CONSTRAINT [PK_dbo.SelfBillRunTracker] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SelfContainedChargeItem](
  [Id] Int NOT NULL IDENTITY,
  [TransactionItemId] BigInt NOT NULL,
  [SelfContainedChargeRunTrackerId] Int,
  [ContractItemId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [TrackerId] Int,
  [TradeContractItemId] Int,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(50),
  CONSTRAINT [PK_dbo.SelfContainedChargeItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SelfContainedChargeRunTracker](
  [Id] Int NOT NULL IDENTITY,
  [Completed] Bit NOT NULL,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [FrequencyType] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [UpToDate] DateTime,
  CONSTRAINT [PK_dbo.SelfContainedChargeRunTracker] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Service](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Colour] NVarChar(MAX),
  [Description] NVarChar(MAX),
  CONSTRAINT [PK_dbo.Service] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Setting](
  [Id] Int NOT NULL IDENTITY,
  [CompanyId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Data] VarBinary(MAX),
  [Key] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Username] NVarChar(MAX),
  [Value] NVarChar(MAX),
  CONSTRAINT [PK_dbo.Setting] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SettingsDefinition](
  [Id] Int NOT NULL IDENTITY,
  [Key] NVarChar(MAX),
  [DefaultValue] NVarChar(MAX),
  [Category] NVarChar(MAX),
  [Description] NVarChar(MAX),
  [ExternalKey] NVarChar(MAX),
  [Keywords] NVarChar(MAX),
  [ListValues] NVarChar(MAX),
  [Name] NVarChar(MAX),
  [Section] NVarChar(MAX),
  [SendToHandhelds] Bit NOT NULL,
  [SubCategory] NVarChar(MAX),
  [Summary] NVarChar(MAX),
  [Type] Int,
  CONSTRAINT [PK_dbo.SettingsDefinition] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SicCode](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Code2003] NVarChar(MAX),
  [Created] DateTime,
  [Description] NVarChar(MAX),
  CONSTRAINT [PK_dbo.SicCode] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SiteStyleIcon](
  [Id] Int NOT NULL IDENTITY,
  [Description] NVarChar(MAX),
  [ImageData] VarBinary(MAX),
  CONSTRAINT [PK_dbo.SiteStyleIcon] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SkipJobCharge](
  [Id] BigInt NOT NULL IDENTITY,
  [PermitId] Int,
  [SkipOrderChargeId] BigInt NOT NULL,
  [Deleted] Bit NOT NULL,
  [SkipJobId] BigInt NOT NULL,
  [CustOrderNo] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [OverrideQty] Decimal(18,2),
  [PPU] Decimal(18,2),
  [PortalCreated] Bit NOT NULL,
  [PortalId] BigInt,
  [Ref] NVarChar(MAX),
  [CHPPU] Decimal(18,2),
  CONSTRAINT [PK_dbo.SkipJobCharge] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SkipJob](
  [Id] BigInt NOT NULL IDENTITY,
  [AcceptedFromPortal] DateTime,
  [AcceptedFromPortalBy] NVarChar(MAX),
  [SupplierToContact] NVarChar(MAX),
  [TippOutletId] Int,
  [InQueryTypeId] Int,
  [VehicleScheduleId] BigInt,
  [WasteAnalysisExceptionTypeId] Int,
  [SupplierId] Int,
  [Deleted] Bit NOT NULL,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [CustOrderNo] NVarChar(MAX),
  [Date] DateTime,
  [DriverHandheldActual] NVarChar(MAX),
  [HazConsignmentNoteId] Int,
  [IsProductExchange] Bit NOT NULL,
  [Notes] NVarChar(MAX),
  [OrderId] BigInt,
  [OrderedBy] NVarChar(MAX),
  [OriginalTicketNo] NVarChar(MAX),
  [PaymentNett] Decimal(18,2),
  [PaymentTotal] Decimal(18,2),
  [PaymentType] Int,
  [PaymentVatt] Decimal(18,2),
  [ShortNotes] NVarChar(MAX),
  [SiteContact] NVarChar(MAX),
  [SiteTel] NVarChar(MAX),
  [Status] Int NOT NULL,
  [SurchargeBuyOrSell] NChar(1),
  [TicketNo] NVarChar(MAX),
  [Time] NVarChar(MAX),
  [Type] Int NOT NULL,
  [VehicleScheduleOrder] Int NOT NULL,
  [ProductId] Int,
  [WasteTypeId] Int,
  [BulkyItem] NVarChar(MAX),
  [CollectedContainerNumberId] Int,
  [CustomerFeedbackRating] Float,
  [DeliveredContainerNumberId] Int,
  [DisposalNotes] NVarChar(MAX),
  [Driver] NVarChar(MAX),
  [DriverFeedback] NVarChar(MAX),
  [EWCConfCode] NVarChar(MAX),
  [Latitude] Decimal(18,2),
  [Longitude] Decimal(18,2),
  [MobileCancellationTypeId] Int,
  [MobileReceived] Bit NOT NULL,
  [NotesMobile] NVarChar(MAX),
  [OnboardGross] Decimal(18,2),
  [OnboardNet] Decimal(18,2),
  [OnboardTare] Decimal(18,2),
  [ParkingTicket] NVarChar(MAX),
  [ParkingTicketValue] NVarChar(MAX),
  [Signature1] VarBinary(MAX),
  [Signature1SignedBy] NVarChar(MAX),
  [Signature2] VarBinary(MAX),
  [Signature2SignedBy] NVarChar(MAX),
  [SkipCollectedNo] NVarChar(MAX),
  [SkipDeliveredNo] NVarChar(MAX),
  [StatusMobile] Int,
  [TimeCollated] Time,
  [TimeComplete] NVarChar(MAX),
  [TimeOnSite] NVarChar(MAX),
  [TipGrossWeight] Decimal(18,2),
  [TipTareWeight] Decimal(18,2),
  [TradeCollectedQty] Decimal(18,2),
  [VehicleOverride] NVarChar(MAX),
  [WaitingTime] NVarChar(MAX),
  [WaitingTimeTicks] BigInt,
  [WasteAllocation] NVarChar(MAX),
  [WasteAnalysisNotes] NVarChar(MAX),
  [WasteTypeConfCode] NVarChar(MAX),
  [WasteTypeConfDesc] NVarChar(MAX),
  [CHCollectionPrice] Decimal(18,2),
  [CHDeliveryPrice] Decimal(18,2),
  [CHExchangePrice] Decimal(18,2),
  [CHRepositionPrice] Decimal(18,2),
  [CHWaitandLoadPrice] Decimal(18,2),
  [CancellationNotes] NVarChar(MAX),
  [CancellationTypeId] Int,
  [Cancelled] Bit NOT NULL,
  [ConsignmentNoteCode] NVarChar(MAX),
  [DeliveryPrice] Decimal(18,2),
  [Directions] NVarChar(MAX),
  [ExchangePrice] Decimal(18,2),
  [HaulierRef] NVarChar(MAX),
  [IsUsingSystemTablePrice] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [NotesPrivate] NVarChar(MAX),
  [PortalSkipJobId] BigInt,
  [RepositionPrice] Decimal(18,2),
  [Surcharge] Decimal(18,2),
  [SurchargeAmountOver] Decimal(18,2),
  [SurchargeMax] Decimal(18,2),
  [SurchargeMin] Decimal(18,2),
  [TimeSlotId] Int,
  [TimeType] Int,
  [TippQty] Decimal(18,2),
  [TippTicketNo] NVarChar(MAX),
  [TippWeight] Decimal(18,2),
  [WaitandLoadPrice] Decimal(18,2),
  [WaitingTimeCharge] Decimal(18,2),
  [CollectionPriceId] Int,
  [SolderiaJobId] Int,
  [CHTonnageActualOver] Decimal(18,2),
  [CHTonnageChargeValue] Decimal(18,2),
  [CHTonnageOverTNS] Decimal(18,2),
  [PortalCreated] Bit,
  [RequestedByEmail] NVarChar(MAX),
  [SurchargeActualOver] Decimal(18,2),
  [SurchargeNett] Decimal(18,2),
  [TippAdditionalItems] Int,
  [TippNet] Decimal(18,2),
  [TippPrice] Decimal(18,2),
  [TippUnitOfSaleId] Int,
  [TippWasteTypeId] Int,
  [Analysis1] NVarChar(MAX),
  [Analysis2] NVarChar(MAX),
  [Analysis3] NVarChar(MAX),
  [SupplierFromInvoiceNo] NVarChar(MAX),
  [SurchargeCustOrderNo] NVarChar(MAX),
  [TimeScheduled] NVarChar(MAX),
  [TimeStop] NVarChar(MAX),
  [CancellationProductId] Int,
  [CreatedFromPortal] Bit NOT NULL,
  [UsePreSetWasteBreakdown] Bit NOT NULL,
  [TimeStart] DateTime,
  [IsActionEventWithTotalPrice] Bit NOT NULL,
  [CollectionPrice] Decimal(18,2),
  CONSTRAINT [PK_dbo.SkipJob] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SkipOrderCharge](
  [Id] BigInt NOT NULL IDENTITY,
  [OutletId] Int,
  [UnitOfSaleId] Int,
  [SkipOrderId] BigInt,
  [BuyOrSell] NChar(1),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [PPU] Decimal(18,2),
  [Qty] Decimal(18,2),
  [Total] Decimal(18,2),
  [ProductId] Int,
  [AssociatedDate] DateTime,
  [CHPPU] Decimal(18,2),
  [Created] DateTime,
  [CustOrderNo] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Hidden] Bit NOT NULL,
  [LookupCode] NVarChar(MAX),
  [OrderId] BigInt,
  [PeriodicChargeType] SmallInt,
  [PortalCreated] Bit NOT NULL,
  [PortalId] BigInt,
  [PreviousSystemPermit] Bit NOT NULL,
  [ProductDescriptionOverride] NVarChar(MAX),
  [Ref] NVarChar(MAX),
  [RequiredCharge] Bit NOT NULL,
  [UseOnRecurrenceJobCreation] Bit NOT NULL,
  CONSTRAINT [PK_dbo.SkipOrderCharge] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SkipOrder](
  [Id] BigInt NOT NULL IDENTITY,
  [OutletId] Int,
  [EWCCodeId] Int,
  [ColPriceId] Int,
  [DelPriceId] Int,
  [ExcPriceId] Int,
  [RepPriceId] Int,
  [TonPriceId] Int,
  [WLPriceId] Int,
  [QuouteId] Int,
  [SupplierId] Int,
  [ZoneId] Int,
  [CollectionPrice] Decimal(18,2),
  [ContainerId] Int,
  [Deleted] Bit NOT NULL,
  [DeliveryAddressCounty] NVarChar(MAX),
  [DeliveryAddressLine1] NVarChar(MAX),
  [DeliveryAddressLine2] NVarChar(MAX),
  [DeliveryAddressLine3] NVarChar(MAX),
  [DeliveryAddressLine4] NVarChar(MAX),
  [DeliveryAddressName] NVarChar(MAX),
  [DeliveryAddressPostcode] NVarChar(MAX),
  [DeliveryPrice] Decimal(18,2),
  [ExchangePrice] Decimal(18,2),
  [ExternalRef3] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Latitude] Decimal(18,2),
  [Longitude] Decimal(18,2),
  [OrderNo] NVarChar(50),
  [PortalCreated] Bit,
  [RepositionPrice] Decimal(18,2),
  [Status] Int,
  [TonnageCharge] Bit NOT NULL,
  [TonnageOverTNS] Decimal(18,2),
  [WaitandLoadPrice] Decimal(18,2),
  [AccountId] Int,
  [AddressId] Int,
  [ProductId] Int,
  [CashSale] Bit NOT NULL,
  [ContainerNo] NVarChar(MAX),
  [DeliveryAddressNo] NVarChar(MAX),
  [OrderedByTel] NVarChar(MAX),
  [PermitRequired] Bit NOT NULL,
  [WastePremisesCode] NVarChar(MAX),
  [WasteTypeId] Int,
  [SicCodeId] Int,
  [ContactEmail] NVarChar(MAX),
  [ContactEmailSend] Bit NOT NULL,
  [ContactName] NVarChar(MAX),
  [ContactSMSSend] Bit NOT NULL,
  [ContactTel] NVarChar(MAX),
  [OrderedBy] NVarChar(MAX),
  [OrderedByEmail] NVarChar(MAX),
  [OrderedByEmailSend] Bit NOT NULL,
  [OrderedBySMSSend] Bit NOT NULL,
  [AccountNo] NVarChar(MAX),
  [ActiveQty] Decimal(18,2),
  [AddressLine1] NVarChar(MAX),
  [AddressLine2] NVarChar(MAX),
  [AddressLine3] NVarChar(MAX),
  [AddressName] NVarChar(MAX),
  [AreaId] Int,
  [CHCollectionPrice] Decimal(18,2),
  [CHDeliveryPrice] Decimal(18,2),
  [CHExchangePrice] Decimal(18,2),
  [CHRepositionPrice] Decimal(18,2),
  [CHTonnageChargeValue] Decimal(18,2),
  [CHTonnageOverTNS] Decimal(18,2),
  [CHWaitandLoadPrice] Decimal(18,2),
  [ContactFirstname] NVarChar(MAX),
  [ContactId] Int,
  [ContactPhone] NVarChar(MAX),
  [ContactSurname] NVarChar(MAX),
  [County] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [CreatedUserDate] DateTime,
  [CrossHired] Bit NOT NULL,
  [CustOrderNo] NVarChar(MAX),
  [CustOrderNoExpiresDate] DateTime,
  [CustOrderNoExpiresJobCount] Int,
  [CustomerOrderNo] NVarChar(MAX),
  [Date] DateTime,
  [Directions] NVarChar(MAX),
  [DutyOfCareCharge] Decimal(18,2),
  [DutyOfCareDue] DateTime,
  [DutyOfCarePaymentDue] DateTime,
  [DutyOfCarePaymentRequired] Bit NOT NULL,
  [DutyOfCareRequired] Bit NOT NULL,
  [ExcludeFromSiteLevelDOC] Bit NOT NULL,
  [ExternalRef1] NVarChar(MAX),
  [ExternalRef2] NVarChar(MAX),
  [FromImport] Bit NOT NULL,
  [HazOrderId] Int,
  [ImportJobType] Int,
  [Jobs] NVarChar(MAX),
  [LastRentalChargeDate] DateTime,
  [LockType] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  [NotesPrivate] NVarChar(MAX),
  [OrderReference] NVarChar(MAX),
  [OutletCode] NVarChar(MAX),
  [PortalId] BigInt,
  [Postcode] NVarChar(MAX),
  [PrivateNotes] NVarChar(MAX),
  [ProductCode] NVarChar(MAX),
  [QuoteItemId] Int,
  [RecurrenceId] Int,
  [RecurrenceScheduleVehicleId] Int,
  [RentalDayAllowance] Int,
  [RepId] Int,
  [SICCode] NVarChar(MAX),
  [SalesRepCode] NVarChar(MAX),
  [SendOrderedBySMS] Bit NOT NULL,
  [SendSiteContactSMS] Bit NOT NULL,
  [ShortNotes] NVarChar(MAX),
  [SicCodeOverrideId] Int,
  [SolderiaRef] NVarChar(MAX),
  [SourceId] Int,
  [TTBC] Bit NOT NULL,
  [TempPEProductId] Int,
  [ThirdPartyContractNo] NVarChar(MAX),
  [Time] NVarChar(MAX),
  [TimeSlotId] Int,
  [TimeType] Int,
  [TipOutletId] Int,
  [TonnageBuySell] NChar(1),
  [TonnageChargeValue] Decimal(18,2),
  [TonnageCustOrderNo] NVarChar(MAX),
  [TonnageMax] Decimal(18,2),
  [TonnageMin] Decimal(18,2),
  [Town] NVarChar(MAX),
  [WasteTypeCode] NVarChar(MAX),
  [ZoneCode] NVarChar(MAX),
  [AreaCodeId] Int,
  [HazTypeId] Int,
  [SalesRepId] Int,
  [AlternativeBillingAddressId] Int,
  [CertificateOfDestructionRequired] Bit NOT NULL,
  [ExtraRef1] NVarChar(MAX),
  [FromAccessTimeId] Int,
  [ToAccessTimeId] Int,
  [HazType] Int NOT NULL,
  [Flagged] Bit NOT NULL,
  CONSTRAINT [PK_dbo.SkipOrder] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SkipRentalChargeItem](
  [Id] BigInt NOT NULL IDENTITY,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(250) NOT NULL,
  [TrackerId] Int NOT NULL,
  [TransactionItemId] BigInt NOT NULL,
  [OrderId] BigInt,
  [OrderUptoDate] DateTime,
  [Qty] decimal(18, 2),
  [PPU] Money,
  [Total] Money,
  [FromDate] DateTime,
  [ToDate] DateTime,
  [Type] NVarChar(100),
  [Notes] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.SkipRentalChargeItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SkipRentalRunTracker](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(250) NOT NULL,
  [Completed] Bit NOT NULL,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [UpToDate] DateTime,
  [ExlcudeClosedOrders] Bit NOT NULL,
  CONSTRAINT [PK_dbo.SkipRentalRunTracker] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SmartWasteCompany](
  [Id] Int NOT NULL IDENTITY,
  [CompanyId] NVarChar(MAX),
  [CompanyName] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [IsBusinessUnitCompany] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Address1] NVarChar(MAX),
  [BusinessUnitCompanyName] NVarChar(MAX),
  [ContactFirstname] NVarChar(MAX),
  [ContactSurname] NVarChar(MAX),
  [Email] NVarChar(MAX),
  [Phone] NVarChar(MAX),
  [Postcode] NVarChar(MAX),
  [Address2] NVarChar(MAX),
  [BusinessUnitCompanyId] NVarChar(MAX),
  [City] NVarChar(MAX),
  [CompanySize] NVarChar(MAX),
  [CompanyType] NVarChar(MAX),
  [County] NVarChar(MAX),
  [Web] NVarChar(MAX),
  CONSTRAINT [PK_dbo.SmartWasteCompany] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SmartWasteCompanyAccount](
  [Id] Int NOT NULL IDENTITY,
  [SmartWasteCompanyId] Int NOT NULL,
  [AccountId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.SmartWasteCompanyAccount] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SmartWasteCompanyUser](
  [Id] Int NOT NULL IDENTITY,
  [SmartWasteCompanyId] Int,
  [SmartWasteUserId] Int NOT NULL,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.SmartWasteCompanyUser] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SmartWasteProductMapping](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [ProductId] Int,
  [SmartWasteProductId] Int,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.SmartWasteProductMapping] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SmartWasteProduct](
  [Id] Int NOT NULL IDENTITY,
  [EWCCodeId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [IsContainer] Bit NOT NULL,
  [IsWasteType] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [SmartWasteDescription] NVarChar(MAX),
  [SmartWasteEWCCode] NVarChar(MAX),
  [SmartWasteId] NVarChar(MAX),
  [SmartWasteVolume] NVarChar(MAX),
  CONSTRAINT [PK_dbo.SmartWasteProduct] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SmartWasteProjectAddress](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedBy] NVarChar(MAX),
  [AddressId] Int,
  [SmartWasteProjectId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.SmartWasteProjectAddress] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SmartWasteProject](
  [Id] Int NOT NULL IDENTITY,
  [SmartWasteCompanyId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [ProjectId] NVarChar(MAX),
  [Reference] NVarChar(MAX),
  [Name] NVarChar(MAX),
  [Postcode] NVarChar(MAX),
  [LocationId] Int,
  [Location] NVarChar(MAX),
  [BreeamScheme] NVarChar(MAX),
  [Classification] NVarChar(MAX),
  [ClientType] NVarChar(MAX),
  [ConstructionType] NVarChar(MAX),
  [ContractualAgreement] NVarChar(MAX),
  [DescriptionOfSiteLocation] NVarChar(MAX),
  [EndDate] NVarChar(MAX),
  [EnvironmentalManager] NVarChar(MAX),
  [FloorArea] NVarChar(MAX),
  [ProjectEnvironmentChampion] NVarChar(MAX),
  [ProjectType] NVarChar(MAX),
  [ProjectUseClass] NVarChar(MAX),
  [ProjectValue] NVarChar(MAX),
  [SiteManager] NVarChar(MAX),
  [SmartWasteCreated] NVarChar(MAX),
  [SmartWasteCreatedBy] NVarChar(MAX),
  [SmartWasteLastModified] NVarChar(MAX),
  [SmartWasteLastModifiedBy] NVarChar(MAX),
  [SmartWasteProjectType] NVarChar(MAX),
  [StartDate] NVarChar(MAX),
  [TotalFloorArea] NVarChar(MAX),
  [Archived] Bit NOT NULL,
  [LinkedProject] Bit NOT NULL,
  [TestProject] Bit NOT NULL,
  CONSTRAINT [PK_dbo.SmartWasteProject] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SmartWasteUserAccount](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [AccountId] Int,
  [SmartWasteUserId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.SmartWasteUserAccount] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SmartWasteUser](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [PrivateKey] NVarChar(MAX),
  [PublicKey] NVarChar(MAX),
  [Username] NVarChar(MAX),
  CONSTRAINT [PK_dbo.SmartWasteUser] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SmartWasteWasteCarrier](
  [Id] Int NOT NULL IDENTITY,
  [SupplierId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [SmartWasteCompanyId] Int,
  [CarrierId] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.SmartWasteWasteCarrier] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SmartWasteWasteDestination](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(250),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [OutletId] Int NOT NULL,
  [SmartWasteCompanyId] Int,
  [DestinationId] NVarChar(250),
  [DestinationName] NVarChar(MAX),
  [ParentWasteCarrierId] NVarChar(250),
  CONSTRAINT [PK_dbo.SmartWasteWasteDestination] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SolderiaJob](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [EWCCodeId] Int,
  [Accepted] Bit NOT NULL,
  [AcceptedBy] NVarChar(MAX),
  [AcceptedTime] DateTime,
  [AccountId] Int,
  [Address1] NVarChar(MAX),
  [Address2] NVarChar(MAX),
  [Address3] NVarChar(MAX),
  [Address4] NVarChar(MAX),
  [AddressName] NVarChar(MAX),
  [AssignedTime] DateTime,
  [AssignedTimeReceived] Bit NOT NULL,
  [BookingRef] NVarChar(MAX),
  [CompleteMessageLastSentTime] DateTime,
  [CompleteTime] DateTime,
  [ContractNo] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [CustomerOrderNo] NVarChar(MAX),
  [Date] DateTime,
  [Deleted] Bit NOT NULL,
  [DeliveryPrice] Decimal(18,2),
  [ETA] NVarChar(MAX),
  [EWCCodeFromSolderia] NVarChar(MAX),
  [EnRouteTime] DateTime,
  [EnRouteTimeReceived] Bit NOT NULL,
  [ExternaRef1] NVarChar(MAX),
  [ExternaRef2] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [LastUpdatedByAPI] DateTime,
  [MobileCompleteTime] DateTime,
  [MobileCompleteTimeReceived] Bit NOT NULL,
  [MovementCode] NVarChar(MAX),
  [MovementItem] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  [OrderDate] DateTime,
  [OrderedBy] NVarChar(MAX),
  [Postcode] NVarChar(MAX),
  [PrivateNotes] NVarChar(MAX),
  [ProductId] Int,
  [QueryMessage] NVarChar(MAX),
  [Rejected] Bit NOT NULL,
  [RejectedBy] NVarChar(MAX),
  [RejectedReason] NVarChar(MAX),
  [RejectedTime] DateTime,
  [ShortNotes] NVarChar(MAX),
  [SicCodeDescription] NVarChar(MAX),
  [SicCodeId] Int,
  [SiteContact] NVarChar(MAX),
  [SiteContactEmail] NVarChar(MAX),
  [SiteContactPhone] NVarChar(MAX),
  [SkipJobId] BigInt,
  [SkipOrderId] BigInt,
  [Surcharge] Decimal(18,2),
  [SurchargeAmountOver] Decimal(18,2),
  [ThirdPartyProduct] NVarChar(MAX),
  [ThirdPartyWasteType] NVarChar(MAX),
  [WasteTypeId] Int,
  [CompleteTimeReceived] Bit NOT NULL,
  [InQuery] Bit NOT NULL,
  CONSTRAINT [PK_dbo.SolderiaJob] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Source](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(MAX),
  [Description] NVarChar(MAX),
  CONSTRAINT [PK_dbo.Source] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[StockEntity](
  [Id] Int NOT NULL IDENTITY,
  [CurrentBayId] Int,
  [UnitId] Int,
  [CurrentLocationId] Int,
  [ContainerId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [FinancialValue] Decimal(18,2),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Name] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  [ProductId] Int,
  [Reference] NVarChar(MAX),
  [ScanReference] NVarChar(MAX),
  [ScanType] Int,
  [Status] Int,
  [StockItemId] Int,
  [Type] Int,
  [Value] Decimal(18,2),
  CONSTRAINT [PK_dbo.StockEntity] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[StockItem](
  [Id] Int NOT NULL IDENTITY,
  [BayId] Int,
  [UnitId] Int,
  [LocationId] Int,
  [ProductId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [FinancialValue] Decimal(18,2),
  [Modified] DateTime,
  [ModifiedBy] NVarChar(MAX),
  [Value] Decimal(18,2),
  CONSTRAINT [PK_dbo.StockItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[StockLog](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [BayId] Int,
  [SourceBayId] Int,
  [LocationId] Int,
  [StockEntityId] Int,
  [StockItemId] Int,
  [AdditionType] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [EnteredAt] NVarChar(MAX),
  [FinancialValue] Decimal(18,2),
  [FinancialValueTotal] Decimal(18,2),
  [Modified] DateTime,
  [ModifiedBy] NVarChar(MAX),
  [NextEntityId] Int,
  [NextProductId] Int,
  [Notes] NVarChar(MAX),
  [PreviousEntityId] Int,
  [PreviousLevel] Decimal(18,2),
  [PreviousLocationId] Int,
  [PreviousProductId] Int,
  [ProcessCode] NVarChar(MAX),
  [ProcessMovementType] Int,
  [SourceHaulierId] Int,
  [SourceOutletId] Int,
  [SourceSupplierId] Int,
  [SourceTicketNo] NVarChar(MAX),
  [Status] Int,
  [TicketNo] NVarChar(MAX),
  [Value] Decimal(18,2),
  [WeighbridgeJobId] BigInt,
  [ReconcilledDateTime] DateTime,
  CONSTRAINT [PK_dbo.StockLog] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[StockProcessType](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [IsMove] Bit,
  CONSTRAINT [PK_dbo.StockProcessType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SupplierGroup](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.SupplierGroup] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SupplierService](
  [Id] Int NOT NULL IDENTITY,
  [SupplierId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [ServiceId] Int,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.SupplierService] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SupplierStatus](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(250),
  [Created] DateTime,
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [CreatedBy] NVarChar(250),
  [SortOrder] Int,
  CONSTRAINT [PK_dbo.SupplierStatus] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Supplier](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(50),
  [Name] NVarChar(MAX),
  [ShortName] NVarChar(200),
  [Address1] NVarChar(200),
  [Address2] NVarChar(200),
  [Address3] NVarChar(200),
  [Town] NVarChar(200),
  [County] NVarChar(200),
  [Postcode] NVarChar(50),
  [Live] Bit NOT NULL,
  [Internal] Bit NOT NULL,
  [GoodsProvider] Bit NOT NULL,
  [Haulier] Bit NOT NULL,
  [Agent] Bit NOT NULL,
  [Spreader] Bit NOT NULL,
  [Notes] NVarChar(MAX),
  [DefaultPayCode] NVarChar(50),
  [WasteCarriersId] NVarChar(200),
  [WCIdExpiry] DateTime,
  [WCIdIssuedBy] NVarChar(50),
  [SupplierGroup] NVarChar(200),
  [SupplierSelfBill] Bit,
  [SelfBillNoOfTickets] Int,
  [VatCodeId] Int,
  [AccountId] Int,
  [Invoicing] Bit,
  [Deleted] Bit NOT NULL,
  [Created] DateTime NOT NULL,
  [LastModified] DateTime NOT NULL,
  [LastModifiedUser] NVarChar(100),
  [VatRegNo] NVarChar(250),
  [NoPost] Bit NOT NULL,
  [InsuranceDate] datetime,
  [Latitude] decimal(9,6),
  [Longitude] decimal(9,6),
  [Insurance] nvarchar(250),
  [InsuranceExpiry] nvarchar(250),
  [Ref1] nvarchar(max),
  [Ref2] nvarchar(max),
  [Ref3] nvarchar(max),
  [CreateInvoiceSelfBill] Bit NOT NULL,
  [CompanyId] int,
  [CodeLedger] nvarchar(50),
  [SupplierStatusId] int,
  [Ref4] nvarchar(max),
  [Ref5] nvarchar(max),
  [Ref6] nvarchar(max),
  [UnitChargeOverride] bit,
  [UnitDelChargeableCash] bit,
  [UnitDelChargeableAccount] bit,
  [UnitExcChargeableCash] bit,
  [UnitExcChargeableAccount] bit,
  [UnitColChargeableCash] bit,
  [UnitColChargeableAccount] bit,
  [DoNotWeighWasteContainers] bit,
  [Url] nvarchar(255),
  [Telephone] nvarchar(20),
  [SupplierGroupId] int,
  [SpreaderSelfBill] Bit NOT NULL,
  CONSTRAINT [PK_dbo.Supplier] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SuspensionByDate](
  [Id] Int NOT NULL IDENTITY,
  [Bins] Int,
  [SuspensionId] Int,
  [Date] DateTime,
  [Deleted] Bit NOT NULL,
  [Day] Int,
  CONSTRAINT [PK_dbo.SuspensionByDate] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[SuspensionItem](
  [Id] Int NOT NULL IDENTITY,
  [BinId] Int,
  [Date] DateTime,
  [Deleted] Bit NOT NULL,
  [SuspensionId] Int,
  [ScheduleLegBinId] Int,
  CONSTRAINT [PK_dbo.SuspensionItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Suspension](
  [Id] Int NOT NULL IDENTITY,
  [TradeContractId] Int,
  [AddressId] Int,
  [ContractItemId] Int,
  [EndDate] DateTime,
  [StartDate] DateTime,
  [Bins] Int,
  [AccountId] Int,
  [CreatedBy] NVarChar(MAX),
  [CreatedDate] DateTime,
  [Deleted] Bit NOT NULL,
  [DisableCollectionGeneration] Bit NOT NULL,
  [From] DateTime NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [LogRoundLegId] Int,
  [Notes] NVarChar(MAX),
  [Reason] NVarChar(MAX),
  [StillInvoice] Bit NOT NULL,
  [SuspensionsByDates] NVarChar(MAX),
  [To] DateTime NOT NULL,
  [TradeContractItemId] Int,
  CONSTRAINT [PK_dbo.Suspension] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TareWeight](
  [Id] Int NOT NULL IDENTITY,
  [VehicleId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [InputType] NChar(1),
  [ProductId] Int,
  [TallyNo] NVarChar(MAX),
  [Value] Int,
  CONSTRAINT [PK_dbo.TareWeight] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TaxCode](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  CONSTRAINT [PK_dbo.TaxCode] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TaxExcemptionCertificate](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [UnitOfSaleId] Int,
  [AddressId] Int,
  [CertificateNumber] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [IssuedBy] NVarChar(MAX),
  [ValidFrom] DateTime,
  [ValidTo] DateTime,
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(MAX),
  CONSTRAINT [PK_dbo.TaxExcemptionCertificate] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TaxRate](
  [Id] Int NOT NULL IDENTITY,
  [DateFrom] DateTime,
  [Deleted] Bit NOT NULL,
  [TaxCodeId] Int,
  [Rate] Decimal(18,2),
  CONSTRAINT [PK_dbo.TaxRate] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ThirdPartyLookup](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [LookupTypeId] Int,
  [ThirdPartyCode] NVarChar(MAX),
  [WS5Id] Int,
  CONSTRAINT [PK_dbo.ThirdPartyLookup] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TicketDeAssignLog](
  [Id] Int NOT NULL IDENTITY,
  [VehicleScheduleId] BigInt,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [MaterialJobId] BigInt,
  [Reason] NVarChar(MAX),
  [SkipJobId] BigInt,
  CONSTRAINT [PK_dbo.TicketDeAssignLog] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TimeSlot](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [SlotCode] NVarChar(MAX),
  CONSTRAINT [PK_dbo.TimeSlot] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TradeContractItemLink](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [TradeContractItemId] Int,
  [TradeContractItemInvoiceItemId] Int,
  CONSTRAINT [PK_dbo.TradeContractItemLink] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TradeContractItem](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [EWCCodeId] Int,
  [PriceId] Int,
  [ContractId] Int,
  [SupplierId] Int,
  [UnitOfSaleId] Int,
  [RoundTemplateId] Int,
  [ZoneId] Int,
  [CHPBWAbove] Decimal(18,2),
  [CHPBWRate] Decimal(18,2),
  [CreateInvoiceData] Bit NOT NULL,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [CustomerOrderNo] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [ExcludeFromDOC] Bit NOT NULL,
  [ExternalReference] NVarChar(MAX),
  [Frequency] NVarChar(MAX),
  [ModifiedBy] NVarChar(MAX),
  [ModifiedDate] DateTime,
  [Notes] NVarChar(MAX),
  [PBWAbove] Decimal(18,2),
  [PBWBuyOrSell] NChar(1) NOT NULL,
  [PBWRate] Decimal(18,2),
  [PayByWeight] Bit NOT NULL,
  [PricePerUnit] Decimal(18,2),
  [ProdPrice] Decimal(18,2),
  [ProductId] Int,
  [ProductPriceCH] Decimal(18,2),
  [Qty] Decimal(18,2),
  [QtyOfBins] Int,
  [SalesRepId] Int,
  [ScheduleStartDate] DateTime,
  [ScheduleWeeks] Int,
  [ScheduledFor] DateTime,
  [SelfChargeUptoDate] DateTime,
  [SelfContainedCharge] Bit NOT NULL,
  [VatCodeId] Int,
  [WasteTypeId] Int,
  [CertificateOfDestructionRequired] Bit NOT NULL,
  [EmptyMinCount] Int,
  [EmptyMinCountBy] Int,
  [HaulPrice] Decimal(18,2),
  [LastRentalDate] DateTime,
  [MaxPrice] Decimal(18,2),
  [OverridePricePerUnit] Decimal(18,2),
  [OverridePricePerUnitFrequency] Int,
  [PBWByCompletedBins] Bit,
  [PBWChargeUpToDate] DateTime,
  [PBWIncludeZeroWeightCollections] Bit NOT NULL,
  [PBWPayPerTon] Bit NOT NULL,
  [PBWTimePeriod] Int,
  [ReceiptRequired] Bit NOT NULL,
  [ScheduledDate] DateTime,
  [SignatureRequired] Bit NOT NULL,
  [SingleRecordQty] Int,
  [WeekNo] NVarChar(MAX),
  [EmptyEnabled] Bit NOT NULL,
  [BeenScheduled] Bit NOT NULL,
  [CreateZeroValueInvoiceData] Bit NOT NULL,
  [EmptyPPU] Decimal(18,2),
  [EmptyPPUAsPercentage] Bit NOT NULL,
  [ExcludeAutoAgencyCompletion] Bit NOT NULL,
  [GroupedImport] Bit NOT NULL,
  [InternalNotes] NVarChar(MAX),
  [LinkedBuildType] Int,
  [MaxCollections] Int,
  [ModifiedFlag] Bit NOT NULL,
  [PBWEmail] NVarChar(250),
  [PriceCHId] Int,
  [ProductCompleteId] Int,
  [ProductCompletePPU] Decimal(18,2),
  [ReimburseLevel] Int,
  [ReimburseUncollected] Bit NOT NULL,
  [Revenue] Decimal(18,2),
  [VATCode] NVarChar(50),
  [WeeklyValue] Decimal(18,2),
  CONSTRAINT [PK_dbo.TradeContractItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TradeContract](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [OrderNo] Int,
  [ContractNo] NVarChar(100),
  [AccountId] Int,
  [AddressId] Int,
  [Contact] NVarChar(100),
  [Telephone] NVarChar(50),
  [Mobile] NVarChar(50),
  [Email] NVarChar(300),
  [Live] Bit NOT NULL,
  [StartDate] DateTime,
  [EndDate] DateTime,
  [InvoiceFrom] DateTime,
  [InvoiceTo] DateTime,
  [InvoiceTypeId] Int,
  [Cycle] nvarchar(10),
  [LastInvoiceNumber] BigInt,
  [DutyOfCareRequired] Bit NOT NULL,
  [DutyOfCareDue] DateTime,
  [DutyOfCareCharge] Decimal(18,2),
  [DutyOfCarePaymentRequired] Bit NOT NULL,
  [DutyOfCarePaymentDue] DateTime,
  [DutyOfCareClientHandled] Bit NOT NULL,
  [DutyOfCareClientHandledRef] NVarChar(250),
  [LastInvoiceDate] DateTime,
  [DirectDebit] Bit NOT NULL,
  [Source] NVarChar(50),
  [Notes] NVarChar(MAX),
  [CustomerOrderRef] NVarChar(MAX),
  [Status] NVarChar(50),
  [SalesRepId] Int,
  [Duration] Int,
  [IgnoreContractAdvancer] Bit NOT NULL,
  [EmailedFromContractAdvancer] Bit NOT NULL,
  [ManuelContractRef] NVarChar(MAX),
  [RoundGenerateFrom] DateTime,
  [RoundGenerateTo] DateTime,
  [ExternalReference1] NVarChar(MAX),
  [ExternalReference2] NVarChar(MAX),
  [ExternalReference3] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [SupplierId] Int,
  [ClosureChargeApply] bit,
  [ClosureChargeApplied] bit,
  [QuoteId] int,
  [ReceiveEmail] bit,
  [DutyOfCareChargeRecurring] decimal(18,2),
  [AlternativeBillingAddressId] int,
  [ThirdPartyContractNo] nvarchar(300),
  [ExcludeFromSiteLevelDOC] bit default 1,
  [PreventExtraLifts] Bit NOT NULL,
  [ImportReference] nvarchar(MAX),
  CONSTRAINT [PK_dbo.TradeContract] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TradeDisposal](
  [Id] Int NOT NULL IDENTITY,
  [DisposalOutletId] Int,
  [VehicleId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [NetWeight] Int,
  [RoundId] Int,
  [TicketReference] NVarChar(MAX),
  [WasteTypeId] Int,
  [AddressId] Int,
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.TradeDisposal] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TradeImportReassignRunItem](
  [Id] BigInt NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [TradeImportReassignRunId] BigInt,
  [ScheduleLegBinId] BigInt,
  [BinId] BigInt,
  [ScheduleIdBefore] BigInt,
  [ScheduleIdAfter] BigInt,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.TradeImportReassignRunItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TradeImportReassignRun](
  [Id] BigInt NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [RollBack] DateTime,
  [RollBackBy] NVarChar(250),
  [LastMoodified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.TradeImportReassignRun] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TradeSingleCharge](
  [Id] Int NOT NULL IDENTITY,
  [AccountId] Int,
  [AddressId] Int,
  [GeneratedTimestamp] DateTime NOT NULL,
  [GeneratedBy] NVarChar(50) NOT NULL,
  [Description] NVarChar(MAX),
  [FromDate] DateTime NOT NULL,
  [ToDate] DateTime NOT NULL,
  [ProductId] Int NOT NULL,
  [ProductOverride] NVarChar(50),
  [ProductQty] Int NOT NULL,
  [UnitOfSaleId] Int,
  [TransactionId] BigInt,
  [Notes] NVarChar(MAX),
  [PricePerUnit] Money,
  [PricePerUnitOverride] Money,
  [VatCodeId] Int,
  [Frequency] NVarChar(50),
  [Net] Money,
  [VatTotal] Money,
  [Gross] Money,
  [Deleted] Bit NOT NULL,
  [EWCCodeId] Int,
  CONSTRAINT [PK_dbo.TradeSingleCharge] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TrailerTanker](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.TrailerTanker] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TransactionAssociatedTicketNo](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Location] Bit NOT NULL,
  [TransactionId] BigInt,
  [Value] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [LocationType] Int,
  [MaterialJobItemId] BigInt,
  CONSTRAINT [PK_dbo.TransactionAssociatedTicketNo] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TransactionException](
  [Id] BigInt NOT NULL IDENTITY,
  [EventTypeId] Int,
  [TransactionTimestamp] DateTime,
  [Exception] NVarChar(MAX),
  [EventTimestamp] DateTime,
  [UnitPriceOverride] Money,
  [LookUpId] NVarChar(50),
  [Notes] VarChar(MAX),
  [Stacktrace] varchar(max),
  [Confirmed] DateTime,
  [ConfirmedBy] NVarChar(4000),
  [Resolved] DateTime,
  [ResolvedBy] NVarChar(4000),
  CONSTRAINT [PK_dbo.TransactionException] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TransactionItemComponent](
  [Id] BigInt NOT NULL IDENTITY,
  [TransactionItemId] BigInt NOT NULL,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX) NOT NULL,
  [Name] NVarChar(250),
  [Description] NVarChar(MAX),
  [UnitOfSaleCode] NVarChar(50),
  [UnitOfSaleDescription] NVarChar(250),
  [ValueOf] Decimal(18,2),
  [Quantity] Decimal(18,2),
  [Cost] Money,
  [Sell] Money,
  [Calculated] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Recyle] Bit,
  [RecycledPercentage] decimal(18, 2),
  [RecycledAmount] decimal(18,2),
  [ProductId] int,
  [PortalUpdateRequired] bit,
  [QuantityUnit] decimal(18,3),
  [QuantityUnitRequested] decimal(18,3),
  [EnergyRecovered] Bit,
  [EnergyRecoveredPercentage] decimal(18, 2),
  [EnergyRecoveredAmount] decimal(18,2),
  [LandfilledAmount] decimal(18,2),
  CONSTRAINT [PK_dbo.TransactionItemComponent] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TransactionItem](
  [Id] BigInt NOT NULL IDENTITY,
  [TransactionId] BigInt NOT NULL,
  [Created] DateTime NOT NULL,
  [CreatedBy] NVarChar(MAX) NOT NULL,
  [EventItemTypeId] Int,
  [ProductCode] NVarChar(250),
  [ProductDescription] NVarChar(MAX),
  [ProductCapacity] Int,
  [ContainedInProductCode] NVarChar(250),
  [ContainedInProductDescription] NVarChar(MAX),
  [Quantity] Decimal(18,3),
  [UnitPrice] Money,
  [UnitPriceOverride] Money,
  [CHUnitPrice] Money,
  [TotalPrice] Money,
  [WasteType] NVarChar(250),
  [UnitOfSaleCode] NVarChar(250),
  [UnitOfSaleDescription] NVarChar(MAX),
  [OutletId] Int,
  [OutletCode] NVarChar(MAX),
  [Outlet] NVarChar(MAX),
  [ProductId] Int,
  [Grossweight] decimal(18, 2),
  [Tareweight] decimal(18, 2),
  [Netweight] decimal(18, 2),
  [ZoneId] Int,
  [ZoneCode] NVarChar(250),
  [ZoneDescription] NVarChar(250),
  [AreaId] Int,
  [AreaCode] NVarChar(250),
  [AreaDescription] NVarChar(250),
  [Volume] Int,
  [Quality] NVarChar(50),
  [Tonnes] Int,
  [InvoiceId] BigInt,
  [VatCode] NVarChar(50),
  [VatRate] Decimal(18,3),
  [TaxCodeId] Int,
  [TaxCode] NVarChar(50),
  [TaxRate] Decimal(18,3),
  [Tax] Money,
  [TaxLiable] Money,
  [TaxInclusive] Bit,
  [HaulSellPrice] Money,
  [Signature1] VarBinary(MAX),
  [Signature2] VarBinary(MAX),
  [Notes] VarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [TippNett] Money,
  [EWCCode] NVarChar(250),
  [CreateInvoice] Bit NOT NULL,
  [LocationId] Int,
  [LocationCode] NVarChar(250),
  [LocationDescription] NVarChar(MAX),
  [ActivityId] Int,
  [ActivityCode] NVarChar(250),
  [ActivityDescription] NVarChar(MAX),
  [Signature1SignedBy] NVarChar(250),
  [Signature2SignedBy] NVarChar(250),
  [QuantityRequired] Decimal(9,2),
  [TareDateTime] DateTime,
  [GrossDateTime] DateTime,
  [TareType] NVarChar(10),
  [GrossType] NVarChar(10),
  [CreditTransactionItemId] BigInt,
  [HaulBuyUnit] Char(1),
  [HaulBuyUnitPrice] Money,
  [HaulBuyPrice] Money,
  [HaulSellUnitPrice] Money,
  [ProductPrice] Money,
  [PricePerUnitModifiedAtWeighbridge] Bit NOT NULL,
  [Analysis1] NVarChar(100),
  [Analysis2] NVarChar(100),
  [Analysis3] NVarChar(100),
  [MinMaxPriceAdjusted] Bit NOT NULL,
  [TBC] bit,
  [HandheldCalcPrices] bit,
  [ProductGroupCode] nvarchar(200),
  [ProductGroupDesc] nvarchar(max),
  [ProductGroupId] int,
  [HaulSellUnit] char(1),
  [CHBuyPrice] money,
  [CHSupplierCode] nvarchar(250),
  [CHSupplierDescription] nvarchar(250),
  [SkipDeliveredNo] nvarchar(100),
  [SkipCollectedNo] nvarchar(100),
  [IsProductExchange] bit,
  [WasteTypeDescription] nvarchar(max),
  [PenCode] nvarchar(250),
  [PenDescription] nvarchar(250),
  [TareTallyNo] nvarchar(50),
  [GrossTallyNo] nvarchar(50),
  [OriginalTransactionItemId] Int,
  [CreditingType] tinyint,
  [CreditedQuantity] decimal(18, 3),
  [CustomerOrderNo] nvarchar(250),
  [SingleInvoiceType] bit,
  [OutletType] nvarchar(1),
  [ContractItemId] bigint,
  [Revenue] money,
  [CertificateOfDestructionReqd] bit,
  [CreateInvoiceSelfBill] Bit NOT NULL,
  [OnHoldSelfBill] Bit NOT NULL,
  [HaulierSelfBilledDocId] bigint,
  [TonnageOverTNS] decimal,
  [CHTonnageOverTNS] decimal,
  [PortalId] int,
  [PortalCreated] bit,
  [OrderNo] nvarchar(200),
  [RoundTemplateName] nvarchar(200),
  [RoundWeek] nvarchar(200),
  [RoundDay] nvarchar(200),
  [SurchargeBuyOrSell] char(1),
  [SkipOrderChargeId] int,
  [LoadingPoint] nvarchar(250),
  [InvoiceIncludeOverride] bit,
  [IsNonFerrous] bit,
  [RMCMixTypeCode] nvarchar(250),
  [RMCMixTypeDescription] nvarchar(500),
  [RMCAggregateSizeCode] nvarchar(250),
  [RMCAggregateSizeDescription] nvarchar(500),
  [RMCMinimumCemContent] int,
  [RMCSlumpCode] nvarchar(250),
  [RMCBatchBookRef] nvarchar(500),
  [RMCCementTypeCode] nvarchar(250),
  [RMCCementTypeDescription] nvarchar(500),
  [RMCClassCode] nvarchar(250),
  [OriginalUnitPrice] money,
  [MinPrice] money,
  [MaxPrice] money,
  [PriceId] bigint,
  [TotalProductPrice] Money,
  [CompanyId] int,
  [CompanyCode] nvarchar(250),
  [InvoiceNotes] nvarchar(MAX),
  [TurnaroundTime] bigint,
  [EstimatedWeight] Decimal(18,2),
  [ProductPriceBuyOrSell] char DEFAULT 'S',
  [PurchaseDocId] bigint,
  [OnHoldPurchase] bit,
  [CreateInvoicePurchase] bit,
  [LicenseId] int,
  [LicenseNo] nvarchar(50),
  [LicenseDescription] nvarchar(250),
  [LicenseIssuedDate] datetime,
  [LicenseIssuedBy] nvarchar(200),
  [LicenseValidFrom] datetime,
  [LicenseValidTo] datetime,
  [CHQuantity] Decimal(18,2),
  [TotalCostPrice] money,
  [PreInvoiceChecked] bit,
  [BayId] int,
  [PurchaseSupplierId] int,
  [PurchaseSupplierCode] nvarchar(50),
  [PurchaseSupplierName] nvarchar(MAX),
  [RMCAggregateTypeCode] nvarchar(250),
  [RMCAggregateTypeDescription] nvarchar(250),
  [RMCMaxWCRatio] nvarchar(250),
  [TonnageMin] Decimal(18,2),
  [TonnageMax] Decimal(18,2),
  [ProductFreeForm] bit,
  [ProductFreeFormText] nvarchar(max),
  [ExternalRef1] nvarchar(250),
  [ExternalRef2] nvarchar(250),
  [ExternalRef3] nvarchar(250),
  [RMCSlumpDescription] NVarChar(250),
  [RMCSlumpValue] int,
  [PermitExpiry] datetime,
  [PermitRef] nvarchar(Max),
  [TippUnitOfSaleCode] nvarchar(50),
  [TippUnitOfSaleDescription] nvarchar(max),
  [SpreadingSupplierId] int,
  [SpreadingUnitRate] money,
  [SpreadingSelfBilledDocId] bigint,
  [CreateSpreaderSelfBill] Bit NOT NULL,
  [InQueryActivated] datetime,
  [InQueryActivatedBy] nvarchar(250),
  [InQueryNotes] nvarchar(max),
  [InQueryTypeId] Int,
  [HasQtyMultiplier] bit NOT NULL DEFAULT (0),
  [RMCConcreteGradeCode] nvarchar(250),
  [RMCConcreteGradeDescription] nvarchar(500),
  [DisposalOutletId] int,
  [DisposalOutletCode] nvarchar(100),
  [DisposalOutletName] nvarchar(500),
  [TreatmentTypeCode] nvarchar(100),
  [TreatmentTypeDescription] nvarchar(500),
  [MaterialOrderItemId] bigint,
  [CreateRebateEnMasse] bit,
  [ExternalPostedDate] datetime,
  [ExternalPostedMessage] nvarchar(MAX),
  CONSTRAINT [PK_dbo.TransactionItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TransactionModified](
  [Id] Int NOT NULL IDENTITY,
  [Date] DateTime,
  [TransactionItemId] BigInt,
  [User] NVarChar(MAX),
  CONSTRAINT [PK_dbo.TransactionModified] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[TransactionReportParam](
  [Id] Int NOT NULL IDENTITY,
  [AccountId] Int,
  [AddressId] Int,
  [Deleted] Bit NOT NULL,
  [ReportName] NVarChar(MAX),
  CONSTRAINT [PK_dbo.TransactionReportParam] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Transaction](
  [Id] BigInt NOT NULL IDENTITY,
  [AccountCode] NVarChar(MAX),
  [AccountId] Int,
  [AddressId] Int,
  [CashSale] Bit,
  [CollectionAddress1] NVarChar(MAX),
  [CollectionAddress2] NVarChar(MAX),
  [CollectionAddress3] NVarChar(MAX),
  [CollectionAddress4] NVarChar(MAX),
  [CollectionAddressName] NVarChar(MAX),
  [CollectionAddressNo] NVarChar(MAX),
  [CollectionCounty] NVarChar(MAX),
  [CollectionPostcode] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [CustomerOrderNo] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [EventTimestamp] DateTime,
  [EventTypeId] Int,
  [HaulierName] NVarChar(MAX),
  [MaterialOrderId] BigInt,
  [MaterialTicketId] BigInt,
  [Notes] NVarChar(MAX),
  [OriginalTicketNo] NVarChar(MAX),
  [SalesRepCode] NVarChar(MAX),
  [SupplierFromName] NVarChar(MAX),
  [TicketNo] NVarChar(MAX),
  [TipOutletCode] NVarChar(MAX),
  [TippTicketNo] NVarChar(MAX),
  [TotalPrice] Decimal(18,2),
  [VehicleDriver] NVarChar(MAX),
  [VehicleReg] NVarChar(MAX),
  [SalesRepName] NVarChar(MAX),
  [SkipTicketId] BigInt,
  [AccountAddress1] NVarChar(MAX),
  [AccountAddress2] NVarChar(MAX),
  [AccountAddress3] NVarChar(MAX),
  [AccountAddress4] NVarChar(MAX),
  [AccountAddressName] NVarChar(MAX),
  [AccountCounty] NVarChar(MAX),
  [AccountName] NVarChar(MAX),
  [AccountPostcode] NVarChar(MAX),
  [AccountRef] NVarChar(MAX),
  [AccountSegmentDescription] NVarChar(MAX),
  [AccountSegmentId] Int,
  [AccountTown] NVarChar(MAX),
  [AddressInvoiceGroupType] Char(1),
  [BadDebt] Bit NOT NULL,
  [BadDebtContact] NVarChar(MAX),
  [BadDebtNotes] NVarChar(MAX),
  [BadDebtTel] NVarChar(MAX),
  [BatchId] Int,
  [BatchTicketId] Int,
  [Cancelled] Bit NOT NULL,
  [CancelledReason] NVarChar(MAX),
  [CarrierId] NVarChar(MAX),
  [CertificateOfDestructionNo] BigInt,
  [CollectionAddressType] NVarChar(MAX),
  [CollectionAddressTypeId] Int,
  [CollectionId] BigInt,
  [CollectionTown] NVarChar(MAX),
  [ConsignmentNoteCode] NVarChar(MAX),
  [ContactEmail] NVarChar(MAX),
  [ContactName] NVarChar(MAX),
  [ContactTel] NVarChar(MAX),
  [ContractInvoiceType] NVarChar(MAX),
  [ContractItemOrderNo] NVarChar(MAX),
  [ContractOrderNo] NVarChar(MAX),
  [Directions] NVarChar(MAX),
  [DriverFeedback] NVarChar(MAX),
  [DriverHandheldActual] NVarChar(MAX),
  [EWCCode] NVarChar(MAX),
  [Entry] Bit,
  [EventType] NVarChar(MAX),
  [ExcemptNo] NVarChar(MAX),
  [ExceptionText] NVarChar(MAX),
  [ExternalRef1] NVarChar(MAX),
  [ExternalRef2] NVarChar(MAX),
  [ExternalRef3] NVarChar(MAX),
  [ExternalRef4] NVarChar(MAX),
  [ExternalRef5] NVarChar(MAX),
  [ExtraRef1] NVarChar(MAX),
  [FromEmployeeSignature] VarBinary(MAX),
  [FromEmployeeSignatureSignedBy] NVarChar(MAX),
  [FromOtherSignature] VarBinary(MAX),
  [FromOtherSignatureSignedBy] NVarChar(MAX),
  [HasParsedThroughWeighbridge] Bit NOT NULL,
  [HaulierCode] NVarChar(MAX),
  [HaulierId] Int,
  [HaulierInternal] Bit NOT NULL,
  [HaulierRef] NVarChar(MAX),
  [HaulierSelfBilled] Bit NOT NULL,
  [HaulierSelfBilledDocId] BigInt,
  [InSuspension] Bit,
  [InSuspensionStillInvoice] Bit,
  [IsInCongestionCharge] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Latitude] Decimal(18,2),
  [LoadingAdditionalJobReference] NVarChar(MAX),
  [Longitude] Decimal(18,2),
  [NotesMobile] NVarChar(MAX),
  [OnStop] Bit,
  [OrderEWCCode] NVarChar(MAX),
  [OriginalTransactionId] BigInt,
  [ParkingTicket] NVarChar(MAX),
  [ParkingTicketValue] NVarChar(MAX),
  [PermitRequired] Bit NOT NULL,
  [PortalCreated] Bit,
  [PortalId] BigInt,
  [RMCOrderId] BigInt,
  [RMCTicketId] BigInt,
  [SealNo] NVarChar(MAX),
  [SkipOrderId] BigInt,
  [SmallNotes] NVarChar(MAX),
  [SmartWastePosted] NVarChar(MAX),
  [SupplierFromId] Int,
  [SupplierFromInvoiceName] NVarChar(MAX),
  [SupplierFromTicketNo] NVarChar(MAX),
  [ThirdPartyContractNo] NVarChar(MAX),
  [TicketCreated] DateTime,
  [TicketCreatedBy] NVarChar(MAX),
  [TicketOrderedBy] NVarChar(MAX),
  [TicketOrderedFor] NVarChar(MAX),
  [TimeDelivered] DateTime,
  [TimeOffSite] NVarChar(MAX),
  [TimeOnRouteToCollect] DateTime,
  [TimeOnRouteToDeliver] DateTime,
  [TimeOnSite] NVarChar(MAX),
  [TimeScheduled] NVarChar(MAX),
  [TimeSlotCode] NVarChar(MAX),
  [TimeSlotId] Int,
  [TimeStart] DateTime,
  [TimeStop] NVarChar(MAX),
  [TimeType] Int,
  [TipOutletId] Int,
  [TippLocation] NVarChar(MAX),
  [ToEmployeeSignature] VarBinary(MAX),
  [ToEmployeeSignatureSignedBy] NVarChar(MAX),
  [ToOtherSignature] VarBinary(MAX),
  [ToOtherSignatureSignedBy] NVarChar(MAX),
  [TradeContractId] Int,
  [TradeContractRef] NVarChar(MAX),
  [UnloadingAdditionalJobReference] NVarChar(MAX),
  [VehicleId] Int,
  [WaitingTime] Bit NOT NULL,
  [WaitingTimeValue] Decimal(18,2),
  [WasteTypeConfCode] NVarChar(MAX),
  [WasteTypeConfDesc] NVarChar(MAX),
  [WeighbridgeBatchTicketNo] NVarChar(MAX),
  [WeighbridgeTicketId] BigInt,
  [ProjectPhaseId] Int,
  [RoundId] Int,
  [Round] NVarChar(MAX),
  [SicCodeId] Int,
  [SicCode] NVarChar(MAX),
  [AccountManagerCode] NVarChar(MAX),
  [AccountManagerName] NVarChar(MAX),
  [AddressReportGroupCode] NVarChar(MAX),
  [AddressReportGroupDescription] NVarChar(MAX),
  [AddressReportGroupId] Int,
  [Broker] Bit NOT NULL,
  [SalesRepId] Int,
  [WebEnabled] Bit NOT NULL,
  [BatchNo] NVarChar(MAX),
  [ConcreteTiemStopPour] DateTime,
  [ConcreteTimeStartPour] DateTime,
  [ConcreteUnauthorisedWater] Decimal(18,2),
  [ConcreteUncarriedQuantity] NVarChar(50),
  [ContractInvoiceTypeId] Int,
  [Day] NVarChar(MAX),
  [ExtraWaterSignature] VarBinary(MAX),
  [ExtraWaterSignedBy] NVarChar(MAX),
  [FirstPaymentDate] DateTime,
  [HaulageDirection] Bit NOT NULL,
  [IsConcreteThroughMaterials] Bit NOT NULL,
  [LicenceNumber] NVarChar(MAX),
  [ManualContractNo] NVarChar(MAX),
  [Miles] Decimal(18,2),
  [NotesWeighbridge] NVarChar(MAX),
  [OnboardGross] Decimal(18,2),
  [OnboardNet] Decimal(18,2),
  [OnboardTare] Decimal(18,2),
  [OutletOverrideAddressCounty] NVarChar(MAX),
  [OutletOverrideAddressLine1] NVarChar(MAX),
  [OutletOverrideAddressLine2] NVarChar(MAX),
  [OutletOverrideAddressLine3] NVarChar(MAX),
  [OutletOverrideAddressLine4] NVarChar(MAX),
  [OutletOverrideAddressName] NVarChar(MAX),
  [OutletOverrideAddressNo] NVarChar(MAX),
  [OutletOverrideAddressPostcode] NVarChar(MAX),
  [ProjectPhaseCode] NVarChar(MAX),
  [ProjectPhaseDescription] NVarChar(MAX),
  [ProjectPhaseSmartWasteId] NVarChar(MAX),
  [RFID] NVarChar(MAX),
  [RoundType] NVarChar(MAX),
  [RoundTypeCode] NVarChar(MAX),
  [SkipTicketNo] BigInt,
  [SourceCode] NVarChar(MAX),
  [SourceDescription] NVarChar(MAX),
  [SupplierFromInvoiceNo] NVarChar(MAX),
  [TimeRequired] NVarChar(MAX),
  [TippPrice] Decimal(18,2),
  [TippUnitOfSale] NVarChar(MAX),
  [WasteAnalysisViaSkipJobSystem] Bit NOT NULL,
  [WasteAnalysisViaStandaloneSystem] Bit NOT NULL,
  [Week] NVarChar(MAX),
  [WeighbridgeWasteInConfirmationCodes] NVarChar(MAX),
  [HazType] Int NOT NULL,
  [SmartWasteId] NVarChar(MAX),
  CONSTRAINT [PK_dbo.Transaction] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Treatment](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Default] Bit NOT NULL,
  CONSTRAINT [PK_dbo.Treatment] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[UNNumbers](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(25),
  [Description] NVarChar(250),
  [Created] DateTime,
  [CreatedBy] NVarChar(50),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(50),
  [Deleted] Bit,
  [CL_Record] Int,
  [Classification] Decimal(18,1),
  [Packing_group] NVarChar(3),
  [Transport_Category] NVarChar(1),
  [Tanks] Bit NOT NULL,
  [ONCE_] Bit NOT NULL,
  [EAC] NVarChar(5),
  [Hazard_id] NVarChar(4),
  [Class_and_Item_Number] NVarChar(20),
  [Alternative_Class_and_Item_Num] NVarChar(20),
  [Calc_name] NVarChar(255),
  [CDGCPL2_Limited_Quantities] NVarChar(250),
  [ADR_Transport_Category] SmallInt,
  [ADR_Limited_Quantities] NVarChar(50),
  [Specific_Generic_NOS] NVarChar(50),
  [ADR_Label1] nvarchar(50),
  [ADR_Label2] nvarchar(50),
  [ADR_Label3] nvarchar(50),
  [Subsidiary_Hazard_String] NVarChar(50),
  [Special_Provisions_String] NVarChar(50),
  [Reversed_Char] Float,
  [upsize_ts] VarBinary(8),
  [CLASSCODE] NVarChar(20),
  [LABELS] NVarChar(20),
  [SPECPROV] NVarChar(40),
  [LIMITQUAN] NVarChar(20),
  [PACKINST] NVarChar(40),
  [SPECPACKPROV] NVarChar(40),
  [MIXEDPACKPROV] NVarChar(20),
  [UNTANKINST] NVarChar(20),
  [UNTANKPROV] NVarChar(40),
  [ADRTANKCODE] NVarChar(50),
  [ADRTANKPROV] NVarChar(40),
  [VEHTANK] VarChar(10),
  [CARRPACK] NVarChar(20),
  [CARRBULK] VarChar(30),
  [CARRLOAD] NVarChar(40),
  [CARROP] NVarChar(40),
  [ORIGIN] NVarChar(10),
  [TUNNELRESTRICTION] VarChar(10),
  [EXCEPTEDQTY] VarChar(10),
  [SHIPPINGNAME] VarChar(200),
  CONSTRAINT [PK_dbo.UNNumbers] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[UnitOfSale](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(50),
  [Description] NVarChar(MAX),
  [ChargeableCash] Bit,
  [ChargeableAccount] Bit,
  [UnitPer] Bit,
  [OneOffCollection] Bit NOT NULL,
  [Created] DateTime,
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(100),
  [DefaultLoadSize] nvarchar(10),
  [HaulageUseConversionFactor] bit,
  [TradeSchedulerExclude] bit,
  [CreatedBy] NVarChar(100),
  [Deleted] Bit NOT NULL,
  [InvoiceIncludeOverride] bit,
  [QuoteConvertedUnitCode] nvarchar(50),
  [IsLoad] BIT Default 0 ,
  [Action] Int,
  [ChargeWeighbridgePartLoad] bit,
  CONSTRAINT [PK_dbo.UnitOfSale] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[UserCompany](
  [Id] Int NOT NULL IDENTITY,
  [CompanyId] Int NOT NULL,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Username] NVarChar(MAX),
  CONSTRAINT [PK_dbo.UserCompany] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[UserLocation](
  [Id] Int NOT NULL IDENTITY,
  [LocationId] Int,
  [Deleted] Bit NOT NULL,
  [Username] NVarChar(MAX),
  CONSTRAINT [PK_dbo.UserLocation] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[UserOutlet](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [OutletId] Int,
  [Username] NVarChar(MAX),
  CONSTRAINT [PK_dbo.UserOutlet] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[UserProhibitedUrlUrlGroup](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [ProhibitedUrlGroupId] Int,
  [ProhibitedUrlId] Int,
  [Username] NVarChar(MAX),
  CONSTRAINT [PK_dbo.UserProhibitedUrlUrlGroup] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[VATCode](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [ThirdPartyVATCode] NVarChar(MAX),
  [NominalCode] NVarChar(MAX),
  CONSTRAINT [PK_dbo.VATCode] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[VATRate](
  [Id] Int NOT NULL IDENTITY,
  [VATCodeId] Int,
  [DateFrom] DateTime,
  [Deleted] Bit NOT NULL,
  [Rate] Decimal(18,2),
  CONSTRAINT [PK_dbo.VATRate] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[VehicleCompany](
  [Id] Int NOT NULL IDENTITY,
  [VehicleId] Int,
  [CompanyId] Int NOT NULL,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.VehicleCompany] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[VehicleGreyList](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [LocationId] Int,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Registration] NVarChar(MAX),
  [Stopper] Bit NOT NULL,
  [StopperCount] NVarChar(MAX),
  [StopperExpires] DateTime,
  CONSTRAINT [PK_dbo.VehicleGreyList] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[VehicleLoadPosition](
  [Id] Int NOT NULL IDENTITY,
  [Code] nvarchar(50),
  [Description] nvarchar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(100),
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(100),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.VehicleLoadPosition] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[VehicleOwner](
  [Id] Int NOT NULL IDENTITY,
  [VehicleId] Int,
  [AccountId] Int,
  [AddressId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.VehicleOwner] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[VehicleSchedule](
  [Id] BigInt NOT NULL IDENTITY,
  [VehicleId] Int,
  [Created] DateTime,
  [Date] DateTime,
  [LocationId] Int,
  [Description] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Active] Bit NOT NULL,
  [DriverId] Int,
  [DriverIdLastModified] DateTime,
  [DriverIdLastModifiedBy] NVarChar(250),
  [DriverChangedByOps] bit,
  CONSTRAINT [PK_dbo.VehicleSchedule] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[VehicleType](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(50),
  [Description] NVarChar(MAX),
  [Created] DateTime,
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(100),
  [DefaultLoadSize] nvarchar(50),
  [WaitingTimeOver] int,
  [CreatedBy] NVarChar(100),
  [Deleted] Bit NOT NULL,
  [SkipType] NVarChar(50),
  [SignOffText] NVarChar(MAX),
  CONSTRAINT [PK_dbo.VehicleType] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Vehicle](
  [Id] Int NOT NULL IDENTITY,
  [Registration] NVarChar(50),
  [Description] NVarChar(MAX),
  [VehicleTypeId] Int,
  [Make] NVarChar(50),
  [Model] NVarChar(50),
  [Purchased] DateTime,
  [ManufacturersTareWeight] Decimal(18,0),
  [MaxWeight] Decimal(18,0),
  [PartLoad] Decimal(18,2),
  [Loadsize] Decimal(18,0),
  [SupplierId] Int,
  [LocationId] Int,
  [CardNo] Int,
  [AllowManual] Bit,
  [Schedule] Bit,
  [ScheduleSkips] Bit NOT NULL,
  [DefaultDriverId] Int,
  [ActivityCodeId] Int,
  [NominalDept] NVarChar(MAX),
  [CarrierId] NVarChar(MAX),
  [IssuedBy] NVarChar(50),
  [Expiry] DateTime,
  [Colour] NVarChar(50),
  [Deleted] Bit NOT NULL,
  [Created] DateTime NOT NULL,
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(100),
  [IsTracking] Bit NOT NULL,
  [IsMobile] Bit NOT NULL,
  [ScheduleMaterials] Bit NOT NULL,
  [FleetNo] NVarChar(50),
  [NominalCode] NVarChar(50),
  [HandheldLastLogin] DateTime,
  [HandheldLastLoginID] DateTime,
  [HandheldLastVehicleCheckComplete] DateTime,
  [NominalAccountCodeCash] nvarchar(25),
  [NominalCostCentreCodeCash] nvarchar(25),
  [NominalDepartmentCodeCash] nvarchar(25),
  [PartLoadTolerance] decimal(9, 2),
  [MobileNumber] nvarchar(30),
  [HandheldLastLoginUser] nvarchar(250),
  [Guid] UniqueIdentifier,
  [OnStop] bit,
  [CreatedByWeighbridge] bit,
  [CreatedBy] nvarchar(250),
  [OnboardWeighing] bit,
  [MessagingSystem] Int,
  [HandheldLastVehicleCheckFailureCount] int,
  [ExternalReference1] nvarchar(20),
  [ScheduleRMC] bit,
  [HandheldDeviceIdentifier] varchar(128),
  [QueuedOutboundMessageCount] int,
  [OldestQueuedMessageDateTime] DateTime,
  [HBMQBridgeRequestTimestamp] datetime Null,
  [HBMessagesCountStillTobeReceived] int Null,
  [Internal] bit not null default 0,
  [MobileConnectivityInboundStatus] int,
  [MobileConnectivityOutboundStatus] int,
  [OutboundQueueComment] varchar(256),
  [InboundQueueComment] varchar(256),
  [InboundQueueTraficLightColour] varchar(16),
  [OutboundQueueTraficLightColour] varchar(16),
  [MessageLastAdded] DateTime,
  [MessageLastProcessedAndRemoved] DateTime,
  [IsAlwaysTare] bit NOT NULL,
  [WCIdExpiry] DateTime,
  [ScheduleHazardous] bit,
  CONSTRAINT [PK_dbo.Vehicle] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[WasteActivity](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [EwcCodeId] Int,
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.WasteActivity] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[WasteFromOtherActivity](
  [Id] Int NOT NULL IDENTITY,
  [Deleted] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Default] Bit NOT NULL,
  CONSTRAINT [PK_dbo.WasteFromOtherActivity] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[WasteOperationCode](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [IncInEA] Bit NOT NULL,
  [IncInNIEA] Bit NOT NULL,
  [IncInNRW] Bit NOT NULL,
  [Description] NVarChar(MAX),
  [ExtraDescription] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  CONSTRAINT [PK_dbo.WasteOperationCode] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[WasteReturnManagementMethod](
  [Id] Int NOT NULL IDENTITY,
  [Code] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Description] NVarChar(MAX),
  CONSTRAINT [PK_dbo.WasteReturnManagementMethod] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[WebPortalUserAccount](
  [Id] Int NOT NULL IDENTITY,
  [AccountId] Int,
  [AddressId] Int,
  [AreaId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [WebPortalUserId] Int,
  [AreaCodeId] Int,
  CONSTRAINT [PK_dbo.WebPortalUserAccount] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[WebPortalUser](
  [Id] Int NOT NULL IDENTITY,
  [SupplierId] Int,
  [ContactId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Enabled] Bit NOT NULL,
  [FromDate] DateTime,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [MayUploadDocs] Bit NOT NULL,
  [MayViewInvoices] Bit NOT NULL,
  [Password] NVarChar(MAX),
  [RestrictDates] Bit NOT NULL,
  [ToDate] DateTime,
  [Type] Int,
  [Username] NVarChar(MAX),
  CONSTRAINT [PK_dbo.WebPortalUser] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[WeighbridgeJob](
  [Id] BigInt NOT NULL IDENTITY,
  [OutletId] Int,
  [DriverId] Int,
  [VehicleId] Int,
  [WasteAnalysisExceptionTypeId] Int,
  [HualierId] Int,
  [LocationId] Int,
  [RoundTemplateId] Int,
  [ZoneId] Int,
  [AccountId] Int,
  [Address1] NVarChar(MAX),
  [Address2] NVarChar(MAX),
  [Address3] NVarChar(MAX),
  [Address4] NVarChar(MAX),
  [AddressId] Int,
  [AddressName] NVarChar(MAX),
  [AddressNo] NVarChar(MAX),
  [CustomerOrderRef] NVarChar(MAX),
  [DriverOverride] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  [Postcode] NVarChar(MAX),
  [TicketNo] BigInt,
  [VehicleOverride] NVarChar(MAX),
  [AreaCodeId] Int,
  [BulkyItem] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [LoadingCompletionTimestamp] DateTime,
  [LoadingExceptionId] Int,
  [LoadingLastModified] NVarChar(MAX),
  [LoadingNotes] NVarChar(MAX),
  [MaterialJobId] BigInt,
  [SkipJobId] BigInt,
  [Status] Int,
  [WasteAllocation] NVarChar(MAX),
  [WasteAllocationSaved] NVarChar(MAX),
  [WasteAllocationUser] NVarChar(MAX),
  [WasteAnalysisNotes] NVarChar(MAX),
  [WeighbridgeJobType] Int,
  [AreaId] Int,
  [AveryGUI] UniqueIdentifier,
  [BatchPlantCreated] DateTime,
  [BatchPlantExternalId] NVarChar(MAX),
  [BatchTicketNo] NVarChar(MAX),
  [CancellationNotes] NVarChar(MAX),
  [CancellationTypeId] Int,
  [CarrierIdOverride] NVarChar(MAX),
  [CashSale] Bit NOT NULL,
  [CompletionOnHold] Bit NOT NULL,
  [ConsignmentNoteNumber] NVarChar(MAX),
  [ContactEmail] NVarChar(MAX),
  [ContactName] NVarChar(MAX),
  [ContactTel] NVarChar(MAX),
  [County] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [Date] DateTime,
  [Direction] Int,
  [DriverSignature] VarBinary(MAX),
  [DriverSignatureName] NVarChar(MAX),
  [ExternalRef1] NVarChar(MAX),
  [ExternalRef2] NVarChar(MAX),
  [ExternalRef3] NVarChar(MAX),
  [ExternalRef4] NVarChar(MAX),
  [ExternalRef5] NVarChar(MAX),
  [HaulierRef] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [NotesPrivate] NVarChar(MAX),
  [OperatorSignature] VarBinary(MAX),
  [OperatorSignatureName] NVarChar(MAX),
  [OverrideDate] DateTime,
  [PaymentNett] Decimal(18,2),
  [PaymentOutType] NVarChar(MAX),
  [PaymentTotal] Decimal(18,2),
  [PaymentVatt] Decimal(18,2),
  [PrintPrices] Bit NOT NULL,
  [RMCJobId] BigInt,
  [RoundId] Int,
  [SicCodeId] Int,
  [TTBC] Bit NOT NULL,
  [TimeOffSite] NVarChar(MAX),
  [TimeOnSite] NVarChar(MAX),
  [ToBeLabTested] Bit NOT NULL,
  [Type] Int,
  [WasteCarrierRegNo] NVarChar(MAX),
  [WasteInConfirmationProductIds] NVarChar(MAX),
  [WeighbridgeTemplateId] BigInt,
  [AveryCompletedSync] DateTime,
  [AveryCreated] DateTime,
  [BadDebtContact] NVarChar(MAX),
  [BadDebtNotes] NVarChar(MAX),
  [BadDebtTel] NVarChar(MAX),
  [PaymentOutAccountNo] NVarChar(MAX),
  [PaymentOutAccountSortCode] NVarChar(MAX),
  [PaymentOutChequeNo] NVarChar(MAX),
  [PaymentOutValue] NVarChar(MAX),
  [ThirdPartyContractNo] NVarChar(MAX),
  [BadDebt] Bit NOT NULL,
  [PaymentOutRequired] Bit NOT NULL,
  [PaymentOutCompletedDate] DateTime,
  [PaymentOutDate] DateTime,
  [TareWeight] Decimal(18,2),
  [ActivityCodeId] Int,
  [AveryResponseData] NVarChar(MAX),
  CONSTRAINT [PK_dbo.WeighbridgeJob] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[WeighbridgeContract](
  [Id] Int NOT NULL IDENTITY,
  [OutletId] Int,
  [AccountId] Int,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [CurrencyId] Int,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [PricePerTonne] Decimal(18,2),
  [PricePerTonneUnit] Int,
  [ProductId] Int,
  [WeightSupplied] Decimal(18,2),
  [WeightTotal] Decimal(18,2),
  CONSTRAINT [PK_dbo.WeighbridgeContract] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[WeighbridgeDevice](
  [Id] Int NOT NULL IDENTITY,
  [LocationId] Int,
  [Deleted] Bit NOT NULL,
  [Connected] Bit NOT NULL,
  [Config] NVarChar(MAX),
  [Name] NVarChar(MAX),
  CONSTRAINT [PK_dbo.WeighbridgeDevice] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[WeighbridgeJobItemCustomerLink](
  [Id] Int NOT NULL IDENTITY,
  [AddressId] Int,
  [Deleted] Bit NOT NULL,
  [WeighbridgeJobItemId] BigInt,
  [AccountId] Int,
  CONSTRAINT [PK_dbo.WeighbridgeJobItemCustomerLink] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[WeighbridgeJobItem](
  [Id] BigInt NOT NULL IDENTITY,
  [RMCJobItemId] BigInt,
  [BayId] Int,
  [MaterialJobItemId] BigInt,
  [PenId] Int,
  [EWCCodeId] Int,
  [PriceId] Int,
  [UnitId] Int,
  [TippingLocationId] Int,
  [WeighbridgeJobId] BigInt,
  [Deleted] Bit NOT NULL,
  [GrossWeight] Int,
  [LoadingItemExceptionId] Int,
  [LoadingItemNotes] NVarChar(MAX),
  [LoadingQuantity] Decimal(18,2),
  [TareWeight] Int,
  [ContainerId] Int,
  [GrossTally] Int,
  [GrossWeightDateTime] DateTime,
  [GrossWeightType] NChar(1),
  [GrossWeightUser] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [NettTotal] Decimal(18,2),
  [NettWeight] Int,
  [ProductId] Int,
  [ProductPrice] Decimal(18,2),
  [ProductPriceBuyOrSell] char DEFAULT 'S',
  [QtyUnits] Decimal(18,2),
  [RequestedQty] Decimal(18,2),
  [TareTally] Int,
  [TareWeightDateTime] DateTime,
  [TareWeightType] NChar(1),
  [TareWeightUser] NVarChar(MAX),
  [Total] Decimal(18,2),
  [UnitPrice] Decimal(18,2),
  [VatTotal] Decimal(18,2),
  [GrossWeighbridgeTallyNo] NVarChar(MAX),
  [LoadingStarted] DateTime,
  [TareWeighbridgeTallyNo] NVarChar(MAX),
  [BatchBookRef] NVarChar(MAX),
  [CreatedBy] NVarChar(MAX),
  [NetWeightWarningEmailed] NVarChar(MAX),
  [Created] DateTime,
  [NetWeightWarningFlagged] DateTime,
  [TimeOnSiteNotificationSent] DateTime,
  [FlatRate] Bit NOT NULL,
  [HaulagePartLoadFromPrice] Bit NOT NULL,
  [PricePerUnitModifiedAtWeighbridge] Bit NOT NULL,
  [HaulCost] Decimal(18,2),
  [HaulSell] Decimal(18,2),
  [HaulUnitCost] Decimal(18,2),
  [HaulUnitSell] Decimal(18,2),
  [MaxPrice] Decimal(18,2),
  [MinPrice] Decimal(18,2),
  [OriginalUnitPrice] Decimal(18,2),
  [Tax] Decimal(18,2),
  [PriceBandingId] Int,
  [PriceLevel] Int,
  [WeighbridgeContractId] Int,
  [WeighbridgeDeviceId] Int,
  [LoadingPointId] Int,
  [SlumpId] Int,
  [VehicleLoadPositionId] Int,
  CONSTRAINT [PK_dbo.WeighbridgeJobItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[WeighbridgeTemplateItem](
  [Id] BigInt NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(250),
  [WeighbridgeTemplateId] BigInt,
  [ProductId] Int,
  [UnitId] Int,
  [ContainerId] Int,
  [EWCCodeId] Int,
  [QtyUnits] Decimal(18,3),
  [UnitPrice] Money,
  [ProdRevenue] Money,
  [HaulUnitCost] Money,
  [HaulUnitSell] Money,
  [HaulCost] Money,
  [HaulSell] Money,
  [GoodsNettTotal] Money,
  [Tax] Money,
  [NettTotal] Money,
  [VatCodeId] Int,
  [VatRate] Decimal(18,0),
  [VatTotal] Money,
  [Total] Money,
  [TippingLocationId] Int,
  [SealNo] NVarChar(50),
  [NoOfBags] Int,
  [PointsOfLoading] VarChar(MAX),
  [EndUse] VarChar(250),
  [Purchase] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(250),
  [Deleted] Bit NOT NULL,
  [WeighbridgeDeviceId] Int,
  [PricePerUnitModifiedAtWeighbridge] Bit NOT NULL,
  [PriceId] Int,
  [PriceLevel] Int,
  [ProductPrice] Money,
  [PenId] Int,
  [RequestedQty] Decimal(18,3),
  [LoadingPointId] Int,
  [SortOrder] Int,
  [BayId] int,
  CONSTRAINT [PK_dbo.WeighbridgeTemplateItem] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[WeighbridgeTemplate](
  [Id] BigInt NOT NULL IDENTITY,
  [OutletId] Int,
  [HualierId] Int,
  [LocationId] Int,
  [ZoneId] Int,
  [AccountId] Int,
  [Address1] NVarChar(MAX),
  [Address2] NVarChar(MAX),
  [Address3] NVarChar(MAX),
  [Address4] NVarChar(MAX),
  [AddressId] Int,
  [AddressName] NVarChar(MAX),
  [AddressNo] NVarChar(MAX),
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [CreatedByWeighbridgeJobId] BigInt,
  [CustomerOrderRef] NVarChar(MAX),
  [Deleted] Bit NOT NULL,
  [Driver] NVarChar(MAX),
  [EndDate] DateTime,
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [LastUsed] DateTime,
  [Name] NVarChar(MAX),
  [Notes] NVarChar(MAX),
  [Pinned] Bit NOT NULL,
  [Postcode] NVarChar(MAX),
  [StartDate] DateTime,
  [TotalAllowedTickets] Int,
  [TotalAllowedWeight] Decimal(18,2),
  [Vehicle] NVarChar(MAX),
  [AreaCodeId] Int,
  CONSTRAINT [PK_dbo.WeighbridgeTemplate] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[XmlInvoiceProperty](
  [Id] Int NOT NULL IDENTITY,
  [ItemProperty] Bit NOT NULL,
  [NominalsProperty] Bit,
  [PropertyName] NVarChar(MAX),
  [StringFormat] NVarChar(MAX),
  [XmlPostingTemplateId] Int,
  [XPathSelector] NVarChar(MAX),
  CONSTRAINT [PK_dbo.XmlInvoiceProperty] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[XmlPostingTemplate](
  [Id] Int NOT NULL IDENTITY,
  [Created] DateTime,
  [CreatedBy] NVarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedBy] NVarChar(MAX),
  [Name] NVarChar(MAX),
  [Type] Int NOT NULL,
  [Url] NVarChar(MAX),
  [ItemSelector] NVarChar(MAX),
  [NominalSelector] NVarChar(MAX),
  [TemplateXml] NVarChar(MAX),
  CONSTRAINT [PK_dbo.XmlPostingTemplate] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ZalroniaLiveDevice](
  [Id] Int NOT NULL IDENTITY,
  [VehicleId] Int,
  [Deleted] Bit NOT NULL,
  [DeviceIdentifier] NVarChar(MAX),
  [FirstLogonToday] DateTime,
  [LastLoginTime] DateTime,
  [UserName] NVarChar(MAX),
  [VehicleRegistration] NVarChar(MAX),
  CONSTRAINT [PK_dbo.ZalroniaLiveDevice] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ZonePostcode](
  [Id] Int NOT NULL IDENTITY,
  [ZoneId] Int,
  [CompanyId] Int,
  [Created] DateTime,
  [Deleted] Bit NOT NULL,
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(MAX),
  [Postcode] NVarChar(MAX),
  CONSTRAINT [PK_dbo.ZonePostcode] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[ZoneRate](
  [Id] Int NOT NULL IDENTITY,
  [ZoneId] Int,
  [DistFrom] NVarChar(50),
  [DistTo] NVarChar(50),
  [PayCode] Char(1),
  [HaulierId] Int,
  [OutletId] Int,
  [Distance] NVarChar(50),
  [Sell1] Money,
  [Sell2] Money,
  [Sell3] Money,
  [Cost1] Money,
  [Cost2] Money,
  [Cost3] Money,
  [FromDate] DateTime,
  [DriverSurcharge] Money,
  [VehicleTypeId] Int,
  [EstTime] NVarChar(50),
  [Deleted] Bit NOT NULL,
  [Created] DateTime,
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(100),
  [EstTimeToSite] nvarchar(50),
  [CreatedBy] NVarChar(100),
  [SupplierGroupId] int,
  CONSTRAINT [PK_dbo.ZoneRate] PRIMARY KEY ([Id])
  )
GO
CREATE TABLE [dbo].[Zone](
  [Id] Int NOT NULL IDENTITY,
  [CreatedBy] NVarChar(MAX),
  [Created] DateTime,
  [Code] NVarChar(50),
  [Description] VarChar(MAX),
  [LastModified] DateTime,
  [LastModifiedUser] NVarChar(100),
  [Deleted] Bit NOT NULL,
  CONSTRAINT [PK_dbo.Zone] PRIMARY KEY ([Id])
  )
GO
ALTER TABLE [dbo].[AccountAddress]
  ADD CONSTRAINT [Account_AccountAddress] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[AccountAddress]
  ADD CONSTRAINT [Address_AccountAddress] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[Account]
  ADD CONSTRAINT [PriceGroup_Account] FOREIGN KEY ([PriceGroupId]) REFERENCES [dbo].[PriceGroup]([Id])
GO
ALTER TABLE [dbo].[Account]
  ADD CONSTRAINT [AccountManager_Account] FOREIGN KEY ([AccountManagerId]) REFERENCES [dbo].[AccountManager]([Id])
GO
ALTER TABLE [dbo].[Account]
  ADD CONSTRAINT [AccountSegment_Account] FOREIGN KEY ([AccountSegmentId]) REFERENCES [dbo].[AccountSegment]([Id])
GO
ALTER TABLE [dbo].[Account]
  ADD CONSTRAINT [Address_Account] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[Account]
  ADD CONSTRAINT [Company_Account] FOREIGN KEY ([CompanyId]) REFERENCES [dbo].[Company]([Id])
GO
ALTER TABLE [dbo].[Account]
  ADD CONSTRAINT [CreditControl_Account] FOREIGN KEY ([CreditControlId]) REFERENCES [dbo].[CreditControl]([Id])
GO
ALTER TABLE [dbo].[Account]
  ADD CONSTRAINT [Currency_Account] FOREIGN KEY ([CurrencyId]) REFERENCES [dbo].[Currency]([Id])
GO
ALTER TABLE [dbo].[Account]
  ADD CONSTRAINT [SalesRep_Account] FOREIGN KEY ([SalesRepId]) REFERENCES [dbo].[SalesRep]([Id])
GO
ALTER TABLE [dbo].[Account]
  ADD CONSTRAINT [SicCode_Account] FOREIGN KEY ([SicCodeId]) REFERENCES [dbo].[SicCode]([Id])
GO
ALTER TABLE [dbo].[Account]
  ADD CONSTRAINT [Supplier_Account] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[Account]
  ADD CONSTRAINT [AccountTerm_Account] FOREIGN KEY ([AccountTermId]) REFERENCES [dbo].[AccountTerm]([Id])
GO
ALTER TABLE [dbo].[ActionEvent]
  ADD CONSTRAINT [UnitOfSale_ActionEvent] FOREIGN KEY ([UnitOfSaleId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[ActionEvent]
  ADD CONSTRAINT [TradeContractItem_ActionEvent] FOREIGN KEY ([TradeContractItemId]) REFERENCES [dbo].[TradeContractItem]([Id])
GO
ALTER TABLE [dbo].[AddressHaulageRate]
  ADD CONSTRAINT [Address_AddressHaulageRate] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[AddressHaulageRate]
  ADD CONSTRAINT [Outlet_AddressHaulageRate] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[AddressOutletProductCompany]
  ADD CONSTRAINT [Outlet_AddressOutletProductCompany] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[AddressOutletProductCompany]
  ADD CONSTRAINT [Address_AddressOutletProductCompany] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[AddressOutletProductCompany]
  ADD CONSTRAINT [Company_AddressOutletProductCompany] FOREIGN KEY ([CompanyId]) REFERENCES [dbo].[Company]([Id])
GO
ALTER TABLE [dbo].[AddressOutletProductCompany]
  ADD CONSTRAINT [Product_AddressOutletProductCompany] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[AddressOutletZone]
  ADD CONSTRAINT [Outlet_AddressOutletZone] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[AddressOutletZone]
  ADD CONSTRAINT [Zone_AddressOutletZone] FOREIGN KEY ([ZoneId]) REFERENCES [dbo].[Zone]([Id])
GO
ALTER TABLE [dbo].[AddressOutletZone]
  ADD CONSTRAINT [Address_AddressOutletZone] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[AddressOutlet]
  ADD CONSTRAINT [Outlet_AddressOutlet] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[AddressOutlet]
  ADD CONSTRAINT [Address_AddressOutlet] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[AddressProjectPhase]
  ADD CONSTRAINT [Address_AddressProjectPhase] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[AddressProjectPhase]
  ADD CONSTRAINT [ProjectPhase_AddressProjectPhase] FOREIGN KEY ([ProjectPhaseId]) REFERENCES [dbo].[ProjectPhase]([Id])
GO
ALTER TABLE [dbo].[AddressRiskAssessment]
  ADD CONSTRAINT [Address_AddressRiskAssessment] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[AddressRiskAssessment]
  ADD CONSTRAINT [RiskIcon_AddressRiskAssessment] FOREIGN KEY ([RiskIconId]) REFERENCES [dbo].[RiskIcon]([Id])
GO
ALTER TABLE [dbo].[Address]
  ADD CONSTRAINT [Zone_Address] FOREIGN KEY ([ZoneId]) REFERENCES [dbo].[Zone]([Id])
GO
ALTER TABLE [dbo].[Address]
  ADD CONSTRAINT [AddressReportGroup_Address] FOREIGN KEY ([AddressReportGroupId]) REFERENCES [dbo].[AddressReportGroup]([Id])
GO
ALTER TABLE [dbo].[Address]
  ADD CONSTRAINT [AddressType_Address] FOREIGN KEY ([AddressTypeId]) REFERENCES [dbo].[AddressType]([Id])
GO
ALTER TABLE [dbo].[Address]
  ADD CONSTRAINT [AreaCode_Address] FOREIGN KEY ([AreaCodeId]) REFERENCES [dbo].[AreaCode]([Id])
GO
ALTER TABLE [dbo].[Address]
  ADD CONSTRAINT [AddressAccessTime_Address_FromAddressAccessTime] FOREIGN KEY ([FromAddressAccessTimeId]) REFERENCES [dbo].[AddressAccessTime]([Id])
GO
ALTER TABLE [dbo].[Address]
  ADD CONSTRAINT [GroupingLevel1Sub_Address] FOREIGN KEY ([GroupingLevel1SubId]) REFERENCES [dbo].[GroupingLevel1Sub]([Id])
GO
ALTER TABLE [dbo].[Address]
  ADD CONSTRAINT [SalesRep_Address] FOREIGN KEY ([SalesRepId]) REFERENCES [dbo].[SalesRep]([Id])
GO
ALTER TABLE [dbo].[Address]
  ADD CONSTRAINT [SicCode_Address] FOREIGN KEY ([SicCodeId]) REFERENCES [dbo].[SicCode]([Id])
GO
ALTER TABLE [dbo].[Address]
  ADD CONSTRAINT [AddressAccessTime_Address_ToAddressAccessTime] FOREIGN KEY ([ToAddressAccessTimeId]) REFERENCES [dbo].[AddressAccessTime]([Id])
GO
ALTER TABLE [dbo].[Address]
  ADD CONSTRAINT [VATCode_Address] FOREIGN KEY ([VATCodeId]) REFERENCES [dbo].[VATCode]([Id])
GO
ALTER TABLE [dbo].[Address]
  ADD CONSTRAINT [Leg_Address] FOREIGN KEY ([LegId]) REFERENCES [dbo].[Leg]([Id])
GO
ALTER TABLE [dbo].[AreaPostcode]
  ADD CONSTRAINT [AreaCode_AreaPostcode] FOREIGN KEY ([AreaId]) REFERENCES [dbo].[AreaCode]([Id])
GO
ALTER TABLE [dbo].[BatchPlantOutlet]
  ADD CONSTRAINT [Outlet_BatchPlantOutlet] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[BatchPlantOutlet]
  ADD CONSTRAINT [BatchPlant_BatchPlantOutlet] FOREIGN KEY ([BatchPlantId]) REFERENCES [dbo].[BatchPlant]([Id])
GO
ALTER TABLE [dbo].[BatchPlant]
  ADD CONSTRAINT [Outlet_BatchPlant] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[BatchTicket]
  ADD CONSTRAINT [Outlet_BatchTicket] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[BatchTicket]
  ADD CONSTRAINT [Outlet_BatchTicket1] FOREIGN KEY ([MerchFromOutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[BatchTicket]
  ADD CONSTRAINT [EWCCode_BatchTicket] FOREIGN KEY ([EWCCodeId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[BatchTicket]
  ADD CONSTRAINT [Driver_BatchTicket] FOREIGN KEY ([DriverId]) REFERENCES [dbo].[Driver]([Id])
GO
ALTER TABLE [dbo].[BatchTicket]
  ADD CONSTRAINT [Vehicle_BatchTicket] FOREIGN KEY ([VehicleId]) REFERENCES [dbo].[Vehicle]([Id])
GO
ALTER TABLE [dbo].[BatchTicket]
  ADD CONSTRAINT [Supplier_BatchTicket] FOREIGN KEY ([HaulierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[BatchTicket]
  ADD CONSTRAINT [UnitOfSale_BatchTicket] FOREIGN KEY ([UnitOfSaleId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[BatchTicket]
  ADD CONSTRAINT [Zone_BatchTicket] FOREIGN KEY ([ZoneId]) REFERENCES [dbo].[Zone]([Id])
GO
ALTER TABLE [dbo].[BatchTicket]
  ADD CONSTRAINT [Account_BatchTicket] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[BatchTicket]
  ADD CONSTRAINT [Address_BatchTicket] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[BatchTicket]
  ADD CONSTRAINT [Batch_BatchTicket] FOREIGN KEY ([BatchId]) REFERENCES [dbo].[Batch]([Id])
GO
ALTER TABLE [dbo].[Batch]
  ADD CONSTRAINT [Outlet_Batch] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[Batch]
  ADD CONSTRAINT [Vehicle_Batch] FOREIGN KEY ([VehicleId]) REFERENCES [dbo].[Vehicle]([Id])
GO
ALTER TABLE [dbo].[Batch]
  ADD CONSTRAINT [Supplier_Batch] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[Batch]
  ADD CONSTRAINT [UnitOfSale_Batch] FOREIGN KEY ([UnitOfSaleId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[Batch]
  ADD CONSTRAINT [Address_Batch] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[BayOutlet]
  ADD CONSTRAINT [Bay_BayOutlet] FOREIGN KEY ([BayId]) REFERENCES [dbo].[Bay]([Id])
GO
ALTER TABLE [dbo].[BayOutlet]
  ADD CONSTRAINT [Outlet_BayOutlet] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[BinLift]
  ADD CONSTRAINT [Driver_BinLift] FOREIGN KEY ([DriverId]) REFERENCES [dbo].[Driver]([Id])
GO
ALTER TABLE [dbo].[BinLift]
  ADD CONSTRAINT [Vehicle_BinLift] FOREIGN KEY ([VehicleId]) REFERENCES [dbo].[Vehicle]([Id])
GO
ALTER TABLE [dbo].[BinLift]
  ADD CONSTRAINT [Round_BinLift] FOREIGN KEY ([RoundId]) REFERENCES [dbo].[Round]([Id])
GO
ALTER TABLE [dbo].[BinLift]
  ADD CONSTRAINT [Collection_BinLift] FOREIGN KEY ([CollectionId]) REFERENCES [dbo].[Collection]([Id])
GO
ALTER TABLE [dbo].[Bin]
  ADD CONSTRAINT [Location_Bin] FOREIGN KEY ([LocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[Bin]
  ADD CONSTRAINT [Address_Bin] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[Bin]
  ADD CONSTRAINT [Product_Bin] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[Bin]
  ADD CONSTRAINT [SuspensionByDate_Bin] FOREIGN KEY ([SuspensionByDateId]) REFERENCES [dbo].[SuspensionByDate]([Id])
GO
ALTER TABLE [dbo].[CaseFlowItem]
  ADD CONSTRAINT [CaseFlow_CaseFlowItem] FOREIGN KEY ([CaseFlowId]) REFERENCES [dbo].[CaseFlow]([Id])
GO
ALTER TABLE [dbo].[CaseFlow]
  ADD CONSTRAINT [ExceptionType_CaseFlow] FOREIGN KEY ([ExceptionId]) REFERENCES [dbo].[ExceptionType]([Id])
GO
ALTER TABLE [dbo].[CaseFlow]
  ADD CONSTRAINT [Location_CaseFlow] FOREIGN KEY ([LocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[Case]
  ADD CONSTRAINT [Account_Case] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[Case]
  ADD CONSTRAINT [Address_Case] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[Case]
  ADD CONSTRAINT [CaseCategory_Case] FOREIGN KEY ([CategoryId]) REFERENCES [dbo].[CaseCategory]([Id])
GO
ALTER TABLE [dbo].[Case]
  ADD CONSTRAINT [EventStatus_Case_Status] FOREIGN KEY ([StatusId]) REFERENCES [dbo].[EventStatus]([Id])
GO
ALTER TABLE [dbo].[CollectionPrice]
  ADD CONSTRAINT [Collection_CollectionPrice] FOREIGN KEY ([CollectionId]) REFERENCES [dbo].[Collection]([Id])
GO
ALTER TABLE [dbo].[Collection]
  ADD CONSTRAINT [CompletedCollection_Collection] FOREIGN KEY ([CompletedCollectionId]) REFERENCES [dbo].[CompletedCollection]([Id])
GO
ALTER TABLE [dbo].[Collection]
  ADD CONSTRAINT [EWCCode_Collection] FOREIGN KEY ([EWCCodeId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[Collection]
  ADD CONSTRAINT [Driver_Collection] FOREIGN KEY ([DriverId]) REFERENCES [dbo].[Driver]([Id])
GO
ALTER TABLE [dbo].[Collection]
  ADD CONSTRAINT [Vehicle_Collection] FOREIGN KEY ([VehicleId]) REFERENCES [dbo].[Vehicle]([Id])
GO
ALTER TABLE [dbo].[Collection]
  ADD CONSTRAINT [ExceptionType_Collection] FOREIGN KEY ([ExceptionTypeId]) REFERENCES [dbo].[ExceptionType]([Id])
GO
ALTER TABLE [dbo].[Collection]
  ADD CONSTRAINT [UnitOfSale_Collection] FOREIGN KEY ([UnitOfSaleId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[Collection]
  ADD CONSTRAINT [Account_Collection] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[Collection]
  ADD CONSTRAINT [Address_Collection] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[Collection]
  ADD CONSTRAINT [Bin_Collection] FOREIGN KEY ([BinId]) REFERENCES [dbo].[Bin]([Id])
GO
ALTER TABLE [dbo].[Collection]
  ADD CONSTRAINT [Product_Collection] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[Collection]
  ADD CONSTRAINT [Round_Collection] FOREIGN KEY ([RoundId]) REFERENCES [dbo].[Round]([Id])
GO
ALTER TABLE [dbo].[Collection]
  ADD CONSTRAINT [RoundLeg_Collection] FOREIGN KEY ([RoundLegId]) REFERENCES [dbo].[RoundLeg]([Id])
GO
ALTER TABLE [dbo].[Collection]
  ADD CONSTRAINT [TimeSlot_Collection] FOREIGN KEY ([TimeSlotId]) REFERENCES [dbo].[TimeSlot]([Id])
GO
ALTER TABLE [dbo].[Collection]
  ADD CONSTRAINT [TradeContractItem_Collection] FOREIGN KEY ([TradeContractItemId]) REFERENCES [dbo].[TradeContractItem]([Id])
GO
ALTER TABLE [dbo].[Contact]
  ADD CONSTRAINT [Supplier_Contact] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[Contact]
  ADD CONSTRAINT [Account_Contact] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[Contact]
  ADD CONSTRAINT [Address_Contact] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[Contact]
  ADD CONSTRAINT [ContactType_Contact] FOREIGN KEY ([ContactTypeId]) REFERENCES [dbo].[ContactType]([Id])
GO
ALTER TABLE [dbo].[ContainerWeightAlert]
  ADD CONSTRAINT [Product_ContainerWeightAlert] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[ContainerWeightAlert]
  ADD CONSTRAINT [Product_ContainerWeightAlert1] FOREIGN KEY ([WasteTypeId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[Container]
  ADD CONSTRAINT [Location_Container] FOREIGN KEY ([LocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[CreditCardTransaction]
  ADD CONSTRAINT [Account_CreditCardTransaction] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[CreditCardTransaction]
  ADD CONSTRAINT [CreditCard_CreditCardTransaction] FOREIGN KEY ([CreditCardId]) REFERENCES [dbo].[CreditCard]([Id])
GO
ALTER TABLE [dbo].[CreditCardTransaction]
  ADD CONSTRAINT [Payment_CreditCardTransaction] FOREIGN KEY ([PaymentId]) REFERENCES [dbo].[Payment]([Id])
GO
ALTER TABLE [dbo].[DataCleanRun]
  ADD CONSTRAINT [DataCleanRunTracker_DataCleanRun] FOREIGN KEY ([TrackerId]) REFERENCES [dbo].[DataCleanRunTracker]([Id])
GO
ALTER TABLE [dbo].[DataCleanRun]
  ADD CONSTRAINT [Account_DataCleanRun] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[DataCleanRun]
  ADD CONSTRAINT [Address_DataCleanRun] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[DocRunTracker]
  ADD CONSTRAINT [Outlet_DocRunTracker] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[DriverCompany]
  ADD CONSTRAINT [Driver_DriverCompany] FOREIGN KEY ([DriverId]) REFERENCES [dbo].[Driver]([Id])
GO
ALTER TABLE [dbo].[DriverCompany]
  ADD CONSTRAINT [Company_DriverCompany] FOREIGN KEY ([CompanyId]) REFERENCES [dbo].[Company]([Id])
GO
ALTER TABLE [dbo].[DutyOfCareItem]
  ADD CONSTRAINT [DutyofCare_DutyOfCareItem] FOREIGN KEY ([DOCId]) REFERENCES [dbo].[DutyofCare]([Id])
GO
ALTER TABLE [dbo].[DutyOfCareItem]
  ADD CONSTRAINT [TradeContract_DutyOfCareItem] FOREIGN KEY ([ContractId]) REFERENCES [dbo].[TradeContract]([Id])
GO
ALTER TABLE [dbo].[DutyofCareUnsigned]
  ADD CONSTRAINT [DutyofCare_DutyofCareUnsigned] FOREIGN KEY ([DutyofCareId]) REFERENCES [dbo].[DutyofCare]([Id])
GO
ALTER TABLE [dbo].[DutyofCare]
  ADD CONSTRAINT [DocRunTracker_DutyofCare] FOREIGN KEY ([DocRunTrackerId]) REFERENCES [dbo].[DocRunTracker]([Id])
GO
ALTER TABLE [dbo].[DutyofCare]
  ADD CONSTRAINT [TradeContract_DutyofCare] FOREIGN KEY ([ContractId]) REFERENCES [dbo].[TradeContract]([Id])
GO
ALTER TABLE [dbo].[DutyofCare]
  ADD CONSTRAINT [SkipOrder_DutyofCare] FOREIGN KEY ([SkipOrderId]) REFERENCES [dbo].[SkipOrder]([Id])
GO
ALTER TABLE [dbo].[DutyofCare]
  ADD CONSTRAINT [Address_DutyofCare] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [EAArea]
  ADD CONSTRAINT [AreaCode_EAArea] FOREIGN KEY ([AreaCodeId]) REFERENCES [dbo].[AreaCode]([Id])
GO
ALTER TABLE [dbo].[EWCCode]
  ADD CONSTRAINT [WasteOperationCode_EWCCode] FOREIGN KEY ([DisposalOperationCodeId]) REFERENCES [dbo].[WasteOperationCode]([Id])
GO
ALTER TABLE [dbo].[EWCCode]
  ADD CONSTRAINT [WasteOperationCode_EWCCode1] FOREIGN KEY ([RecoveryOperationCodeId]) REFERENCES [dbo].[WasteOperationCode]([Id])
GO
ALTER TABLE [dbo].[EWCWasteStream]
  ADD CONSTRAINT [EWCCode_EWCWasteStream] FOREIGN KEY ([EWCCodeId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[EWCWasteStream]
  ADD CONSTRAINT [Product_EWCWasteStream] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[EmailRule]
  ADD CONSTRAINT [Account_EmailRule] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[EmailRule]
  ADD CONSTRAINT [Address_EmailRule] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[Email]
  ADD CONSTRAINT [MaterialJob_Email] FOREIGN KEY ([MaterialJobId]) REFERENCES [dbo].[MaterialJob]([Id])
GO
ALTER TABLE [dbo].[Email]
  ADD CONSTRAINT [SkipJob_Email] FOREIGN KEY ([SkipJobId]) REFERENCES [dbo].[SkipJob]([Id])
GO
ALTER TABLE [dbo].[EventAssignee]
  ADD CONSTRAINT [Event_EventAssignee] FOREIGN KEY ([EventId]) REFERENCES [dbo].[Event]([Id])
GO
ALTER TABLE [dbo].[Event]
  ADD CONSTRAINT [EventActionType_Event] FOREIGN KEY ([ActionTypeId]) REFERENCES [dbo].[EventActionType]([Id])
GO
ALTER TABLE [dbo].[Event]
  ADD CONSTRAINT [EventStatus_Event] FOREIGN KEY ([StatusId]) REFERENCES [dbo].[EventStatus]([Id])
GO
ALTER TABLE [dbo].[Event]
  ADD CONSTRAINT [Event_Event] FOREIGN KEY ([ParentId]) REFERENCES [dbo].[Event]([Id])
GO
ALTER TABLE [dbo].[Event]
  ADD CONSTRAINT [Case_Event] FOREIGN KEY ([CaseId]) REFERENCES [dbo].[Case]([Id])
GO
ALTER TABLE [dbo].[ExternalMsgItem]
  ADD CONSTRAINT [ExternalMsg_ExternalMsgItem] FOREIGN KEY ([ExternalMsgId]) REFERENCES [dbo].[ExternalMsg]([Id])
GO
ALTER TABLE [dbo].[ExternalTicket]
  ADD CONSTRAINT [Transaction_ExternalTicket] FOREIGN KEY ([TransactionId]) REFERENCES [dbo].[Transaction]([Id])
GO
ALTER TABLE [dbo].[ExternalTicket]
  ADD CONSTRAINT [TransactionItem_ExternalTicket] FOREIGN KEY ([TransactionItemId]) REFERENCES [dbo].[TransactionItem]([Id])
GO
ALTER TABLE [dbo].[HazComponentStatementLink]
  ADD CONSTRAINT [HazComponent_HazComponentStatementLink] FOREIGN KEY ([HazComponentId]) REFERENCES [dbo].[HazComponents]([Id])
GO
ALTER TABLE [dbo].[HazComponentStatementLink]
  ADD CONSTRAINT [HazStatement_HazComponentStatementLink] FOREIGN KEY ([HazStatementId]) REFERENCES [dbo].[HazStatements]([Id])
GO
ALTER TABLE [dbo].[HazComponents]
  ADD CONSTRAINT [HazWasteStream_HazComponent] FOREIGN KEY ([HazWasteStreamId]) REFERENCES [dbo].[HazWasteStream]([Id])
GO
ALTER TABLE [dbo].[HazJobItem]
  ADD CONSTRAINT [HazOrderItem_HazJobItem] FOREIGN KEY ([HazOrderItemId]) REFERENCES [dbo].[HazOrderItem]([Id])
GO
ALTER TABLE [dbo].[HazJobItem]
  ADD CONSTRAINT [SkipJob_HazJobItem] FOREIGN KEY ([SkipJobId]) REFERENCES [dbo].[SkipJob]([Id])
GO
ALTER TABLE [dbo].[HazJobItem]
  ADD CONSTRAINT [WasteOperationCode_HazJobItem] FOREIGN KEY ([TreatmentMethodId]) REFERENCES [dbo].[WasteOperationCode]([Id])
GO
ALTER TABLE [dbo].[HazJobItem]
  ADD CONSTRAINT [VATCode_HazJobItem] FOREIGN KEY ([VATCodeId]) REFERENCES [dbo].[VATCode]([Id])
GO
ALTER TABLE [dbo].[HazJobWasteStreamOffShore]
  ADD CONSTRAINT [Outlet_HazJobWasteStreamOffShore] FOREIGN KEY ([DeliverySiteId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[HazJobWasteStreamOffShore]
  ADD CONSTRAINT [UnitOfSale_HazJobWasteStreamOffShore] FOREIGN KEY ([UnitOfMeasurementId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[HazOrderItem]
  ADD CONSTRAINT [Outlet_HazOrderItem] FOREIGN KEY ([DisposalSiteId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[HazOrderItem]
  ADD CONSTRAINT [EWCCode_HazOrderItem] FOREIGN KEY ([EWCId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[HazOrderItem]
  ADD CONSTRAINT [HazOrder_HazOrderItem] FOREIGN KEY ([OrderId]) REFERENCES [dbo].[HazOrder]([Id])
GO
ALTER TABLE [dbo].[HazOrderItem]
  ADD CONSTRAINT [UnitOfSale_HazOrderItem] FOREIGN KEY ([UnitId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[HazOrderItem]
  ADD CONSTRAINT [FrequencySetup_HazOrderItem] FOREIGN KEY ([FrequencySetupId]) REFERENCES [dbo].[FrequencySetup]([Id])
GO
ALTER TABLE [dbo].[HazOrderItem]
  ADD CONSTRAINT [Product_HazOrderItem] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[HazOrderItem]
  ADD CONSTRAINT [WasteOperationCode_HazOrderItem] FOREIGN KEY ([WasteOperationCodeId]) REFERENCES [dbo].[WasteOperationCode]([Id])
GO
ALTER TABLE [dbo].[HazOrderItem]
  ADD CONSTRAINT [HazTechnicalAssessor_HazOrderItem] FOREIGN KEY ([HazTechnicalAssessorId]) REFERENCES [dbo].[HazTechnicalAssessor]([Id])
GO
ALTER TABLE [dbo].[HazOrder]
  ADD CONSTRAINT [SkipOrder_HazOrder] FOREIGN KEY ([SkipOrderId]) REFERENCES [dbo].[SkipOrder]([Id])
GO
ALTER TABLE [dbo].[HazOrder]
  ADD CONSTRAINT [HoseType_HazOrder] FOREIGN KEY ([HoseTypeId]) REFERENCES [dbo].[HoseType]([Id])
GO
ALTER TABLE [dbo].[HazOrder]
  ADD CONSTRAINT [TrailerTanker_HazOrder] FOREIGN KEY ([TrailerTypeId]) REFERENCES [dbo].[TrailerTanker]([Id])
GO
ALTER TABLE [dbo].[HazOrder]
  ADD CONSTRAINT [Coupling_HazOrder] FOREIGN KEY ([CouplingsId]) REFERENCES [dbo].[Coupling]([Id])
GO
ALTER TABLE [dbo].[HazOrder]
  ADD CONSTRAINT [Supplier_HazOrder] FOREIGN KEY ([TransportHaulierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[HazOrder]
  ADD CONSTRAINT [VehicleType_HazOrder] FOREIGN KEY ([VehicleTypeId]) REFERENCES [dbo].[VehicleType]([Id])
GO
ALTER TABLE [dbo].[HazOrder]
  ADD CONSTRAINT [Quote_HazOrder] FOREIGN KEY ([QuoteId]) REFERENCES [dbo].[Quote]([Id])
GO
ALTER TABLE [dbo].[HazPPETypesLink]
  ADD CONSTRAINT [HazPPEType_HazPPETypesLink] FOREIGN KEY ([HazPPETypeId]) REFERENCES [dbo].[HazPPEType]([Id])
GO
ALTER TABLE [dbo].[HazPPETypesLink]
  ADD CONSTRAINT [HazOrder_HazPPETypesLink] FOREIGN KEY ([HazOrderId]) REFERENCES [dbo].[HazOrder]([Id])
GO
ALTER TABLE [dbo].[HazStatementLink]
  ADD CONSTRAINT [HazWasteStream_HazStatementLink] FOREIGN KEY ([HazWasteStreamId]) REFERENCES [dbo].[HazWasteStream]([Id])
GO
ALTER TABLE [dbo].[HazStatementLink]
  ADD CONSTRAINT [HazStatement_HazStatementLink] FOREIGN KEY ([HazStatementId]) REFERENCES [dbo].[HazStatements]([Id])
GO
ALTER TABLE [dbo].[HazTypeLink]
  ADD CONSTRAINT [HazType_HazTypeLink] FOREIGN KEY ([HazTypeId]) REFERENCES [dbo].[HazType]([Id])
GO
ALTER TABLE [dbo].[HazTypeLink]
  ADD CONSTRAINT [HazWasteStream_HazTypeLink] FOREIGN KEY ([HazWasteStreamId]) REFERENCES [dbo].[HazWasteStream]([Id])
GO
ALTER TABLE [dbo].[HazWasteStream]
  ADD CONSTRAINT [QuoteItem_HazWasteStream] FOREIGN KEY ([QuoteItemId]) REFERENCES [dbo].[QuoteItem]([Id])
GO
ALTER TABLE [dbo].[HazWasteStream]
  ADD CONSTRAINT [UNNumber_HazWasteStream] FOREIGN KEY ([UNIdentificationNoId]) REFERENCES [dbo].[UNNumbers]([Id])
GO
ALTER TABLE [dbo].[HazWasteStream]
  ADD CONSTRAINT [HazOrderItem_HazWasteStream] FOREIGN KEY ([HazOrderItemId]) REFERENCES [dbo].[HazOrderItem]([Id])
GO
ALTER TABLE [dbo].[HazWasteStream]
  ADD CONSTRAINT [Product_HazWasteStream] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[InvoiceItem]
  ADD CONSTRAINT [Invoice_InvoiceItem] FOREIGN KEY ([InvoiceId]) REFERENCES [dbo].[Invoice]([Id])
GO
ALTER TABLE [dbo].[InvoiceItem]
  ADD CONSTRAINT [TransactionItem_InvoiceItem] FOREIGN KEY ([TransactionItemId]) REFERENCES [dbo].[TransactionItem]([Id])
GO
ALTER TABLE [dbo].[InvoiceItem]
  ADD CONSTRAINT [Address_InvoiceItem] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[InvoiceRunTracker]
  ADD CONSTRAINT [Company_InvoiceRunTracker] FOREIGN KEY ([CompanyId]) REFERENCES [dbo].[Company]([Id])
GO
ALTER TABLE [dbo].[Invoice]
  ADD CONSTRAINT [Account_Invoice] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[Invoice]
  ADD CONSTRAINT [CreditReason_Invoice_CreditReason1] FOREIGN KEY ([CreditReasonId]) REFERENCES [dbo].[CreditReason]([Id])
GO
ALTER TABLE [dbo].[Invoice]
  ADD CONSTRAINT [InvoiceRunTracker_Invoice] FOREIGN KEY ([TrackerId]) REFERENCES [dbo].[InvoiceRunTracker]([Id])
GO
ALTER TABLE [dbo].[Invoice]
  ADD CONSTRAINT [PurchaseRunTracker_Invoice] FOREIGN KEY ([PurchaseRunTrackerId]) REFERENCES [dbo].[PurchaseRunTracker]([Id])
GO
ALTER TABLE [dbo].[Invoice]
  ADD CONSTRAINT [SelfBillRunTracker_Invoice] FOREIGN KEY ([SelfBillTrackerId]) REFERENCES [dbo].[SelfBillRunTracker]([Id])
GO
ALTER TABLE [dbo].[JobException]
  ADD CONSTRAINT [ExceptionType_JobException] FOREIGN KEY ([ExceptionTypeId]) REFERENCES [dbo].[ExceptionType]([Id])
GO
ALTER TABLE [dbo].[LedgerActivity]
  ADD CONSTRAINT [Account_LedgerActivity] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[LedgerActivity]
  ADD CONSTRAINT [Invoice_LedgerActivity] FOREIGN KEY ([InvoiceId]) REFERENCES [dbo].[Invoice]([Id])
GO
ALTER TABLE [dbo].[LedgerActivity]
  ADD CONSTRAINT [Payment_LedgerActivity] FOREIGN KEY ([PaymentId]) REFERENCES [dbo].[Payment]([Id])
GO
ALTER TABLE [dbo].[LicenceProduct]
  ADD CONSTRAINT [Product_LicenceProduct] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[LicenceProduct]
  ADD CONSTRAINT [License_LicenceProduct] FOREIGN KEY ([LicenceId]) REFERENCES [dbo].[License]([Id])
GO
ALTER TABLE [dbo].[LoadingPoint]
  ADD CONSTRAINT [Outlet_LoadingPoint] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[MailQue]
  ADD CONSTRAINT [TradeContract_MailQue] FOREIGN KEY ([TradeContractId]) REFERENCES [dbo].[TradeContract]([Id])
GO
ALTER TABLE [dbo].[MailQue]
  ADD CONSTRAINT [MailRunTracker_MailQue] FOREIGN KEY ([MailRunTrackerId]) REFERENCES [dbo].[MailRunTracker]([Id])
GO
ALTER TABLE [dbo].[MailQue]
  ADD CONSTRAINT [Account_MailQue] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[MailQue]
  ADD CONSTRAINT [Address_MailQue] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[MailRunTracker]
  ADD CONSTRAINT [LetterOption_MailRunTracker] FOREIGN KEY ([LetterOptionsId]) REFERENCES [dbo].[LetterOption]([Id])
GO
ALTER TABLE [dbo].[MailRunTracker]
  ADD CONSTRAINT [MailTemplate_MailRunTracker] FOREIGN KEY ([MailTemplateId]) REFERENCES [dbo].[MailTemplate]([Id])
GO
ALTER TABLE [dbo].[MaterialJobItem]
  ADD CONSTRAINT [MaterialJob_MaterialJobItem] FOREIGN KEY ([MaterialJobId]) REFERENCES [dbo].[MaterialJob]([Id])
GO
ALTER TABLE [dbo].[MaterialJobItem]
  ADD CONSTRAINT [Pen_MaterialJobItem] FOREIGN KEY ([PenId]) REFERENCES [dbo].[Pen]([Id])
GO
ALTER TABLE [dbo].[MaterialJobItem]
  ADD CONSTRAINT [Product_MaterialJobItem] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[MaterialJobItem]
  ADD CONSTRAINT [UnitOfSale_MaterialJobItem] FOREIGN KEY ([UnitId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[MaterialJobItem]
  ADD CONSTRAINT [VehicleType_MaterialJobItem] FOREIGN KEY ([VehicleTypeId]) REFERENCES [dbo].[VehicleType]([Id])
GO
ALTER TABLE [dbo].[MaterialJobItem]
  ADD CONSTRAINT [MaterialOrderItem_MaterialJobItem] FOREIGN KEY ([MaterialOrderItemId]) REFERENCES [dbo].[MaterialOrderItem]([Id])
GO
ALTER TABLE [dbo].[MaterialJobItem]
  ADD CONSTRAINT [WeighbridgeJobItem_MaterialJobItem] FOREIGN KEY ([WeighbridgeJobItemId]) REFERENCES [dbo].[WeighbridgeJobItem]([Id])
GO
ALTER TABLE [dbo].[MaterialJobItem]
  ADD CONSTRAINT [EWCCode_MaterialJobItem] FOREIGN KEY ([EWCCodeId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[MaterialJobItem]
  ADD CONSTRAINT [Price_MaterialJobItem] FOREIGN KEY ([PriceId]) REFERENCES [dbo].[Price]([Id])
GO
ALTER TABLE [dbo].[MaterialJobItem]
  ADD CONSTRAINT [TaxCode_MaterialJobItem] FOREIGN KEY ([TaxCodeId]) REFERENCES [dbo].[TaxCode]([Id])
GO
ALTER TABLE [dbo].[MaterialJobItem]
  ADD CONSTRAINT [VATCode_MaterialJobItem] FOREIGN KEY ([VatCodeId]) REFERENCES [dbo].[VATCode]([Id])
GO
ALTER TABLE [dbo].[MaterialJobItem]
  ADD CONSTRAINT [VehicleLoadPosition_MaterialJobItem] FOREIGN KEY ([VehicleLoadPositionId]) REFERENCES [dbo].[VehicleLoadPosition]([Id])
GO
ALTER TABLE [dbo].[MaterialJobItem]
  ADD CONSTRAINT [PriceBanding_MaterialJobItem] FOREIGN KEY ([PriceBandingId]) REFERENCES [dbo].[PriceBanding]([Id])
GO
ALTER TABLE [dbo].[MaterialJobItem]
  ADD CONSTRAINT [Supplier_MaterialJobItem] FOREIGN KEY ([SpreadingSupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[MaterialJob]
  ADD CONSTRAINT [Outlet_MaterialJob] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[MaterialJob]
  ADD CONSTRAINT [Outlet_MaterialJob1] FOREIGN KEY ([TippOutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[MaterialJob]
  ADD CONSTRAINT [VehicleType_MaterialJob] FOREIGN KEY ([VehicleTypeId]) REFERENCES [dbo].[VehicleType]([Id])
GO
ALTER TABLE [dbo].[MaterialJob]
  ADD CONSTRAINT [InQueryType_MaterialJob] FOREIGN KEY ([InQueryTypeId]) REFERENCES [dbo].[InQueryType]([Id])
GO
ALTER TABLE [dbo].[MaterialJob]
  ADD CONSTRAINT [VehicleSchedule_MaterialJob] FOREIGN KEY ([VehicleScheduleId]) REFERENCES [dbo].[VehicleSchedule]([Id])
GO
ALTER TABLE [dbo].[MaterialJob]
  ADD CONSTRAINT [ExceptionType_MaterialJob] FOREIGN KEY ([WasteAnalysisExceptionTypeId]) REFERENCES [dbo].[ExceptionType]([Id])
GO
ALTER TABLE [dbo].[MaterialJob]
  ADD CONSTRAINT [MaterialOrder_MaterialJob] FOREIGN KEY ([MaterialOrderId]) REFERENCES [dbo].[MaterialOrder]([Id])
GO
ALTER TABLE [dbo].[MaterialJob]
  ADD CONSTRAINT [WeighbridgeJob_MaterialJob] FOREIGN KEY ([WeighbridgeJobId]) REFERENCES [dbo].[WeighbridgeJob]([Id])
GO
ALTER TABLE [dbo].[MaterialJob]
  ADD CONSTRAINT [Payment_MaterialJob] FOREIGN KEY ([PaymentId]) REFERENCES [dbo].[Payment]([Id])
GO
ALTER TABLE [dbo].[MaterialJob]
  ADD CONSTRAINT [Supplier_MaterialJob] FOREIGN KEY ([HaulierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[MaterialOrderItem]
  ADD CONSTRAINT [EWCCode_MaterialOrderItem] FOREIGN KEY ([EWCCodeId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[MaterialOrderItem]
  ADD CONSTRAINT [Pen_MaterialOrderItem] FOREIGN KEY ([PenId]) REFERENCES [dbo].[Pen]([Id])
GO
ALTER TABLE [dbo].[MaterialOrderItem]
  ADD CONSTRAINT [Price_MaterialOrderItem] FOREIGN KEY ([PriceId]) REFERENCES [dbo].[Price]([Id])
GO
ALTER TABLE [dbo].[MaterialOrderItem]
  ADD CONSTRAINT [Product_MaterialOrderItem] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[MaterialOrderItem]
  ADD CONSTRAINT [TaxCode_MaterialOrderItem] FOREIGN KEY ([TaxCodeId]) REFERENCES [dbo].[TaxCode]([Id])
GO
ALTER TABLE [dbo].[MaterialOrderItem]
  ADD CONSTRAINT [UnitOfSale_MaterialOrderItem] FOREIGN KEY ([UnitId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[MaterialOrderItem]
  ADD CONSTRAINT [VATCode_MaterialOrderItem] FOREIGN KEY ([VatCodeId]) REFERENCES [dbo].[VATCode]([Id])
GO
ALTER TABLE [dbo].[MaterialOrderItem]
  ADD CONSTRAINT [VehicleType_MaterialOrderItem] FOREIGN KEY ([VehicleTypeId]) REFERENCES [dbo].[VehicleType]([Id])
GO
ALTER TABLE [dbo].[MaterialOrderItem]
  ADD CONSTRAINT [Supplier_MaterialOrderItem] FOREIGN KEY ([HaulierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[MaterialOrderItem]
  ADD CONSTRAINT [Zone_MaterialOrderItem] FOREIGN KEY ([ZoneId]) REFERENCES [dbo].[Zone]([Id])
GO
ALTER TABLE [dbo].[MaterialOrderItem]
  ADD CONSTRAINT [MaterialOrderItem_MaterialOrderItem] FOREIGN KEY ([OriginalMaterialOrderItemId]) REFERENCES [dbo].[MaterialOrderItem]([Id])
GO
ALTER TABLE [dbo].[MaterialOrderItem]
  ADD CONSTRAINT [MaterialOrder_MaterialOrderItem] FOREIGN KEY ([MaterialOrderId]) REFERENCES [dbo].[MaterialOrder]([Id])
GO
ALTER TABLE [dbo].[MaterialOrderItem]
  ADD CONSTRAINT [Supplier_MaterialOrderItem1] FOREIGN KEY ([SpreadingSupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[MaterialOrderItem]
  ADD CONSTRAINT [Outlet_MaterialOrderItem] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[MaterialOrderItem]
  ADD CONSTRAINT [FrequencySetup_MaterialOrderItem] FOREIGN KEY ([FrequencySetupId]) REFERENCES [dbo].[FrequencySetup]([Id])
GO
ALTER TABLE [dbo].[MaterialOrder]
  ADD CONSTRAINT [Outlet_MaterialOrder] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[MaterialOrder]
  ADD CONSTRAINT [Quote_MaterialOrder] FOREIGN KEY ([QuouteId]) REFERENCES [dbo].[Quote]([Id])
GO
ALTER TABLE [dbo].[MaterialOrder]
  ADD CONSTRAINT [Supplier_MaterialOrder] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[MaterialOrder]
  ADD CONSTRAINT [Zone_MaterialOrder] FOREIGN KEY ([ZoneId]) REFERENCES [dbo].[Zone]([Id])
GO
ALTER TABLE [dbo].[MaterialOrder]
  ADD CONSTRAINT [Address_MaterialOrder] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[MaterialOrder]
  ADD CONSTRAINT [Account_MaterialOrder] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[MaterialOrder]
  ADD CONSTRAINT [AddressType_MaterialOrder] FOREIGN KEY ([AddressTypeId]) REFERENCES [dbo].[AddressType]([Id])
GO
ALTER TABLE [dbo].[MaterialOrder]
  ADD CONSTRAINT [AreaCode_MaterialOrder] FOREIGN KEY ([AreaCodeId]) REFERENCES [dbo].[AreaCode]([Id])
GO
ALTER TABLE [dbo].[MaterialOrder]
  ADD CONSTRAINT [Recurrence_MaterialOrder] FOREIGN KEY ([RecurrenceId]) REFERENCES [dbo].[Recurrence]([Id])
GO
ALTER TABLE [dbo].[MaterialOrder]
  ADD CONSTRAINT [SicCode_MaterialOrder] FOREIGN KEY ([SicCodeId]) REFERENCES [dbo].[SicCode]([Id])
GO
ALTER TABLE [dbo].[MaterialOrder]
  ADD CONSTRAINT [SalesRep_MaterialOrder] FOREIGN KEY ([RepId]) REFERENCES [dbo].[SalesRep]([Id])
GO
ALTER TABLE [dbo].[MaterialOrder]
  ADD CONSTRAINT [Source_MaterialOrder] FOREIGN KEY ([SourceId]) REFERENCES [dbo].[Source]([Id])
GO
ALTER TABLE [dbo].[MaterialOrder]
  ADD CONSTRAINT [AddressAccessTime_MaterialOrder_FromAddressAccessTime] FOREIGN KEY ([FromAccessTimeId]) REFERENCES [dbo].[AddressAccessTime]([Id])
GO
ALTER TABLE [dbo].[MaterialOrder]
  ADD CONSTRAINT [AddressAccessTime_MaterialOrder_ToAddressAccessTime] FOREIGN KEY ([ToAccessTimeId]) REFERENCES [dbo].[AddressAccessTime]([Id])
GO
ALTER TABLE [dbo].[MobileDevice]
  ADD CONSTRAINT [Vehicle_MobileDevice] FOREIGN KEY ([VehicleId]) REFERENCES [dbo].[Vehicle]([Id])
GO
ALTER TABLE [dbo].[NominalCode]
  ADD CONSTRAINT [Company_NominalCode] FOREIGN KEY ([CompanyId]) REFERENCES [dbo].[Company]([Id])
GO
ALTER TABLE [dbo].[NominalParamater]
  ADD CONSTRAINT [NominalCode_NominalParamater] FOREIGN KEY ([NominalCodeId]) REFERENCES [dbo].[NominalCode]([Id])
GO
ALTER TABLE [dbo].[Note]
  ADD CONSTRAINT [Payment_Note] FOREIGN KEY ([PaymentId]) REFERENCES [dbo].[Payment]([Id])
GO
ALTER TABLE [dbo].[Note]
  ADD CONSTRAINT [ScheduleLeg_Note] FOREIGN KEY ([ScheduleLegId]) REFERENCES [dbo].[ScheduleLeg]([Id])
GO
ALTER TABLE [dbo].[NotificationMobileResponse]
  ADD CONSTRAINT [Driver_NotificationMobileResponse] FOREIGN KEY ([DriverId]) REFERENCES [dbo].[Driver]([Id])
GO
ALTER TABLE [dbo].[NotificationMobileResponse]
  ADD CONSTRAINT [Vehicle_NotificationMobileResponse] FOREIGN KEY ([VehicleId]) REFERENCES [dbo].[Vehicle]([Id])
GO
ALTER TABLE [dbo].[NotificationMobileResponse]
  ADD CONSTRAINT [Notification_NotificationMobileResponse] FOREIGN KEY ([NotificationId]) REFERENCES [dbo].[Notification]([Id])
GO
ALTER TABLE [dbo].[NotificationParam]
  ADD CONSTRAINT [Notification_NotificationParam] FOREIGN KEY ([NotificationId]) REFERENCES [dbo].[Notification]([Id])
GO
ALTER TABLE [dbo].[OutletLicence]
  ADD CONSTRAINT [License_OutletLicence] FOREIGN KEY ([LicenceId]) REFERENCES [dbo].[License]([Id])
GO
ALTER TABLE [dbo].[OutletLicence]
  ADD CONSTRAINT [Outlet_OutletLicence] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[OutletPostcode]
  ADD CONSTRAINT [Outlet_OutletPostcode] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[OutletWasteRatio]
  ADD CONSTRAINT [Outlet_OutletWasteRatio] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[OutletWasteRatio]
  ADD CONSTRAINT [Supplier_OutletWasteRatio] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[Outlet]
  ADD CONSTRAINT [Company_Outlet] FOREIGN KEY ([CompanyId]) REFERENCES [dbo].[Company]([Id])
GO
ALTER TABLE [dbo].[Outlet]
  ADD CONSTRAINT [Account_Outlet] FOREIGN KEY ([CustomerAccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[Outlet]
  ADD CONSTRAINT [Location_Outlet] FOREIGN KEY ([LocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[Outlet]
  ADD CONSTRAINT [Supplier_Outlet] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[Outlet]
  ADD CONSTRAINT [ActivityCode_Outlet] FOREIGN KEY ([ActivityId]) REFERENCES [dbo].[ActivityCode]([Id])
GO
ALTER TABLE [dbo].[OutletProduct]
  ADD CONSTRAINT [Outlet_OutletProduct] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[OutletProduct]
  ADD CONSTRAINT [Product_OutletProduct] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[PBWRunTrackerItem]
  ADD CONSTRAINT [TransactionItem_PBWRunTrackerItem] FOREIGN KEY ([TransactionItemId]) REFERENCES [dbo].[TransactionItem]([Id])
GO
ALTER TABLE [dbo].[PBWRunTrackerItem]
  ADD CONSTRAINT [PBWRunTracker_PBWRunTrackerItem] FOREIGN KEY ([PBWRunTrackerId]) REFERENCES [dbo].[PBWRunTracker]([Id])
GO
ALTER TABLE [dbo].[PBWRunTrackerItem]
  ADD CONSTRAINT [TradeContractItem_PBWRunTrackerItem] FOREIGN KEY ([TradeContractItemId]) REFERENCES [dbo].[TradeContractItem]([Id])
GO
ALTER TABLE [dbo].[PaymentBreakdown]
  ADD CONSTRAINT [Collection_PaymentBreakdown] FOREIGN KEY ([CollectionId]) REFERENCES [dbo].[Collection]([Id])
GO
ALTER TABLE [dbo].[PaymentBreakdown]
  ADD CONSTRAINT [MaterialJob_PaymentBreakdown] FOREIGN KEY ([MaterialJobId]) REFERENCES [dbo].[MaterialJob]([Id])
GO
ALTER TABLE [dbo].[PaymentBreakdown]
  ADD CONSTRAINT [Payment_PaymentBreakdown] FOREIGN KEY ([PaymentId]) REFERENCES [dbo].[Payment]([Id])
GO
ALTER TABLE [dbo].[PaymentBreakdown]
  ADD CONSTRAINT [RMCJob_PaymentBreakdown] FOREIGN KEY ([RMCJobId]) REFERENCES [dbo].[RMCJob]([Id])
GO
ALTER TABLE [dbo].[Payment]
  ADD CONSTRAINT [MaterialJob_Payment] FOREIGN KEY ([MaterialJobId]) REFERENCES [dbo].[MaterialJob]([Id])
GO
ALTER TABLE [dbo].[Payment]
  ADD CONSTRAINT [RMCJob_Payment] FOREIGN KEY ([RMCJobId]) REFERENCES [dbo].[RMCJob]([Id])
GO
ALTER TABLE [dbo].[Payment]
  ADD CONSTRAINT [WeighbridgeJob_Payment] FOREIGN KEY ([WeighbridgeJobId]) REFERENCES [dbo].[WeighbridgeJob]([Id])
GO
ALTER TABLE [dbo].[Payment]
  ADD CONSTRAINT [Transaction_Payment] FOREIGN KEY ([TransactionId]) REFERENCES [dbo].[Transaction]([Id])
GO
ALTER TABLE [dbo].[Payment]
  ADD CONSTRAINT [SkipJob_Payment] FOREIGN KEY ([SkipJobId]) REFERENCES [dbo].[SkipJob]([Id])
GO
ALTER TABLE [dbo].[Payment]
  ADD CONSTRAINT [Account_Payment] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[Payment]
  ADD CONSTRAINT [PaymentType_Payment] FOREIGN KEY ([PaymentTypeId]) REFERENCES [dbo].[PaymentType]([Id])
GO
ALTER TABLE [dbo].[PeriodicChargeItem]
  ADD CONSTRAINT [TransactionItem_PeriodicChargeItem] FOREIGN KEY ([TransactionItemId]) REFERENCES [dbo].[TransactionItem]([Id])
GO
ALTER TABLE [dbo].[PeriodicChargeItem]
  ADD CONSTRAINT [PeriodicChargeRunTracker_PeriodicChargeItem] FOREIGN KEY ([PeriodicChargeRunTrackerId]) REFERENCES [dbo].[PeriodicChargeRunTracker]([Id])
GO
ALTER TABLE [dbo].[PeriodicChargeItem]
  ADD CONSTRAINT [SkipOrderCharge_PeriodicChargeItem] FOREIGN KEY ([SkipOrderChargeId]) REFERENCES [dbo].[SkipOrderCharge]([Id])
GO
ALTER TABLE [dbo].[Permit]
  ADD CONSTRAINT [Permit_Permit] FOREIGN KEY ([ExtensionPermitId]) REFERENCES [dbo].[Permit]([Id])
GO
ALTER TABLE [dbo].[Permit]
  ADD CONSTRAINT [PermitArea_Permit] FOREIGN KEY ([PermitAreaId]) REFERENCES [dbo].[PermitArea]([Id])
GO
ALTER TABLE [dbo].[Permit]
  ADD CONSTRAINT [SkipOrderCharge_Permit] FOREIGN KEY ([SkipOrderChargeId]) REFERENCES [dbo].[SkipOrderCharge]([Id])
GO
ALTER TABLE [dbo].[Permit]
  ADD CONSTRAINT [TransactionItem_Permit] FOREIGN KEY ([BilledTransactionItemId]) REFERENCES [dbo].[TransactionItem]([Id])
GO
ALTER TABLE [dbo].[Permit]
  ADD CONSTRAINT [SkipJobCharge_Permit] FOREIGN KEY ([SkipJobChargeId]) REFERENCES [dbo].[SkipJobCharge]([Id])
GO
ALTER TABLE [dbo].[Permit]
  ADD CONSTRAINT [Account_Permit] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[Permit]
  ADD CONSTRAINT [SkipOrder_Permit] FOREIGN KEY ([SkipOrderId]) REFERENCES [dbo].[SkipOrder]([Id])
GO
ALTER TABLE [dbo].[Permit]
  ADD CONSTRAINT [Address_Permit] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[PortalStatsAddress]
  ADD CONSTRAINT [Address_PortalStatsAddress] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[PortalStatsAddress]
  ADD CONSTRAINT [PortalStatsAccount_PortalStatsAddress] FOREIGN KEY ([PortalStatsAccountId]) REFERENCES [dbo].[PortalStatsAccount]([Id])
GO
ALTER TABLE [dbo].[PostingItem]
  ADD CONSTRAINT [Posting_PostingItem] FOREIGN KEY ([PostingId]) REFERENCES [dbo].[Posting]([Id])
GO
ALTER TABLE [dbo].[Posting]
  ADD CONSTRAINT [Company_Posting] FOREIGN KEY ([CompanyId]) REFERENCES [dbo].[Company]([Id])
GO
ALTER TABLE [dbo].[PriceBanding]
  ADD CONSTRAINT [MaterialOrderItem_PriceBanding] FOREIGN KEY ([MaterialOrderItemId]) REFERENCES [dbo].[MaterialOrderItem]([Id])
GO
ALTER TABLE [dbo].[PriceBanding]
  ADD CONSTRAINT [Price_PriceBanding] FOREIGN KEY ([PriceId]) REFERENCES [dbo].[Price]([Id])
GO
ALTER TABLE [dbo].[PriceBanding]
  ADD CONSTRAINT [TradeContractItem_PriceBanding] FOREIGN KEY ([TradeContractItemId]) REFERENCES [dbo].[TradeContractItem]([Id])
GO
ALTER TABLE [dbo].[PriceBandingLog]
  ADD CONSTRAINT [PriceBanding_PriceBandingLog] FOREIGN KEY ([PriceBandingId]) REFERENCES [dbo].[PriceBanding]([Id])
GO
ALTER TABLE [dbo].[PriceBandingLog]
  ADD CONSTRAINT [TransactionItem_PriceBandingLog] FOREIGN KEY ([TransactionItemId]) REFERENCES [dbo].[TransactionItem]([Id])
GO
ALTER TABLE [dbo].[PriceUpdate2RunItem]
  ADD CONSTRAINT [PriceUpdate2_PriceUpdate2RunItem] FOREIGN KEY ([PriceUpdate2Id]) REFERENCES [dbo].[PriceUpdate2]([Id])
GO
ALTER TABLE [dbo].[PriceUpdateExclusionList]
  ADD CONSTRAINT [Account_PriceUpdateExclusionList] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[PriceUpdateExclusionList]
  ADD CONSTRAINT [Address_PriceUpdateExclusionList] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[Price]
  ADD CONSTRAINT [PriceGroup_Price] FOREIGN KEY ([PriceGroupId]) REFERENCES [dbo].[PriceGroup]([Id])
GO
ALTER TABLE [dbo].[Price]
  ADD CONSTRAINT [UnitOfSale_Price] FOREIGN KEY ([UnitId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[Price]
  ADD CONSTRAINT [Zone_Price] FOREIGN KEY ([ZoneId]) REFERENCES [dbo].[Zone]([Id])
GO
ALTER TABLE [dbo].[Price]
  ADD CONSTRAINT [Product_Price] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[Price]
  ADD CONSTRAINT [Supplier_Price] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[Price]
  ADD CONSTRAINT [Account_Price] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[Price]
  ADD CONSTRAINT [Address_Price] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[Price]
  ADD CONSTRAINT [Product_Price1] FOREIGN KEY ([ContainerId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[Price]
  ADD CONSTRAINT [Outlet_Price] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[ProductCharge]
  ADD CONSTRAINT [Product_ProductCharge] FOREIGN KEY ([ParentProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[ProductCharge]
  ADD CONSTRAINT [Product_ProductCharge1] FOREIGN KEY ([ChargeProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[ProductCharge]
  ADD CONSTRAINT [Outlet_ProductCharge] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[ProductCharge]
  ADD CONSTRAINT [UnitOfSale_ProductCharge] FOREIGN KEY ([UnitOfSaleId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[ProductComponent]
  ADD CONSTRAINT [UnitOfSale_ProductComponent] FOREIGN KEY ([UnitOfSaleId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[ProductComponent]
  ADD CONSTRAINT [Product_ProductComponent] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[ProductComponent]
  ADD CONSTRAINT [Address_ProductComponent] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[ProductComponent]
  ADD CONSTRAINT [Product_ProductComponent1] FOREIGN KEY ([ProductComponentId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[ProductComponent]
  ADD CONSTRAINT [SkipOrder_ProductComponent] FOREIGN KEY ([SkipOrderId]) REFERENCES [dbo].[SkipOrder]([Id])
GO
ALTER TABLE [dbo].[ProductContract]
  ADD CONSTRAINT [TradeContractItem_ProductContract] FOREIGN KEY ([TradeContractItemId]) REFERENCES [dbo].[TradeContractItem]([Id])
GO
ALTER TABLE [dbo].[ProductContract]
  ADD CONSTRAINT [Bin_ProductContract] FOREIGN KEY ([BinId]) REFERENCES [dbo].[Bin]([Id])
GO
ALTER TABLE [dbo].[ProductContract]
  ADD CONSTRAINT [Address_ProductContract] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[ProductContract]
  ADD CONSTRAINT [Product_ProductContract] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[ProductEstimatedWeight]
  ADD CONSTRAINT [Product_ProductEstimatedWeight] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[ProductEstimatedWeight]
  ADD CONSTRAINT [Product_ProductEstimatedWeight1] FOREIGN KEY ([WasteTypeId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[ProductEstimatedWeight]
  ADD CONSTRAINT [Account_ProductEstimatedWeight] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[ProductRecyclePercentage]
  ADD CONSTRAINT [Product_ProductRecyclePercentage] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[ProductZone]
  ADD CONSTRAINT [Zone_ProductZone] FOREIGN KEY ([ZoneId]) REFERENCES [dbo].[Zone]([Id])
GO
ALTER TABLE [dbo].[Product]
  ADD CONSTRAINT [Outlet_Product] FOREIGN KEY ([DefaultOutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[Product]
  ADD CONSTRAINT [EWCCode_Product] FOREIGN KEY ([EWCCodeId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[Product]
  ADD CONSTRAINT [VehicleType_Product] FOREIGN KEY ([VehicleTypeId]) REFERENCES [dbo].[VehicleType]([Id])
GO
ALTER TABLE [dbo].[Product]
  ADD CONSTRAINT [RMCProduct_Product] FOREIGN KEY ([RMCProductId]) REFERENCES [dbo].[RMCProduct]([Id])
GO
ALTER TABLE [dbo].[Product]
  ADD CONSTRAINT [RMCProduct_Product1] FOREIGN KEY ([RMCProductId]) REFERENCES [dbo].[RMCProduct]([Id])
GO
ALTER TABLE [dbo].[Product]
  ADD CONSTRAINT [UnitOfSale_Product] FOREIGN KEY ([UnitOfSaleId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[Product]
  ADD CONSTRAINT [Location_Product] FOREIGN KEY ([LocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[Product]
  ADD CONSTRAINT [Round_Product] FOREIGN KEY ([RoundId]) REFERENCES [dbo].[Round]([Id])
GO
ALTER TABLE [dbo].[Product]
  ADD CONSTRAINT [ActivityCode_Product] FOREIGN KEY ([ActivityCodeId]) REFERENCES [dbo].[ActivityCode]([Id])
GO
ALTER TABLE [dbo].[Product]
  ADD CONSTRAINT [VATCode_Product] FOREIGN KEY ([VATCodeId]) REFERENCES [dbo].[VATCode]([Id])
GO
ALTER TABLE [dbo].[Product]
  ADD CONSTRAINT [ProductType_Product] FOREIGN KEY ([ProductTypeId]) REFERENCES [dbo].[ProductType]([Id])
GO
ALTER TABLE [dbo].[Product]
  ADD CONSTRAINT [TaxCode_Product] FOREIGN KEY ([TaxCodeId]) REFERENCES [dbo].[TaxCode]([Id])
GO
ALTER TABLE [dbo].[PurchaseOrder]
  ADD CONSTRAINT [Supplier_PurchaseOrder] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[PurchaseRunTracker]
  ADD CONSTRAINT [Company_PurchaseRunTracker] FOREIGN KEY ([CompanyId]) REFERENCES [dbo].[Company]([Id])
GO
ALTER TABLE [dbo].[QuestionnaireQuestion]
  ADD CONSTRAINT [Questionnaire_QuestionnaireQuestion] FOREIGN KEY ([QuestionnaireId]) REFERENCES [dbo].[Questionnaire]([Id])
GO
ALTER TABLE [dbo].[QuestionnaireResult]
  ADD CONSTRAINT [Questionnaire_QuestionnaireResult] FOREIGN KEY ([QuestionnaireId]) REFERENCES [dbo].[Questionnaire]([Id])
GO
ALTER TABLE [dbo].[QuoteItem]
  ADD CONSTRAINT [QuoteItem_QuoteItem] FOREIGN KEY ([ParentQuoteItemId]) REFERENCES [dbo].[QuoteItem]([Id])
GO
ALTER TABLE [dbo].[QuoteItem]
  ADD CONSTRAINT [Pen_QuoteItem] FOREIGN KEY ([PenId]) REFERENCES [dbo].[Pen]([Id])
GO
ALTER TABLE [dbo].[QuoteItem]
  ADD CONSTRAINT [Product_QuoteItem] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[QuoteItem]
  ADD CONSTRAINT [Quote_QuoteItem] FOREIGN KEY ([QuoteId]) REFERENCES [dbo].[Quote]([Id])
GO
ALTER TABLE [dbo].[QuoteItem]
  ADD CONSTRAINT [Supplier_QuoteItem] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[QuoteItem]
  ADD CONSTRAINT [UnitOfSale_QuoteItem] FOREIGN KEY ([UnitOfSaleId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[QuoteItem]
  ADD CONSTRAINT [VehicleType_QuoteItem] FOREIGN KEY ([VehicleTypeId]) REFERENCES [dbo].[VehicleType]([Id])
GO
ALTER TABLE [dbo].[QuoteItem]
  ADD CONSTRAINT [RMCQuoteItem_QuoteItem] FOREIGN KEY ([RMCQuoteItemId]) REFERENCES [dbo].[RMCQuoteItem]([Id])
GO
ALTER TABLE [dbo].[QuoteItem]
  ADD CONSTRAINT [Outlet_QuoteItem] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[Quote]
  ADD CONSTRAINT [AddressType_Quote] FOREIGN KEY ([DeliveryAddressTypeId]) REFERENCES [dbo].[AddressType]([Id])
GO
ALTER TABLE [dbo].[Quote]
  ADD CONSTRAINT [AreaCode_Quote] FOREIGN KEY ([AreaCodeId]) REFERENCES [dbo].[AreaCode]([Id])
GO
ALTER TABLE [dbo].[Quote]
  ADD CONSTRAINT [SalesRep_Quote] FOREIGN KEY ([SalesRepId]) REFERENCES [dbo].[SalesRep]([Id])
GO
ALTER TABLE [dbo].[Quote]
  ADD CONSTRAINT [Zone_Quote] FOREIGN KEY ([ZoneId]) REFERENCES [dbo].[Zone]([Id])
GO
ALTER TABLE [dbo].[Quote]
  ADD CONSTRAINT [Account_Quote] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[Quote]
  ADD CONSTRAINT [Address_Quote] FOREIGN KEY ([DeliveryAddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[Quote]
  ADD CONSTRAINT [QuoteLostReason_Quote] FOREIGN KEY ([LostReasonId]) REFERENCES [dbo].[QuoteLostReason]([Id])
GO
ALTER TABLE [dbo].[Quote]
  ADD CONSTRAINT [QuoteStatus_Quote] FOREIGN KEY ([StatusId]) REFERENCES [dbo].[QuoteStatus]([Id])
GO
ALTER TABLE [dbo].[Quote]
  ADD CONSTRAINT [Competitor_Quote] FOREIGN KEY ([CompetitorId]) REFERENCES [dbo].[Competitor]([Id])
GO
ALTER TABLE [dbo].[Quote]
  ADD CONSTRAINT [ContactType_Quote] FOREIGN KEY ([QuoteContactTypeId]) REFERENCES [dbo].[ContactType]([Id])
GO
ALTER TABLE [dbo].[Quote]
  ADD CONSTRAINT [ContactType_Quote1] FOREIGN KEY ([SiteContactTypeId]) REFERENCES [dbo].[ContactType]([Id])
GO
ALTER TABLE [dbo].[RMCBatchBook]
  ADD CONSTRAINT [RMCAggregateSize_RMCBatchBook] FOREIGN KEY ([AggregateSizeId]) REFERENCES [dbo].[RMCAggregateSize]([Id])
GO
ALTER TABLE [dbo].[RMCBatchBook]
  ADD CONSTRAINT [RMCAggregateType_RMCBatchBook] FOREIGN KEY ([AggregateTypeId]) REFERENCES [dbo].[RMCAggregateType]([Id])
GO
ALTER TABLE [dbo].[RMCBatchBook]
  ADD CONSTRAINT [RMCCementType_RMCBatchBook] FOREIGN KEY ([CementTypeId]) REFERENCES [dbo].[RMCCementType]([Id])
GO
ALTER TABLE [dbo].[RMCBatchBook]
  ADD CONSTRAINT [RMCMixType_RMCBatchBook] FOREIGN KEY ([MixTypeId]) REFERENCES [dbo].[RMCMixType]([Id])
GO
ALTER TABLE [dbo].[RMCBatchBook]
  ADD CONSTRAINT [RMCPolynomial_RMCBatchBook] FOREIGN KEY ([PolynomialId]) REFERENCES [dbo].[RMCPolynomial]([Id])
GO
ALTER TABLE [dbo].[RMCBatchBook]
  ADD CONSTRAINT [RMCSlump_RMCBatchBook] FOREIGN KEY ([SlumpId]) REFERENCES [dbo].[RMCSlump]([Id])
GO
ALTER TABLE [dbo].[RMCBatchBook]
  ADD CONSTRAINT [RMCNewtonStrength_RMCBatchBook] FOREIGN KEY ([NewtonStrengthId]) REFERENCES [dbo].[RMCNewtonStrength]([Id])
GO
ALTER TABLE [dbo].[RMCBatchBook]
  ADD CONSTRAINT [Outlet_RMCBatchBook] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[RMCJobItem]
  ADD CONSTRAINT [VehicleLoadPosition_RMCJobItem] FOREIGN KEY ([VehicleLoadPositionId]) REFERENCES [dbo].[VehicleLoadPosition]([Id])
GO
ALTER TABLE [dbo].[RMCJobItem]
  ADD CONSTRAINT [EWCCode_RMCJobItem] FOREIGN KEY ([EWCCodeId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[RMCJobItem]
  ADD CONSTRAINT [Pen_RMCJobItem] FOREIGN KEY ([PenId]) REFERENCES [dbo].[Pen]([Id])
GO
ALTER TABLE [dbo].[RMCJobItem]
  ADD CONSTRAINT [Price_RMCJobItem] FOREIGN KEY ([PriceId]) REFERENCES [dbo].[Price]([Id])
GO
ALTER TABLE [dbo].[RMCJobItem]
  ADD CONSTRAINT [Product_RMCJobItem] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[RMCJobItem]
  ADD CONSTRAINT [RMCJob_RMCJobItem] FOREIGN KEY ([RMCJobId]) REFERENCES [dbo].[RMCJob]([Id])
GO
ALTER TABLE [dbo].[RMCJobItem]
  ADD CONSTRAINT [RMCOrderItem_RMCJobItem] FOREIGN KEY ([RMCOrderItemId]) REFERENCES [dbo].[RMCOrderItem]([Id])
GO
ALTER TABLE [dbo].[RMCJobItem]
  ADD CONSTRAINT [TaxCode_RMCJobItem] FOREIGN KEY ([TaxCodeId]) REFERENCES [dbo].[TaxCode]([Id])
GO
ALTER TABLE [dbo].[RMCJobItem]
  ADD CONSTRAINT [UnitOfSale_RMCJobItem] FOREIGN KEY ([UnitId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[RMCJobItem]
  ADD CONSTRAINT [VehicleType_RMCJobItem] FOREIGN KEY ([VehicleTypeId]) REFERENCES [dbo].[VehicleType]([Id])
GO
ALTER TABLE [dbo].[RMCJobItem]
  ADD CONSTRAINT [WeighbridgeJobItem_RMCJobItem] FOREIGN KEY ([WeighbridgeJobItemId]) REFERENCES [dbo].[WeighbridgeJobItem]([Id])
GO
ALTER TABLE [dbo].[RMCJobItem]
  ADD CONSTRAINT [RMCClass_RMCJobItem] FOREIGN KEY ([SlumpClassId]) REFERENCES [dbo].[RMCClass]([Id])
GO
ALTER TABLE [dbo].[RMCJobItem]
  ADD CONSTRAINT [RMCSlump_RMCJobItem] FOREIGN KEY ([SlumpId]) REFERENCES [dbo].[RMCSlump]([Id])
GO
ALTER TABLE [dbo].[RMCJobItemItem]
  ADD CONSTRAINT [RMCJobItem_RMCJobItemItem] FOREIGN KEY ([JobItemId]) REFERENCES [dbo].[RMCJobItem]([Id])
GO
ALTER TABLE [dbo].[RMCJobItemItem]
  ADD CONSTRAINT [UnitOfSale_RMCJobItemItem] FOREIGN KEY ([UnitId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[RMCJobItemItem]
  ADD CONSTRAINT [Product_RMCJobItemItem] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[RMCJob]
  ADD CONSTRAINT [Outlet_RMCJob] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[RMCJob]
  ADD CONSTRAINT [Outlet_RMCJob1] FOREIGN KEY ([TippOutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[RMCJob]
  ADD CONSTRAINT [InQueryType_RMCJob] FOREIGN KEY ([InQueryTypeId]) REFERENCES [dbo].[InQueryType]([Id])
GO
ALTER TABLE [dbo].[RMCJob]
  ADD CONSTRAINT [VehicleSchedule_RMCJob] FOREIGN KEY ([VehicleScheduleId]) REFERENCES [dbo].[VehicleSchedule]([Id])
GO
ALTER TABLE [dbo].[RMCJob]
  ADD CONSTRAINT [Supplier_RMCJob] FOREIGN KEY ([HaulierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[RMCJob]
  ADD CONSTRAINT [RMCOrder_RMCJob] FOREIGN KEY ([RMCOrderId]) REFERENCES [dbo].[RMCOrder]([Id])
GO
ALTER TABLE [dbo].[RMCJob]
  ADD CONSTRAINT [BatchPlant_RMCJob] FOREIGN KEY ([BatchPlantId]) REFERENCES [dbo].[BatchPlant]([Id])
GO
ALTER TABLE [dbo].[RMCJob]
  ADD CONSTRAINT [WeighbridgeJob_RMCJob] FOREIGN KEY ([WeighbridgeJobId]) REFERENCES [dbo].[WeighbridgeJob]([Id])
GO
ALTER TABLE [dbo].[RMCNewtonStrengthChart]
  ADD CONSTRAINT [RMCAggregateSize_RMCNewtonStrengthChart] FOREIGN KEY ([AggregateSizeId]) REFERENCES [dbo].[RMCAggregateSize]([Id])
GO
ALTER TABLE [dbo].[RMCNewtonStrengthChart]
  ADD CONSTRAINT [RMCAggregateType_RMCNewtonStrengthChart] FOREIGN KEY ([AggregateTypeId]) REFERENCES [dbo].[RMCAggregateType]([Id])
GO
ALTER TABLE [dbo].[RMCNewtonStrengthChart]
  ADD CONSTRAINT [RMCCementType_RMCNewtonStrengthChart] FOREIGN KEY ([CementTypeId]) REFERENCES [dbo].[RMCCementType]([Id])
GO
ALTER TABLE [dbo].[RMCNewtonStrengthChart]
  ADD CONSTRAINT [RMCClass_RMCNewtonStrengthChart] FOREIGN KEY ([ClassId]) REFERENCES [dbo].[RMCClass]([Id])
GO
ALTER TABLE [dbo].[RMCNewtonStrengthChart]
  ADD CONSTRAINT [RMCMixType_RMCNewtonStrengthChart] FOREIGN KEY ([MixTypeId]) REFERENCES [dbo].[RMCMixType]([Id])
GO
ALTER TABLE [dbo].[RMCNewtonStrengthChart]
  ADD CONSTRAINT [RMCSlump_RMCNewtonStrengthChart] FOREIGN KEY ([SlumpId]) REFERENCES [dbo].[RMCSlump]([Id])
GO
ALTER TABLE [dbo].[RMCNewtonStrengthChart]
  ADD CONSTRAINT [Outlet_RMCNewtonStrengthChart] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[RMCOrderItem]
  ADD CONSTRAINT [EWCCode_RMCOrderItem] FOREIGN KEY ([EWCCodeId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[RMCOrderItem]
  ADD CONSTRAINT [Supplier_RMCOrderItem] FOREIGN KEY ([HaulierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[RMCOrderItem]
  ADD CONSTRAINT [Pen_RMCOrderItem] FOREIGN KEY ([PenId]) REFERENCES [dbo].[Pen]([Id])
GO
ALTER TABLE [dbo].[RMCOrderItem]
  ADD CONSTRAINT [Price_RMCOrderItem] FOREIGN KEY ([PriceId]) REFERENCES [dbo].[Price]([Id])
GO
ALTER TABLE [dbo].[RMCOrderItem]
  ADD CONSTRAINT [Product_RMCOrderItem] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[RMCOrderItem]
  ADD CONSTRAINT [RMCOrder_RMCOrderItem] FOREIGN KEY ([OrderId]) REFERENCES [dbo].[RMCOrder]([Id])
GO
ALTER TABLE [dbo].[RMCOrderItem]
  ADD CONSTRAINT [TaxCode_RMCOrderItem] FOREIGN KEY ([TaxCodeId]) REFERENCES [dbo].[TaxCode]([Id])
GO
ALTER TABLE [dbo].[RMCOrderItem]
  ADD CONSTRAINT [UnitOfSale_RMCOrderItem] FOREIGN KEY ([UnitId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[RMCOrderItem]
  ADD CONSTRAINT [VATCode_RMCOrderItem] FOREIGN KEY ([VatCodeId]) REFERENCES [dbo].[VATCode]([Id])
GO
ALTER TABLE [dbo].[RMCOrderItem]
  ADD CONSTRAINT [VehicleType_RMCOrderItem] FOREIGN KEY ([VehicleTypeId]) REFERENCES [dbo].[VehicleType]([Id])
GO
ALTER TABLE [dbo].[RMCOrderItem]
  ADD CONSTRAINT [Zone_RMCOrderItem] FOREIGN KEY ([ZoneId]) REFERENCES [dbo].[Zone]([Id])
GO
ALTER TABLE [dbo].[RMCOrderItem]
  ADD CONSTRAINT [Outlet_RMCOrderItem] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[RMCOrderItemItem]
  ADD CONSTRAINT [RMCOrderItem_RMCOrderItemItem] FOREIGN KEY ([OrderItemId]) REFERENCES [dbo].[RMCOrderItem]([Id])
GO
ALTER TABLE [dbo].[RMCOrderItemItem]
  ADD CONSTRAINT [RMCPolynomialItem_RMCOrderItemItem] FOREIGN KEY ([PolynomialItemId]) REFERENCES [dbo].[RMCPolynomialItem]([Id])
GO
ALTER TABLE [dbo].[RMCOrderItemItem]
  ADD CONSTRAINT [Product_RMCOrderItemItem] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[RMCOrderItemItem]
  ADD CONSTRAINT [UnitOfSale_RMCOrderItemItem] FOREIGN KEY ([UnitId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[RMCOrder]
  ADD CONSTRAINT [Outlet_RMCOrder] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[RMCOrder]
  ADD CONSTRAINT [Quote_RMCOrder] FOREIGN KEY ([QuouteId]) REFERENCES [dbo].[Quote]([Id])
GO
ALTER TABLE [dbo].[RMCOrder]
  ADD CONSTRAINT [Supplier_RMCOrder] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[RMCOrder]
  ADD CONSTRAINT [Zone_RMCOrder] FOREIGN KEY ([ZoneId]) REFERENCES [dbo].[Zone]([Id])
GO
ALTER TABLE [dbo].[RMCOrder]
  ADD CONSTRAINT [Account_RMCOrder] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[RMCOrder]
  ADD CONSTRAINT [Address_RMCOrder] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[RMCOrder]
  ADD CONSTRAINT [AddressType_RMCOrder] FOREIGN KEY ([AddressTypeId]) REFERENCES [dbo].[AddressType]([Id])
GO
ALTER TABLE [dbo].[RMCOrder]
  ADD CONSTRAINT [AreaCode_RMCOrder] FOREIGN KEY ([AreaId]) REFERENCES [dbo].[AreaCode]([Id])
GO
ALTER TABLE [dbo].[RMCOrder]
  ADD CONSTRAINT [SalesRep_RMCOrder] FOREIGN KEY ([RepId]) REFERENCES [dbo].[SalesRep]([Id])
GO
ALTER TABLE [dbo].[RMCOrder]
  ADD CONSTRAINT [Source_RMCOrder] FOREIGN KEY ([SourceId]) REFERENCES [dbo].[Source]([Id])
GO
ALTER TABLE [dbo].[RMCOrder]
  ADD CONSTRAINT [AddressAccessTime_RMCOrder_FromAddressAccessTime] FOREIGN KEY ([FromAccessTimeId]) REFERENCES [dbo].[AddressAccessTime]([Id])
GO
ALTER TABLE [dbo].[RMCOrder]
  ADD CONSTRAINT [AddressAccessTime_RMCOrder_ToAddressAccessTime] FOREIGN KEY ([ToAccessTimeId]) REFERENCES [dbo].[AddressAccessTime]([Id])
GO
ALTER TABLE [dbo].[RMCProduct]
  ADD CONSTRAINT [RMCAggregateSize_RMCProduct] FOREIGN KEY ([AggregateSizeId]) REFERENCES [dbo].[RMCAggregateSize]([Id])
GO
ALTER TABLE [dbo].[RMCProduct]
  ADD CONSTRAINT [RMCAggregateType_RMCProduct] FOREIGN KEY ([AggregateTypeId]) REFERENCES [dbo].[RMCAggregateType]([Id])
GO
ALTER TABLE [dbo].[RMCProduct]
  ADD CONSTRAINT [RMCCementType_RMCProduct] FOREIGN KEY ([CementTypeId]) REFERENCES [dbo].[RMCCementType]([Id])
GO
ALTER TABLE [dbo].[RMCProduct]
  ADD CONSTRAINT [RMCClass_RMCProduct] FOREIGN KEY ([ClassId]) REFERENCES [dbo].[RMCClass]([Id])
GO
ALTER TABLE [dbo].[RMCProduct]
  ADD CONSTRAINT [RMCConcreteGrade_RMCProduct] FOREIGN KEY ([ConrceteGradeId]) REFERENCES [dbo].[RMCConcreteGrade]([Id])
GO
ALTER TABLE [dbo].[RMCProduct]
  ADD CONSTRAINT [RMCMixType_RMCProduct] FOREIGN KEY ([MixTypeId]) REFERENCES [dbo].[RMCMixType]([Id])
GO
ALTER TABLE [dbo].[RMCProduct]
  ADD CONSTRAINT [RMCSlump_RMCProduct] FOREIGN KEY ([SlumpId]) REFERENCES [dbo].[RMCSlump]([Id])
GO
ALTER TABLE [dbo].[RMCProduct]
  ADD CONSTRAINT [Product_RMCProduct] FOREIGN KEY ([ParentProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[RMCWaterCementRatio]
  ADD CONSTRAINT [Outlet_RMCWaterCementRatio] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[RMCWaterCementRatio]
  ADD CONSTRAINT [RMCMixType_RMCWaterCementRatio] FOREIGN KEY ([MixTypeId]) REFERENCES [dbo].[RMCMixType]([Id])
GO
ALTER TABLE [dbo].[RMCWaterCementRatio]
  ADD CONSTRAINT [RMCCementType_RMCWaterCementRatio] FOREIGN KEY ([CementTypeId]) REFERENCES [dbo].[RMCCementType]([Id])
GO
ALTER TABLE [dbo].[RoundCost]
  ADD CONSTRAINT [UnitOfSale_RoundCost] FOREIGN KEY ([UnitId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[RoundLeg]
  ADD CONSTRAINT [Round_RoundLeg] FOREIGN KEY ([RoundId]) REFERENCES [dbo].[Round]([Id])
GO
ALTER TABLE [dbo].[RoundLeg]
  ADD CONSTRAINT [Leg_RoundLeg] FOREIGN KEY ([LegId]) REFERENCES [dbo].[Leg]([Id])
GO
ALTER TABLE [dbo].[RoundNote]
  ADD CONSTRAINT [Round_RoundNote] FOREIGN KEY ([RoundId]) REFERENCES [dbo].[Round]([Id])
GO
ALTER TABLE [dbo].[RoundPending]
  ADD CONSTRAINT [RoundTemplate_RoundPending] FOREIGN KEY ([RoundTemplateId]) REFERENCES [dbo].[RoundTemplate]([Id])
GO
ALTER TABLE [dbo].[RoundPending]
  ADD CONSTRAINT [Collection_RoundPending] FOREIGN KEY ([CollectionId]) REFERENCES [dbo].[Collection]([Id])
GO
ALTER TABLE [dbo].[RoundTemplateOrder]
  ADD CONSTRAINT [RoundTemplate_RoundTemplateOrder] FOREIGN KEY ([RoundTemplateId]) REFERENCES [dbo].[RoundTemplate]([Id])
GO
ALTER TABLE [dbo].[RoundTemplateOrder]
  ADD CONSTRAINT [ScheduleLegBin_RoundTemplateOrder] FOREIGN KEY ([ScheduleLegBinId]) REFERENCES [dbo].[ScheduleLegBin]([Id])
GO
ALTER TABLE [dbo].[RoundTemplate]
  ADD CONSTRAINT [Driver_RoundTemplate] FOREIGN KEY ([DriverId]) REFERENCES [dbo].[Driver]([Id])
GO
ALTER TABLE [dbo].[RoundTemplate]
  ADD CONSTRAINT [RoundType_RoundTemplate] FOREIGN KEY ([RoundTypeId]) REFERENCES [dbo].[RoundType]([Id])
GO
ALTER TABLE [dbo].[RoundTemplate]
  ADD CONSTRAINT [Vehicle_RoundTemplate] FOREIGN KEY ([VehicleId]) REFERENCES [dbo].[Vehicle]([Id])
GO
ALTER TABLE [dbo].[RoundTemplate]
  ADD CONSTRAINT [Company_RoundTemplate] FOREIGN KEY ([CompanyId]) REFERENCES [dbo].[Company]([Id])
GO
ALTER TABLE [dbo].[RoundTemplate]
  ADD CONSTRAINT [Location_RoundTemplate] FOREIGN KEY ([DefaultLocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[RoundTemplate]
  ADD CONSTRAINT [Product_RoundTemplate] FOREIGN KEY ([DefaultTipWasteTypeId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[RoundTemplate]
  ADD CONSTRAINT [Outlet_RoundTemplate] FOREIGN KEY ([DefaultTipOutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[Round]
  ADD CONSTRAINT [Driver_Round] FOREIGN KEY ([DriverId]) REFERENCES [dbo].[Driver]([Id])
GO
ALTER TABLE [dbo].[Round]
  ADD CONSTRAINT [Driver_Round1] FOREIGN KEY ([Loader1Id]) REFERENCES [dbo].[Driver]([Id])
GO
ALTER TABLE [dbo].[Round]
  ADD CONSTRAINT [Driver_Round2] FOREIGN KEY ([Loader2Id]) REFERENCES [dbo].[Driver]([Id])
GO
ALTER TABLE [dbo].[Round]
  ADD CONSTRAINT [Vehicle_Round] FOREIGN KEY ([VehicleId]) REFERENCES [dbo].[Vehicle]([Id])
GO
ALTER TABLE [dbo].[Round]
  ADD CONSTRAINT [RoundTemplate_Round] FOREIGN KEY ([RoundTemplateId]) REFERENCES [dbo].[RoundTemplate]([Id])
GO
ALTER TABLE [dbo].[Round]
  ADD CONSTRAINT [Schedule_Round] FOREIGN KEY ([ScheduleId]) REFERENCES [dbo].[Schedule]([Id])
GO
ALTER TABLE [dbo].[Round]
  ADD CONSTRAINT [RoundType_Round] FOREIGN KEY ([RoundTypeId]) REFERENCES [dbo].[RoundType]([Id])
GO
ALTER TABLE [dbo].[RoyaltyPercentage]
  ADD CONSTRAINT [Outlet_RoyaltyPercentage] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[RunTrackerItem]
  ADD CONSTRAINT [RunTracker_RunTrackerItem] FOREIGN KEY ([RunTrackerId]) REFERENCES [dbo].[RunTracker]([Id])
GO
ALTER TABLE [dbo].[ScheduleBinTypeWasteType]
  ADD CONSTRAINT [Schedule_ScheduleBinTypeWasteType] FOREIGN KEY ([ScheduleId]) REFERENCES [dbo].[Schedule]([Id])
GO
ALTER TABLE [dbo].[ScheduleDay]
  ADD CONSTRAINT [Schedule_ScheduleDay] FOREIGN KEY ([ScheduleId]) REFERENCES [dbo].[Schedule]([Id])
GO
ALTER TABLE [dbo].[ScheduleLegBin]
  ADD CONSTRAINT [ScheduleLeg_ScheduleLegBin] FOREIGN KEY ([ScheduleLegId]) REFERENCES [dbo].[ScheduleLeg]([Id])
GO
ALTER TABLE [dbo].[ScheduleLegBin]
  ADD CONSTRAINT [Bin_ScheduleLegBin] FOREIGN KEY ([BinId]) REFERENCES [dbo].[Bin]([Id])
GO
ALTER TABLE [dbo].[ScheduleLeg]
  ADD CONSTRAINT [Schedule_ScheduleLeg] FOREIGN KEY ([ScheduleId]) REFERENCES [dbo].[Schedule]([Id])
GO
ALTER TABLE [dbo].[ScheduleLeg]
  ADD CONSTRAINT [Leg_ScheduleLeg] FOREIGN KEY ([LegId]) REFERENCES [dbo].[Leg]([Id])
GO
ALTER TABLE [dbo].[ScheduleWeek]
  ADD CONSTRAINT [Schedule_ScheduleWeek] FOREIGN KEY ([ScheduleId]) REFERENCES [dbo].[Schedule]([Id])
GO
ALTER TABLE [dbo].[Schedule]
  ADD CONSTRAINT [Driver_Schedule] FOREIGN KEY ([DriverId]) REFERENCES [dbo].[Driver]([Id])
GO
ALTER TABLE [dbo].[Schedule]
  ADD CONSTRAINT [Vehicle_Schedule] FOREIGN KEY ([VehicleId]) REFERENCES [dbo].[Vehicle]([Id])
GO
ALTER TABLE [dbo].[Schedule]
  ADD CONSTRAINT [RoundTemplate_Schedule] FOREIGN KEY ([RoundTemplateId]) REFERENCES [dbo].[RoundTemplate]([Id])
GO
ALTER TABLE [dbo].[Schedule]
  ADD CONSTRAINT [TradeContractItem_Schedule] FOREIGN KEY ([TradeContractItemId]) REFERENCES [dbo].[TradeContractItem]([Id])
GO
ALTER TABLE [dbo].[SelfBillRunTracker]
  ADD CONSTRAINT [Company_SelfBillRunTracker] FOREIGN KEY ([CompanyId]) REFERENCES [dbo].[Company]([Id])
GO
ALTER TABLE [dbo].[SelfContainedChargeItem]
  ADD CONSTRAINT [TransactionItem_SelfContainedChargeItem] FOREIGN KEY ([TransactionItemId]) REFERENCES [dbo].[TransactionItem]([Id])
GO
ALTER TABLE [dbo].[SelfContainedChargeItem]
  ADD CONSTRAINT [SelfContainedChargeRunTracker_SelfContainedChargeItem] FOREIGN KEY ([SelfContainedChargeRunTrackerId]) REFERENCES [dbo].[SelfContainedChargeRunTracker]([Id])
GO
ALTER TABLE [dbo].[SelfContainedChargeItem]
  ADD CONSTRAINT [TradeContractItem_SelfContainedChargeItem] FOREIGN KEY ([TradeContractItemId]) REFERENCES [dbo].[TradeContractItem]([Id])
GO
ALTER TABLE [dbo].[SkipJobCharge]
  ADD CONSTRAINT [Permit_SkipJobCharge] FOREIGN KEY ([PermitId]) REFERENCES [dbo].[Permit]([Id])
GO
ALTER TABLE [dbo].[SkipJobCharge]
  ADD CONSTRAINT [SkipOrderCharge_SkipJobCharge] FOREIGN KEY ([SkipOrderChargeId]) REFERENCES [dbo].[SkipOrderCharge]([Id])
GO
ALTER TABLE [dbo].[SkipJobCharge]
  ADD CONSTRAINT [SkipJob_SkipJobCharge] FOREIGN KEY ([SkipJobId]) REFERENCES [dbo].[SkipJob]([Id])
GO
ALTER TABLE [dbo].[SkipJob]
  ADD CONSTRAINT [Outlet_SkipJob] FOREIGN KEY ([TippOutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[SkipJob]
  ADD CONSTRAINT [InQueryType_SkipJob] FOREIGN KEY ([InQueryTypeId]) REFERENCES [dbo].[InQueryType]([Id])
GO
ALTER TABLE [dbo].[SkipJob]
  ADD CONSTRAINT [VehicleSchedule_SkipJob] FOREIGN KEY ([VehicleScheduleId]) REFERENCES [dbo].[VehicleSchedule]([Id])
GO
ALTER TABLE [dbo].[SkipJob]
  ADD CONSTRAINT [ExceptionType_SkipJob] FOREIGN KEY ([WasteAnalysisExceptionTypeId]) REFERENCES [dbo].[ExceptionType]([Id])
GO
ALTER TABLE [dbo].[SkipJob]
  ADD CONSTRAINT [Supplier_SkipJob] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[SkipJob]
  ADD CONSTRAINT [SkipOrder_SkipJob] FOREIGN KEY ([OrderId]) REFERENCES [dbo].[SkipOrder]([Id])
GO
ALTER TABLE [dbo].[SkipJob]
  ADD CONSTRAINT [Product_SkipJob] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[SkipJob]
  ADD CONSTRAINT [Product_SkipJob1] FOREIGN KEY ([WasteTypeId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[SkipJob]
  ADD CONSTRAINT [SolderiaJob_SkipJob] FOREIGN KEY ([SolderiaJobId]) REFERENCES [dbo].[SolderiaJob]([Id])
GO
ALTER TABLE [dbo].[SkipJob]
  ADD CONSTRAINT [CancellationType_SkipJob] FOREIGN KEY ([CancellationTypeId]) REFERENCES [dbo].[CancellationType]([Id])
GO
ALTER TABLE [dbo].[SkipJob]
  ADD CONSTRAINT [TimeSlot_SkipJob] FOREIGN KEY ([TimeSlotId]) REFERENCES [dbo].[TimeSlot]([Id])
GO
ALTER TABLE [dbo].[SkipOrderCharge]
  ADD CONSTRAINT [Outlet_SkipOrderCharge] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[SkipOrderCharge]
  ADD CONSTRAINT [UnitOfSale_SkipOrderCharge] FOREIGN KEY ([UnitOfSaleId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[SkipOrderCharge]
  ADD CONSTRAINT [SkipOrder_SkipOrderCharge] FOREIGN KEY ([SkipOrderId]) REFERENCES [dbo].[SkipOrder]([Id])
GO
ALTER TABLE [dbo].[SkipOrderCharge]
  ADD CONSTRAINT [Product_SkipOrderCharge] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [Outlet_SkipOrder] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [EWCCode_SkipOrder] FOREIGN KEY ([EWCCodeId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [Price_SkipOrder] FOREIGN KEY ([ColPriceId]) REFERENCES [dbo].[Price]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [Price_SkipOrder1] FOREIGN KEY ([DelPriceId]) REFERENCES [dbo].[Price]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [Price_SkipOrder2] FOREIGN KEY ([ExcPriceId]) REFERENCES [dbo].[Price]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [Price_SkipOrder3] FOREIGN KEY ([RepPriceId]) REFERENCES [dbo].[Price]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [Price_SkipOrder4] FOREIGN KEY ([TonPriceId]) REFERENCES [dbo].[Price]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [Price_SkipOrder5] FOREIGN KEY ([WLPriceId]) REFERENCES [dbo].[Price]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [Quote_SkipOrder] FOREIGN KEY ([QuouteId]) REFERENCES [dbo].[Quote]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [Supplier_SkipOrder] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [Zone_SkipOrder] FOREIGN KEY ([ZoneId]) REFERENCES [dbo].[Zone]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [Account_SkipOrder] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [Address_SkipOrder] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [Product_SkipOrder] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [Product_SkipOrder1] FOREIGN KEY ([WasteTypeId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [SicCode_SkipOrder] FOREIGN KEY ([SicCodeId]) REFERENCES [dbo].[SicCode]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [AreaCode_SkipOrder] FOREIGN KEY ([AreaCodeId]) REFERENCES [dbo].[AreaCode]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [Recurrence_SkipOrder] FOREIGN KEY ([RecurrenceId]) REFERENCES [dbo].[Recurrence]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [SalesRep_SkipOrder] FOREIGN KEY ([SalesRepId]) REFERENCES [dbo].[SalesRep]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [Source_SkipOrder] FOREIGN KEY ([SourceId]) REFERENCES [dbo].[Source]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [AddressAccessTime_SkipOrder_FromAddressAccessTime] FOREIGN KEY ([FromAccessTimeId]) REFERENCES [dbo].[AddressAccessTime]([Id])
GO
ALTER TABLE [dbo].[SkipOrder]
  ADD CONSTRAINT [AddressAccessTime_SkipOrder_ToAddressAccessTime] FOREIGN KEY ([ToAccessTimeId]) REFERENCES [dbo].[AddressAccessTime]([Id])
GO
ALTER TABLE [dbo].[SkipRentalChargeItem]
  ADD CONSTRAINT [SkipOrder_SkipRentalChargeItem] FOREIGN KEY ([OrderId]) REFERENCES [dbo].[SkipOrder]([Id])
GO
ALTER TABLE [dbo].[SkipRentalChargeItem]
  ADD CONSTRAINT [SkipRentalRunTracker_SkipRentalChargeItem] FOREIGN KEY ([TrackerId]) REFERENCES [dbo].[SkipRentalRunTracker]([Id])
GO
ALTER TABLE [dbo].[SkipRentalChargeItem]
  ADD CONSTRAINT [TransactionItem_SkipRentalChargeItem] FOREIGN KEY ([TransactionItemId]) REFERENCES [dbo].[TransactionItem]([Id])
GO
ALTER TABLE [dbo].[SmartWasteCompanyAccount]
  ADD CONSTRAINT [SmartWasteCompany_SmartWasteCompanyAccount] FOREIGN KEY ([SmartWasteCompanyId]) REFERENCES [dbo].[SmartWasteCompany]([Id])
GO
ALTER TABLE [dbo].[SmartWasteCompanyAccount]
  ADD CONSTRAINT [Account_SmartWasteCompanyAccount] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[SmartWasteCompanyUser]
  ADD CONSTRAINT [SmartWasteCompany_SmartWasteCompanyUser] FOREIGN KEY ([SmartWasteCompanyId]) REFERENCES [dbo].[SmartWasteCompany]([Id])
GO
ALTER TABLE [dbo].[SmartWasteCompanyUser]
  ADD CONSTRAINT [SmartWasteUser_SmartWasteCompanyUser] FOREIGN KEY ([SmartWasteUserId]) REFERENCES [dbo].[SmartWasteUser]([Id])
GO
ALTER TABLE [dbo].[SmartWasteProductMapping]
  ADD CONSTRAINT [Product_SmartWasteProductMapping] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[SmartWasteProductMapping]
  ADD CONSTRAINT [SmartWasteProduct_SmartWasteProductMapping] FOREIGN KEY ([SmartWasteProductId]) REFERENCES [dbo].[SmartWasteProduct]([Id])
GO
ALTER TABLE [dbo].[SmartWasteProduct]
  ADD CONSTRAINT [EWCCode_SmartWasteProduct] FOREIGN KEY ([EWCCodeId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[SmartWasteProjectAddress]
  ADD CONSTRAINT [Address_SmartWasteProjectAddress] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[SmartWasteProjectAddress]
  ADD CONSTRAINT [SmartWasteProject_SmartWasteProjectAddress] FOREIGN KEY ([SmartWasteProjectId]) REFERENCES [dbo].[SmartWasteProject]([Id])
GO
ALTER TABLE [dbo].[SmartWasteProject]
  ADD CONSTRAINT [SmartWasteCompany_SmartWasteProject] FOREIGN KEY ([SmartWasteCompanyId]) REFERENCES [dbo].[SmartWasteCompany]([Id])
GO
ALTER TABLE [dbo].[SmartWasteUserAccount]
  ADD CONSTRAINT [Account_SmartWasteUserAccount] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[SmartWasteUserAccount]
  ADD CONSTRAINT [SmartWasteUser_SmartWasteUserAccount] FOREIGN KEY ([SmartWasteUserId]) REFERENCES [dbo].[SmartWasteUser]([Id])
GO
ALTER TABLE [dbo].[SmartWasteWasteCarrier]
  ADD CONSTRAINT [Supplier_SmartWasteWasteCarrier] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[SmartWasteWasteCarrier]
  ADD CONSTRAINT [SmartWasteCompany_SmartWasteWasteCarrier] FOREIGN KEY ([SmartWasteCompanyId]) REFERENCES [dbo].[SmartWasteCompany]([Id])
GO
ALTER TABLE [dbo].[SmartWasteWasteDestination]
  ADD CONSTRAINT [SmartWasteCompany_SmartWasteWasteDestination] FOREIGN KEY ([SmartWasteCompanyId]) REFERENCES [dbo].[SmartWasteCompany]([Id])
GO
ALTER TABLE [dbo].[SmartWasteWasteDestination]
  ADD CONSTRAINT [Outlet_SmartWasteWasteDestination] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[SolderiaJob]
  ADD CONSTRAINT [Outlet_SolderiaJob] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[SolderiaJob]
  ADD CONSTRAINT [EWCCode_SolderiaJob] FOREIGN KEY ([EWCCodeId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[SolderiaJob]
  ADD CONSTRAINT [Product_SolderiaJob] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[SolderiaJob]
  ADD CONSTRAINT [SicCode_SolderiaJob] FOREIGN KEY ([SicCodeId]) REFERENCES [dbo].[SicCode]([Id])
GO
ALTER TABLE [dbo].[SolderiaJob]
  ADD CONSTRAINT [SkipJob_SolderiaJob] FOREIGN KEY ([SkipJobId]) REFERENCES [dbo].[SkipJob]([Id])
GO
ALTER TABLE [dbo].[SolderiaJob]
  ADD CONSTRAINT [SkipOrder_SolderiaJob] FOREIGN KEY ([SkipOrderId]) REFERENCES [dbo].[SkipOrder]([Id])
GO
ALTER TABLE [dbo].[StockEntity]
  ADD CONSTRAINT [Bay_StockEntity] FOREIGN KEY ([CurrentBayId]) REFERENCES [dbo].[Bay]([Id])
GO
ALTER TABLE [dbo].[StockEntity]
  ADD CONSTRAINT [UnitOfSale_StockEntity] FOREIGN KEY ([UnitId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[StockEntity]
  ADD CONSTRAINT [Location_StockEntity] FOREIGN KEY ([CurrentLocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[StockEntity]
  ADD CONSTRAINT [Product_StockEntity] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[StockItem]
  ADD CONSTRAINT [Bay_StockItem] FOREIGN KEY ([BayId]) REFERENCES [dbo].[Bay]([Id])
GO
ALTER TABLE [dbo].[StockItem]
  ADD CONSTRAINT [UnitOfSale_StockItem] FOREIGN KEY ([UnitId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[StockItem]
  ADD CONSTRAINT [Location_StockItem] FOREIGN KEY ([LocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[StockItem]
  ADD CONSTRAINT [Product_StockItem] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[StockLog]
  ADD CONSTRAINT [Outlet_StockLog] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[StockLog]
  ADD CONSTRAINT [Bay_StockLog] FOREIGN KEY ([BayId]) REFERENCES [dbo].[Bay]([Id])
GO
ALTER TABLE [dbo].[StockLog]
  ADD CONSTRAINT [Bay_StockLog1] FOREIGN KEY ([SourceBayId]) REFERENCES [dbo].[Bay]([Id])
GO
ALTER TABLE [dbo].[StockLog]
  ADD CONSTRAINT [Location_StockLog] FOREIGN KEY ([LocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[StockLog]
  ADD CONSTRAINT [StockEntity_StockLog] FOREIGN KEY ([StockEntityId]) REFERENCES [dbo].[StockEntity]([Id])
GO
ALTER TABLE [dbo].[StockLog]
  ADD CONSTRAINT [StockItem_StockLog] FOREIGN KEY ([StockItemId]) REFERENCES [dbo].[StockItem]([Id])
GO
ALTER TABLE [dbo].[StockLog]
  ADD CONSTRAINT [WeighbridgeJob_StockLog] FOREIGN KEY ([WeighbridgeJobId]) REFERENCES [dbo].[WeighbridgeJob]([Id])
GO
ALTER TABLE [dbo].[SupplierService]
  ADD CONSTRAINT [Supplier_SupplierService] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[SupplierService]
  ADD CONSTRAINT [Service_SupplierService] FOREIGN KEY ([ServiceId]) REFERENCES [dbo].[Service]([Id])
GO
ALTER TABLE [dbo].[Supplier]
  ADD CONSTRAINT [VATCode_Supplier] FOREIGN KEY ([VatCodeId]) REFERENCES [dbo].[VATCode]([Id])
GO
ALTER TABLE [dbo].[Supplier]
  ADD CONSTRAINT [Account_Supplier] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[Supplier]
  ADD CONSTRAINT [Company_Supplier] FOREIGN KEY ([CompanyId]) REFERENCES [dbo].[Company]([Id])
GO
ALTER TABLE [dbo].[Supplier]
  ADD CONSTRAINT [SupplierStatus_Supplier] FOREIGN KEY ([SupplierStatusId]) REFERENCES [dbo].[SupplierStatus]([Id])
GO
ALTER TABLE [dbo].[Supplier]
  ADD CONSTRAINT [SupplierGroup_Supplier] FOREIGN KEY ([SupplierGroupId]) REFERENCES [dbo].[SupplierGroup]([Id])
GO
ALTER TABLE [dbo].[SuspensionByDate]
  ADD CONSTRAINT [Suspension_SuspensionByDate] FOREIGN KEY ([SuspensionId]) REFERENCES [dbo].[Suspension]([Id])
GO
ALTER TABLE [dbo].[SuspensionItem]
  ADD CONSTRAINT [Suspension_SuspensionItem] FOREIGN KEY ([SuspensionId]) REFERENCES [dbo].[Suspension]([Id])
GO
ALTER TABLE [dbo].[SuspensionItem]
  ADD CONSTRAINT [Bin_SuspensionItem] FOREIGN KEY ([BinId]) REFERENCES [dbo].[Bin]([Id])
GO
ALTER TABLE [dbo].[SuspensionItem]
  ADD CONSTRAINT [ScheduleLegBin_SuspensionItem] FOREIGN KEY ([ScheduleLegBinId]) REFERENCES [dbo].[ScheduleLegBin]([Id])
GO
ALTER TABLE [dbo].[Suspension]
  ADD CONSTRAINT [TradeContract_Suspension] FOREIGN KEY ([TradeContractId]) REFERENCES [dbo].[TradeContract]([Id])
GO
ALTER TABLE [dbo].[Suspension]
  ADD CONSTRAINT [Account_Suspension] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[Suspension]
  ADD CONSTRAINT [Address_Suspension] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[Suspension]
  ADD CONSTRAINT [TradeContractItem_Suspension] FOREIGN KEY ([TradeContractItemId]) REFERENCES [dbo].[TradeContractItem]([Id])
GO
ALTER TABLE [dbo].[TareWeight]
  ADD CONSTRAINT [Vehicle_TareWeight] FOREIGN KEY ([VehicleId]) REFERENCES [dbo].[Vehicle]([Id])
GO
ALTER TABLE [dbo].[TaxExcemptionCertificate]
  ADD CONSTRAINT [Outlet_TaxExcemptionCertificate] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[TaxExcemptionCertificate]
  ADD CONSTRAINT [UnitOfSale_TaxExcemptionCertificate] FOREIGN KEY ([UnitOfSaleId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[TaxExcemptionCertificate]
  ADD CONSTRAINT [Address_TaxExcemptionCertificate] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[TaxRate]
  ADD CONSTRAINT [TaxCode_TaxRate] FOREIGN KEY ([TaxCodeId]) REFERENCES [dbo].[TaxCode]([Id])
GO
ALTER TABLE [dbo].[TicketDeAssignLog]
  ADD CONSTRAINT [VehicleSchedule_TicketDeAssignLog] FOREIGN KEY ([VehicleScheduleId]) REFERENCES [dbo].[VehicleSchedule]([Id])
GO
ALTER TABLE [dbo].[TradeContractItemLink]
  ADD CONSTRAINT [TradeContractItem_TradeContractItemLink] FOREIGN KEY ([TradeContractItemId]) REFERENCES [dbo].[TradeContractItem]([Id])
GO
ALTER TABLE [dbo].[TradeContractItemLink]
  ADD CONSTRAINT [TradeContractItem_TradeContractItemLink1] FOREIGN KEY ([TradeContractItemInvoiceItemId]) REFERENCES [dbo].[TradeContractItem]([Id])
GO
ALTER TABLE [dbo].[TradeContractItem]
  ADD CONSTRAINT [Outlet_TradeContractItem] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[TradeContractItem]
  ADD CONSTRAINT [EWCCode_TradeContractItem] FOREIGN KEY ([EWCCodeId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[TradeContractItem]
  ADD CONSTRAINT [Price_TradeContractItem] FOREIGN KEY ([PriceId]) REFERENCES [dbo].[Price]([Id])
GO
ALTER TABLE [dbo].[TradeContractItem]
  ADD CONSTRAINT [TradeContract_TradeContractItem] FOREIGN KEY ([ContractId]) REFERENCES [dbo].[TradeContract]([Id])
GO
ALTER TABLE [dbo].[TradeContractItem]
  ADD CONSTRAINT [Supplier_TradeContractItem] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[TradeContractItem]
  ADD CONSTRAINT [UnitOfSale_TradeContractItem] FOREIGN KEY ([UnitOfSaleId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[TradeContractItem]
  ADD CONSTRAINT [RoundTemplate_TradeContractItem] FOREIGN KEY ([RoundTemplateId]) REFERENCES [dbo].[RoundTemplate]([Id])
GO
ALTER TABLE [dbo].[TradeContractItem]
  ADD CONSTRAINT [Zone_TradeContractItem] FOREIGN KEY ([ZoneId]) REFERENCES [dbo].[Zone]([Id])
GO
ALTER TABLE [dbo].[TradeContractItem]
  ADD CONSTRAINT [Product_TradeContractItem] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[TradeContractItem]
  ADD CONSTRAINT [Product_TradeContractItem1] FOREIGN KEY ([WasteTypeId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[TradeContractItem]
  ADD CONSTRAINT [SalesRep_TradeContractItem] FOREIGN KEY ([SalesRepId]) REFERENCES [dbo].[SalesRep]([Id])
GO
ALTER TABLE [dbo].[TradeContract]
  ADD CONSTRAINT [Account_TradeContract] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[TradeContract]
  ADD CONSTRAINT [Address_TradeContract] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[TradeContract]
  ADD CONSTRAINT [Supplier_TradeContract] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[TradeContract]
  ADD CONSTRAINT [Account_TradeContract1] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[TradeContract]
  ADD CONSTRAINT [Address_TradeContract1] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[TradeContract]
  ADD CONSTRAINT [SalesRep_TradeContract] FOREIGN KEY ([SalesRepId]) REFERENCES [dbo].[SalesRep]([Id])
GO
ALTER TABLE [dbo].[TradeDisposal]
  ADD CONSTRAINT [Outlet_TradeDisposal] FOREIGN KEY ([DisposalOutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[TradeDisposal]
  ADD CONSTRAINT [Vehicle_TradeDisposal] FOREIGN KEY ([VehicleId]) REFERENCES [dbo].[Vehicle]([Id])
GO
ALTER TABLE [dbo].[TradeDisposal]
  ADD CONSTRAINT [Round_TradeDisposal] FOREIGN KEY ([RoundId]) REFERENCES [dbo].[Round]([Id])
GO
ALTER TABLE [dbo].[TradeDisposal]
  ADD CONSTRAINT [Product_TradeDisposal] FOREIGN KEY ([WasteTypeId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[TradeImportReassignRunItem]
  ADD CONSTRAINT [TradeImportReassignRun_TradeImportReassignRunItem] FOREIGN KEY ([TradeImportReassignRunId]) REFERENCES [dbo].[TradeImportReassignRun]([Id])
GO
ALTER TABLE [dbo].[TradeSingleCharge]
  ADD CONSTRAINT [EWCCode_TradeSingleCharge] FOREIGN KEY ([EWCCodeId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[TradeSingleCharge]
  ADD CONSTRAINT [UnitOfSale_TradeSingleCharge] FOREIGN KEY ([UnitOfSaleId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[TradeSingleCharge]
  ADD CONSTRAINT [VATCode_TradeSingleCharge] FOREIGN KEY ([VatCodeId]) REFERENCES [dbo].[VATCode]([Id])
GO
ALTER TABLE [dbo].[TradeSingleCharge]
  ADD CONSTRAINT [Account_TradeSingleCharge] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[TradeSingleCharge]
  ADD CONSTRAINT [Address_TradeSingleCharge] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[TransactionAssociatedTicketNo]
  ADD CONSTRAINT [Transaction_TransactionAssociatedTicketNo] FOREIGN KEY ([TransactionId]) REFERENCES [dbo].[Transaction]([Id])
GO
ALTER TABLE [dbo].[TransactionItemComponent]
  ADD CONSTRAINT [TransactionItem_TransactionItemComponent] FOREIGN KEY ([TransactionItemId]) REFERENCES [dbo].[TransactionItem]([Id])
GO
ALTER TABLE [dbo].[TransactionItem]
  ADD CONSTRAINT [Invoice_TransactionItem] FOREIGN KEY ([InvoiceId]) REFERENCES [dbo].[Invoice]([Id])
GO
ALTER TABLE [dbo].[TransactionItem]
  ADD CONSTRAINT [Transaction_TransactionItem] FOREIGN KEY ([TransactionId]) REFERENCES [dbo].[Transaction]([Id])
GO
ALTER TABLE [dbo].[TransactionItem]
  ADD CONSTRAINT [License_TransactionItem] FOREIGN KEY ([LicenseId]) REFERENCES [dbo].[License]([Id])
GO
ALTER TABLE [dbo].[TransactionItem]
  ADD CONSTRAINT [Bay_TransactionItem] FOREIGN KEY ([BayId]) REFERENCES [dbo].[Bay]([Id])
GO
ALTER TABLE [dbo].[TransactionItem]
  ADD CONSTRAINT [Supplier_TransactionItem] FOREIGN KEY ([PurchaseSupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[TransactionItem]
  ADD CONSTRAINT [Supplier_TransactionItem1] FOREIGN KEY ([SpreadingSupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[Transaction]
  ADD CONSTRAINT [Account_Transaction] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[Transaction]
  ADD CONSTRAINT [Address_Transaction] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[Transaction]
  ADD CONSTRAINT [ProjectPhase_Transaction] FOREIGN KEY ([ProjectPhaseId]) REFERENCES [dbo].[ProjectPhase]([Id])
GO
ALTER TABLE [dbo].[Transaction]
  ADD CONSTRAINT [TimeSlot_Transaction] FOREIGN KEY ([TimeSlotId]) REFERENCES [dbo].[TimeSlot]([Id])
GO
ALTER TABLE [dbo].[UserCompany]
  ADD CONSTRAINT [Company_UserCompany] FOREIGN KEY ([CompanyId]) REFERENCES [dbo].[Company]([Id])
GO
ALTER TABLE [dbo].[UserLocation]
  ADD CONSTRAINT [Location_UserLocation] FOREIGN KEY ([LocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[VATRate]
  ADD CONSTRAINT [VATCode_VATRate] FOREIGN KEY ([VATCodeId]) REFERENCES [dbo].[VATCode]([Id])
GO
ALTER TABLE [dbo].[VehicleCompany]
  ADD CONSTRAINT [Vehicle_VehicleCompany] FOREIGN KEY ([VehicleId]) REFERENCES [dbo].[Vehicle]([Id])
GO
ALTER TABLE [dbo].[VehicleCompany]
  ADD CONSTRAINT [Company_VehicleCompany] FOREIGN KEY ([CompanyId]) REFERENCES [dbo].[Company]([Id])
GO
ALTER TABLE [dbo].[VehicleGreyList]
  ADD CONSTRAINT [Outlet_VehicleGreyList] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[VehicleGreyList]
  ADD CONSTRAINT [Location_VehicleGreyList] FOREIGN KEY ([LocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[VehicleOwner]
  ADD CONSTRAINT [Vehicle_VehicleOwner] FOREIGN KEY ([VehicleId]) REFERENCES [dbo].[Vehicle]([Id])
GO
ALTER TABLE [dbo].[VehicleOwner]
  ADD CONSTRAINT [Account_VehicleOwner] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[VehicleOwner]
  ADD CONSTRAINT [Address_VehicleOwner] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[VehicleSchedule]
  ADD CONSTRAINT [Location_VehicleSchedule] FOREIGN KEY ([LocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[VehicleSchedule]
  ADD CONSTRAINT [Vehicle_VehicleSchedule] FOREIGN KEY ([VehicleId]) REFERENCES [dbo].[Vehicle]([Id])
GO
ALTER TABLE [dbo].[VehicleSchedule]
  ADD CONSTRAINT [Driver_VehicleSchedule] FOREIGN KEY ([DriverId]) REFERENCES [dbo].[Driver]([Id])
GO
ALTER TABLE [dbo].[Vehicle]
  ADD CONSTRAINT [Location_Vehicle] FOREIGN KEY ([LocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[Vehicle]
  ADD CONSTRAINT [VehicleType_Vehicle] FOREIGN KEY ([VehicleTypeId]) REFERENCES [dbo].[VehicleType]([Id])
GO
ALTER TABLE [dbo].[Vehicle]
  ADD CONSTRAINT [Driver_Vehicle] FOREIGN KEY ([DefaultDriverId]) REFERENCES [dbo].[Driver]([Id])
GO
ALTER TABLE [dbo].[Vehicle]
  ADD CONSTRAINT [Supplier_Vehicle] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[Vehicle]
  ADD CONSTRAINT [ActivityCode_Vehicle] FOREIGN KEY ([ActivityCodeId]) REFERENCES [dbo].[ActivityCode]([Id])
GO
ALTER TABLE [dbo].[WasteActivity]
  ADD CONSTRAINT [Outlet_WasteActivity] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[WasteActivity]
  ADD CONSTRAINT [EWCCode_WasteActivity] FOREIGN KEY ([EwcCodeId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[WebPortalUserAccount]
  ADD CONSTRAINT [WebPortalUser_WebPortalUserAccount] FOREIGN KEY ([WebPortalUserId]) REFERENCES [dbo].[WebPortalUser]([Id])
GO
ALTER TABLE [dbo].[WebPortalUserAccount]
  ADD CONSTRAINT [Account_WebPortalUserAccount] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[WebPortalUserAccount]
  ADD CONSTRAINT [Address_WebPortalUserAccount] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[WebPortalUserAccount]
  ADD CONSTRAINT [AreaCode_WebPortalUserAccount] FOREIGN KEY ([AreaCodeId]) REFERENCES [dbo].[AreaCode]([Id])
GO
ALTER TABLE [dbo].[WebPortalUser]
  ADD CONSTRAINT [Supplier_WebPortalUser] FOREIGN KEY ([SupplierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[WebPortalUser]
  ADD CONSTRAINT [Contact_WebPortalUser] FOREIGN KEY ([ContactId]) REFERENCES [dbo].[Contact]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [Outlet_WeighbridgeJob] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [Driver_WeighbridgeJob] FOREIGN KEY ([DriverId]) REFERENCES [dbo].[Driver]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [Vehicle_WeighbridgeJob] FOREIGN KEY ([VehicleId]) REFERENCES [dbo].[Vehicle]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [ExceptionType_WeighbridgeJob] FOREIGN KEY ([WasteAnalysisExceptionTypeId]) REFERENCES [dbo].[ExceptionType]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [Supplier_WeighbridgeJob] FOREIGN KEY ([HualierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [Location_WeighbridgeJob] FOREIGN KEY ([LocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [RoundTemplate_WeighbridgeJob] FOREIGN KEY ([RoundTemplateId]) REFERENCES [dbo].[RoundTemplate]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [Zone_WeighbridgeJob] FOREIGN KEY ([ZoneId]) REFERENCES [dbo].[Zone]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [AreaCode_WeighbridgeJob] FOREIGN KEY ([AreaCodeId]) REFERENCES [dbo].[AreaCode]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [MaterialJob_WeighbridgeJob] FOREIGN KEY ([MaterialJobId]) REFERENCES [dbo].[MaterialJob]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [SkipJob_WeighbridgeJob] FOREIGN KEY ([SkipJobId]) REFERENCES [dbo].[SkipJob]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [Account_WeighbridgeJob] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [Address_WeighbridgeJob] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [CancellationType_WeighbridgeJob] FOREIGN KEY ([CancellationTypeId]) REFERENCES [dbo].[CancellationType]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [RMCJob_WeighbridgeJob] FOREIGN KEY ([RMCJobId]) REFERENCES [dbo].[RMCJob]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [ActivityCode_WeighbridgeJob] FOREIGN KEY ([ActivityCodeId]) REFERENCES [dbo].[ActivityCode]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJob]
  ADD CONSTRAINT [SicCode_WeighbridgeJob] FOREIGN KEY ([SicCodeId]) REFERENCES [dbo].[SicCode]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeContract]
  ADD CONSTRAINT [Outlet_WeighbridgeContract] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeDevice]
  ADD CONSTRAINT [Location_WeighbridgeDevice] FOREIGN KEY ([LocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJobItemCustomerLink]
  ADD CONSTRAINT [WeighbridgeJobItem_WeighbridgeJobItemCustomerLink] FOREIGN KEY ([WeighbridgeJobItemId]) REFERENCES [dbo].[WeighbridgeJobItem]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJobItem]
  ADD CONSTRAINT [RMCJobItem_WeighbridgeJobItem] FOREIGN KEY ([RMCJobItemId]) REFERENCES [dbo].[RMCJobItem]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJobItem]
  ADD CONSTRAINT [Bay_WeighbridgeJobItem] FOREIGN KEY ([BayId]) REFERENCES [dbo].[Bay]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJobItem]
  ADD CONSTRAINT [MaterialJobItem_WeighbridgeJobItem] FOREIGN KEY ([MaterialJobItemId]) REFERENCES [dbo].[MaterialJobItem]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJobItem]
  ADD CONSTRAINT [Pen_WeighbridgeJobItem] FOREIGN KEY ([PenId]) REFERENCES [dbo].[Pen]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJobItem]
  ADD CONSTRAINT [EWCCode_WeighbridgeJobItem] FOREIGN KEY ([EWCCodeId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJobItem]
  ADD CONSTRAINT [Price_WeighbridgeJobItem] FOREIGN KEY ([PriceId]) REFERENCES [dbo].[Price]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJobItem]
  ADD CONSTRAINT [UnitOfSale_WeighbridgeJobItem] FOREIGN KEY ([UnitId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJobItem]
  ADD CONSTRAINT [Location_WeighbridgeJobItem] FOREIGN KEY ([TippingLocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJobItem]
  ADD CONSTRAINT [WeighbridgeJob_WeighbridgeJobItem] FOREIGN KEY ([WeighbridgeJobId]) REFERENCES [dbo].[WeighbridgeJob]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJobItem]
  ADD CONSTRAINT [Product_WeighbridgeJobItem] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJobItem]
  ADD CONSTRAINT [LoadingPoint_WeighbridgeJobItem] FOREIGN KEY ([LoadingPointId]) REFERENCES [dbo].[LoadingPoint]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJobItem]
  ADD CONSTRAINT [RMCSlump_WeighbridgeJobItem] FOREIGN KEY ([SlumpId]) REFERENCES [dbo].[RMCSlump]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeJobItem]
  ADD CONSTRAINT [VehicleLoadPosition_WeighbridgeJobItem] FOREIGN KEY ([VehicleLoadPositionId]) REFERENCES [dbo].[VehicleLoadPosition]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeTemplateItem]
  ADD CONSTRAINT [EWCCode_WeighbridgeTemplateItem] FOREIGN KEY ([EWCCodeId]) REFERENCES [dbo].[EWCCode]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeTemplateItem]
  ADD CONSTRAINT [Pen_WeighbridgeTemplateItem] FOREIGN KEY ([PenId]) REFERENCES [dbo].[Pen]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeTemplateItem]
  ADD CONSTRAINT [Price_WeighbridgeTemplateItem] FOREIGN KEY ([PriceId]) REFERENCES [dbo].[Price]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeTemplateItem]
  ADD CONSTRAINT [Product_WeighbridgeTemplateItem] FOREIGN KEY ([ProductId]) REFERENCES [dbo].[Product]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeTemplateItem]
  ADD CONSTRAINT [Location_WeighbridgeTemplateItem] FOREIGN KEY ([TippingLocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeTemplateItem]
  ADD CONSTRAINT [UnitOfSale_WeighbridgeTemplateItem] FOREIGN KEY ([UnitId]) REFERENCES [dbo].[UnitOfSale]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeTemplateItem]
  ADD CONSTRAINT [VATCode_WeighbridgeTemplateItem] FOREIGN KEY ([VatCodeId]) REFERENCES [dbo].[VATCode]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeTemplateItem]
  ADD CONSTRAINT [WeighbridgeTemplate_WeighbridgeTemplateItem] FOREIGN KEY ([WeighbridgeTemplateId]) REFERENCES [dbo].[WeighbridgeTemplate]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeTemplate]
  ADD CONSTRAINT [Outlet_WeighbridgeTemplate] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeTemplate]
  ADD CONSTRAINT [Supplier_WeighbridgeTemplate] FOREIGN KEY ([HualierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeTemplate]
  ADD CONSTRAINT [Location_WeighbridgeTemplate] FOREIGN KEY ([LocationId]) REFERENCES [dbo].[Location]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeTemplate]
  ADD CONSTRAINT [Zone_WeighbridgeTemplate] FOREIGN KEY ([ZoneId]) REFERENCES [dbo].[Zone]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeTemplate]
  ADD CONSTRAINT [Account_WeighbridgeTemplate] FOREIGN KEY ([AccountId]) REFERENCES [dbo].[Account]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeTemplate]
  ADD CONSTRAINT [Address_WeighbridgeTemplate] FOREIGN KEY ([AddressId]) REFERENCES [dbo].[Address]([Id])
GO
ALTER TABLE [dbo].[WeighbridgeTemplate]
  ADD CONSTRAINT [AreaCode_WeighbridgeTemplate] FOREIGN KEY ([AreaCodeId]) REFERENCES [dbo].[AreaCode]([Id])
GO
ALTER TABLE [dbo].[XmlInvoiceProperty]
  ADD CONSTRAINT [XmlPostingTemplate_XmlInvoiceProperty] FOREIGN KEY ([XmlPostingTemplateId]) REFERENCES [dbo].[XmlPostingTemplate]([Id])
GO
ALTER TABLE [dbo].[ZalroniaLiveDevice]
  ADD CONSTRAINT [Vehicle_ZalroniaLiveDevice] FOREIGN KEY ([VehicleId]) REFERENCES [dbo].[Vehicle]([Id])
GO
ALTER TABLE [dbo].[ZonePostcode]
  ADD CONSTRAINT [Zone_ZonePostcode] FOREIGN KEY ([ZoneId]) REFERENCES [dbo].[Zone]([Id])
GO
ALTER TABLE [dbo].[ZoneRate]
  ADD CONSTRAINT [VehicleType_ZoneRate] FOREIGN KEY ([VehicleTypeId]) REFERENCES [dbo].[VehicleType]([Id])
GO
ALTER TABLE [dbo].[ZoneRate]
  ADD CONSTRAINT [Zone_ZoneRate] FOREIGN KEY ([ZoneId]) REFERENCES [dbo].[Zone]([Id])
GO
ALTER TABLE [dbo].[ZoneRate]
  ADD CONSTRAINT [Supplier_ZoneRate] FOREIGN KEY ([HaulierId]) REFERENCES [dbo].[Supplier]([Id])
GO
ALTER TABLE [dbo].[ZoneRate]
  ADD CONSTRAINT [SupplierGroup_ZoneRate] FOREIGN KEY ([SupplierGroupId]) REFERENCES [dbo].[SupplierGroup]([Id])
GO
ALTER TABLE [dbo].[ZoneRate]
  ADD CONSTRAINT [Outlet_ZoneRate] FOREIGN KEY ([OutletId]) REFERENCES [dbo].[Outlet]([Id])
GO
