/*
 * Declares the smoothing modes for gaze lookup by time and how a document treats missing eye gaze
 * columns.
 */
using QuariLix.Gaze.Data.Transformations;

namespace QuariLix.Gaze.Data
{
	public enum SmoothingType
	{
		None,
		SMA,
		WMA,
		EMA
	}

	public enum GazePositionAbsenceHandling
	{
		IgnoreGazePositionAbsence,
		RaiseExceptionIfNoneEyeGazePositionIsPresent,
		RaiseExceptionIfOnlyOneEyeGazePositionIsPresent
	}
}
