/*
 * Keeps the settings of the fuel aggregation algorithm and stores them in an XML document through
 * the XMLDocSupport base class. GradeSummaryParams holds a 5x5 table of AcceptFuelChange values,
 * which is either filled from one of four built-in presets chosen by MatrixType or left blank for
 * the caller to fill. FuelAlgXMLConfig writes four parameter groups (main, advanced, grade and
 * grade summary) under fixed paths with its Put methods and rebuilds them with its Get methods. It
 * caches each group in a field. Load reads all four groups from the document, Update writes the
 * cached groups back, and the properties read a group only when its cache is still null. Decimal
 * values are formatted with the pl-PL culture, which uses a comma as the decimal separator.
 */
using System;
using System.Xml;
using System.Globalization;
using Torlafen.SharedObj;
using ElteRo;
using Torlafen.DataTypes;

namespace Torlafen.FuelAgregationDefs
{
    /// <summary>
    /// Holds the summary grading table. The first index of AcceptMatrix is the width accuracy grade
    /// and the second is the no-move accuracy grade; both run from 0 to 4.
    /// </summary>
    public class GradeSummaryParams
    {
        //parametres
        public MatrixType Type;
        /// <summary>
        /// Kept next to the matrix and saved as an integer by FuelAlgXMLConfig.PutGradeSummary, but
        /// this class does not use it itself.
        /// </summary>
        public MovePriorityType MovePriority;
        // definitions
        public AcceptFuelChange[,] AcceptMatrix;
        //[accuracy of width][accuracy of no]
        public GradeSummaryParams()
        {
            // A UserDefined matrix comes back blank: every cell holds default(AcceptFuelChange)
            // until the caller or GetGradeSummary fills it.
            Type = MatrixType.UserDefined;
            MovePriority = MovePriorityType.Euqality;
            InitMatrix(Type);
        }

        /// <summary>
        /// Sets Type before InitMatrix is called; an unknown type throws, so no object is created.
        /// </summary>
        public GradeSummaryParams(MatrixType type)
        {
            Type = type;
            MovePriority = MovePriorityType.Euqality;
            InitMatrix(type);
        }

        public GradeSummaryParams(MatrixType type, MovePriorityType prioType)
        {
            Type = type;
            MovePriority = prioType;
            InitMatrix(type);
        }

        //Matrix type is set on base new Parameter
        public void SetMatrixType(MatrixType type)
        {
            // Rebuilds the whole table from the preset, so any cells that were edited by hand are
            // lost; Type is updated inside InitMatrix.
            InitMatrix(type);
        }

        /// <summary>
        /// Every branch allocates a new 5x5 array rather than reusing the old one, so a reference
        /// taken earlier to AcceptMatrix still points at the previous table. An unknown value
        /// throws before Type or the matrix change, so SetMatrixType leaves the object as it was.
        /// </summary>
        private void InitMatrix(MatrixType type)
        {
            switch (type)
            {
                case MatrixType.UserDefined:
                    // Blank table: the cells are meant to be set afterwards, for example from the
                    // NoMove nodes read by GetGradeSummary.
                    AcceptMatrix = new AcceptFuelChange[5,5];
                    break;
                case MatrixType.Symetric:
                    InitSymetric();
                    break;
                case MatrixType.MoveDiscardPrior:
                    InitMoveDiscard();
                    break;
                case MatrixType.SymetricPrecise:
                    InitSymetricPrecise();
                    break;
                case MatrixType.MoveDiscardPriorPrec:
                    InitMoveDiscardPrecise();
                    break;
                default:
                    throw new Exception(String.Format("Matrix type: {0} is not implemented", type));
            }

            // Assigned last so that Type always names the preset that actually built the current
            // matrix, including after SetMatrixType.
            Type = type;
        }

        /// <summary>
        /// Symmetric preset: for every pair a and b, the cell at [a,b] equals the cell at [b,a].
        /// Values rise from Discard toward Accepted as either grade rises. For example, [0,4] and
        /// [4,0] are both MorePossibility, and [2,3] and [3,2] are both AcceptedTE.
        /// </summary>
        private void InitSymetric()
        {
            AcceptMatrix = new AcceptFuelChange[5, 5];
            
            //accuracy of width  //accuracy of no move (0,0) (0,1) (0,2) (0,3) (0,4)
                                 AcceptMatrix[0, 0] = AcceptFuelChange.Discard;
                                 AcceptMatrix[0, 1] = AcceptFuelChange.Discard;
                                 AcceptMatrix[0, 2] = AcceptFuelChange.Possibility;
                                 AcceptMatrix[0, 3] = AcceptFuelChange.Possibility;
                                 AcceptMatrix[0, 4] = AcceptFuelChange.MorePossibility;
            //accuracy of width //accuracy of no move (1,0) (1,1) (1,2) (1,3) (1,4)
                                 AcceptMatrix[1, 0] = AcceptFuelChange.Discard;
                                 AcceptMatrix[1, 1] = AcceptFuelChange.Possibility;
                                 AcceptMatrix[1, 2] = AcceptFuelChange.Possibility;
                                 AcceptMatrix[1, 3] = AcceptFuelChange.MorePossibility;
                                 AcceptMatrix[1, 4] = AcceptFuelChange.Accepted;
            //accuracy of width //accuracy of no move (2,0) (2,1) (2,2) (2,3) (2,4)
                                 AcceptMatrix[2, 0] = AcceptFuelChange.Possibility;
                                 AcceptMatrix[2, 1] = AcceptFuelChange.Possibility;
                                 AcceptMatrix[2, 2] = AcceptFuelChange.MorePossibility;
                                 AcceptMatrix[2, 3] = AcceptFuelChange.AcceptedTE;
                                 AcceptMatrix[2, 4] = AcceptFuelChange.Accepted;
            //accuracy of width //accuracy of no move (3,0) (3,1) (3,2) (3,3) (3,4)
                                 AcceptMatrix[3, 0] = AcceptFuelChange.Possibility;
                                 AcceptMatrix[3, 1] = AcceptFuelChange.MorePossibility;
                                 AcceptMatrix[3, 2] = AcceptFuelChange.AcceptedTE;
                                 AcceptMatrix[3, 3] = AcceptFuelChange.AcceptedTE;
                                 AcceptMatrix[3, 4] = AcceptFuelChange.Accepted;
            //accuracy of width //accuracy of no move (4,0) (4,1) (4,2) (4,3) (4,4)
                                 AcceptMatrix[4, 0] = AcceptFuelChange.MorePossibility;
                                 AcceptMatrix[4, 1] = AcceptFuelChange.Accepted;
                                 AcceptMatrix[4, 2] = AcceptFuelChange.Accepted;
                                 AcceptMatrix[4, 3] = AcceptFuelChange.Accepted;
                                 AcceptMatrix[4, 4] = AcceptFuelChange.Accepted;
        }

        /// <summary>
        /// Same as the Symetric preset except that every cell with a width grade of 0, plus cell
        /// [1,1], is Discard. The table is therefore no longer symmetric: [0,2] is Discard while
        /// [2,0] stays Possibility.
        /// </summary>
        private void InitMoveDiscard()
        {
            AcceptMatrix = new AcceptFuelChange[5, 5];
           
            //accuracy of width  //accuracy of no move (0,0) (0,1) (0,2) (0,3) (0,4)
                                 AcceptMatrix[0, 0] = AcceptFuelChange.Discard;
                                 AcceptMatrix[0, 1] = AcceptFuelChange.Discard;
                                 AcceptMatrix[0, 2] = AcceptFuelChange.Discard;
                                 AcceptMatrix[0, 3] = AcceptFuelChange.Discard;
                                 AcceptMatrix[0, 4] = AcceptFuelChange.Discard;
            //accuracy of width //accuracy of no move (1,0) (1,1) (1,2) (1,3) (1,4)
                                 AcceptMatrix[1, 0] = AcceptFuelChange.Discard;
                                 AcceptMatrix[1, 1] = AcceptFuelChange.Discard;
                                 AcceptMatrix[1, 2] = AcceptFuelChange.Possibility;
                                 AcceptMatrix[1, 3] = AcceptFuelChange.MorePossibility;
                                 AcceptMatrix[1, 4] = AcceptFuelChange.Accepted;
            //accuracy of width //accuracy of no move (2,0) (2,1) (2,2) (2,3) (2,4)
                                 AcceptMatrix[2, 0] = AcceptFuelChange.Possibility;
                                 AcceptMatrix[2, 1] = AcceptFuelChange.Possibility;
                                 AcceptMatrix[2, 2] = AcceptFuelChange.MorePossibility;
                                 AcceptMatrix[2, 3] = AcceptFuelChange.AcceptedTE;
                                 AcceptMatrix[2, 4] = AcceptFuelChange.Accepted;
            //accuracy of width //accuracy of no move (3,0) (3,1) (3,2) (3,3) (3,4)
                                 AcceptMatrix[3, 0] = AcceptFuelChange.Possibility;
                                 AcceptMatrix[3, 1] = AcceptFuelChange.MorePossibility;
                                 AcceptMatrix[3, 2] = AcceptFuelChange.AcceptedTE;
                                 AcceptMatrix[3, 3] = AcceptFuelChange.AcceptedTE;
                                 AcceptMatrix[3, 4] = AcceptFuelChange.Accepted;
            //accuracy of width //accuracy of no move (4,0) (4,1) (4,2) (4,3) (4,4)
                                 AcceptMatrix[4, 0] = AcceptFuelChange.MorePossibility;
                                 AcceptMatrix[4, 1] = AcceptFuelChange.Accepted;
                                 AcceptMatrix[4, 2] = AcceptFuelChange.Accepted;
                                 AcceptMatrix[4, 3] = AcceptFuelChange.Accepted;
                                 AcceptMatrix[4, 4] = AcceptFuelChange.Accepted;
        }

        /// <summary>
        /// Stricter preset: every cell where either grade is 0 is Discard, and so is [1,1]. Most of
        /// the other cells match the Symetric preset, but [4,1] is MorePossibility where the
        /// Symetric preset has Accepted.
        /// </summary>
        private void InitSymetricPrecise()
        {
            AcceptMatrix = new AcceptFuelChange[5, 5];

            //accuracy of width  //accuracy of no move (0,0) (0,1) (0,2) (0,3) (0,4)
            AcceptMatrix[0, 0] = AcceptFuelChange.Discard;
            AcceptMatrix[0, 1] = AcceptFuelChange.Discard;
            AcceptMatrix[0, 2] = AcceptFuelChange.Discard;
            AcceptMatrix[0, 3] = AcceptFuelChange.Discard;
            AcceptMatrix[0, 4] = AcceptFuelChange.Discard;
            //accuracy of width //accuracy of no move (1,0) (1,1) (1,2) (1,3) (1,4)
            AcceptMatrix[1, 0] = AcceptFuelChange.Discard;
            AcceptMatrix[1, 1] = AcceptFuelChange.Discard;
            AcceptMatrix[1, 2] = AcceptFuelChange.Possibility;
            AcceptMatrix[1, 3] = AcceptFuelChange.MorePossibility;
            AcceptMatrix[1, 4] = AcceptFuelChange.Accepted;
            //accuracy of width //accuracy of no move (2,0) (2,1) (2,2) (2,3) (2,4)
            AcceptMatrix[2, 0] = AcceptFuelChange.Discard;
            AcceptMatrix[2, 1] = AcceptFuelChange.Possibility;
            AcceptMatrix[2, 2] = AcceptFuelChange.MorePossibility;
            AcceptMatrix[2, 3] = AcceptFuelChange.AcceptedTE;
            AcceptMatrix[2, 4] = AcceptFuelChange.Accepted;
            //accuracy of width //accuracy of no move (3,0) (3,1) (3,2) (3,3) (3,4)
            AcceptMatrix[3, 0] = AcceptFuelChange.Discard;
            AcceptMatrix[3, 1] = AcceptFuelChange.MorePossibility;
            AcceptMatrix[3, 2] = AcceptFuelChange.AcceptedTE;
            AcceptMatrix[3, 3] = AcceptFuelChange.AcceptedTE;
            AcceptMatrix[3, 4] = AcceptFuelChange.Accepted;
            //accuracy of width //accuracy of no move (4,0) (4,1) (4,2) (4,3) (4,4)
            AcceptMatrix[4, 0] = AcceptFuelChange.Discard;
            AcceptMatrix[4, 1] = AcceptFuelChange.MorePossibility;
            AcceptMatrix[4, 2] = AcceptFuelChange.Accepted;
            AcceptMatrix[4, 3] = AcceptFuelChange.Accepted;
            AcceptMatrix[4, 4] = AcceptFuelChange.Accepted;
        }

        /// <summary>
        /// Strictest preset: every cell where either grade is 0 is Discard. Accepted appears only
        /// at [2,4], [3,4], [4,2], [4,3] and [4,4]. Row 3 here repeats row 2, so a width grade of 3
        /// gains nothing over a width grade of 2.
        /// </summary>
        private void InitMoveDiscardPrecise()
        {
            AcceptMatrix = new AcceptFuelChange[5, 5];

            //accuracy of width  //accuracy of no move (0,0) (0,1) (0,2) (0,3) (0,4)
            AcceptMatrix[0, 0] = AcceptFuelChange.Discard;
            AcceptMatrix[0, 1] = AcceptFuelChange.Discard;
            AcceptMatrix[0, 2] = AcceptFuelChange.Discard;
            AcceptMatrix[0, 3] = AcceptFuelChange.Discard;
            AcceptMatrix[0, 4] = AcceptFuelChange.Discard;
            //accuracy of width //accuracy of no move (1,0) (1,1) (1,2) (1,3) (1,4)
            AcceptMatrix[1, 0] = AcceptFuelChange.Discard;
            AcceptMatrix[1, 1] = AcceptFuelChange.Discard;
            AcceptMatrix[1, 2] = AcceptFuelChange.Possibility;
            AcceptMatrix[1, 3] = AcceptFuelChange.MorePossibility;
            AcceptMatrix[1, 4] = AcceptFuelChange.MorePossibility;
            //accuracy of width //accuracy of no move (2,0) (2,1) (2,2) (2,3) (2,4)
            AcceptMatrix[2, 0] = AcceptFuelChange.Discard;
            AcceptMatrix[2, 1] = AcceptFuelChange.Possibility;
            AcceptMatrix[2, 2] = AcceptFuelChange.MorePossibility;
            AcceptMatrix[2, 3] = AcceptFuelChange.AcceptedTE;
            AcceptMatrix[2, 4] = AcceptFuelChange.Accepted;
            //accuracy of width //accuracy of no move (3,0) (3,1) (3,2) (3,3) (3,4)
            AcceptMatrix[3, 0] = AcceptFuelChange.Discard;
            AcceptMatrix[3, 1] = AcceptFuelChange.Possibility;
            AcceptMatrix[3, 2] = AcceptFuelChange.MorePossibility;
            AcceptMatrix[3, 3] = AcceptFuelChange.AcceptedTE;
            AcceptMatrix[3, 4] = AcceptFuelChange.Accepted;
            //accuracy of width //accuracy of no move (4,0) (4,1) (4,2) (4,3) (4,4)
            AcceptMatrix[4, 0] = AcceptFuelChange.Discard;
            AcceptMatrix[4, 1] = AcceptFuelChange.MorePossibility;
            AcceptMatrix[4, 2] = AcceptFuelChange.Accepted;
            AcceptMatrix[4, 3] = AcceptFuelChange.Accepted;
            AcceptMatrix[4, 4] = AcceptFuelChange.Accepted;
        }
    }

	/// <summary>
	/// Maps parameter objects to and from the XML document held by the base class. mXmlDoc and
	/// mRootName come from that base class; the root name is put in front of the XPath strings that
	/// are built here.
	/// </summary>
	public class FuelAlgXMLConfig : XMLDocSupport
	{
		#region constructors and destructors
        /// <summary>
        /// Cached groups. Each stays null until Load, the matching Put method, or the first read of
        /// the matching property. The Put methods store the reference they were given, so later
        /// changes to that object are written by Update.
        /// </summary>
        private MainParams mMainParams;
        private AdvancedParams mAdvParams;
        private GradeParams mGradeParams;
        private GradeSummaryParams mGradeSummary;

		/// <summary>
		/// Builds no parameter objects here; the caches stay null until a group is first loaded or
		/// put.
		/// </summary>
		public FuelAlgXMLConfig(String rootName) : base(rootName)
		{
		}

        /// <summary>
        /// Writes the four cached groups back in a fixed order. Each Put method dereferences its
        /// argument, so call Load or all four Put methods first; otherwise a null cache throws
        /// NullReferenceException.
        /// </summary>
        public void Update()
        {
            PutMainParams(mMainParams);
            PutAdvacedParams(mAdvParams);
            PutGradeParams(mGradeParams);
            PutGradeSummary(mGradeSummary);
        }

        /// <summary>
        /// Replaces all four caches with fresh objects read from the document, so objects held by
        /// callers are no longer the ones that Update writes.
        /// </summary>
        public void Load()
        {
            mMainParams = GetMainParams();
            mAdvParams = GetAdvancedParams();
            mGradeParams = GetGreadeParams();
            mGradeSummary = GetGradeSummary();
        }
		#endregion

		#region Put Parameters
		/// <summary>
		/// Writes each field to its fixed path. Floats use fixed-point formats in the pl-PL
		/// culture: with F1, a capacity of 80 is stored as "80,0", and with F3, a level accuracy of
		/// 0.15 is stored as "0,150". Ints and bools go straight to the PutValue overloads.
		/// </summary>
		public void PutMainParams(MainParams mainParams)
		{
            PutValue("/MainParams/Auto", mainParams.AutoParams);
            PutValue("/MainParams/Capacity", mainParams.Capacity.ToString("F1", new CultureInfo("pl-PL")));
            PutValue("/MainParams/MeasureInterval", mainParams.MeasureInterval);
            PutValue("/MainParams/Levels/Accuracy", mainParams.LevelAccuracy.ToString("F3", new CultureInfo("pl-PL")));
            PutValue("/MainParams/Levels/Size", mainParams.LevelSize);
            PutValue("/MainParams/Changes/Points", mainParams.ChangePoints);
            PutValue("/MainParams/Changes/Threshold", mainParams.ChangeThreshold.ToString("F1", new CultureInfo("pl-PL")));
            PutValue("/MainParams/Changes/MinChangeSpeed", mainParams.MinChangeSpeed);
            PutValue("/MainParams/Changes/MaxChangeSpeed", mainParams.MaxChangeSpeed);
            PutValue("/MainParams/Changes/CavityMinSpeed", mainParams.CavityMinSpeed);
            PutValue("/MainParams/Changes/AvgPeripheral", mainParams.AvgPeripheral);
            PutValue("/MainParams/Changes/AvgPerSeconds", mainParams.AvgPerSeconds);
            PutValue("/MainParams/Changes/AveragingData", mainParams.AveragingData);
            PutValue("/MainParams/Changes/AvgDataPoints", mainParams.AvgDataPoints);
            // The power and move filters are always written. The work filter is written only when
            // it is set; when it is null, nothing is written to its paths and the document keeps
            // whatever it already holds there.
            PutPowerFilter(mainParams.PowerFilter);
            PutMoveFilter(mainParams.MoveFilter);
            if (mainParams.WorkFilter != null)
            {
                PutWorkFilter(mainParams.WorkFilter);
            }

            // The cache is updated only after every value has been written, so a PutValue that
            // throws leaves the old cache in place.
            mMainParams = mainParams;
		}

        public void PutAdvacedParams(AdvancedParams advParams)
        {
            // The enum is stored as its integer value ("D" format), and GetAdvancedParams casts
            // that integer back.
            PutValue("/AdvancedParams/SummaryAccuracy", ((int)advParams.SummaryAccuracy).ToString("D"));
            PutValue("/AdvancedParams/BorderTestRange", advParams.BorderTestRange.ToString("F3", new CultureInfo("pl-PL")));
            PutValue("/AdvancedParams/LinesFilter/BreakCount", advParams.BreakCount);
            PutValue("/AdvancedParams/LinesFilter/CommonValue", advParams.CommonValue.ToString("F3", new CultureInfo("pl-PL")));

            mAdvParams = advParams;
        }

        public void PutGradeParams(GradeParams gradeParams)
        {
            PutValue("/GradeParams/GradeAccuracy", ((int)gradeParams.GradeAccuracy).ToString("D"));
            PutValue("/GradeParams/AcceptLinesRate", gradeParams.AcceptLinesRate.ToString("F3", new CultureInfo("pl-PL")));
            PutValue("/GradeParams/SpeedDisturbed", gradeParams.SpeedDisturbed.ToString("F3", new CultureInfo("pl-PL")));
            PutValue("/GradeParams/ValueError", gradeParams.ValueError.ToString("F3", new CultureInfo("pl-PL")));
            PutValue("/GradeParams/MaxValueError", gradeParams.MaxValueError.ToString("F3", new CultureInfo("pl-PL")));
            PutValue("/GradeParams/TimeAccuracy", gradeParams.TimeAccuracy.ToString("F3", new CultureInfo("pl-PL")));
            PutValue("/GradeParams/ValueErrorALR", gradeParams.ValueErrorALR.ToString("F3", new CultureInfo("pl-PL")));

            mGradeParams = gradeParams;
        }

        public void PutGradeSummary(GradeSummaryParams gradeSumm)
        {
            // Both enums are stored as integers; GetGradeSummary reads them back at the same
            // paths.
            PutValue("/SummaryGradeParams/MovePriority", (int)gradeSumm.MovePriority);
            PutValue("/SummaryGradeParams/GradeMatrix/MatrixType", (int)gradeSumm.Type);
            // The matrix is built as child elements under SummaryGradeParams instead of through
            // PutValue.
            XmlNode node = mXmlDoc.SelectSingleNode(mRootName + "/SummaryGradeParams");
            //put result matrix
            XmlElement element = mXmlDoc.CreateElement("GradeMatrix");

            // The layout is GradeMatrix, then WidthMove grade="t", then NoMove grade="i" holding
            // the cell's integer value. For example, cell [2,3] of the Symetric preset becomes the
            // NoMove element with grade="3" inside the WidthMove element with grade="2", and its
            // text is the integer of AcceptedTE. The bounds of 5 are fixed, so AcceptMatrix must
            // be at least 5x5.
            for (int t = 0; t < 5; t++)
            {
                XmlElement element1 = mXmlDoc.CreateElement("WidthMove");
                XmlAttribute xAtt = mXmlDoc.CreateAttribute("grade");
                xAtt.Value = t.ToString();
                element1.Attributes.Append(xAtt);
                
                for (int i = 0; i < 5; i++)
                {
                    XmlElement element2 = mXmlDoc.CreateElement("NoMove");
                    xAtt = mXmlDoc.CreateAttribute("grade");
                    xAtt.Value = i.ToString();
                    element2.Attributes.Append(xAtt);
                    // "D" turns the enum into its decimal integer, which GetGradeSummary parses
                    // with int.Parse.
                    element2.InnerText = gradeSumm.AcceptMatrix[t, i].ToString("D");
                    element1.AppendChild(element2);
                }
                element.AppendChild(element1);
            }
            node.AppendChild(element);

            mGradeSummary = gradeSumm;
        }

		/// <summary>
		/// MoveValue uses the culture's general format with no fixed digit count, unlike the F1 to
		/// F3 formats used for the other floats.
		/// </summary>
		private void PutMoveFilter(MoveFilter filter)
		{
            PutValue("/MainParams/Filters/MoveFilter/MoveId", filter.MoveParamId);
            PutValue("/MainParams/Filters/MoveFilter/IsBinary", filter.MoveBinary);
            PutValue("/MainParams/Filters/MoveFilter/MoveValue", filter.MoveValue.ToString(new CultureInfo("pl-PL")));
            PutValue("/MainParams/Filters/MoveFilter/MoveParamType", ((int)filter.ParamType).ToString("D"));
		}

		private void PutPowerFilter(PowerFilter filter)
		{
            PutValue("/MainParams/Filters/PowerFilter/VoltageId", filter.VoltageId);
            PutValue("/MainParams/Filters/PowerFilter/VoltageLevel", filter.VoltageLevel.ToString("F1", new CultureInfo("pl-PL")));
		}

        /// <summary>
        /// WorkValue is kept to two decimals and WorkTime to three, so finer values are rounded
        /// when they are saved.
        /// </summary>
        private void PutWorkFilter(WorkFilter filter)
        {
            PutValue("/MainParams/Filters/WorkFilter/WorkId", filter.WorkParamId);
            PutValue("/MainParams/Filters/WorkFilter/IsBinary", filter.WorkBinary);
            PutValue("/MainParams/Filters/WorkFilter/WorkValue", filter.WorkValue.ToString("F2", new CultureInfo("pl-PL")));
            PutValue("/MainParams/Filters/WorkFilter/WorkParamType", ((int)filter.ParamType).ToString("D"));
            PutValue("/MainParams/Filters/WorkFilter/WorkTime", filter.WorkTime.ToString("F3", new CultureInfo("pl-PL")));
        }

        /// <summary>
        /// The second argument to GetValue selects the bool, double or int overload for each path.
        /// Double results are narrowed to float for the float fields, so the precision is float
        /// precision.
        /// </summary>
        private MainParams GetMainParams()
        {
            bool auto = GetValue("/MainParams/Auto", true);
            float capacity = (float)GetValue("/MainParams/Capacity", 0.0);
            int measureInterval = GetValue("/MainParams/MeasureInterval", 0);
            // Capacity, interval and the auto flag go through the constructor; every other field
            // is assigned afterwards.
            MainParams mainParams = new MainParams(capacity, measureInterval, auto);
            mainParams.LevelAccuracy = (float)GetValue("/MainParams/Levels/Accuracy", 0.15);
            mainParams.LevelSize = GetValue("/MainParams/Levels/Size", 10);
            mainParams.ChangePoints = GetValue("/MainParams/Changes/Points", 4);
            mainParams.ChangeThreshold = (float)GetValue("/MainParams/Changes/Threshold", 10.0);
            mainParams.MinChangeSpeed = GetValue("/MainParams/Changes/MinChangeSpeed", 10);
            mainParams.MaxChangeSpeed = GetValue("/MainParams/Changes/MaxChangeSpeed", 120);
            mainParams.CavityMinSpeed = GetValue("/MainParams/Changes/CavityMinSpeed", 1);
            mainParams.AvgPeripheral = GetValue("/MainParams/Changes/AvgPeripheral", false);
            mainParams.AvgPerSeconds = GetValue("/MainParams/Changes/AvgPerSeconds", 0);
            mainParams.AveragingData = GetValue("/MainParams/Changes/AveragingData", false);
            mainParams.AvgDataPoints = GetValue("/MainParams/Changes/AvgDataPoints", 16);
            // GetWorkFilter always returns a new object, so after Load the work filter is never
            // null and Update always writes the WorkFilter nodes, even if the document had none
            // before.
            mainParams.PowerFilter = GetPowerFilter();
            mainParams.MoveFilter = GetMoveFilter();
            mainParams.WorkFilter = GetWorkFilter();

            return mainParams;
        }

        private MoveFilter GetMoveFilter()
        {
            MoveFilter filter = new MoveFilter();
            filter.MoveParamId = GetValue("/MainParams/Filters/MoveFilter/MoveId", 0);
            filter.MoveValue = (float)GetValue("/MainParams/Filters/MoveFilter/MoveValue", 0.0);
            // The stored integer is cast to ParamTypes without a range check, so a number with no
            // named member is kept as it is.
            filter.ParamType = (ParamTypes)GetValue("/MainParams/Filters/MoveFilter/MoveParamType", 0);

            return filter;
        }

        private PowerFilter GetPowerFilter()
        {
            PowerFilter powerFilter = new PowerFilter();
            powerFilter.VoltageId = GetValue("/MainParams/Filters/PowerFilter/VoltageId", 0);
            powerFilter.VoltageLevel = (float)GetValue("/MainParams/Filters/PowerFilter/VoltageLevel", 0.0);

            return powerFilter;
        }

        private WorkFilter GetWorkFilter()
        {
            WorkFilter workFilter = new WorkFilter();
            workFilter.WorkParamId = GetValue("/MainParams/Filters/WorkFilter/WorkId", 0);
            workFilter.WorkValue = (float)GetValue("/MainParams/Filters/WorkFilter/WorkValue", 0.0);
            workFilter.ParamType = (ParamTypes)GetValue("/MainParams/Filters/WorkFilter/WorkParamType", 0);
            workFilter.WorkTime = (float)GetValue("/MainParams/Filters/WorkFilter/WorkTime", 0.25);
           
            return workFilter;
        }

        private AdvancedParams GetAdvancedParams()
        {
            // The accuracy is read as an int and cast to AggAccuracy before construction, with no
            // check that the value is defined.
            AdvancedParams advParams =  new AdvancedParams((AggAccuracy)GetValue("/AdvancedParams/SummaryAccuracy", 0));
            advParams.BorderTestRange = (float)GetValue("/AdvancedParams/BorderTestRange", 0.2);
            advParams.BreakCount = GetValue("/AdvancedParams/LinesFilter/BreakCount", 2);
            advParams.CommonValue = (float)GetValue("/AdvancedParams/LinesFilter/CommonValue", 0.125);

            return advParams;
        }

        /// <summary>
        /// Mirrors PutGradeParams field by field; each value is read back as a double and narrowed
        /// to float.
        /// </summary>
        private GradeParams GetGreadeParams()
        {
            GradeParams gradeParams = new GradeParams((AggAccuracy)GetValue("/GradeParams/GradeAccuracy", 0));
            gradeParams.AcceptLinesRate = (float)GetValue("/GradeParams/AcceptLinesRate", 0.7);
            gradeParams.SpeedDisturbed = (float)GetValue("/GradeParams/SpeedDisturbed", 0.35);
            gradeParams.ValueError = (float)GetValue("/GradeParams/ValueError", 0.125);
            gradeParams.MaxValueError = (float)GetValue("/GradeParams/MaxValueError", 0.5);
            gradeParams.TimeAccuracy = (float)GetValue("/GradeParams/TimeAccuracy", 0.075);
            gradeParams.ValueErrorALR = (float)GetValue("/GradeParams/ValueErrorALR", 0.8);

            return gradeParams;
        }

        private GradeSummaryParams GetGradeSummary()
        {
            // Starts from the blank UserDefined table. Type is then set directly and InitMatrix is
            // not called, so the stored type never rebuilds the preset. Cells come only from
            // NoMove nodes, and any cell without a node keeps default(AcceptFuelChange).
            GradeSummaryParams gradeSummaryParams = new GradeSummaryParams();
            gradeSummaryParams.MovePriority = (MovePriorityType)GetValue("/SummaryGradeParams/MovePriority", 1);
            gradeSummaryParams.Type = (MatrixType)GetValue("/SummaryGradeParams/GradeMatrix/MatrixType", 0);
            // Uses the same root-prefixed path that PutGradeSummary writes to. If no matrix has
            // been stored, the list is empty and the blank table is returned.
            XmlNodeList nodes = mXmlDoc.SelectNodes(mRootName + "/SummaryGradeParams/GradeMatrix/WidthMove");
            foreach (XmlNode nod in nodes)
            {  
                //accuracy of width
                int accWidth = int.Parse(nod.Attributes["grade"].Value);
                // Every child of a WidthMove node must be an element that has a grade attribute
                // and integer text. A missing attribute throws NullReferenceException, text that
                // is not a number throws FormatException, and a grade outside 0 to 4 throws
                // IndexOutOfRangeException.
                XmlNodeList commandos = nod.ChildNodes;
                foreach (XmlNode node in commandos)
                {
                    //accuracy of no move
                    int accNoMove = int.Parse(node.Attributes["grade"].Value);
                    //factor to accept
                    int factorToAccept = int.Parse(node.InnerText);

                    // The cast does not check that the integer names an AcceptFuelChange member,
                    // and a repeated grade pair simply overwrites the cell set earlier.
                    gradeSummaryParams.AcceptMatrix[accWidth, accNoMove] = (AcceptFuelChange)factorToAccept;
                }
            }

            return gradeSummaryParams;
        }
		#endregion

		#region Properties
        /// <summary>
        /// Reads the group from the document only while the cache is null. The cache is then kept
        /// until Load or PutMainParams replaces it, so later changes made directly to the document
        /// are not seen here.
        /// </summary>
        public MainParams MainParameters
        {
            get
            {
                if (mMainParams != null)
                {
                    return mMainParams;
                }
                else
                {
                    mMainParams = GetMainParams();
                    return mMainParams;
                }
            }
        }

        /// <summary>
        /// Lazy read with the same caching rule as MainParameters.
        /// </summary>
        public AdvancedParams AdvancedParameters
        {
            get
            {
                if (mAdvParams != null)
                {
                    return mAdvParams;
                }
                else
                {
                    mAdvParams = GetAdvancedParams();
                    return mAdvParams;
                }
            }
        }

        /// <summary>
        /// Lazy read with the same caching rule as MainParameters.
        /// </summary>
        public GradeParams GreadeParameters
        {
            get
            {
                if (mGradeParams != null)
                {
                    return mGradeParams;
                }
                else
                {
                    mGradeParams = GetGreadeParams();
                    return mGradeParams;
                }
            }
        }

        /// <summary>
        /// Lazy read. Once cached, edits to the returned object's matrix go back into the document
        /// only through Update or PutGradeSummary.
        /// </summary>
        public GradeSummaryParams GradeSummary
        {
            get
            {
                if (mGradeSummary != null)
                {
                    return mGradeSummary;
                }
                else
                {
                    mGradeSummary = GetGradeSummary();
                    return mGradeSummary;
                }
            }
        }

        /// <summary>
        /// Returns the root node's markup, including the node itself. It gives an empty string
        /// instead of null when there is no document or the root path matches nothing.
        /// </summary>
        public String XmlConfguration
        {
            get
            {
                if (mXmlDoc != null)
                {
                    XmlNode node = mXmlDoc.SelectSingleNode(mRootName);

                    if (node != null)
                    {
                        return node.OuterXml;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
        }

		#endregion
	}
}
