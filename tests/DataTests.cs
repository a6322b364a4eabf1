using System.IO;
using System.Linq;
using QuariLix.Gaze.Data;
using Xunit;

namespace GazeDataExplorer.Tests
{
    public class DataTests
    {
        [Fact]
        public void IdfTxtDocumentLoadsAndSavesBack()
        {
            string folder = TestData.NewFolder();
            IdfTxtDocument document = TestData.LoadIdfTxt(folder);

            Assert.Equal(205, document.SampleCount);
            Assert.Equal(1280, document.CalibrationAreaX);
            Assert.Equal(205, document.Header.NumberOfSamples);
            Assert.Equal(2, document.Messages.Count);
            Assert.Equal("stimulus.bmp", document.Stimuli.Single().Name);
            Assert.Equal(document.EndTimeMicroseconds, document.Stimuli.Single().EndTimeMicroseconds);

            string saved = Path.Combine(folder, "saved.txt");
            document.Save(saved);
            IdfTxtDocument reloaded = IdfTxtDocument.Load(saved, GazeDataColumnNames.IdfDefault);
            Assert.Equal(document.Header.Lines, reloaded.Header.Lines);
            Assert.Equal(document.Messages.Select(m => m.ToString()), reloaded.Messages.Select(m => m.ToString()));
            Assert.Equal(document.Samples.Select(s => s.ToString()), reloaded.Samples.Select(s => s.ToString()));
        }
    }
}
