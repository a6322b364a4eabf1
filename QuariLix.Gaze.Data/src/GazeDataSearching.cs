/*
 * Scans every sample of a gaze-data sheet for a text phrase and records each hit. For each row it
 * first tests the microseconds value, then the time, then each data value. Each value is converted
 * to a string and searched for the phrase as a substring, so one row can yield several hits, added
 * in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuariLix.Gaze.Data
{
    /// <summary>
    /// Contains methods that enable searching (or finding) particular values within gaze data
    /// </summary>
    public static class GazeDataSearching
    {
        /// <summary>
        /// Finds all time stamps and data values of the samples that contain the specified phrase.
        /// </summary>
        public static List<GazeDataFoundElementInformation> FindPhraseWithinData(IGazeDataSheet gazeData, string phrase)
        {
            var result = new List<GazeDataFoundElementInformation>();
            for (int i = 0; i < gazeData.Samples.Count; i++)
            {
                var row = gazeData.Samples[i];
                GazeDataFoundElementInformation foundElementInformation;
                // The test is a case-sensitive substring match on the value's default string form,
                // which follows the current culture. An empty phrase matches at index 0, so it
                // reports every cell.
                if (row.Microseconds.ToString().IndexOf(phrase) >= 0)
                {
                    // Columns outside the Data array get sentinel indices: -2 for microseconds
                    // here and -1 for time below. This keeps them apart from data indices, which
                    // start at 0.
                    foundElementInformation = new GazeDataFoundElementInformation
                    {
                        RowIndex = i,
                        ColumnIndex = -2,
                        ColumnName = "Microseconds",
                        Microseconds = row.Microseconds,
                        Time = row.Time,
                        Value = row.Microseconds
                    };
                    result.Add(foundElementInformation);
                }

                if (row.Time.ToString().IndexOf(phrase) >= 0)
                {
                    foundElementInformation = new GazeDataFoundElementInformation
                    {
                        RowIndex = i,
                        ColumnIndex = -1,
                        ColumnName = "Time",
                        Microseconds = row.Microseconds,
                        Time = row.Time,
                        Value = row.Time.ToString()
                    };
                    result.Add(foundElementInformation);
                }
                // ColumnNames also lists the leading columns that come before the data values, so
                // data index j maps to name j + 2, or to j + 3 when a "Type" column is listed; for
                // example, j = 0 with "Type" present reads ColumnNames[3].
                int skip = 2;
                if (gazeData.ColumnNames.Contains("Type"))
                    skip += 1;

                for (int j = 0; j < row.Data.Count(); j++)
                {
                    string columnValue = row.Data[j].ToString();
                    if (columnValue.IndexOf(phrase) >= 0)
                    {
                        foundElementInformation = new GazeDataFoundElementInformation
                        {
                            RowIndex = i,
                            ColumnIndex = j,
                            ColumnName = gazeData.ColumnNames[j + skip],
                            Microseconds = row.Microseconds,
                            Time = row.Time,
                            Value = columnValue
                        };
                        result.Add(foundElementInformation);
                    }
                }
            }

            return result;
        }
    }
}
