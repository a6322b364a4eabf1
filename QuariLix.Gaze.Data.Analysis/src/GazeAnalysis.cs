/*
 * Splits each eye's gaze recording into labelled events (fixations, saccades and, optionally,
 * blinks), each with position, speed and acceleration statistics. The constructor builds a
 * GazePositionChangesAnalysis from the sheet. It then runs calculateEvents once for the left eye
 * and once for the right, and joins and sorts the two results. calculateEvents uses either the
 * velocity method on the per-eye GazePositionChange array or the dispersion method on raw time and
 * position samples. Each method first finds one kind of event and fills the gaps between them with
 * the other kind. Blink detection and merging of neighbouring same-state events can then rework
 * that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuariLix.Geometry;

namespace QuariLix.Gaze.Data.Analysis
{
    public class GazeAnalysis
    {
        /// <summary>
        /// Kept so calculateEvents can extract raw time and position samples again for each eye.
        /// The constructor assigns it before its first calculateEvents call, which reads it.
        /// </summary>
        private IGazeDataSheet gazeData;

        /// <summary>
        /// Builds a new array from the combined list, so changes to the array do not reach the
        /// stored list. It is null only if the list was never built.
        /// </summary>
        public GazeEvent[] Events { get { return events == null ? null : events.ToArray(); } }

        #region fields and properties

        /// <summary>
        /// Built once from the gaze data in the constructor. It supplies the per-eye position
        /// change arrays used by the velocity method and the Min and Max bounds.
        /// </summary>
        private GazePositionChangesAnalysis gazePositionChangesAnalysis = null;
        /// <summary>
        /// Holds both eyes' events after the constructor's sort.
        /// </summary>
        private List<GazeEvent> events = null;

        #endregion

        #region structs

        /// <summary>
        /// Results of one pass over an index range; both detection methods copy them field by field
        /// into a GazeEvent.
        /// </summary>
        private struct GazeEventStatistics
        {
            public GazePositionCoordinates PositionAveraged;
            public double PositionVariance;
            public double PositionPathLength;
            public double PositionChange;
            public double MaximalSpeed;
            public double MinimalSpeed;
            public double MaximalAcceleration;
            public double MinimalAcceleration;
        }

        #endregion

        /// <summary>
        /// Order matters: gazeData and gazePositionChangesAnalysis must be assigned before
        /// calculateEvents, which reads both. A null result for one eye, as the dispersion method
        /// returns for an empty sample list, is skipped rather than added. Settings that
        /// calculateEvents rejects make the constructor throw.
        /// </summary>
        public GazeAnalysis(IGazeDataSheet gazeData, GazeEventsAnalysisSettings settings)
        {
            this.gazeData = gazeData;
            gazePositionChangesAnalysis = new GazePositionChangesAnalysis(gazeData);
            var leftEvents = calculateEvents(EyeLaterality.Left, settings);
            var rightEvents = calculateEvents(EyeLaterality.Right, settings);

            events = new List<GazeEvent>();
            if (leftEvents != null) events.AddRange(leftEvents);
            if (rightEvents != null) events.AddRange(rightEvents);
            // Orders the joined left and right events with GazeEvent's own comparison; List.Sort
            // throws if GazeEvent provides none.
            events.Sort();
        }

        public PointD Min { get { return gazePositionChangesAnalysis.MinPosition; } }

        public PointD Max { get { return gazePositionChangesAnalysis.MaxPosition; } }

        /// <summary>
        /// Computes statistics over raw samples startRecordIndex..endRecordIndex inclusive. Raw
        /// samples carry no speed or acceleration, so those four fields stay NaN. The average is
        /// the plain mean of positions, and the variance is the mean Distance from that average.
        /// Path length sums the Distance between neighbouring samples, and the change is the
        /// Distance from the first sample to the last.
        /// </summary>
        private static GazeEventStatistics calculateGazeEventStatistics(IEnumerable<GazeTimeAndPosition> eyeTimesAndPositions, int startRecordIndex, int endRecordIndex)
        {
            // The range is inclusive, so equal start and end give one record. An empty range (end
            // = start - 1) gives zero, which the divisions below then use as the divisor.
            int numberOfRecords = endRecordIndex - startRecordIndex + 1;
            GazeEventStatistics res = new GazeEventStatistics();
            res.PositionAveraged = GazePositionCoordinates.Zero;
            res.PositionPathLength = 0;
            res.MaximalSpeed = Double.NaN;
            res.MinimalSpeed = Double.NaN;
            res.MaximalAcceleration = Double.NaN;
            res.MinimalAcceleration = Double.NaN;
            for (int i = startRecordIndex; i <= endRecordIndex; i++)
            {
                var currentTimeAndPosition = eyeTimesAndPositions.ElementAt(i);
                res.PositionAveraged += currentTimeAndPosition.Position;
                // The first record has no predecessor inside the range, so path length starts
                // counting from the second.
                if (i > startRecordIndex) res.PositionPathLength += GazePositionCoordinates.Distance(currentTimeAndPosition.Position, 
                    eyeTimesAndPositions.ElementAt(i - 1).Position);
            }
            res.PositionAveraged /= numberOfRecords;
            res.PositionVariance = 0;
            for (int i = startRecordIndex; i <= endRecordIndex; i++)
            {
                res.PositionVariance += GazePositionCoordinates.Distance(eyeTimesAndPositions.ElementAt(i).Position, res.PositionAveraged);
            }
            res.PositionVariance /= numberOfRecords;
            res.PositionChange = GazePositionCoordinates.Distance(eyeTimesAndPositions.ElementAt(endRecordIndex).Position,
                eyeTimesAndPositions.ElementAt(startRecordIndex).Position);
            return res;
        }

        /// <summary>
        /// Computes statistics over position changes in an inclusive index range. Speed and
        /// acceleration extremes are seeded from the first change, so min and max come from real
        /// values. Each change adds its midpoint to the average and its own start-to-end Distance
        /// to the path length. The variance measures each change's start position against the
        /// average, and the change runs from the first start to the last end.
        /// </summary>
        private static GazeEventStatistics calculateGazeEventStatistics(IEnumerable<GazePositionChange> eyePositionChanges, int startRecordIndex, int endRecordIndex)
        {
            int numberOfRecords = endRecordIndex - startRecordIndex + 1;
            GazeEventStatistics res = new GazeEventStatistics();
            res.PositionAveraged = GazePositionCoordinates.Zero;
            res.PositionPathLength = 0;
            // Reads the element at startRecordIndex before the loop, so the start index must be a
            // valid position in the sequence.
            res.MaximalSpeed = eyePositionChanges.ElementAt(startRecordIndex).Speed;
            res.MinimalSpeed = res.MaximalSpeed;
            res.MaximalAcceleration = eyePositionChanges.ElementAt(startRecordIndex).AccelerationValue;
            res.MinimalAcceleration = res.MaximalAcceleration;
            for (int i = startRecordIndex; i <= endRecordIndex; i++)
            {
                var currentPositionChange = eyePositionChanges.ElementAt(i);
                res.PositionAveraged += (currentPositionChange.StartPosition + currentPositionChange.EndPosition) / 2;
                res.PositionPathLength += GazePositionCoordinates.Distance(currentPositionChange.EndPosition, currentPositionChange.StartPosition);
                if (currentPositionChange.Speed > res.MaximalSpeed) res.MaximalSpeed = currentPositionChange.Speed;
                if (currentPositionChange.Speed < res.MinimalSpeed) res.MinimalSpeed = currentPositionChange.Speed;
                if (currentPositionChange.AccelerationValue > res.MaximalAcceleration) res.MaximalAcceleration = currentPositionChange.AccelerationValue;
                if (currentPositionChange.AccelerationValue < res.MinimalAcceleration) res.MinimalAcceleration = currentPositionChange.AccelerationValue;
            }
            res.PositionAveraged /= numberOfRecords;
            res.PositionVariance = 0;
            for (int i = startRecordIndex; i <= endRecordIndex; i++)
            {
                res.PositionVariance += GazePositionCoordinates.Distance(eyePositionChanges.ElementAt(i).StartPosition, res.PositionAveraged);
            }
            res.PositionVariance /= numberOfRecords;
            res.PositionChange = GazePositionCoordinates.Distance(eyePositionChanges.ElementAt(endRecordIndex).EndPosition,
                eyePositionChanges.ElementAt(startRecordIndex).StartPosition);
            return res;
        }

        /// <summary>
        /// Velocity-threshold detection. It finds speed peaks that pass the enabled thresholds and
        /// grows each into a saccade while neighbouring changes keep passing. It keeps the saccades
        /// that meet the duration and shape rules, then inserts a fixation into each gap after a
        /// saccade. Indices in the resulting events are positions in eyePositionChanges.
        /// </summary>
        private List<GazeEvent> calculateEventsUsingVelocityMethod(EyeLaterality eyeLaterality, GazePositionChange[] eyePositionChanges, GazeEventsAnalysisSettings settings)
        {
            Dictionary<int, GazePositionChange> peaksWhichFulfilVelocityConditions = new Dictionary<int, GazePositionChange>();
            // With fewer than two changes there is no neighbour to compare. The peak loop below
            // needs at least three changes anyway, since it checks indices 1 to Length - 2.
            if (eyePositionChanges.Length < 2)
            {
                //do nothing
            }
            else
            {
                // Only strict local maxima count. Speeds 1, 5, 3 make index 1 a peak, while a flat
                // top such as 1, 5, 5, 3 yields none, because neither 5 is greater than the other.
                for (int i = 1; i < eyePositionChanges.Length - 1; i++)
                {
                    bool isVelocityPeak = 
                        eyePositionChanges[i].Speed > eyePositionChanges[i - 1].Speed && 
                        eyePositionChanges[i].Speed > eyePositionChanges[i + 1].Speed;
                    if (isVelocityPeak)
                    {
                        GazePositionChange currentPositionChange = eyePositionChanges[i];
                        // Each enabled test narrows the flag with AND and disabled ones are
                        // ignored, so with none enabled every peak passes.
                        bool meetsAllVelocityMethodConditions = true;
                        bool passedSaccadeThresholdVelocity = currentPositionChange.Speed >= settings.VM_SaccadeThresholdVelocity;
                        bool passedSaccadeThresholdAcceleration = currentPositionChange.AccelerationValue >= settings.VM_SaccadeThresholdAcceleration;
                        bool passedMinimalSaccadePeakVelocity = currentPositionChange.Speed >= settings.VM_MinimalSaccadePeakVelocity;
                        if (settings.VM_UseSaccadeThresholdVelocity) meetsAllVelocityMethodConditions &= passedSaccadeThresholdVelocity;
                        if (settings.VM_UseSaccadeThresholdAcceleration) meetsAllVelocityMethodConditions &= passedSaccadeThresholdAcceleration;
                        if (settings.VM_UseMinimalSaccadePeakVelocity) meetsAllVelocityMethodConditions &= passedMinimalSaccadePeakVelocity;
                        // Keyed by index so the expansion below can walk outwards from the peak's
                        // position.
                        if (meetsAllVelocityMethodConditions) peaksWhichFulfilVelocityConditions.Add(i, currentPositionChange);
                    }
                }
            }

            List<GazeEvent> quickEvents = new List<GazeEvent>();
            foreach (var currentPeak in peaksWhichFulfilVelocityConditions)
            {
                bool containedInQuickEvent = false;
                // Each pass overwrites the flag, so after the loop it reflects only the last event
                // in quickEvents.
                foreach (var currentQuickEvent in quickEvents)
                {
                    containedInQuickEvent = (currentPeak.Key >= currentQuickEvent.StartRecordIndex) && (currentPeak.Key <= currentQuickEvent.EndRecordIndex);
                }
                if (containedInQuickEvent)
                {
                    //do nothing
                }
                else
                {
                    //finding start time
                    int currentIndex = currentPeak.Key;
                    // Walks left until a change fails an enabled threshold. The loop exits with
                    // currentIndex on that failing change, so it becomes the first index of the
                    // saccade, with index 0 as the floor. With both threshold checks off, goDown
                    // would stay true and the walk would always reach 0; calculateEvents rejects
                    // that setup for this method.
                    bool goDown = true;
                    do
                    {
                        currentIndex--;
                        if (currentIndex < 0)
                        {
                            currentIndex = 0;
                            break;
                        }
                        GazePositionChange currentPositionChange = eyePositionChanges[currentIndex];
                        bool passedSaccadeThresholdVelocity = currentPositionChange.Speed >= settings.VM_SaccadeThresholdVelocity;
                        bool passedSaccadeThresholdAcceleration = currentPositionChange.AccelerationValue >= settings.VM_SaccadeThresholdAcceleration;
                        if (settings.VM_UseSaccadeThresholdVelocity) goDown &= passedSaccadeThresholdVelocity;
                        if (settings.VM_UseSaccadeThresholdAcceleration) goDown &= passedSaccadeThresholdAcceleration;
                    } while (goDown);
                    int startTimeIndex = currentIndex;
                    //finding end time
                    currentIndex = currentPeak.Key;
                    // Mirrors the walk left: it stops on the first failing change, which becomes
                    // the last index, or on the final element.
                    bool goUp = true;
                    do
                    {
                        currentIndex++;
                        if (currentIndex >= eyePositionChanges.Length)
                        {
                            currentIndex = eyePositionChanges.Length - 1;
                            break;
                        }
                        GazePositionChange currentPositionChange = eyePositionChanges[currentIndex];
                        bool passedSaccadeThresholdVelocity = currentPositionChange.Speed >= settings.VM_SaccadeThresholdVelocity;
                        bool passedSaccadeThresholdAcceleration = currentPositionChange.AccelerationValue >= settings.VM_SaccadeThresholdAcceleration;
                        if (settings.VM_UseSaccadeThresholdVelocity) goUp &= passedSaccadeThresholdVelocity;
                        if (settings.VM_UseSaccadeThresholdAcceleration) goUp &= passedSaccadeThresholdAcceleration;
                    } while (goUp);
                    bool passedQuickEventConditions = true;
                    // Counts include both boundary changes. Example: start 10, peak 14 and end 20
                    // give a duration of 11, with 4 before and 6 after. With a margin of 0.3 both
                    // exceed 3.3 and pass; with 0.4, the 4 before fails against 4.4.
                    int duration = currentIndex - startTimeIndex + 1;
                    int durationBeforeCenter = currentPeak.Key - startTimeIndex;
                    int durationAfterCenter = currentIndex - currentPeak.Key;
                    if (settings.VM_UseVelocityPeakInCentreWithMargin)
                    {
                        passedQuickEventConditions &= (durationBeforeCenter > settings.VM_VelocityPeakInCentreWithMargin * duration);
                        passedQuickEventConditions &= (durationAfterCenter > settings.VM_VelocityPeakInCentreWithMargin * duration);
                    }
                    double startTimeMiliseconds = eyePositionChanges[startTimeIndex].StartTimeMiliseconds;
                    // The end time covers the last change's full duration, not just its start.
                    double endTimeMiliseconds = eyePositionChanges[currentIndex].StartTimeMiliseconds +
                        eyePositionChanges[currentIndex].DurationMiliseconds;
                    if (settings.VM_UseMinimalSaccadeDuration) passedQuickEventConditions &= (endTimeMiliseconds - startTimeMiliseconds >= settings.VM_MinimalSaccadeDurationMiliseconds);
                    if (settings.VM_UseMinimalSaccadeNumberOfSamples) passedQuickEventConditions &= (duration >= settings.VM_MinimalSaccadeNumberOfSamples);
                    if (passedQuickEventConditions)
                    {
                        // The statistics use the same inclusive range that is stored on the event.
                        GazeEventStatistics quickEventStatistics = calculateGazeEventStatistics(eyePositionChanges, startTimeIndex, currentIndex);
                        quickEvents.Add(new GazeEvent
                        {
                            EyeLaterality = eyeLaterality,
                            GazeState = GazeState.Saccade,
                            StartRecordIndex = startTimeIndex,
                            EndRecordIndex = currentIndex,
                            StartTimeMiliseconds = eyePositionChanges[startTimeIndex].StartTimeMiliseconds,
                            EndTimeMiliseconds = eyePositionChanges[currentIndex].StartTimeMiliseconds + eyePositionChanges[currentIndex].DurationMiliseconds,
                            StartPosition = eyePositionChanges[startTimeIndex].StartPosition,
                            EndPosition = eyePositionChanges[currentIndex].EndPosition,
                            PositionAveraged = quickEventStatistics.PositionAveraged,
                            PositionVariance = quickEventStatistics.PositionVariance,
                            PositionDisplacement = quickEventStatistics.PositionChange,
                            PositionPathLength = quickEventStatistics.PositionPathLength,
                            MaximalSpeed = quickEventStatistics.MaximalSpeed,
                            MinimalSpeed = quickEventStatistics.MinimalSpeed,
                            MaximalAcceleration = quickEventStatistics.MaximalAcceleration,
                            MinimalAcceleration = quickEventStatistics.MinimalAcceleration
                        });
                    }
                }
            }
            // Interleaves the output: each saccade is followed by a fixation that covers the
            // changes up to the next saccade, or up to the last change after the final saccade.
            // Changes before the first saccade get no event.
            List<GazeEvent> events = new List<GazeEvent>();
            for (int i = 0; i < quickEvents.Count; i++)
            {
                GazeEvent currentQuickEvent = quickEvents[i];
                events.Add(currentQuickEvent);
                // A saccade ending at the last change leaves nothing after it to fill.
                if (currentQuickEvent.EndRecordIndex + 1 >= eyePositionChanges.Length) continue;
                int startTimeForCurrentSlowEvent = currentQuickEvent.EndRecordIndex + 1;
                // When the next saccade starts right after this one, the end index comes out one
                // below the start, which is an empty range.
                int endTimeForCurrentSlowEvent = i < quickEvents.Count - 1 ? quickEvents[i + 1].StartRecordIndex - 1 : eyePositionChanges.Count() - 1;
                GazeEventStatistics slowEventStatistics = calculateGazeEventStatistics(eyePositionChanges, startTimeForCurrentSlowEvent, endTimeForCurrentSlowEvent);

                GazeEvent eventBetween = new GazeEvent();
                eventBetween.EyeLaterality = eyeLaterality;
                eventBetween.GazeState = GazeState.Fixation;
                eventBetween.StartRecordIndex = startTimeForCurrentSlowEvent;
                eventBetween.EndRecordIndex = endTimeForCurrentSlowEvent;
                // The fixation takes its times and positions from the neighbouring saccades'
                // boundaries, so adjacent events share edges.
                eventBetween.StartTimeMiliseconds = currentQuickEvent.EndTimeMiliseconds;
                eventBetween.EndTimeMiliseconds = i < quickEvents.Count - 1 ? quickEvents[i + 1].StartTimeMiliseconds : eyePositionChanges.Last().StartTimeMiliseconds + eyePositionChanges.Last().DurationMiliseconds;
                eventBetween.StartPosition = currentQuickEvent.EndPosition;
                eventBetween.EndPosition = i < quickEvents.Count - 1 ? quickEvents[i + 1].StartPosition : eyePositionChanges.Last().EndPosition;
                eventBetween.PositionAveraged = slowEventStatistics.PositionAveraged;
                eventBetween.PositionVariance = slowEventStatistics.PositionVariance;
                eventBetween.PositionDisplacement = slowEventStatistics.PositionChange;
                eventBetween.PositionPathLength = slowEventStatistics.PositionPathLength;
                eventBetween.MaximalSpeed = slowEventStatistics.MaximalSpeed;
                eventBetween.MinimalSpeed = slowEventStatistics.MinimalSpeed;
                eventBetween.MaximalAcceleration = slowEventStatistics.MaximalAcceleration;
                eventBetween.MinimalAcceleration = slowEventStatistics.MinimalAcceleration;
                
                // The saccade was already added; the fixation after it is added only when
                // GazeEvent reports a positive NumberOfDataSamples.
                if (eventBetween.NumberOfDataSamples > 0)
                {
                    events.Add(eventBetween);
                }
                
            }
            return events;
        }

        /// <summary>
        /// Dispersion detection. It scans raw samples into consecutive windows whose X and Y ranges
        /// stay within the limits and keeps the windows that meet the sample count and duration
        /// rules as fixations. Each gap after a fixation is labelled a saccade. Returns null for a
        /// null or empty sample list, which the constructor then skips.
        /// </summary>
        private List<GazeEvent> calculateEventsUsingPositionDispersionMethod(EyeLaterality eyeLaterality, IEnumerable<GazeTimeAndPosition> gazeTimesAndPositions, GazeEventsAnalysisSettings settings)
        {

            if (gazeTimesAndPositions == null || gazeTimesAndPositions.Count() == 0)
            {
                return null;
            }
            else
            {
                List<GazeEvent> quickEvents = new List<GazeEvent>();
                // i is advanced only inside the window loop, so every window consumes at least one
                // sample and the scan always ends.
                for (int i = 0; i < gazeTimesAndPositions.Count(); )
                {
                    int startTimeIndex = i;
                    double minX = double.MaxValue;
                    double minY = double.MaxValue;
                    double maxX = double.MinValue;
                    double maxY = double.MinValue;
                    double dispersionX = 0;
                    double dispersionY = 0;
                    // Grows the window one sample at a time, updating the bounding box. Example
                    // with an X limit of 10: x values 0, 4 and 12 give ranges 0, 4 and 12, so the
                    // loop stops after reading 12 with i = 3.
                    do
                    {
                        var currentTimeAndPosition = gazeTimesAndPositions.ElementAt(i);
                        if (currentTimeAndPosition.Position.X < minX) minX = currentTimeAndPosition.Position.X;
                        if (currentTimeAndPosition.Position.Y < minY) minY = currentTimeAndPosition.Position.Y;
                        if (currentTimeAndPosition.Position.X > maxX) maxX = currentTimeAndPosition.Position.X;
                        if (currentTimeAndPosition.Position.Y > maxY) maxY = currentTimeAndPosition.Position.Y;
                        dispersionX = maxX - minX;
                        dispersionY = maxY - minY;
                        i++;
                    } while ((dispersionX <= settings.PDM_MaximalDispersionX) && (dispersionY <= settings.PDM_MaximalDispersionY) && (i < gazeTimesAndPositions.Count()));
                    // The sample that broke the dispersion limit is left out of this window and
                    // starts the next one.
                    if ((dispersionX > settings.PDM_MaximalDispersionX || dispersionY > settings.PDM_MaximalDispersionY) && i - 1 > startTimeIndex)
                        i--;
                    // In the example, i is stepped back to 2, so the window is indices 0..1. The
                    // guard i - 1 > startTimeIndex blocks a step back that would leave the window
                    // empty and restart at the same sample forever.
                    int endTimeIndex = i - 1;
                    // Times here are sample timestamps converted from microseconds. The end time
                    // is therefore the last sample's instant and, unlike the velocity method, adds
                    // no duration.
                    double startTimeMiliseconds = GazeDataHelper.MicrosecondsToMiliseconds(gazeTimesAndPositions.ElementAt(startTimeIndex).TimeMicroseconds);
                    double endTimeMiliseconds = GazeDataHelper.MicrosecondsToMiliseconds(gazeTimesAndPositions.ElementAt(endTimeIndex).TimeMicroseconds);
                    bool passedQuickEventConditions = true;
                    // Strict comparison on end minus start: a limit of 5 needs at least 7 samples
                    // (indices 0..6).
                    if (settings.PDM_UseMinimalFixationNumberOfSamples) passedQuickEventConditions &= (endTimeIndex - startTimeIndex > settings.PDM_MinimalFixationNumberOfSamples);
                    // Also strict: a window lasting exactly the minimal duration is rejected.
                    if (settings.PDM_UseMinimalFixationDuration) passedQuickEventConditions &= (endTimeMiliseconds - startTimeMiliseconds > settings.PDM_MinimalFixationDurationMiliseconds);
                    if (passedQuickEventConditions)
                    {
                        // These statistics come from raw samples, so the fixation's speed and
                        // acceleration fields are NaN.
                        GazeEventStatistics quickEventStatistics = calculateGazeEventStatistics(gazeTimesAndPositions, startTimeIndex, endTimeIndex);
                        var quickEvent = new GazeEvent
                        {
                            EyeLaterality = eyeLaterality,
                            GazeState = GazeState.Fixation,
                            StartRecordIndex = startTimeIndex,
                            EndRecordIndex = endTimeIndex,
                            StartTimeMiliseconds = startTimeMiliseconds,
                            EndTimeMiliseconds = endTimeMiliseconds,
                            StartPosition = gazeTimesAndPositions.ElementAt(startTimeIndex).Position,
                            EndPosition = gazeTimesAndPositions.ElementAt(endTimeIndex).Position,
                            PositionAveraged = quickEventStatistics.PositionAveraged,
                            PositionVariance = quickEventStatistics.PositionVariance,
                            PositionDisplacement = quickEventStatistics.PositionChange,
                            PositionPathLength = quickEventStatistics.PositionPathLength,
                            MaximalSpeed = quickEventStatistics.MaximalSpeed,
                            MinimalSpeed = quickEventStatistics.MinimalSpeed,
                            MaximalAcceleration = quickEventStatistics.MaximalAcceleration,
                            MinimalAcceleration = quickEventStatistics.MinimalAcceleration
                        };
                        quickEvents.Add(quickEvent);
                    }
                }
                // Same interleaving as the velocity method with the roles swapped: gaps after each
                // fixation become saccades and the final gap runs to the last sample. Samples
                // before the first fixation get no event.
                List<GazeEvent> events = new List<GazeEvent>();
                for (int i = 0; i < quickEvents.Count; i++)
                {
                    var currentQuickEvent = quickEvents[i];
                    events.Add(currentQuickEvent);
                    // A fixation ending on the last sample leaves no gap.
                    if (currentQuickEvent.EndRecordIndex + 1 >= gazeTimesAndPositions.Count())
                    {
                        //last quick event
                    }
                    else
                    {
                        int startTimeIndex = currentQuickEvent.EndRecordIndex + 1;
                        // An adjacent next fixation makes this range empty, and the event then
                        // goes through the NumberOfDataSamples check below.
                        int endTimeIndex = i < quickEvents.Count - 1 ? quickEvents[i + 1].StartRecordIndex - 1 : gazeTimesAndPositions.Count() - 1;
                        GazeEventStatistics eventStatistics = calculateGazeEventStatistics(gazeTimesAndPositions, startTimeIndex, endTimeIndex);
                        var slowEvent = new GazeEvent
                        {
                            EyeLaterality = eyeLaterality,
                            GazeState = GazeState.Saccade,
                            StartRecordIndex = startTimeIndex,
                            EndRecordIndex = endTimeIndex,
                            StartTimeMiliseconds = currentQuickEvent.EndTimeMiliseconds,
                            EndTimeMiliseconds = i < quickEvents.Count - 1 ? quickEvents[i + 1].StartTimeMiliseconds : GazeDataHelper.MicrosecondsToMiliseconds(gazeTimesAndPositions.Last().TimeMicroseconds),
                            StartPosition = currentQuickEvent.EndPosition,
                            EndPosition = i < quickEvents.Count - 1 ? quickEvents[i + 1].StartPosition : gazeTimesAndPositions.Last().Position,
                            PositionAveraged = eventStatistics.PositionAveraged,
                            PositionVariance = eventStatistics.PositionVariance,
                            PositionDisplacement = eventStatistics.PositionChange,
                            PositionPathLength = eventStatistics.PositionPathLength,
                            MaximalSpeed = eventStatistics.MaximalSpeed,
                            MinimalSpeed = eventStatistics.MinimalSpeed,
                            MaximalAcceleration = eventStatistics.MaximalAcceleration,
                            MinimalAcceleration = eventStatistics.MinimalAcceleration
                        };
                        if (slowEvent.NumberOfDataSamples > 0)
                        {
                            events.Add(slowEvent);
                        }
                    }
                }
                return events;
            }
        }

        /// <summary>
        /// Runs detection for one eye, then optional blink detection and optional merging, each
        /// step working on the previous step's result. It throws for an unsupported laterality or
        /// method, for a velocity setup with no threshold check enabled, and when the needed
        /// position change array is null. For Averaged, the dispersion method gets a null sample
        /// list and returns null.
        /// </summary>
        private List<GazeEvent> calculateEvents(EyeLaterality eyeLaterality, GazeEventsAnalysisSettings settings)
        {
            if ((settings.EventsAnalysisMethod == GazeEventsAnalysisMethod.VelocityThreshold) && (!settings.VM_UseSaccadeThresholdVelocity) && (!settings.VM_UseSaccadeThresholdAcceleration)) throw new ArgumentException("No valid saccade condition in velocity method");
            List<GazeTimeAndPosition> timesAndPositionsLeft, timesAndPositionsRight;
            // Extracts both eyes' samples on each call, though only one list is used below.
            GazeDataHelper.ExtractTimeAndEyePositionFromGazeData(gazeData, out timesAndPositionsLeft, out timesAndPositionsRight);
            GazePositionChange[] eyePositionChanges;
            List<GazeTimeAndPosition> gazeTimesAndPositions;
            switch (eyeLaterality)
            {
                case EyeLaterality.Left:
                    eyePositionChanges = gazePositionChangesAnalysis.LeftEyePositionChanges;
                    gazeTimesAndPositions = timesAndPositionsLeft;
                    break;
                case EyeLaterality.Right:
                    eyePositionChanges = gazePositionChangesAnalysis.RightEyePositionChanges;
                    gazeTimesAndPositions = timesAndPositionsRight;
                    break;
                case EyeLaterality.Averaged:
                    eyePositionChanges = gazePositionChangesAnalysis.AveragedEyePositionChanges;
                    gazeTimesAndPositions = null;
                    break;
                default:
                    throw new ArgumentException("wrong eye laterality");
            }
            // This check also runs for the dispersion method, which does not read
            // eyePositionChanges.
            if (eyePositionChanges == null) throw new Exception("Eye position changes data should be calculated first");
            List<GazeEvent> events;
            switch (settings.EventsAnalysisMethod)
            {
                case GazeEventsAnalysisMethod.VelocityThreshold:
                    events = calculateEventsUsingVelocityMethod(eyeLaterality, eyePositionChanges, settings); 
                    break;
                case GazeEventsAnalysisMethod.PositionDispersion:
                    events = calculateEventsUsingPositionDispersionMethod(eyeLaterality, gazeTimesAndPositions, settings);
                    break;
                default:
                    throw new ArgumentException("Wrong event analysis method");
            }
            // Blink detection: a fixation between two saccades is replaced by one blink spanning
            // all three events. The fixation's averaged position must lie within the tolerance of
            // zero on both axes and pass any enabled speed and duration checks.
            if ((events != null) && (events.Count > 0) && (settings.BD_DetectBlinks))
            {
                List<GazeEvent> blinks = new List<GazeEvent>();
                // Runs from 1 to Count - 2 so that both neighbours exist.
                for (int i = 1; i < events.Count - 1; i++)
                {
                    if ((events[i - 1].GazeState == GazeState.Saccade) &&
                        (events[i].GazeState == GazeState.Fixation) &&
                        (events[i + 1].GazeState == GazeState.Saccade))
                    {
                        // Both coordinates must be below the tolerance in absolute value. With
                        // tolerance 1, an average of (0.5, -0.2) qualifies and (0.5, 1.0) does
                        // not.
                        if ((System.Math.Abs(events[i].PositionAveraged.X) < settings.BD_ZeroPositionTolerance) &&
                            (System.Math.Abs(events[i].PositionAveraged.Y) < settings.BD_ZeroPositionTolerance))
                        {
                            bool passedBlinksConditions = true;
                            if (settings.BD_UseMinimalQuasiSaccadesPeakVelocity) passedBlinksConditions &=
                                (events[i - 1].MaximalSpeed > settings.BD_MinimalQuasiSaccadesPeakVelocity) &&
                                (events[i + 1].MaximalSpeed > settings.BD_MinimalQuasiSaccadesPeakVelocity);
                            if (settings.BD_UseMinimalQuasiFixationDuration) passedBlinksConditions &=
                                (events[i].DurationMiliseconds > settings.BD_MinimalQuasiFixationDurationMiliseconds);
                            if (passedBlinksConditions)
                            {
                                var blink = new GazeEvent()
                                {
                                    EyeLaterality = eyeLaterality,
                                    GazeState = GazeState.Blink,
                                    StartRecordIndex = events[i - 1].StartRecordIndex,
                                    EndRecordIndex = events[i + 1].EndRecordIndex,
                                    StartTimeMiliseconds = events[i - 1].StartTimeMiliseconds,
                                    EndTimeMiliseconds = events[i + 1].EndTimeMiliseconds,
                                    StartPosition = events[i - 1].StartPosition,
                                    EndPosition = events[i + 1].EndPosition,
                                    PositionAveraged = GazePositionCoordinates.Zero,
                                    PositionVariance = double.NaN,
                                    PositionDisplacement = double.NaN,
                                    PositionPathLength = double.NaN,
                                    MaximalSpeed = double.NaN,
                                    MinimalSpeed = double.NaN,
                                    MaximalAcceleration = double.NaN,
                                    MinimalAcceleration = double.NaN
                                };
                                // Replacing in place keeps indices stable during the scan. The
                                // flanking saccades are only queued here and removed after the
                                // loop, since removing them now would shift later indices. On the
                                // next index the blink sits at i - 1, so that position cannot
                                // start another triple.
                                events[i] = blink;
                                blinks.Add(events[i - 1]);
                                blinks.Add(events[i + 1]);
                            }
                        }
                    }
                }
                // List.Remove deletes the first element equal to each queued saccade, using
                // GazeEvent's equality.
                foreach (var event0 in blinks) events.Remove(event0);
            }
            // Merging: consecutive events of the same state are gathered into a run. A run of two
            // or more becomes one event if the spread of their averaged positions stays under the
            // distance limit; otherwise its events stay separate.
            if ((events != null) && (events.Count > 0) && (settings.MergeSubsequentEventsOfTheSameType))
            {
                List<GazeEvent> mergedEvents = new List<GazeEvent>();
                List<GazeEvent> eventsToMerge = new List<GazeEvent>();
                // Runs one step past the end so the last run is flushed. That extra step reuses
                // the run's last event only to force the flush; it is added back after Clear but
                // never read again.
                for (int i = 0; i <= events.Count; i++)
                {
                    bool isAfterLastEvent = i == events.Count;
                    GazeEvent currentEvent = isAfterLastEvent ? eventsToMerge.Last() : events[i];
                    bool sameTypeAsTheLast = !isAfterLastEvent && ((eventsToMerge.Count == 0) || (currentEvent.GazeState == eventsToMerge.Last().GazeState));
                    if (!sameTypeAsTheLast)
                    {
                        // A single-event run passes through unchanged.
                        if (eventsToMerge.Count == 1)
                        {
                            mergedEvents.Add(eventsToMerge[0]);
                        }
                        else
                        {
                            //merging
                            double posXmin = double.MaxValue, posYmin = double.MaxValue, posXmax = double.MinValue, posYmax = double.MinValue;
                            double minSpd = double.MaxValue, maxSpd = double.MinValue;
                            double minAcc = double.MaxValue, maxAcc = double.MinValue;
                            GazePositionCoordinates averagedPosition = GazePositionCoordinates.Zero;
                            double sumOfPositionPathLength = 0;
                            // Speed and acceleration extremes start at the opposite extreme, so
                            // any real value replaces them.
                            foreach (var e2m in eventsToMerge)
                            {
                                averagedPosition += e2m.PositionAveraged;
                                sumOfPositionPathLength += e2m.PositionPathLength;
                                if (e2m.PositionAveraged.X < posXmin) posXmin = e2m.PositionAveraged.X;
                                if (e2m.PositionAveraged.Y < posYmin) posYmin = e2m.PositionAveraged.Y;
                                if (e2m.PositionAveraged.X > posXmax) posXmax = e2m.PositionAveraged.X;
                                if (e2m.PositionAveraged.Y > posYmax) posYmax = e2m.PositionAveraged.Y;
                                // Math.Min and Math.Max keep NaN, which events without speeds carry.
                                minSpd = Math.Min(minSpd, e2m.MinimalSpeed);
                                maxSpd = Math.Max(maxSpd, e2m.MaximalSpeed);
                                minAcc = Math.Min(minAcc, e2m.MinimalAcceleration);
                                maxAcc = Math.Max(maxAcc, e2m.MaximalAcceleration);
                            }
                            bool passedMergingConditions = true;
                            // Compares each event's averaged position, not its start or end.
                            // Averages at x 100, 104 and 103 spread 4 and pass a limit of 5; a
                            // spread of exactly 5 does not.
                            if (settings.MergeUseMaximalDistance)
                            {
                                passedMergingConditions &= (posXmax - posXmin < settings.MergeMaximalDistance);
                                passedMergingConditions &= (posYmax - posYmin < settings.MergeMaximalDistance);
                            }
                            if (passedMergingConditions)
                            {
                                // The run's first event receives the end fields of the last event
                                // and the combined statistics.
                                GazeEvent newMergedEvent = eventsToMerge.First();
                                newMergedEvent.EndRecordIndex = eventsToMerge.Last().EndRecordIndex;
                                newMergedEvent.EndTimeMiliseconds = eventsToMerge.Last().EndTimeMiliseconds;
                                newMergedEvent.EndPosition = eventsToMerge.Last().EndPosition;
                                // An unweighted mean of the events' averages, whatever number of
                                // samples each covers. Variance cannot be rebuilt from per-event
                                // values, so it is set to NaN.
                                newMergedEvent.PositionAveraged = averagedPosition / eventsToMerge.Count;
                                newMergedEvent.PositionVariance = double.NaN;
                                newMergedEvent.PositionDisplacement = GazePositionCoordinates.Distance(eventsToMerge.Last().EndPosition, eventsToMerge.First().StartPosition);
                                newMergedEvent.PositionPathLength = sumOfPositionPathLength;
                                newMergedEvent.MaximalSpeed = maxSpd;
                                newMergedEvent.MinimalSpeed = minSpd;
                                newMergedEvent.MaximalAcceleration = maxAcc;
                                newMergedEvent.MinimalAcceleration = minAcc;
                                mergedEvents.Add(newMergedEvent);
                            }
                            else mergedEvents.AddRange(eventsToMerge);
                        }
                        eventsToMerge.Clear();
                    }
                    eventsToMerge.Add(currentEvent);

                }
                // With merging off, the list from the previous step is returned unchanged.
                events = mergedEvents;
            }
            return events;
        }
    }
}
