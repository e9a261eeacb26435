// Stand-in for MvvmCross logging (not served here): log levels, the log and its provider, and the
// level calls the code makes, written to NLog.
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

    /// <summary>
    /// The level calls are members of the log itself, so callers need no using for them.
    /// </summary>
    public interface IMvxLog
    {
        bool Log(MvxLogLevel logLevel, Func<string> messageFunc, Exception exception = null, params object[] formatParameters);
        bool IsLogLevelEnabled(MvxLogLevel logLevel);

        void Trace(string message, params object[] args) => Log(MvxLogLevel.Trace, () => message, null, args);
        void Debug(string message, params object[] args) => Log(MvxLogLevel.Debug, () => message, null, args);
        void Info(string message, params object[] args) => Log(MvxLogLevel.Info, () => message, null, args);
        void Warn(string message, params object[] args) => Log(MvxLogLevel.Warn, () => message, null, args);
        void Error(string message, params object[] args) => Log(MvxLogLevel.Error, () => message, null, args);
        void Error(Exception exception, string message, params object[] args) => Log(MvxLogLevel.Error, () => message, exception, args);
        void ErrorException(string message, Exception exception, params object[] args) => Log(MvxLogLevel.Error, () => message, exception, args);
    }

    public interface IMvxLogProvider
    {
        IMvxLog GetLogFor(Type type);
        IMvxLog GetLogFor<T>();
        IMvxLog GetLogFor(string name);
    }

    public class NLogLogProvider : IMvxLogProvider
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
}
