-- The views of a new practice database.
-- One row per charge line that is not paid off: its open [Balance] (the charge plus the payments
-- and adjustments of its sub items) and its [Aging Bucket] 1..5 by the age of its service date,
-- limited by the days in [Practice Setting] 3..6 (30, 60, 90, 120 when not set).
CREATE VIEW [dbo].[Billing Open Line] AS
SELECT l.[Billing], l.[Item], l.[Sub Item], l.[Detail ID], l.[Service Date 1], l.[Transaction Code], l.[Balance],
    CASE WHEN l.[Days] <= s.[Days1] THEN 1 WHEN l.[Days] <= s.[Days2] THEN 2 WHEN l.[Days] <= s.[Days3] THEN 3
         WHEN l.[Days] <= s.[Days4] THEN 4 ELSE 5 END AS [Aging Bucket]
FROM (SELECT bd.[Billing], bd.[Item], bd.[Sub Item], bd.[Unique ID] AS [Detail ID], bd.[Service Date 1], bd.[Transaction Code],
          DATEDIFF(day, bd.[Service Date 1], GETDATE()) AS [Days],
          (SELECT SUM(x.[Extended]) FROM [dbo].[Billing Detail] x WHERE x.[Billing] = bd.[Billing] AND x.[Item] = bd.[Item]) AS [Balance]
      FROM [dbo].[Billing Detail] bd WHERE bd.[Sub Item] = 0) l
CROSS JOIN (SELECT ISNULL(MAX(CASE WHEN [Setting ID] = 3 THEN CAST([Value] AS int) END), 30) AS [Days1],
                   ISNULL(MAX(CASE WHEN [Setting ID] = 4 THEN CAST([Value] AS int) END), 60) AS [Days2],
                   ISNULL(MAX(CASE WHEN [Setting ID] = 5 THEN CAST([Value] AS int) END), 90) AS [Days3],
                   ISNULL(MAX(CASE WHEN [Setting ID] = 6 THEN CAST([Value] AS int) END), 120) AS [Days4]
            FROM [dbo].[Practice Setting]) s
WHERE l.[Balance] <> 0
GO
-- The diagnosis codes of each billing detail line, one row per code.
CREATE VIEW [dbo].[Billing Detail Diagnosis] AS
SELECT [Unique ID] AS [Detail ID], [Diagnosis 1] AS [Diagnosis] FROM [dbo].[Billing Detail] WHERE [Diagnosis 1] <> ''
UNION ALL SELECT [Unique ID], [Diagnosis 2] FROM [dbo].[Billing Detail] WHERE [Diagnosis 2] <> ''
UNION ALL SELECT [Unique ID], [Diagnosis 3] FROM [dbo].[Billing Detail] WHERE [Diagnosis 3] <> ''
UNION ALL SELECT [Unique ID], [Diagnosis 4] FROM [dbo].[Billing Detail] WHERE [Diagnosis 4] <> ''
UNION ALL SELECT [Unique ID], [Diagnosis 5] FROM [dbo].[Billing Detail] WHERE [Diagnosis 5] <> ''
UNION ALL SELECT [Unique ID], [Diagnosis 6] FROM [dbo].[Billing Detail] WHERE [Diagnosis 6] <> ''
UNION ALL SELECT [Unique ID], [Diagnosis 7] FROM [dbo].[Billing Detail] WHERE [Diagnosis 7] <> ''
UNION ALL SELECT [Unique ID], [Diagnosis 8] FROM [dbo].[Billing Detail] WHERE [Diagnosis 8] <> ''
UNION ALL SELECT [Unique ID], [Diagnosis 9] FROM [dbo].[Billing Detail] WHERE [Diagnosis 9] <> ''
UNION ALL SELECT [Unique ID], [Diagnosis 10] FROM [dbo].[Billing Detail] WHERE [Diagnosis 10] <> ''
UNION ALL SELECT [Unique ID], [Diagnosis 11] FROM [dbo].[Billing Detail] WHERE [Diagnosis 11] <> ''
UNION ALL SELECT [Unique ID], [Diagnosis 12] FROM [dbo].[Billing Detail] WHERE [Diagnosis 12] <> ''
