using QuariLix.Gaze.Data;
using QuariLix.Gaze.Data.Analysis;
using QuariLix.Gaze.Plots;

namespace QuariLix.Gaze.GazeDataExplorer
{
    /// <summary>
    /// Settings of the whole program: where the IDF converter is, which columns hold the gaze
    /// data, and how plots are drawn and events are found.
    /// </summary>
    public class ApplicationSettings
    {
        public string IdfConverterExePath = "";
        public GazeDataColumnNames GazeDataColumnNames = GazeDataColumnNames.IdfDefault;
        public GazePlotSettings GazePlotSettings = GazePlotSettings.Default;
        public GazeEventsAnalysisSettings GazeEventsAnalysisSettings = GazeEventsAnalysisSettings.Default;
    }
}
