/*
 * Pairs a microsecond time stamp with a gaze position. Being a mutable struct, RescalePosition
 * changes only the copy it is called on, such as the value a list indexer returns.
 */
namespace QuariLix.Gaze.Data
{
    public struct GazeTimeAndPosition
    {
        public long TimeMicroseconds;
        public GazePositionCoordinates Position;

        public GazeTimeAndPosition(long timeMicroseconds, GazePositionCoordinates position)
        {
            TimeMicroseconds = timeMicroseconds;
            Position = position;
        }

        public void RescalePosition(double scaleFactor)
        {
            Position = scaleFactor * Position;
        }
    }
}
