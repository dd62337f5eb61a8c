using System;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using FenveVo;

namespace FenveVo
{
    /// <summary>
    /// Calculator options with their defaults. SaveSettings and ReadSettings persist them as a text
    /// file with one value per line.
    /// </summary>
    public class CalculatorSettings
    {
        /// <summary>
        /// defines the unit system for newly created data values. This doesn't affect already existing data values.
        /// </summary>
        public Enums.UnitSystems UnitSystem = Enums.UnitSystems.English;

        /// <summary>
        /// determines the mechanism by which the number of displayed digits after the decimal point will be determined
        /// </summary>
        public Enums.DisplayPrecisionMethods PrecisionMethod = Enums.DisplayPrecisionMethods.DecimalPlaces;

        /// <summary>
        /// the fixed number of digits after the decimal point used to format the x value
        /// when PrecisionMethod equals DisplayPrecisionMethods.DecimalPlaces
        /// </summary>
        public int PrecisionDecimalPlaces = 4;

        public int PrecisionDecimalThreshold = 6;

        /// <summary>
        /// the number of significant digits to display
        /// when PrecisionMethod equals DisplayPrecisionMethods.SignificantFigures
        /// </summary>
        public int PrecisionSigFigs = 6;

        public int PrecisionSigFigThreshold = 6;

        public bool DisplayFeetInchesAsDecimal = true;

        public bool DisplayHoursMinsSecsAsDecimal = true;

        public bool DisplayDegreesAsDecimal = true;

        public bool DisplayNumbersAsDecimal = true;

        public bool DisplayOtherUnitsAsDecimal = true;

        public bool DisplayMillisecondsOnTimeValues = false;
        public bool DisplayMillisecondsOnDegreesValues = false;

        public bool AppendToTopOfTape = true;

        /// <summary>
        /// when true, the calculator will prompt with a message box before clears are executed
        /// </summary>
        public bool ConfirmClears = true;

        public int FractionDenominator = 16;

        /// <summary>
        /// see FractionDenominator, except this applies to all non-english unit types
        /// </summary>
        public int OtherFractionDenominator = 1000;

        /// <summary>
        /// remaps the x value unit back to the default when it is cleared
        /// </summary>
        public bool ResetUnitToDefaultOnClear = false;

        public bool RPNMode = false;

        #region general properties

        public bool UseLCD = true;
        public Enums.Solvers DefaultSolver = Enums.Solvers.TriangleRight;

        /// <summary>
        /// The mini keypad is a set of small buttons at the right side of the display which are used to abridge key sequences.
        /// This array marks which buttons should be shown and which ones should not.
        /// </summary>
        public bool[] DisplayMiniKeypad = new bool[] { true, false, false, false, false, false, false, false, false, false, false };
        public bool Keyclick = true;
        #endregion
        #region quick picks
        public const byte quickPickCount = 16;
        /// <summary>
        /// Counts per settings instance and is never saved, so it starts again at 0 in each run.
        /// </summary>
        private double lastKey = 0;
        public string GetUniqueKey()
        {
            // The counter keeps two calls within the same clock tick apart. The key is digits
            // only: the counter, then the tick count, for example "1" followed by the ticks.
            lastKey++;
            return lastKey.ToString() + DateTime.Now.Ticks.ToString();
        }
        /// <summary>
        /// quick pick quantity types
        /// </summary>
        public string[] quickPickQTs = {"Length", "Area", "Angle", "Temperature", "Length", "Volume", "Angle", "Temperature", "Length", "Volume", "Mass", "Temperature", "Length", "Volume", "Mass", "Number"};

        /// <summary>
        /// quick pick units 
        /// </summary>
        public string[] quickPickUnits = {"in", "ft^2^", "deg", "°F", "ft", "ft^3^", "rad", "°C", "yd", "yd^3^", "lb", "K", "m", "m^3^", "kg", "DEC"};
        #endregion
        #region misc properties
        /// <summary>
        /// gets whether the given selected unit should be formatted with the decimal form, given the current settings.
        /// </summary>
        /// <returns>the decimal preference</returns>
        public bool GetInitDecimalDisplayForNewDV()
        {
            // Any exception on the way to the X value's unit symbol gives decimal display.
            try
            {
                return GetInitDecimalDisplayForNewDV(App.MainDisplay.XValue.UnitDefinition.Symbol);
            }
            catch
            {
                return true;
            }
        }
        /// <summary>
        /// gets whether the given selected unit should be formatted with the decimal form, given the current settings.
        /// </summary>
        /// <param name="units">string symbol of the unit type to be checked</param>
        /// <returns>the decimal preference</returns>
        public bool GetInitDecimalDisplayForNewDV(string units)
        {
            bool decimals = true;

            // Matching ignores case, so "DEC" and "dec" take the same branch. A null symbol throws
            // here; the parameterless overload catches that.
            switch (units.ToLower())
            {
                // Number bases always get decimal display, and no setting changes that.
                case "hex":
                case "bin":
                case "oct":
                    decimals = true;
                    break;
                case "dec":
                    decimals = DisplayNumbersAsDecimal;
                    break;
                case "ft":
                case "in":
                    decimals = DisplayFeetInchesAsDecimal;
                    break;
                case "deg":
                    decimals = DisplayDegreesAsDecimal;
                    break;
                case "hr":
                case "min":
                case "s":
                    decimals = DisplayHoursMinsSecsAsDecimal;
                    break;
                // Every symbol not listed, for example "rad", follows DisplayOtherUnitsAsDecimal.
                default:
                    decimals = DisplayOtherUnitsAsDecimal;
                    break;
            }
            return decimals;
        }
        #endregion
        public bool RemoveZeroInches = false;
        public bool ShutDownOnHide = false;
        public bool Use16KeyEntryMode = true;
        public Enums.Solvers DefaultFinancial = Enums.Solvers.TipCalculator;
        public Enums.Solvers DefaultEstimator = Enums.Solvers.EstimatorBlocks;
        /// <summary>
        /// Taken from the current region when the settings object is created, for example "USD"
        /// where that region is the United States. A saved file replaces it.
        /// </summary>
        public string DefaultCurrencyCode = RegionInfo.CurrentRegion.ISOCurrencySymbol;
        /// <summary>
        /// DateTime.MinValue means no exchange rate update has been recorded.
        /// </summary>
        public DateTime LastExchangeRateUpdateDate = DateTime.MinValue;
        /// <summary>
        /// reads the property values that SaveSettings wrote, line for line; values missing from
        /// an older (shorter) file keep their defaults
        /// </summary>
        public void ReadSettings(string settingsFile)
        {
            // Without a file every field keeps its default.
            if (!File.Exists(settingsFile))
                return;

            StreamReader sr = new StreamReader(settingsFile);
            try
            {
                // The file has no keys, so each value is known only by its line. This sequence
                // must match SaveSettings line for line. This first line is an "na" placeholder,
                // read only to skip it.
                ReadLine(sr);
                // A cast to an enum accepts any integer, so an unknown number is kept as it is
                // rather than rejected.
                UnitSystem = (Enums.UnitSystems)int.Parse(ReadLine(sr));
                PrecisionMethod = (Enums.DisplayPrecisionMethods)int.Parse(ReadLine(sr));
                PrecisionDecimalPlaces = int.Parse(ReadLine(sr));
                PrecisionDecimalThreshold = int.Parse(ReadLine(sr));
                PrecisionSigFigs = int.Parse(ReadLine(sr));
                PrecisionSigFigThreshold = int.Parse(ReadLine(sr));
                ReadLine(sr);
                // DisplayDegreesAsDecimal is stored twice. When the file is long enough, the
                // second read further down overwrites this value.
                DisplayDegreesAsDecimal = bool.Parse(ReadLine(sr));
                ReadLine(sr);
                FractionDenominator = int.Parse(ReadLine(sr));
                ResetUnitToDefaultOnClear = bool.Parse(ReadLine(sr));
                MemoryStackSize = int.Parse(ReadLine(sr));
                TapeStackSize = int.Parse(ReadLine(sr));
                RPNMode = bool.Parse(ReadLine(sr));
                DefaultSolver = (Enums.Solvers)int.Parse(ReadLine(sr));
                ReadLine(sr);
                ReadLine(sr);
                UseLCD = bool.Parse(ReadLine(sr));
                Keyclick = bool.Parse(ReadLine(sr));
                // Quick picks are stored as 16 interleaved pairs, quantity type then unit, so 32
                // lines. Both arrays need at least quickPickCount entries.
                for (int i = 0; i < quickPickCount; i++)
                {
                    quickPickQTs[i] = ReadLine(sr);
                    quickPickUnits[i] = ReadLine(sr);
                }
                RemoveZeroInches = bool.Parse(ReadLine(sr));
                ShutDownOnHide = bool.Parse(ReadLine(sr));
                Use16KeyEntryMode = bool.Parse(ReadLine(sr));
                DisplayDegreesAsDecimal = bool.Parse(ReadLine(sr));
                DisplayFeetInchesAsDecimal = bool.Parse(ReadLine(sr));
                DisplayHoursMinsSecsAsDecimal = bool.Parse(ReadLine(sr));
                DisplayMillisecondsOnDegreesValues = bool.Parse(ReadLine(sr));
                DisplayMillisecondsOnTimeValues = bool.Parse(ReadLine(sr));
                DisplayNumbersAsDecimal = bool.Parse(ReadLine(sr));
                DisplayOtherUnitsAsDecimal = bool.Parse(ReadLine(sr));
                ConfirmClears = bool.Parse(ReadLine(sr));
                StatisticsStackSize = int.Parse(ReadLine(sr));
                OtherFractionDenominator = int.Parse(ReadLine(sr));
                DefaultCurrencyCode = ReadLine(sr);
                string[] date = ReadLine(sr).Split(',');
                // The date is stored as "year,month,day" without a time of day, so
                // DateTime.MinValue goes out as "1,1,1" and comes back unchanged. A wrong field
                // count or an impossible day throws and stops reading here.
                LastExchangeRateUpdateDate = new DateTime(int.Parse(date[0]), int.Parse(date[1]), int.Parse(date[2]));
                DefaultEstimator = (Enums.Solvers)int.Parse(ReadLine(sr));
                DefaultFinancial = (Enums.Solvers)int.Parse(ReadLine(sr));
            }
            catch
            {
            }
            // The empty catch ends reading at the first bad value or at the end of the file.
            // Fields read before that keep the file's values and the rest keep their current
            // values. Nothing escapes the catch, so Close is always reached.
            sr.Close();
        }
        /// <summary>
        /// the next line of the settings file; the end of the file ends the reading
        /// </summary>
        private static string ReadLine(StreamReader sr)
        {
            string line = sr.ReadLine();
            // StreamReader.ReadLine returns null at the end of the stream. Throwing here turns a
            // short file into the same silent stop as a bad value, so null never reaches int.Parse
            // or the quick pick arrays.
            if (line == null)
                throw new EndOfStreamException();
            return line;
        }
        /// <summary>
        /// writes all property values from the settings object to the given settings file
        /// </summary>
        public void SaveSettings(string settingsFile)
        {
            // The whole file is rewritten each time, in the exact line order ReadSettings expects.
            if (File.Exists(settingsFile))
                File.Delete(settingsFile);

            StreamWriter settingsFileWriter = new StreamWriter(settingsFile);
            // The "na" lines fill slots that ReadSettings reads and discards. Removing one shifts
            // every later value by a line.
            settingsFileWriter.WriteLine("na");
            settingsFileWriter.WriteLine(Convert.ToString((int)UnitSystem));
            settingsFileWriter.WriteLine(Convert.ToString((int)PrecisionMethod));
            settingsFileWriter.WriteLine(PrecisionDecimalPlaces.ToString());
            settingsFileWriter.WriteLine(PrecisionDecimalThreshold.ToString());
            settingsFileWriter.WriteLine(PrecisionSigFigs.ToString());
            settingsFileWriter.WriteLine(PrecisionSigFigThreshold.ToString());
            settingsFileWriter.WriteLine("na");
            settingsFileWriter.WriteLine(DisplayDegreesAsDecimal.ToString());
            settingsFileWriter.WriteLine("na");
            settingsFileWriter.WriteLine(FractionDenominator.ToString());
            settingsFileWriter.WriteLine(ResetUnitToDefaultOnClear.ToString());
            settingsFileWriter.WriteLine(MemoryStackSize.ToString());
            settingsFileWriter.WriteLine(TapeStackSize.ToString());
            settingsFileWriter.WriteLine(RPNMode.ToString());
            settingsFileWriter.WriteLine(Convert.ToString((int)DefaultSolver));
            settingsFileWriter.WriteLine("na");
            settingsFileWriter.WriteLine("na");
            settingsFileWriter.WriteLine(UseLCD.ToString());
            settingsFileWriter.WriteLine(Keyclick.ToString());
            for (int i = 0; i < quickPickCount; i++)
            {
                settingsFileWriter.WriteLine(quickPickQTs[i]);
                settingsFileWriter.WriteLine(quickPickUnits[i]);
            }
            settingsFileWriter.WriteLine(RemoveZeroInches.ToString());
            settingsFileWriter.WriteLine(ShutDownOnHide.ToString());
            settingsFileWriter.WriteLine(Use16KeyEntryMode.ToString());
            settingsFileWriter.WriteLine(DisplayDegreesAsDecimal.ToString());
            settingsFileWriter.WriteLine(DisplayFeetInchesAsDecimal.ToString());
            settingsFileWriter.WriteLine(DisplayHoursMinsSecsAsDecimal.ToString());
            settingsFileWriter.WriteLine(DisplayMillisecondsOnDegreesValues.ToString());
            settingsFileWriter.WriteLine(DisplayMillisecondsOnTimeValues.ToString());
            settingsFileWriter.WriteLine(DisplayNumbersAsDecimal.ToString());
            settingsFileWriter.WriteLine(DisplayOtherUnitsAsDecimal.ToString());
            settingsFileWriter.WriteLine(ConfirmClears.ToString());
            settingsFileWriter.WriteLine(StatisticsStackSize.ToString());
            settingsFileWriter.WriteLine(OtherFractionDenominator.ToString());
            settingsFileWriter.WriteLine(DefaultCurrencyCode);
            // Year, month and day are written unpadded and comma separated, which is the format
            // ReadSettings splits on.
            settingsFileWriter.WriteLine(LastExchangeRateUpdateDate.Year.ToString() + "," + LastExchangeRateUpdateDate.Month.ToString() + "," + LastExchangeRateUpdateDate.Day.ToString());
            settingsFileWriter.WriteLine(Convert.ToString((int)DefaultEstimator));
            settingsFileWriter.WriteLine(Convert.ToString((int)DefaultFinancial));
            settingsFileWriter.Close();
        }
        /// <summary>
        /// MemoryStackSize and TapeStackSize are part of the settings file, between
        /// ResetUnitToDefaultOnClear and RPNMode.
        /// </summary>
        public int MemoryStackSize = 10;
        public int TapeStackSize = 50;
        public UnitDefinition GetDefaultUnit()
        {
            // Ignores UnitSystem and always returns the English default unit of the "Number"
            // quantity type.
            return App.QuantityTypes["Number"].DefaultEnglishUnitDefinition;
        }
        public UnitDefinition GetDefaultUnit(string QuantityTypeName)
        {
            // Any unit system other than English selects the SI default.
            if (UnitSystem == Enums.UnitSystems.English)
                return App.QuantityTypes[QuantityTypeName].DefaultEnglishUnitDefinition;
            else
                return App.QuantityTypes[QuantityTypeName].DefaultSIUnitDefinition;
        }
        public UnitDefinition GetDefaultUnit(QuantityType qt)
        {
            if (UnitSystem == Enums.UnitSystems.English)
                return qt.DefaultEnglishUnitDefinition;
            else
                return qt.DefaultSIUnitDefinition;
        }
        public int StatisticsStackSize = 1000;
    }
}
