using System;
using System.Collections.Generic;
using System.Linq;

using QuariLix.Gaze.Data;

namespace QuariLix.Gaze.Evm
{
    public static class EvmHelper
    {
        /// <summary>
        /// Keys are sample indexes in ascending order, and each value is the corrected position at
        /// that index. Samples from the previous key to the current key are linearly interpolated.
        /// Before the first key, samples run from a default position; after the last key, they hold
        /// the last value. Example: keys 2 and 6 at times 20 and 60 give the sample at time 40 a
        /// weight of 0.5 between the two values.
        /// </summary>
        public static void UpdateGazePositions(this IGazeDataSheet gazeDataSheet, IDictionary<int, GazePositionCoordinates> gazePositions)
        {
            for (int i = 0; i < gazePositions.Count; i++)
            {
                int intervalStartIndex = 0;
                if (i > 0)
                    intervalStartIndex = gazePositions.ElementAt(i - 1).Key + 1;
                int intervalEndIndex = gazePositions.ElementAt(i).Key;
                // Keys past the end are clamped to the last sample, though the trailing fill below
                // still uses the original key.
                if (intervalEndIndex >= gazeDataSheet.SampleCount)
                    intervalEndIndex = gazeDataSheet.SampleCount - 1;
          
                // This also catches a key lower than its predecessor, and a repeated key. After a
                // key beyond the data, the interval starts past the clamp and holds no sample.
                if (intervalStartIndex > gazePositions.ElementAt(i).Key)
                    throw new Exception("Indicies are not ordered properly in the gaze positions list");
                if (intervalStartIndex > intervalEndIndex)
                    continue;

                // The first interval starts from the default-constructed position, not from the
                // sample's own data.
                GazePositionCoordinates intervalStartPosition = new GazePositionCoordinates();
                if (i > 0)
                    intervalStartPosition = gazePositions.ElementAt(i - 1).Value;
                GazePositionCoordinates intervalEndPosition = gazePositions.ElementAt(i).Value;

                // After the first key, the interpolation runs from the previous key's sample, so
                // the sample right after that key already moves toward the next value.
                long intervalStartTicks = gazeDataSheet.Samples[i > 0 ? intervalStartIndex - 1 : intervalStartIndex].Microseconds;
                long intervalEndTicks = gazeDataSheet.Samples[intervalEndIndex].Microseconds;

                for (int j = intervalStartIndex; j <= intervalEndIndex; j++)
                {
                    long currentTicks = gazeDataSheet.Samples[j].Microseconds;
                    // A zero-length interval (start and end sharing a time stamp) takes its key's value.
                    double currentInterpolationValue = intervalEndTicks == intervalStartTicks ? 1 : (currentTicks - intervalStartTicks) / (double)(intervalEndTicks - intervalStartTicks);

                    GazePositionCoordinates currentPosition = GazePositionCoordinates.Lerp(currentInterpolationValue, intervalStartPosition, intervalEndPosition);

                    gazeDataSheet.UpdateGazePosition(j, currentPosition, currentPosition);
                }
            }

            // Last() throws on an empty dictionary. An empty dictionary never enters the loop
            // above, so it fails here.
            int lastUpdatedSampleIndex = gazePositions.Last().Key;
            if (lastUpdatedSampleIndex < gazeDataSheet.SampleCount - 1)
            {
                GazePositionCoordinates lastPosition = gazePositions.Last().Value;
                for (int j = lastUpdatedSampleIndex + 1; j < gazeDataSheet.SampleCount; j++)
                {
                    gazeDataSheet.UpdateGazePosition(j, lastPosition, lastPosition);
                }
            }
        }
    }
}
