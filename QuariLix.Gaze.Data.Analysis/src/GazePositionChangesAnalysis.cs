/*
 * Turns a sheet of timestamped gaze samples into consecutive position changes, one per pair of
 * neighbouring samples, kept separately for the left eye, the right eye and, when both are
 * present, their per-sample midpoint. The constructor does all of the work in one pass through
 * calculateEyePositionChanges, which also gathers the left eye's position bounds and pooled speed
 * and acceleration extremes. The counts and overall time span are then derived from the filled
 * lists. Lookups by time walk the chosen list from its start, its end or the previously returned
 * record, whichever is nearest, and lastStartRecordIndex carries that position between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuariLix.Gaze.Data;
using QuariLix.Geometry;

namespace QuariLix.Gaze.Data.Analysis
{
    public class GazePositionChangesAnalysis
    {
        /// <summary>
        /// Change i spans sample i to sample i+1, so n samples give n-1 changes for each eye whose
        /// columns are present, and none for an absent eye.
        /// </summary>
        private List<GazePositionChange> leftEyePositionChanges = new List<GazePositionChange>(); 
        private List<GazePositionChange> rightEyePositionChanges = new List<GazePositionChange>();
        /// <summary>
        /// Filled only when both eyes are present; its entries carry no acceleration.
        /// </summary>
        private List<GazePositionChange> averagedEyePositionChanges = new List<GazePositionChange>();
        /// <summary>
        /// Index of the record returned by the previous time lookup; one index is shared by all
        /// three lists, so a lookup on one eye starts from wherever a lookup on another eye
        /// stopped.
        /// </summary>
        private int lastStartRecordIndex = 0;
        
        /// <summary>
        /// Set once in the constructor from the filled lists and not updated afterwards.
        /// </summary>
        public readonly int LeftEyePositionChangesCount;
        public readonly int RightEyePositionChangesCount;

        /// <summary>
        /// Each read copies the list into a new array, so callers cannot change the stored changes
        /// but pay an allocation per access.
        /// </summary>
        public GazePositionChange[] LeftEyePositionChanges
        {
            get
            {
                if (leftEyePositionChanges == null)
                    return null;
                else
                    return leftEyePositionChanges.ToArray();
            }
        }

        public GazePositionChange[] RightEyePositionChanges
        {
            get
            {
                if (rightEyePositionChanges == null)
                    return null;
                else
                    return rightEyePositionChanges.ToArray();
            }
        }

        public GazePositionChange[] AveragedEyePositionChanges
        {
            get
            {
                if (averagedEyePositionChanges == null)
                    return null;
                else
                    return averagedEyePositionChanges.ToArray();
            }
        }

        /// <summary>
        /// Lets coordinates take part in PointD vector subtraction, division and Length.
        /// </summary>
        public static PointD ToPointD(GazePositionCoordinates eyeCoordinates)
        {
            return new PointD(eyeCoordinates.X, eyeCoordinates.Y);
        }
        
        /// <summary>
        /// Bounding box of the left eye's positions only; both components stay NaN when the left
        /// eye is absent or the sheet has fewer than two samples.
        /// </summary>
        public PointD MinPosition { get; private set; }
        public PointD MaxPosition { get; private set; }

        /// <summary>
        /// Span from the earliest change start to the latest change end over the left and right
        /// lists; all three stay 0 when neither list has changes.
        /// </summary>
        public readonly double StartTimeMiliseconds;
        public readonly double EndTimeMiliseconds;
        public readonly double DurationMiliseconds;

        /// <summary>
        /// Extremes are pooled over left and right changes together, not kept per eye, and stay at
        /// Double.MaxValue and Double.MinValue when no change was built; the zero acceleration of
        /// each eye's first change makes MinAcceleration 0 whenever any change exists.
        /// </summary>
        public double MinSpeed { get; private set; }
        public double MaxSpeed { get; private set; }
        public double MinAcceleration { get; private set; }
        public double MaxAcceleration { get; private set; }

        /// <summary>
        /// Walks the samples once, pairing each with the one before it; for every pair it builds a
        /// change for each present eye and, when both are present, one for their midpoint, updating
        /// running extremes and storing them in the properties at the end.
        /// </summary>
        private void calculateEyePositionChanges(IGazeDataSheet gazePositions)
        {
            IGazeDataSample previousGazePosition = null;
            // NaN marks that no position has been seen yet; the checks use Equals because NaN ==
            // NaN is false while Double.NaN.Equals(Double.NaN) is true.
            double minX = Double.NaN;
            double maxX = Double.NaN;
            double minY = Double.NaN;
            double maxY = Double.NaN;

            // Seeded with the opposite extremes so the first speed and acceleration replace them.
            double minSpeed = Double.MaxValue;
            double maxSpeed = Double.MinValue;
            double minAcceleration = Double.MaxValue;
            double maxAcceleration = Double.MinValue;
            
            for (int i = 0; i < gazePositions.Samples.Count; i++)
            {
                IGazeDataSample currentGazePosition = gazePositions.Samples[i];
                if (previousGazePosition != null)
                {
                    // Sample timestamps are in microseconds; e.g. 16667 becomes 16.667 ms. A pair
                    // with equal timestamps gives a zero duration, which every velocity and
                    // acceleration below divides by.
                    double previousMiliseconds = (double)previousGazePosition.Microseconds / 1000;
                    double currentMiliseconds = (double)currentGazePosition.Microseconds / 1000;
                    double duration = currentMiliseconds - previousMiliseconds;

                    if (gazePositions.IsLeftEyeGazePositionPresent)
                    {
                        GazePositionCoordinates previousGazeEyeCoords = new GazePositionCoordinates(
                            previousGazePosition.Data[gazePositions.ColumnIndexOfLeftEyeGazePositionXCoordinate].ToDouble(),
                            previousGazePosition.Data[gazePositions.ColumnIndexOfLeftEyeGazePositionYCoordinate].ToDouble());
                        GazePositionCoordinates currentGazeEyeCoords = new GazePositionCoordinates(
                            currentGazePosition.Data[gazePositions.ColumnIndexOfLeftEyeGazePositionXCoordinate].ToDouble(),
                            currentGazePosition.Data[gazePositions.ColumnIndexOfLeftEyeGazePositionYCoordinate].ToDouble());
                        // The first change also brings in the first sample's position.
                        if (minX.Equals(Double.NaN)) { minX = maxX = previousGazeEyeCoords.X; minY = maxY = previousGazeEyeCoords.Y; }
                        // After seeding, each current point widens the box; e.g. points (3,5) then
                        // (1,7) seed min and max at (3,5), then set minX to 1 and maxY to 7.
                        if(minX.Equals(Double.NaN) || currentGazeEyeCoords.X < minX)
                            minX = currentGazeEyeCoords.X;
                        if (minY.Equals(Double.NaN) || currentGazeEyeCoords.Y < minY)
                            minY = currentGazeEyeCoords.Y;
                        if (maxX.Equals(Double.NaN) || currentGazeEyeCoords.X > maxX)
                            maxX = currentGazeEyeCoords.X;
                        if (maxY.Equals(Double.NaN) || currentGazeEyeCoords.Y > maxY)
                            maxY = currentGazeEyeCoords.Y;
                        
                        // Velocity is in coordinate units per millisecond; e.g. a move from
                        // (100,200) to (103,204) over 4 ms gives (0.75,1) and a speed of 1.25.
                        PointD velocity = (ToPointD(currentGazeEyeCoords) - ToPointD(previousGazeEyeCoords)) / duration;
                        double speed = velocity.Length;

                        // The first change of an eye has no earlier velocity, so its acceleration
                        // is zero; later ones divide the velocity difference from the previous
                        // change by this change's duration, e.g. (0.75,1) after (0.25,1) over 4 ms
                        // gives (0.125,0).
                        PointD acceleration = new PointD(0, 0);
                        if (leftEyePositionChanges.Count > 0)
                            acceleration = (velocity - leftEyePositionChanges.Last().Velocity) / duration;
                        double accelerationValue = acceleration.Length;

                        if (speed < minSpeed)
                            minSpeed = speed;
                        if (speed > maxSpeed)
                            maxSpeed = speed;
                        if (accelerationValue < minAcceleration)
                            minAcceleration = accelerationValue;
                        if (accelerationValue > maxAcceleration)
                            maxAcceleration = accelerationValue;
                        
                        GazePositionChange positionChange = new GazePositionChange()
                                                            {
                                                                DurationMiliseconds = duration,
                                                                StartTimeMiliseconds = previousMiliseconds,
                                                                StartPosition = previousGazeEyeCoords,
                                                                EndPosition = currentGazeEyeCoords,
                                                                Velocity = velocity,
                                                                Speed = speed,
                                                                Acceleration = acceleration,
                                                                AccelerationValue = accelerationValue,
                                                            };
                        this.leftEyePositionChanges.Add(positionChange);
                    }
                    
                    // Same steps as for the left eye, except that right-eye coordinates do not
                    // widen the position bounds.
                    if (gazePositions.IsRightEyeGazePositionPresent)
                    {
                        GazePositionCoordinates previousGazeEyeCoords = new GazePositionCoordinates(
                            previousGazePosition.Data[gazePositions.ColumnIndexOfRightEyeGazePositionXCoordinate].ToDouble(),
                            previousGazePosition.Data[gazePositions.ColumnIndexOfRightEyeGazePositionYCoordinate].ToDouble());
                        GazePositionCoordinates currentGazeEyeCoords = new GazePositionCoordinates(
                            currentGazePosition.Data[gazePositions.ColumnIndexOfRightEyeGazePositionXCoordinate].ToDouble(),
                            currentGazePosition.Data[gazePositions.ColumnIndexOfRightEyeGazePositionYCoordinate].ToDouble());
                         
                        PointD velocity = (ToPointD(currentGazeEyeCoords) - ToPointD(previousGazeEyeCoords)) / duration;
                        double speed = Math.Sqrt(velocity.X * velocity.X + velocity.Y * velocity.Y);

                        PointD acceleration = new PointD(0, 0);
                        if (rightEyePositionChanges.Count > 0)
                            acceleration = (velocity - rightEyePositionChanges.Last().Velocity) / duration;
                        double accelerationValue = acceleration.Length;

                        // Right-eye speeds and accelerations feed the same extremes as the left
                        // eye's.
                        if (speed < minSpeed)
                            minSpeed = speed;
                        if (speed > maxSpeed)
                            maxSpeed = speed;
                        if (accelerationValue < minAcceleration)
                            minAcceleration = accelerationValue;
                        if (accelerationValue > maxAcceleration)
                            maxAcceleration = accelerationValue;

                        GazePositionChange positionChange = new GazePositionChange()
                        {
                            DurationMiliseconds = duration,
                            StartTimeMiliseconds = previousMiliseconds,
                            StartPosition = previousGazeEyeCoords,
                            EndPosition = currentGazeEyeCoords,
                            Velocity = velocity,
                            Speed = speed,
                            Acceleration = acceleration,
                            AccelerationValue = accelerationValue,

                        };
                        this.rightEyePositionChanges.Add(positionChange);
                    }

                    // Re-reads both eyes' coordinates and averages them per sample, so the
                    // averaged change runs between the two midpoints; e.g. left (100,200) and
                    // right (110,210) give (105,205).
                    if(gazePositions.IsLeftEyeGazePositionPresent && gazePositions.IsRightEyeGazePositionPresent)
                    {
                        GazePositionCoordinates previousGazeEyeLeftCoords = new GazePositionCoordinates(
                           previousGazePosition.Data[gazePositions.ColumnIndexOfLeftEyeGazePositionXCoordinate].ToDouble(),
                           previousGazePosition.Data[gazePositions.ColumnIndexOfLeftEyeGazePositionYCoordinate].ToDouble());
                        GazePositionCoordinates currentGazeEyeLeftCoords = new GazePositionCoordinates(
                            currentGazePosition.Data[gazePositions.ColumnIndexOfLeftEyeGazePositionXCoordinate].ToDouble(),
                            currentGazePosition.Data[gazePositions.ColumnIndexOfLeftEyeGazePositionYCoordinate].ToDouble());
                        GazePositionCoordinates previousGazeEyeRightCoords = new GazePositionCoordinates(
                           previousGazePosition.Data[gazePositions.ColumnIndexOfRightEyeGazePositionXCoordinate].ToDouble(),
                           previousGazePosition.Data[gazePositions.ColumnIndexOfRightEyeGazePositionYCoordinate].ToDouble());
                        GazePositionCoordinates currentGazeEyeRightCoords = new GazePositionCoordinates(
                            currentGazePosition.Data[gazePositions.ColumnIndexOfRightEyeGazePositionXCoordinate].ToDouble(),
                            currentGazePosition.Data[gazePositions.ColumnIndexOfRightEyeGazePositionYCoordinate].ToDouble());
                        GazePositionCoordinates previousGazeEyeCoords = (previousGazeEyeLeftCoords + previousGazeEyeRightCoords) / 2f;
                        GazePositionCoordinates currentGazeEyeCoords = (currentGazeEyeLeftCoords + currentGazeEyeRightCoords) / 2f;
                        constructAveragedPositionChange(duration, previousMiliseconds, currentGazeEyeCoords, previousGazeEyeCoords);
                    }
                }
    
                // Set on every iteration, including the first, so the next sample pairs with this
                // one.
                previousGazePosition = currentGazePosition;
            }
            
            // Written only after the pass so the properties reflect the whole sheet.
            MinPosition = new PointD(minX, minY);
            MaxPosition = new PointD(maxX, maxY);
            MinSpeed = minSpeed;
            MaxSpeed = maxSpeed;
            MinAcceleration = minAcceleration;
            MaxAcceleration = maxAcceleration;
        }

        /// <summary>
        /// Builds a change for the averaged track with velocity and speed only; Acceleration and
        /// AccelerationValue keep their default values, and Speed passes through float, losing
        /// precision.
        /// </summary>
        private void constructAveragedPositionChange(double duration,
                                            double previousMiliseconds, 
                                            GazePositionCoordinates currentGazeEyeCoords, 
                                            GazePositionCoordinates previousGazeEyeCoords)
        {
            PointD velocity = (ToPointD(currentGazeEyeCoords) - ToPointD(previousGazeEyeCoords)) / duration;
            float speed = (float)Math.Sqrt(velocity.X * velocity.X + velocity.Y * velocity.Y);
            GazePositionChange positionChange = new GazePositionChange()
            {
                DurationMiliseconds = duration,
                StartTimeMiliseconds = previousMiliseconds,
                StartPosition = previousGazeEyeCoords,
                EndPosition = currentGazeEyeCoords,
                Velocity = velocity,
                Speed = speed,
            };
            this.averagedEyePositionChanges.Add(positionChange);
        }

        /// <summary>
        /// This constructor can cause significant delay it can have thousands of eyes postions records. 
        /// </summary>
        /// <param name="gazeData"></param>
        public GazePositionChangesAnalysis(IGazeDataSheet gazeData)
        {
            // Must run first: the counts and time span below read the lists it fills.
            this.calculateEyePositionChanges(gazeData);
            this.LeftEyePositionChangesCount = this.LeftEyePositionChanges.Length;
            this.RightEyePositionChangesCount = this.RightEyePositionChanges.Length;
            // The left list sets the initial span; the right list then widens it with Min and Max,
            // which compare against the field default 0 when the left list is empty.
            if (this.leftEyePositionChanges.Count > 0)
            {
                this.StartTimeMiliseconds = leftEyePositionChanges[0].StartTimeMiliseconds;
                this.EndTimeMiliseconds = leftEyePositionChanges.Last().StartTimeMiliseconds + leftEyePositionChanges.Last().DurationMiliseconds;
            }
            if (this.rightEyePositionChanges.Count > 0)
            {
                this.StartTimeMiliseconds = Math.Min(StartTimeMiliseconds, rightEyePositionChanges[0].StartTimeMiliseconds);
                this.EndTimeMiliseconds = Math.Max(EndTimeMiliseconds, rightEyePositionChanges.Last().StartTimeMiliseconds + rightEyePositionChanges.Last().DurationMiliseconds);
            }
            // E.g. changes from 1000 ms to 5000 ms give a duration of 4000 ms.
            this.DurationMiliseconds = EndTimeMiliseconds - StartTimeMiliseconds;
        }

        /// <summary>
        /// Repackages each single-eye change's velocity as the coordinate pair of a
        /// GazeTimeAndPosition stamped with the change's start time in microseconds; the averaged
        /// list is not included, and each output list keeps the order of its source.
        /// </summary>
        public void ExtractEyeVelocitiesFromGazeData(
            out List<GazeTimeAndPosition> leftEyeData,
            out List<GazeTimeAndPosition> rightEyeData)
        {
            leftEyeData = new List<GazeTimeAndPosition>(this.leftEyePositionChanges.Count);
            foreach (GazePositionChange gazePositionChange in this.leftEyePositionChanges)
            {
                leftEyeData.Add(new GazeTimeAndPosition(
                            GazeDataHelper.MilisecondsToMicroseconds(gazePositionChange.StartTimeMiliseconds), 
                            new GazePositionCoordinates(gazePositionChange.Velocity.X, gazePositionChange.Velocity.Y)));
            }
            rightEyeData = new List<GazeTimeAndPosition>(this.rightEyePositionChanges.Count);
            foreach (GazePositionChange gazePositionChange in this.rightEyePositionChanges)
            {
                rightEyeData.Add(new GazeTimeAndPosition(
                            GazeDataHelper.MilisecondsToMicroseconds(gazePositionChange.StartTimeMiliseconds),
                            new GazePositionCoordinates(gazePositionChange.Velocity.X, gazePositionChange.Velocity.Y)));
            }

        }

        /// <summary>
        /// Values outside the three named ones fall back to the left list.
        /// </summary>
        private List<GazePositionChange> getGazePositionChangesForEyeLaterality(EyeLaterality eyeLaterality)
        {
            switch (eyeLaterality)
            {
                case EyeLaterality.Left:
                    return leftEyePositionChanges;
                case EyeLaterality.Right:
                    return rightEyePositionChanges;
                case EyeLaterality.Averaged:
                    return averagedEyePositionChanges;
                default:
                    return leftEyePositionChanges;
            }
        }

        /// <summary>
        /// Returns the change whose interval contains timeMiliseconds by picking the nearest anchor
        /// among the list's start, its end and the previously returned record, then stepping one
        /// record at a time until ContainsTime matches; times outside StartTimeMiliseconds to
        /// EndTimeMiliseconds throw ArgumentOutOfRangeException.
        /// </summary>
        public GazePositionChange GetGazePositionChange(EyeLaterality eyeLaterality, double timeMiliseconds)
        {
            List<GazePositionChange> gazePositionsChanges = getGazePositionChangesForEyeLaterality(eyeLaterality);

            double distanceFromStart = timeMiliseconds - this.StartTimeMiliseconds;
            double distanceFromEnd = this.EndTimeMiliseconds - timeMiliseconds;
            // Indexes the list before the range check, so an empty list or a lastStartRecordIndex
            // past its end throws here from the list indexer.
            double distanceFromLastAccessedRecord = timeMiliseconds - gazePositionsChanges[lastStartRecordIndex].StartTimeMiliseconds;
            if (distanceFromStart < 0 || distanceFromEnd < 0)
                throw new ArgumentOutOfRangeException("timeMiliseconds");

            int startRecordIndex = 0;
            int increment = 0;
            // Walk forward from the start when the start is the nearest anchor, or as near as the
            // end.
            if (distanceFromStart < Math.Abs(distanceFromLastAccessedRecord) && distanceFromStart <= distanceFromEnd)
            {
                startRecordIndex = 0;
                increment = 1;
            }
            // The end wins only when strictly nearer than both other anchors; the walk then runs
            // backwards from the last record.
            if (distanceFromEnd < distanceFromStart && distanceFromEnd < Math.Abs(distanceFromLastAccessedRecord))
            {
                startRecordIndex = gazePositionsChanges.Count - 1;
                increment = -1;
            }
            // Checked last, so the previous record overrides the other choices on ties; e.g. span
            // 0 to 1000, previous record starting at 480 and a query at 500 give distances 500,
            // 500 and 20, so the walk starts at that record and moves forward. The three tests
            // together always pick one anchor.
            if (Math.Abs(distanceFromLastAccessedRecord) <= distanceFromStart && Math.Abs(distanceFromLastAccessedRecord) <= distanceFromEnd)
            {
                startRecordIndex = lastStartRecordIndex;
                increment = Math.Sign(distanceFromLastAccessedRecord);
            }
            // Reached only when the query equals the previous record's start time exactly, since
            // the start and end anchors always set a nonzero step.
            if (increment == 0)
                return gazePositionsChanges[startRecordIndex];
            GazePositionChange result;
            // Each record is tested before the index moves; the loop ends only on a record whose
            // ContainsTime matches.
            do
            {
                result = gazePositionsChanges[startRecordIndex];
                startRecordIndex += increment;
            } while(!result.ContainsTime(timeMiliseconds));
            // Undoes the final step so the stored index is that of the returned record.
            lastStartRecordIndex = startRecordIndex - increment;
            return result;
        }

        /// <summary>
        /// Record i is the change from sample i to sample i+1 of the chosen list; an index outside
        /// the list throws from the list indexer.
        /// </summary>
        public GazePositionChange GetGazePositionChange(EyeLaterality eyeLaterality, int recordIndex)
        {
            List<GazePositionChange> gazePositionsChanges = getGazePositionChangesForEyeLaterality(eyeLaterality);
            return gazePositionsChanges[recordIndex];
        }
    }
}
