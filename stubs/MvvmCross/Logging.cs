// Stand-in for MvvmCross logging (not served here): log levels, the log and its provider, and the
// extension calls the code makes, written to NLog.
using System;

namespace MvvmCross.Logging
{
    public enum MvxLogLevel
    {
        Trace,
        Debug,
        Info,
        Warn,
        Error,
        Fatal
    }

    public interface IMvxLog
    {
        bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);
        bool IsLogLevelEnabled(MvxLogLevel logLevel);
    }

    public interface IMvxLogProvider
    {
        IMvxLog GetLogFor(Type type);
        IMvxLog GetLogFor<T>();
        IMvxLog GetLogFor(string name);
    }

    public class MvxNLogProvider : IMvxLogProvider
    {
        public IMvxLog GetLogFor(Type type) => GetLogFor(type.FullName);
        public IMvxLog GetLogFor<T>() => GetLogFor(typeof(T));
        public IMvxLog GetLogFor(string name) => new MvxNLog(NLog.LogManager.GetLogger(name ?? "Mvx"));
    }

    public class MvxNLog : IMvxLog
    {
        private readonly NLog.Logger _logger;

        public MvxNLog(NLog.Logger logger)
        {
            _logger = logger;
        }

        private static NLog.LogLevel Map(MvxLogLevel level) => NLog.LogLevel.FromOrdinal((int)level);

        public bool IsLogLevelEnabled(MvxLogLevel logLevel) => _logger.IsEnabled(Map(logLevel));

        public bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters)
        {
            if (messageFunc == null)
                return IsLogLevelEnabled(logLevel);
            var message = messageFunc();
            if (formatParameters != null && formatParameters.Length > 0)
                message = string.Format(message, formatParameters);
            _logger.Log(Map(logLevel), exception, message);
            return true;
        }
    }

    public static class MvxLogExtensions
    {
        public static void Trace(this IMvxLog log, string message, params object[] args) => log.Log(MvxLogLevel.Trace, () => message, null, args);
        public static void Debug(this IMvxLog log, string message, params object[] args) => log.Log(MvxLogLevel.Debug, () => message, null, args);
        public static void Info(this IMvxLog log, string message, params object[] args) => log.Log(MvxLogLevel.Info, () => message, null, args);
        public static void Warn(this IMvxLog log, string message, params object[] args) => log.Log(MvxLogLevel.Warn, () => message, null, args);
        public static void Error(this IMvxLog log, string message, params object[] args) => log.Log(MvxLogLevel.Error, () => message, null, args);
        public static void Error(this IMvxLog log, Exception exception, string message, params object[] args) => log.Log(MvxLogLevel.Error, () => message, exception, args);
        public static void ErrorException(this IMvxLog log, string message, Exception exception, params object[] args) => log.Log(MvxLogLevel.Error, () => message, exception, args);
    }
}
