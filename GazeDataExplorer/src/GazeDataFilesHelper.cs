/*
 * Loads gaze data from IDF or CSV files and writes it back out, reporting progress through a
 * caller-supplied status callback and warning the user with message boxes. LoadGazeDataFile picks
 * a path from the suggested file type. IDF types go through openIdfTxtFile, which may first run an
 * external converter that turns an .idf file into a .txt file beside it, and then parse the text
 * with ReadIdfFile. Every other type goes to a CSV import dialog. The save methods show an export
 * dialog whose choices decide what gets written. Errors caught along these paths go to setStatus
 * and become a null or false result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuariLix.Gaze.Data;
using QuariLix.Gaze.Data.Export;
using System.Windows.Forms;
using QuariLix.Csv;

namespace QuariLix.Gaze.GazeDataExplorer
{
    public class GazeDataFilesHelper
    {
        /// <summary>
        /// Title shared by every message box shown from these helpers.
        /// </summary>
        private const string dialogBoxTitle = "Gaze Data Explorer";

        /// <summary>
        /// Only the two IDF file types take the IDF path; every other enum value is opened through
        /// the CSV import dialog. A null result means the load was canceled, was refused or failed.
        /// </summary>
        public static IGazeDataSheet LoadGazeDataFile(string gazeDataFilePath, GazeDataFileType suggestedFileType, SetStatusAction setStatus, ApplicationSettings applicationSettings)
        {
            IGazeDataSheet gazeDataSheet;
            if (suggestedFileType == GazeDataFileType.IdfConvertedToTextFile || suggestedFileType == GazeDataFileType.IdfFiles)
            {
                gazeDataSheet = openIdfTxtFile(gazeDataFilePath, setStatus, applicationSettings);
            }
            else
            {
                gazeDataSheet = openCsvFile(gazeDataFilePath, setStatus);
            }

            return gazeDataSheet;
        }

        /// <summary>
        /// For example, C:\data\run1.IDF matches regardless of case and is converted to
        /// C:\data\run1.txt, while C:\data\run1.txt skips straight to ReadIdfFile.
        /// </summary>
        private static IGazeDataSheet openIdfTxtFile(string filename, SetStatusAction setStatus, ApplicationSettings applicationSettings)
        {
            // Only the ".idf" extension, in any letter case, triggers conversion; any other file
            // is read directly as IDF text.
            if (string.Equals(System.IO.Path.GetExtension(filename), ".idf", StringComparison.OrdinalIgnoreCase))
            {
                // convert ascii and save to txt file
                if (System.IO.File.Exists(applicationSettings.IdfConverterExePath) == false)
                {
                    // The user gets a warning box and no status update, so the status line keeps
                    // whatever it showed before.
                    MessageBox.Show("Incorrect path to IDF converter executable.\nCheck settings to set correct path", dialogBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return null;
                }

                // The converted file sits in the same folder as the source, with only the
                // extension replaced.
                string newfilename = System.IO.Path.ChangeExtension(filename, "txt");
                bool convert = true;
                if (System.IO.File.Exists(newfilename))
                {
                    // Yes reconverts and overwrites, No skips conversion and reads the existing
                    // text file, and Cancel abandons the load.
                    switch (MessageBox.Show("Converted file " + newfilename + " already exists. Overwrite it (Yes) or load the existing file (No)?",
                                                    dialogBoxTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question))
                    {
                        case DialogResult.Cancel:
                            setStatus("Loading file has been canceled", Status.Success, false);
                            return null;
                        case DialogResult.No:
                            // The later ReadIdfFile call reads this path, so the existing text
                            // file is parsed instead of the .idf.
                            filename = newfilename;
                            convert = false;
                            break;
                        case DialogResult.Yes:
                            convert = true;
                            break;
                    }
                }

                if (convert)
                {
                    // The input path is quoted and followed by the output option, so paths
                    // containing spaces reach the converter as single arguments.
                    string arguments = " \"" + filename + "\"";
                    arguments += " --output-file=\"" + newfilename + "\"";
                    setStatus("Converting to " + System.IO.Path.GetFileName(filename) + " to " + System.IO.Path.GetFileName(newfilename) + "...", Status.Pending, false);
                    try
                    {
                        System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                        startInfo.FileName = applicationSettings.IdfConverterExePath;
                        // The converter runs in the source file's folder.
                        startInfo.WorkingDirectory = System.IO.Path.GetDirectoryName(filename);
                        startInfo.Arguments = arguments;
                        startInfo.WindowStyle = System.Diagnostics.ProcessWindowStyle.Normal;
                        using (System.Diagnostics.Process process = System.Diagnostics.Process.Start(startInfo))
                        {
                            // This blocks the calling thread until the converter exits. A nonzero
                            // exit code is thrown here so that it is reported by the same catch as
                            // a failure to start the process.
                            process.WaitForExit();
                            if (process.ExitCode != 0) throw new Exception("Converter stopped with exit code " + process.ExitCode);
                        }
                    }
                    catch (Exception ex)
                    {
                        setStatus("Error while converting file " + System.IO.Path.GetFileName(filename) + ": " + ex.Message, Status.Failure, false);
                        return null;
                    }

                    // A zero exit code is not taken as proof of conversion; the output file must
                    // also exist before it is read.
                    if (System.IO.File.Exists(newfilename))
                    {
                        setStatus("File " + System.IO.Path.GetFileName(filename) + " converted succesfully", Status.Success, false);
                        // The path is switched only after the success message, so that message
                        // still names the original .idf file.
                        filename = newfilename;
                    }
                    else
                    {
                        setStatus("Unknown error while converting file " + System.IO.Path.GetFileName(filename), Status.Failure, false);
                        return null;
                    }
                }
            }

            // Reached for non-.idf files, after a successful conversion, or when the user chose to
            // load an existing converted file.
            return ReadIdfFile(filename, applicationSettings.GazeDataColumnNames, setStatus);
        }

        /// <summary>
        /// Unlike the other helpers, this method accepts a null setStatus and then simply skips
        /// status updates. The document is returned even when it has no gaze positions or a
        /// mismatched sample count, because both cases only produce warnings.
        /// </summary>
        public static IGazeDataSheet ReadIdfFile(string filename, GazeDataColumnNames gazeDataColumnNames, SetStatusAction setStatus)
        {
            try
            {
                if (setStatus != null) setStatus("Reading " + System.IO.Path.GetFileName(filename) + "...", Status.Pending, true);
                IdfTxtDocument idfTxt = IdfTxtDocument.Load(filename, gazeDataColumnNames, GazePositionAbsenceHandling.IgnoreGazePositionAbsence, null);
                if (setStatus != null) setStatus("File " + System.IO.Path.GetFileName(filename) + " loaded succesfully (" + idfTxt.Samples.Count + " samples)", Status.Success, false);

                bool noGazePositionData = !idfTxt.IsLeftEyeGazePositionPresent && !idfTxt.IsRightEyeGazePositionPresent;
                if (noGazePositionData)
                    MessageBox.Show("No gaze position data in IDF(Txt) document", dialogBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                else
                {
                    // A header value of -1 means no count was declared, so the check is skipped.
                    // For example, a header count of 5000 with 4990 samples read gives a warning
                    // that shows both numbers.
                    if (idfTxt.Header.NumberOfSamples != -1 && idfTxt.Header.NumberOfSamples != idfTxt.Samples.Count)
                        MessageBox.Show("Incorrect number of samples in IDF(Txt) document\ndeclared in header: " + idfTxt.Header.NumberOfSamples + ", actually loaded: " + idfTxt.Samples.Count, dialogBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

                return idfTxt;
            }
            catch (Exception ex)
            {
                // The full path, not just the file name, appears in this failure message, and the
                // method then falls through to return null.
                if (setStatus != null) setStatus("Loading file " + filename + " failed: " + ex.Message, Status.Failure, false);
            }
            return null;
        }

        /// <summary>
        /// The export dialog runs in save-as-IDF mode. Closing it with anything other than OK
        /// returns false without any status change.
        /// </summary>
        public static bool SaveIdfTxtFile(string filename, IdfTxtDocument idfTxt, ApplicationSettings applicationSettings, SetStatusAction setStatus)
        {
            ExportCSVForm exportCSVForm = new ExportCSVForm(idfTxt.ColumnNames, applicationSettings, ExportCSVForm.DialogPurpose.SaveIDFAs);
            if (exportCSVForm.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    setStatus("Saving to " + filename + "...", Status.Pending, true);

                    // The dialog's interval bounds are in milliseconds and are converted to
                    // microseconds before being passed to Save.
                    idfTxt.Save(filename,
                                        true,
                                        exportCSVForm.ExportFormatProvider,
                                        GazeDataHelper.MilisecondsToMicroseconds(exportCSVForm.ExportTimeIntervalMilisecondsStart),
                                        GazeDataHelper.MilisecondsToMicroseconds(exportCSVForm.ExportTimeIntervalMilisecondsEnd));
                    setStatus("File " + filename + " saved succesfully", Status.Success, false);
                    return true;
                }
                catch (Exception ex)
                {
                    // A failure is reported twice: as a short status line and as an error box that
                    // carries the exception message.
                    setStatus("Saving file " + filename + " failed", Status.Failure, false);
                    MessageBox.Show("Error while saving the file: " + ex.Message, dialogBoxTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return false;
        }

        /// <summary>
        /// The import dialog is given the file path. GazeData is read inside the try block so that
        /// exceptions from it become a status message rather than escaping. A canceled dialog
        /// returns null with no status change.
        /// </summary>
        private static IGazeDataSheet openCsvFile(string filename, SetStatusAction setStatus)
        {
            ImportCSVFile dialog = new ImportCSVFile(filename);
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    IGazeDataSheet gazeData = dialog.GazeData;
                    setStatus("Gaze data file " + System.IO.Path.GetFileName(filename) + " loaded succesfully (" + gazeData.SampleCount + " samples)", Status.Success, false);
                    return gazeData;
                }
                catch (Exception ex)
                {
                    setStatus("Error while loading file " + System.IO.Path.GetFileName(filename) + ": " + ex.Message, Status.Failure, false);
                }
            }

            return null;
        }

        public static bool SaveCsvFile(string filename, IGazeDataSheet gazeData, ApplicationSettings applicationSettings, SetStatusAction setStatus)
        {
            // The previous cursor comes back however the export ends: done, canceled or failed.
            System.Windows.Forms.Cursor currentCursor = System.Windows.Forms.Cursor.Current;
            try
            {
                setStatus("Exporting gaze data to CSV file...", Status.Pending, true);
                System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
                ExportCSVForm exportCSVForm = new ExportCSVForm(gazeData.ColumnNames, applicationSettings, ExportCSVForm.DialogPurpose.ExportCSV);
                if (exportCSVForm.ShowDialog() == DialogResult.OK)
                {
                    // Each selected dialog index is shifted by SampleDataColumnOffset. Results of
                    // zero or more are sample-data columns, and -3, -2 and -1 select the time,
                    // type and trial columns. For example, with an offset of 3, index 0 becomes -3
                    // (time) and index 5 becomes data column 2. Values below -3 match no case and
                    // are dropped.
                    List<int> exportedDataColumnIndicesList = new List<int>();
                    bool exportTimeColumn = false;
                    bool exportTypeColumn = false;
                    bool exportTrialColumn = false;

                    for (int index = 0; index < exportCSVForm.ExportedColumnIndicies.Length; index++)
                    {
                        int CSVIndex = exportCSVForm.ExportedColumnIndicies[index] - gazeData.SampleDataColumnOffset;
                        if (CSVIndex >= 0)
                            exportedDataColumnIndicesList.Add(CSVIndex);
                        else switch (CSVIndex)
                            {
                                case -3:
                                    exportTimeColumn = true;
                                    break;
                                case -2:
                                    exportTypeColumn = true;
                                    break;
                                case -1:
                                    exportTrialColumn = true;
                                    break;
                            }
                    }

                    // The record-index and relative-seconds columns come straight from dialog
                    // checkboxes, not from the column selection above.
                    GazeDataExportSettings exportSettings = new GazeDataExportSettings
                    {
                        ExportRecordIndex = exportCSVForm.ExportRecordIndexColumn,
                        ExportRelativeSeconds = exportCSVForm.ExportRelativeSecondsColumn,
                        ExportTime = exportTimeColumn,
                        ExportType = exportTypeColumn,
                        ExportTrial = exportTrialColumn,
                        ExportedDataColumnIndicies = exportedDataColumnIndicesList.ToArray(),
                        FormatProvider = exportCSVForm.ExportFormatProvider
                    };

                    // The field separator is fixed to a semicolon here, whatever the chosen format
                    // provider.
                    GazeDataExportHelper.ExportToCsvFile(gazeData, filename, ';', exportSettings);

                    setStatus("Gaze data successfully exported to CSV file " + filename, Status.Success, false);
                    // If the dialog is canceled, no final status is set and the method falls
                    // through to return false, leaving the pending message from the start of the
                    // export.
                    return true;
                }
            }
            catch (Exception ex)
            {
                setStatus("Error while exporting to CSV file: " + ex.Message, Status.Failure, false);
            }
            finally
            {
                // Runs on success, on cancel and after a caught exception alike.
                System.Windows.Forms.Cursor.Current = currentCursor;
            }

            return false;
        }
    }
}
