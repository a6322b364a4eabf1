/*
 * Declares the option, state and result types for gaze-event analysis: the detection method, the
 * dispersion measure, the gaze state of a sample, a fixation record, and which eye's data is read.
 */
using QuariLix.Geometry;
using QuariLix.Gaze.Data;

namespace QuariLix.Gaze.Data.Analysis
{
    public enum GazeEventsAnalysisMethod
    {
        VelocityThreshold,
        PositionDispersion
    }

    public enum GazePositionDispersionCalculationMethod
    {
        ExtremaDistance,
        Variance
    }

    public enum GazeState
    {
        Undetermined,
        Fixation,
        Saccade,
        Blink
    }

    public struct GazeFixation
    {
        public double StartTimeMiliseconds;
        public GazePositionCoordinates AveragedGazeCoordinates;
        public double DurationMiliseconds;
    }

    public enum EyeLaterality
    {
        Left, 
        Right,
        /// <summary>
        /// Averaged selects the per-sample midpoint of both eyes.
        /// </summary>
        Averaged
    }
}
