/*
 * Describes one search hit: the cell's row, its column index and name, its sample's time, and the
 * matching value.
 */
using System;

namespace QuariLix.Gaze.Data
{
    public class GazeDataFoundElementInformation
    {
        public int RowIndex;
        public int ColumnIndex;
        public string ColumnName;
        public long Microseconds;
        public DateTime Time;
        public StringDouble Value;
    }
}
