-- Open balances the insurances owe, per insurance and aging bucket.
IF OBJECT_ID(N'[dbo].[lsp_InsuranceAgingReport]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[lsp_InsuranceAgingReport]
GO
CREATE PROCEDURE [dbo].[lsp_InsuranceAgingReport]
AS
BEGIN
SET NOCOUNT ON
SELECT i.[Code], i.[Name],
    SUM(CASE WHEN l.[Aging Bucket] = 1 THEN l.[Balance] ELSE 0 END) AS [Bucket 1],
    SUM(CASE WHEN l.[Aging Bucket] = 2 THEN l.[Balance] ELSE 0 END) AS [Bucket 2],
    SUM(CASE WHEN l.[Aging Bucket] = 3 THEN l.[Balance] ELSE 0 END) AS [Bucket 3],
    SUM(CASE WHEN l.[Aging Bucket] = 4 THEN l.[Balance] ELSE 0 END) AS [Bucket 4],
    SUM(CASE WHEN l.[Aging Bucket] = 5 THEN l.[Balance] ELSE 0 END) AS [Bucket 5],
    SUM(l.[Balance]) AS [Total]
FROM [dbo].[Billing Open Line] l
    INNER JOIN [dbo].[Billing Header] bh ON bh.[Billing] = l.[Billing]
    INNER JOIN [dbo].[Billing Insurance] bi ON bi.[Billing] = bh.[Billing] AND bi.[Priority] = bh.[Insurance Responsible]
    INNER JOIN [dbo].[Insurance] i ON i.[Code] = bi.[Insurance]
GROUP BY i.[Code], i.[Name]
ORDER BY i.[Name], i.[Code]
END
