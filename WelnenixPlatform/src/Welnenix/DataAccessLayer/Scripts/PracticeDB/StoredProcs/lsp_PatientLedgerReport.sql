-- The billing lines of one patient in billing and item order.
IF OBJECT_ID(N'[dbo].[lsp_PatientLedgerReport]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[lsp_PatientLedgerReport]
GO
CREATE PROCEDURE [dbo].[lsp_PatientLedgerReport]
    @Chart varchar(12)
AS
BEGIN
SET NOCOUNT ON
SELECT bd.[Billing], bd.[Item], bd.[Sub Item], bd.[Service Date 1], bd.[Transaction Code], bd.[Units], bd.[Charge], bd.[Extended]
FROM [dbo].[Billing Detail] bd
    INNER JOIN [dbo].[Billing Header] bh ON bh.[Billing] = bd.[Billing]
WHERE bh.[Chart] = @Chart
ORDER BY bd.[Billing], bd.[Item], bd.[Sub Item]
END
