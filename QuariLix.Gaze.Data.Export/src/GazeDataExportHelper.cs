/*
 * Exports a gaze data sheet to a CSV file with the columns selected in the settings. It builds the
 * header line, then wraps every sample in a GazeDataCsvRecord carrying its zero-based index and
 * its seconds since the first sample. It saves the rows through a CSV document that formats each
 * one with the same settings.
 */
using System;
using QuariLix.Csv;
using System.Collections.Generic;

namespace QuariLix.Gaze.Data.Export
{
	public static class GazeDataExportHelper
	{
		public static void ExportToCsvFile(this IGazeDataSheet gazeData, string filename, char separatorChar, GazeDataExportSettings exportSettings)
		{
			string columnNames = "";
			if (exportSettings.ExportRecordIndex == true)
			{
				columnNames += "Record Index" + separatorChar;
			}
			if (exportSettings.ExportRelativeSeconds == true)
			{
				columnNames += "Relative Seconds" + separatorChar;
			}
			if (exportSettings.ExportTime == true)
			{
				columnNames += "Time" + separatorChar;
			}
			if (exportSettings.ExportType == true)
			{
				columnNames += "Type" + separatorChar;
			}
			if (exportSettings.ExportTrial == true)
			{
				columnNames += "Trial" + separatorChar;
			}

			for (int exportIndex = 0; exportIndex < exportSettings.ExportedDataColumnIndicies.Length; exportIndex++)
			{
				// Data column indices are offset by three into the sheet's column names, so index
				// 0 takes ColumnNames[3]. A separator is placed only between data column names.
				columnNames += gazeData.ColumnNames[exportSettings.ExportedDataColumnIndicies[exportIndex] + 3];

				if (exportIndex < exportSettings.ExportedDataColumnIndicies.Length - 1)
				{
					columnNames += separatorChar;
				}
			}

			List<GazeDataCsvRecord> list = new List<GazeDataCsvRecord>(gazeData.SampleCount);

			// At least one sample is needed, because the first sample's time is read
			// unconditionally. Relative seconds are measured from it, so a sample 0.25 s later
			// gets 0.25.
			DateTime firstDateTime = gazeData.Samples[0].Time;

			for (int i = 0; i < gazeData.SampleCount; i++)
			{
				IGazeDataSample sample = gazeData.Samples[i];
				double relativeSeconds = (sample.Time - firstDateTime).TotalSeconds;

				list.Add(new GazeDataCsvRecord(sample, i, relativeSeconds));
			}

			CsvDocument<GazeDataCsvRecord> csv = new CsvDocument<GazeDataCsvRecord>(list, exportSettings, false);
			csv.SaveAs(filename, separatorChar, "Original file name '" + filename + "', exported: " + DateTime.Now.ToString(), columnNames);
		}

	}
}
