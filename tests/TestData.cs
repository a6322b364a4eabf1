using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QuariLix.Gaze.Data;
using QuariLix.Gaze.GazeDataExplorer;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GazeDataExplorer.Tests
{
    /// <summary>
    /// Recordings and folders that the tests make, and a way to answer the program's dialogs.
    /// </summary>
    public static class TestData
    {
        public const long StartMicroseconds = 2500000;
        public const long StepMicroseconds = 4000;
        public const int FixationSamples = 100;
        /// <summary>
        /// Steps of the one saccade, in pixels along both axes; the middle one is the fastest.
        /// </summary>
        public static readonly double[] SaccadeSteps = { 40, 100, 120, 100, 40 };

        /// <summary>
        /// A settings file of the test's own, so that no test reads or writes the user's.
        /// </summary>
        public static string SettingsFilePath()
        {
            return Path.Combine(NewFolder(), "settings.txt");
        }

        /// <summary>
        /// A file of the project's stubs folder, found from the test assembly's folder upwards.
        /// </summary>
        public static string StubPath(string relativePath)
        {
            DirectoryInfo folder = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(folder.FullName, "stubs")))
                folder = folder.Parent;
            return Path.Combine(folder.FullName, "stubs", relativePath);
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "gde-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// The positions of a made recording: fixations at (400, 300), (800, 700) and (600, 500),
        /// joined by two saccades; the right eye is 10 pixels right of the left one.
        /// </summary>
        public static List<double[]> Positions()
        {
            List<double[]> positions = new List<double[]>();
            double x = 400, y = 300;
            foreach (double scale in new[] { 1, -0.5, 0 })
            {
                for (int i = 0; i < FixationSamples; i++)
                    positions.Add(new[] { x + (i % 2) * 0.5, y });
                if (scale == 0)
                    break;
                foreach (double step in SaccadeSteps)
                {
                    x += scale * step; y += scale * step;
                    positions.Add(new[] { x, y });
                }
            }
            return positions;
        }

        /// <summary>
        /// Writes the made recording as an IDF text file with a header, a stimulus message at the
        /// start and a message in the middle.
        /// </summary>
        public static string WriteIdfTxt(string folder, string name = "recording.txt")
        {
            IFormatProvider ci = CultureInfo.InvariantCulture;
            List<double[]> positions = Positions();
            List<string> lines = new List<string>
            {
                "## [iView]",
                "## Number of Samples:\t" + positions.Count,
                "## Calibration Area:\t1280\t1024",
                "Time\tType\tTrial\tL POR X [px]\tL POR Y [px]\tR POR X [px]\tR POR Y [px]",
                StartMicroseconds + "\tMSG\t1\t# Message: stimulus.bmp",
            };
            for (int i = 0; i < positions.Count; i++)
            {
                long time = StartMicroseconds + i * StepMicroseconds;
                if (i == positions.Count / 2)
                    lines.Add(time + "\tMSG\t1\tmiddle");
                lines.Add(time + "\tSMP\t1\t" + positions[i][0].ToString(ci) + "\t" + positions[i][1].ToString(ci) + "\t" +
                    (positions[i][0] + 10).ToString(ci) + "\t" + positions[i][1].ToString(ci));
            }
            string path = Path.Combine(folder, name);
            File.WriteAllLines(path, lines);
            return path;
        }

        /// <summary>
        /// Writes a stimulus image of the calibration area's size in one colour.
        /// </summary>
        public static string WriteImage(string path, Color color)
        {
            using (Bitmap image = new Bitmap(1280, 1024))
            {
                using (Graphics g = Graphics.FromImage(image))
                    g.Clear(color);
                image.Save(path);
            }
            return path;
        }

        /// <summary>
        /// Opens the made recording of the folder in the main window, with a blue image of the
        /// stimulus that its message names; the stimulus is found in the current folder when the
        /// recording is loaded.
        /// </summary>
        public static MainForm OpenMainFormWithStimulus(string folder)
        {
            WriteImage(Path.Combine(folder, "stimulus.bmp"), Color.Blue);
            string currentDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = folder;
            try
            {
                return OpenMainForm(WriteIdfTxt(folder));
            }
            finally
            {
                Environment.CurrentDirectory = currentDirectory;
            }
        }

        public static IdfTxtDocument LoadIdfTxt(string folder)
        {
            return IdfTxtDocument.Load(WriteIdfTxt(folder), GazeDataColumnNames.IdfDefault);
        }

        /// <summary>
        /// Runs the action on the first shown form of type T once the calling code opens it, for
        /// dialogs that the program shows modally.
        /// </summary>
        public static void WhenShown<T>(Action<T> action) where T : Form
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null)
                    return;
                timer.Stop();
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        public static MainForm OpenMainForm(string path, GazeDataFileType fileType = GazeDataFileType.IdfConvertedToTextFile)
        {
            MainForm mainForm = new MainForm(SettingsFilePath());
            mainForm.Show();
            mainForm.OpenGazeDataFile(path, fileType);
            return mainForm;
        }

        /// <summary>
        /// The menu item reached through the texts of the menus, without their access keys.
        /// </summary>
        public static ToolStripMenuItem MenuItem(Form form, params string[] texts)
        {
            ToolStripItemCollection items = form.MainMenuStrip.Items;
            ToolStripMenuItem item = null;
            foreach (string text in texts)
            {
                item = items.OfType<ToolStripMenuItem>().Single(i => i.Text.Replace("&", "") == text);
                items = item.DropDownItems;
            }
            return item;
        }

        public static string StatusText(Form mainForm)
        {
            return Find<StatusStrip>(mainForm, "statusStrip").Items["statusLabel"].Text;
        }

        /// <summary>
        /// Raises a mouse event of the left button on the control, as a user's mouse would.
        /// </summary>
        public static void Mouse(Control control, string eventName, int x, int y)
        {
            MethodInfo raise = typeof(Control).GetMethod("On" + eventName, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(MouseEventArgs) }, null);
            raise.Invoke(control, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }
    }
}
