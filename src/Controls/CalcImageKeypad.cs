/*
 * Builds a clickable calculator keypad from drawn bitmaps. For the chosen KeypadIndex,
 * DrawKeypadImages paints an up bitmap and a pressed bitmap through DrawKeypad. LoadKeypad builds
 * a matching hit map of columns and buttons that ties pixel ranges to KeyCommands. On mouse down
 * the key under the pointer is found and only its rectangle is repainted from the pressed bitmap;
 * on mouse up KeypadKeyPressed is raised if the release lands on the same key. The main keypad
 * depends on the current base, RPN mode and a 16-key entry condition, and TabMini depends on the
 * 16-key condition. Both methods read that state, so they are always called together to keep the
 * drawn labels and the hit map in step.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using FenveVo;
using FenveVo.Enums;
using ContentAlignment = FenveVo.Enums.ContentAlignment;
namespace FenveVo.Controls
{
	/// <summary>
	/// Encapsulates a single keypad button by associating the button's bitmap
	/// region coordinates with its CalcFunctionID. All KeypadButton
	/// structs in the ImageKeypad's keypadColumn struct array combine to define
	/// its behavior.
	/// </summary>
	public struct KeypadButton
	{
		/// <summary>
		/// Top corner of button within image.
		/// </summary>
		public int top;
		/// <summary>
		/// Bottom corner of button within image.
		/// </summary>
		public int bottom;
		/// <summary>
		/// Identifies CALC function executed when this button is pressed.
		/// </summary>
		public KeyCommands keyID;

		/// <summary>
		/// Assigns values to this KeypadButton struct's variables.
		/// </summary>
		/// <param name="t"></param>
		/// <param name="b"></param>
		/// <param name="k"></param>
		public void InitButton( int t, int b, KeyCommands k)
		{
			// GetKeyPressed treats top and bottom as a half-open range: with t=3 and b=18, rows 3
			// through 17 hit the button and row 18 does not. KeypadButton is a struct, so this
			// must be called on the array element itself, as LoadKeypad does with
			// Buttons[j].InitButton. Calling it on a local copy would leave the entry in the array
			// unchanged.
			top = t;
			bottom = b;
			keyID = k;
		}
	}


	/// <summary>
	/// Combines multiple KeypadButton structs along with an integer
	/// defining the column's horizontal extent, whole region.
	/// The ImageKeypad's keypadColumn struct array combines to define
	/// its behavior.
	/// </summary>
	public struct KeypadColumn
	{
		/// <summary>
		/// Left edge of column.
		/// </summary>
		public int left;
		/// <summary>
		/// Right edge of column.
		/// </summary>
		public int right;
		/// <summary>
		/// Array of buttons in this column.
		/// </summary>
		public KeypadButton[] Buttons;

		/// <summary>
		/// Assigns values to this KeypadColumn struct's variables.
		/// </summary>
		/// <param name="l"></param>
		/// <param name="r"></param>
		/// <param name="buttonCount"></param>
		public void InitColumn( int l, int r, int buttonCount)
		{
			// The left to right span is also half-open in GetKeyPressed. The new array holds
			// buttonCount default buttons whose top and bottom are both zero; no y satisfies y >=
			// 0 and y < 0, so such a button never matches until InitButton fills it. LoadKeypad
			// calls this on columns[i] in place, which is needed because the struct is a value
			// type. Calling it again throws away the earlier Buttons array.
			left = l;
			right = r;
			Buttons = new KeypadButton[buttonCount];
		}

	}

	/// <summary>
	/// Arguments for the ImageKeypadEventHandler delegate.
	/// </summary>
	public class ImageKeypadEventArgs : EventArgs
	{
		/// <summary>
		/// Set by the constructor and readable or replaceable through KeyCommand.
		/// </summary>
		private KeyCommands keyCommand;
		/// <summary>
		/// Top coordinate of the button that has been pressed.
		/// </summary>
		public int Top;
		/// <summary>
		/// Left coordinate of the button that has been pressed.
		/// </summary>
		public int Left;

		/// <summary>
		/// Intializes a new instance of the ImageKeypadEventArgs class.
		/// </summary>
		/// <param name="kc"></param>
		public ImageKeypadEventArgs( KeyCommands kc, int x, int y): base() 
		{
			// OnMouseUp passes the mouse position at release. Top therefore gets the y coordinate
			// and Left the x coordinate of that point in the keypad's client pixels, not the
			// corner of the button's rectangle.
			keyCommand = kc;
			Top = y;
			Left = x;
		}
		/// <summary>
		/// Get or sets the ID of the key pressed.
		/// </summary>
		public KeyCommands KeyCommand
		{
			// OnKeypressed hands the same args instance to every subscriber, so a change made
			// through the setter is seen by any handler that runs later.
			get{return keyCommand;}
			set{keyCommand = value;}
		}
	}

	/// <summary>
	/// OnKeypressed raises the event with sender set to the CalcImageKeypad that raised it.
	/// </summary>
	public delegate void ImageKeypadEventHandler(object sender, ImageKeypadEventArgs e);

    /// <summary>
    /// Summary description for CalcImageKeypad.
    /// </summary>
    public partial class CalcImageKeypad : Panel
    {
        // These are the keypad types available for use.
        // Every keypad needs the same information for it's
        // creation so we will let a class do the dirty work.
        KeypadIndex keypadIndex;

        // These bitmaps are the two different images
        // used in the up and down states of the keypad.
        Image	kpImage;
        /// <summary>
        /// DrawKeypadImages replaces both bitmaps and disposes the old pair first, so this control
        /// owns them. OnPaint draws kpImage whole when no key is held. While a key is held it
        /// copies only pressedRect out of kpPressed at the same position, so the two bitmaps must
        /// share one layout.
        /// </summary>
        Image	kpPressed;

        // This is the holder of the keys on the keypad,
        // it has all of the information that is needed
        // to handle the button presses.
        KeypadColumn[] columns;

        // These two will hold the last key pressed
        // and the last rectangle drawn of a
        // pressed key.
        KeyCommands lastKeyPressed = KeyCommands.KeyNone;
        /// <summary>
        /// GetKeyPressed sets pressedRect on every hit, and OnMouseUp calls it again, which
        /// replaces pressedRect with the rectangle of whatever key lies under the release point.
        /// lastRect keeps the rectangle of the key that was pressed on mouse down, so OnMouseUp can
        /// repaint exactly that key back to its up image.
        /// </summary>
        Rectangle lastRect;

        // This will hold the last rectangle drawn
        // for use draw the pressed image.
        Rectangle pressedRect;

        // Base notation, needed to allow to change for base calc
        Bases currentBase = Bases.Dec;

        /// <summary>
        /// LoadKeypad and DrawKeypadImages both reset this to false. Only the Dec branch of the
        /// main keypad and the TabMini branch set it to true, and only when Use16KeyEntryMode is
        /// on, the X value is not shown as a decimal, and its unit symbol is "ft". Every other
        /// keypad, and every other base, leaves it false after either method runs.
        /// </summary>
        bool use16Keys = false;
        /// <summary>
        /// Read-only from outside; SetBase is the only code that changes currentBase.
        /// </summary>
        public Bases CurrentBase
        {
            get
            {
                // The starting value is Dec, so the main keypad is first built with the decimal
                // digit columns.
                return currentBase;
            }
        }

        /// <summary>
        /// Reports the state from the last LoadKeypad or DrawKeypadImages run; reading it does not
        /// re-check the settings.
        /// </summary>
        public bool Use16Keys
        {
            get
            {
                // A caller can compare this with the current settings to decide whether SetBase
                // with forceUpdate is needed.
                return use16Keys;
            }
        }

        // Setting the text redraws the keypad so the label shows.
        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Invalidate only queues a repaint, so setting base.Text after it still lets the
                // next OnPaint read the new value. OnPaint draws the text over the keypad image at
                // x 4 in a strip 18 pixels high across the full width.
                this.Invalidate();
                base.Text = value;
            }
        }

        // Constructor, for drawing a keypad in the
        // full size of the form.
        public CalcImageKeypad(Control parent, KeypadIndex keypadTypeIndex)
        {
            // Parent is assigned first because the next line reads its size. For a parent 240 wide
            // and 300 high the keypad gets bounds (0, 0, 240, 300).
            this.Parent = parent;
            this.Bounds = new Rectangle(0,0, parent.Width, parent.Height);
            keypadIndex = keypadTypeIndex;

            // Prepare the keypad.
            DrawKeypadImages();
            // Both methods recompute use16Keys from the same settings. The drawn labels and the
            // hit map therefore agree, provided those settings do not change between the two
            // calls.
            LoadKeypad();
        }

        // Constructor, for drawing a keypad in the
        // given bounds.
        public CalcImageKeypad(Control parent, KeypadIndex keypadTypeIndex, Rectangle bounds)
        {
            this.Parent = parent;
            // The bounds are used as given. OnPaint draws the bitmap from the control's origin and
            // does not fit it to these bounds.
            this.Bounds = bounds;
            keypadIndex = keypadTypeIndex;

            // Prepare the keypad.
            DrawKeypadImages();
            // Images first and layout second, the same order as the first constructor.
            LoadKeypad();
        }

        // Constructor, used for the smaller levels
        // of the keypad, the small sections that
        // appear at the bottom of the form.
        public CalcImageKeypad(Control parent, KeypadIndex keypadTypeIndex, int top, int left)
        {
            this.Parent = parent;
            // keypadIndex has to be set before DrawKeypadImages, because its switch picks which
            // bitmap to draw.
            keypadIndex = keypadTypeIndex;

            // Prepare the keypad.
            DrawKeypadImages();
            // The height comes from kpImage, so DrawKeypadImages must run before this line. The
            // width stretches from left to the parent's right edge. For example, left 0 and top
            // 200 on a parent 240 wide, with an image 34 pixels high, give bounds (0, 200, 240,
            // 34).
            this.Bounds = new Rectangle(left,top,parent.Width - left, kpImage.Height);
            LoadKeypad();
        }


        // This method allows the form to set the current base
        // on the keypad when a new repesentation is chosen.
        public void SetBase(Bases newBase, bool forceUpdate)
        {
            // Nothing happens when the base is unchanged, unless forceUpdate is set. forceUpdate
            // lets a caller rebuild after a change to RPN mode or the 16-key condition, which both
            // methods read, when the base itself has not changed.
            if ((newBase != currentBase) ||  forceUpdate)
            {
                // The new base is stored before LoadKeypad and DrawKeypadImages run, because both
                // switch on currentBase when building the main keypad.
                currentBase = newBase;
                // Fool us so that the image of the keypad changes.
                if((keypadIndex == KeypadIndex.MainKeypadWithTabs) || 
                    (keypadIndex == KeypadIndex.TabMini))
                {
                    // Only these two keypads are rebuilt. MainKeypadWithTabs switches its digit
                    // columns on the base, and TabMini switches its layout on the 16-key
                    // condition. Every other keypad keeps its layout and images and is only
                    // repainted.
                    LoadKeypad();
                    DrawKeypadImages();
                }
                // The whole control is repainted so that the rebuilt kpImage replaces what was on
                // screen.
                this.Invalidate();
            }
        }

        // Redraws the keypad images and redraws the control.  This
        // is used to reload the images with new button names (Statistic label)
        public void RedrawKeypad()
        {
            // Only the bitmaps are rebuilt; the columns hit map keeps its current layout.
            DrawKeypadImages();
            // A whole-control repaint, so OnPaint draws the new kpImage everywhere.
            this.Invalidate();
        }

        // This method will load the keypad with the correct 
        // setup so that it will seem smaller than the
        // rest of the keypad (a sub-keypad).
        // 9/3/02 1.0.3 Changed to array with 1 element if there are not 2
        // so that the keys don't respond when dragging. fixed timer keys.
        private void LoadKeypad() 
        {
            // The reset means keypads that never run the 16-key test finish with it false. Every
            // case below assigns a new columns array, so the previous layout is dropped as a
            // whole.
            use16Keys = false;
            // All values are edges in bitmap pixels: InitColumn takes left and right x, and
            // InitButton takes top and bottom y. They follow the x, y, width and height rectangles
            // that DrawKeypadImages gives DrawButton for the same keypad. For example, a button
            // drawn at x 43 with width 37 gets a column from 44 to 80.
            switch( keypadIndex )
            {
                #region Math 1st Level Keypad  - NOT USED 8/11/03
                // A grid of five columns by four rows. Each column is 36 pixels wide with 4-pixel
                // gaps (4-40, 44-80, 84-120, 124-160, 164-200). Rows are 15 pixels high at an
                // 18-pixel pitch, so a point in a gap, such as y 19 or x 41, returns KeyNone.
                case KeypadIndex.Math1:
                    columns = new KeypadColumn[5];
                    columns[0].InitColumn(4, 40, 4);
                    columns[0].Buttons[0].InitButton(3, 18, KeyCommands.KeyLog);
                    columns[0].Buttons[1].InitButton(21, 36, KeyCommands.Key10ToTheXPower);
                    columns[0].Buttons[2].InitButton(39, 54, KeyCommands.KeyLn);
                    columns[0].Buttons[3].InitButton(57, 72, KeyCommands.KeyEToTheXPower);

                    columns[1].InitColumn(44, 80, 4);
                    columns[1].Buttons[0].InitButton(3, 18, KeyCommands.KeySIN);
                    columns[1].Buttons[1].InitButton(21, 36, KeyCommands.KeyCOS);
                    columns[1].Buttons[2].InitButton(39, 54, KeyCommands.KeyTAN);
                    columns[1].Buttons[3].InitButton(57, 72, KeyCommands.KeySquare);

                    columns[2].InitColumn(84, 120, 4);
                    columns[2].Buttons[0].InitButton(3, 18, KeyCommands.KeyASIN);
                    columns[2].Buttons[1].InitButton(21, 36, KeyCommands.KeyACOS);
                    columns[2].Buttons[2].InitButton(39, 54, KeyCommands.KeyATAN);
                    columns[2].Buttons[3].InitButton(57, 72, KeyCommands.KeySquareRoot);

                    columns[3].InitColumn(124, 160, 4);
                    columns[3].Buttons[0].InitButton(3, 18, KeyCommands.KeySINH);
                    columns[3].Buttons[1].InitButton(21, 36, KeyCommands.KeyCOSH);
                    columns[3].Buttons[2].InitButton(39, 54, KeyCommands.KeyTANH);
                    columns[3].Buttons[3].InitButton(57, 72, KeyCommands.KeyYToTheXPower);

                    columns[4].InitColumn(164, 200, 4);
                    columns[4].Buttons[0].InitButton(3, 18, KeyCommands.KeyASINH);
                    columns[4].Buttons[1].InitButton(21, 36, KeyCommands.KeyACOSH);
                    columns[4].Buttons[2].InitButton(39, 54, KeyCommands.KeyATANH);
                    columns[4].Buttons[3].InitButton(57, 72, KeyCommands.KeyInverse);
                    break;
                #endregion

                #region Math 2nd Level
                // Same grid as Math1; only the commands differ. For example, x 50 and y 25 fall in
                // column 1 (44 to 79) and row 1 (21 to 35), which gives KeyCeiling.
                case KeypadIndex.Math2:
                    columns = new KeypadColumn[5];
                    columns[0].InitColumn(4, 40, 4);
                    columns[0].Buttons[0].InitButton(3, 18, KeyCommands.Key2X);
                    columns[0].Buttons[1].InitButton(21, 36, KeyCommands.Key3X);
                    columns[0].Buttons[2].InitButton(39, 54, KeyCommands.KeyXDividedBy2);
                    columns[0].Buttons[3].InitButton(57, 72, KeyCommands.KeyXDividedBy3);

                    columns[1].InitColumn(44, 80, 4);
                    columns[1].Buttons[0].InitButton(3, 18, KeyCommands.KeyFloor);
                    columns[1].Buttons[1].InitButton(21, 36, KeyCommands.KeyCeiling);
                    columns[1].Buttons[2].InitButton(39, 54, KeyCommands.KeyTruncate);
                    columns[1].Buttons[3].InitButton(57, 72, KeyCommands.KeyMOD); 

                    columns[2].InitColumn(84, 120, 4);
                    columns[2].Buttons[0].InitButton(3, 18, KeyCommands.KeyGamma);
                    columns[2].Buttons[1].InitButton(21, 36, KeyCommands.KeyERF);
                    columns[2].Buttons[2].InitButton(39, 54, KeyCommands.KeyFactorial);
                    columns[2].Buttons[3].InitButton(57, 72, KeyCommands.KeyRND);

                    columns[3].InitColumn(124, 160, 4);
                    columns[3].Buttons[0].InitButton(3, 18, KeyCommands.KeyJ0);
                    columns[3].Buttons[1].InitButton(21, 36, KeyCommands.KeyY0);
                    columns[3].Buttons[2].InitButton(39, 54, KeyCommands.KeyI0);
                    columns[3].Buttons[3].InitButton(57, 72, KeyCommands.KeyK0);

                    columns[4].InitColumn(164, 200, 4);
                    columns[4].Buttons[0].InitButton(3, 18, KeyCommands.KeyJ1);
                    columns[4].Buttons[1].InitButton(21, 36, KeyCommands.KeyY1);
                    columns[4].Buttons[2].InitButton(39, 54, KeyCommands.KeyI1);
                    columns[4].Buttons[3].InitButton(57, 72, KeyCommands.KeyK1);
                    break;
                #endregion

                #region Solver 1st Level
                case KeypadIndex.Solver:
                    // Initialize the keypad structure.
                    columns = new KeypadColumn[7];

                    // A bar of one-button columns, all on rows 17 to 31, with the mini keypad
                    // toggle higher up on rows 1 to 13.
                    columns[0].InitColumn(2, 34, 1);
                    columns[0].Buttons[0].InitButton(17, 32, KeyCommands.KeyPickSolver);
					
                    columns[1].InitColumn(38, 62, 1);
                    columns[1].Buttons[0].InitButton(17, 32, KeyCommands.KeySolverFieldFIX);

                    columns[2].InitColumn(67, 101, 1);
                    columns[2].Buttons[0].InitButton(17, 32, KeyCommands.KeyRecall);

                    columns[3].InitColumn(106, 152, 1);
                    columns[3].Buttons[0].InitButton(17, 32, KeyCommands.KeyConvertUnits);

                    columns[4].InitColumn(157, 203, 1);
                    columns[4].Buttons[0].InitButton(17, 32, KeyCommands.KeyDiagram);
					
                    // Mini keypad toggle button
                    columns[5].InitColumn(204, 239, 1);
                    // The toggle column (204-239) and the Clear column (208-239) share x values
                    // but not rows. GetKeyPressed goes on to the next column when a column holds x
                    // but no row holds y. So x 220 and y 20 miss the toggle and return KeyClear,
                    // while x 220 and y 5 return KeyToggleKeypad.
                    columns[5].Buttons[0].InitButton(1, 14, KeyCommands.KeyToggleKeypad);

                    columns[6].InitColumn(208, 239, 1);
                    columns[6].Buttons[0].InitButton(17, 32, KeyCommands.KeyClear);
                    break;
                #endregion

                #region Financial 1st Level
                case KeypadIndex.Financial:
                    // Initialize the keypad structure.
                    columns = new KeypadColumn[5];

                    // Four bar buttons end at x 160, so a click from x 160 up to 203 on rows 17 to
                    // 31 returns KeyNone.
                    columns[0].InitColumn(2, 34, 1);
                    columns[0].Buttons[0].InitButton(17, 32, KeyCommands.KeyPickSolver);
					
                    columns[1].InitColumn(38, 74, 1);
                    columns[1].Buttons[0].InitButton(17, 32, KeyCommands.KeyRecall);

                    columns[2].InitColumn(77, 123, 1);
                    columns[2].Buttons[0].InitButton(17, 32, KeyCommands.KeyConvertUnits);

                    columns[3].InitColumn(128, 160, 1);
                    columns[3].Buttons[0].InitButton(17, 32, KeyCommands.KeyClear);
					
                    // Mini keypad toggle button
                    columns[4].InitColumn(204, 239, 1);
                    columns[4].Buttons[0].InitButton(1, 14, KeyCommands.KeyToggleKeypad);
                    break;
                #endregion

                #region Memory 1st Level
                case KeypadIndex.Memory:
                    // Initialize the keypad structure.
                    columns = new KeypadColumn[4];

                    // Three bar buttons on rows 17 to 31 and the toggle at 205 to 237 on rows 1 to
                    // 13.
                    columns[0].InitColumn(4, 41, 1);
                    columns[0].Buttons[0].InitButton(17, 32, KeyCommands.KeyRecall);
					
                    columns[1].InitColumn(46, 94, 1);
                    columns[1].Buttons[0].InitButton(17, 32, KeyCommands.KeyConvertUnits);

                    columns[2].InitColumn(99, 132, 1);
                    columns[2].Buttons[0].InitButton(17, 32, KeyCommands.KeyClear);

                    columns[3].InitColumn(205, 237, 1);
                    columns[3].Buttons[0].InitButton(1, 14, KeyCommands.KeyToggleKeypad);
                    break;
                #endregion

                #region Tape 1st Level
                case KeypadIndex.Tape:
                    // Initialize the keypad structure.
                    columns = new KeypadColumn[4];

                    // The same geometry and commands as Memory; the two keypads differ only in the
                    // colours that DrawKeypadImages uses.
                    columns[0].InitColumn(4, 41, 1);
                    columns[0].Buttons[0].InitButton(17, 32, KeyCommands.KeyRecall);
					
                    columns[1].InitColumn(46, 94, 1);
                    columns[1].Buttons[0].InitButton(17, 32, KeyCommands.KeyConvertUnits);

                    columns[2].InitColumn(99, 132, 1);
                    columns[2].Buttons[0].InitButton(17, 32, KeyCommands.KeyClear);

                    columns[3].InitColumn(205, 237, 1);
                    columns[3].Buttons[0].InitButton(1, 14, KeyCommands.KeyToggleKeypad);
                    break;
                #endregion

                #region Tabs 2nd Level
                case KeypadIndex.TabsOptionsHelp:
                    // Initialize the keypad structure.
                    columns = new KeypadColumn[2];
                    // Two narrow buttons on rows 2 to 19. x 27 and 28 fall between them and return
                    // KeyNone.
                    columns[0].InitColumn(6, 27, 1);
                    columns[0].Buttons[0].InitButton(2, 20, KeyCommands.KeySettings);

                    columns[1].InitColumn(29, 51, 1);
                    columns[1].Buttons[0].InitButton(2, 20, KeyCommands.KeyHelp);
                    break;
                #endregion

                #region PopDialog 2nd Level
                case KeypadIndex.PopupDialog:
                    // Initialize the keypad structure.
                    columns = new KeypadColumn[1];
                    // A single button. Because the right edge is exclusive, x 230 misses it while
                    // x 229 hits it.
                    columns[0].InitColumn(206, 230, 1);
                    columns[0].Buttons[0].InitButton(1, 18, KeyCommands.KeyOK);
                    break;
                #endregion

                #region Estimator 1st Level keypad
                case KeypadIndex.Estimator:
                    // Initialize the keypad structure.
                    columns = new KeypadColumn[7];

                    // Columns 3 (117-163) and 4 (160-201) share x 160 to 162 and the same rows, so
                    // the first column in array order wins: x 161 and y 20 return KeyConvertUnits.
                    // Columns 5 and 6 share x values but not rows, so Clear and the toggle stay
                    // apart.
                    columns[0].InitColumn(2, 32, 1);
                    columns[0].Buttons[0].InitButton(17, 32, KeyCommands.KeyPickSolver);
					
                    columns[1].InitColumn(37, 72, 1);
                    columns[1].Buttons[0].InitButton(17, 32, KeyCommands.KeyStore);

                    columns[2].InitColumn(77, 112, 1);
                    columns[2].Buttons[0].InitButton(17, 32, KeyCommands.KeyRecall);

                    columns[3].InitColumn(117, 163, 1);
                    columns[3].Buttons[0].InitButton(17, 32, KeyCommands.KeyConvertUnits);

                    columns[4].InitColumn(160, 201, 1);
                    columns[4].Buttons[0].InitButton(17, 32, KeyCommands.KeyDefault);

                    columns[5].InitColumn(204, 238, 1);
                    columns[5].Buttons[0].InitButton(17, 32, KeyCommands.KeyClear);
					
                    // Mini keypad toggle button
                    columns[6].InitColumn(205, 237, 1);
                    columns[6].Buttons[0].InitButton(1, 14, KeyCommands.KeyToggleKeypad);
                    break;
                #endregion

                #region Statistics1st Level keypad
                case KeypadIndex.Statistics:
                    // Initialize the keypad structure.
                    columns = new KeypadColumn[5];

                    // Four bar buttons ending at 177, plus the toggle.
                    columns[0].InitColumn(4, 41, 1);
                    columns[0].Buttons[0].InitButton(17, 32, KeyCommands.KeyStore);

                    columns[1].InitColumn(47, 84, 1);
                    columns[1].Buttons[0].InitButton(17, 32, KeyCommands.KeyRecall);

                    columns[2].InitColumn(90, 138, 1);
                    columns[2].Buttons[0].InitButton(17, 32, KeyCommands.KeyConvertUnits);

                    columns[3].InitColumn(144, 177, 1);
                    columns[3].Buttons[0].InitButton(17, 32, KeyCommands.KeyClear);
					
                    // Mini keypad toggle button
                    columns[4].InitColumn(205, 237, 1);
                    columns[4].Buttons[0].InitButton(1, 14, KeyCommands.KeyToggleKeypad);
                    break;
                #endregion

                #region Timer (Should be called CountDown) 1st Level keypad
                case KeypadIndex.CountdownTimer:
                    // Initialize the keypad structure.
                    columns = new KeypadColumn[2];

                    // A 2 by 2 grid. The left column is Set over Reset and the right column is
                    // Start over Stop, with rows 1 to 15 and 19 to 33.
                    columns[0].InitColumn(1, 41, 2);
                    columns[0].Buttons[0].InitButton(1, 16, KeyCommands.KeyTimerSet);
                    columns[0].Buttons[1].InitButton(19, 34, KeyCommands.KeyTimerReset);

                    columns[1].InitColumn(43, 82, 2);
                    columns[1].Buttons[0].InitButton(1, 16, KeyCommands.KeyTimerStart);
                    columns[1].Buttons[1].InitButton(19, 34, KeyCommands.KeyTimerStop);
                    break;
                #endregion

                #region Stop Watch 1st Level keypad
                case KeypadIndex.Stopwatch:
                    // Initialize the keypad structure.
                    columns = new KeypadColumn[2];

                    // The same 2 by 2 grid as CountdownTimer, with Reset and Lap in the left
                    // column.
                    columns[0].InitColumn(1, 41, 2);
                    columns[0].Buttons[0].InitButton(1, 16, KeyCommands.KeyTimerReset);
                    columns[0].Buttons[1].InitButton(19, 34, KeyCommands.KeyTimerLap);

                    columns[1].InitColumn(43, 82, 2);
                    columns[1].Buttons[0].InitButton(1, 16, KeyCommands.KeyTimerStart);
                    columns[1].Buttons[1].InitButton(19, 34, KeyCommands.KeyTimerStop);
                    break;
                #endregion
    
                #region Timers 1st Level keypad
                case KeypadIndex.Timers:
                    // Initialize the keypad structure.
                    columns = new KeypadColumn[1];
					
                    // Mini keypad toggle button
                    columns[0].InitColumn(205, 237, 1);
                    // The only active area is the toggle; any other point returns KeyNone.
                    columns[0].Buttons[0].InitButton(1, 14, KeyCommands.KeyToggleKeypad);
                    break;
                #endregion

                #region Main Keypad with tabs
                // This is the setup for the main keypad with tabs
                case KeypadIndex.MainKeypadWithTabs:
                    // Initialize the keypad structure.
                    columns = new KeypadColumn[6];

                    // Six columns 35 pixels wide at a 40-pixel pitch. Columns 0, 1 and 5 are the
                    // same in every base. Columns 2 to 4 are rebuilt from currentBase and, for
                    // Dec, from the 16-key condition, so this case must run again after either
                    // changes. SetBase does that.
                    columns[0].InitColumn(2, 37, 7);
                    columns[0].Buttons[0].InitButton(2, 18, KeyCommands.KeyPickSolver);
                    columns[0].Buttons[1].InitButton(21, 37, KeyCommands.KeySolverSet);
                    columns[0].Buttons[2].InitButton(40, 56, KeyCommands.KeySolverRecall);
                    columns[0].Buttons[3].InitButton(60, 76, KeyCommands.KeyMemory);
                    columns[0].Buttons[4].InitButton(79, 95, KeyCommands.KeyRecall);
                    columns[0].Buttons[5].InitButton(98, 114, KeyCommands.KeyMemoryPlus);
                    columns[0].Buttons[6].InitButton(117, 133, KeyCommands.KeyMemorySubtract);					

                    columns[1].InitColumn(42, 77, 7);
                    columns[1].Buttons[0].InitButton(2, 18, KeyCommands.KeyStatisticsStore);
                    // This row starts at 22 rather than 21, in line with the CHS button that
                    // DrawKeypadImages draws at y 22.
                    columns[1].Buttons[1].InitButton(22, 37, KeyCommands.KeyToggleSign);
                    columns[1].Buttons[2].InitButton(40, 56, KeyCommands.KeyEEX);
                    columns[1].Buttons[3].InitButton(60, 76, KeyCommands.KeySwapXandY);
                    columns[1].Buttons[4].InitButton(79, 95, KeyCommands.KeyRollStackDown);
                    columns[1].Buttons[5].InitButton(98, 114, KeyCommands.KeyPercent);
                    columns[1].Buttons[6].InitButton(117, 133, KeyCommands.KeyPI);
					
                    // This differs with the number base we are using.
                    switch(this.currentBase)
                    {
                        case Bases.Bin:
                            // In binary each of the three digit columns is one tall button from 2
                            // to 134, so any y in that range hits it. For example, x 130 and y 100
                            // return Key1.
                            columns[2].InitColumn(82, 117, 1);
                            columns[2].Buttons[0].InitButton(2, 134, KeyCommands.Key0);

                            columns[3].InitColumn(122, 157, 1);
                            columns[3].Buttons[0].InitButton(2, 134, KeyCommands.Key1);

                            columns[4].InitColumn(162, 197, 1);

                            // The same RPN choice appears in every base and in TabMini.
                            // DrawKeypadImages labels this key " Enter" or "=" from the same
                            // setting, so a change to RPN mode needs both methods run again, for
                            // example through SetBase with forceUpdate.
                            if(App.Settings.RPNMode)
                                columns[4].Buttons[0].InitButton(2, 134, KeyCommands.KeyEnter);
                            else columns[4].Buttons[0].InitButton(2, 134, KeyCommands.KeyEqual);

                            break;
                        case Bases.Oct:
                            // Three rows 40 pixels high (3-43, 47-87, 91-131) give the octal
                            // digits 0 to 7, with 0 at the bottom left and Enter or Equal at the
                            // bottom right. There are no 8 or 9 keys.
                            columns[2].InitColumn(82, 117, 3);
                            columns[2].Buttons[0].InitButton(3, 43, KeyCommands.Key5);
                            columns[2].Buttons[1].InitButton(47, 87, KeyCommands.Key2);
                            columns[2].Buttons[2].InitButton(91, 131, KeyCommands.Key0);
						
                            columns[3].InitColumn(122, 157, 3);
                            columns[3].Buttons[0].InitButton(3, 43, KeyCommands.Key6);
                            columns[3].Buttons[1].InitButton(47, 87, KeyCommands.Key3);
                            columns[3].Buttons[2].InitButton(91, 131, KeyCommands.Key1);
						
                            columns[4].InitColumn(162, 197, 3);
                            columns[4].Buttons[0].InitButton(3, 43, KeyCommands.Key7);
                            columns[4].Buttons[1].InitButton(47, 87, KeyCommands.Key4);
                            if(App.Settings.RPNMode)
                                columns[4].Buttons[2].InitButton(91, 131, KeyCommands.KeyEnter);
                            else columns[4].Buttons[2].InitButton(91, 131, KeyCommands.KeyEqual);
                            break;
                        case Bases.Dec:
                            // Using our quick switch?
                            use16Keys = false;

                            // Any exception thrown while reading the settings or
                            // App.MainDisplay.XValue is swallowed, which leaves use16Keys false
                            // and falls back to the plain decimal layout.
                            try
                            {
                                // All three conditions must hold: the setting is on, the X value
                                // is not displayed as a decimal, and its unit symbol is exactly
                                // "ft". DrawKeypadImages repeats this test word for word, and the
                                // two copies must stay the same or the labels and the hit map will
                                // differ.
                                if(App.Settings.Use16KeyEntryMode && !App.MainDisplay.XValue.DisplayAsDecimal && App.MainDisplay.XValue.UnitDefinition.Symbol == "ft")
                                    use16Keys = true;
                            }
                            catch { }

                            if(use16Keys)
                            {
                                // Six rows (2-21, 24-43, 46-65, 68-88, 91-111, 114-134) with the
                                // same positions and commands as the Hex branch. Key10 to Key15
                                // fill the top two rows, above a standard 7-8-9 block.
                                columns[2].InitColumn(82, 117, 6);
                                columns[2].Buttons[0].InitButton(2, 21, KeyCommands.Key13);
                                columns[2].Buttons[1].InitButton(24, 43, KeyCommands.Key10);
                                columns[2].Buttons[2].InitButton(46, 65, KeyCommands.Key7);
                                columns[2].Buttons[3].InitButton(68, 88, KeyCommands.Key4);
                                columns[2].Buttons[4].InitButton(91, 111, KeyCommands.Key1);
                                columns[2].Buttons[5].InitButton(114, 134, KeyCommands.Key0);
						
                                columns[3].InitColumn(122, 157, 6);
                                columns[3].Buttons[0].InitButton(2, 21, KeyCommands.Key14);
                                columns[3].Buttons[1].InitButton(24, 43, KeyCommands.Key11);
                                columns[3].Buttons[2].InitButton(46, 65, KeyCommands.Key8);
                                columns[3].Buttons[3].InitButton(68, 88, KeyCommands.Key5);
                                columns[3].Buttons[4].InitButton(91, 111, KeyCommands.Key2);
                                columns[3].Buttons[5].InitButton(114, 134, KeyCommands.KeyDecimal);
						
                                columns[4].InitColumn(162, 197, 6);
                                columns[4].Buttons[0].InitButton(2, 21, KeyCommands.Key15);
                                columns[4].Buttons[1].InitButton(24, 43, KeyCommands.Key12);
                                columns[4].Buttons[2].InitButton(46, 65, KeyCommands.Key9);
                                columns[4].Buttons[3].InitButton(68, 88, KeyCommands.Key6);
                                columns[4].Buttons[4].InitButton(91, 111, KeyCommands.Key3);
                                if(App.Settings.RPNMode)
                                    columns[4].Buttons[5].InitButton(114, 134, KeyCommands.KeyEnter);
                                else columns[4].Buttons[5].InitButton(114, 134, KeyCommands.KeyEqual);

                            }
                            else
                            {
                                // Four rows about 29 pixels high (3-32, 36-65, 69-98, 102-131):
                                // the usual 7-8-9 top row, with 0, the decimal point and Enter or
                                // Equal along the bottom.
                                columns[2].InitColumn(82, 117, 4);
                                columns[2].Buttons[0].InitButton(3, 32, KeyCommands.Key7);
                                columns[2].Buttons[1].InitButton(36, 65, KeyCommands.Key4);
                                columns[2].Buttons[2].InitButton(69, 98, KeyCommands.Key1);
                                columns[2].Buttons[3].InitButton(102, 131, KeyCommands.Key0);
						
                                columns[3].InitColumn(122, 157, 4);
                                columns[3].Buttons[0].InitButton(3, 32, KeyCommands.Key8);
                                columns[3].Buttons[1].InitButton(36, 65, KeyCommands.Key5);
                                columns[3].Buttons[2].InitButton(69, 98, KeyCommands.Key2);
                                columns[3].Buttons[3].InitButton(102, 131, KeyCommands.KeyDecimal);
						
                                columns[4].InitColumn(162, 197, 4);
                                columns[4].Buttons[0].InitButton(3, 32, KeyCommands.Key9);
                                columns[4].Buttons[1].InitButton(36, 65, KeyCommands.Key6);
                                columns[4].Buttons[2].InitButton(69, 98, KeyCommands.Key3);
                                if(App.Settings.RPNMode)
                                    columns[4].Buttons[3].InitButton(102, 131, KeyCommands.KeyEnter);
                                else columns[4].Buttons[3].InitButton(102, 131, KeyCommands.KeyEqual);

                            }
                            break;
                        case Bases.Hex:
                            // The six-row grid: the first three rows are 19 pixels high and the
                            // last three are 20. Key10 to Key15 sit in the top two rows, and
                            // KeyDecimal stays in the bottom row as in decimal.
                            columns[2].InitColumn(82, 117, 6);
                            columns[2].Buttons[0].InitButton(2, 21, KeyCommands.Key13);
                            columns[2].Buttons[1].InitButton(24, 43, KeyCommands.Key10);
                            columns[2].Buttons[2].InitButton(46, 65, KeyCommands.Key7);
                            columns[2].Buttons[3].InitButton(68, 88, KeyCommands.Key4);
                            columns[2].Buttons[4].InitButton(91, 111, KeyCommands.Key1);
                            columns[2].Buttons[5].InitButton(114, 134, KeyCommands.Key0);
						
                            columns[3].InitColumn(122, 157, 6);
                            columns[3].Buttons[0].InitButton(2, 21, KeyCommands.Key14);
                            columns[3].Buttons[1].InitButton(24, 43, KeyCommands.Key11);
                            columns[3].Buttons[2].InitButton(46, 65, KeyCommands.Key8);
                            columns[3].Buttons[3].InitButton(68, 88, KeyCommands.Key5);
                            columns[3].Buttons[4].InitButton(91, 111, KeyCommands.Key2);
                            columns[3].Buttons[5].InitButton(114, 134, KeyCommands.KeyDecimal);
						
                            columns[4].InitColumn(162, 197, 6);
                            columns[4].Buttons[0].InitButton(2, 21, KeyCommands.Key15);
                            columns[4].Buttons[1].InitButton(24, 43, KeyCommands.Key12);
                            columns[4].Buttons[2].InitButton(46, 65, KeyCommands.Key9);
                            columns[4].Buttons[3].InitButton(68, 88, KeyCommands.Key6);
                            columns[4].Buttons[4].InitButton(91, 111, KeyCommands.Key3);
                            if(App.Settings.RPNMode)
                                columns[4].Buttons[5].InitButton(114, 134, KeyCommands.KeyEnter);
                            else columns[4].Buttons[5].InitButton(114, 134, KeyCommands.KeyEqual);
                            break;

                    }
                    // The operator column is the same in every base and always uses the six-row
                    // grid, even when the digit columns have one, three or four rows. A single row
                    // y can therefore be a digit key in one column and an operator in this one.
                    columns[5].InitColumn(202, 237, 6);
                    columns[5].Buttons[0].InitButton(2, 21, KeyCommands.KeyBackspace);
                    columns[5].Buttons[1].InitButton(24, 43, KeyCommands.KeyCE);
                    columns[5].Buttons[2].InitButton(46, 65, KeyCommands.KeyDivide);
                    columns[5].Buttons[3].InitButton(68, 88, KeyCommands.KeyMultiply);
                    columns[5].Buttons[4].InitButton(91, 111, KeyCommands.KeySubtract);
                    columns[5].Buttons[5].InitButton(114, 134, KeyCommands.KeyAdd);
                    break;
                #endregion
    
                #region Units Mini Keypad
                case KeypadIndex.MiniUnits:
                    // Initialize the keypad structure.
                    columns = new KeypadColumn[4];
                    // A 4 by 4 grid numbered row by row, so KeyUnitsN sits in row (N-1)/4 and
                    // column (N-1)%4. For example, KeyUnits7 is row 1, column 2, which is x 103 to
                    // 149 and y 21 to 36. OnPaint and DrawUnitsOnButtons draw the labels from
                    // these same rectangles.
                    columns[0].InitColumn(4, 49, 4);
                    columns[0].Buttons[0].InitButton(3, 18, KeyCommands.KeyUnits1);
                    columns[0].Buttons[1].InitButton(21, 36, KeyCommands.KeyUnits5);
                    columns[0].Buttons[2].InitButton(39, 54, KeyCommands.KeyUnits9);
                    columns[0].Buttons[3].InitButton(57, 72, KeyCommands.KeyUnits13);

                    columns[1].InitColumn(53, 99, 4);
                    columns[1].Buttons[0].InitButton(3, 18, KeyCommands.KeyUnits2);
                    columns[1].Buttons[1].InitButton(21, 36, KeyCommands.KeyUnits6);
                    columns[1].Buttons[2].InitButton(39, 54, KeyCommands.KeyUnits10);
                    columns[1].Buttons[3].InitButton(57, 72, KeyCommands.KeyUnits14);

                    columns[2].InitColumn(103, 149, 4);
                    columns[2].Buttons[0].InitButton(3, 18, KeyCommands.KeyUnits3);
                    columns[2].Buttons[1].InitButton(21, 36, KeyCommands.KeyUnits7);
                    columns[2].Buttons[2].InitButton(39, 54, KeyCommands.KeyUnits11);
                    columns[2].Buttons[3].InitButton(57, 72, KeyCommands.KeyUnits15);

                    columns[3].InitColumn(153, 199, 4);
                    columns[3].Buttons[0].InitButton(3, 18, KeyCommands.KeyUnits4);
                    columns[3].Buttons[1].InitButton(21, 36, KeyCommands.KeyUnits8);
                    columns[3].Buttons[2].InitButton(39, 54, KeyCommands.KeyUnits12);
                    columns[3].Buttons[3].InitButton(57, 72, KeyCommands.KeyUnits16);
                    break;
                #endregion

                #region TAB mini keypad
                case KeypadIndex.TabMini:
                    // Using our quick switch?
                    use16Keys = false;

                    // The same guarded 16-key test as the main keypad's Dec branch, applied here
                    // whatever the base.
                    try
                    {
                        if(App.Settings.Use16KeyEntryMode && !App.MainDisplay.XValue.DisplayAsDecimal && App.MainDisplay.XValue.UnitDefinition.Symbol == "ft")
                            use16Keys = true;
                    }
                    catch { }
                    
                    if(use16Keys)
                    {
                        // Six columns 31 pixels wide with 2-pixel gaps (2-33, 35-66, 68-99,
                        // 101-132, 134-165, 167-198) and four rows at an 18-pixel pitch.
                        columns = new KeypadColumn[6];
                        columns[0].InitColumn(2, 33, 4);
                        columns[0].Buttons[0].InitButton(3, 18, KeyCommands.Key11);
                        columns[0].Buttons[1].InitButton(21, 36, KeyCommands.Key6);
                        columns[0].Buttons[2].InitButton(39, 54, KeyCommands.Key2);
                        columns[0].Buttons[3].InitButton(57, 72, KeyCommands.Key0);
					
                        columns[1].InitColumn(35, 66, 4);
                        columns[1].Buttons[0].InitButton(3, 18, KeyCommands.Key12);
                        columns[1].Buttons[1].InitButton(21, 36, KeyCommands.Key7);
                        columns[1].Buttons[2].InitButton(39, 54, KeyCommands.Key3);
                        columns[1].Buttons[3].InitButton(57, 72, KeyCommands.Key1);
					
                        columns[2].InitColumn(68, 99, 4);
                        columns[2].Buttons[0].InitButton(3, 18, KeyCommands.Key13);
                        columns[2].Buttons[1].InitButton(21, 36, KeyCommands.Key8);
                        columns[2].Buttons[2].InitButton(39, 54, KeyCommands.Key4);
                        columns[2].Buttons[3].InitButton(57, 72, KeyCommands.KeyDecimal);

                        columns[3].InitColumn(101, 132, 4);
                        columns[3].Buttons[0].InitButton(3, 18, KeyCommands.Key14);
                        columns[3].Buttons[1].InitButton(21, 36, KeyCommands.Key9);
                        columns[3].Buttons[2].InitButton(39, 54, KeyCommands.Key5);
                        if(App.Settings.RPNMode)
                            columns[3].Buttons[3].InitButton(57, 72, KeyCommands.KeyEnter);
                        else columns[3].Buttons[3].InitButton(57, 72, KeyCommands.KeyEqual);

                        columns[4].InitColumn(134, 165, 4);
                        columns[4].Buttons[0].InitButton(3, 18, KeyCommands.Key15);
                        columns[4].Buttons[1].InitButton(21, 36, KeyCommands.Key10);
                        columns[4].Buttons[2].InitButton(39, 54, KeyCommands.KeyMultiply);
                        columns[4].Buttons[3].InitButton(57, 72, KeyCommands.KeyDivide);

                        columns[5].InitColumn(167, 198, 4);
                        columns[5].Buttons[0].InitButton(3, 18, KeyCommands.KeyBackspace);
                        columns[5].Buttons[1].InitButton(21, 36, KeyCommands.KeyCE);
                        columns[5].Buttons[2].InitButton(39, 54, KeyCommands.KeyAdd);
                        columns[5].Buttons[3].InitButton(57, 72, KeyCommands.KeySubtract);
                    }
                    else
                    {
                        // Initialize the keypad structure.
                        columns = new KeypadColumn[6];
                        // The standard layout on the same six by four grid: sign and stack keys in
                        // column 0, digits in columns 1 to 3, operators in column 4, and editing
                        // keys, PI and percent in column 5.
                        columns[0].InitColumn(2, 33, 4);
                        columns[0].Buttons[0].InitButton(3, 18, KeyCommands.KeyToggleSign);
                        columns[0].Buttons[1].InitButton(21, 36, KeyCommands.KeyEEX);
                        columns[0].Buttons[2].InitButton(39, 54, KeyCommands.KeySwapXandY);
                        columns[0].Buttons[3].InitButton(57, 72, KeyCommands.KeyRollStackDown);
					
                        columns[1].InitColumn(35, 66, 4);
                        columns[1].Buttons[0].InitButton(3, 18, KeyCommands.Key7);
                        columns[1].Buttons[1].InitButton(21, 36, KeyCommands.Key4);
                        columns[1].Buttons[2].InitButton(39, 54, KeyCommands.Key1);
                        columns[1].Buttons[3].InitButton(57, 72, KeyCommands.Key0);
					
                        columns[2].InitColumn(68, 99, 4);
                        columns[2].Buttons[0].InitButton(3, 18, KeyCommands.Key8);
                        columns[2].Buttons[1].InitButton(21, 36, KeyCommands.Key5);
                        columns[2].Buttons[2].InitButton(39, 54, KeyCommands.Key2);
                        columns[2].Buttons[3].InitButton(57, 72, KeyCommands.KeyDecimal);

                        columns[3].InitColumn(101, 132, 4);
                        columns[3].Buttons[0].InitButton(3, 18, KeyCommands.Key9);
                        columns[3].Buttons[1].InitButton(21, 36, KeyCommands.Key6);
                        columns[3].Buttons[2].InitButton(39, 54, KeyCommands.Key3);
                        if(App.Settings.RPNMode)
                            columns[3].Buttons[3].InitButton(57, 72, KeyCommands.KeyEnter);
                        else columns[3].Buttons[3].InitButton(57, 72, KeyCommands.KeyEqual);

                        columns[4].InitColumn(134, 165, 4);
                        columns[4].Buttons[0].InitButton(3, 18, KeyCommands.KeyDivide);
                        columns[4].Buttons[1].InitButton(21, 36, KeyCommands.KeyMultiply);
                        columns[4].Buttons[2].InitButton(39, 54, KeyCommands.KeySubtract);
                        columns[4].Buttons[3].InitButton(57, 72, KeyCommands.KeyAdd);

                        columns[5].InitColumn(167, 198, 4);
                        columns[5].Buttons[0].InitButton(3, 18, KeyCommands.KeyBackspace);
                        columns[5].Buttons[1].InitButton(21, 36, KeyCommands.KeyCE);
                        columns[5].Buttons[2].InitButton(39, 54, KeyCommands.KeyPI);
                        columns[5].Buttons[3].InitButton(57, 72, KeyCommands.KeyPercent);
                    }
                    // Unlike the main keypad, TabMini does not look at currentBase; only the
                    // 16-key condition changes it.
                    break;
                    #endregion
            }
        }


        // This will draw our keypad on the form Paint override.
        // It will draw the keypad image, then it will put any
        // thing needed on top, such as text buttons, etc.
        protected override void OnPaint(PaintEventArgs e)
        {
            // If we have a key that was pressed, just
            // redraw the pressed key, if the keypad
            // is in a pressed state, draw it pressed,
            // otherwise draw it as is.
            if(lastKeyPressed != KeyCommands.KeyNone)
                e.Graphics.DrawImage(kpPressed, pressedRect, pressedRect,
                    GraphicsUnit.Pixel);
            else e.Graphics.DrawImage(kpImage,0,0);

            // This is custom to the keypad that will
            // show the user prefrences for "each key".
            if( keypadIndex == KeypadIndex.MiniUnits)
            {
                // This pressed?
                if(lastKeyPressed != KeyCommands.KeyNone)
                {
                    // While a units key is held, OnPaint has just copied pressedRect out of
                    // kpPressed, and only that key's label is drawn, in white.
                    // App.GetUnitButtonIndex turns the key into an index into quickPickUnits, so
                    // the label comes from the current settings at paint time.
                    int index = App.GetUnitButtonIndex(lastKeyPressed);
                    string output = App.Settings.quickPickUnits[index];
                    // Labels of up to 6 characters use the normal font, 7 or 8 characters use the
                    // small font, and longer ones are cut to their first 8 characters in the small
                    // font. For example, "abcdefghij" is drawn as "abcdefgh" in small type.
                    if(output.Length > 6)
                    {
                        if(output.Length > 8)
                        {
                            output = output.Substring(0, 8);
                        }
                        // The text is white here against the pressed image; DrawUnitsOnButtons
                        // draws the same labels in black on the up image.
                        DrawText.DrawString(e.Graphics, output, App.Fonts.UnitButtonSmall, App.Brushes.White, pressedRect, ContentAlignment.MiddleCenter, false, true);
                    }
                    else
                    {
                        DrawText.DrawString(e.Graphics, output, App.Fonts.UnitButton, App.Brushes.White, pressedRect, ContentAlignment.MiddleCenter, false, true);
                    }
                }
                else DrawUnitsOnButtons(e.Graphics);
            }
            // The label is drawn after the image and unit labels, so it sits on top. When only
            // pressedRect was invalidated, the repaint is clipped to that rectangle, and only the
            // part of the label that overlaps it is redrawn.
            if(Text.Length > 0)
            {
                e.Graphics.DrawString(Text, App.Fonts.Label,App.Brushes.White, 
                    new Rectangle(4, 0, Width, 18));
            }
            // Calling the base last raises the Paint event after the keypad has drawn itself, so
            // Paint handlers draw over it.
            base.OnPaint (e);
        }


        // Only draw them on the minikeypad.  The tab keypads
        // have the units on the tabs now instead of just the minikeypad.
        private void DrawUnitsOnButtons(Graphics graphics)
        {
            // OnPaint, its only caller, already checks for MiniUnits; this check repeats that
            // condition.
            if(keypadIndex == KeypadIndex.MiniUnits)
            {
                    Rectangle rect;

                    // Each rectangle is built from the column and button edges the same way
                    // GetKeyPressed builds pressedRect, so a label sits in the same place pressed
                    // or not. KeyUnits1, for example, gets (4, 3, 45, 15).
                    for(int i = 0; i < columns.Length; i++)
                    {
                        KeypadColumn column = columns[i];
                        for(int j = 0; j < column.Buttons.Length; j++)
                        {
                            KeypadButton button = column.Buttons[j];
                            rect = new Rectangle(column.left, button.top, 
                                column.right - column.left, button.bottom - button.top);

                            // Labels are read from quickPickUnits on every paint. A change to the
                            // quick-pick units therefore needs only an Invalidate, not new
                            // bitmaps.
                            int index = App.GetUnitButtonIndex(button.keyID);
                            string output = App.Settings.quickPickUnits[index];
                            // The same length rule as OnPaint: normal font up to 6 characters,
                            // small font above that, cut to 8.
                            if(output.Length > 6)
                            {
                                if(output.Length > 8)
                                {
                                    output = output.Substring(0, 8);
                                }
                                DrawText.DrawString(graphics, output, App.Fonts.UnitButtonSmall, 
                                    App.Brushes.Black, rect, 
                                    ContentAlignment.MiddleCenter, false, true);
                            }
                            else
                            {
                                DrawText.DrawString(graphics, output, App.Fonts.UnitButton, 
                                    App.Brushes.Black, rect, 
                                    ContentAlignment.MiddleCenter, false, true);
                            }
                        }
                    }
            }
        }

        // This method finds the key under the given point, saves
        // its rectangle in pressedRect for the pressed drawing and
        // returns its command.  Columns may overlap (the mini keypad
        // toggle), so every column holding x is searched.
        private KeyCommands GetKeyPressed(int x, int y)
        {
            // Columns are searched in array order, and the first column that holds x and has a
            // button holding y wins. A column that holds x but has no matching row does not end
            // the search.
            for(int i = 0; i < columns.Length; i++)
            {
                KeypadColumn column = columns[i];
                // Half-open in x: a column from 44 to 80 accepts x 44 through 79.
                if(x < column.left || x >= column.right)
                    continue;

                for(int j = 0; j < column.Buttons.Length; j++)
                {
                    KeypadButton button = column.Buttons[j];
                    // Half-open in y, the same way. Gaps between rows return nothing, and the
                    // search moves on to the next column.
                    if(y >= button.top && y < button.bottom)
                    {
                        // pressedRect is written only on a hit. On a miss it keeps whatever
                        // rectangle it held before.
                        pressedRect = new Rectangle(column.left, button.top, 
                            column.right - column.left, button.bottom - button.top);
                        return button.keyID;
                    }
                }
            }
            // Returned for gaps between buttons and for points outside every column.
            return KeyCommands.KeyNone;
        }

        #region Mouse Event overrides
        // This override will catch the mouse down event that will setup this
        // keypad as the current keypad and will catch the key press that may
        // have re-drawn part of the keypad image.
        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The keypad looks itself up in its parent's Controls to read Focused, so it must
            // already be among the parent's children; every constructor sets Parent, which places
            // it there.
            int parentPos = Parent.Controls.IndexOf(this);
            bool hasFocus = Parent.Controls[parentPos].Focused;

            // The keypad tries to take focus on the first press. If it still lacks focus
            // afterwards, the whole press is ignored, including base.OnMouseDown, so MouseDown
            // subscribers do not see it either.
            if(!hasFocus)
                hasFocus = this.Focus();
	

            // Make sure that we have focus.
            if(Parent.Controls[parentPos].Focused)
            {
                // lastKeyPressed is set even when the result is KeyNone. OnMouseUp relies on that
                // value to tell a press that started on a key from one that did not.
                lastKeyPressed = GetKeyPressed(e.X,e.Y);
                if(lastKeyPressed  != KeyCommands.KeyNone)
                {
                    // The rectangle is saved now because a later GetKeyPressed call in OnMouseUp
                    // may overwrite pressedRect.
                    lastRect = pressedRect;
                    // Only the key's rectangle is invalidated. OnPaint sees lastKeyPressed is set
                    // and copies that area from kpPressed.
                    Invalidate(pressedRect);
                }


                // Don't forget to let the base do it's stuff.
                base.OnMouseDown (e);
            }
        }


        // This method will respond to the mouse up event
        // to make sure that this keypad has focus, and will
        // redraw the keypad if the last pressed key has been
        // released.  If so, it will raise the Keypressed event.
        protected override void OnMouseUp(MouseEventArgs e)
        {
            // As in OnMouseDown, the release is handled only while the keypad has focus; otherwise
            // lastKeyPressed stays as it is until a later focused release.
            int parentPos = Parent.Controls.IndexOf(this);		

            // Make sure that we have focus.
            if(Parent.Controls[parentPos].Focused)
            {
                // If the key was released within the realm of the
                // last key pressed, move on.
                if(lastKeyPressed != KeyCommands.KeyNone)
                {
                    // The event fires only when the press and the release land on the same
                    // command. For example, press 7, slide onto 8 and release: GetKeyPressed
                    // returns Key8, not Key7, so no event fires and the 7 key is simply repainted
                    // up.
                    if(lastKeyPressed == GetKeyPressed(e.X,e.Y))
                    {
                        // Yes, so lets raise our event.
                        ImageKeypadEventArgs args =  new ImageKeypadEventArgs(
                            lastKeyPressed,e.X,e.Y);
                        // The args carry the release point, not the corner of the button.
                        OnKeypressed(args);
                    }
			

                    // Reset and redraw the keypad.
                    lastKeyPressed = KeyCommands.KeyNone;
                    // lastKeyPressed is cleared before the repaint, so OnPaint takes its idle
                    // branch and redraws lastRect from kpImage.
                    Invalidate(lastRect);
                }
                else 
                {
                    // No, so lets raise our event.
                    ImageKeypadEventArgs args =  new ImageKeypadEventArgs(
                        lastKeyPressed,e.X,e.Y);
                    // Reached when the press did not start on a key. Subscribers then receive
                    // KeyNone together with the release coordinates.
                    OnKeypressed(args);			
                }

                // Don't forget to let the base do it's stuff.
                base.OnMouseUp (e);
            }
        }
        #endregion

        #region Delegate and event code
        // Now the delegate needed to handle our KeypadKeyPressed event.
        public event ImageKeypadEventHandler KeypadKeyPressed;
	
        // Just in case someone wants to inherit us, we have an OnKeypressed.
        protected virtual void OnKeypressed(ImageKeypadEventArgs e)
        {
            // Nothing is raised when there are no subscribers.
            if (KeypadKeyPressed != null)
                KeypadKeyPressed(this, e);
	
        }
        #endregion


        // This will draw our images of the keypad for our use.
        private void DrawKeypadImages()
        {
            // The reset mirrors LoadKeypad, so both methods finish with the same use16Keys for the
            // same inputs. Each case creates a DrawKeypad for that keypad and paints buttons at x,
            // y, width and height rectangles that line up with LoadKeypad's edges.
            use16Keys = false;
            DrawKeypad drawKeypad = null;
            // Get the unique bitmap for our keypads.
            switch( keypadIndex )
            {
                #region Math 1st Level - NOT USED
                case KeypadIndex.Math1:
                    // Text buttons are 37 by 16 at x 3, 43, 83, 123 and 163. Each hit column
                    // starts one pixel further right: log is drawn from x 3 while its column
                    // starts at 4.
                    drawKeypad = new DrawKeypad(203,77, 1,
                        Color.FromArgb(255,247,213), Color.White, 
                        Color.FromArgb(100, 100, 100),
                        true, 0, Color.White);

                    // Column 1
                    drawKeypad.DrawButton("log", 3, 3, 37,16, Color.Black, 
                        Color.FromArgb(245,42, 245), false);
                    drawKeypad.DrawButton("10^x^", 3, 21, 37, 16, Color.Black, 
                        Color.FromArgb(245,42, 245), false);
                    drawKeypad.DrawButton("ln", 3, 39, 37, 16, Color.Black,
                        Color.FromArgb(245,42, 245), false);
                    drawKeypad.DrawButton("e^x^", 3, 57, 37, 16, Color.Black,
                        Color.FromArgb(245,42, 245), false);
                    //Column 2
                    drawKeypad.DrawButton("sin", 43, 3, 37,16, Color.Black, 
                        Color.FromArgb(130,202,156), false);
                    drawKeypad.DrawButton("cos", 43, 21, 37, 16, Color.Black, 
                        Color.FromArgb(130,202,156), false);
                    drawKeypad.DrawButton("tan", 43, 39, 37, 16, Color.Black,
                        Color.FromArgb(130,202,156), false);
                    drawKeypad.DrawButton("x^2^", 43, 57, 37, 16, Color.Black,
                        Color.Yellow, false);
                    // Column 3
                    drawKeypad.DrawButton("asin", 83, 3, 37,16, Color.Black,
                        Color.FromArgb(130,202,156), false);
                    drawKeypad.DrawButton("acos", 83, 21, 37, 16, Color.Black,
                        Color.FromArgb(130,202,156), false);
                    drawKeypad.DrawButton("atan", 83, 39, 37, 16, Color.Black,
                        Color.FromArgb(130,202,156), false);
                    // An image-pair button at the same 37 by 16 slot as the text buttons around
                    // it; its column-2 row-3 slot matches KeySquareRoot in LoadKeypad.
                    drawKeypad.DrawButton( App.Images.SquareRoot,
                        App.Images.SquareRootPressed, 83, 57, 
                        37, 16, Color.Black, Color.Yellow);			
                    // Column 4
                    drawKeypad.DrawButton("sinh", 123, 3, 37,16, Color.Black, 
                        Color.FromArgb(255,64,64), false);
                    drawKeypad.DrawButton("cosh", 123, 21, 37, 16, Color.Black, 
                        Color.FromArgb(255,64,64), false);
                    drawKeypad.DrawButton("tanh", 123, 39, 37, 16, Color.Black,
                        Color.FromArgb(255,64,64), false);
                    drawKeypad.DrawButton("y^x^", 123, 57, 37, 16, Color.Black,
                        Color.Yellow, false);
                    // Column 5
                    drawKeypad.DrawButton("asinh", 163, 3, 37, 16, Color.Black,
                        Color.FromArgb(255,64,64), false);
                    drawKeypad.DrawButton("acosh", 163, 21, 37, 16, Color.Black,
                        Color.FromArgb(255,64,64), false);
                    drawKeypad.DrawButton("atanh", 163, 39, 37, 16, Color.Black,
                        Color.FromArgb(255,64,64), false);
                    drawKeypad.DrawButton("1/x", 163, 57, 37, 16, Color.Black,
                        Color.FromArgb(125,167,217), false);
                    break;
                #endregion

                #region Math 2nd Level
                case KeypadIndex.Math2:
                    // The same button grid as Math1, with different labels and colours for the
                    // Math2 commands.
                    drawKeypad = new DrawKeypad(203,77, 1,
                        Color.FromArgb(255,247,213), Color.White, 
                        Color.FromArgb(100, 100, 100),
                        true, 0, Color.White);

                    // Column 1
                    drawKeypad.DrawButton("2x", 3, 3, 37,16, Color.Black, 
                        Color.FromArgb(206,197,36), false);
                    drawKeypad.DrawButton("3x", 3, 21, 37, 16, Color.Black, 
                        Color.FromArgb(206,197,36), false);
                    drawKeypad.DrawButton("x/2", 3, 39, 37, 16, Color.Black,
                        Color.FromArgb(206,197,36), false);
                    drawKeypad.DrawButton("x/3", 3, 57, 37, 16, Color.Black,
                        Color.FromArgb(206,197,36), false);
                    //Column 2
                    drawKeypad.DrawButton("floor", 43, 3, 37,16, Color.Black, 
                        Color.FromArgb(161,176,189), false);
                    drawKeypad.DrawButton("ceil", 43, 21, 37, 16, Color.Black, 
                        Color.FromArgb(161,176,189), false);
                    drawKeypad.DrawButton("trun", 43, 39, 37, 16, Color.Black,
                        Color.FromArgb(161,176,189), false);
                    drawKeypad.DrawButton("mod", 43, 57, 37, 16, Color.Black,
                        Color.FromArgb(161,176,189), false);
                    // Column 3
                    drawKeypad.DrawButton( App.Images.Gamma, App.Images.GammaPressed,
                        83, 3, 37,16, Color.Black,
                        Color.FromArgb(227,145,251));
                    drawKeypad.DrawButton("erf", 83, 21, 37, 16, Color.Black,
                        Color.FromArgb(227,145,251), false);
                    drawKeypad.DrawButton("x !", 83, 39, 37, 16, Color.Black,
                        Color.FromArgb(227,145,251), false);
                    drawKeypad.DrawButton("rand", 83, 57, 37, 16, Color.Black,
                        Color.FromArgb(227,145,251), false);			
                    // Column 4
                    drawKeypad.DrawButton("J|0|", 123, 3, 37,16, Color.Black, 
                        Color.FromArgb(249,173,129), false);
                    drawKeypad.DrawButton("Y|0|", 123, 21, 37, 16, Color.Black, 
                        Color.FromArgb(249,173,129), false);
                    drawKeypad.DrawButton("I|0|", 123, 39, 37, 16, Color.Black,
                        Color.FromArgb(249,173,129), false);
                    drawKeypad.DrawButton("K|0|", 123, 57, 37, 16, Color.Black,
                        Color.FromArgb(249,173,129), false);
                    // Column 5
                    drawKeypad.DrawButton("J|1|", 163, 3, 37, 16, Color.Black,
                        Color.FromArgb(249,173,129), false);
                    drawKeypad.DrawButton("Y|1|", 163, 21, 37, 16, Color.Black,
                        Color.FromArgb(249,173,129), false);
                    drawKeypad.DrawButton("I|1|", 163, 39, 37, 16, Color.Black,
                        Color.FromArgb(249,173,129), false);
                    drawKeypad.DrawButton("K|1|", 163, 57, 37, 16, Color.Black,
                        Color.FromArgb(249,173,129), false);
                    break;
                #endregion

                #region Drawing Solver Keypad
                case KeypadIndex.Solver:
                    // A bar of buttons along y 17 with the toggle image at the top right.
                    drawKeypad = new DrawKeypad(240, 34, 1, 
                        Color.White, Color.FromArgb(100, 100, 100),
                        Color.FromArgb(250,250,230), false, 
                        16,
                        Color.FromArgb(112,134,185));
					
                    // Set before any DrawButton call, so it is in place for every button on this
                    // bar.
                    drawKeypad.FontBold = false;
                    drawKeypad.DrawButton(App.Images.SolverDD, App.Images.SolverDDPressed,
                        1,17, 33, 16, Color.Black, Color.FromArgb(255,129,14));
                    // The second bar button at x 38 with width 24 covers 38 to 62, the same span
                    // as its hit column.
                    drawKeypad.DrawButton("Fix", 38, 17, 24, 16, Color.Black, 
                        Color.FromArgb(255,129,14), false);
                    drawKeypad.DrawButton("Recall", 66, 17, 36, 16, Color.Black, 
                        Color.FromArgb(255,129,14), false);
                    drawKeypad.DrawButton("Convert", 106, 17, 46, 16, Color.Black,
                        Color.FromArgb(255,129,14), false);
                    drawKeypad.DrawButton("Diagram", 156, 17, 47, 16, Color.Black,
                        Color.FromArgb(255,129,14), false);
                    drawKeypad.DrawButton("Clear", 207, 17, 32, 16, Color.Black, 
                        Color.FromArgb(255,129,14), false);
                    // The image-only overload takes a position and no size. Its hit area is the
                    // toggle column from 204 to 239 on rows 1 to 13.
                    drawKeypad.DrawButton(App.Images.MiniUp, 
                        App.Images.MiniDown,
                        205, 1);
                    break;
                #endregion

                #region Financial Solver Keypad
                case KeypadIndex.Financial:
                    // Laid out like the Solver bar, with one image button and three text buttons.
                    drawKeypad = new DrawKeypad(240, 34,1,
                        Color.White, Color.Black, 
                        Color.FromArgb(250,250,230), false, 
                        16,
                        Color.FromArgb(112,134,185));
					
                    drawKeypad.FontBold = false;
                    drawKeypad.DrawButton(App.Images.FinancialDD, 
                        App.Images.FinancialDDPressed,
                        1,17, 33, 16, Color.White, Color.FromArgb(0,120,0));
                    drawKeypad.DrawButton("Recall", 38, 17, 36, 16, Color.White, 
                        Color.FromArgb(0,120,0), false);
                    drawKeypad.DrawButton("Convert", 77, 17, 46, 16, Color.White,
                        Color.FromArgb(0,120,0), false);
                    drawKeypad.DrawButton("Clear", 128, 17, 32, 16, Color.White, 
                        Color.FromArgb(0,120,0), false);
                    drawKeypad.DrawButton(App.Images.MiniUp, 
                        App.Images.MiniDown,
                        205, 1);
                    break;
                #endregion

                #region Memory Keypad
                case KeypadIndex.Memory:
                    // Memory and Tape draw the same three buttons at the same positions and differ
                    // only in colours.
                    drawKeypad = new DrawKeypad(240, 34, 1,
                        Color.White, Color.FromArgb(100, 100, 100),
                        Color.FromArgb(250,250,230), false, 
                        16,
                        Color.FromArgb(112,134,185));
					
                    drawKeypad.FontBold = false;
                    drawKeypad.DrawButton("Recall", 4, 17,38, 16, Color.Black, 
                        Color.FromArgb(0,255,0), false);
                    drawKeypad.DrawButton("Convert", 46, 17, 49, 16, Color.Black,
                        Color.FromArgb(0,255,0), false);
                    drawKeypad.DrawButton("Clear", 99, 17, 34, 16, Color.Black, 
                        Color.FromArgb(0,255,0), false);
                    drawKeypad.DrawButton(App.Images.MiniUp, 
                        App.Images.MiniDown,
                        205, 1);
                    break;
                #endregion

                #region Tape Keypad
                case KeypadIndex.Tape:
                    // Same positions as Memory; only the text and fill colours change.
                    drawKeypad = new DrawKeypad(240, 34, 1,
                        Color.White, Color.FromArgb(100, 100, 100),
                        Color.FromArgb(250,250,230), false, 
                        16,
                        Color.FromArgb(112,134,185));
					
                    drawKeypad.FontBold = false;
                    drawKeypad.DrawButton("Recall", 4, 17,38, 16, Color.White, 
                        Color.Blue, false);
                    drawKeypad.DrawButton("Convert", 46, 17, 49, 16, Color.White,
                        Color.Blue, false);
                    drawKeypad.DrawButton("Clear", 99, 17, 34, 16, Color.White, 
                        Color.Blue, false);
                    drawKeypad.DrawButton(App.Images.MiniUp, 
                        App.Images.MiniDown,
                        205, 1);
                    break;
                #endregion

                #region Estimator Keypad
                case KeypadIndex.Estimator:
                    // Six bar buttons plus the toggle, drawn at the x positions LoadKeypad gives
                    // the Estimator columns.
                    drawKeypad = new DrawKeypad(240, 34, 1,
                        Color.White, Color.FromArgb(100, 100, 100),
                        Color.FromArgb(250,250,230), false, 
                        16,
                        Color.FromArgb(112,134,185));
					
                    drawKeypad.FontBold = false;
                    drawKeypad.DrawButton(App.Images.EstimatorDD, 
                        App.Images.EstimatorDDPressed,
                        2,17, 31, 16, Color.Black,
                        Color.FromArgb(225,201,173));
                    drawKeypad.DrawButton("Store", 37, 17, 36, 16, 
                        Color.FromArgb(15,18,146),
                        Color.FromArgb(225,201,173), false);
                    drawKeypad.DrawButton("Recall", 77, 17, 34, 16, 
                        Color.FromArgb(15,18,146),
                        Color.FromArgb(225,201,173), false);
                    drawKeypad.DrawButton("Convert", 116, 17, 40, 16, 
                        Color.FromArgb(15,18,146),
                        Color.FromArgb(225,201,173), false);
                    drawKeypad.DrawButton("Defualts", 160, 17, 42, 16,
                        Color.FromArgb(15,18,146),
                        Color.FromArgb(225,201,173), false);
                    drawKeypad.DrawButton("Clear", 205, 17, 33, 16, 
                        Color.FromArgb(15,18,146),
                        Color.FromArgb(225,201,173), false);

                    drawKeypad.DrawButton(App.Images.MiniUp, 
                        App.Images.MiniDown,
                        205, 1);
                    break;
                #endregion

                #region Tabs (options/help)
                case KeypadIndex.TabsOptionsHelp:
                    // Two image buttons, at x 6 and 29 on row 2, matching the Options and Help hit
                    // columns.
                    drawKeypad = new DrawKeypad(52, 21, 1,
                        Color.White, Color.Black, Color.White, false, 1, 
                        Color.Black);
                    drawKeypad.DrawButton(App.Images.Options, 
                        App.Images.OptionsPressed, 6, 2);
                    drawKeypad.DrawButton(App.Images.Help, 
                        App.Images.HelpPressed, 29, 2);
                    break;
                #endregion

                #region PopupDialog
                case KeypadIndex.PopupDialog:
                    // A single image button; its hit column in LoadKeypad is 206 to 230 on rows 1
                    // to 17.
                    drawKeypad = new DrawKeypad(230, 23, 1,
                        Color.FromArgb(112,134,185), Color.Black, 
                        Color.White, false, 0, Color.White);

                    drawKeypad.DrawButton(App.Images.Ok, App.Images.OkPressed, 
                        210, 1);
                    break;
                #endregion

                #region Statistics
                case KeypadIndex.Statistics:
                    // Four bar buttons and the toggle, drawn at the spans LoadKeypad gives the
                    // Statistics columns.
                    drawKeypad = new DrawKeypad(240, 34, 1,
                        Color.White, Color.FromArgb(100, 100, 100),
                        Color.FromArgb(250,250,230), false, 
                        16,
                        Color.FromArgb(112,134,185));
					
                    drawKeypad.FontBold = false;
                    drawKeypad.DrawButton("Store", 4, 17,38, 16, 
                        Color.FromArgb(15,18,146), Color.FromArgb(225,201,173), false);
                    drawKeypad.DrawButton("Recall", 47, 17, 38, 16,
                        Color.FromArgb(15,18,146), Color.FromArgb(225,201,173), false);
                    drawKeypad.DrawButton("Convert", 90, 17, 49, 16, 
                        Color.FromArgb(15,18,146), Color.FromArgb(225,201,173), false);
                    drawKeypad.DrawButton("Clear", 144, 17, 34, 16, 
                        Color.FromArgb(15,18,146), Color.FromArgb(225,201,173), false);
                    drawKeypad.DrawButton(App.Images.MiniUp, 
                        App.Images.MiniDown,
                        205, 1);
                    break;
                #endregion

                #region CountdownTimer
                case KeypadIndex.CountdownTimer:
                    // The 2 by 2 timer grid, drawn row by row. The positions, not the call order,
                    // decide which command each label sits over: Set at (1, 1) is column 0, row 0.
                    drawKeypad = new DrawKeypad(84, 36, 1,
                        Color.White, Color.FromArgb(100, 100, 100), 
                        Color.White, false, 0, Color.White);

                    drawKeypad.DrawButton("Set", 1, 1, 40, 16, Color.Black, 
                        Color.FromArgb(143,239,234), false);
                    drawKeypad.DrawButton("Start", 43, 1, 40, 16, Color.Black, 
                        Color.FromArgb(140,255,140), false);					
                    drawKeypad.DrawButton("Reset", 1, 19, 40, 16, Color.Black, 
                        Color.FromArgb(143,239,234), false);
                    drawKeypad.DrawButton("Stop", 43, 19, 40, 16, Color.Black,
                        Color.FromArgb(255,140,140), false);
                    break;
                #endregion

                #region Stopwatch
                case KeypadIndex.Stopwatch:
                    // The same grid as CountdownTimer, with Reset and Lap in the left column.
                    drawKeypad = new DrawKeypad(84, 36, 1,
                        Color.White, Color.FromArgb(100, 100, 100),
                        Color.White, false, 0, Color.White);

                    drawKeypad.DrawButton("Reset", 1, 1, 40, 16, Color.Black, 
                        Color.FromArgb(143,239,234), false);
                    drawKeypad.DrawButton("Start", 43, 1, 40, 16, Color.Black, 
                        Color.FromArgb(140,255,140), false);					
                    drawKeypad.DrawButton("Lap", 1, 19, 40, 16, Color.Black, 
                        Color.FromArgb(143,239,234), false);
                    drawKeypad.DrawButton("Stop", 43, 19, 40, 16, Color.Black,
                        Color.FromArgb(255,140,140), false);
                    break;
                #endregion

                #region Timers
                case KeypadIndex.Timers:
                    // Only the toggle is drawn.
                    drawKeypad = new DrawKeypad(240, 16, 1,
                        Color.White, Color.FromArgb(100, 100, 100),
                        Color.FromArgb(250,250,230), false, 
                        16,
                        Color.FromArgb(112,134,185));
					
                    drawKeypad.DrawButton(App.Images.MiniUp, 
                        App.Images.MiniDown,
                        205, 1);
                    break;
                #endregion
				
                #region MainKeypadWithTabs
                case KeypadIndex.MainKeypadWithTabs:
                    // Columns 0 and 1 are drawn the same in every base; the base switch below
                    // paints columns 2 to 4, then the operator column follows.
                    drawKeypad = new DrawKeypad(240, 137, 1,
                        Color.White, Color.FromArgb(100, 100, 100),
                        Color.FromArgb(250,250,230), false, 0, Color.White);
					
                    // Column 1
                    drawKeypad.DrawButton(App.Images.SolverDD, 
                        App.Images.SolverDDPressed, 2, 2, 35,16, Color.Black, 
                        Color.FromArgb(255,129,44));
                    drawKeypad.DrawButton("SET", 2, 21, 35, 16, Color.Black, 
                        Color.FromArgb(255,129,44), false);
                    drawKeypad.DrawButton("RCL", 2, 40, 35, 16, Color.Black,
                        Color.FromArgb(255,129,44), false);
                    drawKeypad.DrawButton("MEM", 2, 60, 35, 16, Color.Black,
                        Color.FromArgb(0,255,0), false);
                    drawKeypad.DrawButton("RCL", 2, 79, 35, 16, Color.Black,
                        Color.FromArgb(0,255,0), false);
                    drawKeypad.DrawButton("M+", 2, 98, 35, 16, Color.Black,
                        Color.FromArgb(0,255,0), false);
                    drawKeypad.DrawButton("M–", 2, 117, 35, 16, Color.Black,
                        Color.FromArgb(0,255,0), false);
					
                    // Column 2
                    drawKeypad.DrawButton(App.Images.StatisticsStore,
                        App.Images.StatisticsStorePressed, 42, 2, 35,16, 
                        Color.Black, Color.FromArgb(225,201,173));
                    drawKeypad.DrawButton("CHS", 42, 22, 35, 16, Color.Black, 
                        Color.FromArgb(179,214,214), false);
                    drawKeypad.DrawButton("EEX", 42, 41, 35, 16, Color.Black,
                        Color.FromArgb(179,214,214), false);
                    drawKeypad.DrawButton(App.Images.SwapXandY, 
                        App.Images.SwapXandYPressed, 42, 60, 35, 16, Color.Black,
                        Color.FromArgb(179,214,214));
                    drawKeypad.DrawButton(App.Images.RollDown, 
                        App.Images.RollDownPressed, 42, 79, 35, 16, Color.Black,
                        Color.FromArgb(179,214,214));
                    drawKeypad.DrawButton("%", 42, 98, 35, 16, Color.Black,
                        Color.FromArgb(179,214,214), false);
                    drawKeypad.DrawButton(App.Images.Pi, App.Images.PiPressed, 
                        42, 117, 35, 16, Color.Black, Color.FromArgb(179,214,214));
					
                    // For different numbering bases, we need to draw extra
                    // buttons on the keypad, stay tuned.
                    switch(currentBase)
                    {
                            // Drawing for Binary numbers
                        case Bases.Bin:
                            // Now our second set from 3 - 73 thru 103
                            drawKeypad.DrawButton("0", 82, 2, 35, 131, Color.White,Color.Black, true);
                            // Binary keys are drawn 131 pixels tall from y 2, covering the single
                            // tall hit row from 2 to 134 in LoadKeypad.
                            drawKeypad.DrawButton("1", 122, 2, 35, 131, Color.White, Color.Black, true);
                            // The label must match LoadKeypad's KeyEnter or KeyEqual choice. Both
                            // read App.Settings.RPNMode, so they agree as long as the setting is
                            // not changed between the two calls.
                            if(App.Settings.RPNMode == true)
                                drawKeypad.DrawButton(" Enter", 162, 2, 
                                    35, 131, Color.Yellow, Color.Blue, false);
                            else drawKeypad.DrawButton("=", 162, 2, 35, 131, 
                                    Color.Yellow, Color.Blue, true);
                            break;
                            // Drawing for Octal numbers
                        case Bases.Oct:
                            // Now our second set from 3 - 73 thru 103
                            drawKeypad.DrawButton("6", 122, 3, 35, 41, Color.White, Color.Black, true);
                            // The octal digits are not drawn in row order. Each label's position
                            // decides its key: 6 at (122, 3) sits over column 3, row 0, which is
                            // Key6.
                            drawKeypad.DrawButton("4", 162, 47, 35, 41, Color.White, Color.Black, true);
                            drawKeypad.DrawButton("2", 82, 47, 35, 41, Color.White, Color.Black, true);
                            drawKeypad.DrawButton("0", 82, 91, 35, 41, Color.White, Color.Black, true);
                            drawKeypad.DrawButton("7", 162, 3, 35, 41, Color.White, Color.Black, true);
                            drawKeypad.DrawButton("5", 82, 3, 35, 41, Color.White, Color.Black, true);
                            drawKeypad.DrawButton("3", 122, 47, 35, 41, Color.White, Color.Black, true);
                            drawKeypad.DrawButton("1", 122, 91, 35, 41, Color.White, Color.Black, true);
                            if(App.Settings.RPNMode == true)
                                drawKeypad.DrawButton(" Enter", 162, 91, 35, 
                                    41, Color.Yellow, Color.Blue, false);
                            else drawKeypad.DrawButton("=", 
                                    162, 91, 35, 41, Color.Yellow, Color.Blue, true);
                            break;
                            //Drawing for decimal numbers
                        case Bases.Dec:
                            // Using our quick switch?
                            use16Keys = false;
                            
                            try
                            {
                                // The same test as in LoadKeypad; the two copies must stay the
                                // same, or the drawn labels and the hit map will differ.
                                if(App.Settings.Use16KeyEntryMode && !App.MainDisplay.XValue.DisplayAsDecimal && App.MainDisplay.XValue.UnitDefinition.Symbol == "ft")
                                    use16Keys = true;
                            }
                            catch {}
                            if(use16Keys)
                            {
                                // The 16-key labels take the same positions as the Hex letters:
                                // "13" at (82, 2) sits where Hex draws "d", and both are Key13 in
                                // LoadKeypad.
                                drawKeypad.DrawButton("13", 82, 2, 35, 19, 
                                    Color.White, Color.Black, false);
                                drawKeypad.DrawButton("10", 82, 24, 35, 19, 
                                    Color.White, Color.Black, false);
                                drawKeypad.DrawButton("7", 82, 46, 35, 19, 
                                    Color.White, Color.Black, false);
                                drawKeypad.DrawButton("4", 82, 68, 35, 19, 
                                    Color.White, Color.Black, false);
                                drawKeypad.DrawButton("1", 82, 90, 35, 19, 
                                    Color.White, Color.Black, false);
                                drawKeypad.DrawButton("0", 82, 112, 35, 19, 
                                    Color.White, Color.Black, false);
                                drawKeypad.DrawButton("14", 122, 2, 35, 19, 
                                    Color.White, Color.Black, false);
                                drawKeypad.DrawButton("11", 122, 24, 35, 19, 
                                    Color.White, Color.Black, false);
                                drawKeypad.DrawButton("8", 122, 46, 35, 19, 
                                    Color.White, Color.Black, false);
                                drawKeypad.DrawButton("5", 122, 68, 35, 19, 
                                    Color.White, Color.Black, false);
                                drawKeypad.DrawButton("2", 122, 90, 35, 19, 
                                    Color.White, Color.Black, false);
                                // The decimal key's label is App.NumberDecimalSeparator rather
                                // than a fixed character.
                                drawKeypad.DrawButton(App.NumberDecimalSeparator, 122, 112, 
                                    35, 19, Color.White, Color.Black, false);
                                drawKeypad.DrawButton("15", 162, 2, 35, 19, 
                                    Color.White, Color.Black, false);
                                drawKeypad.DrawButton("12", 162, 24, 35, 19, 
                                    Color.White, Color.Black, false);
                                drawKeypad.DrawButton("9", 162, 46, 35, 19, 
                                    Color.White, Color.Black, false);
                                drawKeypad.DrawButton("6", 162, 68, 35, 19, 
                                    Color.White, Color.Black, false);
                                drawKeypad.DrawButton("3", 162, 90, 35, 19, 
                                    Color.White, Color.Black, false);
                                if(App.Settings.RPNMode == true)
                                    drawKeypad.DrawButton(" Enter", 162, 112, 
                                        35, 19, Color.Yellow, Color.Blue, false);
                                else drawKeypad.DrawButton("=", 162, 112,
                                        35, 19, Color.Yellow, Color.Blue, true);
                            }
                            else
                            {

                                // Now our second set from 3 - 73 thru 103
                                drawKeypad.DrawButton("7", 82, 3, 35, 30, 
                                    Color.White, Color.Black, true);
                                // Plain decimal keys are 30 pixels high at a 33-pixel pitch, over
                                // the four hit rows from 3 to 131.
                                drawKeypad.DrawButton("4", 82, 36, 35, 30, 
                                    Color.White, Color.Black, true);
                                drawKeypad.DrawButton("1", 82, 69, 35, 30, 
                                    Color.White, Color.Black, true);
                                drawKeypad.DrawButton("0", 82, 102, 35, 30, 
                                    Color.White, Color.Black, true);
                                drawKeypad.DrawButton("8", 122, 3, 35, 30, 
                                    Color.White, Color.Black, true);
                                drawKeypad.DrawButton("5", 122, 36, 35, 30, 
                                    Color.White, Color.Black, true);
                                drawKeypad.DrawButton("2", 122, 69, 35, 30, 
                                    Color.White, Color.Black, true);
                                drawKeypad.DrawButton(App.NumberDecimalSeparator, 122, 102, 
                                    35, 30, Color.White, Color.Black, true);
                                drawKeypad.DrawButton("9", 162, 3, 35, 30, 
                                    Color.White, Color.Black, true);
                                drawKeypad.DrawButton("6", 162, 36, 35, 30, 
                                    Color.White, Color.Black, true);
                                drawKeypad.DrawButton("3", 162, 69, 35, 30, 
                                    Color.White, Color.Black, true);
                                if(App.Settings.RPNMode == true)
                                    drawKeypad.DrawButton(" Enter", 162, 102, 
                                        35, 30, Color.Yellow, Color.Blue, false);
                                else drawKeypad.DrawButton("=", 162, 102,
                                        35, 30, Color.Yellow, Color.Blue, true);
                            }
                            break;
                        case Bases.Hex:			
                            // Drawing for Hex numbers
                            // Now our second set from 3 - 73 thru 103

                            drawKeypad.DrawButton("d", 82, 2, 35, 19, 
                                Color.White, Color.Black, false);
                            // Hex letters use the same 19-pixel cells as the 16-key decimal
                            // layout; "a" at (82, 24) sits over Key10.
                            drawKeypad.DrawButton("a", 82, 24, 35, 19, 
                                Color.White, Color.Black, false);
                            drawKeypad.DrawButton("7", 82, 46, 35, 19, 
                                Color.White, Color.Black, false);
                            drawKeypad.DrawButton("4", 82, 68, 35, 19, 
                                Color.White, Color.Black, false);
                            drawKeypad.DrawButton("1", 82, 90, 35, 19, 
                                Color.White, Color.Black, false);
                            drawKeypad.DrawButton("0", 82, 112, 35, 19, 
                                Color.White, Color.Black, false);
                            drawKeypad.DrawButton("e", 122, 2, 35, 19, 
                                Color.White, Color.Black, false);
                            drawKeypad.DrawButton("b", 122, 24, 35, 19, 
                                Color.White, Color.Black, false);
                            drawKeypad.DrawButton("8", 122, 46, 35, 19, 
                                Color.White, Color.Black, false);
                            drawKeypad.DrawButton("5", 122, 68, 35, 19, 
                                Color.White, Color.Black, false);
                            drawKeypad.DrawButton("2", 122, 90, 35, 19, 
                                Color.White, Color.Black, false);
                            drawKeypad.DrawButton(App.NumberDecimalSeparator, 122, 112, 
                                35, 19, Color.White, Color.Black, false);
                            drawKeypad.DrawButton("f", 162, 2, 35, 19, 
                                Color.White, Color.Black, false);
                            drawKeypad.DrawButton("c", 162, 24, 35, 19, 
                                Color.White, Color.Black, false);
                            drawKeypad.DrawButton("9", 162, 46, 35, 19, 
                                Color.White, Color.Black, false);
                            drawKeypad.DrawButton("6", 162, 68, 35, 19, 
                                Color.White, Color.Black, false);
                            drawKeypad.DrawButton("3", 162, 90, 35, 19, 
                                Color.White, Color.Black, false);
                            if(App.Settings.RPNMode == true)
                                drawKeypad.DrawButton(" Enter", 162, 112, 
                                    35, 19, Color.Yellow, Color.Blue, false);
                            else drawKeypad.DrawButton("=", 162, 112, 
                                    35, 19, Color.Yellow, Color.Blue, true);
                            break;

                    }
                    // Now our last set
                    drawKeypad.DrawButton(App.Images.Backspace, 
                        App.Images.BackspacePressed,
                        202, 2, 35, 19, Color.Black, Color.FromArgb(216,216,152));
                    // The operator column is drawn the same in every base, at x 202 and 35 wide,
                    // over the hit column from 202 to 237.
                    drawKeypad.DrawButton("CLR", 202, 24, 35, 19, 
                        Color.Black, Color.FromArgb(216,216,152), false);
                    drawKeypad.DrawButton("÷", 202, 46, 35, 19, Color.Yellow, 
                        Color.Blue, true);
                    drawKeypad.DrawButton("×", 202, 68, 35, 19, Color.Yellow, 
                        Color.Blue, true);
                    drawKeypad.DrawButton("–", 202, 91, 35, 19, Color.Yellow, 
                        Color.Blue, true);
                    drawKeypad.DrawButton("+", 202, 114, 35, 19, Color.Yellow, 
                        Color.Blue, true);
                    break;
                #endregion

                #region TabUnits Keypad
                case KeypadIndex.MiniUnits:
                    drawKeypad = new DrawKeypad(203,77, 1,
                        Color.FromArgb(255,247,213), Color.White, 
                        Color.FromArgb(100, 100, 100),
                        true, 0, Color.White);
			
                    // Only 16 blank cells are drawn. The unit names are painted at run time by
                    // OnPaint and DrawUnitsOnButtons from quickPickUnits.
                    drawKeypad.DrawButton(3, 3, 47,16, Color.FromArgb(246,248,255));
                    drawKeypad.DrawButton(53, 3, 47,16, Color.FromArgb(246,248,255));
                    drawKeypad.DrawButton(103, 3, 47,16, Color.FromArgb(246,248,255));
                    drawKeypad.DrawButton(153, 3, 47,16, Color.FromArgb(246,248,255));
                    drawKeypad.DrawButton(3, 21, 47,16, Color.FromArgb(246,248,255));
                    drawKeypad.DrawButton(53, 21, 47,16, Color.FromArgb(246,248,255));
                    drawKeypad.DrawButton(103, 21, 47,16, Color.FromArgb(246,248,255));
                    drawKeypad.DrawButton(153, 21, 47,16, Color.FromArgb(246,248,255));
                    drawKeypad.DrawButton(3, 39, 47,16, Color.FromArgb(246,248,255));
                    drawKeypad.DrawButton(53, 39, 47,16, Color.FromArgb(246,248,255));
                    drawKeypad.DrawButton(103, 39, 47,16, Color.FromArgb(246,248,255));
                    drawKeypad.DrawButton(153, 39, 47,16, Color.FromArgb(246,248,255));
                    drawKeypad.DrawButton(3, 57, 47,16, Color.FromArgb(246,248,255));
                    drawKeypad.DrawButton(53, 57, 47,16, Color.FromArgb(246,248,255));
                    drawKeypad.DrawButton(103, 57, 47,16, Color.FromArgb(246,248,255));
                    drawKeypad.DrawButton(153, 57, 47,16, Color.FromArgb(246,248,255));
                    break;
                #endregion

                #region TAB minikeypad for mini calculator w/tabs and main only
                case KeypadIndex.TabMini:
                    // Using our quick switch?
                    use16Keys = false;
                    // The same guarded 16-key test as LoadKeypad's TabMini branch.
                    try
                    {
                        if(App.Settings.Use16KeyEntryMode && !App.MainDisplay.XValue.DisplayAsDecimal && App.MainDisplay.XValue.UnitDefinition.Symbol == "ft")
                            use16Keys = true;
                    }
                    catch {}
                    if(use16Keys)
                    {
                        // Both TabMini variants build the DrawKeypad with identical arguments and
                        // differ only in the buttons painted on it.
                        drawKeypad = new DrawKeypad(203,77, 1,
                            Color.FromArgb(255,247,213), Color.FromArgb(100, 100, 100), 
                            Color.White, true, 0, Color.White);

                        // Column 1
                        drawKeypad.DrawButton("11", 3, 3, 31, 16, Color.White, 
                            Color.Black, false);
                        drawKeypad.DrawButton("6", 3, 21, 31, 16, Color.White, 
                            Color.Black, false);
                        drawKeypad.DrawButton("2", 3, 39, 31, 16, Color.White, 
                            Color.Black, false);
                        drawKeypad.DrawButton("0", 3, 57, 31, 16, Color.White,
                            Color.Black, false);
                        // Column 2
                        drawKeypad.DrawButton("12", 36, 3, 31, 16, Color.White,
                            Color.Black, false);
                        drawKeypad.DrawButton("7", 36, 21, 31, 16, Color.White, 
                            Color.Black, false);
                        drawKeypad.DrawButton("3", 36, 39, 31, 16, Color.White,
                            Color.Black, false);
                        drawKeypad.DrawButton("1", 36, 57, 31, 16, Color.White, 
                            Color.Black, false);
                        // Column 3
                        drawKeypad.DrawButton("13", 69, 3, 31, 16, Color.White,
                            Color.Black, false);
                        drawKeypad.DrawButton("8", 69, 21, 31, 16, Color.White, 
                            Color.Black, false);
                        drawKeypad.DrawButton("4", 69, 39, 31, 16, Color.White, 
                            Color.Black, false);
                        drawKeypad.DrawButton(App.NumberDecimalSeparator, 69, 57, 31, 16, Color.White, 
                            Color.Black, false);
                        // Column 4
                        drawKeypad.DrawButton("14", 102, 3, 31, 16, Color.White, 
                            Color.Black, false);
                        drawKeypad.DrawButton("9", 102, 21, 31, 16, Color.White,
                            Color.Black, false);
                        drawKeypad.DrawButton("5", 102, 39, 31, 16, Color.White,
                            Color.Black, false);
                        // The narrower 31-pixel cells use the label " Ent" where the main keypad
                        // uses " Enter".
                        if(App.Settings.RPNMode == true)
                            drawKeypad.DrawButton(" Ent", 102, 57, 31, 16, 
                                Color.Yellow, Color.Blue, false);
                        else drawKeypad.DrawButton("=", 102, 57,31, 16, 
                                Color.Yellow, Color.Blue, false);
                        // Column 5
                        drawKeypad.DrawButton("15", 135, 3, 31, 16, Color.White, 
                            Color.Black, false);
                        drawKeypad.DrawButton("10", 135, 21, 31, 16, Color.White,
                            Color.Black, false);
                        drawKeypad.DrawButton("×", 135, 39, 31, 16, Color.Yellow,
                            Color.Blue, false);
                        drawKeypad.DrawButton("÷", 135, 57, 31, 16, Color.Yellow,
                            Color.Blue, false);
                        // Column 6
                        drawKeypad.DrawButton(App.Images.Backspace, 
                            App.Images.BackspacePressed,
                            168, 3, 31, 16, Color.Black, Color.FromArgb(216,216,152));
                        // The editing keys occupy column 6 in both TabMini variants, matching
                        // LoadKeypad's Backspace and CE in column 5.
                        drawKeypad.DrawButton("CLR", 168, 21, 31, 16, 
                            Color.Black, Color.FromArgb(216,216,152), false);
                        drawKeypad.DrawButton("+", 168, 39, 31, 16, Color.Yellow, 
                            Color.Blue, false);
                        drawKeypad.DrawButton("-", 168, 57, 31, 16, Color.Yellow, 
                            Color.Blue, false);
                    }
                    else
                    {
                        drawKeypad = new DrawKeypad(203,77, 1,
                            Color.FromArgb(255,247,213), Color.FromArgb(100, 100, 100), 
                            Color.White, true, 0, Color.White);

                        // Column 1
                        drawKeypad.DrawButton("+/–", 3, 3, 31, 16, Color.Black,
                            Color.FromArgb(179,214,214), false);
                        drawKeypad.DrawButton("EEX", 3, 21, 31, 16, Color.Black,
                            Color.FromArgb(179,214,214), false);
                        drawKeypad.DrawButton(App.Images.SwapXandY, 
                            App.Images.SwapXandYPressed, 
                            3, 39, 31, 16, Color.Black,
                            Color.FromArgb(179,214,214));
                        drawKeypad.DrawButton(App.Images.RollDown, 
                            App.Images.RollDownPressed,  3, 57, 31, 16, 
                            Color.Black, Color.FromArgb(179,214,214));
                        // Column 2
                        drawKeypad.DrawButton("7", 36, 3, 31, 16, Color.White,
                            Color.Black, false);
                        drawKeypad.DrawButton("4", 36, 21, 31, 16, Color.White, 
                            Color.Black, false);
                        drawKeypad.DrawButton("1", 36, 39, 31, 16, Color.White,
                            Color.Black, false);
                        drawKeypad.DrawButton("0", 36, 57, 31, 16, Color.White, 
                            Color.Black, false);
                        // Column 3
                        drawKeypad.DrawButton("8", 69, 3, 31, 16, Color.White, 
                            Color.Black, false);
                        drawKeypad.DrawButton("5", 69, 21, 31, 16, Color.White, 
                            Color.Black, false);
                        drawKeypad.DrawButton("2", 69, 39, 31, 16, Color.White, 
                            Color.Black, false);
                        drawKeypad.DrawButton(App.NumberDecimalSeparator, 69, 57, 31, 16, Color.White, 
                            Color.Black, false);
                        // Column 4
                        drawKeypad.DrawButton("9", 102, 3, 31, 16, Color.White, 
                            Color.Black, false);
                        drawKeypad.DrawButton("6", 102, 21, 31, 16, Color.White, 
                            Color.Black, false);
                        drawKeypad.DrawButton("3", 102, 39, 31, 16, Color.White,
                            Color.Black, false);
                        if(App.Settings.RPNMode == true)
                            drawKeypad.DrawButton(" Ent", 102, 57, 31, 16, 
                                Color.Yellow, Color.Blue, false);
                        else drawKeypad.DrawButton("=", 102, 57,31, 16, 
                                Color.Yellow, Color.Blue, false);
                        // Column 5
                        drawKeypad.DrawButton("÷", 135, 3, 31, 16, Color.Yellow,
                            Color.Blue, false);
                        drawKeypad.DrawButton("×", 135, 21, 31, 16, Color.Yellow,
                            Color.Blue, false);
                        drawKeypad.DrawButton("–", 135, 39, 31, 16, Color.Yellow,
                            Color.Blue, false);
                        drawKeypad.DrawButton("+", 135, 57, 31, 16, Color.Yellow,
                            Color.Blue, false);
                        // Column 6
                        drawKeypad.DrawButton(App.Images.Backspace, 
                            App.Images.BackspacePressed,
                            168, 3, 31, 16, 
                            Color.Black, Color.FromArgb(216,216,152));
                        drawKeypad.DrawButton("CLR", 168, 21, 31, 16, 
                            Color.Black, Color.FromArgb(216,216,152), false);
                        drawKeypad.DrawButton(App.Images.Pi, App.Images.PiPressed, 
                            168, 39, 31, 16, Color.Black, 
                            Color.FromArgb(179,214,214));
                        drawKeypad.DrawButton("%", 168, 57, 31, 16, Color.Black, 
                            Color.FromArgb(179,214,214), false);
                    }
                    break;
#endregion
            }

            // An index with no case leaves drawKeypad null, and the existing bitmaps are kept.
            if(drawKeypad != null)
            {
                // The old bitmaps are disposed before the new ones are stored, so repeated SetBase
                // or RedrawKeypad calls do not pile up images.
                if(this.kpImage != null)
                    this.kpImage.Dispose();
                if(this.kpPressed != null)
                    this.kpPressed.Dispose();
                // Both bitmaps are taken from the helper before it is disposed.
                this.kpImage =drawKeypad.KeypadBitmap;
                this.kpPressed = drawKeypad.KeypadPressedBitmap;
                drawKeypad.Dispose();
            }
        }
    }
}
