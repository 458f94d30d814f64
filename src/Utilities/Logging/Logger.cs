/*
 * Passes info and warning messages to a Serilog logger, leaving the template and values unchanged.
 * Serilog then fills named holes such as {Id} from the values in order.
 */
namespace DeepL.Utilities.Logging
{
    public class Logger : ILogger
    {
        private readonly Serilog.ILogger logger;

        public Logger(Serilog.ILogger logger)
        {
            this.logger = logger;
        }

        public void Info(string messageTemplate, params object?[] propertyValues)
        {
            logger.Information(messageTemplate, propertyValues);
        }

        public void Warning(string messageTemplate, params object?[] propertyValues)
        {
            logger.Warning(messageTemplate, propertyValues);
        }
    }
}
