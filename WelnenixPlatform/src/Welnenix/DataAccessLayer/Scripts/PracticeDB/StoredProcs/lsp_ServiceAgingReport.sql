-- Every open charge line with its age bucket, by patient and service date.
IF OBJECT_ID(N'[dbo].[lsp_ServiceAgingReport]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[lsp_ServiceAgingReport]
GO
CREATE PROCEDURE [dbo].[lsp_ServiceAgingReport]
AS
BEGIN
SET NOCOUNT ON
SELECT bh.[Chart], l.[Billing], l.[Item], l.[Service Date 1], l.[Transaction Code], l.[Aging Bucket], l.[Balance]
FROM [dbo].[Billing Open Line] l
    INNER JOIN [dbo].[Billing Header] bh ON bh.[Billing] = l.[Billing]
ORDER BY bh.[Chart], l.[Service Date 1], l.[Billing], l.[Item]
END
