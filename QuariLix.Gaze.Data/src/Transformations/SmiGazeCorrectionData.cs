/*
 * Loads gaze correction records from an XML chronicle and serves a correction matrix per eye for
 * any frame. Load parses each record and its theta and phi parameters. The constructor turns every
 * record into a GazeTransformMatrix and files it under the left or right eye in file order. The
 * lookup counts how many of that eye's records apply at or before the frame and uses that count to
 * index the matching list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Globalization;

namespace QuariLix.Gaze.Data.Transformations
{
    public struct SmiGazeCorrectionVector
    {
        public double X;
        public double Y;
        public double Z;

        public SmiGazeCorrectionVector(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public static readonly SmiGazeCorrectionVector Zero = new SmiGazeCorrectionVector(0, 0, 0);
    }

    public class SmiGazeCorrectionRecord
    {
        public long ApplyAtFrame;
        public string EyeId;
        public string CalibrationType;
        public string Type;
        public SmiGazeCorrectionVector Theta;
        public SmiGazeCorrectionVector Phi;

        /// <summary>
        /// Theta fills the Mxx, Myx and MTx entries, phi fills Mxy, Myy and MTy, and the w entries
        /// are fixed at 0, 0 and 1.
        /// </summary>
        public GazeTransformMatrix GetTransformMatrix()
        {
            return new GazeTransformMatrix() { 
                Mxx = Theta.X, 
                Myx = Theta.Y, 
                MTx = Theta.Z, 
                Mxy = Phi.X, 
                Myy = Phi.Y, 
                MTy = Phi.Z, 
                Mxw = 0, 
                Myw = 0, 
                Mww = 1 };
        }
    }

    public class SmiGazeCorrectionData
    {
        public List<GazeTransformMatrix> LeftEyeGazePositionCorrectionMatricies;
        public List<GazeTransformMatrix> RightEyeGazePositionCorrectionMatricies;

        /// <summary>
        /// Kept alongside the per-eye lists because the lookup counts records here, by eye id and
        /// frame.
        /// </summary>
        private SmiGazeCorrectionRecord[] gazeCorrectionData = null;

        public SmiGazeCorrectionData(SmiGazeCorrectionRecord[] gazeCorrectionData)
        {
            this.gazeCorrectionData = gazeCorrectionData;
            LeftEyeGazePositionCorrectionMatricies = new List<GazeTransformMatrix>();
            RightEyeGazePositionCorrectionMatricies = new List<GazeTransformMatrix>();
            for (int i = 0; i < gazeCorrectionData.Length; i++)
            {
                var gcd = gazeCorrectionData[i];
                // Records with any other eye id stay in the array but get no matrix. The lookup
                // filters by the same two ids, so such records never shift an index.
                switch (gcd.EyeId)
                {
                    case "EYEID_LEFTEYE":
                        LeftEyeGazePositionCorrectionMatricies.Add(gcd.GetTransformMatrix());
                        break;
                    case "EYEID_RIGHTEYE":
                        RightEyeGazePositionCorrectionMatricies.Add(gcd.GetTransformMatrix());
                        break;
                }
            }
        }

        public static SmiGazeCorrectionData Load(string filename)
        {
            XDocument doc = XDocument.Load(filename);
            // Only the root name is checked. Records are read from direct GazeCorrectionData
            // children, and Parameter elements are collected at any depth below each record.
            if (doc.Root.Name != "GazeCorrectionChronicle")
            {
                throw new Exception("Wrong format of gaze correction file");
            }

            // Invariant culture makes numbers such as 0.5 parse the same under every machine
            // locale.
            IFormatProvider formatProvider = CultureInfo.InvariantCulture;

            var correctionDataList = doc.Root.Elements("GazeCorrectionData");
            var dataList = new List<SmiGazeCorrectionRecord>();
            foreach (var p in correctionDataList)
            {
                var parameters = p.Descendants("Parameter");
                // A repeated parameter name makes Dictionary.Add throw. A missing Name or Value
                // attribute leaves Attribute returning null, so reading Value throws.
                var parameterData = new Dictionary<string, double>(parameters.Count());
                foreach (var parameter in parameters)
                    parameterData.Add(parameter.Attribute("Name").Value, double.Parse(parameter.Attribute("Value").Value, formatProvider));

                // All six theta and phi parameters must be present, or the dictionary indexer
                // throws KeyNotFoundException.
                var record = new SmiGazeCorrectionRecord()
                {
                    ApplyAtFrame = long.Parse(p.Attribute("ApplyAtFrame").Value, formatProvider),
                    EyeId = p.Attribute("EyeId").Value,
                    CalibrationType = p.Attribute("CalibrationType").Value,
                    Type = p.Attribute("Type").Value,
                    Theta = new SmiGazeCorrectionVector(parameterData["theta.x"], parameterData["theta.y"], parameterData["theta.z"]),
                    Phi = new SmiGazeCorrectionVector(parameterData["phi.x"], parameterData["phi.y"], parameterData["phi.z"])
                };

                dataList.Add(record);
            }

            return new SmiGazeCorrectionData(dataList.ToArray());
        }

        /// <summary>
        /// The matrix of the eye's last record that applies at or before the record index, records
        /// being in frame order; records before the first one get its matrix. This throws if that
        /// eye has no records.
        /// </summary>
        private GazeTransformMatrix getGazeCorrectionMatrix(bool isLeftEye, int recordIndex)
        {
            string eyeId = isLeftEye ? "EYEID_LEFTEYE" : "EYEID_RIGHTEYE";
            // For left records at frames 0, 100 and 250, record index 150 counts two records and
            // uses the second matrix, while index 300 uses the third. If the first record starts
            // at frame 10, index 5 counts none, and Max keeps it at the first matrix.
            int index = Math.Max(0, gazeCorrectionData.Count(r => r.EyeId == eyeId && r.ApplyAtFrame <= recordIndex) - 1);
            if (isLeftEye)
            {
                return LeftEyeGazePositionCorrectionMatricies[index];
            }
            else
            {
                return RightEyeGazePositionCorrectionMatricies[index];
            }
        }

        public GazeTransformMatrix GetLeftEyeGazeCorrectionsMatrix(int recordIndex)
        {
            return getGazeCorrectionMatrix(true, recordIndex);
        }

        public GazeTransformMatrix GetRightEyeGazeCorrectionsMatrix(int recordIndex)
        {
            return getGazeCorrectionMatrix(false, recordIndex);
        }
    }
}
