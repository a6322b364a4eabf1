/*
 * Describes one stimulus shown during a recording: its name, trial, file path and a microsecond
 * time window whose start and end both count as inside. DwellTime is end minus start.
 */
namespace QuariLix.Gaze.Data
{
    public class GazeStimulus
    {
        public string Name;
        public int Trial;
        public string AbsoluteFilePath;

        public long StartTimeMicroseconds;
        public long EndTimeMicroseconds;
        public long DwellTime { get { return EndTimeMicroseconds - StartTimeMicroseconds; } }

        public bool IsTimeInRange(long timeMicroseconds)
        {
            return timeMicroseconds >= StartTimeMicroseconds && timeMicroseconds <= EndTimeMicroseconds;
        }

        public override string ToString()
        {
            return Name + " (" + StartTimeMicroseconds + " - " + EndTimeMicroseconds + ")";
        }
    }
}
