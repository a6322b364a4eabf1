/*
 * Declares a view of a recorded gaze session. It covers the ordered samples with their time span,
 * stimuli found by time, and the column layout. Gaze can be looked up by record index, or by
 * seconds with optional smoothing. Gaze can also be updated in place, and pupil diameters read per
 * record.
 */
using System;
using System.Collections.Generic;

namespace QuariLix.Gaze.Data
{
	public interface IGazeDataSheet
	{
		int SampleCount { get; }
		int? CalibrationAreaX { get; }
		int? CalibrationAreaY { get; }

		List<IGazeDataSample> Samples { get; }
		long StartTimeMicroseconds { get; }
		long EndTimeMicroseconds { get; }

		List<GazeStimulus> Stimuli { get; }
		GazeStimulus GetStimulus(long timeMicroseconds);

		int ColumnCount { get; }
		string[] ColumnNames { get; }
		/// <summary>
		/// IdfTxtDocument sets this to the number of leading file columns that have no slot in a
		/// sample's Data.
		/// </summary>
		int SampleDataColumnOffset { get; }

		bool IsLeftEyeGazePositionPresent { get; }
		bool IsRightEyeGazePositionPresent { get; }

		/// <summary>
		/// These index into a sample's Data, not into ColumnNames; IdfTxtDocument uses -1 for an
		/// absent column.
		/// </summary>
		int ColumnIndexOfLeftEyeGazePositionXCoordinate { get; }
		int ColumnIndexOfLeftEyeGazePositionYCoordinate { get; }
		int ColumnIndexOfRightEyeGazePositionXCoordinate { get; }
		int ColumnIndexOfRightEyeGazePositionYCoordinate { get; }

		void GetGazePosition(int recordIndex,
			out DateTime time,
			out GazePositionCoordinates leftEyeCoordinates, out GazePositionCoordinates rightEyeCoordinates);
		void GetGazePosition(double seconds,
			out int recordIndex,
			out GazePositionCoordinates leftEyeCoordinates, out GazePositionCoordinates rightEyeCoordinates,
			SmoothingType smoothingType = SmoothingType.None, double smoothingRangeInSeconds = 0);
		void UpdateGazePosition(int recordIndex, GazePositionCoordinates newLeftEyeCoordinates, GazePositionCoordinates newRightEyeCoordinates);

		void GetPupilDiameter(int recordIndex,
			out double leftPupilDiameterX, out double leftPupilDiameterY,
			out double rightPupilDiameterX, out double rightPupilDiameterY);
	}
}
