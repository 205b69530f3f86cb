-- Settings of the main database that point WelteBex at the message and store databases of the
-- SQL Server stand-in on this machine (stubs/SqlServer, port 1433). Run it once on the main
-- database after Zalronia.sql: --load Zalronia=<this file>
GO
INSERT INTO [dbo].[Setting] ([Key], [Value], [Created], [CreatedBy])
VALUES (N'appservicemessagequeconn', N'Data Source=127.0.0.1,1433;Initial Catalog=ZalroniaMessages;User ID=zalronia;Password=zalronia;Encrypt=False', GETDATE(), N'setup')
GO
INSERT INTO [dbo].[Setting] ([Key], [Value], [Created], [CreatedBy])
VALUES (N'appservicezalroniastoreconn', N'Data Source=127.0.0.1,1433;Initial Catalog=ZalroniaStore;User ID=zalronia;Password=zalronia;Encrypt=False', GETDATE(), N'setup')
GO
