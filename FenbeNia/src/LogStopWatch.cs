/*
 * Times a method against both its own start and a separate test start, and writes comma-separated
 * STOPWATCH lines to a log4net logger. The constructor records the start and writes a START line,
 * CheckPoint writes intermediate lines, and Stop writes a final line with checkpoint, method and
 * test elapsed times. A static switch gates all output and is read from service settings on the
 * first construction while unset. A static counter numbers each written line across all instances.
 */
using System;
using log4net;
using Zalronia.DataBase;


namespace FenbeNia
{
    public class LogStopWatch
    {
        public static bool? DoLogging { get; set; }
        public static string TopLoggedName { get; set; }

        public ILog Log { get; set; }

        /// <summary>
        /// Shared by all instances and incremented before each written line, so the first logged
        /// line carries 1.
        /// </summary>
        private static long ordinal = 0;

        private DateTime MethodStartDateTime;
        private DateTime MethodEndDateTime;
        private DateTime TestStartDateTime;
        /// <summary>
        /// Starts equal to the method start, so the first CheckPoint or Stop measures from
        /// construction.
        /// </summary>
        private DateTime LastCheckPointRequestDateTime;
        private String LoggedMethodName;
        private String ID1;
        private String ID2;
        private String ID3;

        //Start the stopwatch and log it
        public LogStopWatch(ILog MyLog, string LoggedMethod, string StartMessage, DateTime TestStart, String Id1, String Id2, String Id3, ZalroniaDataContext dc)
        {
            Log = MyLog;
           
            LoggedMethodName = LoggedMethod;
            MethodStartDateTime = DateTime.Now;
            LastCheckPointRequestDateTime = MethodStartDateTime;
            ID1 = Id1;
            ID2 = Id2;
            ID3 = Id3;
            TestStartDateTime = TestStart;
            // Settings are read only while the switch is null; once it is set, later instances
            // reuse it and ignore dc.
            if (DoLogging == null) DoLogging = ServiceSettingsHelper.GetSettingsInstance(false, dc).DoStopwatchBasedLogging;
            if (DoLogging != null && (bool)DoLogging)
            {
                // The START line's elapsed value is computed at TestStart itself, which was just
                // stored as the test start, so it is always 0.
                Log.InfoFormat(",STOPWATCH,{8},START, {0},{1}, @,{2}, , ,Elapsed,{3},,, ID1,{4}, ID2,{5}, ID3,{6}, {7}", LoggedMethod, StartMessage,
                    MethodStartDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), TestElapsedMilliSecondsAt(TestStart), ID1, ID2, ID3, TopLoggedName, ++ordinal);
            }
        }

        public double TestElapsedMilliSecondsAt(DateTime SomeTime)
        {
            // Example: a test started at 10:00:00.000 and SomeTime 10:00:01.250 give 1250; a
            // SomeTime before the test start gives a negative value.
            return  (SomeTime - TestStartDateTime).TotalMilliseconds;
        }

        public double MethodElapsedMilliSecondsAt(DateTime SomeTime)
        {
            return (SomeTime - MethodStartDateTime).TotalMilliseconds;
        }

        public double CheckPointElapsedMilliSecondsAt(DateTime SomeTime)
        {
            return ((SomeTime - LastCheckPointRequestDateTime).TotalMilliseconds);
        }

        //Write a stop message in the log
        public void Stop(string StopMessage)
        {
            MethodEndDateTime = DateTime.Now;
            if (DoLogging != null && (bool)DoLogging)
            {
                Log.InfoFormat(",STOPWATCH,{10},STOPPED,{0},{1}, @,{2},LastCheckPointElapsed,{3},MethodElapsed,{4}, TestElapsed,{5}, ID1,{6}, ID2,{7}, ID,{8}, {9}", LoggedMethodName,
                   StopMessage, MethodEndDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), CheckPointElapsedMilliSecondsAt(MethodEndDateTime), MethodElapsedMilliSecondsAt(MethodEndDateTime),
                   TestElapsedMilliSecondsAt(MethodEndDateTime), ID1, ID2, ID3, TopLoggedName, ++ordinal);
            }
        }

        //Write a check point message in the log
        public void CheckPoint(string CheckPointMessage)
        {
            DateTime checkPointDateTime = DateTime.Now;
            if (DoLogging != null && (bool)DoLogging)
            {
                Log.InfoFormat(",STOPWATCH,{10},CHECK,{0},{1}, @,{2}, LastCheckPointElapsed,{3}, MethodElapsed,{4}, TestElapsed,{5}, ID1,{6}, ID2,{7}, ID,{8}, {9}", LoggedMethodName,
                    CheckPointMessage, checkPointDateTime.ToString("yyyy-MM-dd HH:mm:ss.fff"), CheckPointElapsedMilliSecondsAt(checkPointDateTime), MethodElapsedMilliSecondsAt(checkPointDateTime),
                    TestElapsedMilliSecondsAt(checkPointDateTime), ID1, ID2, ID3, TopLoggedName, ++ordinal);
                // The baseline advances only when logging is on, so the next interval is measured
                // from this checkpoint.
                LastCheckPointRequestDateTime = checkPointDateTime;
            }
        }
    }
}
