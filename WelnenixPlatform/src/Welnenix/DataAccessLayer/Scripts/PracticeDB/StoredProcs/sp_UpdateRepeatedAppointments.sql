-- Moves the repeats of a series that start at or after @FromTime by @MoveMinutes.
IF OBJECT_ID(N'[dbo].[sp_UpdateRepeatedAppointments]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[sp_UpdateRepeatedAppointments]
GO
CREATE PROCEDURE [dbo].[sp_UpdateRepeatedAppointments]
    @RepeatID int,
    @FromTime datetime,
    @MoveMinutes int
AS
BEGIN
SET NOCOUNT ON
UPDATE [dbo].[Appointment] SET [Start Time] = DATEADD(minute, @MoveMinutes, [Start Time])
WHERE [Repeat ID] = @RepeatID AND [Start Time] >= @FromTime
END
