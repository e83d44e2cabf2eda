/*
 * A Serilog sink that forwards each log event to Firebase Crashlytics. The message is rendered
 * with the given format provider, prefixed with its level name and added to the crash log. Error
 * and Fatal events that carry an exception also record that exception as a non-fatal report.
 */
using System;
using Firebase.Crashlytics;
using Serilog.Core;
using Serilog.Events;
using Java.Lang;

namespace DogNameGenerator.Droid.Services
{
    public class CrashlyticsLogger : ILogEventSink
    {
        private readonly IFormatProvider _formatProvider;

        /// <summary>
        /// The provider may be null, as Setup passes it, in which case messages are rendered with
        /// default formatting.
        /// </summary>
        public CrashlyticsLogger(IFormatProvider formatProvider)
        {
            _formatProvider = formatProvider;
        }

        public void Emit(LogEvent logEvent)
        {
            var message = logEvent.RenderMessage(_formatProvider);
            var crashlytics = FirebaseCrashlytics.Instance;
            // For example, a Warning "Disk low" becomes the log line "WARNING: Disk low", while
            // Verbose events add nothing.
            switch (logEvent.Level)
            {
                case LogEventLevel.Verbose:
                    // Firebase Crashlytics doesn't have specific verbose logging
                    break;
                case LogEventLevel.Debug:
                    crashlytics.Log("DEBUG: " + message);
                    break;
                case LogEventLevel.Information:
                    crashlytics.Log("INFO: " + message);
                    break;
                case LogEventLevel.Warning:
                    crashlytics.Log("WARNING: " + message);
                    break;
                case LogEventLevel.Error:
                    crashlytics.Log("ERROR: " + message);
                    if (logEvent.Exception != null)
                    {
                        // Throwable.FromException turns the .NET exception into a Java throwable,
                        // which is the type RecordException accepts.
                        crashlytics.RecordException(Throwable.FromException(logEvent.Exception));
                    }
                    break;
                case LogEventLevel.Fatal:
                    crashlytics.Log("FATAL: " + message);
                    if (logEvent.Exception != null)
                    {
                        crashlytics.RecordException(Throwable.FromException(logEvent.Exception));
                    }
                    break;
            }
        }

        private void LogToFirebaseCrashlytics(LogEvent logEvent)
        {
            var crashlytics = FirebaseCrashlytics.Instance;
            
            crashlytics.Log(logEvent.RenderMessage(_formatProvider));

            if (logEvent.Exception != null)
            {
                crashlytics.RecordException(Throwable.FromException(logEvent.Exception));
            }
        }
    }
}
