/*
 * Serilog sink that forwards each log event to Firebase Crashlytics as a text line prefixed with
 * its level. For Error and Fatal events that carry an exception, it also records that exception as
 * a non-fatal report.
 */
using System;
using Firebase.Crashlytics;
using Android.Runtime;
using Serilog.Core;
using Serilog.Events;

namespace CatNameGenerator.Droid.Services
{
	public class CrashlyticsLogger : ILogEventSink
	{
		private readonly IFormatProvider _formatProvider;

		public CrashlyticsLogger(IFormatProvider formatProvider)
		{
			_formatProvider = formatProvider;
		}

		public void Emit(LogEvent logEvent)
		{
			// With a null format provider the message renders with default culture formatting; a
			// Warning "Saved {Count} names" with Count 3 becomes WARNING: Saved 3 names.
			var logMessage = logEvent.RenderMessage(_formatProvider);

			var crashlytics = FirebaseCrashlytics.Instance;

			// Verbose has no case, so such events are dropped here.
			switch (logEvent.Level)
			{
				case LogEventLevel.Information:
                    crashlytics.Log("INFO: " + logMessage);
					break;
				case LogEventLevel.Debug:
					crashlytics.Log("DEBUG: " + logMessage);

					break;
				case LogEventLevel.Warning:
					crashlytics.Log("WARNING: " + logMessage);

					break;
				case LogEventLevel.Error:
					crashlytics.Log("ERROR: " + logMessage);
					if (logEvent.Exception != null)
					{
						crashlytics.RecordException(global::Java.Lang.Throwable.FromException(logEvent.Exception));
					}

					break;
				case LogEventLevel.Fatal:
					crashlytics.Log("FATAL: " + logMessage);
					if (logEvent.Exception != null)
					{
						crashlytics.RecordException(global::Java.Lang.Throwable.FromException(logEvent.Exception));
					}

					break;
			}
		}
	}
}
