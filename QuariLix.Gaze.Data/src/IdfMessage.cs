/*
 * A timestamped, trial-tagged text message row. ToString writes microseconds, "MSG", trial and the
 * message joined by tabs, with numbers formatted by the given culture or the default one.
 */
using System;

namespace QuariLix.Gaze.Data
{
    public class IdfMessage : IdfRaw
    {
        private string message;
        public string Message
        {
            get { return this.message; }
            private set { this.message = value; }
        }

        public IdfMessage(long microseconds, int trial, string message)
            : base(microseconds, trial)
        {
            this.Message = message;
        }

        public string ToString(IFormatProvider formatProvider)
        {
            return this.Microseconds.ToString(formatProvider) + GazeDataSettings.Separator + "MSG" + GazeDataSettings.Separator + this.Trial.ToString(formatProvider) + GazeDataSettings.Separator + this.Message;
        }

        public override string ToString()
        {
            return ToString(GazeDataSettings.DefaultCultureInfo);
        }
    }
}
