/*
 * Holds the calculator's application-wide state and the helpers shared across forms: settings,
 * quantity types and unit definitions, the main form and display, the calculator stack values,
 * sounds and a cursor stack. Main reads the settings file next to the executable and loads unit
 * data. It then builds the colour-key attributes and the shared bitmaps before it runs the main
 * form, because the bitmap code depends on both the settings and the attributes. The stack helpers
 * keep stackValues keyed by each value's Key and trimmed to maxCalcStackSize. Other members format
 * currency symbols, download and parse exchange rates, and cache culture number formats.
 */
using System;
using System.IO;
using System.Net;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Globalization;
using System.Collections;
using System.Windows.Forms;

using Microsoft.WindowsCE.Forms;

using FenveVo.Enums;
using FenveVo.Forms;
using FenveVo.Controls;
using FenveVo.AdvantageServices;

namespace FenveVo
{
    public class App
    {
        /// <summary>
        /// The private constructor means App is used only through its static members and nested
        /// classes.
        /// </summary>
        private App()
        {
        }

        /// <summary>
        /// Created in Main, so PushCursor, PopCursor and RefreshCursor throw a
        /// NullReferenceException if they are called before Main has run.
        /// </summary>
        private static Stack cursorStack;


        /// <summary>
        /// These four fields cache culture strings; an empty string means "not read yet", and the
        /// matching property fills the field on its first read.
        /// </summary>
        static string numberDecimalSeparator = "";
        static string numberGroupSeparator = "";
        static string negativeSign = "";
        static string numberFormatString = "";


        /// <summary>
        /// A single tab character kept as a string so it can be used directly in string
        /// concatenation and Split calls.
        /// </summary>
        public static string DataSeperator = '\t'.ToString();
        /// <summary>
        /// Read from disk first thing in Main; RPNMode, Keyclick and DefaultCurrencyCode are read
        /// from it throughout this class.
        /// </summary>
        public static CalculatorSettings Settings = new CalculatorSettings();

        public static QuantityTypesCollection QuantityTypes = new QuantityTypesCollection();
        public static UnitDefinitionsCollection UnitDefinitions = new UnitDefinitionsCollection();

        /// <summary>
        /// Assigned in Main just before Application.Run.
        /// </summary>
        public static frmMain MainForm;
        /// <summary>
        /// RecallValue, RecallUnits and ValidateQuantityType dereference this display without null
        /// checks, so it must be set before any of them runs.
        /// </summary>
        public static CalcImageDisplay MainDisplay;

        /// <summary>
        /// Initialised to the moment the App type is first touched, not to any stored date.
        /// </summary>
        public static DateTime LastDemoRegistrationCheckDate = DateTime.Now;
        public static RegistrationType RegistrationType;
        public static string RegistrationCode;
        public static int SerialNumber;
        public static int EvaluationDaysRemaining;

        public static bool recallPressed = false;
        /// <summary>
        /// The calculator stack: new values are appended at the end and AddValue drops index 0 when
        /// the count grows too large, so index 0 is the oldest entry.
        /// </summary>
        public static DimensionalValueCollection stackValues = new DimensionalValueCollection();
        public static KeyCommands lastKeyPressed = KeyCommands.KeyNone;
        /// <summary>
        /// RecallValue reads this in algebraic mode; KeyEqual or KeyNone here makes a recall clear
        /// the stack instead of pushing X into Y.
        /// </summary>
        public static KeyCommands lastActionKeyPressed = KeyCommands.KeyNone;
        /// <summary>
        /// Both sounds are built from embedded resources during type initialisation, so they exist
        /// before Main runs.
        /// </summary>
        static Sound keySound = new Sound(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("FenveVo.KeySound.wav"));
        static Sound alarmSound = new Sound(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("FenveVo.Alarm.wav"));

        /// <summary>
        /// RPN flag consumed by RecallValue: when set, the recall removes the current X from the
        /// stack and resets the flag instead of moving X into Y.
        /// </summary>
        public static bool doubleXOnStack = false;
        /// <summary>
        /// AddValue removes the oldest entry whenever the count exceeds this value, so at most six
        /// values remain after each add.
        /// </summary>
        public static int maxCalcStackSize = 6;

        public static string Title = "Ultimate Advantage";

        public static UnitDefinition lastUnit;

        /// <summary>
        /// The startup order matters. Settings must be loaded before Images.InitStaticData, because
        /// DrawFinancialTabSymbol reads DefaultCurrencyCode. ImageAttributes.InitAttributes must
        /// also run first, because the same method draws through ImageAttributes.Transparent.
        /// </summary>
        private static void Main()
        {
            // The settings file sits in the executable's folder; see ApplicationSettingsPath.
            Settings.ReadSettings(ApplicationSettingsPath + @"\Settings");
            QuantityTypes.LoadUnitsData();
            // The cursor stack starts empty, so PopCursor and RefreshCursor show the default
            // cursor until something is pushed.
            cursorStack = new Stack();
            ImageAttributes.InitAttributes();
            Images.InitStaticData();
            MainForm = new frmMain();
            // Blocks until the main form closes; the message loop handles everything else.
            Application.Run(MainForm);
        }


        /// <summary>
        /// Shared bitmaps that are loaded once at startup and read by every form; callers must not
        /// dispose them, because each field is a single shared instance.
        /// </summary>
        public class Images
        {
            private Images() { }
            public static Bitmap Timer;
            public static Bitmap Help;
            public static Bitmap HelpPressed;
            public static Bitmap Estimator;
            public static Bitmap Keypad;
            public static Bitmap Memory;
            public static Bitmap MiniDown;
            public static Bitmap MiniUp;
            public static Bitmap Options;
            public static Bitmap OptionsPressed;
            public static Bitmap Solver;
            public static Bitmap Tape;
            public static Bitmap SolverDD;
            public static Bitmap SolverDDPressed;
            public static Bitmap ArrowDDBlack;
            public static Bitmap ArrowDDWhite;
            public static Bitmap OptionButton;
            public static Bitmap OptionButtonPressed;
            public static Bitmap Ok;
            public static Bitmap OkPressed;
            public static Bitmap Backspace;
            public static Bitmap Pi;
            public static Bitmap RollDown;
            public static Bitmap SwapXandY;
            public static Bitmap BackspacePressed;
            public static Bitmap PiPressed;
            public static Bitmap RollDownPressed;
            public static Bitmap SwapXandYPressed;
            public static Bitmap SquareRoot;
            public static Bitmap SquareRootPressed;
            public static Bitmap Gamma;
            public static Bitmap GammaPressed;
            public static Bitmap Financial;
            public static Bitmap FinancialDD;
            public static Bitmap FinancialDDPressed;
            public static Bitmap Book;
            public static Bitmap Sigma;
            public static Bitmap StatisticsStore;
            public static Bitmap StatisticsStorePressed;
            public static Bitmap EstimatorStore;
            public static Bitmap EstimatorStorePressed;
            public static Bitmap EstimatorDD;
            public static Bitmap EstimatorDDPressed;

            /// <summary>
            /// Each bitmap is read from the embedded resource "FenveVo.Images.&lt;name&gt;.png".
            /// Unlike GetImage, nothing here catches a failed load, so a bad resource stops startup
            /// inside Main.
            /// </summary>
            public static void InitStaticData()
            {
                Assembly myAssembly = Assembly.GetExecutingAssembly();
                Timer = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.Timer.png"));
                Help = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.Help.png"));
                HelpPressed = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.HelpPressed.png"));
                Estimator = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.Estimator.png"));
                Keypad = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.Keypad.png"));
                Memory = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.Memory.png"));
                MiniDown = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.MiniDown.png"));
                MiniUp = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.MiniUp.png"));
                Options = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.Options.png"));
                OptionsPressed = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.OptionsPressed.png"));
                Solver = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.Solver.png"));
                Tape = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.Tape.png"));
                SolverDD = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.SolverDD.png"));
                SolverDDPressed = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.SolverDDPressed.png"));
                // The two arrow bitmaps must be loaded before DrawFinancialTabSymbol runs below,
                // because that method draws them into the currency drop-down images.
                ArrowDDBlack = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.ArrowDDBlack.png"));
                ArrowDDWhite = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.ArrowDDWhite.png"));
                OptionButton = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.OptionButton.png"));
                OptionButtonPressed = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.OptionButtonPressed.png"));
                Ok = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.Ok.png"));
                OkPressed = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.OkPressed.png"));
                Backspace = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.Backspace.png"));
                Pi = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.Pi.png"));
                RollDown = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.RollDown.png"));
                SwapXandY = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.SwapXandY.png"));
                BackspacePressed = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.BackspacePressed.png"));
                PiPressed = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.PiPressed.png"));
                RollDownPressed = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.RollDownPressed.png"));
                SwapXandYPressed = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.SwapXandYPressed.png"));
                SquareRoot = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.SquareRoot.png"));
                SquareRootPressed = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.SquareRootPressed.png"));
                Gamma = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.Gamma.png"));
                GammaPressed = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.GammaPressed.png"));
                Book = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.Book.png"));
                // Financial, FinancialDD and FinancialDDPressed are drawn from the currency symbol
                // at this point instead of being loaded from resources.
                DrawFinancialTabSymbol();
                Sigma = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.Sigma.png"));
                StatisticsStore = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.StatisticsStore.png"));
                StatisticsStorePressed = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.StatisticsStorePressed.png"));
                EstimatorStore = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.EstimatorStore.png"));
                EstimatorStorePressed = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.EstimatorStorePressed.png"));
                EstimatorDD = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.EstimatorDD.png"));
                EstimatorDDPressed = new Bitmap(myAssembly.GetManifestResourceStream("FenveVo.Images.EstimatorDDPressed.png"));
            }
            /// <summary>
            /// Builds three currency-symbol bitmaps from Settings.DefaultCurrencyCode. Each call
            /// replaces Financial, FinancialDD and FinancialDDPressed with new bitmaps, so it can
            /// be run again to redraw them for another currency.
            /// </summary>
            public static void DrawFinancialTabSymbol()
            {
                Financial = new Bitmap(24, 15);
                // The Graphics object is disposed after each bitmap is finished and is then
                // re-created for the next one.
                Graphics g = Graphics.FromImage(Financial);
                Rectangle r = new Rectangle(0, 0, Financial.Width, Financial.Height);
                // Inside App, Brushes means App.Brushes, so this fills the bitmap with the colour
                // key (255,180,255). That key is dropped when the image is drawn through
                // ImageAttributes.Transparent, which leaves only the symbol visible.
                g.FillRectangle(Brushes.Transparent, r);
                // An unknown code yields an empty string; its measured width is then 0, so the
                // shrink loop below never runs.
                string theText = GetCurrencySymbolByCode(Settings.DefaultCurrencyCode);
                int fontsize = 14;
                Font theFont = new Font("Tahoma", fontsize, FontStyle.Bold);
                int strwidth = (int)(g.MeasureString(theText, theFont).Width);
                // Starts at 14pt bold and shrinks one point at a time until the measured width is
                // no more than 24 pixels; only the width is checked for this tab image.
                while (strwidth > Financial.Width)
                {
                    fontsize -= 1;
                    theFont = new Font("Tahoma", fontsize, FontStyle.Bold);
                    strwidth = (int)(g.MeasureString(theText, theFont).Width);
                }
                // The symbol is centred in the full 24x15 rectangle in dark green (0,120,0).
                DrawText.DrawString(g, theText, theFont, new SolidBrush(Color.FromArgb(0, 120, 0)), r, Enums.ContentAlignment.MiddleCenter, false, false);
                g.Dispose();

                // The drop-down variant is 27x14: the symbol goes in the left 20 pixels and the
                // arrow starts at x=19.
                FinancialDD = new Bitmap(27, 14);
                g = Graphics.FromImage(FinancialDD);
                r = new Rectangle(0, 0, FinancialDD.Width, FinancialDD.Height);
                g.FillRectangle(Brushes.Transparent, r);
                // The copy is taken after the key-colour fill but before any text, so the pressed
                // image starts from the same transparent background and gets its own green text
                // and black arrow at 209-213.
                FinancialDDPressed = new Bitmap(FinancialDD);
                fontsize = 14;
                theFont = new Font("Tahoma", fontsize, FontStyle.Regular);
                SizeF sz = g.MeasureString(theText, theFont);
                // This variant uses regular weight and must fit both dimensions of the 27x14
                // bitmap, so a tall symbol also makes the font shrink.
                while (sz.Width > FinancialDD.Width || sz.Height > FinancialDD.Height)
                {
                    fontsize -= 1;
                    theFont = new Font("Tahoma", fontsize, FontStyle.Regular);
                    sz = g.MeasureString(theText, theFont);
                }
                // This 20x14 rectangle is reused at 210, so the normal and pressed symbols are
                // centred in the same place.
                r = new Rectangle(0, 0, 20, 14);
                DrawText.DrawString(g, theText, theFont, Brushes.White, r, Enums.ContentAlignment.MiddleCenter, false, false);
                // The arrow is drawn with the colour-key attributes so that its own key-coloured
                // pixels stay transparent over the background.
                g.DrawImage(ArrowDDWhite, new Rectangle(19, 4, ArrowDDWhite.Width, ArrowDDWhite.Height), 0, 0,
                    ArrowDDWhite.Width, ArrowDDWhite.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
                g.Dispose();

                // The pressed image inverts the colours of the normal one: green text and a black
                // arrow instead of white text and a white arrow.
                g = Graphics.FromImage(FinancialDDPressed);
                DrawText.DrawString(g, theText, theFont, new SolidBrush(Color.FromArgb(0, 120, 0)), r, Enums.ContentAlignment.MiddleCenter, false, false);
                g.DrawImage(ArrowDDBlack, new Rectangle(19, 4, ArrowDDBlack.Width, ArrowDDBlack.Height), 0, 0,
                    ArrowDDBlack.Width, ArrowDDBlack.Height, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
                g.Dispose();


            }

            /// <summary>
            /// Loads "FenveVo.Images." + name and returns a new bitmap on each call, which the
            /// caller owns. Any failure, including a name with no matching resource, is caught and
            /// returns null, so callers must check for null.
            /// </summary>
            public static Bitmap GetImage(string name)
            {
                try
                {
                    return new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("FenveVo.Images." + name));
                }
                catch
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Role-based font names mapped onto a fixed set of Tahoma sizes. Each property returns a
        /// shared static instance rather than a new Font, so a caller that disposes one breaks
        /// every other user.
        /// </summary>
        public class Fonts
        {
            private Fonts() { }
            public static Font XNormal
            {
                // Label and FrameCaption share Regular9, and MemberLabel and UnitButton share
                // Bold9, so changing one of those fields changes both roles.
                get { return Regular18; }
            }
            public static Font XFraction
            {
                get { return Regular11; }
            }
            public static Font YNormal
            {
                get { return Bold10; }
            }
            public static Font YPower
            {
                get { return Bold7; }
            }
            public static Font Label
            {
                get { return Regular9; }
            }
            public static Font LabelSuper
            {
                get { return Regular6; }
            }
            public static Font MemberLabel
            {
                get { return Bold9; }
            }
            public static Font UnitButton
            {
                get { return Bold9; }
            }
            public static Font UnitButtonSmall
            {
                get { return Bold8; }
            }
            public static Font FrameCaption
            {
                get { return Regular9; }
            }

            /// <summary>
            /// The names encode size and weight; "75" and "65" mean 7.5pt and 6.5pt.
            /// </summary>
            public static Font Regular18 = new Font("Tahoma", 18, FontStyle.Regular);
            public static Font Regular11 = new Font("Tahoma", 11, FontStyle.Regular);
            public static Font Regular9 = new Font("Tahoma", 9, FontStyle.Regular);
            public static Font Regular8 = new Font("Tahoma", 8, FontStyle.Regular);
            public static Font Regular75 = new Font("Tahoma", 7.5f, FontStyle.Regular);
            public static Font Regular7 = new Font("Tahoma", 7, FontStyle.Regular);
            public static Font Regular65 = new Font("Tahoma", 6.5f, FontStyle.Regular);
            public static Font Regular6 = new Font("Tahoma", 6, FontStyle.Regular);


            public static Font Bold11 = new Font("Tahoma", 11, FontStyle.Bold);
            public static Font Bold10 = new Font("Tahoma", 10, FontStyle.Bold);
            public static Font Bold9 = new Font("Tahoma", 9, FontStyle.Bold);
            public static Font Bold8 = new Font("Tahoma", 8, FontStyle.Bold);
            public static Font Bold75 = new Font("Tahoma", 7.5f, FontStyle.Bold);
            public static Font Bold7 = new Font("Tahoma", 7, FontStyle.Bold);
            public static Font Bold65 = new Font("Tahoma", 6.5f, FontStyle.Bold);
            public static Font Bold6 = new Font("Tahoma", 6, FontStyle.Bold);
        }

        /// <summary>
        /// This nested class hides System.Drawing.Brushes everywhere inside App, so an unqualified
        /// Brushes in this file refers to these shared instances.
        /// </summary>
        public class Brushes
        {
            private Brushes() { }
            public static SolidBrush Black = new SolidBrush(Color.Black);
            public static SolidBrush White = new SolidBrush(Color.White);
            public static SolidBrush Blue = new SolidBrush(Color.Blue);
            public static SolidBrush Red = new SolidBrush(Color.Red);
            public static SolidBrush CaptionBlue = new SolidBrush(Color.FromArgb(112, 134, 185));
            /// <summary>
            /// Not alpha transparency: this paints the colour-key colour, and those pixels
            /// disappear only when the image is drawn with ImageAttributes.Transparent.
            /// </summary>
            public static SolidBrush Transparent = new SolidBrush(Colors.Transparent);

            /// <summary>
            /// Used for the outline behind the front panel tab buttons
            /// </summary>
            public static SolidBrush TabOutline = new SolidBrush(Color.FromArgb(145, 167, 180));
            /// <summary>
            /// Used for the background of the front panel tab buttons
            /// </summary>
            public static SolidBrush TabBackground = new SolidBrush(Color.FromArgb(237, 236, 231));

            /// <summary>
            /// Built from Colors.TabHighlightPressed so that the brush and the colour stay the same
            /// value.
            /// </summary>
            public static SolidBrush TabHighlightPressed = new SolidBrush(Colors.TabHighlightPressed);

            public static SolidBrush MiniPadBackground = new SolidBrush(Color.FromArgb(255, 247, 213));

            /// <summary>
            /// Background of selected items sent on the stack: storage numbers, values retrieved from the List, Tape, Solvers, Help, etc.
            /// </summary>
            public static SolidBrush SelectedItemBackground = new SolidBrush(Color.LemonChiffon);
            public static SolidBrush ListNumbers = new SolidBrush(Color.MediumSeaGreen);
            public static SolidBrush Gray159 = new SolidBrush(Color.FromArgb(159, 159, 159));
            public static SolidBrush Gray193 = new SolidBrush(Color.FromArgb(193, 193, 193));

            public static SolidBrush DDBackground = new SolidBrush(Color.FromArgb(246, 248, 255));
        }

        /// <summary>
        /// Shared colour values; Grey1 to Grey4 run from light to dark and are used to shade the
        /// button corners in GetButtonCorners.
        /// </summary>
        public class Colors
        {
            private Colors() { }
            public static Color Grey1 = Color.FromArgb(199, 199, 199);
            public static Color Grey2 = Color.FromArgb(155, 155, 155);
            public static Color Grey3 = Color.FromArgb(80, 80, 80);
            public static Color Grey4 = Color.FromArgb(41, 41, 41);
            /// <summary>
            /// The colour key for every image drawn with ImageAttributes.Transparent; any artwork
            /// pixel of exactly this value is skipped when drawn, so real colours must avoid it.
            /// </summary>
            public static Color Transparent = Color.FromArgb(255, 180, 255);

            /// <summary>
            /// The highlight color for the front panel tab buttons
            /// </summary>
            public static Color TabHighlightPressed = Color.FromArgb(255, 199, 60);
        }

        /// <summary>
        /// This name hides System.Drawing.Imaging.ImageAttributes inside App, which is why the
        /// field below uses the fully qualified type.
        /// </summary>
        public class ImageAttributes
        {
            private ImageAttributes() { }
            /// <summary>
            /// Null until InitAttributes runs; every DrawImage call in this file that passes it
            /// depends on Main having called InitAttributes first.
            /// </summary>
            public static System.Drawing.Imaging.ImageAttributes Transparent;
            public static void InitAttributes()
            {
                Transparent = new System.Drawing.Imaging.ImageAttributes();
                // The low and high key colours are the same, so only that exact colour is treated
                // as transparent.
                Transparent.SetColorKey(Colors.Transparent, Colors.Transparent);
            }
        }

        /// <summary>
        /// Drawing helpers for caption frames and rounded buttons, built on the shared brushes and
        /// the colour key.
        /// </summary>
        public class DrawUtilities
        {
            private DrawUtilities() { }
            /// <summary>
            /// Fills the whole area black so that a 1-pixel border remains. For example, at (0,0)
            /// with size 100x50, rows 1-13 are the caption bar, row 14 is a black divider, rows
            /// 15-48 are the white body and row 49 is the bottom border.
            /// </summary>
            public static void DrawFrameWithCaption(Graphics graphics, string caption, int x, int y, int width, int height)
            {
                graphics.FillRectangle(Brushes.Black, x, y, width, height);
                graphics.FillRectangle(Brushes.CaptionBlue, x + 1, y + 1, width - 2, 13);
                graphics.FillRectangle(Brushes.White, x + 1, y + 15, width - 2, height - 16);
                // The caption text is drawn from the top edge of the frame (y) rather than y+1 as
                // in the other overload.
                graphics.DrawString(caption, Fonts.FrameCaption, Brushes.White, x + 4, y);
            }

            /// <summary>
            /// General form of the overload above: with captionHeight 13 the body starts at y+15
            /// with height height-16, exactly as before, and the caption text is drawn one pixel
            /// lower, at y+1.
            /// </summary>
            public static void DrawFrameWithCaption(Graphics graphics, string caption, int x, int y, int width, int height, int captionHeight, bool boldText)
            {
                graphics.FillRectangle(Brushes.Black, x, y, width, height);
                graphics.FillRectangle(Brushes.CaptionBlue, x + 1, y + 1, width - 2, captionHeight);
                // The +2 and -3 leave a 1-pixel black divider under the caption and the 1-pixel
                // border at the bottom.
                graphics.FillRectangle(Brushes.White, x + 1, y + captionHeight + 2, width - 2, height - captionHeight - 3);
                if (boldText)
                    graphics.DrawString(caption, Fonts.Bold9, Brushes.White, x + 4, y + 1);
                else
                    graphics.DrawString(caption, Fonts.Regular9, Brushes.White, x + 4, y + 1);
            }

            /// <summary>
            /// Builds the four 5x5 rounded corner images of a button.
            /// </summary>
            /// <param name="padBackgroundBrush">Brush of the pad behind the button.</param>
            /// <param name="blackOutsideEdge">Draws the outer edge of the corners in black instead of grey.</param>
            public static void GetButtonCorners(out Bitmap topLeft, out Bitmap topRight, out Bitmap bottomRight, out Bitmap bottomLeft, SolidBrush padBackgroundBrush, bool blackOutsideEdge)
            {
                // All four corner bitmaps are copied from topLeft right after its key-colour fill,
                // so each one starts fully transparent and gets only its own pixels set
                // afterwards.
                topLeft = new Bitmap(5, 5);
                Graphics thisGraphics = Graphics.FromImage(topLeft);
                thisGraphics.FillRectangle(Brushes.Transparent, 0, 0, 5, 5);
                topRight = new Bitmap(topLeft);
                bottomLeft = new Bitmap(topLeft);
                bottomRight = new Bitmap(topLeft);

                // Only topLeft gets this 2x2 pad-coloured block at the outer corner; (1,1) is then
                // overwritten with an edge colour, leaving three pad pixels. This matches the
                // three pixels set one by one for the other corners.
                thisGraphics.FillRectangle(padBackgroundBrush, 0, 0, 2, 2);
                // The Graphics object is released before the SetPixel calls, which write straight
                // to the bitmaps.
                thisGraphics.Dispose();
                //Top left
                topLeft.SetPixel(2, 1, Colors.Grey4);
                // Grey4 pixels form the inner shade of the curve; any pixel left in the key
                // colour, such as (3,3), lets the button face show through.
                topLeft.SetPixel(1, 2, Colors.Grey4);

                // These two black pixels join the curve to the straight 1-pixel black border that
                // GetButtonImage draws along the edges.
                topLeft.SetPixel(4, 0, Color.Black);
                topLeft.SetPixel(0, 4, Color.Black);
                // The outer curve is either solid black or a grey ramp (Grey1, Grey3, Grey2) that
                // softens the step between the pad and the border.
                if (blackOutsideEdge)
                {
                    topLeft.SetPixel(2, 0, Color.Black);
                    topLeft.SetPixel(3, 0, Color.Black);
                    topLeft.SetPixel(1, 1, Color.Black);
                    topLeft.SetPixel(0, 2, Color.Black);
                    topLeft.SetPixel(0, 3, Color.Black);
                }
                else
                {
                    topLeft.SetPixel(2, 0, Colors.Grey1);
                    topLeft.SetPixel(3, 0, Colors.Grey3);
                    topLeft.SetPixel(1, 1, Colors.Grey2);
                    topLeft.SetPixel(0, 2, Colors.Grey1);
                    topLeft.SetPixel(0, 3, Colors.Grey3);
                }

                //Top right
                topRight.SetPixel(4, 0, padBackgroundBrush.Color);
                // Mirror of the top-left pattern across the vertical axis: pad colour in the outer
                // three pixels, and the curve and shade pixels flipped in x.
                topRight.SetPixel(3, 0, padBackgroundBrush.Color);
                topRight.SetPixel(4, 1, padBackgroundBrush.Color);

                topRight.SetPixel(2, 1, Colors.Grey4);
                topRight.SetPixel(3, 2, Colors.Grey4);

                topRight.SetPixel(0, 0, Color.Black);
                // (0,0) joins the top border and (4,4) joins the right border.
                topRight.SetPixel(4, 4, Color.Black);
                if (blackOutsideEdge)
                {
                    topRight.SetPixel(1, 0, Color.Black);
                    topRight.SetPixel(2, 0, Color.Black);
                    topRight.SetPixel(3, 1, Color.Black);
                    topRight.SetPixel(4, 2, Color.Black);
                    topRight.SetPixel(4, 3, Color.Black);
                }
                else
                {
                    topRight.SetPixel(1, 0, Colors.Grey3);
                    topRight.SetPixel(2, 0, Colors.Grey1);
                    topRight.SetPixel(3, 1, Colors.Grey2);
                    topRight.SetPixel(4, 2, Colors.Grey1);
                    topRight.SetPixel(4, 3, Colors.Grey3);

                }

                //Bottom right
                bottomRight.SetPixel(4, 4, padBackgroundBrush.Color);
                // Mirror of top-right across the horizontal axis; the outer pixel triangle (4,4),
                // (3,4), (4,3) takes the pad colour.
                bottomRight.SetPixel(3, 4, padBackgroundBrush.Color);
                bottomRight.SetPixel(4, 3, padBackgroundBrush.Color);

                bottomRight.SetPixel(2, 3, Colors.Grey4);
                bottomRight.SetPixel(3, 2, Colors.Grey4);

                bottomRight.SetPixel(4, 0, Color.Black);
                bottomRight.SetPixel(0, 4, Color.Black);
                if (blackOutsideEdge)
                {
                    bottomRight.SetPixel(4, 1, Color.Black);
                    bottomRight.SetPixel(4, 2, Color.Black);
                    bottomRight.SetPixel(3, 3, Color.Black);
                    bottomRight.SetPixel(2, 4, Color.Black);
                    bottomRight.SetPixel(1, 4, Color.Black);
                }
                else
                {
                    bottomRight.SetPixel(4, 1, Colors.Grey3);
                    bottomRight.SetPixel(4, 2, Colors.Grey1);
                    bottomRight.SetPixel(3, 3, Colors.Grey2);
                    bottomRight.SetPixel(2, 4, Colors.Grey1);
                    bottomRight.SetPixel(1, 4, Colors.Grey3);
                }

                //Bottom left
                bottomLeft.SetPixel(0, 4, padBackgroundBrush.Color);
                // Mirror of bottom-right across the vertical axis, which completes the set; each
                // corner keeps the same pixel count and colour order.
                bottomLeft.SetPixel(1, 4, padBackgroundBrush.Color);
                bottomLeft.SetPixel(0, 3, padBackgroundBrush.Color);

                bottomLeft.SetPixel(2, 3, Colors.Grey4);
                bottomLeft.SetPixel(1, 2, Colors.Grey4);

                bottomLeft.SetPixel(0, 0, Color.Black);
                bottomLeft.SetPixel(4, 4, Color.Black);
                if (blackOutsideEdge)
                {
                    bottomLeft.SetPixel(0, 1, Color.Black);
                    bottomLeft.SetPixel(0, 2, Color.Black);
                    bottomLeft.SetPixel(1, 3, Color.Black);
                    bottomLeft.SetPixel(2, 4, Color.Black);
                    bottomLeft.SetPixel(3, 4, Color.Black);
                }
                else
                {
                    bottomLeft.SetPixel(0, 1, Colors.Grey3);
                    bottomLeft.SetPixel(0, 2, Colors.Grey1);
                    bottomLeft.SetPixel(1, 3, Colors.Grey2);
                    bottomLeft.SetPixel(2, 4, Colors.Grey1);
                    bottomLeft.SetPixel(3, 4, Colors.Grey3);
                }
            }

            /// <summary>
            /// Returns a new button bitmap that the caller owns. A black fill leaves a 1-pixel
            /// border, the face fills the inset, and the four 5x5 corners are overlaid through the
            /// colour key. For example, for 40x20 the corners go at (0,0), (35,0), (35,15) and
            /// (0,15).
            /// </summary>
            public static Bitmap GetButtonImage(int width, int height, SolidBrush buttonFaceBrush, SolidBrush padBackgroundBrush, bool blackOutsideCorners)
            {
                Bitmap rslt = new Bitmap(width, height);
                Graphics graph = Graphics.FromImage(rslt);
                graph.FillRectangle(Brushes.Black, 0, 0, width, height);
                graph.FillRectangle(buttonFaceBrush, 1, 1, width - 2, height - 2);

                Bitmap topLeft, topRight, bottomRight, bottomLeft;
                // The corners are rebuilt on every call from the given pad brush, so buttons on
                // different backgrounds get matching outer pixels.
                GetButtonCorners(out topLeft, out topRight, out bottomRight, out bottomLeft, padBackgroundBrush, blackOutsideCorners);
                graph.DrawImage(topLeft, new Rectangle(0, 0, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
                graph.DrawImage(topRight, new Rectangle(width - 5, 0, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
                graph.DrawImage(bottomRight, new Rectangle(width - 5, height - 5, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
                graph.DrawImage(bottomLeft, new Rectangle(0, height - 5, 5, 5), 0, 0, 5, 5, GraphicsUnit.Pixel, App.ImageAttributes.Transparent);
                graph.Dispose();
                return rslt;
            }
        }

        /// <summary>
        /// Maps KeyUnits1 to KeyUnits16 onto indexes 0 to 15. Any other key also returns 0, the
        /// same as KeyUnits1, so callers should pass only unit keys.
        /// </summary>
        public static int GetUnitButtonIndex(KeyCommands key)
        {
            int rslt = 0;
            switch (key)
            {
                case KeyCommands.KeyUnits1:
                    rslt = 0;
                    break;
                case KeyCommands.KeyUnits2:
                    rslt = 1;
                    break;
                case KeyCommands.KeyUnits3:
                    rslt = 2;
                    break;
                case KeyCommands.KeyUnits4:
                    rslt = 3;
                    break;
                case KeyCommands.KeyUnits5:
                    rslt = 4;
                    break;
                case KeyCommands.KeyUnits6:
                    rslt = 5;
                    break;
                case KeyCommands.KeyUnits7:
                    rslt = 6;
                    break;
                case KeyCommands.KeyUnits8:
                    rslt = 7;
                    break;
                case KeyCommands.KeyUnits9:
                    rslt = 8;
                    break;
                case KeyCommands.KeyUnits10:
                    rslt = 9;
                    break;
                case KeyCommands.KeyUnits11:
                    rslt = 10;
                    break;
                case KeyCommands.KeyUnits12:
                    rslt = 11;
                    break;
                case KeyCommands.KeyUnits13:
                    rslt = 12;
                    break;
                case KeyCommands.KeyUnits14:
                    rslt = 13;
                    break;
                case KeyCommands.KeyUnits15:
                    rslt = 14;
                    break;
                case KeyCommands.KeyUnits16:
                    rslt = 15;
                    break;
            }

            return rslt;
        }

        /// <summary>
        /// Shifts the stack values down one spot while keeping
        /// their keys intact.
        /// </summary>
        public static void RollStackDown()
        {
            // With fewer than two values there is nothing to rotate, and the stack is left
            // untouched.
            if (stackValues.Count > 1)
            {
                // A new collection is built instead of reordering in place. For example, [A, B, C]
                // becomes [C, A, B]: the newest value moves to the front and the rest keep their
                // order.
                DimensionalValueCollection dvc = new DimensionalValueCollection();
                DimensionalValue dv = stackValues[stackValues.Count - 1];
                dvc.Add(dv, dv.Key);
                for (int i = 0; i < stackValues.Count - 1; i++)
                {
                    dv = stackValues[i];
                    // Every shifted value is made non-editable, while the value moved to the front
                    // keeps its Editable state.
                    dv.Editable = false;
                    dvc.Add(dv, dv.Key);
                }
                // The static field is replaced, so any code still holding the old collection
                // object keeps seeing the old order.
                stackValues = dvc;
            }
        }

        /// <summary>
        /// Pushes a copy of dvX as the new X value. A null value, or one without units, is ignored.
        /// The copy is a new object, but it shares dvX's UnitDefinition reference.
        /// </summary>
        public static void RecallValue(DimensionalValue dvX)
        {
            if (dvX != null && dvX.UnitDefinition != null)
            {
                DimensionalValue dv = new DimensionalValue();
                dv.UnitDefinition = dvX.UnitDefinition;
                dv.DisplayAsDecimal = dvX.DisplayAsDecimal;
                dv.fractionDenominator = dvX.fractionDenominator;
                dv.SIValue = dvX.SIValue;
                dv.Editable = false;
                dv.Divisor = dvX.Divisor;
                dv.Remainder = dvX.Remainder;

                // X is made non-editable first, so the Editable test at 614 always passes and the
                // algebraic-mode decision depends only on the last action key.
                MainDisplay.XValue.Editable = false;

                bool doIt = true;
                // In algebraic mode, if the last action key was Equal or None, the stack is
                // cleared and Y is left alone, so the recalled value starts a new calculation.
                if (!Settings.RPNMode)
                {
                    if (!MainDisplay.XValue.Editable &&
                        (lastActionKeyPressed == KeyCommands.KeyEqual || lastActionKeyPressed == KeyCommands.KeyNone))
                    {
                        ClearValues();
                        doIt = false;
                    }
                }
                else
                {
                    // In RPN mode a duplicated X is dropped from the stack and the flag is
                    // cleared; Y is not changed in that case.
                    if (doubleXOnStack)
                    {
                        doubleXOnStack = false;
                        RemoveValue(MainDisplay.XValue);
                        doIt = false;
                    }
                }

                if (doIt)
                {
                    // Otherwise the old X moves up to Y, unless its SI value is exactly 0, in
                    // which case Y is cleared.
                    if (MainDisplay.XValue.SIValue == 0)
                        MainDisplay.YValue = null;
                    else
                        MainDisplay.YValue = MainDisplay.XValue;
                }


                MainDisplay.XValue = dv;
                // AddValue applies its usual trimming, so in algebraic mode a zero value just
                // below the recalled one is removed.
                AddValue(dv);
            }
        }

        /// <summary>
        /// Converts the current X to the given units through SetUnitsForCurrentValue. A null unit
        /// is ignored.
        /// </summary>
        public static void RecallUnits(UnitDefinition ud)
        {
            if (ud != null)
            {
                // An editable X is switched to non-editable for the conversion and then made
                // editable again. A non-editable X stays non-editable.
                if (MainDisplay.XValue.Editable)
                {
                    MainDisplay.XValue.Editable = false;
                    MainDisplay.XValue.SetUnitsForCurrentValue(ud);
                    MainDisplay.XValue.Editable = true;
                }
                else
                {
                    MainDisplay.XValue.SetUnitsForCurrentValue(ud);
                    MainDisplay.XValue.Editable = false;
                }

                // Redraws the part of the display that reflects the units before requesting a full
                // repaint.
                MainDisplay.UpdateCheckboxPartOfImage();
                MainDisplay.Invalidate();
            }
        }
        public static void RecallUnits(DimensionalValue dvX)
        {
            // A null dvX throws here, while a dvX with null units is ignored by the overload
            // above.
            RecallUnits(dvX.UnitDefinition);
        }

        /// <summary>
        /// Appends dvX under its Key and then trims the stack. The catch swallows every exception,
        /// so a failed Add leaves the stack unchanged and the caller gets no error.
        /// </summary>
        public static void AddValue(DimensionalValue dvX)
        {
            try
            {
                stackValues.Add(dvX, dvX.Key);
                if (!Settings.RPNMode)
                {
                    // In algebraic mode the value just below the new one (index Count-2) is
                    // removed if its SI value is 0, so a zero left behind does not take up a stack
                    // slot.
                    if (stackValues.Count > 1)
                    {
                        DimensionalValue lastValue = stackValues[stackValues.Count - 2];
                        if (lastValue.SIValue == 0)
                            RemoveValue(lastValue);
                    }
                }

                // Only one entry is removed per call. For example, adding a seventh value removes
                // the oldest, leaving six.
                if (stackValues.Count > maxCalcStackSize)
                    stackValues.Remove(stackValues[0].Key);
            }
            catch { } //Duplicate key
        }

        /// <summary>
        /// Removes by Key; any exception from Remove is swallowed, so callers cannot tell whether a
        /// value was removed.
        /// </summary>
        public static void RemoveValue(DimensionalValue dvX)
        {
            try
            {
                stackValues.Remove(dvX.Key);
            }
            catch { }
        }

        public static void ClearValues()
        {
            try
            {
                stackValues.Clear();
            }
            catch { }
        }

        /// <summary>
        /// Will return the zero based index into buttonText.  If the dialog is cancelled, -1 is returned.
        /// </summary>
        public static int QuestionDialog(string question, string caption, int defaultButtonIndex, int cancelButtonIndex, params string[] buttonText)
        {
            // The dialog is modal, so ButtonIndex is read only after the user has answered or
            // cancelled.
            frmQuestionDialog dialog = new frmQuestionDialog(question, caption, defaultButtonIndex, cancelButtonIndex, false, buttonText);
            dialog.ShowDialog();
            return dialog.ButtonIndex;
        }
        /// <summary>
        /// The button at index (int)Yes, (int)No, (int)Cancel answers Yes, No, Cancel.
        /// </summary>
        public static QuestionActions QuestionDialog(string question, string caption, QuestionActions defaultButton, QuestionActions cancelButton, string[] buttonText)
        {
            // Assumes each enum value equals its button's position. A cancel returns -1, which is
            // cast to QuestionActions even if no member has that value.
            return (QuestionActions)QuestionDialog(question, caption, (int)defaultButton, (int)cancelButton, buttonText);
        }
        /// <summary>
        /// Shows one button per unit symbol plus a trailing Cancel; the first unit is the default
        /// and Cancel is the cancel button. For example, with 3 units the buttons are [u1, u2, u3,
        /// Cancel]; index 3 or -1 returns null.
        /// </summary>
        public static UnitDefinition QuestionDialog(string question, string caption, UnitDefinitionsCollection unitDefinitions)
        {
            string[] buttonText = new string[unitDefinitions.Count + 1];
            int i = 0;
            // The buttons follow enumeration order, and the answer is mapped back with the indexer
            // at 735, so the two orders must match.
            foreach (UnitDefinition ud in unitDefinitions)
                buttonText[i++] = ud.Symbol;
            buttonText[unitDefinitions.Count] = "Cancel";
            frmQuestionDialog dialog = new frmQuestionDialog(question, caption, 0, unitDefinitions.Count, true, buttonText);
            dialog.ShowDialog();
            if (dialog.ButtonIndex >= 0 && dialog.ButtonIndex < unitDefinitions.Count)
                return unitDefinitions[dialog.ButtonIndex];
            else
                return null;
        }
        /// <summary>
        /// Returns true at once if dv's quantity type name already matches. Otherwise it asks the
        /// user to reset the units. dv is converted in place and the display repainted only when
        /// the user picks a unit, and the method returns false on cancel.
        /// </summary>
        public static bool ValidateQuantityType(DimensionalValue dv, QuantityType requiredQuantityType)
        {
            // Types are compared by Name, not by reference, and dv.UnitDefinition must not be
            // null.
            if (dv.UnitDefinition.QuantityType.Name == requiredQuantityType.Name)
                return true;
            //Handle as number type as special case
            if (requiredQuantityType.Name == "Number")
            {
                // For "Number", button 0 picks DEC, button 1 picks %, and Cancel (2) or a
                // dismissed dialog (-1) falls to the default branch and returns false.
                switch (QuestionDialog("Decimal (scalar) value for X. Reset units below or cancel.", "Number Required", 0, 2, "DEC", "%", "Cancel"))
                {
                    case 0:
                        dv.SetUnitsForCurrentValue(UnitDefinitions["DEC"]);
                        MainDisplay.Invalidate();
                        return true;
                    case 1:
                        dv.SetUnitsForCurrentValue(UnitDefinitions["%"]);
                        MainDisplay.Invalidate();
                        return true;
                    default:
                        return false;
                }
            }
            else
            {
                // For any other type, the user chooses from that type's own units; null means the
                // dialog was cancelled.
                UnitDefinition ud = QuestionDialog("'" + requiredQuantityType.Name + "' units required.  Select units below or cancel.", "Reset Units", requiredQuantityType.UnitDefinitions);
                if (null == ud)
                    return false;
                dv.SetUnitsForCurrentValue(ud);
                MainDisplay.Invalidate();
                return true;
            }
        }

        /// <summary>
        /// Read from CurrentCulture once and cached, so a later culture change is not picked up. If
        /// the culture's own value is empty, it is read again on every call.
        /// </summary>
        public static string NumberDecimalSeparator
        {
            get
            {
                if (numberDecimalSeparator == "")
                    numberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                return numberDecimalSeparator;
            }
        }
        public static string NumberGroupSeparator
        {
            get
            {
                if (numberGroupSeparator == "")
                    numberGroupSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
                return numberGroupSeparator;
            }
        }
        public static string NegativeSign
        {
            get
            {
                if (negativeSign == "")
                    negativeSign = CultureInfo.CurrentCulture.NumberFormat.NegativeSign;
                return negativeSign;
            }
        }
        /// <summary>
        /// Builds a '#' digit pattern from the culture's group sizes and ends it with "0", so at
        /// least one digit is always shown.
        /// </summary>
        public static string NumberFormatString
        {
            get
            {
                if (numberFormatString == "")
                {
                    int[] numberGroupSizes = CultureInfo.CurrentCulture.NumberFormat.NumberGroupSizes;
                    // The loop joins group sizes with commas. For sizes {3,2}, the first pass
                    // gives "###" and the second gives "##,###". With a single size {3}, the inner
                    // block adds a second group, giving "###,###".
                    foreach (int j in numberGroupSizes)
                    {
                        if (numberFormatString != "")
                            numberFormatString = "," + numberFormatString;
                        numberFormatString = new string('#', j) + numberFormatString;
                        if (numberGroupSizes.Length == 1)
                        {
                            numberFormatString = "," + numberFormatString;
                            numberFormatString = new string('#', j) + numberFormatString;
                        }
                    }
                }

                // Replaces the last '#' with '0'. For example, "###,###" becomes "###,##0". This
                // line runs on every read, but once the string ends in '0' it changes nothing.
                numberFormatString = numberFormatString.Substring(0, numberFormatString.Length - 1) + "0";
                return numberFormatString;
            }
        }

        /// <summary>
        /// Turns long unit names into the short symbols used for lookup and display. C, F and R
        /// become degree symbols only when qt is "Temperature", and "$ US" becomes "USD ($)"
        /// through FormatCurrencySymbolWithCode.
        /// </summary>
        public static string CorrectUnitString(string line, string qt)
        {
            switch (line)
            {
                case "acre (US survey)":
                    line = "acre US";
                    break;
                case "circular mil":
                    line = "circ mil";
                    break;
                case "mi² (US survey)":
                case "mi² US survey":
                    line = "mi^2^ US";
                    break;
                case "$ US":
                    line = FormatCurrencySymbolWithCode("USD");
                    break;
                case "ft (US survey)":
                    line = "ft US";
                    break;
                case "year":
                    line = "yr";
                    break;
                case "light year":
                    line = "light yr";
                    break;
                case "microinch":
                    line = "microinch";
                    break;
                case "ton, metric":
                    line = "tonne";
                    break;
                case "fluid ounce":
                    line = "fl oz";
                    break;
                case "gal (US)":
                    line = "gal US";
                    break;
                case "none":
                    line = "DEC";
                    break;
                case "C":
                    if (qt == "Temperature")
                        line = "°C";
                    break;
                case "F":
                    if (qt == "Temperature")
                        line = "°F";
                    break;
                case "R":
                    if (qt == "Temperature")
                        line = "°R";
                    break;
            }
            // Superscripts are always rewritten into ^n^ markup after the switch. For example,
            // "m²" becomes "m^2^", while a case above may already have produced markup directly.
            line = line.Replace("²", "^2^");
            line = line.Replace("³", "^3^");

            return line;
        }

        /// <summary>
        /// Matching is exact and case-sensitive. An unknown code, or null, falls through to an
        /// empty string. Several codes share a symbol, such as "$" or "kr", and the BRL symbol
        /// includes a trailing space.
        /// </summary>
        public static string GetCurrencySymbolByCode(string threeLetterCurrencyCode)
        {
            switch (threeLetterCurrencyCode)
            {
                case "ARS":
                    return "$";
                case "AUD":
                    return "$";
                case "BHD":
                    return "BD";
                case "BWP":
                    return "P";
                case "BRL":
                    return "R$ ";
                case "BND":
                    return "$";
                case "CAD":
                    return "$";
                case "CLP":
                    return "$";
                case "CNY":
                    return "Y";
                case "COP":
                    return "$";
                case "CYP":
                    return "£C";
                case "CZK":
                    return "Kč";
                case "DKK":
                    return "kr";
                case "EUR":
                    return "€";
                case "HUF":
                    return "Ft";
                case "ISK":
                    return "kr.";
                case "INR":
                    return "Rs";
                case "IDR":
                    return "Rp";
                case "IRR":
                    return "Rls";
                case "ILS":
                    return "NIS";
                case "JPY":
                    return "¥";
                case "KRW":
                    return "W";
                case "KWD":
                    return "KD";
                case "MYR":
                    return "R";
                case "MTL":
                    return "Lm";
                case "MUR":
                    return "Mau Rs";
                case "MXN":
                    return "$";
                case "NPR":
                    return "NRs";
                case "NZD":
                    return "$";
                case "NOK":
                    return "kr";
                case "OMR":
                    return "RO";
                case "PKR":
                    return "Rs";
                case "PLN":
                    return "zł";
                case "GBP":
                    return "£";
                case "QAR":
                    return "QR";
                case "SAR":
                    return "SRls";
                case "SGD":
                    return "$";
                case "SIT":
                    return "SIT";
                case "ZAR":
                    return "R";
                case "LKR":
                    return "SLRs";
                case "SEK":
                    return "kr";
                case "CHF":
                    return "SFr.";
                case "THB":
                    return "Bt";
                case "TTD":
                    return "TT$";
                case "AED":
                    return "Dh";
                case "VEB":
                    return "Bs";
                case "USD":
                    return "$";
            }
            return "";
        }

        public static DataTable LoadExchangeRateList()
        {
            // The rates file sits next to the executable, like the settings file.
            string filepath = ApplicationSettingsPath + @"\Rates";
            //if the rates file does not exist, then attempt to read current rates from web.
            if (!File.Exists(filepath) && GetExchangeRatesFromWeb())
                QuantityTypes.LoadCurrencies();

            DataTable dt = new DataTable("Rates");
            dt.Columns.Add("Name");
            dt.Columns.Add("Symbol");
            dt.Columns.Add("Value");
            // If the file still does not exist, an empty table with the three columns is returned.
            if (File.Exists(filepath))
            {
                StreamReader sr = new StreamReader(filepath);
                string file = sr.ReadToEnd();
                sr.Close();
                // Records are separated by ';' and fields by ','. The loop starts at 1, so the
                // text before the first ';' is never turned into a row.
                string[] lines = file.Split(';');
                char[] seps = { ',' };
                for (int i = 1; i < lines.Length; i++)
                {
                    string[] values = lines[i].Split(seps);
                    // The string array fills Name, Symbol and Value in order. For example, the
                    // segment "a,b,c" becomes a row with Name a, Symbol b and Value c, and an
                    // empty trailing segment still adds a row.
                    dt.Rows.Add(values);
                }
            }
            return dt;
        }

        /// <summary>
        /// Returns true only when the service returned non-empty text that was then written to the
        /// Rates file. Every failure path shows a message box and returns false.
        /// </summary>
        public static bool GetExchangeRatesFromWeb()
        {
            if (!HaveIPAddress())
            {
                MessageBox.Show("Unable to retrieve exchange rates from the web.\r\n\r\nCould not locate Internet connection.", "Update Not Completed");
                return false;
            }
            Services svc = new Services();
            svc.Url = "http://www.calc-services.example/Services.asmx";
            string r = "";
            try
            {
                // The request text is "Ultimate|" followed by ProductVersion(), so the culture's
                // decimal separator appears in it.
                r = svc.GetRates("Ultimate|" + ProductVersion());
            }
            catch (System.Exception z)
            {
                // On an exception, r stays empty, so the write below is skipped and the method
                // returns false.
                MessageBox.Show("Unable to retrieve exchange rates from the web.\r\n\r\n" + z.Message, "Update Not Completed");
            }

            if (r.Length > 0)
            {
                string fileName = ApplicationSettingsPath + @"\Rates";
                if (File.Exists(fileName))
                {
                    // The old file is deleted before the new text is written, so the response
                    // fully replaces it.
                    File.Delete(fileName);
                }

                StreamWriter sw = new StreamWriter(fileName);
                sw.Write(r);
                sw.Close();
                // The update date is set only after a successful write.
                Settings.LastExchangeRateUpdateDate = DateTime.Now;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Treats the device as online when the first address for its own host name is not the
        /// loopback 127.0.0.1. Only the first address is checked, and any exception (including an
        /// empty address list) returns false.
        /// </summary>
        public static bool HaveIPAddress()
        {
            try
            {
                string strHostName = "";
                strHostName = Dns.GetHostName();
                // Find host by name
                IPHostEntry iphostentry = Dns.GetHostByName(strHostName);
                string strIPAddress = iphostentry.AddressList[0].ToString();
                if (strIPAddress != IPAddress.Parse("127.0.0.1").ToString())
                    return true;
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        public static string ProductVersion()
        {
            System.Version version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
            // Uses the culture's decimal separator between major and minor. For example, version
            // 2.1 build 5 in a comma culture gives "Version: 2,1   Build: 5".
            return "Version: " + version.Major + NumberDecimalSeparator + version.Minor + "   Build: " + version.Build;
        }

        public static string ApplicationSettingsPath
        {
            get
            {
                // The folder of the running assembly; both the Settings and Rates files live here.
                return System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
            }
        }

        public static string FormatCurrencySymbolWithCode(string currencyCode)
        {
            // For example, "EUR" gives "EUR (€)", and an unknown code such as "XYZ" gives "XYZ
            // ()".
            return currencyCode + " (" + GetCurrencySymbolByCode(currencyCode) + ")";
        }

        public static void KeyClick()
        {
            // The key click is muted by the Keyclick setting, but PlayAlarm below ignores settings
            // and always plays.
            if (Settings.Keyclick)
                keySound.Play();
        }

        public static void PlayAlarm()
        {
            alarmSound.Play();
        }

        /// <summary>
        /// Pushes and shows the cursor at once; each push should be paired with a PopCursor.
        /// </summary>
        public static void PushCursor(Cursor cursor)
        {
            cursorStack.Push(cursor);
            Cursor.Current = cursor;
        }
        public static void PushCursor()
        {
            cursorStack.Push(Cursors.WaitCursor);
            Cursor.Current = Cursors.WaitCursor;
        }

        /// <summary>
        /// Pops one cursor if there is one and then shows the new top, or the default cursor when
        /// the stack is empty. For example, after pushing Wait then a custom cursor, one pop shows
        /// Wait and a second shows Default; extra pops do nothing.
        /// </summary>
        public static void PopCursor()
        {
            if (cursorStack.Count > 0)
                cursorStack.Pop();
            if (cursorStack.Count > 0)
                Cursor.Current = (Cursor)cursorStack.Peek();
            else
                Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Re-applies the top cursor without changing the stack, such as after another control has
        /// replaced Cursor.Current.
        /// </summary>
        public static void RefreshCursor()
        {
            if (cursorStack.Count > 0)
                Cursor.Current = (Cursor)cursorStack.Peek();
            else
                Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Discards every pending push at once, so pops made later by earlier pushers just fall
        /// through to the default cursor.
        /// </summary>
        public static void ClearCursorStack()
        {
            cursorStack = new Stack();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Updates a value's context menu before it is shown. The menu items are looked up by
        /// casting enum members to indexes, so the menu's item order must match the enum.
        /// </summary>
        public class ContextMenuUtilities
        {
            private ContextMenuUtilities() { }
            /// <summary>
            /// Despite its name, SetMenuItemVisibleState only enables or disables items; every item
            /// stays in the menu.
            /// </summary>
            public static void UpdateMenu(ContextMenu cm, DimensionalValue dv, bool showRecallMenu, bool allowPastes, bool showRecallUnits)
            {
                if (dv != null)
                {
                    bool hasFractional = false;
                    // hasFractional is true only when the value has units and its quantity type
                    // has more than one unit, so a single-unit type disables Copy, Convert and the
                    // display options.
                    if (dv.UnitDefinition != null && dv.UnitDefinition.QuantityType.UnitDefinitions.Count > 1)
                        hasFractional = true;

                    bool bBasicDisplay = hasFractional;

                    string fractionItemText = "Fraction";
                    if (hasFractional)
                    {
                        // The symbol is lowercased first. For example, "Deg" and "deg" both label
                        // the item "D.M.S", and bin, oct and hex values disable the
                        // Decimal/Fraction pair.
                        switch (dv.UnitDefinition.Symbol.ToLower())
                        {
                            case "bin":
                            case "oct":
                            case "hex":
                                bBasicDisplay = false;
                                break;
                            case "deg":
                                fractionItemText = "D.M.S";
                                break;
                            case "hr":
                                fractionItemText = "H:M:S";
                                break;
                            case "min":
                                fractionItemText = "M:S";
                                break;
                            case "s":
                                fractionItemText = "S";
                                break;
                            case "ft":
                                fractionItemText = "F I F";
                                break;
                            case "in":
                                fractionItemText = "I F";
                                break;
                        }
                    }

                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Copy], hasFractional);
                    if (allowPastes)
                    {
                        // Paste is enabled only when the clipboard holds the
                        // "SerializableDimensionalValue" format; any exception while reading the
                        // clipboard disables it silently.
                        try
                        {
                            FenveVo.Windows.Forms.IDataObject iData = FenveVo.Windows.Forms.Clipboard.GetDataObject();
                            if (iData.GetDataPresent("SerializableDimensionalValue"))
                                SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Paste], true);
                            else
                                SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Paste], false);
                        }
                        catch
                        {
                            SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Paste], false);
                        }
                    }
                    else
                        SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Paste], false);

                    // This reads Paste's Enabled state, which was set just above, so the Paste
                    // logic must run first.
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Seperator1], hasFractional || cm.MenuItems[(int)DVContextMenuItem.Paste].Enabled);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Clear], true);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.ClearAll], true);
                    // This parses as (showRecallMenu && hasFractional) ? true : showRecallUnits,
                    // so showRecallUnits alone can enable it even when showRecallMenu is false.
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Seperator2], showRecallMenu && hasFractional ? true : showRecallUnits);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Recall], showRecallMenu ? hasFractional : false);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.RecallUnits], showRecallMenu && hasFractional ? true : showRecallUnits);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Seperator3], hasFractional);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Convert], hasFractional);

                    if (bBasicDisplay)
                    {
                        SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Seperator5], true);
                        SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Decimal], true);
                        SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Fraction], true);
                        cm.MenuItems[(int)DVContextMenuItem.Fraction].Text = fractionItemText;
                        // Exactly one of Decimal and Fraction is checked, based on
                        // DisplayAsDecimal.
                        cm.MenuItems[(int)DVContextMenuItem.Decimal].Checked = dv.DisplayAsDecimal;
                        cm.MenuItems[(int)DVContextMenuItem.Fraction].Checked = !dv.DisplayAsDecimal;
                    }
                    else
                    {
                        SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Seperator5], false);
                        SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Decimal], false);
                        SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Fraction], false);
                    }
                }
                else
                {
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Copy], false);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Paste], false);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Seperator1], false);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Clear], false);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.ClearAll], true);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Seperator2], true);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Recall], false);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.RecallUnits], true);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Seperator3], false);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Convert], false);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Seperator5], false);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Decimal], false);
                    SetMenuItemVisibleState(cm.MenuItems[(int)DVContextMenuItem.Fraction], false);
                }
            }
            /// <summary>
            /// The main-display version uses the MainDisplayDVContextMenuItem indexes and has no
            /// Recall, RecallUnits or ClearAll items. The clipboard is always checked, and a
            /// clipboard error is reported in a message box.
            /// </summary>
            public static void UpdateMenu(ContextMenu cm, DimensionalValue dv)
            {
                if (dv != null)
                {
                    bool hasFractional = false;
                    if (dv.UnitDefinition != null && dv.UnitDefinition.QuantityType.UnitDefinitions.Count > 1)
                        hasFractional = true;

                    bool bBasicDisplay = hasFractional;

                    string fractionItemText = "Fraction";
                    if (hasFractional)
                    {
                        switch (dv.UnitDefinition.Symbol.ToLower())
                        {
                            case "bin":
                            case "oct":
                            case "hex":
                                bBasicDisplay = false;
                                break;
                            case "deg":
                                fractionItemText = "D.M.S";
                                break;
                            case "hr":
                                fractionItemText = "H:M:S";
                                break;
                            case "min":
                                fractionItemText = "M:S";
                                break;
                            case "s":
                                fractionItemText = "S";
                                break;
                            case "ft":
                                fractionItemText = "F I F";
                                break;
                            case "in":
                                fractionItemText = "I F";
                                break;
                        }
                    }

                    SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Copy], hasFractional);
                    try
                    {
                        FenveVo.Windows.Forms.IDataObject iData = FenveVo.Windows.Forms.Clipboard.GetDataObject();
                        if (iData.GetDataPresent("SerializableDimensionalValue"))
                            SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Paste], true);
                        else
                            SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Paste], false);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                        SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Paste], false);
                    }

                    SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Seperator1], hasFractional || cm.MenuItems[(int)MainDisplayDVContextMenuItem.Paste].Enabled);
                    SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Clear], true);
                    SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Seperator2], hasFractional);
                    // Seperator3 is set here but then overwritten by the bBasicDisplay branch
                    // below, so its final state follows bBasicDisplay.
                    SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Seperator3], hasFractional);
                    SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Convert], hasFractional);

                    if (bBasicDisplay)
                    {
                        SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Seperator3], true);
                        SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Decimal], true);
                        SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Fraction], true);
                        cm.MenuItems[(int)MainDisplayDVContextMenuItem.Fraction].Text = fractionItemText;
                        cm.MenuItems[(int)MainDisplayDVContextMenuItem.Decimal].Checked = dv.DisplayAsDecimal;
                        cm.MenuItems[(int)MainDisplayDVContextMenuItem.Fraction].Checked = !dv.DisplayAsDecimal;
                    }
                    else
                    {
                        SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Seperator3], false);
                        SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Decimal], false);
                        SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Fraction], false);
                    }
                }
                else
                {
                    SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Copy], false);
                    SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Paste], false);
                    SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Seperator1], false);
                    SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Clear], false);
                    // Without a value, only Seperator2 stays enabled.
                    SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Seperator2], true);
                    SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Convert], false);
                    SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Seperator3], false);
                    SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Decimal], false);
                    SetMenuItemVisibleState(cm.MenuItems[(int)MainDisplayDVContextMenuItem.Fraction], false);
                }
            }

            /// <summary>
            /// Sets Enabled only and never hides the item.
            /// </summary>
            private static void SetMenuItemVisibleState(MenuItem mi, bool show)
            {
                mi.Enabled = show;
            }
        }

        /// <summary>
        /// A rate record with three strings. Its constructor takes symbol, name, value, in a
        /// different order from the table's Name, Symbol, Value columns.
        /// </summary>
        private struct RateDefinition
        {
            public string Symbol;
            public string Name;
            public string Value;

            public RateDefinition(string symbol, string name, string val)
            {
                this.Symbol = symbol;
                this.Name = name;
                this.Value = val;
            }
        }
    }
}
