using System;
using System.IO;
using System.Reflection;
using QuariLix.Gaze.Data;
using QuariLix.Gaze.Data.Analysis;
using QuariLix.Gaze.Plots;
using QuariLix.Settings;

namespace QuariLix.Gaze.GazeDataExplorer
{
    /// <summary>
    /// Settings of the whole program: where the IDF converter is, which columns hold the gaze
    /// data, and how plots are drawn and events are found. They are kept between runs in a text
    /// file of the user's application data folder.
    /// </summary>
    public class ApplicationSettings
    {
        public string IdfConverterExePath = "";
        public GazeDataColumnNames GazeDataColumnNames = GazeDataColumnNames.IdfDefault;
        public GazePlotSettings GazePlotSettings = copyOf(GazePlotSettings.Default);
        public GazeEventsAnalysisSettings GazeEventsAnalysisSettings = GazeEventsAnalysisSettings.Default;

        public static string DefaultFilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "GazeDataExplorer", "settings.txt"); }
        }

        /// <summary>
        /// GazePlotSettings.Default is one shared instance, so each program's settings start from a
        /// copy of it.
        /// </summary>
        private static GazePlotSettings copyOf(GazePlotSettings plotSettings)
        {
            GazePlotSettings copy = new GazePlotSettings();
            foreach (FieldInfo field in typeof(GazePlotSettings).GetFields(BindingFlags.Public | BindingFlags.Instance))
                field.SetValue(copy, field.GetValue(plotSettings));
            return copy;
        }

        private static SettingsStore store()
        {
            SettingsStore store = new SettingsStore();
            store.RegisterConverter(new ColorValueConverter());
            store.RegisterConverter(new ColorArrayValueConverter());
            return store;
        }

        public void Save(string filePath)
        {
            store().Save(this, filePath);
        }

        /// <summary>
        /// A missing or unreadable file gives the default settings.
        /// </summary>
        public static ApplicationSettings Load(string filePath)
        {
            ApplicationSettings settings = new ApplicationSettings();
            store().Load(settings, filePath);
            return settings;
        }
    }
}
