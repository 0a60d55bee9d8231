-- Fills [WrkInsuranceAging] with the open charge lines of the billings an insurance owes, one row per line, as rows of
-- @user; a filter parameter left NULL does not filter. Lists are codes joined with '|'.
IF OBJECT_ID(N'[dbo].[sp_InsuranceAging]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[sp_InsuranceAging]
GO
CREATE PROCEDURE [dbo].[sp_InsuranceAging]
    @user varchar(20),
    @parMinAgingBucket int = 0,
    @parInsuranceList varchar(max) = NULL, @parInsuranceListExclude varchar(max) = NULL,
    @parInsuranceCatList varchar(max) = NULL, @parInsuranceCatListExclude varchar(max) = NULL,
    @parInsuranceType int = NULL, @parInsuranceTypeExclude int = NULL,
    @parPrimaryResponsible int = NULL, @parSecondaryResponsible int = NULL, @parTertiaryResponsible int = NULL,
    @parChartNoList varchar(max) = NULL, @parChartNoListExclude varchar(max) = NULL,
    @parPatientCodeList varchar(max) = NULL, @parPatientCodeListExclude varchar(max) = NULL,
    @parPatientTypeList varchar(max) = NULL, @parPatientTypeListExclude varchar(max) = NULL,
    @parPatientHoldCodeList varchar(max) = NULL, @parPatientHoldCodeListExclude varchar(max) = NULL,
    @parBillingStatusCodeList varchar(max) = NULL, @parBillingStatusCodeListExclude varchar(max) = NULL,
    @parPatArStatusList varchar(max) = NULL, @parPatArStatusListExclude varchar(max) = NULL,
    @parBillArStatusList varchar(max) = NULL, @parBillArStatusListExclude varchar(max) = NULL,
    @parBalanceFrom decimal(19,4) = NULL, @parBalanceTo decimal(19,4) = NULL,
    @parSvcDateFrom datetime = NULL, @parSvcDateTo datetime = NULL,
    @parBillCreatedFrom datetime = NULL, @parBillCreatedTo datetime = NULL,
    @parLastPrintedFrom datetime = NULL, @parLastPrintedTo datetime = NULL,
    @parTranCodeList varchar(max) = NULL, @parTranCodeListExclude varchar(max) = NULL,
    @parDiagCodeList varchar(max) = NULL, @parDiagCodeListExclude varchar(max) = NULL,
    @parAssignStatus char(1) = NULL,
    @parAssignedToList varchar(max) = NULL, @parAssignedToListExclude varchar(max) = NULL,
    @parTaskList varchar(max) = NULL, @parTaskListExclude varchar(max) = NULL,
    @parTaskDueFrom datetime = NULL, @parTaskDueTo datetime = NULL,
    @parLocationList varchar(max) = NULL, @parLocationListExclude varchar(max) = NULL,
    @parFacilityList varchar(max) = NULL, @parFacilityListExclude varchar(max) = NULL,
    @parProviderList varchar(max) = NULL, @parProviderListExclude varchar(max) = NULL
AS
BEGIN
SET NOCOUNT ON
DECLARE @balanceType char(1)
SET @balanceType = 'I'
INSERT INTO [dbo].[WrkInsuranceAging] ([User], [Row Deleted], [Billing Num], [Item], [Sub Item], [Detail ID], [Chart Num], [Last Name], [First Name], [Middle Initial],
    [BillTotalCharges], [BillTotalPayments], [Full Billing Total], [BillCreated], [LastPrinted], [Provider Code], [Aging Bucket], [Balance],
    [Responsible Insurance], [Name], [Which Insurance Is Responsible], [Insured Is], [Insured ID], [Insured Policy])
SELECT @user, 0, bh.[Billing], l.[Item], l.[Sub Item], l.[Detail ID], p.[Chart Number], p.[Last Name], p.[First Name], p.[Middle Initial],
    t.[Charges], t.[Payments], t.[Charges] + t.[Payments], bh.[Date Created], bh.[Last Printed], bh.[Provider], l.[Aging Bucket], l.[Balance],
    bi.[Insurance], i.[Name], bi.[Priority] - 1, bi.[Insured Is], bi.[Insured ID], bi.[Insured Policy]
FROM [dbo].[Billing Open Line] l
    INNER JOIN [dbo].[Billing Header] bh ON bh.[Billing] = l.[Billing]
    INNER JOIN [dbo].[Patient] p ON p.[Chart Number] = bh.[Chart]
    INNER JOIN (SELECT [Billing], SUM(CASE WHEN [Sub Item] = 0 THEN [Extended] ELSE 0 END) AS [Charges],
                       SUM(CASE WHEN [Sub Item] = 0 THEN 0 ELSE [Extended] END) AS [Payments]
                FROM [dbo].[Billing Detail] GROUP BY [Billing]) t ON t.[Billing] = bh.[Billing]
    INNER JOIN [dbo].[Billing Insurance] bi ON bi.[Billing] = bh.[Billing] AND bi.[Priority] = bh.[Insurance Responsible]
    INNER JOIN [dbo].[Insurance] i ON i.[Code] = bi.[Insurance]
WHERE bh.[Insurance Responsible] IN (1, 2, 3) AND l.[Aging Bucket] > @parMinAgingBucket
  AND (@parInsuranceList IS NULL OR '|' + @parInsuranceList + '|' LIKE '%|' + ISNULL(i.[Code], '') + '|%')
  AND (@parInsuranceListExclude IS NULL OR '|' + @parInsuranceListExclude + '|' NOT LIKE '%|' + ISNULL(i.[Code], '') + '|%')
  AND (@parInsuranceCatList IS NULL OR '|' + @parInsuranceCatList + '|' LIKE '%|' + ISNULL(i.[Category], '') + '|%')
  AND (@parInsuranceCatListExclude IS NULL OR '|' + @parInsuranceCatListExclude + '|' NOT LIKE '%|' + ISNULL(i.[Category], '') + '|%')
  AND (@parChartNoList IS NULL OR '|' + @parChartNoList + '|' LIKE '%|' + ISNULL(p.[Chart Number], '') + '|%')
  AND (@parChartNoListExclude IS NULL OR '|' + @parChartNoListExclude + '|' NOT LIKE '%|' + ISNULL(p.[Chart Number], '') + '|%')
  AND (@parPatientCodeList IS NULL OR '|' + @parPatientCodeList + '|' LIKE '%|' + ISNULL(p.[Patient Code], '') + '|%')
  AND (@parPatientCodeListExclude IS NULL OR '|' + @parPatientCodeListExclude + '|' NOT LIKE '%|' + ISNULL(p.[Patient Code], '') + '|%')
  AND (@parPatientTypeList IS NULL OR '|' + @parPatientTypeList + '|' LIKE '%|' + ISNULL(p.[Patient Type], '') + '|%')
  AND (@parPatientTypeListExclude IS NULL OR '|' + @parPatientTypeListExclude + '|' NOT LIKE '%|' + ISNULL(p.[Patient Type], '') + '|%')
  AND (@parPatientHoldCodeList IS NULL OR '|' + @parPatientHoldCodeList + '|' LIKE '%|' + ISNULL(p.[Hold Code], '') + '|%')
  AND (@parPatientHoldCodeListExclude IS NULL OR '|' + @parPatientHoldCodeListExclude + '|' NOT LIKE '%|' + ISNULL(p.[Hold Code], '') + '|%')
  AND (@parBillingStatusCodeList IS NULL OR '|' + @parBillingStatusCodeList + '|' LIKE '%|' + ISNULL(bh.[Billing Status], '') + '|%')
  AND (@parBillingStatusCodeListExclude IS NULL OR '|' + @parBillingStatusCodeListExclude + '|' NOT LIKE '%|' + ISNULL(bh.[Billing Status], '') + '|%')
  AND (@parPatArStatusList IS NULL OR '|' + @parPatArStatusList + '|' LIKE '%|' + ISNULL(p.[Collection Status], '') + '|%')
  AND (@parPatArStatusListExclude IS NULL OR '|' + @parPatArStatusListExclude + '|' NOT LIKE '%|' + ISNULL(p.[Collection Status], '') + '|%')
  AND (@parBillArStatusList IS NULL OR '|' + @parBillArStatusList + '|' LIKE '%|' + ISNULL(bh.[Collection Status], '') + '|%')
  AND (@parBillArStatusListExclude IS NULL OR '|' + @parBillArStatusListExclude + '|' NOT LIKE '%|' + ISNULL(bh.[Collection Status], '') + '|%')
  AND (@parTranCodeList IS NULL OR '|' + @parTranCodeList + '|' LIKE '%|' + ISNULL(l.[Transaction Code], '') + '|%')
  AND (@parTranCodeListExclude IS NULL OR '|' + @parTranCodeListExclude + '|' NOT LIKE '%|' + ISNULL(l.[Transaction Code], '') + '|%')
  AND (@parLocationList IS NULL OR '|' + @parLocationList + '|' LIKE '%|' + ISNULL(bh.[Location], '') + '|%')
  AND (@parLocationListExclude IS NULL OR '|' + @parLocationListExclude + '|' NOT LIKE '%|' + ISNULL(bh.[Location], '') + '|%')
  AND (@parFacilityList IS NULL OR '|' + @parFacilityList + '|' LIKE '%|' + ISNULL(bh.[Facility], '') + '|%')
  AND (@parFacilityListExclude IS NULL OR '|' + @parFacilityListExclude + '|' NOT LIKE '%|' + ISNULL(bh.[Facility], '') + '|%')
  AND (@parProviderList IS NULL OR '|' + @parProviderList + '|' LIKE '%|' + ISNULL(bh.[Provider], '') + '|%')
  AND (@parProviderListExclude IS NULL OR '|' + @parProviderListExclude + '|' NOT LIKE '%|' + ISNULL(bh.[Provider], '') + '|%')
  AND (@parInsuranceType IS NULL OR i.[Type] = @parInsuranceType)
  AND (@parInsuranceTypeExclude IS NULL OR i.[Type] IS NULL OR i.[Type] <> @parInsuranceTypeExclude)
  AND ((@parPrimaryResponsible IS NULL AND @parSecondaryResponsible IS NULL AND @parTertiaryResponsible IS NULL)
       OR (bh.[Insurance Responsible] = 1 AND @parPrimaryResponsible = 1) OR (bh.[Insurance Responsible] = 2 AND @parSecondaryResponsible = 1)
       OR (bh.[Insurance Responsible] = 3 AND @parTertiaryResponsible = 1))
  AND (@parBalanceFrom IS NULL OR t.[Charges] + t.[Payments] >= @parBalanceFrom)
  AND (@parBalanceTo IS NULL OR t.[Charges] + t.[Payments] <= @parBalanceTo)
  AND (@parSvcDateFrom IS NULL OR l.[Service Date 1] >= @parSvcDateFrom)
  AND (@parSvcDateTo IS NULL OR l.[Service Date 1] <= @parSvcDateTo)
  AND (@parBillCreatedFrom IS NULL OR bh.[Date Created] >= @parBillCreatedFrom)
  AND (@parBillCreatedTo IS NULL OR bh.[Date Created] <= @parBillCreatedTo)
  AND (@parLastPrintedFrom IS NULL OR bh.[Last Printed] >= @parLastPrintedFrom)
  AND (@parLastPrintedTo IS NULL OR bh.[Last Printed] <= @parLastPrintedTo)
  AND (@parDiagCodeList IS NULL OR EXISTS (SELECT * FROM [dbo].[Billing Detail Diagnosis] d WHERE d.[Detail ID] = l.[Detail ID] AND '|' + @parDiagCodeList + '|' LIKE '%|' + d.[Diagnosis] + '|%'))
  AND (@parDiagCodeListExclude IS NULL OR NOT EXISTS (SELECT * FROM [dbo].[Billing Detail Diagnosis] d WHERE d.[Detail ID] = l.[Detail ID] AND '|' + @parDiagCodeListExclude + '|' LIKE '%|' + d.[Diagnosis] + '|%'))
  AND (@parAssignStatus IS NULL
       OR (@parAssignStatus = 'A' AND EXISTS (SELECT * FROM [dbo].[Collection Assignmnt] ca WHERE ca.[Billing] = bh.[Billing] AND ca.[Balance Type] = @balanceType AND ca.[Date Completed] IS NULL))
       OR (@parAssignStatus = 'U' AND NOT EXISTS (SELECT * FROM [dbo].[Collection Assignmnt] ca WHERE ca.[Billing] = bh.[Billing] AND ca.[Balance Type] = @balanceType AND ca.[Date Completed] IS NULL)))
  AND (@parAssignedToList IS NULL OR EXISTS (SELECT * FROM [dbo].[Collection Assignmnt] ca WHERE ca.[Billing] = bh.[Billing] AND ca.[Balance Type] = @balanceType AND ca.[Date Completed] IS NULL AND '|' + @parAssignedToList + '|' LIKE '%|' + ca.[User Assigned] + '|%'))
  AND (@parAssignedToListExclude IS NULL OR NOT EXISTS (SELECT * FROM [dbo].[Collection Assignmnt] ca WHERE ca.[Billing] = bh.[Billing] AND ca.[Balance Type] = @balanceType AND ca.[Date Completed] IS NULL AND '|' + @parAssignedToListExclude + '|' LIKE '%|' + ca.[User Assigned] + '|%'))
  AND (@parTaskList IS NULL OR EXISTS (SELECT * FROM [dbo].[Worklist Task] wt WHERE wt.[Billing] = bh.[Billing] AND wt.[Balance Type] = @balanceType AND wt.[Date Completed] IS NULL AND '|' + @parTaskList + '|' LIKE '%|' + wt.[Task Code] + '|%'))
  AND (@parTaskListExclude IS NULL OR NOT EXISTS (SELECT * FROM [dbo].[Worklist Task] wt WHERE wt.[Billing] = bh.[Billing] AND wt.[Balance Type] = @balanceType AND wt.[Date Completed] IS NULL AND '|' + @parTaskListExclude + '|' LIKE '%|' + wt.[Task Code] + '|%'))
  AND ((@parTaskDueFrom IS NULL AND @parTaskDueTo IS NULL) OR EXISTS (SELECT * FROM [dbo].[Worklist Task] wt WHERE wt.[Billing] = bh.[Billing] AND wt.[Balance Type] = @balanceType AND wt.[Date Completed] IS NULL
       AND (@parTaskDueFrom IS NULL OR wt.[Date Due] >= @parTaskDueFrom) AND (@parTaskDueTo IS NULL OR wt.[Date Due] <= @parTaskDueTo)))
END
