/*
 * Gives every IDF row its microsecond timestamp and trial, and converts microseconds into .NET
 * time values.
 */
using System;

namespace QuariLix.Gaze.Data
{
    public static class IdfDocumentTimeHelper
    {
        /// <summary>
        /// A DateTime or TimeSpan tick is 100 ns, so one microsecond is 10 ticks; 1,500,000
        /// microseconds becomes 15,000,000 ticks, which is 1.5 s.
        /// </summary>
        private const long smiTicksToDateTimeTicksCoefficient = 10;

        public static long MicrosecondsToDateTimeTicks(long microseconds)
        {
            return smiTicksToDateTimeTicksCoefficient * microseconds;
        }

        public static TimeSpan TimeSpanFromMicroseconds(long microseconds)
        {
            return TimeSpan.FromTicks(IdfDocumentTimeHelper.MicrosecondsToDateTimeTicks(microseconds));
        }

        public static DateTime DateTimeFromMicroseconds(long microseconds)
        {
            // The ticks count from DateTime.MinValue, and a negative value makes the DateTime
            // constructor throw.
            return new DateTime(IdfDocumentTimeHelper.MicrosecondsToDateTimeTicks(microseconds));
        }
    }

    public abstract class IdfRaw
    {
        private long microseconds;
        public long Microseconds
        {
            get { return this.microseconds; }
            private set { this.microseconds = value; }
        }


        private int trial;
        public int Trial
        {
            get { return this.trial; }
            private set { this.trial = value; }
        }

        /// <summary>
        /// Computed on first read and then cached; Microseconds cannot be set from outside, so the
        /// cache cannot go stale.
        /// </summary>
        private DateTime? time = null;
        public DateTime Time
        {
            get
            {
                if (time == null)
                    time = IdfDocumentTimeHelper.DateTimeFromMicroseconds(Microseconds);
                return time.Value;
            }
        }

        public IdfRaw(long microseconds, int trial)
        {
            this.Microseconds = microseconds;
            this.Trial = trial;
        }
    }
}
