/*
 * A CSV row type, for writing only, that holds a timestamp and the gaze coordinates of both eyes.
 * ColumnNames gives the header, and ToValues gives the matching five values in the same order:
 * Ticks, left X, left Y, right X, right Y.
 */
using System;
using QuariLix.Csv;
using System.Collections.Generic;

namespace QuariLix.Gaze.Data.Export
{
	public class GazeCoordinatesCsvRecord : ICsvRecord
	{
		public long Ticks { get; private set; }
		public GazePositionCoordinates LeftEye { get; private set; }
		public GazePositionCoordinates RightEye { get; private set; }

		public GazeCoordinatesCsvRecord()
		{

		}

		public GazeCoordinatesCsvRecord(long ticks, GazePositionCoordinates leftEye, GazePositionCoordinates rightEye)
		{
			this.Ticks = ticks;
			this.LeftEye = leftEye;
			this.RightEye = rightEye;
		}

		public void ParseValues(string[] values, CsvRecordParam param, IFormatProvider formatProvider)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// The header is joined with the same separator as the data rows, so it splits into the
		/// same five columns.
		/// </summary>
		public static string ColumnNames(char separator)
		{
			return "Ticks" + separator + "LeftEyeX" + separator + "LeftEyeY" + separator + "RightEyeX" + separator + "RightEyeY";
		}

		public string[] ToValues(CsvRecordParam param, IFormatProvider formatProvider)
		{
			// The capacity of five matches the five header columns. Each value is formatted with
			// the caller's format provider, which decides things such as the decimal mark.
			List<string> list = new List<string>(5);

			list.Add(this.Ticks.ToString(formatProvider));
			list.Add(this.LeftEye.X.ToString(formatProvider));
			list.Add(this.LeftEye.Y.ToString(formatProvider));
			list.Add(this.RightEye.X.ToString(formatProvider));
			list.Add(this.RightEye.Y.ToString(formatProvider));

			return list.ToArray();
		}
	}
}
