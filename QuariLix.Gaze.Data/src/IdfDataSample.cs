/*
 * One sample row: tab-separated values behind a timestamp and trial. ParseData splits a raw line
 * into StringDouble cells. ToString rebuilds a line as microseconds, "SMP", trial and then the
 * cells, all joined by tabs.
 */
using System;

namespace QuariLix.Gaze.Data
{
    public class IdfDataSample : IdfRaw, IGazeDataSample
    {
        private StringDouble[] data;
        public StringDouble[] Data
        {
            get { return this.data; }
            private set { this.data = value; }
        }

        public IdfDataSample(long microseconds, int trial, StringDouble[] data)
            : base(microseconds, trial)
        {
            this.Data = data;
        }

        public static IdfDataSample ParseData(long microseconds, int trial, string rawDataLine, IFormatProvider formatProvider)
        {
            // Every tab-separated field becomes one cell, so an empty line gives a single empty
            // cell and adjacent tabs give empty cells.
            string[] rawData = rawDataLine.Split(new[] { GazeDataSettings.Separator });
            int cols = rawData.Length;
            StringDouble[] data = new StringDouble[cols];
            for (int i = 0; i < cols; i++)
            {
                data[i] = new StringDouble(rawData[i], formatProvider);
            }
            return new IdfDataSample(microseconds, trial, data);
        }

        public string ToString(IFormatProvider formatProvider)
        {
            string txt = this.Microseconds.ToString(formatProvider) + GazeDataSettings.Separator + "SMP" + GazeDataSettings.Separator + this.Trial.ToString(formatProvider) + GazeDataSettings.Separator;
            for (int i = 0; i < this.Data.Length; i++)
            {
                StringDouble sd = this.Data[i];
                txt += sd.ToString(formatProvider);
                if (i < this.Data.Length - 1)
                    txt += GazeDataSettings.Separator;
            }
            return txt;
        }

        public override string ToString()
        {
            return ToString(GazeDataSettings.DefaultCultureInfo);
        }


        /// <summary>
        /// Array.Clone makes a new array, so replacing a cell in the copy leaves this sample's Data
        /// array untouched.
        /// </summary>
        public IGazeDataSample Clone()
        {
            return new IdfDataSample(Microseconds, Trial, (StringDouble[])Data.Clone());
        }
    }
}
