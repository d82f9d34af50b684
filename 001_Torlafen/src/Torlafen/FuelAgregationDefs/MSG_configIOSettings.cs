using System;

namespace Torlafen.FuelAgregationDefs
{
    public class MoveFilter
    {
        public int MoveParamId; //Numer parametru odpowiedzialnego za wykrycie ruchu.
        public float MoveValue; //Wartość parametru, po przekroczeniu której stwierdzany jest ruch.
        public DataTypes.ParamTypes ParamType;

        public MoveFilter()
        { }

        public MoveFilter(int id, DataTypes.ParamTypes type, float value)
        {
            MoveParamId = id;
            ParamType = type;
            MoveValue = value;
        }

        /// <summary>
        /// True for parameter types that are on/off, where movement is a state rather than a value
        /// crossing MoveValue.
        /// </summary>
        public bool MoveBinary
        {
            get
            {
                return (
                    (ParamType == DataTypes.ParamTypes.Binary ||
                     ParamType == DataTypes.ParamTypes.Ignition ||
                     ParamType == DataTypes.ParamTypes.MoveBinary ||
                     ParamType == DataTypes.ParamTypes.Crash)
                    );
            }
        }
    }

    public class WorkFilter
    {
        public int WorkParamId; //Numer parametru odpowiedzialnego za wykrycie pracy.
        public float WorkValue; //Wartość parametru, po przekroczeniu której stwierdzana jest praca.
        public DataTypes.ParamTypes ParamType;
        public float WorkTime;  //Czas opóźnienia detekcji pracy.

        public WorkFilter()
        { }
        public WorkFilter(int id, DataTypes.ParamTypes type, float value, float wtime)
        {
            WorkParamId = id;
            ParamType = type;
            WorkValue = value;
            WorkTime = wtime;
        }

        public bool WorkBinary
        {
            get
            {
                return (
                    (ParamType == DataTypes.ParamTypes.Binary ||
                     ParamType == DataTypes.ParamTypes.Ignition ||
                     ParamType == DataTypes.ParamTypes.MoveBinary ||
                     ParamType == DataTypes.ParamTypes.Crash)
                    );
            }
        }
    }

    /// <summary>
    /// Definicja filtra napięcia zasilania.
    /// </summary>
    public class PowerFilter
    {
        public int VoltageId;
        public float VoltageLevel;

        public PowerFilter()
        { }

        public PowerFilter(int id, float level)
        {
            VoltageId = id;
            VoltageLevel = level;
        }
    }

    /// <summary>
    /// Zestaw głównych parametrów wyliczanych z wielkości czujnika.
    /// </summary>
    public class MainParams
    {
        bool mAutoParams;
        float mCapacity;
        int mMeasureInterval;
        float mLevelAccuracy;
        int mLevelSize;
        int mChangePoints;
        float mChangeThreshold;
        int mCavityMinSpeed;
        int mMinChangeSpeed;
        int mMaxChangeSpeed;
        bool mAvgPeripheral;
        int mAvgPerSeconds;
        PowerFilter mPowerFilter;
        MoveFilter mMoveFilter;
        WorkFilter mWorkFilter;
        bool mAveragingData;
        int mAvgDataPoints;

        /// <summary>
        /// Only marks the parameters as automatic. Capacity and the derived values stay zero until
        /// SetParams is called.
        /// </summary>
        public MainParams()
        {
            mAutoParams = true;
        }
        public MainParams(float capacity, int measInterval, bool autoParams)
        {
            SetParams(capacity, measInterval, autoParams);
        }

        /// <summary>
        /// Definiuje główne parametry urządzenia skonfigurowanego z peryferiami analogowymi.
        /// </summary>
        /// 
        /// <param name="capacity">W przypadku peryferiów analogowych oznacza pojemność zbiornika 
        /// w I. W przypadku czujnika cyfrowego oznacza długość czujnika w [mm].</param>
        /// 
        /// <param name="measInterval">Interwał pomiaru czujnika, w sekundach.</param>
        public void SetParams(float capacity, int measInterval, bool autoParams)
        {
            if (autoParams)
                SetupAutoParams(capacity, measInterval);
            else
            {
                mAutoParams = autoParams;
                mCapacity = capacity;
                mMeasureInterval = measInterval;
            }
        }

        /// <summary>
        /// Oblicza parametry automatyczne na podstawie pojemności zbiornika 
        /// i interwału pomiaru. Zgodnie z ID: 
        /// SSW_Firmware_Config_ParametryOperacji_20110901
        /// SSW_Firmware_Tankowania_v1.0_20110630
        /// </summary>
        /// <param name="capacity">Pojemność baku w litrach.</param>
        /// <param name="measInterval">Interwał pomiaru w sekundach.</param>
        private void SetupAutoParams(float capacity, int measInterval)
        {
            mAutoParams = true;
            mCapacity = capacity;
            mMeasureInterval = measInterval;
            ///uznaję, że punkt to jeden pomiar.
            ///wprowadzam bufor pomiarów
            ///bufor ma N punktów
            ///N' - tyle punktów (wyuśrednionych) ggwarantuje dokładność poziomu odczytana z dokumentacji SSW
            ///N'' - tyle niewyuśrednionych punktów potrzeba do utworzenia jednego punktu wyuśrednionego 
            if (mMeasureInterval <= 5)
            {
                mLevelSize = 12;
                mChangePoints = 5; //N' = 3, N'' = 4
            }
            else if (mMeasureInterval <= 15)
            {
                mLevelSize = 8;
                mChangePoints = 4; //N' = 2, N'' = 4
            }
            else if (mMeasureInterval <= 30)
            {
                mLevelSize = 6; 
                mChangePoints = 3; //N' = 1, N'' = 6
            }
            else
            {
                mLevelSize = 6; 
                mChangePoints = 2; //N' = 1, N'' = 6
            }

            // Threshold is 10 % of capacity rounded, capped at 80. For example, 300 l gives
            // round(30.5) = 30 (banker's rounding), and 1000 l gives 100, which is capped to 80.
            int th = (int)System.Math.Round(mCapacity * 0.1f + 0.5f, 0);
            th = th > 80 ? 80 : th; //ograniczam próg zmian z uwagi na oszczędność miejsca na zapis zdarzeń i bufora niezapisanych punktów.
            mChangeThreshold = th;
            // Integer division steps the accuracy. For example, 600 l at a 10 s interval gives 0.1
            // + 2*0.05 + 2*0.05 = 0.3.
            mLevelAccuracy = 0.1f + ((int)mCapacity / 300 * 0.05f) + (mMeasureInterval / 5 * 0.05f);
            mCavityMinSpeed = 1;
            mMinChangeSpeed = 10;
            mMaxChangeSpeed = 120;
            // For example, a 5 s interval uses 12 points, so averaging covers 60 s.
            mAvgPerSeconds = mMeasureInterval * mLevelSize;
            mAvgPeripheral = true;
            mAveragingData = false;
            mAvgDataPoints = 16;
        }

        public bool AutoParams
        {
            get { return mAutoParams; }
        }

        /// <summary>
        /// Pojemność zbiornika w [l].
        /// </summary>
        public float Capacity
        {
            get { return mCapacity; }
            set { mCapacity = value; }
        }

        /// <summary>
        /// Interwał pomiaru IO w sekundach.
        /// </summary>
        public int MeasureInterval
        {
            get { return mMeasureInterval; }
            set { mMeasureInterval = value; }
        }

        /// <summary>
        /// Dokładność poziomu paliwa w % 
        /// (niedostępne obecnie).
        /// </summary>
        public float LevelAccuracy
        {
            get { return mLevelAccuracy; }
            set
            {
                // Any setter that changes a value drops the auto flag. Writing the same value
                // keeps it, so AutoParams shows whether the values still match the computed ones.
                mAutoParams = (mLevelAccuracy == value) && mAutoParams;
                mLevelAccuracy = value;
            }
        }

        /// <summary>
        /// Wielkość okna pomiarowego - ilość kolejnych pomiarów służych do określenia stałości poziomu.
        /// </summary>
        public int LevelSize
        {
            get { return mLevelSize; }
            set
            {
                mAutoParams = (mLevelSize == value) && mAutoParams ;
                mLevelSize = value;
            }
        }

        /// <summary>
        /// Minimalna ilość pomiarów, dla której lewel został ustalony, by ogłosić zdarzenie zbyt wielu zmian.
        /// </summary>
        public int ChangePoints
        {
            get { return mChangePoints; }
            set
            {
                mAutoParams = (mChangePoints == value) && mAutoParams;
                mChangePoints = value;
            }
        }

        /// <summary>
        /// Wartość różnicy poziomu poniżej której lewel jest stabilny.
        /// </summary>
        public float ChangeThreshold
        {
            get { return mChangeThreshold; }
            set
            {
                mAutoParams = (mChangeThreshold == value) && mAutoParams;
                mChangeThreshold = value;
            }
        }

        /// <summary>
        /// Minimalna, wykrywalna prędkość zmiany w [l/h]
        /// </summary>
        public int CavityMinSpeed
        {
            get { return mCavityMinSpeed; }
            set
            {
                mAutoParams = (mCavityMinSpeed == value) && mAutoParams;
                mCavityMinSpeed = value;
            }
        }

        /// <summary>
        /// Minimalna prędkość zmiany w [l/h] do wykrycia
        /// </summary>
        public int MinChangeSpeed
        {
            get { return mMinChangeSpeed; }
            set
            {
                mAutoParams = (mMinChangeSpeed == value) && mAutoParams;
                mMinChangeSpeed = value;
            }
        }

        /// <summary>
        /// Maksymalna prędkość zmiany w [l/h] do wykrycia.
        /// </summary>
        public int MaxChangeSpeed
        {
            get { return mMaxChangeSpeed; }
            set
            {
                mAutoParams = (mMaxChangeSpeed == value) && mAutoParams;
                mMaxChangeSpeed = value;
            }
        }

        /// <summary>
        /// Określa, czy obciążać czas wykryć zmian stanów czujników na podstawie stanu zapłonu.
        /// </summary>
        public bool AvgPeripheral
        {
            get { return mAvgPeripheral; }
            set
            {
                mAutoParams = (mAvgPeripheral == value) && mAutoParams;
                mAvgPeripheral = value;
            }
        }

        /// <summary>
        /// Czas uśredniania danych w [s]
        /// </summary>
        public int AvgPerSeconds
        {
            get { return mAvgPerSeconds; }
            set
            {
                mAutoParams = (mAvgPerSeconds == value) && mAutoParams;
                mAvgPerSeconds = value;
            }
        }

        public PowerFilter PowerFilter
        {
            get { return mPowerFilter; }
            set { mPowerFilter = value; }
        }

        public MoveFilter MoveFilter
        {
            get { return mMoveFilter; }
            set { mMoveFilter = value; }
        }

        public WorkFilter WorkFilter
        {
            get { return mWorkFilter; }
            set { mWorkFilter = value; }
        }

        public bool AveragingData
        {
            get { return mAveragingData; }
            set { mAveragingData = value; }
        }

        public int AvgDataPoints
        {
            get { return mAvgDataPoints; }
            set { mAvgDataPoints = value; }
        }
    }

    /// <summary>
    /// Zestaw zaawansowanych parametrów do sumowania, nieopisany w WP295.01-02-1283 - 
    /// żywienie na wyrost
    /// </summary>
    public class AdvancedParams
    {
        AggAccuracy mSumAccuracy;
        float mBorderTestRange;
        float mCommonValue;
        int mBreakCount;

        /// <summary>
        /// Ustawia domyślne parametry zaawansowane (bez ustalania dokładności).
        /// </summary>
        public AdvancedParams()
        {
            mSumAccuracy = AggAccuracy.Other;
        }

        public AdvancedParams(AggAccuracy sumAccuracy)
        {
            SetAccuracy(sumAccuracy);
        }

        public void SetAccuracy(AggAccuracy sumAccuracy)
        {
            mSumAccuracy = sumAccuracy;
            if (mSumAccuracy != AggAccuracy.Other)
                SetupAdvParams();
        }

        /// <summary>
        /// Presets for Low, Medium and Hight. Any other value throws, and SetAccuracy only calls
        /// this when the value is not Other.
        /// </summary>
        private void SetupAdvParams()
        {
            switch (mSumAccuracy)
            {
                case AggAccuracy.Low:
                    mBorderTestRange = 0.2f;
                    mBreakCount = 3;
                    mCommonValue = 0.125f;
                    break;
                case AggAccuracy.Medium:
                    mBorderTestRange = 0.1f;
                    mBreakCount = 2;
                    mCommonValue = 0.1f;
                    break;
                case AggAccuracy.Hight:
                    mBorderTestRange = 0.05f;
                    mBreakCount = 1;
                    mCommonValue = 0.075f;
                    break;
                default:
                    throw new System.Exception("Dokładność sumowania nie jest obsługiwana");
            }
        }

        public AggAccuracy SummaryAccuracy
        {
            get { return mSumAccuracy; }
        }

        /// <summary>
        /// Wartość zbliżenia na granicy określona przez LR w drugim prefiltrze 
        /// wykrywajacym ciągłość pomiaru.
        /// </summary>
        public float BorderTestRange
        {
            get { return mBorderTestRange; }
            set
            {
                // Writing a different value moves the preset to Other, so SummaryAccuracy no
                // longer describes these numbers.
                mSumAccuracy = mBorderTestRange == value ? mSumAccuracy : AggAccuracy.Other;
                mBorderTestRange = value;
            }
        }

        /// <summary>
        /// Wartość współczynnika wykorzystywana zarówno w trzecim prefiltrze 
        /// jak i do weryfikacji końcowej.
        /// </summary>
        public float CommonValue
        {
            get { return mCommonValue; }
            set
            {
                mSumAccuracy = mCommonValue == value ? mSumAccuracy : AggAccuracy.Other;
                mCommonValue = value;
            }
        }

        /// <summary>
        /// Ilość różnych od sobie kolejnych pomiarów kwalifikujaca zsumowanie do podziału.
        /// </summary>
        public int BreakCount
        {
            get { return mBreakCount; }
            set
            {
                mSumAccuracy = mBreakCount == value ? mSumAccuracy : AggAccuracy.Other;
                mBreakCount = value;
            }
        }
    }

    /// <summary>
    /// Zestaw parametrów do oceny sumy, nieopisany w WP295.01-02-1283 - żywienie na wyrost
    /// </summary>
    public class GradeParams
    {
        AggAccuracy mGradeAccuracy;
        float mAcceptLinesRate;
        float mSpeedDisturbed;
        float mValueError;
        float mMaxValueError;
        float mTimeAccuracy;
        float mValueErrorALR;

        public GradeParams()
        {
            mGradeAccuracy = AggAccuracy.Other;
        }

        public GradeParams(AggAccuracy grade)
        {
            SetGrade(grade);
        }

        public void SetGrade(AggAccuracy grade)
        {
            mGradeAccuracy = grade;
            if (mGradeAccuracy != AggAccuracy.Other)
                SetupGradeParams();
        }

        /// <summary>
        /// Presets per grade. Stricter grades raise AcceptLinesRate and lower the error limits,
        /// while TimeAccuracy grows. Any value other than the three presets throws.
        /// </summary>
        private void SetupGradeParams()
        {
            switch (mGradeAccuracy)
            {
                case AggAccuracy.Low:
                    mAcceptLinesRate = 0.7f;
                    mSpeedDisturbed = 0.35f;
                    mTimeAccuracy = 0.075f;
                    mValueError =  0.15f;
                    mMaxValueError = 0.5f;
                    mValueErrorALR = 0.8f;
                    break;
                case AggAccuracy.Medium:
                    mAcceptLinesRate = 0.8f;
                    mSpeedDisturbed = 0.25f;
                    mTimeAccuracy = 0.25f;
                    mValueError =  0.1f;
                    mMaxValueError = 0.4f;
                    mValueErrorALR = 0.85f;
                    break;
                case AggAccuracy.Hight:
                    mAcceptLinesRate = 0.9f;
                    mSpeedDisturbed = 0.15f;
                    mTimeAccuracy = 0.5f;
                    mValueError =  0.05f;
                    mMaxValueError = 0.3f;
                    mValueErrorALR = 0.9f;
                    break;
                default:
                    throw new System.Exception("Dokładność oceny pomiaru nie jest obsługiwana");
            }
        }

        /// <summary>
        /// Dokładność tworzenia punktów.
        /// </summary>
        public AggAccuracy GradeAccuracy
        {
            get { return mGradeAccuracy; }
        }

        /// <summary>
        /// Próg zliczania przyszłego punktu s.
        /// </summary>
        public float AcceptLinesRate
        {
            get { return mAcceptLinesRate; }
            set
            {
                // Writing a different value moves the grade to Other, so GradeAccuracy no longer
                // matches these numbers.
                mGradeAccuracy = mAcceptLinesRate == value ? mGradeAccuracy : AggAccuracy.Other;
                mAcceptLinesRate = value;
            }
        }

        /// <summary>
        /// Try szybkości wykluczający z gradacji punktu s.
        /// </summary>
        public float SpeedDisturbed
        {
            get { return mSpeedDisturbed; }
            set
            {
                mGradeAccuracy = mSpeedDisturbed == value ? mGradeAccuracy : AggAccuracy.Other;
                mSpeedDisturbed = value;
            }
        }

        /// <summary>
        /// Błąd wartości ALR
        /// </summary>
        public float ValueError
        {
            get { return mValueError; }
            set
            {
                mGradeAccuracy = mValueError == value ? mGradeAccuracy : AggAccuracy.Other;
                mValueError = value;
            }
        }

        /// <summary>
        /// Maksymalny dopuszczalny błąd wartości ALR
        /// </summary>
        public float MaxValueError
        {
            get { return mMaxValueError; }
            set
            {
                mGradeAccuracy = mMaxValueError == value ? mGradeAccuracy : AggAccuracy.Other;
                mMaxValueError = value;
            }
        }

        /// <summary>
        /// Dokładność limitu czasu
        /// </summary>
        public float TimeAccuracy
        {
            get { return mTimeAccuracy; }
            set
            {
                mGradeAccuracy = mTimeAccuracy == value ? mGradeAccuracy : AggAccuracy.Other;
                mTimeAccuracy = value;
            }
        }

        /// <summary>
        /// Dopuszczalny błąd wartości ALR
        /// </summary>
        public float ValueErrorALR
        {
            get { return mValueErrorALR; }
            set
            {
                mGradeAccuracy = mValueErrorALR == value ? mGradeAccuracy : AggAccuracy.Other;
                mValueErrorALR = value;
            }
        }
    }
}
