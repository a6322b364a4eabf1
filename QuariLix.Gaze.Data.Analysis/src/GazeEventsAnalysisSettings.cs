/*
 * Holds the tunable options of gaze event detection as public fields, grouped by the prefixes VM_,
 * PDM_ and BD_, plus merging and display options. Default builds a new populated instance on each
 * read. ResetDefaults writes a fresh Default instance's values back into an existing object
 * through reflection, so a reset covers whatever public fields the class declares.
 */
namespace QuariLix.Gaze.Data.Analysis
{
    public class GazeEventsAnalysisSettings
    {
        public GazeEventsAnalysisMethod EventsAnalysisMethod;
        /// <summary>
        /// Default never assigns this flag, so it stays false after construction or reset.
        /// </summary>
        public bool VM_UseThreePointsDerivatives;
        /// <summary>
        /// Most thresholds come in pairs of a Use flag and a value, and Default fills in the value
        /// even where it turns the flag off.
        /// </summary>
        public bool VM_UseSaccadeThresholdVelocity;
        public double VM_SaccadeThresholdVelocity;
        public bool VM_UseSaccadeThresholdAcceleration;
        public double VM_SaccadeThresholdAcceleration;
        public bool VM_UseMinimalSaccadePeakVelocity;
        public double VM_MinimalSaccadePeakVelocity;
        public bool VM_UseMinimalSaccadeDuration;
        public double VM_MinimalSaccadeDurationMiliseconds;
        public bool VM_UseMinimalSaccadeNumberOfSamples;
        public int VM_MinimalSaccadeNumberOfSamples;
        public bool VM_UseVelocityPeakInCentreWithMargin;
        public double VM_VelocityPeakInCentreWithMargin;
        public double PDM_MaximalDispersionX;
        public double PDM_MaximalDispersionY;
        public GazePositionDispersionCalculationMethod PDM_PositionDispersionCalculationMethod;
        public bool PDM_IgnoreFirstFixation;
        public bool PDM_UseMinimalFixationDuration;
        public double PDM_MinimalFixationDurationMiliseconds;
        public bool PDM_UseMinimalFixationNumberOfSamples;
        public int PDM_MinimalFixationNumberOfSamples;
        public bool BD_DetectBlinks;
        public bool BD_UseMinimalQuasiSaccadesPeakVelocity;
        public double BD_MinimalQuasiSaccadesPeakVelocity;
        public bool BD_UseMinimalQuasiFixationDuration;
        public double BD_MinimalQuasiFixationDurationMiliseconds;
        public double BD_ZeroPositionTolerance;
        public bool MergeSubsequentEventsOfTheSameType;
        public bool MergeUseMaximalDistance;
        public double MergeMaximalDistance;
        public bool ScalePixelsWithDistanceFromCentre;
        public bool IgnoreOneRecordFixations;
        /// <summary>
        /// readonly fixes only the array reference; the three bytes inside can still be changed by
        /// any holder of the settings object.
        /// </summary>
        public readonly byte[] FixationColorRGB = { 200, 200, 255 };
        public readonly byte[] SaccadeColorRGB = { 255, 255, 200 };
        public readonly byte[] BlinkColorRGB = { 200, 255, 200 };

        /// <summary>
        /// GetFields with no arguments returns only public fields. Each one is matched by name
        /// against a new Default instance and assigned that instance's value, and properties are
        /// not touched.
        /// </summary>
        public void ResetDefaults()
        {
            System.Type type = GetType();
            System.Reflection.FieldInfo[] fields = type.GetFields();
            foreach (System.Reflection.FieldInfo fieldInfo in fields)
                fieldInfo.SetValue(this, Default.GetType().GetField(fieldInfo.Name).GetValue(Default));
        }

        /// <summary>
        /// Returns a new instance every time, so changing the returned object never alters later
        /// defaults.
        /// </summary>
        public static GazeEventsAnalysisSettings Default
        {
            get
            {
                GazeEventsAnalysisSettings settings = new GazeEventsAnalysisSettings();
                settings.EventsAnalysisMethod = GazeEventsAnalysisMethod.VelocityThreshold;
                settings.VM_UseSaccadeThresholdVelocity = true;
                settings.VM_SaccadeThresholdVelocity = 3;
                settings.VM_UseSaccadeThresholdAcceleration = false;
                settings.VM_SaccadeThresholdAcceleration = 4000;
                settings.VM_UseMinimalSaccadePeakVelocity = true;
                settings.VM_MinimalSaccadePeakVelocity = 10;
                settings.VM_UseMinimalSaccadeDuration = false;
                settings.VM_MinimalSaccadeDurationMiliseconds = 100;
                settings.VM_UseMinimalSaccadeNumberOfSamples = false;
                settings.VM_MinimalSaccadeNumberOfSamples = 10;
                settings.VM_UseVelocityPeakInCentreWithMargin = false;
                settings.VM_VelocityPeakInCentreWithMargin = 0.2;
                settings.PDM_MaximalDispersionX = 10;
                settings.PDM_MaximalDispersionY = 10;
                settings.PDM_PositionDispersionCalculationMethod = GazePositionDispersionCalculationMethod.Variance;
                settings.PDM_IgnoreFirstFixation = false;
                settings.PDM_UseMinimalFixationDuration = false;
                settings.PDM_MinimalFixationDurationMiliseconds = 100;
                // Fixation filtering by sample count is on by default, while the duration filter
                // is off.
                settings.PDM_UseMinimalFixationNumberOfSamples = true;
                settings.PDM_MinimalFixationNumberOfSamples = 10;
                // Blink detection is on by default, but both of its optional filters are off.
                settings.BD_DetectBlinks = true;
                settings.BD_UseMinimalQuasiSaccadesPeakVelocity = false;
                settings.BD_MinimalQuasiSaccadesPeakVelocity = 10;
                settings.BD_UseMinimalQuasiFixationDuration = false;
                settings.BD_MinimalQuasiFixationDurationMiliseconds = 10;
                settings.BD_ZeroPositionTolerance = 1;
                // Merging of subsequent same-type events is on by default, and
                // MergeUseMaximalDistance is off.
                settings.MergeSubsequentEventsOfTheSameType = true;
                settings.MergeUseMaximalDistance = false;
                settings.MergeMaximalDistance = 100;
                settings.ScalePixelsWithDistanceFromCentre = false;
                settings.IgnoreOneRecordFixations = true;
                return settings;
            }
        }
    }
}
