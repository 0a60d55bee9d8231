-- The patient's appointment before (@Next = 0) or after (@Next = 1) @When; NULL when there is none.
IF OBJECT_ID(N'[dbo].[fnL_GetAppointmentPrevNext]', N'FN') IS NOT NULL DROP FUNCTION [dbo].[fnL_GetAppointmentPrevNext]
GO
CREATE FUNCTION [dbo].[fnL_GetAppointmentPrevNext]
(
    @Chart varchar(12),
    @When datetime,
    @Next bit
)
RETURNS datetime
AS
BEGIN
    DECLARE @r datetime
    IF @Next = 1
        SELECT @r = MIN([Start Time]) FROM [dbo].[Appointment] WHERE [Chart Number] = @Chart AND [Start Time] > @When
    ELSE
        SELECT @r = MAX([Start Time]) FROM [dbo].[Appointment] WHERE [Chart Number] = @Chart AND [Start Time] < @When
    RETURN @r
END
