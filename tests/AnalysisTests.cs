/*
 * Tests the gaze analyses against the shared TestData recording: position changes, velocity- and
 * dispersion-based event detection, and histograms. Each test loads the recording from a fresh
 * folder and checks counts, record indices and positions. One test also writes a small file of its
 * own to check how the dispersion method merges windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuariLix.Gaze.Data;
using QuariLix.Gaze.Data.Analysis;
using Xunit;

namespace GazeDataExplorer.Tests
{
    public class AnalysisTests
    {
        [Fact]
        public void PositionChangesGiveSpeedsAndVelocities()
        {
            IdfTxtDocument document = TestData.LoadIdfTxt(TestData.NewFolder());
            GazePositionChangesAnalysis analysis = new GazePositionChangesAnalysis(document);

            // One change per pair of consecutive samples: the recording has 310 left samples, as
            // the histogram sums show, which gives 309 changes.
            Assert.Equal(309, analysis.LeftEyePositionChangesCount);
            GazePositionChange fastest = analysis.GetGazePositionChange(EyeLaterality.Left, 101);
            // 120·√2/4 ≈ 42.426, which the MaxSpeed check rounds to 42.43, so change 101 is the
            // fastest.
            Assert.Equal(120 * Math.Sqrt(2) / 4, fastest.Speed, 9);
            Assert.Equal(42.43, analysis.MaxSpeed, 2);
            // Both eyes move alike, so their average moves as fast.
            Assert.Equal(fastest.Speed, analysis.GetGazePositionChange(EyeLaterality.Averaged, 101).Speed, 4);
            // The change holding a time is the one that starts at or before it.
            double time = fastest.StartTimeMiliseconds + 1;
            // Same checks identity: a time 1 ms after the start maps to the same change object.
            Assert.Same(fastest, analysis.GetGazePositionChange(EyeLaterality.Left, time));
            // A time before the first change has no change that holds it.
            Assert.Throws<ArgumentOutOfRangeException>(() => analysis.GetGazePositionChange(EyeLaterality.Left, 0.0));

            List<GazeTimeAndPosition> left, right;
            analysis.ExtractEyeVelocitiesFromGazeData(out left, out right);
            // The velocity lists have one entry per change, not per sample.
            Assert.Equal(309, left.Count);
            Assert.Equal(new GazePositionCoordinates(30, 30), left[101].Position);
            // Each entry's time is its sample's timestamp, start plus 101 steps for index 101.
            Assert.Equal(TestData.StartMicroseconds + 101 * TestData.StepMicroseconds, left[101].TimeMicroseconds);
        }

        [Fact]
        public void GazeAnalysisFindsFixationsAndSaccades()
        {
            IdfTxtDocument document = TestData.LoadIdfTxt(TestData.NewFolder());
            // The default settings use a method other than PositionDispersion, which a later test
            // switches to.
            GazeEvent[] events = new GazeAnalysis(document, GazeEventsAnalysisSettings.Default).Events;

            GazeEvent[] left = events.Where(e => e.EyeLaterality == EyeLaterality.Left).ToArray();
            Assert.Equal(new[] { GazeState.Saccade, GazeState.Fixation, GazeState.Saccade, GazeState.Fixation }, left.Select(e => e.GazeState).ToArray());
            // Eight events in all, so the right eye also yields four.
            Assert.Equal(8, events.Length);
            // The first saccade spans records 98 to 104 inclusive.
            Assert.Equal(98, left[0].StartRecordIndex);
            Assert.Equal(104, left[0].EndRecordIndex);
            Assert.Equal(2920, left[1].StartTimeMiliseconds);
            Assert.Equal(800.25, left[1].PositionAveraged.X, 1);
            Assert.Equal(700, left[1].PositionAveraged.Y, 1);
            Assert.Equal(203, left[2].StartRecordIndex);

            List<GazeFixation> leftFixations, rightFixations;
            // Splits the events by eye and keeps only fixations, hence two per eye.
            GazeFixationHelper.ExtractEyeFixationsFromEvents(events, out leftFixations, out rightFixations);
            Assert.Equal(2, leftFixations.Count);
            Assert.Equal(610.25, rightFixations[1].AveragedGazeCoordinates.X, 1);
        }

        [Fact]
        public void DispersionMethodFindsEachFixation()
        {
            IdfTxtDocument document = TestData.LoadIdfTxt(TestData.NewFolder());
            GazeEventsAnalysisSettings settings = GazeEventsAnalysisSettings.Default;
            settings.EventsAnalysisMethod = GazeEventsAnalysisMethod.PositionDispersion;

            GazeEvent[] fixations = new GazeAnalysis(document, settings).Events
                .Where(e => e.EyeLaterality == EyeLaterality.Left && e.GazeState == GazeState.Fixation).ToArray();
            // The dispersion method finds three fixations, including the one before the first
            // saccade.
            Assert.Equal(3, fixations.Length);
            Assert.InRange(fixations[0].PositionAveraged.X, 399.5, 401);
            Assert.InRange(fixations[1].PositionAveraged.X, 799.5, 801);
            Assert.InRange(fixations[2].PositionAveraged.X, 599.5, 601);
            // The sample that leaves the dispersion limit belongs to the next window.
            Assert.Equal(99, fixations[0].EndRecordIndex);
            Assert.Equal(204, fixations[1].EndRecordIndex);

            // Two windows with nothing between them merge into one fixation without speeds.
            string path = System.IO.Path.Combine(TestData.NewFolder(), "step.txt");
            // A tab-separated file with left-eye columns only: 200 samples 4000 µs apart, with X
            // stepping from 400 to 415 at sample 100 and Y fixed at 300.
            System.IO.File.WriteAllLines(path, new[] { "Time\tType\tTrial\tL POR X [px]\tL POR Y [px]" }
                .Concat(Enumerable.Range(0, 200).Select(i => (4000 * i) + "\tSMP\t1\t" + (i < 100 ? 400 : 415) + "\t300")));
            // Single also checks that exactly one left-eye event is found.
            GazeEvent merged = new GazeAnalysis(IdfTxtDocument.Load(path, GazeDataColumnNames.IdfDefault), settings).Events.Single(e => e.EyeLaterality == EyeLaterality.Left);
            Assert.Equal(199, merged.EndRecordIndex);
            // The merged fixation carries no speed or acceleration values, so they read as NaN.
            Assert.True(double.IsNaN(merged.MaximalSpeed));
            Assert.True(double.IsNaN(merged.MinimalAcceleration));
        }

        [Fact]
        public void VelocityMethodNeedsAThreshold()
        {
            IdfTxtDocument document = TestData.LoadIdfTxt(TestData.NewFolder());
            GazeEventsAnalysisSettings settings = GazeEventsAnalysisSettings.Default;
            settings.VM_UseSaccadeThresholdVelocity = false;
            settings.VM_UseSaccadeThresholdAcceleration = false;
            // With both velocity-method thresholds off, the constructor rejects the settings.
            Assert.Throws<ArgumentException>(() => new GazeAnalysis(document, settings));
        }

        [Fact]
        public void HistogramCountsSamplesPerCellInTheTimeWindow()
        {
            IdfTxtDocument document = TestData.LoadIdfTxt(TestData.NewFolder());
            List<GazeTimeAndPosition> left, right;
            GazeDataHelper.ExtractTimeAndEyePositionFromGazeData(document, out left, out right);
            GazeHistogram histogram = new GazeHistogram(10, 10, left, right, 1280, 1024);
            Assert.Equal(new GazePositionCoordinates(400, 300), histogram.MinGazePosition);
            // Minimum and maximum come from the samples of both eyes.
            Assert.Equal(new GazePositionCoordinates(810.5, 700), histogram.MaxGazePosition);

            int[,] leftHistogram, rightHistogram;
            histogram.CalculateHistogram(out leftHistogram, out rightHistogram, document.StartTimeMicroseconds, document.EndTimeMicroseconds);
            // The first fixation's 100 samples sit at the minimum corner, so they land in cell [0,
            // 0].
            Assert.Equal(100, leftHistogram[0, 0]);
            Assert.Equal(310, leftHistogram.Cast<int>().Sum());
            Assert.Equal(310, rightHistogram.Cast<int>().Sum());

            // An end time of start plus 49 steps counts 50 samples, so both time bounds are
            // inclusive.
            histogram.CalculateHistogram(out leftHistogram, out rightHistogram, document.StartTimeMicroseconds, document.StartTimeMicroseconds + 49 * TestData.StepMicroseconds);
            Assert.Equal(50, leftHistogram.Cast<int>().Sum());

            // An axis of zero width keeps all samples in its first cell; samples outside a given
            // range are left out.
            List<GazeTimeAndPosition> level = left.Take(100).ToList();
            // The first 100 samples share one position, so both axes have zero width; the null
            // limits are taken from the data.
            new GazeHistogram(10, 10, level, level, null, null).CalculateHistogram(out leftHistogram, out rightHistogram, 0, long.MaxValue);
            Assert.Equal(100, leftHistogram.Cast<int>().Sum());
            histogram.CalculateHistogram(out leftHistogram, out rightHistogram, new GazePositionCoordinates(400, 300), new GazePositionCoordinates(500, 400), 0, long.MaxValue);
            // Only samples inside (400, 300)–(500, 400) count: the 100 at the corner plus one
            // more.
            Assert.Equal(101, leftHistogram.Cast<int>().Sum());

            List<GazeTimeAndPosition> one = left.Take(1).ToList();
            // Assert.Throws needs the exact type Exception: a single sample cannot form a
            // histogram.
            Assert.Throws<Exception>(() => new GazeHistogram(10, 10, one, one, null, null).CalculateHistogram(out leftHistogram, out rightHistogram, 0, long.MaxValue));
        }
    }
}
