-- Adds one imported charge line to a billing as its next item.
IF OBJECT_ID(N'[dbo].[sp_MPIC_ImportTransaction]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[sp_MPIC_ImportTransaction]
GO
CREATE PROCEDURE [dbo].[sp_MPIC_ImportTransaction]
    @Billing int,
    @TransactionCode varchar(8),
    @ServiceDate datetime,
    @Units numeric(10,2),
    @Charge money,
    @Diagnosis1 varchar(8) = ''
AS
BEGIN
SET NOCOUNT ON
DECLARE @item int
SELECT @item = ISNULL(MAX([Item]), 0) + 1 FROM [dbo].[Billing Detail] WHERE [Billing] = @Billing
INSERT INTO [dbo].[Billing Detail] ([Billing], [Item], [Sub Item], [Transaction Code], [Service Date 1], [Units], [Charge], [Extended], [Diagnosis 1])
VALUES (@Billing, @item, 0, @TransactionCode, @ServiceDate, @Units, @Charge, @Units * @Charge, @Diagnosis1)
END
