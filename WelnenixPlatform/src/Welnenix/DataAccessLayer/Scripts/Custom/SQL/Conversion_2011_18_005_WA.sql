-- Run on the next practice opened after the 18.005 update: appointments whose series start is gone
-- are no longer repeats.
IF OBJECT_ID(N'[dbo].[Appointment]', N'U') IS NOT NULL
    UPDATE [dbo].[Appointment] SET [Repeat ID] = NULL
    WHERE [Repeat ID] IS NOT NULL AND [Repeat ID] NOT IN (SELECT [Unique ID] FROM [dbo].[Appointment])
