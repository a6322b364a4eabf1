/*
 * Applies gaze corrections in place, sample by sample. Each sample index is used as the frame
 * number to pick the left and right matrices, which then transform that record's positions.
 */
namespace QuariLix.Gaze.Data.Transformations
{
    public static class GazeCorrectionHelper
    {
        public static void ApplyGazeCorrection(this IGazeDataSheet gazeDataSheet, SmiGazeCorrectionData gazeCorrectionData)
        {
            for (int i = 0; i < gazeDataSheet.SampleCount; i++)
            {
                GazeTransformMatrix leftEyeTransformMatrix = gazeCorrectionData.GetLeftEyeGazeCorrectionsMatrix(i);
                GazeTransformMatrix rightEyeTransformMatrix = gazeCorrectionData.GetRightEyeGazeCorrectionsMatrix(i);
                GazeTransformationsHelper.TransformRecordGazePositions(gazeDataSheet, i, leftEyeTransformMatrix, rightEyeTransformMatrix);
            }
        }
    }
}
