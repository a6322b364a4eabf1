using System;

namespace QuariLix.Csv
{
    /// <summary>
    /// One row of a CSV document: it reads itself from the row's values and writes itself back as
    /// values in the same column order.
    /// </summary>
    public interface ICsvRecord
    {
        void ParseValues(string[] values, CsvRecordParam param, IFormatProvider formatProvider);
        string[] ToValues(CsvRecordParam param, IFormatProvider formatProvider);
    }

    /// <summary>
    /// Base of the parameters a document hands to each of its records; records that need none get
    /// null.
    /// </summary>
    public class CsvRecordParam
    {
    }
}
