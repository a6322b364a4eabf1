/*
 * Keeps a gaze-data project's settings (gaze data files with their format and culture, overriding
 * stimuli and a regions file path) and stores them as XML. Load turns relative gaze-file and
 * regions paths into absolute ones against the project file's folder. Save writes those paths back
 * relative to that folder through PathHelper, while stimulus paths are written as stored. Project
 * holds one shared instance, created on first access, that wraps these settings and the regions
 * read from the regions file. Its LoadFromFile and SaveToFile report failure through the message
 * argument and a false return instead of throwing.
 */
using System.Collections.Generic;
using QuariLix.Gaze.Data;
using System.IO;
using System.Xml.Linq;
using System.Globalization;

namespace QuariLix.Gaze.GazeDataExplorer
{
    /// <summary>
    /// Represents one gaze data file.
    /// </summary>
    public class GazeDataFile
    {
        public GazeDataFile()
        { }

        /// <summary>
        /// After Load this is absolute, since relative paths are resolved there; AddGazeDataFile
        /// stores whatever path it is given.
        /// </summary>
        public string FilePath;
        public GazeDataFileType FileType;
        public CultureInfo Culture;
    }

    public class ProjectSettings
    {
        public List<GazeDataFile> GazeDataFiles;
        public List<GazeStimulus> OverridingStimulus;
        public string RegionsFilePath; 

        /// <summary>
        /// Determines whether the project contains the gaze data file passed as the argument.
        /// </summary>
        public bool ContainsFile(string gazeFilePath)
        {
            if (this.GazeDataFiles == null)
                return false;
            foreach (GazeDataFile f in this.GazeDataFiles)
            {
                // Exact, case-sensitive comparison: "C:\a.csv" does not match "c:\a.csv", and a
                // relative path does not match its absolute form.
                if (f.FilePath.Equals(gazeFilePath))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a specified gaze file to this project.
        /// </summary>
        public GazeDataFile AddGazeDataFile(string gazeDataFilePath, GazeDataFileType suggestedFileType, string cultureName  = null)
        {
            // Blank paths are rejected. Duplicates are not checked here; callers can use
            // ContainsFile first.
            if(string.IsNullOrWhiteSpace(gazeDataFilePath))
                    throw new System.ArgumentException("Incorrect gaze data file path");
            // A null or blank culture name falls back to the invariant culture. A name CultureInfo
            // does not know makes the constructor throw.
            CultureInfo culture = !string.IsNullOrWhiteSpace(cultureName) ? new CultureInfo(cultureName) : CultureInfo.InvariantCulture;
            GazeDataFile gazeFile = new GazeDataFile() { FilePath = gazeDataFilePath, FileType = suggestedFileType, Culture = culture };
            if (this.GazeDataFiles == null)
                this.GazeDataFiles = new List<GazeDataFile>();
            this.GazeDataFiles.Add(gazeFile);
            return gazeFile;
        }

        public static ProjectSettings Load(string projectFilePath)
        {
            // Folder of the project file; relative paths inside the file are resolved against it.
            string dirpath = Path.GetDirectoryName(projectFilePath); 
            XDocument doc = XDocument.Load(projectFilePath);
            var root = doc.Root;
            List<GazeDataFile> gazeFiles = new List<GazeDataFile>();
            var gazeFilesElement = root.Element("GazeDataFiles");
            if (gazeFilesElement != null)
            {
                foreach (var gazeDataFile in gazeFilesElement.Elements("GazeDataFile"))
                {
                    // A GazeDataFile entry missing its FilePath, FileType or Culture child makes
                    // Load throw, because Element returns null.
                    string filePath = gazeDataFile.Element("FilePath").Value;
                    // Enum.Parse is case-sensitive here, so the text must match a GazeDataFileType
                    // member name exactly, as Save writes it with ToString.
                    GazeDataFileType suggestedFileType = (GazeDataFileType)System.Enum.Parse(typeof(GazeDataFileType), gazeDataFile.Element("FileType").Value.ToString());
                    string cultureName = gazeDataFile.Element("Culture").Value;
                    CultureInfo culture = new CultureInfo(cultureName);
                    GazeDataFile g = new GazeDataFile() { FilePath = filePath, FileType = suggestedFileType, Culture = culture };
                    // Rooted paths are kept as they are. For project "C:\proj\p.xml",
                    // "data\s1.csv" becomes "C:\proj\data\s1.csv".
                    if (!Path.IsPathRooted(g.FilePath))
                        g.FilePath = PathHelper.GetAbsolutePath(g.FilePath, dirpath);
                    gazeFiles.Add(g);
                }
            }

            List<GazeStimulus> overrideStimuli = new List<GazeStimulus>();
            var overStimElem = root.Element("OverridingStimuli");
            if (overStimElem != null)
            {
                foreach (var overridingStimulus in overStimElem.Elements("OverridingStimulus"))
                {
                    string name = overridingStimulus.Element("Name").Value;
                    string absoluteFilePath = overridingStimulus.Element("AbsoluteFilePath").Value;
                    // Trial and times are parsed with the current culture, matching the ToString
                    // calls in Save.
                    int trial = int.Parse(overridingStimulus.Element("Trial").Value);
                    long startTimeMicroseconds = long.Parse(overridingStimulus.Element("StartTime").Value);
                    long endTimeMicroseconds  = long.Parse(overridingStimulus.Element("EndTime").Value);
                    GazeStimulus stim = new GazeStimulus() { Name = name, AbsoluteFilePath = absoluteFilePath, Trial = trial, StartTimeMicroseconds = startTimeMicroseconds, EndTimeMicroseconds = endTimeMicroseconds };
                    overrideStimuli.Add(stim);
                }
            }

            var regionsFilePathElem = root.Element("RegionsFilePath");
            // A missing element yields null. An empty one stays empty and is not resolved, because
            // of the check below.
            string regionsFilePath = regionsFilePathElem != null ? regionsFilePathElem.Value : null;
            if (!string.IsNullOrEmpty(regionsFilePath) && !Path.IsPathRooted(regionsFilePath))
                 regionsFilePath = PathHelper.GetAbsolutePath(regionsFilePath, dirpath);

            // Both lists are non-null after Load, even when their elements are absent.
            return new ProjectSettings() { GazeDataFiles = gazeFiles, OverridingStimulus = overrideStimuli, RegionsFilePath = regionsFilePath };
        }

        public void Save(string projectFilePath)
        {
            string dirpath = Path.GetDirectoryName(projectFilePath);
            XDocument doc = new XDocument();
            XElement root = new XElement("GazeDataExplorerProject");

            List<XElement> gazeFiles = new List<XElement>();
            if (this.GazeDataFiles != null)
            {
                foreach (GazeDataFile file in this.GazeDataFiles)
                {
                    // For project folder "C:\proj", "C:\data\s1.csv" is written as
                    // "..\data\s1.csv". When no relative form exists, for example on another
                    // drive, the absolute path is kept.
                    XElement fileElem = new XElement("GazeDataFile", new XElement("FilePath", PathHelper.GetRelativePath(file.FilePath, dirpath)),
                        new XElement("FileType", file.FileType.ToString()), new XElement("Culture", file.Culture.Name));
                    gazeFiles.Add(fileElem);
                }
            }
            // The container element is written even when empty, so Load reads an empty list rather
            // than skipping it.
            root.Add(new XElement("GazeDataFiles", gazeFiles));

            List<XElement> overridingStimuli = new List<XElement>();
            if (this.OverridingStimulus != null)
            {
                foreach (var item in this.OverridingStimulus)
                {
                    // The stimulus path is written unchanged; Load also reads it without
                    // resolving.
                    XElement fileElem = new XElement("OverridingStimulus", new XElement("Name", item.Name), new XElement("AbsoluteFilePath", item.AbsoluteFilePath),
                        new XElement("Trial", item.Trial.ToString()), new XElement("StartTime", item.StartTimeMicroseconds.ToString()), new XElement("EndTime", item.EndTimeMicroseconds.ToString()));       
                    overridingStimuli.Add(fileElem);
                }
            }
            root.Add(new XElement("OverridingStimuli", overridingStimuli));
            // Written relative to the project folder, in the same way as gaze file paths, so Load
            // can resolve it again.
            root.Add(new XElement("RegionsFilePath", PathHelper.GetRelativePath(this.RegionsFilePath, dirpath)));

            doc.Add(root);
            doc.Save(projectFilePath);
        }
    }

    public class Project
    {
        public const char Separator = ';';
        public string Name = "Empty";
        public ProjectSettings Settings = new ProjectSettings();
        public List<Gaze.Regions.Region> Regions = new List<Gaze.Regions.Region>();
        /// <summary>
        /// Set on the first read of Instance and reused on later reads.
        /// </summary>
        static Project instance = null;

        private Project() { }
        public static Project Instance
        {
            get
            {
                if (instance == null)
                    instance = new Project();
                return instance;
            }
        }

        public string RegionsFilePath
        {
            get { return this.Settings.RegionsFilePath; }
            set { this.Settings.RegionsFilePath = value; }
        }

        /// <summary>
        /// Settings and Name are replaced before the regions are read. If reading the regions
        /// throws, those two stay replaced, Regions keeps its previous list, and false is returned.
        /// </summary>
        public bool LoadFromFile(string filePath, ref string message)
        {
            try
            {
                this.Settings = ProjectSettings.Load(filePath);
                this.Name = System.IO.Path.GetFileName(filePath);
                // Regions are loaded only when a regions file is set; otherwise the project has
                // no regions, and those of a project loaded before are dropped.
                if (!string.IsNullOrWhiteSpace(this.Settings.RegionsFilePath))
                    this.Regions = Gaze.Regions.GazeRegionsHelper.LoadRegionsFromFile(this.Settings.RegionsFilePath, Project.Separator, ref message);
                else
                    this.Regions = new List<Gaze.Regions.Region>();
                // Replaces any text the regions loader put into message.
                message = "Project file '" + filePath + "' loaded succesfully";
                return true;
            }
            catch (System.Exception ex)
            {
                message = "Error while loading project: " + ex.Message;
                return false;
            }
        }

        /// <summary>
        /// Saves only Settings, including the regions file path; the Regions list itself and Name
        /// are not written.
        /// </summary>
        public bool SaveToFile(string filePath, ref string message)
        {
            try
            {
                this.Settings.Save(filePath);
                message = "Project file '" + filePath + "' saved succesfully";
                return true;
            }
            catch (System.Exception ex)
            {
                message = "Error while saving project: " + ex.Message;
                return false;
            }
        }
    }

}
