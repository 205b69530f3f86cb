-- The website's membership tables that the main database holds beside its own, with just the
-- columns that the handhelds' user lists read (FenbeNia's UserMessageHelper.CreateMobileUserMessage).
-- Run it once on the main database after Zalronia.sql: --load Zalronia=<this file>
GO
CREATE TABLE [dbo].[aspnet_Users](
  [UserId] [uniqueidentifier] NOT NULL,
  [UserName] [nvarchar](256) NOT NULL,
  [LoweredUserName] [nvarchar](256) NOT NULL,
  CONSTRAINT [PK_aspnet_Users] PRIMARY KEY ([UserId])
  )
GO
CREATE TABLE [dbo].[aspnet_Membership](
  [UserId] [uniqueidentifier] NOT NULL,
  [IsApproved] [bit] NOT NULL,
  [IsLockedOut] [bit] NOT NULL,
  CONSTRAINT [PK_aspnet_Membership] PRIMARY KEY ([UserId])
  )
GO
ALTER TABLE [dbo].[aspnet_Membership]
  ADD CONSTRAINT [FK_aspnet_Membership_aspnet_Users] FOREIGN KEY ([UserId]) REFERENCES [dbo].[aspnet_Users]([UserId])
GO
