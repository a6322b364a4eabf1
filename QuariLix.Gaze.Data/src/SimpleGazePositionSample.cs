/*
 * Holds one single-eye gaze sample: its microsecond time, trial and position. Time is computed
 * once in the constructor from Microseconds. GazePosition stays settable, and Data builds a new
 * two-entry array of X and Y on each read.
 */
using System;


namespace QuariLix.Gaze.Data
{
    public class SimpleGazePositionSample : IGazeDataSample
    {
        public long Microseconds { get; private set; }
        public int Trial { get; private set; } 
        public GazePositionCoordinates GazePosition { get; set; }
        public SimpleGazePositionSample(long microseconds, int trial, GazePositionCoordinates gazePosition)
        {
            Microseconds = microseconds;
            Time = IdfDocumentTimeHelper.DateTimeFromMicroseconds(Microseconds);
            Trial = trial;
            GazePosition = gazePosition;
        }

        public StringDouble[] Data { get { return new StringDouble[] { GazePosition.X, GazePosition.Y }; } }

        public System.DateTime Time { get; private set; }

        public IGazeDataSample Clone()
        {
            return new SimpleGazePositionSample(Microseconds, Trial, GazePosition);
        }
    }
}
