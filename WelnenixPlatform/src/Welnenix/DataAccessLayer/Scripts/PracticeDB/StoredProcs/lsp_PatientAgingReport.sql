-- Open balances the patient side owes, per patient and aging bucket.
IF OBJECT_ID(N'[dbo].[lsp_PatientAgingReport]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[lsp_PatientAgingReport]
GO
CREATE PROCEDURE [dbo].[lsp_PatientAgingReport]
AS
BEGIN
SET NOCOUNT ON
SELECT p.[Chart Number], p.[Last Name], p.[First Name],
    SUM(CASE WHEN l.[Aging Bucket] = 1 THEN l.[Balance] ELSE 0 END) AS [Bucket 1],
    SUM(CASE WHEN l.[Aging Bucket] = 2 THEN l.[Balance] ELSE 0 END) AS [Bucket 2],
    SUM(CASE WHEN l.[Aging Bucket] = 3 THEN l.[Balance] ELSE 0 END) AS [Bucket 3],
    SUM(CASE WHEN l.[Aging Bucket] = 4 THEN l.[Balance] ELSE 0 END) AS [Bucket 4],
    SUM(CASE WHEN l.[Aging Bucket] = 5 THEN l.[Balance] ELSE 0 END) AS [Bucket 5],
    SUM(l.[Balance]) AS [Total]
FROM [dbo].[Billing Open Line] l
    INNER JOIN [dbo].[Billing Header] bh ON bh.[Billing] = l.[Billing]
    INNER JOIN [dbo].[Patient] p ON p.[Chart Number] = bh.[Chart]
WHERE bh.[Insurance Responsible] = 0
GROUP BY p.[Chart Number], p.[Last Name], p.[First Name]
ORDER BY p.[Last Name], p.[First Name], p.[Chart Number]
END
