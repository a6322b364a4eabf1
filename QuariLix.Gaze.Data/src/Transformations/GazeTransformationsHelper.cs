/*
 * Applies transform matrices to the gaze positions stored in a gaze-data sheet. One overload runs
 * a single matrix over every sample's eye columns. Another reads the position at a time given in
 * seconds and returns it transformed without writing anything. The dictionary overload splits the
 * samples into intervals that end at each key, picks or blends a matrix per sample, and writes
 * each result through TransformRecordGazePositions. All writes change the sheet's samples in
 * place.
 */
using System.Collections.Generic;
using System.Linq;

namespace QuariLix.Gaze.Data.Transformations
{
    public static class GazeTransformationsHelper
    {
        public static void TransformGazePositions(this IGazeDataSheet gazeDataSheet, GazeTransformMatrix transformMatrix)
        {
            // Reads and writes cells by the sheet's column indices, and only for eyes the sheet
            // reports as present; the doubles written back go through StringDouble's conversion
            // from double.
            foreach (IGazeDataSample s in gazeDataSheet.Samples)
            {
                if (gazeDataSheet.IsLeftEyeGazePositionPresent)
                {
                    // The object initializer leaves the empty flag false, so the matrix always
                    // receives a non-empty point.
                    GazePositionCoordinates coords = new GazePositionCoordinates()
                    {
                        X = s.Data[gazeDataSheet.ColumnIndexOfLeftEyeGazePositionXCoordinate].ToDouble(),
                        Y = s.Data[gazeDataSheet.ColumnIndexOfLeftEyeGazePositionYCoordinate].ToDouble()
                    };

                    GazePositionCoordinates transformedCoords = transformMatrix.Transform(coords);

                    s.Data[gazeDataSheet.ColumnIndexOfLeftEyeGazePositionXCoordinate] = transformedCoords.X;
                    s.Data[gazeDataSheet.ColumnIndexOfLeftEyeGazePositionYCoordinate] = transformedCoords.Y;
                }

                if (gazeDataSheet.IsRightEyeGazePositionPresent)
                {
                    GazePositionCoordinates coords = new GazePositionCoordinates()
                    {
                        X = s.Data[gazeDataSheet.ColumnIndexOfRightEyeGazePositionXCoordinate].ToDouble(),
                        Y = s.Data[gazeDataSheet.ColumnIndexOfRightEyeGazePositionYCoordinate].ToDouble()
                    };

                    GazePositionCoordinates transformedCoords = transformMatrix.Transform(coords);

                    s.Data[gazeDataSheet.ColumnIndexOfRightEyeGazePositionXCoordinate] = transformedCoords.X;
                    s.Data[gazeDataSheet.ColumnIndexOfRightEyeGazePositionYCoordinate] = transformedCoords.Y;
                }
            }
        }

        /// <summary>
        /// Position lookup and any smoothing happen in GetGazePosition. This method only transforms
        /// the result for present eyes and reports Empty for absent ones; the sheet is not changed.
        /// </summary>
        public static void GetTransformedGazePosition(this IGazeDataSheet gazeDataSheet, double seconds, out int recordIndex, GazeTransformMatrix transformMatrix, out GazePositionCoordinates transformedLeftEyeCoordinates, out GazePositionCoordinates transformedRightEyeCoordinates, SmoothingType smoothingType = SmoothingType.None, double smoothingRangeInSeconds = 0)
        {
            GazePositionCoordinates leftEyeCoordinates, rightEyeCoordinates;
            gazeDataSheet.GetGazePosition(seconds, out recordIndex, out leftEyeCoordinates, out rightEyeCoordinates, smoothingType, smoothingRangeInSeconds);

            if (gazeDataSheet.IsLeftEyeGazePositionPresent)
                transformedLeftEyeCoordinates = transformMatrix.Transform(leftEyeCoordinates);
            else
                transformedLeftEyeCoordinates = GazePositionCoordinates.Empty;

            if (gazeDataSheet.IsRightEyeGazePositionPresent)
                transformedRightEyeCoordinates = transformMatrix.Transform(rightEyeCoordinates);
            else
                transformedRightEyeCoordinates = GazePositionCoordinates.Empty;
        }

        /// <summary>
        /// Transforms gaze data for a record at a specifig index
        /// </summary>
        public static void TransformRecordGazePositions(this IGazeDataSheet gazeDataSheet, int recordIndex, GazeTransformMatrix leftEyeTransformMatrix, GazeTransformMatrix rightEyeTransformMatrix)
        {
            System.DateTime time;
            GazePositionCoordinates leftEyeCoordinates, rightEyeCoordinates;
            // Both eyes are transformed and written back without checking whether the sheet has
            // them. Each call rereads the record, so calling it twice on one index applies the
            // matrices twice.
            gazeDataSheet.GetGazePosition(recordIndex, out time, out leftEyeCoordinates, out rightEyeCoordinates);
            GazePositionCoordinates transformedLeftEyeCoordinates = leftEyeTransformMatrix.Transform(leftEyeCoordinates);
            GazePositionCoordinates transformedRightEyeCoordinates = rightEyeTransformMatrix.Transform(rightEyeCoordinates);
            
            gazeDataSheet.UpdateGazePosition(recordIndex, transformedLeftEyeCoordinates, transformedRightEyeCoordinates);
        }

        /// <param name="tranformMatricies">Each key of the dictionary represents an index in recording. Each value is a matrix which should be used from the key minus one to the one represented by key inclusively.</param>
        public static void TransformGazePositions(this IGazeDataSheet gazeDataSheet, IDictionary<int, GazeTransformMatrix> tranformMatricies, InterpolationType interpolationType = InterpolationType.EndOfInterval)
        {
            // Keys must enumerate in ascending order; the check below throws otherwise. Interval k
            // runs from the previous key plus one (0 for the first key) through key k, so
            // intervals never overlap and each sample is transformed once. For keys 10 and 20 the
            // intervals are 0-10 and 11-20, and samples from 21 on go to the tail loop at the end.
            for (int k = 0; k < tranformMatricies.Count; k++)
            {
                int firstIndex = 0;
                if (k > 0)
                    firstIndex = tranformMatricies.ElementAt(k - 1).Key + 1;
                int lastIndex = tranformMatricies.ElementAt(k).Key;

                // Keys beyond the data are clamped to the last sample. If a later key is also
                // beyond the data, its interval starts past the clamp and holds no sample.
                if (lastIndex >= gazeDataSheet.SampleCount)
                    lastIndex = gazeDataSheet.SampleCount - 1;

                // A negative first key also fails here, since firstIndex starts at 0.
                if (firstIndex > tranformMatricies.ElementAt(k).Key)
                    throw new System.Exception("Indicies are not ordered properly in the matricies list");
                // After this skip, firstIndex <= lastIndex < SampleCount, so the sample and time
                // lookups below stay in range; an empty sheet skips every interval.
                if (firstIndex > lastIndex)
                    continue;

                // The interval blends from the previous key's matrix to this key's matrix; the
                // first interval starts from identity.
                GazeTransformMatrix matrix1 = new GazeTransformMatrix();
                if (k > 0)
                    matrix1 = tranformMatricies.ElementAt(k - 1).Value;
                GazeTransformMatrix matrix2 = tranformMatricies.ElementAt(k).Value;

                long firstIndexTime = gazeDataSheet.Samples[firstIndex].Microseconds;
                long lastIndexTime = gazeDataSheet.Samples[lastIndex].Microseconds;

                switch (interpolationType)
                {
                    // Values outside the listed cases fall through to EndOfInterval.
                    default:
                    case InterpolationType.EndOfInterval:
                        {
                            for (int i = firstIndex; i <= lastIndex; i++)
                                TransformRecordGazePositions(gazeDataSheet, i, matrix2, matrix2);
                        }
                        break;
                    case InterpolationType.NearestIndex:
                        {
                            for (int i = firstIndex; i <= lastIndex; i++)
                            {
                                // Samples in the first half of the interval by index take matrix1
                                // and the rest take matrix2, with exactly 0.5 going to matrix1:
                                // over 0-10, index 5 gets matrix1 and index 6 gets matrix2. A
                                // one-sample interval divides 0 by 0, and the resulting NaN fails
                                // the test, so it takes matrix2.
                                double coeff = (double)(i - firstIndex) / (lastIndex - firstIndex);
                                GazeTransformMatrix matrix = coeff <= 0.5 ? matrix1 : matrix2;
                                TransformRecordGazePositions(gazeDataSheet, i, matrix, matrix);
                            }
                        }
                        break;
                    case InterpolationType.LinearIndex:
                        {
                            for (int i = firstIndex; i <= lastIndex; i++)
                            {
                                // A one-sample interval takes its key's matrix.
                                double coeff = lastIndex == firstIndex ? 1 : (double)(i - firstIndex) / (lastIndex - firstIndex);
                                // For keys 10 and 20 with matrices A and B, sample 11 gets A,
                                // sample 20 gets B, and sample 15 gets A blended 4/9 of the way
                                // toward B.
                                GazeTransformMatrix matrix = GazeTransformMatrix.Lerp(coeff, matrix1, matrix2);
                                TransformRecordGazePositions(gazeDataSheet, i, matrix, matrix);
                            }
                        }
                        break;
                    case InterpolationType.NearestTime:
                        {
                            for (int i = firstIndex; i <= lastIndex; i++)
                            {
                                long t = gazeDataSheet.Samples[i].Microseconds;
                                // The same split as NearestIndex, but by timestamp; equal end
                                // times again give NaN and so take matrix2.
                                double coeff = (double)(t - firstIndexTime) / (lastIndexTime - firstIndexTime);
                                GazeTransformMatrix matrix = coeff <= 0.5 ? matrix1 : matrix2;
                                TransformRecordGazePositions(gazeDataSheet, i, matrix, matrix);
                            }
                        }
                        break;
                    case InterpolationType.LinearTime:
                        {
                            for (int i = firstIndex; i <= lastIndex; i++)
                            {
                                long t = gazeDataSheet.Samples[i].Microseconds;
                                // Equal end times, as in a one-sample interval, take the key's matrix.
                                double coeff = lastIndexTime == firstIndexTime ? 1 : (double)(t - firstIndexTime) / (lastIndexTime - firstIndexTime);
                                GazeTransformMatrix matrix = GazeTransformMatrix.Lerp(coeff, matrix1, matrix2);
                                TransformRecordGazePositions(gazeDataSheet, i, matrix, matrix);
                            }
                        }
                        break;
                }
            }

            // Last throws on an empty dictionary, so at least one entry is required. Samples after
            // the last key keep its matrix unblended; none remain when the last key reaches the
            // final sample.
            int lastRecordedTransformationIndex = tranformMatricies.Last().Key;
            if (lastRecordedTransformationIndex < gazeDataSheet.SampleCount - 1)
            {
                GazeTransformMatrix lastTransformationMatrix = tranformMatricies.Last().Value;
                for (int i = lastRecordedTransformationIndex + 1; i < gazeDataSheet.SampleCount; i++)
                    TransformRecordGazePositions(gazeDataSheet, i, lastTransformationMatrix, lastTransformationMatrix);
            }
        }
    }
}
