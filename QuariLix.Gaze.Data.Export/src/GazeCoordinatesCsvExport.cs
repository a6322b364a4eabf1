/*
 * Writes one CSV row per gaze sample, holding the sample's microsecond timestamp and the left and
 * right eye gaze X and Y read from the sheet's coordinate columns. The rows are collected in an
 * empty CSV document and written out by a single Save at the end.
 */
using QuariLix.Csv;

namespace QuariLix.Gaze.Data.Export
{
	public static class GazeCoordinatesCsvExport
	{
		public static void ExportGazeCoordinatesToCsvFile(this IGazeDataSheet gazeData, string filename, char separatorChar)
		{
			CsvDocument<GazeCoordinatesCsvRecord> csv = CsvDocument<GazeCoordinatesCsvRecord>.CreateEmptyFile(filename, separatorChar,
				"Original file name '" + filename + "'",  GazeCoordinatesCsvRecord.ColumnNames(separatorChar)
				);

			foreach (IGazeDataSample sample in gazeData.Samples)
			{
				// Coordinate column indices are read only when the sheet reports that eye present.
				// Otherwise GazePositionCoordinates.Zero is written, so every row still has five
				// values.
				GazePositionCoordinates leftEyeGazeCoordinates = gazeData.IsLeftEyeGazePositionPresent
					? new GazePositionCoordinates()
					{
						X = sample.Data[gazeData.ColumnIndexOfLeftEyeGazePositionXCoordinate].ToDouble(),
						Y = sample.Data[gazeData.ColumnIndexOfLeftEyeGazePositionYCoordinate].ToDouble()
					}
					: GazePositionCoordinates.Zero;
				GazePositionCoordinates rightEyeGazeCoordinates = gazeData.IsRightEyeGazePositionPresent
					? new GazePositionCoordinates()
					{
						X = sample.Data[gazeData.ColumnIndexOfRightEyeGazePositionXCoordinate].ToDouble(),
						Y = sample.Data[gazeData.ColumnIndexOfRightEyeGazePositionYCoordinate].ToDouble()
					}
					: GazePositionCoordinates.Zero;

				// The sample's Microseconds value is stored in the record's Ticks property and
				// written under the Ticks header.
				GazeCoordinatesCsvRecord record = new GazeCoordinatesCsvRecord(sample.Microseconds, leftEyeGazeCoordinates, rightEyeGazeCoordinates);

				csv.AddRecord(record, false);
			}

			csv.Save();
		}


	}
}
