/*
 * Splits the fixation events out of a mixed event array into two new lists, one per eye. The lists
 * keep the input order and copy only start time, averaged position and duration.
 */
using System.Collections.Generic;

namespace QuariLix.Gaze.Data.Analysis
{
    public static class GazeFixationHelper
    {
        public static void ExtractEyeFixationsFromEvents(GazeEvent[] gazeEvents, out List<GazeFixation> leftEyeFixations, out List<GazeFixation> rightEyeFixations)
        {
            leftEyeFixations = new List<GazeFixation>();
            rightEyeFixations = new List<GazeFixation>();
            foreach (GazeEvent gazeEvent in gazeEvents)
            {
                // Events of any other state are skipped, and a fixation whose laterality is
                // neither Left nor Right goes into neither list.
                if (gazeEvent.GazeState == GazeState.Fixation)
                {
                    if (gazeEvent.EyeLaterality == EyeLaterality.Left) leftEyeFixations.Add(new GazeFixation { StartTimeMiliseconds = gazeEvent.StartTimeMiliseconds, AveragedGazeCoordinates = gazeEvent.PositionAveraged, DurationMiliseconds = gazeEvent.DurationMiliseconds });
                    if (gazeEvent.EyeLaterality == EyeLaterality.Right) rightEyeFixations.Add(new GazeFixation { StartTimeMiliseconds = gazeEvent.StartTimeMiliseconds, AveragedGazeCoordinates = gazeEvent.PositionAveraged, DurationMiliseconds = gazeEvent.DurationMiliseconds });
                }
            }
        }

    }
}
