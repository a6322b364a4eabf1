/*
 * Describes one detected gaze event for one eye: its state, its time and record span, its
 * positions and its speed extremes. Duration and sample count are derived from the span ends.
 * CompareTo orders events by start time only, so sorting a mixed list interleaves both eyes in
 * time order.
 */
using System;

namespace QuariLix.Gaze.Data.Analysis
{
    public struct GazeEvent : IComparable<GazeEvent>
    {
        #region define properties
        public EyeLaterality EyeLaterality;
        public GazeState GazeState;

        public double StartTimeMiliseconds;
        public double EndTimeMiliseconds;

        public int StartRecordIndex;
        public int EndRecordIndex;

        public GazePositionCoordinates StartPosition;
        public GazePositionCoordinates EndPosition;
        public GazePositionCoordinates PositionAveraged;
        public double PositionVariance;
        public double PositionDisplacement;
        public double PositionPathLength;

        public double MaximalSpeed;
        public double MinimalSpeed;
        public double MaximalAcceleration;
        public double MinimalAcceleration;
        #endregion

        #region derived values

        public double DurationMiliseconds { get { return EndTimeMiliseconds - StartTimeMiliseconds; } }
        /// <summary>
        /// Record indices are inclusive at both ends, so indices 10 to 14 give 5 samples.
        /// </summary>
        public int NumberOfDataSamples { get { return EndRecordIndex - StartRecordIndex + 1; } }
        #endregion

        #region overriden and implemented methods
        public override string ToString()
        {
            return GazeState.ToString() + ", time: " + StartTimeMiliseconds + " - " + EndTimeMiliseconds + " (" + DurationMiliseconds + " ms), n=" + StartRecordIndex.ToString() + " - " + EndRecordIndex.ToString() + " (" + NumberOfDataSamples.ToString() + ")";
        }
        public int CompareTo(GazeEvent other)
        {
            // Events that start at the same time compare as equal, whatever their eye or state.
            return StartTimeMiliseconds.CompareTo(other.StartTimeMiliseconds);
        }
        #endregion
    }
}
