/*
 * Loads an eye-tracker text export into memory and answers queries on it. Load splits the file
 * into comment header lines, one column-name line, and data lines whose record type routes them to
 * samples or messages. The constructor then copies those parts into its own lists and maps the
 * configured column names to indices into each sample's Data array. It also derives stimuli from
 * marker messages and checks which eyes have gaze columns. Lookups by seconds go through
 * findRecordIndex, and Save writes everything back out with messages merged in by time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
namespace QuariLix.Gaze.Data
{
	// it is safer to assume that each column could have a different data type
	// but in fact we have no problem if we read all values as doubles, since we process only number-based data
	public class IdfTxtDocument: IGazeDataSheet
	{
		#region fields

		/// <summary>
		/// Private copy of the column-name settings, kept so Clone can rebuild the column indices
		/// the same way.
		/// </summary>
		private GazeDataColumnNames gazeDataColumnNames;

		/// <summary>
		/// Set by the constructor: true when either the X or the Y gaze column of that eye was not
		/// found.
		/// </summary>
		private bool isLeftEyeGazePositionNotPresent;
		private bool isRightEyeGazePositionNotPresent;

		#endregion

		#region properties

		public IdfHeader Header { get; private set; }
		/// <summary>
		/// The first and last entries are read as the time bounds by StartTimeMicroseconds,
		/// EndTimeMicroseconds, the stimulus end times and findRecordIndex.
		/// </summary>
		public List<IGazeDataSample> Samples { get; private set; }
		public List<IdfMessage> Messages { get; private set; }

		public string[] ColumnNames { get; private set; }
		/// <summary>
		/// Number of leading entries in ColumnNames that come before a sample's Data values: 2, or
		/// 3 once the record-type column has been met.
		/// </summary>
		public int SampleDataColumnOffset { get; private set; }

		public List<GazeStimulus> Stimuli { get; private set; }

		/// <summary>
		/// Linear scan in list order: returns the first stimulus whose range contains the time, or
		/// null if none does.
		/// </summary>
		public GazeStimulus GetStimulus(long timeMicroseconds)
		{
			foreach (GazeStimulus gazeStimulus in this.Stimuli)
			{
				if (gazeStimulus.IsTimeInRange(timeMicroseconds))
					return gazeStimulus;
			}
			return null;
		}

		public int SampleCount
		{
			get
			{
				if (this.Samples == null)
					return 0;
				return this.Samples.Count;
			}
		}

		public int? CalibrationAreaX
		{
			get
			{
				// A negative value in the header is reported as null.
				if (this.Header.CalibrationAreaX >= 0)
					return this.Header.CalibrationAreaX;
				return null;
			}
		}

		public int? CalibrationAreaY
		{
			get
			{
				if (this.Header.CalibrationAreaY >= 0)
					return this.Header.CalibrationAreaY;
				return null;
			}
		}

		/// <summary>
		/// Zero-based indices into a sample's Data array, not into ColumnNames; -1 when the column
		/// is not in the file.
		/// </summary>
		public int ColumnIndexOfLeftEyeGazePositionXCoordinate
		{ get; private set; }
		public int ColumnIndexOfLeftEyeGazePositionYCoordinate
		{ get; private set; }
		public int ColumnIndexOfRightEyeGazePositionXCoordinate
		{ get; private set; }
		public int ColumnIndexOfRightEyeGazePositionYCoordinate
		{ get; private set; }

		/// <summary>
		/// Indexed the same way as the gaze columns; GetPupilDiameter turns -1 into NaN.
		/// </summary>
		public int ColumnIndexOfLeftPupilDiameterX
		{ get; private set; }
		public int ColumnIndexOfLeftPupilDiameterY
		{ get; private set; }
		public int ColumnIndexOfRightPupilDiameterX
		{ get; private set; }
		public int ColumnIndexOfRightPupilDiameterY
		{ get; private set; }

		public int ColumnCount
		{
			get
			{
				return this.ColumnNames.Length;
			}
		}

		public bool IsLeftEyeGazePositionPresent
		{
			get
			{
				return !this.isLeftEyeGazePositionNotPresent;
			}
		}

		public bool IsRightEyeGazePositionPresent
		{
			get
			{
				return !this.isRightEyeGazePositionNotPresent;
			}
		}

		public long StartTimeMicroseconds
		{
			get
			{
				// Throws ArgumentOutOfRangeException when there are no samples, as does
				// EndTimeMicroseconds.
				return this.Samples[0].Microseconds;
			}
		}

		public long EndTimeMicroseconds
		{
			get
			{
				return this.Samples[this.Samples.Count - 1].Microseconds;
			}
		}

		#endregion

		#region private methods

		/// <summary>
		/// Builds Stimuli from messages whose text starts with the marker token. Each stimulus runs
		/// from its own message time to the next stimulus's start, and the last one ends at the
		/// final sample's time. Samples must therefore be present whenever any marker message
		/// exists.
		/// </summary>
		private void analyzeMessages(string stimulusDirectoryName = null)
		{
			if (!string.IsNullOrEmpty(stimulusDirectoryName) && !Directory.Exists(stimulusDirectoryName))
				throw new DirectoryNotFoundException("Directory '" + stimulusDirectoryName + "' does not exisist");

			int stimulusMessageTokenLength = "# Message:".Length;
			this.Stimuli = new List<GazeStimulus>();

			foreach (IdfMessage message in this.Messages)
			{
				if (message.Message.StartsWith("# Message:"))
				{
					// Example: message text "# Message: img01.jpg " gives the name "img01.jpg"
					// once the token is cut and the rest trimmed.
					GazeStimulus stimulus = new GazeStimulus()
					{
						Name = message.Message.Substring(stimulusMessageTokenLength).Trim(),
						StartTimeMicroseconds = message.Microseconds,
						Trial = message.Trial,
					};
					string path;
					// With a directory the name is joined to it; otherwise Path.GetFullPath
					// resolves the bare name against the current directory, which is what the
					// constructor's call without a directory gets.
					if (!string.IsNullOrWhiteSpace(stimulusDirectoryName))
						path = Path.Combine(stimulusDirectoryName, stimulus.Name);
					else
						path = stimulus.Name;
					stimulus.AbsoluteFilePath = Path.GetFullPath(path);
					this.Stimuli.Add(stimulus);
				}
			}

			for (int i = 0; i < this.Stimuli.Count; i++)
			{
				if (i < this.Stimuli.Count - 1)
					this.Stimuli[i].EndTimeMicroseconds = this.Stimuli[i + 1].StartTimeMicroseconds;
				else
					this.Stimuli[i].EndTimeMicroseconds = this.Samples[this.SampleCount-1].Microseconds;
			}
		}

		/// <summary>
		/// Maps configured column names to Data indices by exact, case-sensitive match; a name
		/// matched twice keeps the later column. Subtracting the offset turns a file column
		/// position into a Data position. Example: columns Time, Type, Trial, L X, L Y with Type as
		/// the record-type column. The offset rises to 3 at index 1, so L X at index 3 maps to
		/// Data[0] and L Y to Data[1].
		/// </summary>
		private void analyzeDataColumnNames(GazeDataColumnNames gazeDataColumnNames)
		{
			// Every index starts at -1 so any name not found marks that column absent.
			this.ColumnIndexOfLeftEyeGazePositionXCoordinate = -1;
			this.ColumnIndexOfLeftEyeGazePositionYCoordinate = -1;

			this.ColumnIndexOfRightEyeGazePositionXCoordinate = -1;
			this.ColumnIndexOfRightEyeGazePositionYCoordinate = -1;

			this.ColumnIndexOfLeftPupilDiameterX = -1;
			this.ColumnIndexOfLeftPupilDiameterY = -1;
			this.ColumnIndexOfRightPupilDiameterX = -1;
			this.ColumnIndexOfRightPupilDiameterY = -1;

			this.SampleDataColumnOffset = 2; // the first two columns are artifical columns

			// investigate file structure; not very good place as a part of constructor but read first 'if'
			if (this.ColumnNames == null)
				throw new Exception("No column names in ColumnNames property");

			for (int i = 0; i < this.ColumnCount; i++)
			{
				string name = this.ColumnNames[i];
				// The offset grows before this column's own index is computed, so every column
				// after the record-type column is shifted by one more.
				if (name == gazeDataColumnNames.ColumnNameOfRecordType)
					this.SampleDataColumnOffset += 1;

				if (name.Equals(gazeDataColumnNames.ColumnNameOfLeftEyeGazePositionXCoordinate))
					this.ColumnIndexOfLeftEyeGazePositionXCoordinate = i - this.SampleDataColumnOffset;
				if (name.Equals(gazeDataColumnNames.ColumnNameOfLeftEyeGazePositionYCoordinate))
					this.ColumnIndexOfLeftEyeGazePositionYCoordinate = i - this.SampleDataColumnOffset;

				if (name.Equals(gazeDataColumnNames.ColumnNameOfRightEyeGazePositionXCoordinate))
					this.ColumnIndexOfRightEyeGazePositionXCoordinate = i - this.SampleDataColumnOffset;
				if (name.Equals(gazeDataColumnNames.ColumnNameOfRightEyeGazePositionYCoordinate))
					this.ColumnIndexOfRightEyeGazePositionYCoordinate = i - this.SampleDataColumnOffset;

				if (name.Equals(gazeDataColumnNames.ColumnNameOfLeftEyePupilDiameterXCoordinate))
					this.ColumnIndexOfLeftPupilDiameterX = i - this.SampleDataColumnOffset;
				if (name.Equals(gazeDataColumnNames.ColumnNameOfLeftEyePupilDiameterYCoordinate))
					this.ColumnIndexOfLeftPupilDiameterY = i - this.SampleDataColumnOffset;

				if (name.Equals(gazeDataColumnNames.ColumnNameOfRightEyePupilDiameterXCoordinate))
					this.ColumnIndexOfRightPupilDiameterX = i - this.SampleDataColumnOffset;
				if (name.Equals(gazeDataColumnNames.ColumnNameOfRightEyePupilDiameterYCoordinate))
					this.ColumnIndexOfRightPupilDiameterY = i - this.SampleDataColumnOffset;
			}
		}

		#endregion

		#region cloning

		// constructor used also for cloning of IdfTxtDocument
		public IdfTxtDocument(
			IdfHeader header, string[] columnNames,
			List<IGazeDataSample> data, List<IdfMessage> messages,
			GazeDataColumnNames gazeDataColumnNames, 
			GazePositionAbsenceHandling gazePositionAbsenceHandling=GazePositionAbsenceHandling.IgnoreGazePositionAbsence)
		{
			// Each argument goes into a new object or list, the header and samples through their
			// Clone methods, so the document's lists are not the caller's lists.
			this.gazeDataColumnNames = gazeDataColumnNames.Clone();

			this.Header = header.Clone();
			this.ColumnNames = columnNames.ToArray();
			// Needs ColumnNames assigned first, since it throws when they are null.
			this.analyzeDataColumnNames(this.gazeDataColumnNames);

			this.Samples = new List<IGazeDataSample>(data.Count);
			for (int i = 0; i < data.Count; i++)
				this.Samples.Add(data[i].Clone());

			this.Messages = messages.ToList();
			// Runs after Samples and Messages are set, because stimulus end times read both.
			analyzeMessages();

			this.isLeftEyeGazePositionNotPresent = (this.ColumnIndexOfLeftEyeGazePositionXCoordinate < 0 || this.ColumnIndexOfLeftEyeGazePositionYCoordinate < 0);
			this.isRightEyeGazePositionNotPresent = (this.ColumnIndexOfRightEyeGazePositionXCoordinate < 0 || this.ColumnIndexOfRightEyeGazePositionYCoordinate < 0);

			// Each mode checks one case. RaiseExceptionIfOnlyOne... rejects exactly one missing
			// eye and lets a file with neither eye pass. RaiseExceptionIfNone... rejects only a
			// file with neither eye.
			bool onlyOneEyeGazeProvided = (this.isLeftEyeGazePositionNotPresent ^ this.isRightEyeGazePositionNotPresent);
			if (gazePositionAbsenceHandling == GazePositionAbsenceHandling.RaiseExceptionIfOnlyOneEyeGazePositionIsPresent && onlyOneEyeGazeProvided)
			{
				if (this.isLeftEyeGazePositionNotPresent)
					throw new Exception("No left eye gaze position data in IDF(Txt) document");
				if (this.isRightEyeGazePositionNotPresent)
					throw new Exception("No right eye gaze position data in IDF(Txt) document");
			}
			if (gazePositionAbsenceHandling == GazePositionAbsenceHandling.RaiseExceptionIfNoneEyeGazePositionIsPresent)
			{
				if (this.isLeftEyeGazePositionNotPresent && this.isRightEyeGazePositionNotPresent)
					throw new Exception("No gaze position data in IDF(Txt) document");
			}
		}

		public IdfTxtDocument Clone(GazePositionAbsenceHandling gazePositionAbsenceHandling = GazePositionAbsenceHandling.IgnoreGazePositionAbsence)
		{
			// Going through the constructor recomputes column indices, stimuli and eye checks, and
			// lets the absence rule differ from the one used at load.
			return new IdfTxtDocument(this.Header, this.ColumnNames, this.Samples, this.Messages, this.gazeDataColumnNames, gazePositionAbsenceHandling);
		}

		#endregion

		#region parsing/deserialization

		/// <summary>
		/// Reads the whole file line by line. Lines starting with the comment marker go to the
		/// header wherever they appear, and the first other line gives the column names. Every
		/// later line must hold time, record type and trial, each ended by the separator, followed
		/// by the rest. Parse errors, unknown record types and wrong value counts throw, so nothing
		/// is returned for a partly valid file.
		/// </summary>
		public static IdfTxtDocument Load(string filename, GazeDataColumnNames gazePositionColumnNames, GazePositionAbsenceHandling gazePositionAbsenceHandling = GazePositionAbsenceHandling.IgnoreGazePositionAbsence, IFormatProvider formatProvider = null)
		{
			IdfHeader header = new IdfHeader();
			List<IGazeDataSample> data = new List<IGazeDataSample>();
			List<IdfMessage> messages = new List<IdfMessage>();
			string[] columnNames = null;

			if (!File.Exists(filename))
				throw new FileNotFoundException("File not found '" + filename + "'", filename);

			// The provider is passed only to IdfDataSample.ParseData; the long.Parse and int.Parse
			// calls below use the current culture.
			if (formatProvider == null)
				formatProvider = GazeDataSettings.DefaultCultureInfo;

			using (StreamReader sr = new StreamReader(filename))
			{
				string line;
				while ((line = sr.ReadLine()) != null)
				{
					if (line.StartsWith(GazeDataSettings.CommentMarker))
					{
						header.AddLine(line);
					}
					else
					{
						if (columnNames == null)
						{
							// TrimEnd removes trailing whitespace first, so trailing spaces or
							// tabs do not yield extra empty column names.
							columnNames = line.TrimEnd().Split(GazeDataSettings.Separator);
						}
						else
						{
							//3000	SMP	208068	234.5,	474.2, -1.0, -1.0
							int itemSeparatorPosition = line.IndexOf(GazeDataSettings.Separator);

							string microsecondsString = line.Substring(0, itemSeparatorPosition);
							long microsecondsFromSessionStart = long.Parse(microsecondsString);

							// cut already parse part, remove whitespaces
							line = line.Substring(itemSeparatorPosition).TrimStart();

							itemSeparatorPosition = line.IndexOf(GazeDataSettings.Separator);

							string recordType = line.Substring(0, itemSeparatorPosition);
							DataRawType lineType;
							switch (recordType)
							{
								case "SMP":
									lineType = DataRawType.SMP;
									break;
								case "MSG":
									lineType = DataRawType.MSG;
									break;
								default:
									throw new ArgumentException("Not known data raw type");
							}
							// cut already parse part, remove whitespaces
							line = line.Substring(itemSeparatorPosition).TrimStart();

							// Commas become dots in the whole rest of the line, message text
							// included, before trial and values are parsed; a value written 234,5
							// is read as 234.5.
							line = line.Replace(",", ".");

							itemSeparatorPosition = line.IndexOf(GazeDataSettings.Separator);
							string trialIndexString = line.Substring(0, itemSeparatorPosition);
							int trialIndex = int.Parse(trialIndexString);
							// cut already parse part, remove whitespaces
							line = line.Substring(itemSeparatorPosition).TrimStart();

							switch (lineType)
							{
								case DataRawType.MSG:
									messages.Add(new IdfMessage(microsecondsFromSessionStart, trialIndex, line));
									break;
								case DataRawType.SMP:
									data.Add(IdfDataSample.ParseData(microsecondsFromSessionStart, trialIndex, line, formatProvider));
									// Each sample must hold one value per column after the three
									// leading fields: with 10 column names, 7 values.
									if (data.Last().Data.Length + 3 != columnNames.Length)
										throw new Exception("Invalid number of values in data sample (should be " + columnNames.Length + ")");
									break;
							}
						}
					}
				}
			}

			// Header analysis runs once all comment lines are collected, wherever they sat in the
			// file.
			header.Analyze();
			
			// The constructor builds its own copies of these parts and applies the eye-presence
			// rule.
			return new IdfTxtDocument(header, columnNames, data, messages, gazePositionColumnNames, gazePositionAbsenceHandling);
		}

		#endregion

		#region structure methods and properties
	
		/// <summary>
		/// Turns seconds since the first sample into the index of the nearest sample; it needs at
		/// least two samples and throws outside 0 to the total span. The first two and last two
		/// samples are settled by midpoints. Otherwise it starts from an estimate that assumes even
		/// spacing and walks toward the target. Example: 101 samples every 0.01 s give a total of
		/// 1.0 s. For 0.5 s the estimate is floor(0.5*101) = 50, sample 50 lies at 0.50 s, dt is 0,
		/// and 50 is returned.
		/// </summary>
		private int findRecordIndex(double seconds)
		{
			DateTime startTime = this.Samples[0].Time; // start

			DateTime endTime = this.Samples.Last().Time;
			double total = (endTime - startTime).TotalSeconds; // time of the last sample since the start

			if (seconds < 0 || seconds > total)
				throw new ArgumentException("Given time exceeds the data range");

			double anticipated_f = this.Samples.Count / total; // number of samples in second
			int i = (int)Math.Floor(seconds * anticipated_f); // anticipated index


			// Example: with the second sample at 0.02 s, 0.009 s returns 0, while 0.01 s or 0.015
			// s returns 1.
			double t2 = (this.Samples[1].Time - startTime).TotalSeconds;
			if (seconds < 0.5 * t2)
				return 0;
			if (seconds <= t2 && seconds >= 0.5 * t2)
				return 1;

			int l = this.Samples.Count - 1;
			double t3 = (this.Samples[l - 1].Time - startTime).TotalSeconds;
			double t4 = 0.5 * (t3 + total);

			// Past the second-to-last sample, the midpoint t4 between it and the last decides,
			// with the midpoint itself going to the last.
			if (seconds > t3)
			{
				if (seconds < t4)
					return l - 1;
				else
					return l;
			}

			// With both ends settled above, the walk only handles targets after the second sample
			// and up to the second-to-last.
			while (true)
			{
				double dt = seconds - (this.Samples[i].Time - startTime).TotalSeconds; // positive: anticipated index is to small
				double dt_f = seconds - (this.Samples[i - 1].Time - startTime).TotalSeconds;
				double dt_n = seconds - (this.Samples[i + 1].Time - startTime).TotalSeconds;

				if (dt == 0)
					break;
				// A positive dt means the sample is earlier than the target. The walk stops once
				// the next sample would be farther away; a time midway between two samples gives
				// the later one.
				if (dt > 0)
				{
					if (Math.Abs(dt) < Math.Abs(dt_n))
						break;

					i++;
					if (i > this.Samples.Count - 1)
					{
						i = this.Samples.Count - 1;
						break;
					}
				}
				else // dt<0
				{
					if (Math.Abs(dt) <= Math.Abs(dt_f))
						break;

					i--;
					if (i < 0)
					{
						i = 0;
						break;
					}
				}
			}

			return i;
		}

		/// <summary>
		/// Returns the sample's own timestamp with both eyes' gaze; an eye without gaze columns
		/// gets GazePositionCoordinates.Empty rather than an exception.
		/// </summary>
		public void GetGazePosition(int recordIndex, out DateTime time, out GazePositionCoordinates leftEyeCoordinates, out GazePositionCoordinates rightEyeCoordinates)
		{
			if (recordIndex < 0 || recordIndex >= this.SampleCount)
				throw new IndexOutOfRangeException("Incorrext record index");

			IGazeDataSample sample = this.Samples[recordIndex];

			time = sample.Time;

			if (this.IsLeftEyeGazePositionPresent)
				leftEyeCoordinates = new GazePositionCoordinates(sample.Data[this.ColumnIndexOfLeftEyeGazePositionXCoordinate].ToDouble(), sample.Data[this.ColumnIndexOfLeftEyeGazePositionYCoordinate].ToDouble());
			else
				leftEyeCoordinates = GazePositionCoordinates.Empty;

			if (this.IsRightEyeGazePositionPresent)
				rightEyeCoordinates = new GazePositionCoordinates(sample.Data[this.ColumnIndexOfRightEyeGazePositionXCoordinate].ToDouble(), sample.Data[this.ColumnIndexOfRightEyeGazePositionYCoordinate].ToDouble());
			else
				rightEyeCoordinates = GazePositionCoordinates.Empty;
		}

		/// <summary>
		/// Looks up the sample nearest in time, then optionally averages it with the samples before
		/// it over the range. SMA weights all of them equally. WMA gives the nearest the weight n
		/// and each step back one less, down to 1 on the oldest. EMA starts at 1 and falls by
		/// 1-alpha per step, where alpha is 2/(n+1).
		/// </summary>
		public void GetGazePosition(double seconds, out int recordIndex, out GazePositionCoordinates leftEyeCoordinates, out GazePositionCoordinates rightEyeCoordinates, SmoothingType smoothingType = SmoothingType.None, double smoothingRangeInSeconds = 0)
		{
			// A negative range is accepted when no smoothing is asked for, and a zero range
			// behaves like no smoothing.
			if (smoothingType != SmoothingType.None && smoothingRangeInSeconds < 0)
				throw new ArgumentException("Smoothing range cannot be less than zero");

			recordIndex = findRecordIndex(seconds);

			if (smoothingType == SmoothingType.None || smoothingRangeInSeconds == 0)
			{
				DateTime time;
				this.GetGazePosition(recordIndex, out time, out leftEyeCoordinates, out rightEyeCoordinates);
				return;
			}

			// Clamping the range to seconds keeps the window start at or after 0, where
			// findRecordIndex would otherwise throw.
			smoothingRangeInSeconds = Math.Min(seconds, smoothingRangeInSeconds);

			// The window runs from the sample nearest to its start through recordIndex, both
			// included; count + 1 below is that number of samples.
			int left_recordIndex = findRecordIndex(seconds - smoothingRangeInSeconds);
			int total_recordCount = recordIndex - left_recordIndex;
			total_recordCount = Math.Min(total_recordCount, recordIndex);

			// analyze
			double smoothing_recordCount_f = total_recordCount + 1;

			leftEyeCoordinates = GazePositionCoordinates.Zero;
			rightEyeCoordinates = GazePositionCoordinates.Zero;

			double normalization = 0;
			double this_expCoefficient = 1;
			// Example with 3 samples: WMA weights 3, 2, 1 sum to 6. EMA has alpha 0.5 and weights
			// 1, 0.5, 0.25 summing to 1.75. Each weighted sum is divided by that total.
			double exp_alpha = 2.0 / (smoothing_recordCount_f + 1.0);
			for (int i = 0; i < (int)smoothing_recordCount_f; i++)
			{
				double this_coefficient = 0;

				switch (smoothingType)
				{
					case SmoothingType.SMA:
						this_coefficient = 1;
						break;
					case SmoothingType.WMA:
						this_coefficient = smoothing_recordCount_f - i;
						break;
					case SmoothingType.EMA:
						this_coefficient = this_expCoefficient;
						this_expCoefficient = this_expCoefficient * (1 - exp_alpha);
						break;
				}

				normalization = normalization + this_coefficient;

				// i counts back from the nearest sample, so i = 0 is the sample at recordIndex.
				IGazeDataSample sample = this.Samples[recordIndex - i];

				if (this.IsLeftEyeGazePositionPresent)
				{
					leftEyeCoordinates.X += this_coefficient * sample.Data[this.ColumnIndexOfLeftEyeGazePositionXCoordinate].ToDouble();
					leftEyeCoordinates.Y += this_coefficient * sample.Data[this.ColumnIndexOfLeftEyeGazePositionYCoordinate].ToDouble();
				}
				if (this.IsRightEyeGazePositionPresent)
				{
					rightEyeCoordinates.X += this_coefficient * sample.Data[this.ColumnIndexOfRightEyeGazePositionXCoordinate].ToDouble();
					rightEyeCoordinates.Y += this_coefficient * sample.Data[this.ColumnIndexOfRightEyeGazePositionYCoordinate].ToDouble();
				}
			}
			leftEyeCoordinates.X = leftEyeCoordinates.X / normalization;
			leftEyeCoordinates.Y = leftEyeCoordinates.Y / normalization;

			rightEyeCoordinates.X = rightEyeCoordinates.X / normalization;
			rightEyeCoordinates.Y = rightEyeCoordinates.Y / normalization;

			// An absent eye's sums stay zero through the division and are replaced with Empty
			// here.
			if (!this.IsLeftEyeGazePositionPresent)
				leftEyeCoordinates = GazePositionCoordinates.Empty;

			if (!this.IsRightEyeGazePositionPresent)
				rightEyeCoordinates = GazePositionCoordinates.Empty;
		}

		public void UpdateGazePosition(int recordIndex, GazePositionCoordinates newLeftEyeCoordinates, GazePositionCoordinates newRightEyeCoordinates)
		{
			if (recordIndex < 0 || recordIndex >= this.SampleCount)
				throw new IndexOutOfRangeException("Incorrext record index");

			// New values are written straight into the stored sample's Data, so later lookups and
			// Save see them.
			IGazeDataSample sample = this.Samples[recordIndex];
			// An eye without gaze columns, or given Empty coordinates, is left as it is.
			if (this.IsLeftEyeGazePositionPresent && newLeftEyeCoordinates != GazePositionCoordinates.Empty)
			{
				sample.Data[this.ColumnIndexOfLeftEyeGazePositionXCoordinate] = newLeftEyeCoordinates.X;
				sample.Data[this.ColumnIndexOfLeftEyeGazePositionYCoordinate] = newLeftEyeCoordinates.Y;
			}
			if (this.IsRightEyeGazePositionPresent && newRightEyeCoordinates != GazePositionCoordinates.Empty)
			{
				sample.Data[this.ColumnIndexOfRightEyeGazePositionXCoordinate] = newRightEyeCoordinates.X;
				sample.Data[this.ColumnIndexOfRightEyeGazePositionYCoordinate] = newRightEyeCoordinates.Y;
			}
		}

		#endregion

		#region export

		/// <summary>
		/// Writes the header lines, the column-name line, then samples and messages interleaved by
		/// time. The time filter applies only when both bounds are non-negative, and the bounds are
		/// inclusive. Example: start 1000 and end 2000 keep records from 1000 through 2000
		/// microseconds, while either bound at -1 writes everything.
		/// </summary>
		public void Save(string filename, bool overrideFile = false, IFormatProvider formatProvider = null, long microsecondsStart = -1, long microsecondsEnd = -1)
		{
			bool timeLimitations = (microsecondsStart >= 0 && microsecondsEnd >= 0);
			if (timeLimitations && microsecondsEnd <= microsecondsStart)
				throw new ArgumentException("Value of microsecondsEnd is less or equal to value of microsecondsStart");

			Func<long, bool> hasToBeWritten = (microseconds) =>
			{
				return (!timeLimitations || (microseconds >= microsecondsStart && microseconds <= microsecondsEnd));
			};

			if (!overrideFile && File.Exists(filename))
				throw new Exception("File already exists '" + filename + "'");

			if (formatProvider == null)
				formatProvider = GazeDataSettings.DefaultCultureInfo;

			using (StreamWriter sw = new StreamWriter(filename))
			{
				foreach (string line in this.Header.Lines)
					sw.WriteLine(GazeDataSettings.CommentMarker + " " + line);

				// A separator follows each name; TrimEnd drops the last one when it is whitespace.
				string colNames = "";
				foreach (string columnName in this.ColumnNames)
					colNames += columnName + GazeDataSettings.Separator;
				colNames = colNames.TrimEnd();
				sw.WriteLine(colNames);

				int messageIndex = 0;

				// Every sample must be an IdfDataSample, or the foreach cast throws
				// InvalidCastException.
				foreach (IdfDataSample sample in this.Samples)
				{
					// Messages earlier than the current sample are written before it; a message at
					// the same microsecond waits until after that sample. Time order holds only
					// when Messages itself is sorted by time.
					while (messageIndex < this.Messages.Count)
					{
						if (sample.Microseconds <= this.Messages[messageIndex].Microseconds)
							break;

						if (hasToBeWritten(this.Messages[messageIndex].Microseconds))
							sw.WriteLine(this.Messages[messageIndex].ToString(formatProvider));

						messageIndex++;
					}

					if (hasToBeWritten(sample.Microseconds))
						sw.WriteLine(sample.ToString(formatProvider));
				}

				// Messages later than the last sample are written at the end.
				for (; messageIndex < this.Messages.Count; messageIndex++)
				{
					if (hasToBeWritten(this.Messages[messageIndex].Microseconds))
						sw.WriteLine(this.Messages[messageIndex].ToString(formatProvider));
				}
			}
		}

		#endregion

		public void GetPupilDiameter(int recordIndex, out double leftPupilDiameterX, out double leftPupilDiameterY, out double rightPupilDiameterX, out double rightPupilDiameterY)
		{
			// A missing column (-1) or a value with no double gives NaN, so callers can tell
			// absence from zero.
			Func<int, IGazeDataSample, double> valueGetter = (columnIndex, dataSample) => {
				if (columnIndex > -1 && dataSample.Data[columnIndex].HasDoubleValue)
					return dataSample.Data[columnIndex].ToDouble();

				return double.NaN;
			};

			if (recordIndex < 0 || recordIndex >= this.SampleCount)
				throw new IndexOutOfRangeException("Incorrext record index");

			IGazeDataSample sample = this.Samples[recordIndex];

			leftPupilDiameterX = valueGetter(this.ColumnIndexOfLeftPupilDiameterX, sample);
			leftPupilDiameterY = valueGetter(this.ColumnIndexOfLeftPupilDiameterY, sample);
			rightPupilDiameterX = valueGetter(this.ColumnIndexOfRightPupilDiameterX, sample);
			rightPupilDiameterY = valueGetter(this.ColumnIndexOfRightPupilDiameterY, sample);
		}

		/// <summary>
		/// The record types accepted in a data line's second field; any other value stops Load with
		/// an ArgumentException.
		/// </summary>
		private enum DataRawType
		{
			SMP,
			MSG
		}
	}
}
