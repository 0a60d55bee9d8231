-- Adds @Count repeats of an appointment, @IntervalDays apart, all sharing its [Repeat ID].
IF OBJECT_ID(N'[dbo].[sp_CreateRepeatedAppointments]', N'P') IS NOT NULL DROP PROCEDURE [dbo].[sp_CreateRepeatedAppointments]
GO
CREATE PROCEDURE [dbo].[sp_CreateRepeatedAppointments]
    @AppointmentID int,
    @Count int,
    @IntervalDays int
AS
BEGIN
SET NOCOUNT ON
DECLARE @i int
SET @i = 1
UPDATE [dbo].[Appointment] SET [Repeat ID] = @AppointmentID WHERE [Unique ID] = @AppointmentID AND [Repeat ID] IS NULL
WHILE @i <= @Count
BEGIN
    INSERT INTO [dbo].[Appointment] ([Chart Number], [Start Time], [Repeat ID])
    SELECT [Chart Number], DATEADD(day, @i * @IntervalDays, [Start Time]), [Repeat ID] FROM [dbo].[Appointment] WHERE [Unique ID] = @AppointmentID
    SET @i = @i + 1
END
END
