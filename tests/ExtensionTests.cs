/*
 * Compiles an extension DLL from source at run time with the CodeDOM C# provider and places it in
 * an Extensions folder under the test's base directory. MainForm must load the DLL when a gaze
 * file is opened. The extension's menu entry reports the sample count through an AppDomain data
 * slot, which the test reads back. A non-assembly file added to the folder then must turn the next
 * load into an error. The folder is deleted afterwards so that later runs start without it.
 */
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.CSharp;
using QuariLix.Gaze.GazeDataExplorer;
using Xunit;

namespace GazeDataExplorer.Tests
{
    public class ExtensionTests
    {
        /// <summary>
        /// Besides the working SampleCounter, the source holds an abstract subclass and one with
        /// only a string constructor, and the Count samples item is expected to appear regardless.
        /// </summary>
        private const string extensionSource = @"
using System;
using System.Collections.Generic;
using QuariLix.Gaze.Data;
using QuariLix.Gaze.Extensions;

public class SampleCounter : GDECustomExtension
{
    private int sampleCount;

    public override void Init(IGazeDataSheet gazeData)
    {
        base.Init(gazeData);
        sampleCount = gazeData.SampleCount;
    }

    public override Dictionary<string, Action> EntryMenuItems
    {
        get { return new Dictionary<string, Action> { { ""Count samples"", () => AppDomain.CurrentDomain.SetData(""SampleCounter"", sampleCount) } }; }
    }
}

public abstract class CounterBase : GDECustomExtension { }

public class NamedCounter : GDECustomExtension
{
    public NamedCounter(string name) { }
}";

        private static void compileExtension(string dllPath)
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            // References the data and extension assemblies in the test's base directory so that
            // GDECustomExtension resolves.
            CompilerParameters parameters = new CompilerParameters(new[] { "System.dll", "System.Core.dll",
                Path.Combine(folder, "QuariLix.Gaze.Data.dll"), Path.Combine(folder, "QuariLix.Gaze.Extensions.dll") }, dllPath);
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(parameters, extensionSource);
            // Only errors fail the build; warnings are allowed.
            Assert.DoesNotContain(results.Errors.Cast<CompilerError>(), e => !e.IsWarning);
        }

        [Fact]
        public void ExtensionInTheExtensionsFolderRunsFromTheMenu()
        {
            string extensions = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Extensions");
            Directory.CreateDirectory(extensions);
            try
            {
                compileExtension(Path.Combine(extensions, "SampleCounter.dll"));
                using (MainForm mainForm = new MainForm(TestData.SettingsFilePath()))
                {
                    mainForm.Show();
                    ToolStripMenuItem menu = TestData.MenuItem(mainForm, "Extensions");
                    // The menu stays disabled until a gaze file is open.
                    Assert.False(menu.Enabled);
                    mainForm.OpenGazeDataFile(TestData.WriteIdfTxt(TestData.NewFolder()), GazeDataFileType.IdfConvertedToTextFile);
                    Assert.True(menu.Enabled);
                    TestData.MenuItem(mainForm, "Extensions", "Count samples").PerformClick();
                    // The menu action stores the count captured in Init, 310 samples.
                    Assert.Equal(310, AppDomain.CurrentDomain.GetData("SampleCounter"));

                    File.WriteAllText(Path.Combine(extensions, "broken.dll"), "not an assembly");
                    mainForm.OpenGazeDataFile(TestData.WriteIdfTxt(TestData.NewFolder()), GazeDataFileType.IdfConvertedToTextFile);
                    string status = TestData.StatusText(mainForm);
                    // Opening a file reloads the folder. The text file named broken.dll makes
                    // loading fail, the status bar reports it and the menu is disabled again.
                    Assert.StartsWith("Error while loading extensions", status);
                    Assert.False(menu.Enabled);
                }
            }
            finally
            {
                Directory.Delete(extensions, true);
            }
        }
    }
}
