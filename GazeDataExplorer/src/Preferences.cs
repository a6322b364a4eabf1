/*
 * Declares a status-reporting callback type, the three status values it carries, and the gaze data
 * file kinds.
 */
using System.Windows.Forms;

namespace QuariLix.Gaze.GazeDataExplorer
{
  public delegate void SetStatusAction(string message, Status status, bool refresh = false);

  public enum Status
  {
    Success,
    Failure,
    Pending
  }

  public enum GazeDataFileType
  {
    IdfConvertedToTextFile, 
    IdfFiles, 
    CsvFiles,
    Unspecified
  }
}
