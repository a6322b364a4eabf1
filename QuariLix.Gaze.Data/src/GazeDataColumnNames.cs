/*
 * Holds one column header string for each of eleven gaze-data fields: time, record type, trial,
 * and the X and Y values of gaze position and pupil diameter for each eye. IdfDefault builds a
 * preset of these names, and Clone gives an independent copy that can be edited without touching
 * the source.
 */
using System;

namespace QuariLix.Gaze.Data
{
    public class GazeDataColumnNames : ICloneable
    {
        /// <summary>
        /// Each field is a public mutable string that callers assign directly; nothing here checks
        /// that a name is non-null or differs from the others.
        /// </summary>
        public string ColumnNameOfTimeTicks;
        public string ColumnNameOfRecordType;
        public string ColumnNameOfTrialNumber;
        public string ColumnNameOfLeftEyeGazePositionXCoordinate;
        public string ColumnNameOfLeftEyeGazePositionYCoordinate;
        public string ColumnNameOfRightEyeGazePositionXCoordinate;
        public string ColumnNameOfRightEyeGazePositionYCoordinate;
        public string ColumnNameOfLeftEyePupilDiameterXCoordinate;
        public string ColumnNameOfLeftEyePupilDiameterYCoordinate;
        public string ColumnNameOfRightEyePupilDiameterXCoordinate;
        public string ColumnNameOfRightEyePupilDiameterYCoordinate;

        /// <summary>
        /// Builds a fresh instance on every read, so changing the returned object never alters what
        /// the next read returns.
        /// </summary>
        public static GazeDataColumnNames IdfDefault
        {
            get
            {
                return new GazeDataColumnNames()
                {
                    ColumnNameOfTimeTicks = "Time",
                    ColumnNameOfRecordType = "Type",
                    ColumnNameOfTrialNumber = "Trial",
                    ColumnNameOfLeftEyeGazePositionXCoordinate = "L POR X [px]",
                    ColumnNameOfLeftEyeGazePositionYCoordinate = "L POR Y [px]",
                    ColumnNameOfRightEyeGazePositionXCoordinate = "R POR X [px]",
                    ColumnNameOfRightEyeGazePositionYCoordinate = "R POR Y [px]",
                    ColumnNameOfLeftEyePupilDiameterXCoordinate = "L Dia X [px]",
                    ColumnNameOfLeftEyePupilDiameterYCoordinate = "L Dia Y [px]",
                    ColumnNameOfRightEyePupilDiameterXCoordinate = "R Dia X [px]",
                    ColumnNameOfRightEyePupilDiameterYCoordinate = "R Dia Y [px]"
                };
            }
        }

        /// <summary>
        /// Copies every field into a new instance. Strings are immutable, so sharing the references
        /// is enough to make the copy independent of this one.
        /// </summary>
        public GazeDataColumnNames Clone()
        {
            return new GazeDataColumnNames()
            {
                ColumnNameOfTimeTicks = ColumnNameOfTimeTicks,
                ColumnNameOfRecordType = ColumnNameOfRecordType,
                ColumnNameOfTrialNumber = ColumnNameOfTrialNumber,
                ColumnNameOfLeftEyeGazePositionXCoordinate = ColumnNameOfLeftEyeGazePositionXCoordinate,
                ColumnNameOfLeftEyeGazePositionYCoordinate = ColumnNameOfLeftEyeGazePositionYCoordinate,
                ColumnNameOfRightEyeGazePositionXCoordinate = ColumnNameOfRightEyeGazePositionXCoordinate,
                ColumnNameOfRightEyeGazePositionYCoordinate = ColumnNameOfRightEyeGazePositionYCoordinate,
                ColumnNameOfLeftEyePupilDiameterXCoordinate = ColumnNameOfLeftEyePupilDiameterXCoordinate,
                ColumnNameOfLeftEyePupilDiameterYCoordinate = ColumnNameOfLeftEyePupilDiameterYCoordinate,
                ColumnNameOfRightEyePupilDiameterXCoordinate = ColumnNameOfRightEyePupilDiameterXCoordinate,
                ColumnNameOfRightEyePupilDiameterYCoordinate = ColumnNameOfRightEyePupilDiameterYCoordinate
            };
        }

        /// <summary>
        /// Satisfies ICloneable by forwarding to the typed Clone, so both paths give the same copy;
        /// callers going through the interface receive it typed as object.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
    }
}
