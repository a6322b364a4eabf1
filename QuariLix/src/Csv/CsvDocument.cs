using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace QuariLix.Csv
{
    /// <summary>
    /// A list of records kept as a text file: an optional comment line starting with '#', a line
    /// of column names, then one line per record with its values joined by the separator. Values
    /// are written and read with the invariant culture and are not quoted.
    /// </summary>
    public class CsvDocument<T> : IEnumerable<T> where T : ICsvRecord, new()
    {
        private const string commentMarker = "#";
        private static readonly IFormatProvider formatProvider = CultureInfo.InvariantCulture;

        private List<T> records;
        private CsvRecordParam param;
        private string filePath;
        private char separator;
        private string comment;
        private string columnNames;

        public CsvDocument(IEnumerable<T> records)
            : this(records, null, true)
        {
        }

        /// <param name="copyRecords">False keeps the given list itself (when it is a list), so
        /// records added to it later are saved too.</param>
        public CsvDocument(IEnumerable<T> records, CsvRecordParam param, bool copyRecords)
        {
            List<T> list = records as List<T>;
            this.records = copyRecords || list == null ? records.ToList() : list;
            this.param = param;
        }

        /// <summary>
        /// Reads every record of the file; the first line that is neither empty nor a comment
        /// holds the column names and is skipped.
        /// </summary>
        public static CsvDocument<T> Load(string filePath, char separator)
        {
            List<T> records = new List<T>();
            bool columnNamesRead = false;
            foreach (string line in File.ReadAllLines(filePath))
            {
                if (line.Trim().Length == 0 || line.StartsWith(commentMarker))
                    continue;
                if (!columnNamesRead)
                {
                    columnNamesRead = true;
                    continue;
                }
                T record = new T();
                record.ParseValues(line.Split(separator), null, formatProvider);
                records.Add(record);
            }
            return new CsvDocument<T>(records, null, false) { filePath = filePath, separator = separator };
        }

        /// <summary>
        /// Writes a file holding only the comment and the column names, and returns an empty
        /// document bound to it; Save writes the records added since.
        /// </summary>
        public static CsvDocument<T> CreateEmptyFile(string filePath, char separator, string comment, string columnNames)
        {
            CsvDocument<T> csv = new CsvDocument<T>(new List<T>(), null, false);
            csv.SaveAs(filePath, separator, comment, columnNames);
            return csv;
        }

        /// <param name="saveImmediately">True appends the record's line to the bound file at once.</param>
        public void AddRecord(T record, bool saveImmediately)
        {
            records.Add(record);
            if (saveImmediately)
                File.AppendAllLines(filePath, new[] { recordToLine(record) });
        }

        /// <summary>
        /// Writes the whole document to the file it was loaded from or last saved as.
        /// </summary>
        public void Save()
        {
            List<string> lines = new List<string>(records.Count + 2);
            if (comment != null)
                lines.Add(commentMarker + " " + comment);
            lines.Add(columnNames ?? "");
            foreach (T record in records)
                lines.Add(recordToLine(record));
            File.WriteAllLines(filePath, lines);
        }

        public void SaveAs(string filePath, char separator, string comment, string columnNames)
        {
            this.filePath = filePath;
            this.separator = separator;
            this.comment = comment;
            this.columnNames = columnNames;
            Save();
        }

        private string recordToLine(T record)
        {
            return string.Join(separator.ToString(), record.ToValues(param, formatProvider));
        }

        public IEnumerator<T> GetEnumerator()
        {
            return records.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
