-- All open balances per aging bucket, split into what the insurances and the patient side owe.
IF OBJECT_ID(N'[dbo].[lsp_ARTotalAgingReport]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[lsp_ARTotalAgingReport]
GO
CREATE PROCEDURE [dbo].[lsp_ARTotalAgingReport]
AS
BEGIN
SET NOCOUNT ON
SELECT CASE WHEN bh.[Insurance Responsible] = 0 THEN 'P' ELSE 'I' END AS [Balance Type],
    SUM(CASE WHEN l.[Aging Bucket] = 1 THEN l.[Balance] ELSE 0 END) AS [Bucket 1],
    SUM(CASE WHEN l.[Aging Bucket] = 2 THEN l.[Balance] ELSE 0 END) AS [Bucket 2],
    SUM(CASE WHEN l.[Aging Bucket] = 3 THEN l.[Balance] ELSE 0 END) AS [Bucket 3],
    SUM(CASE WHEN l.[Aging Bucket] = 4 THEN l.[Balance] ELSE 0 END) AS [Bucket 4],
    SUM(CASE WHEN l.[Aging Bucket] = 5 THEN l.[Balance] ELSE 0 END) AS [Bucket 5],
    SUM(l.[Balance]) AS [Total]
FROM [dbo].[Billing Open Line] l
    INNER JOIN [dbo].[Billing Header] bh ON bh.[Billing] = l.[Billing]
GROUP BY CASE WHEN bh.[Insurance Responsible] = 0 THEN 'P' ELSE 'I' END
END
