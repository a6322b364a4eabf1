/*
 * Holds one step between gaze samples: start time, duration, start and end positions, and vector
 * and scalar speed and acceleration.
 */
using QuariLix.Geometry;

namespace QuariLix.Gaze.Data.Analysis
{
    public class GazePositionChange
    {
        public double DurationMiliseconds;

        public double StartTimeMiliseconds;

        public GazePositionCoordinates StartPosition;

        public GazePositionCoordinates EndPosition;

        public PointD Velocity;

        public PointD Acceleration;

        public double Speed;

        public double AccelerationValue;

        /// <summary>
        /// Half-open interval: a time equal to start plus duration falls outside.
        /// </summary>
        public bool ContainsTime(double timeMiliseconds)
        {
            return (timeMiliseconds >= StartTimeMiliseconds) &&
                (timeMiliseconds < StartTimeMiliseconds + DurationMiliseconds);
        }
    }
}
