/*
 * Holds the options that choose which columns a general gaze data export writes, and a CSV row
 * type that copies a sample's fields and emits them under those options. ToValues takes these
 * settings through its CsvRecordParam argument. It adds the enabled leading columns in a fixed
 * order and then the chosen data columns, matching the header built by the export helper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuariLix.Csv;

namespace QuariLix.Gaze.Data.Export
{
	public class GazeDataExportSettings : CsvRecordParam
	{
		public IFormatProvider FormatProvider;
		public bool ExportRecordIndex;
		public bool ExportRelativeSeconds;
		public bool ExportTime;
		public bool ExportType;
		public bool ExportTrial;

		/// <summary>
		/// These are indices into each sample's Data array. They are written in array order, and an
		/// index listed twice is written twice.
		/// </summary>
		public int[] ExportedDataColumnIndicies;
	}

	public class GazeDataCsvRecord : IGazeDataSample, ICsvRecord
	{
		public long Microseconds { get; private set; }
		public DateTime Time { get; private set; }
		public int Trial { get; private set; }
		public StringDouble[] Data { get; private set; }

		public IGazeDataSample Clone()
		{
			throw new NotImplementedException();
		}

		public int RecordIndex { get; private set; }
		public double RelativeSeconds { get; private set; }

		public GazeDataCsvRecord()
		{

		}

		/// <param name="recordIndex">Zero based index.</param>
		public GazeDataCsvRecord(IGazeDataSample baseSample, int recordIndex, double relativeSeconds)
		{
			this.Microseconds = baseSample.Microseconds;
			this.Time = baseSample.Time;
			this.Trial = baseSample.Trial;
			// Data shares the base sample's array rather than copying its elements.
			this.Data = baseSample.Data;
			this.RecordIndex = recordIndex;
			this.RelativeSeconds = relativeSeconds;
		}

		public void ParseValues(string[] values, CsvRecordParam param, IFormatProvider formatProvider)
		{
			throw new NotImplementedException();
		}

		public string[] ToValues(CsvRecordParam param, IFormatProvider formatProvider)
		{
			// The param must be a GazeDataExportSettings. Formatting uses its FormatProvider, not
			// the formatProvider argument.
			GazeDataExportSettings dataParam = param as GazeDataExportSettings;

			List<string> list = new List<string>();

			if (dataParam.ExportRecordIndex == true)
			{
				list.Add(this.RecordIndex.ToString(dataParam.FormatProvider));
			}

			if (dataParam.ExportRelativeSeconds == true)
			{
				list.Add(this.RelativeSeconds.ToString(dataParam.FormatProvider));
			}

			if (dataParam.ExportTime == true)
			{
				list.Add(this.Time.ToString(dataParam.FormatProvider));
			}

			if (dataParam.ExportType == true)
			{
				// The Type column always holds the fixed text SMP.
				list.Add("SMP");
			}

			if (dataParam.ExportTrial == true)
			{
				list.Add(this.Trial.ToString(dataParam.FormatProvider));
			}
			
			foreach(int index in dataParam.ExportedDataColumnIndicies)
			{
				list.Add(this.Data[index].ToString(dataParam.FormatProvider));
			}

			return list.ToArray();
		}
		
	}
}
