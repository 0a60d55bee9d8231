/*
 * Sends support debug lines to the Support log only when it is configured. Application errors
 * always go to the Welnenix log and also to Support when it is configured.
 */
namespace Welnenix.Platform
{
    /// <summary>Shortcuts to the "Welnenix" application log and the "Support" log.</summary>
    public static class WelnenixLogging
    {
        public static void Log_SupportDebug(string message)
        {
            if (Logging.EnableSupportLogging)
                Logging.GetLogger("Support").Debug(message);
        }

        public static void Log_ApplicationError(string message)
        {
            Logging.GetLogger("Welnenix").Error(message);
            if (Logging.EnableSupportLogging)
                Logging.GetLogger("Support").Error(message);
        }
    }
}
