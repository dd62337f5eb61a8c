/*
 * Runs the main window of a units-aware calculator. It builds the display, keypads, tabbed tool
 * panels and one reusable popup panel. It turns keypad presses, display taps and hardware keys
 * into KeyCommands, which ProcessKeyCommand applies to the shared stack in App.stackValues. Each
 * command reads X and Y from the stack top, changes the stack, copies values to the tape list, and
 * then shows the new top two entries in the display. Tool tabs create their keypad and control on
 * first use, and UpdateTabs shows one tab's set while hiding the rest. Stack, tape, memory,
 * statistics and solver values are loaded from text files under App.ApplicationSettingsPath at
 * startup or first use, and are written back when the form closes.
 */
using System;

namespace FenveVo.Forms
{
    /// <summary>
    /// Holds no state; its constructor does nothing.
    /// </summary>
    public class dummyMain
    {
        public dummyMain()
        {
        }
    }

	/// <summary>
	/// Main form.
	/// </summary>
	public class frmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Binds to the CreateProcess export of the platform's CoreDll library. Zero pointers stand
		/// for the optional structures the caller does not supply. SetLastError lets
		/// Marshal.GetLastWin32Error report why a call failed. The int result is CreateProcess's
		/// success flag, nonzero when the process started.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("CoreDll.DLL", EntryPoint = "CreateProcess", SetLastError = true)]
		internal extern static int CreateProcessCE(
			string pszImageName,
			string pszCmdLine ,
			System.IntPtr psaProcess,
			System.IntPtr psaThread,
			int fInheritHandles,
			int fdwCreate,
			System.IntPtr pvEnvironment,
			System.IntPtr pszCurDir,
			System.IntPtr psiStartInfo,
			PROCESS_INFORMATION pi);

		#region Data

		/// <summary>
		/// Registration overlay. It is non-null only while it is shown. ProcessKey and
		/// GeneralGotFocus treat a non-null value as a modal state: calculator keys are blocked and
		/// focus is pulled back to the overlay.
		/// </summary>
		private FenveVo.Controls.CalcRegister calcRegister;

		/// <summary>
		/// Records what kind of target the units popup is converting, so that
		/// unitsListBox_SelectedIndexChanged knows which display entry, list row or control field
		/// to update. Every path that opens the popup sets it before the panel is shown.
		/// </summary>
		private FenveVo.Enums.UnitConvertTypes convetType = FenveVo.Enums.UnitConvertTypes.MainDisplay;

		// Registration
		private Registration registration;
		/// <summary>
		/// Soft input panel. It is enabled only while the registration overlay is up, so a serial
		/// number can be typed. RegisterButtonClicked disables it and drops the reference.
		/// </summary>
		private Microsoft.WindowsCE.Forms.InputPanel inputPanel;

		// Stack context menu
		private System.Windows.Forms.ContextMenu cmnuStack;

		// Quantity Types menu
		private QuantityType selectedQuantityType;
		/// <summary>
		/// Built once by SelectQuantityType. After that, only its trailing Other entry is added or
		/// removed.
		/// </summary>
		private System.Windows.Forms.ContextMenu cmnuQTs;

		// UnitDefinition menu
		private QuantityType quantityTypeForUnitMenu;
		/// <summary>
		/// Unit currently picked in the units list. quantityTypeForUnitMenu is the quantity type
		/// whose units fill that list. UpdateDisplayForUnitsDialog compares the two to decide
		/// whether the list must be rebuilt.
		/// </summary>
		private UnitDefinition selectedUnitDefinition;

		// display
		private FenveVo.Controls.CalcImageDisplay displayMain;

		// Popup dialog
		private System.Windows.Forms.Panel dialogPanel;
		private FenveVo.Controls.CalcImageKeypad dialogKeypad;
		/// <summary>
		/// True while dialogPanel shows any popup. It sends hardware keys to the popup branch of
		/// ProcessKey, and it lets GeneralGotFocus and HidePanelDialog close the popup.
		/// </summary>
		private bool popupVisible = false;
		/// <summary>
		/// Guards SetupPanelDialog, so the popup keypad and the border paint handler are created
		/// and attached only once.
		/// </summary>
		private bool dialogSetup = false;
		/// <summary>
		/// Which content the popup holds. HidePanelDialog reads it to know which control to move
		/// back onto the form. The units list handler reads it to choose between selecting and
		/// converting.
		/// </summary>
		private FenveVo.Enums.PanelDialogType dialogType = 
			FenveVo.Enums.PanelDialogType.SolverFields;
		/// <summary>
		/// Value the units popup was opened for. It is read back only when a CalcLabel is being
		/// converted.
		/// </summary>
		private DimensionalValue panelDialogValue;
		/// <summary>
		/// Label to repaint after a label conversion. HidePanelDialog and SelectUnitsForDisplayMain
		/// clear it, so a later unit choice cannot write into a label from an earlier popup.
		/// </summary>
		private FenveVo.Controls.CalcLabel panelDialogLabel;

		//tabs
		FenveVo.Controls.MainTabs tabs;

		//Mini tabs
		private FenveVo.Controls.MiniTabs miniTabs;

		// options keypads
		private FenveVo.Controls.CalcImageKeypad mainKeypad;
		/// <summary>
		/// The tool-tab keypads and controls declared below stay null until their tab is first
		/// shown, or until a store or popup command needs them. That is why UpdateTabs,
		/// UpdateDVFormats and the save methods check each one for null.
		/// </summary>
		private FenveVo.Controls.CalcImageKeypad tapeKeypad;
		private FenveVo.Controls.CalcImageKeypad memoryKeypad;

		// memory controls
		private FenveVo.Controls.CalcListImagePad memoryListPad;
		private System.Windows.Forms.Panel memoryPanel;

		// solver controls
		private FenveVo.Controls.SolverSet solverControl;
		private FenveVo.Controls.CalcImageKeypad solverKeypad;

		// statistics
		private FenveVo.Controls.Statistics statisticsControl;
		/// <summary>
		/// Statistics are read when the statistics control is first created. They are written on
		/// close only if that control exists.
		/// </summary>
		private string statisicsDataFile = App.ApplicationSettingsPath + "\\Statistics.txt";

		// statistics tab
		private FenveVo.Controls.CalcImageKeypad statisticsKeypad;

		// timers
		private FenveVo.Controls.Timers timersControl;
		private FenveVo.Controls.CalcImageKeypad timersKeypad;
		private string timersDataFile = App.ApplicationSettingsPath + "\\Timers.txt";

		// references
		private FenveVo.Controls.References referencesControl;
		private FenveVo.Controls.CalcImageKeypad referencesKeypad;

		/// <summary>
		/// Memory, tape and stack files share one line layout: index, quantity type name, unit
		/// symbol, SI value, fraction denominator and decimal flag, separated by App.DataSeperator.
		/// Each file is deleted and rewritten when it is saved.
		/// </summary>
		private string memoryDataFile = App.ApplicationSettingsPath + "\\Memory.txt";
		private string tapeDataFile = App.ApplicationSettingsPath + "\\Tape.txt";
		private string stackDataFile = App.ApplicationSettingsPath + "\\Stack.txt";

		/// <summary>
		/// Set by the M+ and M- commands and read by ProcessMemoryAction when a slot is picked.
		/// ProcessKeyCommand clears both after any command except the memory and solver ones, so
		/// they only last until the slot is chosen.
		/// </summary>
		private bool memoryPlusPressed = false;
		private bool memorySubtractPressed = false;
		// Financial
		private FenveVo.Controls.SolverSet financialControl;
		private FenveVo.Controls.CalcImageKeypad financialKeypad;

		// tape
		private FenveVo.Controls.DimensionalValueListBox tapeDVList;

		// memory
		private FenveVo.Controls.DimensionalValueListBox memoryDVList;

		// units selector
		private System.Windows.Forms.Panel qtutOutterPanel;
		/// <summary>
		/// Set while the quantity and unit lists are filled in code. Their SelectedIndexChanged
		/// handlers check it, so a programmatic selection is not treated as the user's choice.
		/// </summary>
		private bool loadingUnitsLists = false;

		// quantity type picker
		private System.Windows.Forms.Label pickQuantitiesLabel;
		private System.Windows.Forms.Label pickUnitsLabel;
		private FenveVo.Controls.SuperscriptListBox quantitiesListBox;

		private FenveVo.Controls.SuperscriptListBox unitsListBox;


		// selected tab
		private FenveVo.Enums.MainTabTypes selectedTab = FenveVo.Enums.MainTabTypes.Keypad;

		// estimator controls
		private FenveVo.Controls.CalcImageKeypad estimatorKeypad;
		private FenveVo.Controls.SolverSet estimatorControl;
		private string estimatorDataFile = App.ApplicationSettingsPath + "\\Estimator.txt";
		/// <summary>
		/// Both context menus are built on first use in tabsKeypad_KeypadKeyPressed and kept for
		/// later presses.
		/// </summary>
		private System.Windows.Forms.ContextMenu helpMenu;
		private System.Windows.Forms.ContextMenu optionsMenu;
		#endregion

		#region Constructor
		/// <summary>
		/// Initialize the form. Create controls etc.
		/// </summary>
		public frmMain()
		{
			// memory controls
			this.memoryPanel		= new System.Windows.Forms.Panel();

			#region Units and Quantity pickers
			// units and quantity pickers
			this.qtutOutterPanel = new System.Windows.Forms.Panel();
			// The units picker starts hidden. ShowUnitsPanelDialog later moves it into
			// dialogPanel, and UpdateDisplayForUnitsDialog resizes its lists, so the positions set
			// below are only starting values.
			this.unitsListBox = new FenveVo.Controls.SuperscriptListBox();
			this.quantitiesListBox = new FenveVo.Controls.SuperscriptListBox();
			this.pickUnitsLabel = new System.Windows.Forms.Label();
			this.pickQuantitiesLabel = new System.Windows.Forms.Label();
			#endregion

			#region Tape control
			// tape control
			this.tapeDVList = new FenveVo.Controls.DimensionalValueListBox();
			// Tape rows reject pastes. A row that asks for conversion raises ConvertValue with
			// itself as sender, which opens the units popup for that value.
			this.tapeDVList.AllowPastes = false;
			this.tapeDVList.ConvertValue += new System.EventHandler(this.tapeDVList_ConvertValue);
			#endregion

			#region Memory control
			// memory control
			this.memoryDVList = new FenveVo.Controls.DimensionalValueListBox();
			// Memory rows are unnumbered because memoryListPad draws the slot buttons beside them.
			// A click is acted on only while the memory popup is open (see memoryDVList_Click).
			this.memoryDVList.NumberedList = false;
			this.memoryDVList.RemoveOnClear = false;
			this.memoryDVList.Click += new System.EventHandler(this.memoryDVList_Click);
			this.memoryDVList.ScrollChanged += new System.EventHandler(this.memoryDVList_ScrollChanged);
			this.memoryDVList.ConvertValue += new System.EventHandler(this.memoryDVList_ConvertValue);			
			#endregion

			#region Options Panel control
			// options panel control
			this.dialogPanel = new System.Windows.Forms.Panel();
			#endregion

			// memory panel and control
			this.memoryPanel.Location						= new System.Drawing.Point(8, 56);
			this.memoryPanel.Size							= new System.Drawing.Size(100, 36);
			this.memoryPanel.Visible						= false;

			#region Units and Quantity pickers
			// units and quantity pickers
			this.qtutOutterPanel.BackColor					= System.Drawing.Color.White;
			this.qtutOutterPanel.Controls.Add(this.unitsListBox);
			this.qtutOutterPanel.Controls.Add(this.quantitiesListBox);
			this.qtutOutterPanel.Controls.Add(this.pickUnitsLabel);
			this.qtutOutterPanel.Controls.Add(this.pickQuantitiesLabel);
			this.qtutOutterPanel.Location					= new System.Drawing.Point(8, 104);
			this.qtutOutterPanel.Size						= new System.Drawing.Size(224, 48);
			this.qtutOutterPanel.Visible					= false;

			this.unitsListBox.Location						= new System.Drawing.Point(96, 16);
			this.unitsListBox.Size							= new System.Drawing.Size(112, 30);
			this.unitsListBox.SelectedIndexChanged			+= new System.EventHandler(this.unitsListBox_SelectedIndexChanged);
			this.unitsListBox.KeyDown						+= new System.Windows.Forms.KeyEventHandler(this.unitsListBox_KeyDown);
			this.unitsListBox.ShowBorder = true;

			this.quantitiesListBox.Location					= new System.Drawing.Point(0, 16);
			this.quantitiesListBox.Size						= new System.Drawing.Size(88, 30);
			this.quantitiesListBox.SelectedIndexChanged		+= new System.EventHandler(this.quantitiesListBox_SelectedIndexChanged);
			this.quantitiesListBox.ShowBorder = true;

			this.pickUnitsLabel.Location					= new System.Drawing.Point(96, 0);
			this.pickUnitsLabel.Size						= new System.Drawing.Size(40, 16);
			this.pickUnitsLabel.Text						= "Units";

			this.pickQuantitiesLabel.Location				= new System.Drawing.Point(3, 0);
			this.pickQuantitiesLabel.Size					= new System.Drawing.Size(64, 16);
			this.pickQuantitiesLabel.Text					= "Quantities";

			#endregion

			// tape control
			this.tapeDVList.Location						= new System.Drawing.Point(8, 160);
			this.tapeDVList.Size							= new System.Drawing.Size(100, 36);
			this.tapeDVList.Visible							= false;
			this.tapeDVList.BackColor						= System.Drawing.Color.White;

			// memory control
			this.memoryDVList.Location						= new System.Drawing.Point(8, 160);
			this.memoryDVList.Size							= new System.Drawing.Size(100, 36);
			this.memoryDVList.Visible						= true;
			this.memoryDVList.BackColor						= System.Drawing.Color.White;


			//options panel Control
			this.dialogPanel.Location						= new System.Drawing.Point(5,208);
			this.dialogPanel.Size							= new System.Drawing.Size(230, 64);
			this.dialogPanel.Visible						= false;


			// display
			this.MaximizeBox								= false;

			// The 240 by 294 client area fits LoadTabs: the tab strip sits at y 273 with height
			// 21, so its bottom meets the form's bottom edge at 294.
			this.ClientSize									= new System.Drawing.Size(240,294);
			
			this.Controls.Add(this.qtutOutterPanel);
			this.Controls.Add(this.dialogPanel);

			this.Controls.Add(this.tapeDVList);
			this.Controls.Add(this.memoryPanel);
			// The memory list lives inside memoryPanel, so the list and its slot buttons move
			// together between the form and the popup.
			this.memoryPanel.Controls.Add(this.memoryDVList);
		
			this.Text										= App.Title;

			// Closing saves the settings and all data files. GotFocus repeats the demo
			// registration check.
			this.Closing									+= new System.ComponentModel.CancelEventHandler(this.frmMain_Closing);

			this.GotFocus += new System.EventHandler(this.frmMain_GotFocus);

			// Initial values
			InitDisplay();

			//check registratoin
			CheckRegistration("");

			//read old values
			ReadStack();
			// The tape is loaded after the stack. InitDisplay has to run before both, and before
			// CheckRegistration, because they use displayMain and ReadStack calls UpdateKeypad on
			// mainKeypad. Memory is not read here; ClearMemoryValues reads it on first use.
			ReadTape();

			// put focus back here
			displayMain.Focus();
		}

		/// <summary>
		/// Creates a fresh Registration and validates it. A failed validation shows an error. A
		/// failed validation or a demo registration then puts the CalcRegister overlay on top,
		/// prefilled with lastCodeEntry, with an empty main menu and the soft input panel. A valid
		/// full registration only returns focus to the display. After a failed attempt
		/// RegisterButtonClicked calls back here with the code the user typed, so it does not have
		/// to be retyped.
		/// </summary>
		private void CheckRegistration(string lastCodeEntry)
		{
			registration							= new Registration();

			bool registrationIsValid				= registration.ValidateRegistration();
			if(!registrationIsValid)
			{
				System.Windows.Forms.MessageBox.Show(App.Title + " encountered an error reading your registration information." +
					"\r\n\r\nPlease enter your serial number again." +
					"\r\n\r\nIf you continue to receive this message, contact technical support.", 
					"Registration Error");
			}


			if(!registrationIsValid || App.RegistrationType == FenveVo.Enums.RegistrationType.Demo)
			{
				calcRegister				= new FenveVo.Controls.CalcRegister();
				calcRegister.ButtonClick	+= new System.EventHandler(RegisterButtonClicked);
				calcRegister.RegistrationCode = lastCodeEntry;
				calcRegister.GotFocus += new System.EventHandler(GeneralGotFocus);
				calcRegister.LostFocus += new System.EventHandler(GeneralLostFocus);
				this.Controls.Add(calcRegister);
				calcRegister.Visible		= true;
				calcRegister.BringToFront();
				// The empty MainMenu is set while the overlay is shown. RegisterButtonClicked sets
				// Menu back to null afterwards.
				this.Menu						= new System.Windows.Forms.MainMenu();
				inputPanel						= new Microsoft.WindowsCE.Forms.InputPanel();

				this.Visible					= true;
				inputPanel.Enabled				= true;
				
			}
			else
			{
				displayMain.Focus();
			}
		}

		/// <summary>
		/// Reads the dialog result and both forms of the code before removing the overlay, because
		/// the overlay is discarded right after. DoEvents runs pending window messages before and
		/// after the menu is dropped. Evaluate continues only while evaluation days remain.
		/// Register passes the cleaned code to Registration.RegisterCode. Any other result closes
		/// the form. Failures reopen the overlay with the raw code the user entered.
		/// </summary>
		private void RegisterButtonClicked(object sender, System.EventArgs e)
		{
			FenveVo.Enums.RegisterDialogResult dialogResult	= calcRegister.RegisterDialogResult;
			string regCodeEntry = calcRegister.RegistrationCode;
			string cleanRegCodeEntry = calcRegister.CleanedRegistrationCode;
			this.Controls.Remove(calcRegister);
			calcRegister					= null;

			inputPanel.Enabled				= false;
			inputPanel						= null;

			System.Windows.Forms.Application.DoEvents();
			this.Menu						= null;
			System.Windows.Forms.Application.DoEvents();
		
			switch(dialogResult)
			{
				case FenveVo.Enums.RegisterDialogResult.Evaluate:
					// With zero or fewer days left, evaluation is refused and the overlay reopens.
					if(App.EvaluationDaysRemaining <= 0)
					{
						System.Windows.Forms.MessageBox.Show("Error starting in evaluation mode." +
							"\n\r\n\rEvaluation period has passed.", "Registration Error");
						CheckRegistration(regCodeEntry);
					}
					else
					{
						displayMain.Focus();
					}
					break;
				case FenveVo.Enums.RegisterDialogResult.Register:
					// try to make it a successful registration
					if(registration.RegisterCode(cleanRegCodeEntry))
					{
						System.Windows.Forms.MessageBox.Show("Registration complete." +
							"\n\r\n\rThank you for using " + App.Title + "!", "Registration");
					}
					else
					{
						System.Windows.Forms.MessageBox.Show("Invalid serial number." +
							"\n\r\n\rPlease check the code that you entered.", "Registration Error");
						CheckRegistration(regCodeEntry);
					}
					break;
				default:
					this.Close();
					break;
			}

		}

		#endregion

		#region Startup Init Methods


		/// <summary>
		/// Load display, tabs and keypad
		/// </summary>
		private void InitDisplay()
		{
			// Order matters. The mini tabs are placed at displayMain.Bottom and the main keypad at
			// miniTabs.Bottom, so the display must exist first and the mini tabs must exist before
			// the keypad.
			LoadMainDisplay();
			// load mini tabs up here to fool the positioning algorithm
			LoadMiniTabs();
			LoadMainKeypad();
			LoadTabs();
		}

		/// <summary>
		/// Returns the top position for the tab keypads, below the mini tabs when visible
		/// </summary>
		private int GetTabsTop()
		{
			// default to keypad under display
			int tabsTop = displayMain.Bottom;
			// but make room for mini tabs
			if(miniTabs != null && miniTabs.Visible)
			{
				// When the mini tabs are visible, their bottom edge replaces the display's, so tab
				// keypads start directly under them. UpdateTabs sets mini tab visibility before
				// calling this, so the result follows the current tab's setting.
				tabsTop = miniTabs.Bottom;
			}
			return tabsTop;
		}

		/// <summary>
		/// Create the mini tabs object
		/// </summary>
		private void LoadMiniTabs()
		{
			// create
			miniTabs							= new FenveVo.Controls.MiniTabs(this, 0, displayMain.Bottom);
			// Mini tab presses go through ImageKeypadKeyPressed, the same path as the main keypad.
			// KeyUp goes to ProcessKeyUp, so hardware keys still work while the mini tabs have
			// focus.
			miniTabs.KeypadKeyPressed			+= new FenveVo.Controls.ImageKeypadEventHandler(this.ImageKeypadKeyPressed);
			miniTabs.Visible					= true;
			miniTabs.GotFocus += new System.EventHandler(this.GeneralGotFocus);
			miniTabs.LostFocus += new System.EventHandler(this.GeneralLostFocus);
			miniTabs.KeyUp						+= new System.Windows.Forms.KeyEventHandler(ProcessKeyUp);
		}

		/// <summary>
		/// Creates the main calc keypad control
		/// </summary>
		private void LoadMainKeypad()
		{
			// Placed at miniTabs.Bottom. ShowEntryOptionsDialog disposes the keypad and recreates
			// it through this method when RPN mode changes.
			mainKeypad							= new FenveVo.Controls.CalcImageKeypad(this,
				FenveVo.Enums.KeypadIndex.MainKeypadWithTabs,
				miniTabs.Bottom, 0);
			mainKeypad.KeypadKeyPressed			+= new FenveVo.Controls.ImageKeypadEventHandler(this.ImageKeypadKeyPressed);
			mainKeypad.GotFocus += new System.EventHandler(this.GeneralGotFocus);
			mainKeypad.LostFocus += new System.EventHandler(this.GeneralLostFocus);
			mainKeypad.KeyUp					+= new System.Windows.Forms.KeyEventHandler(ProcessKeyUp);
		}

		/// <summary>
		/// Loads the main calc display
		/// </summary>
		private void LoadMainDisplay()
		{
			displayMain							= new FenveVo.Controls.CalcImageDisplay(this);
			displayMain.CalcDisplayPressed		+= new FenveVo.Controls.CalcImageDisplayEventHandler(this.displayMain_CalcDisplayPressed);
			displayMain.CalcDisplayClicked		+= new FenveVo.Controls.CalcImageDisplayEventHandler(this.displayMain_CalcDisplayClicked);
			displayMain.GotFocus += new System.EventHandler(this.GeneralGotFocus);
			displayMain.LostFocus += new System.EventHandler(this.GeneralLostFocus);
			displayMain.KeyUp					+= new System.Windows.Forms.KeyEventHandler(ProcessKeyUp);
			displayMain.ConvertValue += new System.EventHandler(this.displayMain_ConvertValue);
	
			//Let everyone know this is the display
			App.MainDisplay = displayMain;
		}


		/// <summary>
		/// Loads the main tabs
		/// </summary>
		private void LoadTabs()
		{
			tabs									= new FenveVo.Controls.MainTabs();
			// The tab strip is 188 wide, which leaves the right 52 pixels of the 240-wide form for
			// the options and help keypad on the same row, anchored at tabs.Right.
			tabs.Bounds								= new System.Drawing.Rectangle(0, 273, 188, 21);
			tabs.SelectedIndexChanged				+= new System.EventHandler(this.tabs_SelectedIndexChanged);
			tabs.GotFocus += new System.EventHandler(this.GeneralGotFocus);
			tabs.LostFocus += new System.EventHandler(this.GeneralLostFocus);
			tabs.KeyUp += new System.Windows.Forms.KeyEventHandler(ProcessKeyUp);
			this.Controls.Add(tabs);

			// options and help at far right of tabs
			FenveVo.Controls.CalcImageKeypad keypad		= new FenveVo.Controls.CalcImageKeypad(this,
				FenveVo.Enums.KeypadIndex.TabsOptionsHelp,
				tabs.Top, tabs.Right);
			// This keypad is not kept in a field. Its Settings and Help presses go to
			// tabsKeypad_KeypadKeyPressed.
			keypad.KeypadKeyPressed					+= new FenveVo.Controls.ImageKeypadEventHandler(this.tabsKeypad_KeypadKeyPressed);
			keypad.GotFocus += new System.EventHandler(this.GeneralGotFocus);
			keypad.LostFocus += new System.EventHandler(this.GeneralLostFocus);
			keypad.KeyUp += new System.Windows.Forms.KeyEventHandler(ProcessKeyUp);
		}

		#endregion

		#region Cleanup
		/// <summary>
		/// Cleanup any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only forwards to the base form.
			base.Dispose( disposing );
		}
		#endregion

		#region Update screen methods
		/// <summary>
		/// Changes displayed tab of options panel and whether keypads are visible
		/// </summary>
		private void UpdateTabs()
		{
			App.PushCursor();

			// Every branch hides each other tab's controls explicitly and checks every lazily
			// created field for null, so a new tab needs its controls hidden in every branch as
			// well as its own case. The Keypad tab always shows the mini tabs and the main keypad.
			// Tool tabs hide the main keypad and show the mini tabs only when their
			// DisplayMiniKeypad setting is on.
			switch(selectedTab)
			{
				case FenveVo.Enums.MainTabTypes.Keypad:
					if(miniTabs != null)
					{
						miniTabs.Visible				= true;
					}
					if(solverKeypad != null)
					{
						solverKeypad.Visible			= false;
					}
					if(solverControl != null)
					{
						solverControl.Visible			= false;
					}
					if(tapeKeypad != null)
					{
						tapeKeypad.Visible				= false;
					}
					tapeDVList.Visible				= false;
					if(estimatorKeypad != null	)
					{
						estimatorKeypad.Visible			= false;
					}
					if(estimatorControl != null)
					{
						estimatorControl.Visible		= false;
					}
					if(memoryKeypad != null)
					{
						memoryKeypad.Visible			= false;
					}
					memoryPanel.Visible				= false;
					if(statisticsKeypad != null)
					{
						statisticsKeypad.Visible		= false;
					}
					if(statisticsControl != null)
					{
						statisticsControl.Visible	= false;
					}
					if(timersKeypad != null)
					{
						timersKeypad.Visible			= false;
					}
					if(timersControl != null)
					{
						timersControl.Visible			= false;
					}
					if(referencesKeypad != null)
					{
						referencesKeypad.Visible		= false;
					}
					if(referencesControl != null)
					{
						referencesControl.Visible		= false;
					}
					if(financialKeypad != null)
					{
						financialKeypad.Visible			= false;
					}
					if(financialControl != null)
					{
						financialControl.Visible		= false;
					}
					mainKeypad.Visible				= true;
					break;
				case FenveVo.Enums.MainTabTypes.Solver:
				case FenveVo.Enums.MainTabTypes.Tape:
				case FenveVo.Enums.MainTabTypes.Memory:
				case FenveVo.Enums.MainTabTypes.Statistics:
				case FenveVo.Enums.MainTabTypes.Timers:
				case FenveVo.Enums.MainTabTypes.Reference:
				case FenveVo.Enums.MainTabTypes.Estimator:
				case FenveVo.Enums.MainTabTypes.Financial:
					mainKeypad.Visible				= false;

					// This must be set before any GetTabsTop call below, so a tab keypad is placed
					// under the mini tabs only when they are visible.
					if(App.Settings.DisplayMiniKeypad[(int)selectedTab]) 
					{
						miniTabs.Visible			= true;
					}
					else
					{
						miniTabs.Visible			= false;
					}

					switch(selectedTab)
					{
						case FenveVo.Enums.MainTabTypes.Solver:
							// turn off other keypads and controls
							if(tapeKeypad != null)
							{
								tapeKeypad.Visible			= false;
							}
							tapeDVList.Visible		= false;
							if(estimatorKeypad != null	)
							{
								estimatorKeypad.Visible		= false;
							}
							if(estimatorControl != null)
							{
								estimatorControl.Visible	= false;
							}
							if(memoryKeypad != null)
							{
								memoryKeypad.Visible		= false;
							}
							memoryPanel.Visible			= false;
							if(statisticsKeypad != null)
							{
								statisticsKeypad.Visible	= false;
							}
							if(statisticsControl != null)
							{
								statisticsControl.Visible	= false;
							}
							if(timersKeypad != null)
							{
								timersKeypad.Visible		= false;
							}
							if(timersControl != null)
							{
								timersControl.Visible		= false;
							}
							if(referencesKeypad != null)
							{
								referencesKeypad.Visible	= false;
							}
							if(referencesControl != null)
							{
								referencesControl.Visible	= false;
							}
							if(financialKeypad != null)
							{
								financialKeypad.Visible		= false;
							}
							if(financialControl != null)
							{
								financialControl.Visible	= false;
							}							

							// On the first visit InitSolverControls creates and places the solver
							// keypad and SolverSet. Later visits only move the keypad to the
							// current tabs top.
							if(solverControl == null)
							{
								InitSolverControls();
							}
							else
							{
								solverKeypad.Top			= GetTabsTop();
								solverKeypad.Visible		= true;
							}
							// Fills the space between the tab keypad and the tab strip. Example: a
							// keypad bottom of 150 with tabs.Top at 273 gives a control 240 wide
							// and 123 high.
							solverControl.Bounds			= new System.Drawing.Rectangle(0, 
								solverKeypad.Bottom, 240, 
								tabs.Top - solverKeypad.Bottom);
							solverControl.Visible			= true;
							break;
						case FenveVo.Enums.MainTabTypes.Estimator:
							// turn off other keypads and controls
							if(solverKeypad != null	)
							{
								solverKeypad.Visible		= false;
							}
							if(solverControl != null)
							{
								solverControl.Visible		= false;
							}
							if(tapeKeypad != null)
							{
								tapeKeypad.Visible			= false;
							}
							tapeDVList.Visible		= false;
							if(memoryKeypad != null)
							{
								memoryKeypad.Visible		= false;
							}
							memoryPanel.Visible			= false;
							if(statisticsKeypad != null)
							{
								statisticsKeypad.Visible	= false;
							}
							if(statisticsControl != null)
							{
								statisticsControl.Visible	= false;
							}
							if(timersKeypad != null)
							{
								timersKeypad.Visible		= false;
							}
							if(timersControl != null)
							{
								timersControl.Visible		= false;
							}
							if(referencesKeypad != null)
							{
								referencesKeypad.Visible	= false;
							}
							if(referencesControl != null)
							{
								referencesControl.Visible	= false;
							}
							if(financialKeypad != null)
							{
								financialKeypad.Visible		= false;
							}
							if(financialControl != null)
							{
								financialControl.Visible	= false;
							}	

							// The keypad is created here on the first visit unless
							// AppendXValueToEstimatorData already created it through
							// InitEstimatorControls. In that case the else branch moves and shows
							// the existing keypad.
							if(estimatorKeypad == null	)
							{
								estimatorKeypad				= new FenveVo.Controls.CalcImageKeypad(this,
									FenveVo.Enums.KeypadIndex.Estimator, 
									GetTabsTop(), 0);
								estimatorKeypad.Text		= "Estimator";
								estimatorKeypad.KeypadKeyPressed += new FenveVo.Controls.ImageKeypadEventHandler(this.HandleKeyToggleKeypadPressed);
								estimatorKeypad.GotFocus += new System.EventHandler(this.GeneralGotFocus);
								estimatorKeypad.LostFocus += new System.EventHandler(this.GeneralLostFocus);
								this.Controls.Add(estimatorKeypad);
							}
							else
							{
								estimatorKeypad.Top			= GetTabsTop();
								estimatorKeypad.Visible		= true;
							}
							if(estimatorControl == null)
							{
								// SolverSet receives the keypad it belongs to, its set type, the
								// estimator type saved on the last close (see frmMain_Closing),
								// and the estimator types offered in its menu.
								estimatorControl			= new FenveVo.Controls.SolverSet(estimatorKeypad,
									FenveVo.Enums.SolverSetTypes.Estimator, 
									App.Settings.DefaultEstimator, 
									FenveVo.Enums.Solvers.EstimatorBlocks,
									FenveVo.Enums.Solvers.EstimatorTrim,
									FenveVo.Enums.Solvers.EstimatorBricks,
									FenveVo.Enums.Solvers.EstimatorConcrete,
									FenveVo.Enums.Solvers.EstimatorMulch,
									FenveVo.Enums.Solvers.EstimatorGeneralArea,
									FenveVo.Enums.Solvers.EstimatorGeneralLength,
									FenveVo.Enums.Solvers.EstimatorGeneralLengthWidth,
									FenveVo.Enums.Solvers.EstimatorGeneralVolume,
									FenveVo.Enums.Solvers.EstimatorPaint,
									FenveVo.Enums.Solvers.EstimatorPlywood,
									FenveVo.Enums.Solvers.EstimatorPrimer,
									FenveVo.Enums.Solvers.EstimatorRock,
									FenveVo.Enums.Solvers.EstimatorRoll,
									FenveVo.Enums.Solvers.EstimatorDrywall,
									FenveVo.Enums.Solvers.EstimatorStain,
									FenveVo.Enums.Solvers.EstimatorStuds, 
									FenveVo.Enums.Solvers.EstimatorWallPaper);
								this.Controls.Add(estimatorControl);
							}
							estimatorControl.Bounds			= new System.Drawing.Rectangle(0, 
								estimatorKeypad.Bottom, 240, 
								tabs.Top - estimatorKeypad.Bottom);
							estimatorControl.Visible		= true;
							break;
						case FenveVo.Enums.MainTabTypes.Tape:
							tapeDVList.Visible				= true;
							// turn off other keypads and controls
							if(solverKeypad != null)
							{
								solverKeypad.Visible		= false;
							}
							if(solverControl != null)
							{
								solverControl.Visible		= false;
							}
							if(estimatorKeypad != null	)
							{
								estimatorKeypad.Visible		= false;
							}
							if(estimatorControl != null)
							{
								estimatorControl.Visible	= false;
							}
							if(memoryKeypad != null)
							{
								memoryKeypad.Visible		= false;
							}
							memoryPanel.Visible			= false;
							if(statisticsKeypad != null)
							{
								statisticsKeypad.Visible	= false;
							}
							if(statisticsControl != null)
							{
								statisticsControl.Visible	= false;
							}
							if(timersKeypad != null)
							{
								timersKeypad.Visible		= false;
							}
							if(timersControl != null)
							{
								timersControl.Visible		= false;
							}
							if(referencesKeypad != null)
							{
								referencesKeypad.Visible	= false;
							}
							if(referencesControl != null)
							{
								referencesControl.Visible	= false;
							}
							if(financialKeypad != null)
							{
								financialKeypad.Visible		= false;
							}
							if(financialControl != null)
							{
								financialControl.Visible	= false;
							}							

							// Tape keypad commands (recall, clear, toggle, convert) go to
							// tapeKeypad_KeypadKeyPressed.
							if(tapeKeypad == null)
							{
								tapeKeypad					= new FenveVo.Controls.CalcImageKeypad(this,
									FenveVo.Enums.KeypadIndex.Tape, 
									GetTabsTop(), 0);
								tapeKeypad.Text				= "Tape";
								tapeKeypad.KeypadKeyPressed	+= new FenveVo.Controls.ImageKeypadEventHandler(this.tapeKeypad_KeypadKeyPressed);
								tapeKeypad.GotFocus += new System.EventHandler(this.GeneralGotFocus);
								tapeKeypad.LostFocus += new System.EventHandler(this.GeneralLostFocus);
								this.Controls.Add(tapeKeypad);
							}
							else
							{
								tapeKeypad.Top				= GetTabsTop();
								tapeKeypad.Visible			= true;
							}
							// The tape list spans the full client width, not a fixed 240.
							tapeDVList.Bounds				= new System.Drawing.Rectangle(0, 
								tapeKeypad.Bottom, 
								this.ClientSize.Width, tabs.Top - tapeKeypad.Bottom);
							tapeDVList.Visible				= true;
							break;
						case FenveVo.Enums.MainTabTypes.Memory:
							// turn off other keypads and controls
							if(solverKeypad != null)
							{
								solverKeypad.Visible		= false;
							}
							if(solverControl != null)
							{
								solverControl.Visible		= false;
							}
							if(tapeKeypad != null)
							{
								tapeKeypad.Visible			= false;
							}
							tapeDVList.Visible				= false;
							if(estimatorKeypad != null	)
							{
								estimatorKeypad.Visible		= false;
							}
							if(estimatorControl != null)
							{
								estimatorControl.Visible	= false;
							}
							if(statisticsKeypad != null)
							{
								statisticsKeypad.Visible	= false;
							}
							if(statisticsControl != null)
							{
								statisticsControl.Visible	= false;
							}
							if(timersKeypad != null)
							{
								timersKeypad.Visible		= false;
							}
							if(timersControl != null)
							{
								timersControl.Visible		= false;
							}
							if(referencesKeypad != null)
							{
								referencesKeypad.Visible	= false;
							}
							if(referencesControl != null)
							{
								referencesControl.Visible	= false;
							}
							if(financialKeypad != null)
							{
								financialKeypad.Visible		= false;
							}
							if(financialControl != null)
							{
								financialControl.Visible	= false;
							}							

							// The panel is made visible first. SetupMemoryControls(true) then lays
							// it out under the memory keypad rather than inside the popup, and
							// creates and fills the slots on first use.
							memoryPanel.Visible				= true;
							SetupMemoryControls(true);
							memoryKeypad.Visible			= true;
							break;
						case FenveVo.Enums.MainTabTypes.Statistics:
							// turn off other keypads and controls
							if(solverKeypad != null)
							{
								solverKeypad.Visible		= false;
							}
							if(solverControl != null)
							{
								solverControl.Visible		= false;
							}
							if(estimatorKeypad != null	)
							{
								estimatorKeypad.Visible		= false;
							}
							if(estimatorControl != null)
							{
								estimatorControl.Visible	= false;
							}
							if(tapeKeypad != null)
							{
								tapeKeypad.Visible			= false;
							}
							tapeDVList.Visible				= false;
							if(memoryKeypad != null)
							{
								memoryKeypad.Visible		= false;
							}
							memoryPanel.Visible				= false;
							if(timersKeypad != null)
							{
								timersKeypad.Visible		= false;
							}
							if(timersControl != null)
							{
								timersControl.Visible		= false;
							}
							if(referencesKeypad != null)
							{
								referencesKeypad.Visible	= false;
							}
							if(referencesControl != null)
							{
								referencesControl.Visible	= false;
							}
							if(financialKeypad != null)
							{
								financialKeypad.Visible		= false;
							}
							if(financialControl != null)
							{
								financialControl.Visible	= false;
							}							

							// InitStatisticsControls also reads the saved statistics file, so
							// statistics data loads on the first visit.
							if(statisticsControl == null)
							{
								InitStatisticsControls();
							}
							else
							{
								statisticsKeypad.Top			= GetTabsTop();
								statisticsKeypad.Visible	= true;
							}
							statisticsControl.Bounds		= new System.Drawing.Rectangle(0, statisticsKeypad.Bottom, 
								240, 
								tabs.Top - statisticsKeypad.Bottom);
							statisticsControl.Visible	= true;
							break;
						case FenveVo.Enums.MainTabTypes.Timers:
							// turn off other keypads and controls
							if(solverKeypad != null)
							{
								solverKeypad.Visible		= false;
							}
							if(solverControl != null)
							{
								solverControl.Visible		= false;
							}
							if(estimatorKeypad != null	)
							{
								estimatorKeypad.Visible		= false;
							}
							if(estimatorControl != null)
							{
								estimatorControl.Visible	= false;
							}
							if(tapeKeypad != null)
							{
								tapeKeypad.Visible			= false;
							}
							tapeDVList.Visible				= false;
							if(memoryKeypad != null)
							{
								memoryKeypad.Visible		= false;
							}
							if(statisticsKeypad != null)
							{
								statisticsKeypad.Visible	= false;
							}
							if(statisticsControl != null)
							{
								statisticsControl.Visible	= false;
							}
							if(referencesKeypad != null)
							{
								referencesKeypad.Visible	= false;
							}
							if(referencesControl != null)
							{
								referencesControl.Visible	= false;
							}
							if(financialKeypad != null)
							{
								financialKeypad.Visible		= false;
							}
							if(financialControl != null)
							{
								financialControl.Visible	= false;
							}							
							memoryPanel.Visible		= false;

							if(timersKeypad == null)
							{
								timersKeypad				= new FenveVo.Controls.CalcImageKeypad(this,
									FenveVo.Enums.KeypadIndex.Timers, 
									GetTabsTop(), 0);
								timersKeypad.Text			= "Timers";
								timersKeypad.KeypadKeyPressed += new FenveVo.Controls.ImageKeypadEventHandler(this.HandleKeyToggleKeypadPressed);
								timersKeypad.GotFocus += new System.EventHandler(this.GeneralGotFocus);
								timersKeypad.LostFocus += new System.EventHandler(this.GeneralLostFocus);
								this.Controls.Add(timersKeypad);
							}
							else
							{
								timersKeypad.Top			= GetTabsTop();
								timersKeypad.Visible		= true;
							}
							if(timersControl == null)
							{
								// Created once. Its conversion requests go through
								// timersControl_ConvertValue.
								timersControl				= new FenveVo.Controls.Timers();
								timersControl.ConvertValue += new System.EventHandler(this.timersControl_ConvertValue);
								this.Controls.Add(timersControl);
							}
							timersControl.Bounds			= new System.Drawing.Rectangle(0, timersKeypad.Bottom,
								240, tabs.Top - timersKeypad.Bottom);
							timersControl.Visible		= true;
							break;
						case FenveVo.Enums.MainTabTypes.Reference:
							// turn off other keypads and controls
							if(solverKeypad != null)
							{
								solverKeypad.Visible		= false;
							}
							if(solverControl != null)
							{
								solverControl.Visible		= false;
							}
							if(estimatorKeypad != null	)
							{
								estimatorKeypad.Visible		= false;
							}
							if(estimatorControl != null)
							{
								estimatorControl.Visible	= false;
							}
							if(tapeKeypad != null)
							{
								tapeKeypad.Visible			= false;
							}
							tapeDVList.Visible				= false;
							if(memoryKeypad != null)
							{
								memoryKeypad.Visible		= false;
							}
							memoryPanel.Visible				= false;
							if(timersKeypad != null)
							{
								timersKeypad.Visible		= false;
							}
							if(timersControl != null)
							{
								timersControl.Visible		= false;
							}
							if(statisticsKeypad != null)
							{
								statisticsKeypad.Visible	= false;
							}
							if(statisticsControl != null)
							{
								statisticsControl.Visible	= false;
							}
							if(financialKeypad != null)
							{
								financialKeypad.Visible		= false;
							}
							if(financialControl != null)
							{
								financialControl.Visible	= false;
							}							

							if(referencesKeypad == null)
							{
								referencesKeypad			= new FenveVo.Controls.CalcImageKeypad(this,
									FenveVo.Enums.KeypadIndex.Timers, 
									GetTabsTop(), 0);
								referencesKeypad.Text		= "References";
								referencesKeypad.KeypadKeyPressed += new FenveVo.Controls.ImageKeypadEventHandler(this.HandleKeyToggleKeypadPressed);
								referencesKeypad.GotFocus += new System.EventHandler(this.GeneralGotFocus);
								referencesKeypad.LostFocus += new System.EventHandler(this.GeneralLostFocus);
								this.Controls.Add(referencesKeypad);
							}
							else
							{
								referencesKeypad.Top		= GetTabsTop();
								referencesKeypad.Visible	= true;
							}
							// The references control has no event wiring here and is only created,
							// sized and shown.
							if(referencesControl == null)
							{
								referencesControl			= new FenveVo.Controls.References();
								this.Controls.Add(referencesControl);
							}
							referencesControl.Bounds		= new System.Drawing.Rectangle(0, referencesKeypad.Bottom,
								240, tabs.Top - referencesKeypad.Bottom);
							referencesControl.Visible	= true;
							break;
						case FenveVo.Enums.MainTabTypes.Financial:
							// turn off other keypads and controls
							if(solverKeypad != null)
							{
								solverKeypad.Visible		= false;
							}
							if(solverControl != null)
							{
								solverControl.Visible		= false;
							}
							if(estimatorKeypad != null	)
							{
								estimatorKeypad.Visible		= false;
							}
							if(estimatorControl != null)
							{
								estimatorControl.Visible	= false;
							}
							if(tapeKeypad != null)
							{
								tapeKeypad.Visible			= false;
							}
							tapeDVList.Visible				= false;
							if(memoryKeypad != null)
							{
								memoryKeypad.Visible		= false;
							}
							memoryPanel.Visible				= false;
							if(timersKeypad != null)
							{
								timersKeypad.Visible		= false;
							}
							if(timersControl != null)
							{
								timersControl.Visible		= false;
							}
							if(statisticsKeypad != null)
							{
								statisticsKeypad.Visible	= false;
							}
							if(statisticsControl != null)
							{
								statisticsControl.Visible	= false;
							}
							if(referencesKeypad != null)
							{
								referencesKeypad.Visible	= false;
							}
							if(referencesControl != null)
							{
								referencesControl.Visible	= false;
							}

							if(financialControl == null)
							{
								// The first visit creates the financial keypad and SolverSet.
								// Later visits reposition the keypad.
								InitFinancialControls();
							}
							else
							{
								financialKeypad.Top				= GetTabsTop();
								financialKeypad.Visible			= true;
							}
							financialControl.Bounds			= new System.Drawing.Rectangle(0, 
								financialKeypad.Bottom, 240, 
								tabs.Top - financialKeypad.Bottom);
							financialControl.Visible		= true;
							break;
					}
					break;
			}
			// Focus always returns to the display, so hardware keys keep reaching ProcessKeyUp.
			displayMain.Focus();

			App.PopCursor();
		}

		/// <summary>
		/// Adds memory control required components when the memory tab is visible
		/// </summary>
		private void SetupMemoryControls(bool positionPanel)
		{
			// The first call creates the memory keypad hidden, and callers decide when to show it.
			// Later calls only move it under the current tabs top.
			if(memoryKeypad == null)
			{
				memoryKeypad					= new FenveVo.Controls.CalcImageKeypad(this,
					FenveVo.Enums.KeypadIndex.Memory, 
					GetTabsTop(), 0);
				memoryKeypad.Text				= "Memory";
				memoryKeypad.KeypadKeyPressed	+= new FenveVo.Controls.ImageKeypadEventHandler(this.memoryKeypad_KeypadKeyPressed);
				memoryKeypad.GotFocus += new System.EventHandler(this.GeneralGotFocus);
				memoryKeypad.LostFocus += new System.EventHandler(this.GeneralLostFocus);
				memoryKeypad.Visible			= false;
				this.Controls.Add(memoryKeypad);
			}
			else
			{
				memoryKeypad.Top				= GetTabsTop();
			}
			// positionPanel is false when ShowPanelDialog has already sized the panel inside the
			// popup.
			if(positionPanel)
			{
				memoryPanel.Bounds				= new System.Drawing.Rectangle(0, 
					memoryKeypad.Bottom, 
					this.ClientSize.Width, tabs.Top - memoryKeypad.Bottom);
			}
			// The slot-button pad is created inside memoryPanel once. It raises ListItemPressed
			// with the index of the pressed slot.
			if(memoryListPad == null)
			{
				memoryListPad						= new FenveVo.Controls.CalcListImagePad(memoryPanel, "Memory");
				memoryListPad.ListItemPressed		+= new FenveVo.Controls.ListImagePadEventHandler(this.memoryListPad_ListItemPressed);

			}
			memoryListPad.Left						= 0;
			// An empty list means no slots exist yet. ClearMemoryValues builds them and loads the
			// memory file.
			if(memoryDVList.Items.Count == 0)
			{
				ClearMemoryValues();
			}
			// Shifts the pad up by the rows scrolled off the top of the list, so each button stays
			// beside its slot. Example: an item height of 20 with TopIndex 3 gives Top -60.
			// memoryDVList_ScrollChanged repeats this on every scroll.
			memoryListPad.Top						= 0 - (memoryListPad.ItemHeight * memoryDVList.TopIndex);
			// do last, this positions the listbox
			memoryDVList.Bounds						= new System.Drawing.Rectangle(
				memoryListPad.Width, 
				0,
				memoryPanel.Width - memoryListPad.Width, 
				memoryPanel.Height);
		}
		
		/// <summary>
		/// Creates controls required for the Statistics tab
		/// </summary>
		void InitStatisticsControls()
		{
			// keypad
			statisticsKeypad								= new FenveVo.Controls.CalcImageKeypad(this, FenveVo.Enums.KeypadIndex.Statistics,
				GetTabsTop(), 0);
			// The statistics keypad handles recall, store, clear, toggle and convert in
			// statisticsKeypad_KeypadKeyPressed.
			statisticsKeypad.Text							= "Statistics";
			statisticsKeypad.KeypadKeyPressed				+= new FenveVo.Controls.ImageKeypadEventHandler(this.statisticsKeypad_KeypadKeyPressed);
			statisticsKeypad.GotFocus += new System.EventHandler(this.GeneralGotFocus);
			statisticsKeypad.LostFocus += new System.EventHandler(this.GeneralLostFocus);
			this.Controls.Add(statisticsKeypad);

			// control (must be added to this control's controls)
			statisticsControl									= new FenveVo.Controls.Statistics();
			statisticsControl.SelectedTabChanged				+= new System.EventHandler(this.ResetFocusToMainDisplay);
			statisticsControl.ConvertValue += new System.EventHandler(statisticsControl_ConvertValue);
			// The control is added to the form before ReadData loads the saved statistics file
			// into it.
			this.Controls.Add(statisticsControl);
			// read values
			statisticsControl.ReadData(statisicsDataFile);
		}
		#endregion 

		#region Statistics Support
		/// <summary>
		/// Appends the current X value to the statistics control
		/// </summary>
		private void AppendXValueToStatisicData()
		{
			// Creates the statistics controls if the tab was never opened, so a value can be
			// stored without showing them. X is taped first, which ends any edit of X in either
			// entry mode.
			App.KeyClick();
			if(statisticsControl == null)
			{
				InitStatisticsControls();
			}

			// add to tape
			AddValueToTape(displayMain.XValue);
			// don't snapshot (we don't want to remove it)
			App.MainDisplay.Invalidate();
			// store and append if in append mode
			statisticsControl.Store(App.MainDisplay.XValue);
			displayMain.Focus();
		}
		#endregion

		#region Statistics keypad
		/// <summary>
		/// Handles the statistics side comand panel
		/// </summary>
		private void statisticsKeypad_KeypadKeyPressed(object sender, FenveVo.Controls.ImageKeypadEventArgs e)
		{
			App.KeyClick();
			// Convert opens only when the statistics list has items. It is also the one command
			// that leaves focus off the display, so the units popup keeps it.
			switch(e.KeyCommand)
			{
				case FenveVo.Enums.KeyCommands.KeyRecall:
					statisticsControl.Recall();
					break;
				case FenveVo.Enums.KeyCommands.KeyStore:
					AppendXValueToStatisicData();
					break;
				case FenveVo.Enums.KeyCommands.KeyClear:
					statisticsControl.Clear();
					break;
				case FenveVo.Enums.KeyCommands.KeyToggleKeypad:
					ToggleMiniKeypad();
					break;
				case FenveVo.Enums.KeyCommands.KeyConvertUnits:
					if(statisticsControl.ItemCount > 0)
					{
						ConvertUnitsOfValue(statisticsControl.SelectedDVObject, 
							FenveVo.Enums.UnitConvertTypes.Statistics);
					}
					break;
			}
			if(e.KeyCommand != FenveVo.Enums.KeyCommands.KeyConvertUnits)
			{
				displayMain.Focus();
			}
		}
		#endregion

		#region Solver Support

		/// <summary>
		/// Inits control on the solvers
		/// </summary>
		private void InitSolverControls()
		{

			// The solver keypad only reacts to the mini keypad toggle. The SolverSet starts with
			// the solver type saved on the last close and offers the fourteen types listed.
			solverKeypad					= new FenveVo.Controls.CalcImageKeypad(this,
				FenveVo.Enums.KeypadIndex.Solver, GetTabsTop(), 0);
			solverKeypad.Text				= "solver";
			solverKeypad.KeypadKeyPressed	+= new FenveVo.Controls.ImageKeypadEventHandler(this.HandleKeyToggleKeypadPressed);
			solverKeypad.GotFocus += new System.EventHandler(this.GeneralGotFocus);
			solverKeypad.LostFocus += new System.EventHandler(this.GeneralLostFocus);
			this.Controls.Add(solverKeypad);
			solverControl					= new FenveVo.Controls.SolverSet(solverKeypad,
				FenveVo.Enums.SolverSetTypes.Solvers, 
				App.Settings.DefaultSolver, 
				FenveVo.Enums.Solvers.Circle,
				FenveVo.Enums.Solvers.CircleFall,
				FenveVo.Enums.Solvers.CircleRise,
				FenveVo.Enums.Solvers.Cone,
				FenveVo.Enums.Solvers.Cube,
				FenveVo.Enums.Solvers.Cylinder,
				FenveVo.Enums.Solvers.Rafters,
				FenveVo.Enums.Solvers.RectangularBox,
				FenveVo.Enums.Solvers.Sphere,
				FenveVo.Enums.Solvers.Stairs,
				FenveVo.Enums.Solvers.TriangleOblique,
				FenveVo.Enums.Solvers.TriangleRight, 
				FenveVo.Enums.Solvers.TriangleFall, 
				FenveVo.Enums.Solvers.TriangleRise);
			this.Controls.Add(solverControl);
		}
		#endregion

		#region Keypad Toggle Support

		/// <summary>
		/// Handles keypress of the mini keypad toggle button
		/// </summary>
		/// <param name="sender">Not used</param>
		/// <param name="e">Arguements with key command</param>
		private void HandleKeyToggleKeypadPressed(object sender, FenveVo.Controls.ImageKeypadEventArgs e)
		{
			// Several tool keypads report every key here, but only the toggle is acted on.
			if(e.KeyCommand == FenveVo.Enums.KeyCommands.KeyToggleKeypad)
			{
				App.KeyClick();
				ToggleMiniKeypad();
			}
		}
		#endregion 
		
		#region Memory Panel

		/// <summary>
		/// Handles a selected memory item and assigns the X value to the memory
		/// </summary>
		/// <param name="dvX">Dimensional Value to change</param>
		private void ProcessMemoryAction(DimensionalValue dvX)
		{
			// add to tape
			AddValueToTape(displayMain.XValue);

			// X is taped before the slot changes. The key that opened the popup set recall, M+ or
			// M-. With none of them set, the slot takes X's values. Example: a slot holding 5 m
			// with X at 2 m becomes 7 m after M+, computed by DimensionalMath.Add.
			if(App.recallPressed)
			{
				App.RecallValue(dvX);
			} 
			else if(memoryPlusPressed)
			{
				try
				{
					DimensionalValue dvNew = DimensionalMath.Add(dvX, displayMain.XValue);
					dvX.CopyValues(dvNew);
				} 
				catch(System.Exception ex)
				{
					// Failures from the add are shown unless the exception text matches this
					// message exactly, in which case nothing is shown. Every failure from the
					// subtraction is shown.
					if(ex.Message != "No data on the Clipboard")
					{
						System.Windows.Forms.MessageBox.Show(ex.Message, 
							"Error", 
							System.Windows.Forms.MessageBoxButtons.OK, 
							System.Windows.Forms.MessageBoxIcon.Warning, 
							System.Windows.Forms.MessageBoxDefaultButton.Button1);
					}
				}
			} 
			else if(memorySubtractPressed)
			{
				try
				{
					DimensionalValue dvNew = DimensionalMath.Subtract(dvX, displayMain.XValue);
					dvX.CopyValues(dvNew);
				} 
				catch(System.Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(ex.Message, 
						"Error", 
						System.Windows.Forms.MessageBoxButtons.OK, 
						System.Windows.Forms.MessageBoxIcon.Warning, 
						System.Windows.Forms.MessageBoxDefaultButton.Button1);
				}
			} 
			else
			{
				dvX.CopyValues(displayMain.XValue);
			}
			// Slot values are changed in place through CopyValues, so the list only needs a
			// refresh before the popup closes.
			memoryDVList.Refresh();
			displayMain.Invalidate();
			HidePanelDialog();
		}

		/// <summary>
		/// When a list item is pressed on the memory control process
		/// </summary>
		private void memoryListPad_ListItemPressed(object sender, FenveVo.Controls.ListImagePadEventArgs e)
		{
			App.KeyClick();
			// The pad's index maps directly onto the memory list row.
			DimensionalValue dvX		= (DimensionalValue)memoryDVList.Items[e.SelectedListItem];
			ProcessMemoryAction(dvX);
		}

		/// <summary>
		/// Clears all the memory values and restores default states
		/// </summary>
		private void ClearMemoryValues()
		{
			// readMem is true only when no slots existed before this call, which is the first
			// setup; the file is then loaded into the fresh slots. Later clears leave
			// MemoryStackSize zero-valued slots without reloading. Example: a MemoryStackSize of
			// 10 always gives ten rows, and file lines overwrite the rows they name.
			bool readMem						= memoryDVList.Items.Count == 0;

			memoryDVList.Items.Clear();
			for(int i=0; i < App.Settings.MemoryStackSize; i++)
			{
				DimensionalValue dv				= new DimensionalValue(0d, null, false);
				memoryDVList.Items.Add(dv);
			}
			if(readMem)
			{
				ReadMemory();
			}
			memoryDVList.Refresh();
		}


		#endregion

		#region Tape Support

		/// <summary>
		/// Handles a selected memory item and assigns the X value to the memory
		/// </summary>
		private void MemoryValueClicked()
		{
			// Acts only while a popup is open. ProcessKey calls it after a digit key has selected
			// the slot.
			if(popupVisible)
			{
				DimensionalValue dvX		= (DimensionalValue)memoryDVList.SelectedItem;
				ProcessMemoryAction(dvX);
			}
		}

		/// <summary>
		/// Removes the old value from the Tape
		/// </summary>
		private void RemoveTapeValue()
		{
			// remove the old one
			if(App.Settings.AppendToTopOfTape)
			{
				// New values go on top in one setting and at the end in the other. The oldest
				// entry is at the end in the first case and at index 0 in the second, so this
				// drops the oldest entry either way.
				if(tapeDVList.Items.Count > 0)
				{
					tapeDVList.Items.RemoveAt(tapeDVList.Items.Count - 1);
				}
			}
			else
			{
				if(tapeDVList.Items.Count > 0)
				{
					tapeDVList.Items.RemoveAt(0);
				}
			}
			tapeDVList.Refresh();
		}

		/// <summary>
		/// Adds a value to the Tape, making a copy if in RPN mode
		/// </summary>
		private void AddValueToTape(DimensionalValue dvTape)
		{
			// In RPN mode the original is frozen and a non-editable copy is taped, so later
			// changes to the stack value do not alter the tape. Otherwise the same object is taped
			// and becomes non-editable. In both modes the caller's value therefore stops being
			// editable.
			DimensionalValue dvTapeOut;
			if(App.Settings.RPNMode)
			{
				if(dvTape.Editable)
				{
					dvTape.Editable					= false;
				}
				dvTapeOut							= dvTape.Copy();
				dvTapeOut.Editable					= false;
			}
			else
			{
				dvTapeOut							= dvTape;
			}
			// In case copy fails
			if(dvTapeOut != null)
			{
				if(dvTapeOut.Editable)
				{
					dvTapeOut.Editable				= false;
				}
				// IsOnTape marks an object that has already been taped. The many calls that tape X
				// before acting on it therefore add that object at most once.
				if(!dvTapeOut.IsOnTape)
				{
					dvTapeOut.IsOnTape				= true;
					// if empty don't do any checking
					if(dvTapeOut.SIValue != 0d)
					{
						// Zero values are never taped. The entry at the insertion end is compared
						// with the new one, and the new one is skipped when both the SI value and
						// the unit symbol match, so repeating a value adds a single row.
						bool addValue				= true;
						// get the item we are about to replace
						if(tapeDVList.Items.Count > 0)
						{
							DimensionalValue dvOld;
							if(App.Settings.AppendToTopOfTape)
							{
								dvOld						= (DimensionalValue)tapeDVList.Items[0];
							}
							else
							{
								dvOld						= (DimensionalValue)tapeDVList.Items[tapeDVList.Items.Count-1];	
							}
							// same values, don't add
							addValue					= dvOld.SIValue != dvTapeOut.SIValue || 
								dvOld.UnitDefinition.Symbol != dvTapeOut.UnitDefinition.Symbol;
						}
						// Example: TapeStackSize 3, top-append on, tape d c b. Adding e gives e d
						// c b, which is four rows, so RemoveTapeValue drops b.
						if(addValue)
						{
							// add the new on first (top) or last (bottom) of list
							if(App.Settings.AppendToTopOfTape)
							{
								tapeDVList.Items.Insert(0, dvTapeOut);
							}
							else
							{
								tapeDVList.Items.Add(dvTapeOut);	
							}
							// remove one if we went above our size
							if(tapeDVList.Items.Count > App.Settings.TapeStackSize)
							{
								RemoveTapeValue();
							}

							tapeDVList.Refresh();
						}
					}
				}
			}
		}
		#endregion 

		#region Display Control Methods
		/// <summary>
		/// Update keypad for X units, base unit is passed in for quick code
		/// </summary>
		public void UpdateKeypad(string units)
		{
			// The base comes from the unit symbol, compared case-insensitively: bin, oct and hex
			// select their base and anything else selects decimal. The keypad, mini keypad and
			// display checkbox are redrawn only when the base or the 16-key need differs from what
			// the keypad currently shows, so calling this after each command costs little.
			bool use16Keys						= MathSpecial.NeedToUse16KeyMethod(displayMain.XValue);

			FenveVo.Enums.Bases newBase			= FenveVo.Enums.Bases.Dec;
			switch(units.ToLower())
			{
				case "bin":
					newBase						= FenveVo.Enums.Bases.Bin;
					break;
				case "oct":
					newBase						= FenveVo.Enums.Bases.Oct;
					break;
				case "hex":
					newBase						= FenveVo.Enums.Bases.Hex;
					break;
			}

			if(use16Keys != mainKeypad.Use16Keys || mainKeypad.CurrentBase != newBase)
			{
				mainKeypad.SetBase(newBase, App.Settings.Use16KeyEntryMode);
				miniTabs.UpdateMiniKeypad(true);
				displayMain.UpdateCheckboxPartOfImage();
			}

		}

		#endregion

		#region Main Key Methods

		/// <summary>
		/// Process a keypad keystroke
		/// </summary>
		private void ProcessKeyCommand(FenveVo.Enums.KeyCommands kc, int clickOwnerX, int clickOwnerY)
		{
			// Any command closes an open popup first. Both flags default to true. Commands whose
			// state must outlive this call clear them: memory and solver keys keep recall and
			// M+/M- pending until a slot is chosen, and Enter keeps doubleXOnStack set.
			HidePanelDialog();
			bool handledMemSolveStackConvertRecall		= true;
			bool HandledStackMove		= true;
			bool needToUpdateKeypad		= false;
			DimensionalValue dvYOld		= null;
			DimensionalValue dvXOld		= null;

			// X is the last stack entry and Y the one before it. An empty stack gets the display's
			// X pushed, so every branch below has an X to work on.
			if(App.stackValues.Count > 0)
			{
				dvXOld					= App.stackValues[App.stackValues.Count-1];
				if(App.stackValues.Count > 1)
				{
					dvYOld				= App.stackValues[App.stackValues.Count-2];
				}
			}

			// make sure we have something
			if(dvXOld == null)
			{
				dvXOld						= displayMain.XValue;
				App.AddValue(dvXOld);
			}
			// In RPN mode, = behaves as Enter.
			if(App.Settings.RPNMode && kc == FenveVo.Enums.KeyCommands.KeyEqual)
			{
				kc							= FenveVo.Enums.KeyCommands.KeyEnter;
			}
			switch(kc)
			{
				#region assign unit button to X
				case FenveVo.Enums.KeyCommands.KeyUnits1:
				case FenveVo.Enums.KeyCommands.KeyUnits2:
				case FenveVo.Enums.KeyCommands.KeyUnits3:
				case FenveVo.Enums.KeyCommands.KeyUnits4:
				case FenveVo.Enums.KeyCommands.KeyUnits5:
				case FenveVo.Enums.KeyCommands.KeyUnits6:
				case FenveVo.Enums.KeyCommands.KeyUnits7:
				case FenveVo.Enums.KeyCommands.KeyUnits8:
				case FenveVo.Enums.KeyCommands.KeyUnits9:
				case FenveVo.Enums.KeyCommands.KeyUnits10:
				case FenveVo.Enums.KeyCommands.KeyUnits11:
				case FenveVo.Enums.KeyCommands.KeyUnits12:
				case FenveVo.Enums.KeyCommands.KeyUnits13:
				case FenveVo.Enums.KeyCommands.KeyUnits14:
				case FenveVo.Enums.KeyCommands.KeyUnits15:
				case FenveVo.Enums.KeyCommands.KeyUnits16:
				{
					App.KeyClick();
					// allow keypad update
					needToUpdateKeypad		= true;
					// The unit button's index selects a quantity type and a unit from the parallel
					// quick-pick arrays in the settings.
					UnitDefinition udx		= dvXOld.UnitDefinition;
					int userUnitIndex		= App.GetUnitButtonIndex(kc);
					udx						= App.QuantityTypes[App.Settings.quickPickQTs[userUnitIndex]].
										UnitDefinitions[App.Settings.quickPickUnits[userUnitIndex]];
					
					// Algebraic mode: a finished result (not editable, last key = or none) is
					// replaced by a fresh zero. RPN mode: the duplicate left by Enter is reset. A
					// still non-editable X is then pushed as a zeroed copy with its default
					// fraction denominator, so the unit applies to a new entry above the old X
					// instead of relabelling it.
					if(!App.Settings.RPNMode)
					{
						if(!dvXOld.Editable && 
							(App.lastActionKeyPressed == FenveVo.Enums.KeyCommands.KeyEqual || 
							App.lastActionKeyPressed == FenveVo.Enums.KeyCommands.KeyNone))
						{
							App.RemoveValue(dvXOld);
							dvXOld			= new DimensionalValue();
							dvXOld.SetValueForCurrentUnits(0d, false);
							App.AddValue(dvXOld);
						}
					}
					else if(App.doubleXOnStack)
					{
						dvXOld.ResetValue(true);
					}

					if(!dvXOld.Editable)
					{
						dvXOld				= dvXOld.Copy(false);
						dvXOld.fractionDenominator			= dvXOld.GetDefaultFractionDenominator();
						dvXOld.SIValue		= 0;
						App.AddValue(dvXOld);
					}
					// After X gets the unit, the keypad is updated in case the unit changes the
					// number base.
					dvXOld.SetUnitsForCurrentValue(udx);
					displayMain.UpdateCheckboxPartOfImage();
					UpdateKeypad(displayMain.XValue.UnitDefinition.Symbol);
					break;
				}
				#endregion
				#region Trig SCT
				case FenveVo.Enums.KeyCommands.KeySINH:
				case FenveVo.Enums.KeyCommands.KeyCOSH:
				case FenveVo.Enums.KeyCommands.KeyTANH:
					App.KeyClick();
					ProcessSCT(dvXOld, kc);
					break;
				#endregion
				#region inverse trig SCT
				case FenveVo.Enums.KeyCommands.KeyASINH:
				case FenveVo.Enums.KeyCommands.KeyACOSH:
				case FenveVo.Enums.KeyCommands.KeyATANH:
					App.KeyClick();
					ProcessInverseSCT(dvXOld, kc);
					break;
				#endregion
				#region Ceiling Floor To Truncate
				case FenveVo.Enums.KeyCommands.Key2X:
				case FenveVo.Enums.KeyCommands.Key3X:
				case FenveVo.Enums.KeyCommands.KeyXDividedBy2:
				case FenveVo.Enums.KeyCommands.KeyXDividedBy3:
				case FenveVo.Enums.KeyCommands.KeyFloor:
				case FenveVo.Enums.KeyCommands.KeyCeiling:
				case FenveVo.Enums.KeyCommands.KeyTruncate:
					App.KeyClick();
					ProcessMathCommand(dvXOld, kc);
					break;
				#endregion
				#region other math
				case FenveVo.Enums.KeyCommands.KeyGamma:
				case FenveVo.Enums.KeyCommands.KeyERF:
				case FenveVo.Enums.KeyCommands.KeyJ0:
				case FenveVo.Enums.KeyCommands.KeyY0:
				case FenveVo.Enums.KeyCommands.KeyI0:
				case FenveVo.Enums.KeyCommands.KeyK0:
				case FenveVo.Enums.KeyCommands.KeyJ1:
				case FenveVo.Enums.KeyCommands.KeyY1:
				case FenveVo.Enums.KeyCommands.KeyI1:
				case FenveVo.Enums.KeyCommands.KeyK1:
					App.KeyClick();
					ProcessNumberUnitsCommand(dvXOld, kc);
					break;
				#endregion
				#region ROLLINF x-4	 DEC Intf RND
				case FenveVo.Enums.KeyCommands.KeyRND:
					ProcessRND(dvXOld);
					break;
				#endregion
				#region ROLLINF x-4	 DEC Intf Roll Down
				case FenveVo.Enums.KeyCommands.KeyRollStackDown:
					App.KeyClick();
					needToUpdateKeypad				= true;
					App.RollStackDown();
					break;
				#endregion
				#region ROLLINF x-4	 DEC Intf Exchange X and Y
				case FenveVo.Enums.KeyCommands.KeySwapXandY:
					App.KeyClick();
					needToUpdateKeypad				= true;
					// Needs a Y. X is taped, both entries are removed, and they are pushed back X
					// first, so the old Y ends on top. Example: a stack ending 4, 9 ends 9, 4.
					if(dvYOld != null)
					{
						// add to tape first
						AddValueToTape(dvXOld);
						App.RemoveValue(dvXOld);
						App.RemoveValue(dvYOld);
						App.AddValue(dvXOld);
						App.AddValue(dvYOld);
					}
					break;
				#endregion
				#region log tt^2 ln e^x x! %
				case FenveVo.Enums.KeyCommands.KeyLog:
				case FenveVo.Enums.KeyCommands.Key10ToTheXPower:
				case FenveVo.Enums.KeyCommands.KeyLn:
				case FenveVo.Enums.KeyCommands.KeyEToTheXPower:
				case FenveVo.Enums.KeyCommands.KeyFactorial:
				case FenveVo.Enums.KeyCommands.KeyPercent:
					App.KeyClick();
					ProcessNumberUnitsCommand(dvXOld, kc);
					break;
				#endregion
				#region x^2	sqrt(% x^-1
				case FenveVo.Enums.KeyCommands.KeySquare:
				case FenveVo.Enums.KeyCommands.KeySquareRoot:
				case FenveVo.Enums.KeyCommands.KeyInverse:
					App.KeyClick();
					// allow keypad update
					needToUpdateKeypad				= true;
					ProcessMathCommand(dvXOld, kc);
					break;
				#endregion
				#region PI^2 Current Value
				case FenveVo.Enums.KeyCommands.KeyPI:
					App.KeyClick();
					// allow keypad update
					needToUpdateKeypad				= true;
					ProcessPI(dvXOld);
					break;
				#endregion
				case FenveVo.Enums.KeyCommands.KeyPickSolver:
					App.KeyClick();
					SelectSolverWithContextMenu(clickOwnerX, solverControl);
					break;
				#region numbers, dec Add EEX
				case FenveVo.Enums.KeyCommands.Key0:
				case FenveVo.Enums.KeyCommands.Key1:
				case FenveVo.Enums.KeyCommands.Key2:
				case FenveVo.Enums.KeyCommands.Key3:
				case FenveVo.Enums.KeyCommands.Key4:
				case FenveVo.Enums.KeyCommands.Key5:
				case FenveVo.Enums.KeyCommands.Key6:
				case FenveVo.Enums.KeyCommands.Key7:
				case FenveVo.Enums.KeyCommands.Key8:
				case FenveVo.Enums.KeyCommands.Key9:
				case FenveVo.Enums.KeyCommands.Key10:
				case FenveVo.Enums.KeyCommands.Key11:
				case FenveVo.Enums.KeyCommands.Key12:
				case FenveVo.Enums.KeyCommands.Key13:
				case FenveVo.Enums.KeyCommands.Key14:
				case FenveVo.Enums.KeyCommands.Key15:
				case FenveVo.Enums.KeyCommands.KeyDecimal:
				case FenveVo.Enums.KeyCommands.KeyEEX:
				case FenveVo.Enums.KeyCommands.KeyA:
				case FenveVo.Enums.KeyCommands.KeyB:
				case FenveVo.Enums.KeyCommands.KeyC:
				case FenveVo.Enums.KeyCommands.KeyD:
				case FenveVo.Enums.KeyCommands.KeyE:
				case FenveVo.Enums.KeyCommands.KeyF:
					App.KeyClick();
					// Same fresh-entry rule as the unit keys. ProcessDigit then pushes a new value
					// if X is still not editable.
					if(!App.Settings.RPNMode)
					{
						if(!dvXOld.Editable && 
							(App.lastActionKeyPressed == FenveVo.Enums.KeyCommands.KeyEqual || 
							App.lastActionKeyPressed == FenveVo.Enums.KeyCommands.KeyNone))
						{
							App.RemoveValue(dvXOld);
							dvXOld			= new DimensionalValue();
							dvXOld.SetValueForCurrentUnits(0d, false);
							App.AddValue(dvXOld);
						}
					}
					else if(App.doubleXOnStack)
					{
						dvXOld.ResetValue(true);
					}
					ProcessDigit(dvXOld, kc);
					break;
				#endregion
				#region backspace
				case FenveVo.Enums.KeyCommands.KeyBackspace:
					App.KeyClick();
					// Backspace only affects a value that is being typed.
					if(dvXOld.Editable)
					{
						dvXOld.RemoveDigit();
					}
					break;
				#endregion
				#region Clear C; CE
				case FenveVo.Enums.KeyCommands.KeyClearC:
					App.KeyClick();
					// make sure stack is unchanged till done
					needToUpdateKeypad				= true;
					// The display references are dropped, X is taped, and the whole stack is
					// replaced with an empty collection. The tail of this method then gives the
					// display a new blank value, which the next command pushes because the stack
					// is empty.
					displayMain.XValue				= null;
					displayMain.YValue				= null;
					AddValueToTape(dvXOld);	
					App.stackValues					= new DimensionalValueCollection();
					App.lastActionKeyPressed		= kc;
					break;
				case FenveVo.Enums.KeyCommands.KeyCE:
					App.KeyClick();
					// make sure stack is unchanged till done
					needToUpdateKeypad				= true;
					// In algebraic mode CE removes X, so Y becomes X. In RPN mode CE keeps the
					// entry but resets its value and gives it the default unit.
					if(!App.Settings.RPNMode)
					{
						displayMain.XValue				= null;
						displayMain.YValue				= null;
						App.RemoveValue(dvXOld);
					}
					else
					{
						dvXOld.ResetValue(true);
						dvXOld.SetUnitsForCurrentValue(App.Settings.GetDefaultUnit());
						displayMain.UpdateCheckboxPartOfImage();
						UpdateKeypad(displayMain.XValue.UnitDefinition.Symbol);
					}
					break;
				#endregion
				#region Memory, Recall
				case FenveVo.Enums.KeyCommands.KeyMemory:
				case FenveVo.Enums.KeyCommands.KeyMemoryPlus:
				case FenveVo.Enums.KeyCommands.KeyMemorySubtract:
				case FenveVo.Enums.KeyCommands.KeyRecall:
					App.KeyClick();
					ProcessMemoryCommand(dvXOld, clickOwnerX, clickOwnerY, kc);
					handledMemSolveStackConvertRecall		= false;
					break;
				#endregion 
				#region Solver
				case FenveVo.Enums.KeyCommands.KeySolverSet:
				case FenveVo.Enums.KeyCommands.KeySolverRecall:
					App.KeyClick();
					ProcessSolverCommand(dvXOld, clickOwnerX, clickOwnerY, kc);
					handledMemSolveStackConvertRecall		= false;
					break;
				#endregion 
				#region sin Cos tan SCT
				case FenveVo.Enums.KeyCommands.KeySIN:
				case FenveVo.Enums.KeyCommands.KeyCOS:
				case FenveVo.Enums.KeyCommands.KeyTAN:
					App.KeyClick();
					ProcessSCT(dvXOld, kc);
					break;
				#endregion
				#region inverse sin cos tan SCT
				case FenveVo.Enums.KeyCommands.KeyASIN:
				case FenveVo.Enums.KeyCommands.KeyACOS:
				case FenveVo.Enums.KeyCommands.KeyATAN:
					App.KeyClick();
					ProcessInverseSCT(dvXOld, kc);
					break;
				#endregion
				#region +/-
				case FenveVo.Enums.KeyCommands.KeyToggleSign:
					App.KeyClick();
					// While typing, the sign is appended as a digit. A finished value is
					// multiplied by -1 in its current unit.
					if(dvXOld.Editable)
					{
						dvXOld.AppendDigit(App.NegativeSign);
					}
					else
					{
						dvXOld.SetValueForCurrentUnits(dvXOld.CurrentValue * -1d, false);
						dvXOld.Editable			= false;
					}
					break;
				#endregion
				// A finished X is pushed again as a frozen copy. An X being typed is taped, frozen
				// as a copy and pushed. In that case doubleXOnStack stays set (HandledStackMove is
				// false), so the next digit or unit key resets the duplicate and
				// CheckModeAndMoveXToY removes it.
				case FenveVo.Enums.KeyCommands.KeyEnter:
					App.KeyClick();
					// append current value to tape
					if(!dvXOld.Editable)
					{
						dvXOld							= dvXOld.Copy();
						dvXOld.Editable					= false;
					}
					else
					{
						// append current value to tape
						AddValueToTape(dvXOld);
						dvXOld							= dvXOld.Copy();
						dvXOld.Editable					= false;
						App.doubleXOnStack				= true;
						HandledStackMove				= false;
					}
					AddValueToTape(dvXOld);
					App.AddValue(dvXOld);
					break;
				#region * / + - = Exponent Modulo
				case FenveVo.Enums.KeyCommands.KeyMultiply:
				case FenveVo.Enums.KeyCommands.KeyDivide:
				case FenveVo.Enums.KeyCommands.KeyAdd:
				case FenveVo.Enums.KeyCommands.KeySubtract:
				case FenveVo.Enums.KeyCommands.KeyEqual:
				case FenveVo.Enums.KeyCommands.KeyYToTheXPower:
				case FenveVo.Enums.KeyCommands.KeyMOD:
					App.KeyClick();
					// allow keypad update
					needToUpdateKeypad				= true;
					// append current value to tape
					AddValueToTape(dvXOld);
					// ignore when no y value
					if(dvYOld != null)
					{
						// Chained arithmetic: when the previous action was a binary operator, that
						// pending operator is applied instead of the one just pressed. Algebraic
						// example: for 3 + 4 =, the = arrives with Y 3, X 4 and last key +, so 7
						// is computed. Pressing × instead of = also computes 7 and leaves ×
						// pending. The first operator of a new sum finds no Y and only records the
						// key.
						DimensionalValue dvResult	= null;
						FenveVo.Enums.KeyCommands realKC	= kc;
						// handle equal math
						switch(App.lastActionKeyPressed)
						{
							case FenveVo.Enums.KeyCommands.KeyMultiply:
							case FenveVo.Enums.KeyCommands.KeyDivide:
							case FenveVo.Enums.KeyCommands.KeyAdd:
							case FenveVo.Enums.KeyCommands.KeySubtract:
							case FenveVo.Enums.KeyCommands.KeyYToTheXPower:
							case FenveVo.Enums.KeyCommands.KeyMOD:
								realKC				= App.lastActionKeyPressed;
								break;
						}
						try
						{
							// do operation
							switch(realKC)
							{
								case FenveVo.Enums.KeyCommands.KeyAdd:
									dvResult			= DimensionalMath.Add(dvYOld, dvXOld);
									// In RPN mode kc becomes none, so the operator is not
									// remembered as pending for the next press.
									if(App.Settings.RPNMode)
									{
										kc					= FenveVo.Enums.KeyCommands.KeyNone;
									}
									break;
								case FenveVo.Enums.KeyCommands.KeySubtract:
									dvResult			= DimensionalMath.Subtract(dvYOld, dvXOld);
									if(App.Settings.RPNMode)
									{
										kc					= FenveVo.Enums.KeyCommands.KeyNone;
									}
									break;
								case FenveVo.Enums.KeyCommands.KeyMultiply:
									dvResult			= DimensionalMath.Multiply(dvYOld, dvXOld);
									if(App.Settings.RPNMode)
									{
										kc					= FenveVo.Enums.KeyCommands.KeyNone;
									}
									break;
								case FenveVo.Enums.KeyCommands.KeyDivide:
									dvResult			= DimensionalMath.Divide(dvYOld, dvXOld);
									if(App.Settings.RPNMode)
									{
										kc					= FenveVo.Enums.KeyCommands.KeyNone;
									}
									break;
								case FenveVo.Enums.KeyCommands.KeyMOD:
									dvResult			= DimensionalMath.MOD(dvYOld, dvXOld);
									if(App.Settings.RPNMode)
									{
										kc					= FenveVo.Enums.KeyCommands.KeyNone;
									}
									break;
								case FenveVo.Enums.KeyCommands.KeyYToTheXPower:
									// y^x needs a scalar X, and the user can strip X's units or
									// cancel. ProcessYPowX updates the stack itself, so dvResult
									// stays null and the common replacement below is skipped.
									bool okToPow		= true;
									if(dvXOld.UnitDefinition.QuantityType != App.QuantityTypes["Number"])
									{
										FenveVo.Enums.QuestionActions answer	= App.QuestionDialog("Command requires a decimal (scalar) value for X.", "Number Required", FenveVo.Enums.QuestionActions.Yes, FenveVo.Enums.QuestionActions.No, new string[] {"Clear Units for X", "Cancel"}) ;
										if(answer == FenveVo.Enums.QuestionActions.Yes)
										{
											dvXOld.SetUnitsForCurrentValue(App.Settings.GetDefaultUnit("Number"));
											displayMain.UpdateCheckboxPartOfImage();
											UpdateKeypad(displayMain.XValue.UnitDefinition.Symbol);
										}
										else
										{
											okToPow		= false;
										}
										displayMain.Focus();
									}
									if(okToPow)
									{
										ProcessYPowX(dvYOld, dvXOld);
									}
									if(App.Settings.RPNMode)
									{
										kc					= FenveVo.Enums.KeyCommands.KeyNone;
									}
									break;
							}
						}
						catch(System.Exception ex)
						{
							// The error is shown and dvResult stays null, so the stack keeps its
							// operands.
							System.Windows.Forms.MessageBox.Show(ex.Message, 
								"Error", 
								System.Windows.Forms.MessageBoxButtons.OK, 
								System.Windows.Forms.MessageBoxIcon.Warning, 
								System.Windows.Forms.MessageBoxDefaultButton.Button1);
							displayMain.Focus();
						}
						if(dvResult != null)
						{
							// RPN consumes X and Y. Algebraic mode clears the whole stack, so the
							// result is the only entry. The result is then pushed and taped.
							if(App.Settings.RPNMode)
							{
								App.RemoveValue(dvXOld);
								App.RemoveValue(dvYOld);
							}
							else
							{
								App.ClearValues();
							}
							App.AddValue(dvResult);
							AddValueToTape(dvResult);
						}

					}
					// Recorded even when Y was missing, so a first operator becomes the pending
					// one.
					App.lastActionKeyPressed					= kc;
					break;
				#endregion
				#region Estimator, Statistics
				case FenveVo.Enums.KeyCommands.KeyEstimatorStore:
					AppendXValueToEstimatorData();
					break;
				case FenveVo.Enums.KeyCommands.KeyStatisticsStore:
					AppendXValueToStatisicData();
					break;
				case FenveVo.Enums.KeyCommands.KeyToggleKeypad:
					ToggleMiniKeypad();
					break;
				case FenveVo.Enums.KeyCommands.KeyHelp:
				case FenveVo.Enums.KeyCommands.KeySettings:
					// Help and Settings reuse the tabs keypad handler with arguments built from
					// the click position.
					tabsKeypad_KeypadKeyPressed(null, new FenveVo.Controls.ImageKeypadEventArgs(kc, clickOwnerX, clickOwnerY));
					break;
					#endregion 
			}

			// Every command except memory and solver ones cancels a pending recall, M+ or M-.
			if(handledMemSolveStackConvertRecall)
			{
				App.recallPressed						= false;
				this.memoryPlusPressed					= false;
				this.memorySubtractPressed				= false;
			}

			if(HandledStackMove)
			{
				App.doubleXOnStack						= false;
			}

			// The display mirrors the stack's top two entries. An emptied stack shows a new blank
			// value that is not on the stack.
			if(App.stackValues.Count > 0)
			{
				displayMain.XValue						= App.stackValues[App.stackValues.Count-1];
				if(App.stackValues.Count > 1)
				{
					displayMain.YValue					= App.stackValues[App.stackValues.Count-2];
				}
				else
				{
					displayMain.YValue					= null;
				}
			}
			else
			{
				displayMain.XValue						= new DimensionalValue();
			}

			if(needToUpdateKeypad)
			{
				UpdateKeypad(displayMain.XValue.UnitDefinition.Symbol);
			}
			displayMain.Invalidate();
		}
		/// <summary>
		/// Called when a calc keypad key is pressed
		/// </summary>
		private void ImageKeypadKeyPressed(object sender, FenveVo.Controls.ImageKeypadEventArgs e)
		{
			// The key's left and top are passed on as the anchor for any menu the command opens.
			ProcessKeyCommand(e.KeyCommand, e.Left, e.Top);
			// Keep display focus
			displayMain.Focus();
		}
		#endregion

		#region QT extraction
		/// <summary>
		/// Changes the main display units to 'deg' or 'rad'
		/// </summary>
		private bool ChangeToAngleQT(DimensionalValue dvX)
		{
			// Returns true when X is already an angle, or after the user chose deg (Yes) or rad
			// (No). Cancel returns false and leaves X's units as they were.
			bool returnVal				= true;
			if(dvX.UnitDefinition.QuantityType != App.QuantityTypes["Angle"])
			{
				FenveVo.Enums.QuestionActions answer	= App.QuestionDialog("Command requires an angle.", "Angle Required", FenveVo.Enums.QuestionActions.Yes, FenveVo.Enums.QuestionActions.Cancel, new string[] {"Change X to deg", "Change X to rad", "Cancel"}) ;
				switch(answer)
				{
					case FenveVo.Enums.QuestionActions.Yes:
						dvX.SetUnitsForCurrentValue(App.QuantityTypes["Angle"].UnitDefinitions["deg"]);
						displayMain.UpdateCheckboxPartOfImage();
						UpdateKeypad(displayMain.XValue.UnitDefinition.Symbol);
						break;
					case FenveVo.Enums.QuestionActions.No:
						dvX.SetUnitsForCurrentValue(App.QuantityTypes["Angle"].UnitDefinitions["rad"]);
						displayMain.UpdateCheckboxPartOfImage();
						UpdateKeypad(displayMain.XValue.UnitDefinition.Symbol);
						break;
					default:
						returnVal				= false;
						break;
				}
				displayMain.Focus();
			}
			return returnVal;
		}

		/// <summary>
		/// Changes the specified QuantityType
		/// </summary>
		private bool ChangeToSpecificQT(DimensionalValue dvX, string qtName)
		{
			// For Number the dialog offers DEC (the default Number unit) or %. For other quantity
			// types the user picks one of that type's units, and null means cancel. Returns false
			// on cancel and leaves X unchanged.
			bool returnVal				= true;
			if(dvX.UnitDefinition.QuantityType != App.QuantityTypes[qtName])
			{
				if(qtName ==  "Number")
				{
					FenveVo.Enums.QuestionActions answer	= 
						App.QuestionDialog("Command requires a decimal (scalar) value for X. Reset units below or cancel.", 
						"Number Required", 
						FenveVo.Enums.QuestionActions.Yes, 
						FenveVo.Enums.QuestionActions.Cancel, 
						new string[] {"DEC", "%", "Cancel"}) ;
					switch(answer)
					{
						case FenveVo.Enums.QuestionActions.Yes:
							dvX.SetUnitsForCurrentValue(App.Settings.GetDefaultUnit("Number"));
							displayMain.UpdateCheckboxPartOfImage();
							UpdateKeypad(displayMain.XValue.UnitDefinition.Symbol);
							break;
						case FenveVo.Enums.QuestionActions.No:
							dvX.SetUnitsForCurrentValue(App.UnitDefinitions["%"]);
							displayMain.UpdateCheckboxPartOfImage();
							UpdateKeypad(displayMain.XValue.UnitDefinition.Symbol);
							break;
						default:
							returnVal				= false;
							break;
					}
				}
				else
				{
					UnitDefinition ud
						= App.QuestionDialog("This command requires '" + qtName + "' units. Reset units below or cancel.",
							"Invalid Units", App.QuantityTypes[qtName].UnitDefinitions);
					if(ud == null)
					{
						returnVal				= false;
					}
					else
					{
						dvX.SetUnitsForCurrentValue(ud);
						displayMain.UpdateCheckboxPartOfImage();
						UpdateKeypad(displayMain.XValue.UnitDefinition.Symbol);
					}
				}
				displayMain.Focus();
			}
			return returnVal;
		}

		#endregion

		#region Miscellaneous Touch Control Handlers
		/// <summary>
		/// Toggles showing and hiding the mini-keypad
		/// </summary>
		private void ToggleMiniKeypad()
		{
			// Flips the current tab's mini keypad setting. UpdateTabs applies it, except on the
			// Keypad tab, where the mini tabs are always shown.
			App.Settings.DisplayMiniKeypad[(int)selectedTab]		= !App.Settings.DisplayMiniKeypad[(int)selectedTab];
			UpdateTabs();
		}

		/// <summary>
		/// Closes the current solver and saves memory
		/// </summary>
		private void frmMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// make sure we save the ones sets to default settings
			if(solverControl!=null)
			{
				// Each tool set that was created records its current solver as the default to
				// reopen next time. Sets never opened keep their old defaults.
				App.Settings.DefaultSolver	= solverControl.SelectedSolver.SolverType;
			}
			if(estimatorControl!=null)
			{
				App.Settings.DefaultEstimator	= estimatorControl.SelectedEstimatorSolver.SolverType;
			}
			if(financialControl!=null)
			{
				App.Settings.DefaultFinancial	= financialControl.SelectedSolver.SolverType;
			}

			// then save
			App.Settings.SaveSettings(App.ApplicationSettingsPath + "\\Settings");
			// Settings are written first, then the tab order and each data file. Statistics are
			// written only if their control was created, so an unopened statistics tab leaves its
			// file as it was.
			tabs.SaveTabOrder();
			SaveStack();
			SaveMemory();
			SaveTape();
			SaveSolvers();
			SaveFinancial();
			SaveEstimators();
			if(statisticsControl != null)
			{
				statisticsControl.SaveData(statisicsDataFile);
			}
		}

		/// <summary>
		/// Tape keypad control press
		/// </summary>
		private void tapeKeypad_KeypadKeyPressed(object sender,
			FenveVo.Controls.ImageKeypadEventArgs e)
		{
			// Recall and convert act on the selected tape row and do nothing without one. Convert
			// leaves focus off the display for the units popup.
			switch(e.KeyCommand)
			{
				case FenveVo.Enums.KeyCommands.KeyRecall:
					App.KeyClick();
					if(tapeDVList.SelectedItem != null)
					{
						App.RecallValue((DimensionalValue)tapeDVList.SelectedItem);
					}
					displayMain.Focus();
					break;
				case FenveVo.Enums.KeyCommands.KeyClear:
					App.KeyClick();
					ClearTape();
					displayMain.Focus();
					break;
				case FenveVo.Enums.KeyCommands.KeyToggleKeypad:
					App.KeyClick();
					ToggleMiniKeypad();
					displayMain.Focus();
					break;
				case FenveVo.Enums.KeyCommands.KeyConvertUnits:
					App.KeyClick();
					if(tapeDVList.SelectedItem != null)
					{
						this.ConvertUnitsOfValue((DimensionalValue)tapeDVList.SelectedItem, 
							FenveVo.Enums.UnitConvertTypes.Tape);
					}
					break;
			}
		}

		/// <summary>
		/// Clears all memory
		/// </summary>
		private void ClearMemory()
		{
			// ask for confirm first?
			if(App.Settings.ConfirmClears)
			{
				// The button order maps Yes to clearing the selected slot and No to clearing all
				// slots; cancel does nothing. A cleared single slot is replaced by a zero value at
				// the same index, so slot numbering stays intact. Without confirmation enabled,
				// everything is cleared.
				FenveVo.Enums.QuestionActions answer		= 				
					App.QuestionDialog("Select clear action.", 
					"Confirm Memory Clear", 
					FenveVo.Enums.QuestionActions.Yes, 
					FenveVo.Enums.QuestionActions.Cancel, 
					new string[] {"Clear Selected Item", "Clear All","Cancel"}) ;
				switch(answer)
				{
					case FenveVo.Enums.QuestionActions.No:
						// No = Clear All
						App.PushCursor();
						ClearMemoryValues();
						App.PopCursor();
						break;
					case FenveVo.Enums.QuestionActions.Yes:
						// Yes = Clear Sel Item
						App.PushCursor();
						int i								= memoryDVList.SelectedIndex;
						if(i >= 0)
						{
							memoryDVList.Items.RemoveAt(i);
							DimensionalValue dv				= new DimensionalValue(0d, null, false);
							memoryDVList.Items.Insert(i,dv);
						}
						App.PopCursor();
						break;
				}
			}
			else
			{
				App.PushCursor();
				ClearMemoryValues();
				App.PopCursor();
			}

			memoryDVList.Refresh();
			displayMain.Focus();
		}

		/// <summary>
		/// Clears the tape values list
		/// </summary>
		private void ClearTape()
		{
			// ask for confirm first?
			if(App.Settings.ConfirmClears)
			{
				// Unlike memory, clearing the selected tape row removes it, and the rows after it
				// move up.
				FenveVo.Enums.QuestionActions answer		= App.QuestionDialog("Select clear action.",
					"Confirm Tape Clear",
					FenveVo.Enums.QuestionActions.Yes,
					FenveVo.Enums.QuestionActions.Cancel, 
					new string[] {"Clear Selected Item", "Clear All","Cancel"}) ;
				switch(answer)
				{
					case FenveVo.Enums.QuestionActions.No:
						App.PushCursor();
						tapeDVList.Items.Clear();
						App.PopCursor();
						break;
					case FenveVo.Enums.QuestionActions.Yes:
						App.PushCursor();
						int i						= tapeDVList.SelectedIndex;
						if(i >= 0)
						{
							tapeDVList.Items.RemoveAt(i);
						}
						App.PopCursor();
						break;
				}
			}
			else
			{
				App.PushCursor();
				tapeDVList.Items.Clear();
				App.PopCursor();
			}

			tapeDVList.Refresh();
			displayMain.Focus();
		}

		/// <summary>
		/// Memory keypad control press
		/// </summary>
		private void memoryKeypad_KeypadKeyPressed(object sender,
			FenveVo.Controls.ImageKeypadEventArgs e)
		{
			App.KeyClick();
			// Recall and convert need a selected slot that has a unit. Clear and toggle work with
			// or without a selection. Only convert leaves focus off the display, so the units
			// popup keeps it.
			if(memoryDVList.SelectedItem != null)
			{
				DimensionalValue dv					= (DimensionalValue)memoryDVList.SelectedItem;
				if(dv.UnitDefinition != null)
				{
					switch(e.KeyCommand)
					{
						case FenveVo.Enums.KeyCommands.KeyRecall:
							App.RecallValue(dv);
							break;
						case FenveVo.Enums.KeyCommands.KeyConvertUnits:
							this.ConvertUnitsOfValue(dv, 
								FenveVo.Enums.UnitConvertTypes.Memory);
							break;
						case FenveVo.Enums.KeyCommands.KeyClear:
							ClearMemory();
							break;
						case FenveVo.Enums.KeyCommands.KeyToggleKeypad:
							ToggleMiniKeypad();
							break;
					}
					if(e.KeyCommand != FenveVo.Enums.KeyCommands.KeyConvertUnits)
					{
						displayMain.Focus();
					}
				}
				else
				{
					switch(e.KeyCommand)
					{
						case FenveVo.Enums.KeyCommands.KeyClear:
							App.KeyClick();
							ClearMemory();
							break;
						case FenveVo.Enums.KeyCommands.KeyToggleKeypad:
							App.KeyClick();
							ToggleMiniKeypad();
							break;
					}
				}
			}
			else
			{
				switch(e.KeyCommand)
				{
					case FenveVo.Enums.KeyCommands.KeyClear:
						ClearMemory();
						break;
					case FenveVo.Enums.KeyCommands.KeyToggleKeypad:
						ToggleMiniKeypad();
						break;
				}
			}
			// handle it for special
			if(e.KeyCommand != FenveVo.Enums.KeyCommands.KeyConvertUnits)
			{
				displayMain.Focus();
			}
		}

		/// <summary>
		/// Shows the units dilog for a specific dimensional value
		/// </summary>
		/// <param name="dvX">Raw dimensional value to change</param>
		/// <param name="uct">Type of value we are changing</param>
		public void ConvertUnitsOfValue(DimensionalValue dvX, FenveVo.Enums.UnitConvertTypes uct)
		{
			// Opens the convert popup only when the value's quantity type has more than one unit.
			// uct is stored so the later unit choice is applied to the right target.
			if(dvX.UnitDefinition.QuantityType.UnitDefinitions.Count > 1)
			{
				convetType					= uct;
				ShowUnitsPanelDialog(dvX, FenveVo.Enums.PanelDialogType.ConvertUnits);
			}
		}

		/// <summary>
		/// Shows the units dilog for a specific dimensional value label
		/// </summary>
		/// <param name="cl">Raw calclabel we are converting</param>
		/// <param name="dvX">Raw dimensional value to change</param>
		private void ConvertUnitsOfValue(FenveVo.Controls.CalcLabel cl, DimensionalValue dvX)
		{
			// Label variant: the label is remembered so the unit handler can rewrite its text, and
			// the target type is Label.
			if(dvX.UnitDefinition.QuantityType.UnitDefinitions.Count > 1)
			{
				convetType					= FenveVo.Enums.UnitConvertTypes.Label;
				panelDialogLabel			= cl;
				ShowUnitsPanelDialog(dvX, FenveVo.Enums.PanelDialogType.ConvertUnits);
			}
		}

		/// <summary>
		/// Handles actions when the main display has been presssed
		/// </summary>
		private void displayMain_CalcDisplayPressed(object sender, 
			FenveVo.Controls.CalcImageDisplayEventArgs e)
		{
			// Repaints the pressed region for these regions; the action itself runs on the click
			// event.
			switch(e.Region)
			{
				case FenveVo.Enums.CalcImageDisplayRegions.FIS:
				case FenveVo.Enums.CalcImageDisplayRegions.DEC:
				case FenveVo.Enums.CalcImageDisplayRegions.Stack:
				case FenveVo.Enums.CalcImageDisplayRegions.UnitType:
				case FenveVo.Enums.CalcImageDisplayRegions.ConvertUnits:
					displayMain.Invalidate(e.RegionRectangle);
					break;
			}
		}

		/// <summary>
		/// Checks current mode and acts accordingly with the X and Y assigning
		/// </summary>
		private void CheckModeAndMoveXToY()
		{
			// Acts only when X is finished. Algebraic mode after = or no key: the stack is cleared
			// and nothing moves to Y. RPN with Enter's duplicate on top: the duplicate is removed.
			// Otherwise the old X is shown as Y. A new blank X is then pushed, so the following
			// unit choice applies to a new entry.
			if(!displayMain.XValue.Editable)
			{
				// if we are RPN then only move if we do not route click last
				bool moveToY	= true;
				if(!App.Settings.RPNMode)
				{
					if(!displayMain.XValue.Editable && 
						(App.lastActionKeyPressed == FenveVo.Enums.KeyCommands.KeyEqual || 
						App.lastActionKeyPressed == FenveVo.Enums.KeyCommands.KeyNone))
					{
						App.ClearValues();
						moveToY	= false;
					}
				}
				else if(App.doubleXOnStack)
				{
					App.doubleXOnStack		= false;
					App.RemoveValue(displayMain.XValue);
					moveToY					= false;
				}

				if(moveToY)
				{
					displayMain.YValue		= displayMain.XValue;
				}
				displayMain.XValue			= new DimensionalValue();
				UpdateKeypad(displayMain.XValue.UnitDefinition.Symbol);
				App.AddValue(displayMain.XValue);
			}
		}

		/// <summary>
		/// Swaps between FIS and DEC display
		/// </summary>
		private void ToggleFIS()
		{
			App.KeyClick();
			// Editing is switched off while the display mode flips, and restored afterwards for a
			// value being typed. A finished value is taped.
			bool wasEditable						= displayMain.XValue.Editable;
			displayMain.XValue.Editable			= false;
			displayMain.XValue.DisplayAsDecimal	= !displayMain.XValue.DisplayAsDecimal;
			if(wasEditable)
			{
				// Readd edit mode after snapshot
				displayMain.XValue.Editable					= true;
			}
			else
			{
				AddValueToTape(displayMain.XValue);
			}
			displayMain.Invalidate();
			// does require keypad change
			bool needsReset			= false;
			try
			{
				// In 16-key entry mode a value in ft resets the keypads to the current base. Any
				// exception from this check is ignored.
				if(	App.Settings.Use16KeyEntryMode && 
					App.MainDisplay.XValue.UnitDefinition.Symbol == "ft"
							)
				{
					needsReset		= true;
				}
			}
			catch{}	// absorb

			if(needsReset)
			{
				mainKeypad.SetBase(mainKeypad.CurrentBase, App.Settings.Use16KeyEntryMode);
				miniTabs.UpdateMiniKeypad(App.Settings.Use16KeyEntryMode);
			}
		}

		/// <summary>
		/// Handles actions when the main display has been clicked
		/// </summary>
		private void displayMain_CalcDisplayClicked(object sender, 
			FenveVo.Controls.CalcImageDisplayEventArgs e)
		{
			switch(e.Region)
			{
				case FenveVo.Enums.CalcImageDisplayRegions.FIS:
					// FIS acts only when X shows as decimal, and DEC only when it does not, so
					// tapping the active mode does nothing.
					if(displayMain.XValue.DisplayAsDecimal)
					{
						ToggleFIS();
					}
					break;
				case FenveVo.Enums.CalcImageDisplayRegions.DEC:
					if(!displayMain.XValue.DisplayAsDecimal)
					{
						ToggleFIS();
					}
					break;
				case FenveVo.Enums.CalcImageDisplayRegions.XValue:
					App.KeyClick();
					// Finishing an edit tapes the value. Starting an edit swaps the stack entry
					// for a copy, so a taped object, which in algebraic mode can be the same
					// instance, is not changed by the edit.
					if(displayMain.XValue.Editable)
					{
						// Stop Editing and put current value on tape
						displayMain.XValue.Editable		= false;
						AddValueToTape(displayMain.XValue);
					}
					else
					{
						// Start Editing
						App.RemoveValue(displayMain.XValue);
						displayMain.XValue				= displayMain.XValue.Copy();
						App.AddValue(displayMain.XValue);
					}
					displayMain.Invalidate();
					break;
				case FenveVo.Enums.CalcImageDisplayRegions.Stack:
					ShowStackMenu(e.RegionRectangle);
					break;
				case FenveVo.Enums.CalcImageDisplayRegions.UnitType:
					SelectUnitsForDisplayMain();
					break;
				case FenveVo.Enums.CalcImageDisplayRegions.ConvertUnits:
					ConvertUnitsForDisplayMain();
					break;
				case FenveVo.Enums.CalcImageDisplayRegions.None:
					break;
			}
			// Repaints the tapped region once the action has run.
			switch(e.Region)
			{
				case FenveVo.Enums.CalcImageDisplayRegions.FIS:
				case FenveVo.Enums.CalcImageDisplayRegions.DEC:
				case FenveVo.Enums.CalcImageDisplayRegions.Stack:
				case FenveVo.Enums.CalcImageDisplayRegions.UnitType:
				case FenveVo.Enums.CalcImageDisplayRegions.ConvertUnits:
					displayMain.Invalidate(e.RegionRectangle);
					break;
			}
		}

		/// <summary>
		/// Launches block panel to select active unitDefinition for the main display
		/// </summary>
		private void SelectUnitsForDisplayMain()
		{
			// Any finished X is moved aside first, so the chosen unit goes to a new blank entry
			// rather than the old value.
			App.KeyClick();
			// add edited value to the stack first
			CheckModeAndMoveXToY();
			panelDialogLabel			= null;
			convetType					= FenveVo.Enums.UnitConvertTypes.MainDisplay;
			ShowUnitsPanelDialog(displayMain.XValue, 
				FenveVo.Enums.PanelDialogType.SelectUnits);
		}

		/// <summary>
		/// Converts the units of the value in the main display
		/// </summary>
		private void ConvertUnitsForDisplayMain()
		{
			// Editing ends without taping. The X and unit regions are repainted before the convert
			// popup opens on X.
			App.KeyClick();
			// make sure we aren't editing the value
			displayMain.XValue.Editable					= false;
			displayMain.InvalidateRegion(FenveVo.Enums.CalcImageDisplayRegions.XValue);
			displayMain.InvalidateRegion(FenveVo.Enums.CalcImageDisplayRegions.UnitType);
			convetType									= FenveVo.Enums.UnitConvertTypes.MainDisplay;
			ShowUnitsPanelDialog(displayMain.XValue, 
				FenveVo.Enums.PanelDialogType.ConvertUnits);
		}

		/// <summary>
		/// Advanced tabs index clicked.
		/// </summary>
		private void tabs_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The tab strip's selection becomes the tab UpdateTabs lays out.
			selectedTab	= tabs.SelectedTab;
			this.UpdateTabs();
		}

		/// <summary>
		/// Tab help and options selected
		/// </summary>
		private void tabsKeypad_KeypadKeyPressed(object sender, 
			FenveVo.Controls.ImageKeypadEventArgs e)
		{
			switch(e.KeyCommand)
			{
				#region Options Selected
				case FenveVo.Enums.KeyCommands.KeySettings:
				{
					App.KeyClick();
					// The options menu is built on first use and reused afterwards.
					if(optionsMenu == null)
					{
						optionsMenu						= new System.Windows.Forms.ContextMenu();
						System.Windows.Forms.MenuItem miEntryOptions			= new System.Windows.Forms.MenuItem();
						miEntryOptions.Text				= "Entry Options...";
						miEntryOptions.Click			+= new System.EventHandler(this.handleEntryOptionsClick);
						optionsMenu.MenuItems.Add(miEntryOptions);

						System.Windows.Forms.MenuItem miUnitOptions			= new System.Windows.Forms.MenuItem();
						miUnitOptions.Text				= "Unit Buttons...";
						miUnitOptions.Click				+= new System.EventHandler(this.handleUnitButtonOptionsClick);
						optionsMenu.MenuItems.Add(miUnitOptions);

						System.Windows.Forms.MenuItem miPreferences				= new System.Windows.Forms.MenuItem();
						miPreferences.Text				= "Preferences...";
						miPreferences.Click				+= new System.EventHandler(this.handlePreferencesClick);
						optionsMenu.MenuItems.Add(miPreferences);
						
						System.Windows.Forms.MenuItem miDefaultDecDisplay		= new System.Windows.Forms.MenuItem();
						miDefaultDecDisplay.Text		= "Default Decimal Display...";
						miDefaultDecDisplay.Click		+= new System.EventHandler(this.handleDefaultDecimalDisplayClick);
						optionsMenu.MenuItems.Add(miDefaultDecDisplay);
						
						System.Windows.Forms.MenuItem miSetTabOrder				= new System.Windows.Forms.MenuItem();
						miSetTabOrder.Text				= "Main Tab Order...";
						miSetTabOrder.Click				+= new System.EventHandler(this.handleSetTabOrderClick);
						optionsMenu.MenuItems.Add(miSetTabOrder);
						
						System.Windows.Forms.MenuItem miExchangeRate			= new System.Windows.Forms.MenuItem();
						miExchangeRate.Text				= "Currency Exchange Rates...";
						miExchangeRate.Click			+= new System.EventHandler(this.handleExchangeRateClick);
						optionsMenu.MenuItems.Add(miExchangeRate);
					}
					// Anchored near the right edge and lifted 18 pixels per item so it ends above
					// the tab strip. With six items y is tabs.Top - 108, which is 165 with the
					// tabs at 273.
					optionsMenu.Show(this, new System.Drawing.Point(this.ClientSize.Width - 20, 
						tabs.Top - (optionsMenu.MenuItems.Count * 18)));
					break;
				}
				#endregion
				#region Help Selected
				case FenveVo.Enums.KeyCommands.KeyHelp:
				{
					App.KeyClick();
					if(helpMenu == null)
					{
						helpMenu						= new System.Windows.Forms.ContextMenu();
						// Register and its separator are added only when the menu is first built
						// for a copy that is not registered.
						if(App.RegistrationType != FenveVo.Enums.RegistrationType.Registered)
						{
							System.Windows.Forms.MenuItem miRegister				= new System.Windows.Forms.MenuItem();
							miRegister.Text				= "Register...";
							miRegister.Click			+= new System.EventHandler(this.registerItem_Click);
							helpMenu.MenuItems.Add(miRegister);
							System.Windows.Forms.MenuItem miSep						= new System.Windows.Forms.MenuItem();
							miSep.Text					= "-";
							helpMenu.MenuItems.Add(miSep);
						}
						System.Windows.Forms.MenuItem contents					= new System.Windows.Forms.MenuItem();
						contents.Text				= "Help Contents...";
						contents.Click				+= new System.EventHandler(this.contentsItem_Click);
						helpMenu.MenuItems.Add(contents);
						System.Windows.Forms.MenuItem about						= new System.Windows.Forms.MenuItem();
						about.Text					= "About " + App.Title + "...";
						about.Click					+= new System.EventHandler(this.aboutItem_Click);
						helpMenu.MenuItems.Add(about);
					}
					// Once registered, the first two items are removed if they are Register and
					// the separator; indexing errors are ignored. The offsets 40 and 67 lift the
					// two-item and four-item forms of the menu above the tabs.
					if(App.RegistrationType == FenveVo.Enums.RegistrationType.Registered)
					{
						// clear possible registration special settings
						try
						{	// absorb errors
							if(helpMenu.MenuItems[0].Text == "Register...")
							{
								helpMenu.MenuItems.RemoveAt(0);
							}
							if(helpMenu.MenuItems[0].Text == "-")
							{
								helpMenu.MenuItems.RemoveAt(0);
							}
						}
						catch{}
						helpMenu.Show(this, new System.Drawing.Point(this.ClientSize.Width - 2, 
							tabs.Top - 40));
					}
					else
					{
						helpMenu.Show(this, new System.Drawing.Point(this.ClientSize.Width - 2, 
							tabs.Top - 67));
					}
					break;
				}
				#endregion
			}
			displayMain.Focus();
		}

		/// <summary>
		/// Show About
		/// </summary>
		private void aboutItem_Click(object sender, System.EventArgs e)
		{
			// Shown modally and disposed after it closes.
			FenveVo.Forms.frmAbout f	= new FenveVo.Forms.frmAbout();
			f.ShowDialog();
			f.Dispose();
		}

		/// <summary>
		/// Show Registration Page
		/// </summary>
		private void registerItem_Click(object sender, System.EventArgs e)
		{
			CheckRegistration("");
		}

		/// <summary>
		/// Show Content Page
		/// </summary>
		private void contentsItem_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Starts the help viewer at the contents anchor through the CoreDll CreateProcess
				// import. No process information is requested, and any exception is ignored.
				CreateProcessCE(@"peghelp.exe", @"file:ultimateadvantagehelp.htm#Main_Contents", System.IntPtr.Zero, System.IntPtr.Zero, 0, 0, System.IntPtr.Zero, System.IntPtr.Zero, System.IntPtr.Zero, null);
			}
			catch{}
		}

		/// <summary>
		/// Show optiosn screen
		/// </summary>
		private void ShowEntryOptionsDialog()
		{
			// The RPN and 16-key settings are captured before the modal form so changes can be
			// detected afterwards. An RPN change rebuilds the main keypad from scratch and
			// reapplies the tab layout. A change to 16-key mode alone reapplies the current base
			// and mini keypad and repaints X.
			bool oldRPN				= App.Settings.RPNMode;
			bool originalUseBaseKeys	= App.Settings.Use16KeyEntryMode;
			
			FenveVo.Forms.frmOptionsEntry f	= new FenveVo.Forms.frmOptionsEntry();
			f.ShowDialog();

			// workout if keypad is out of date (only for major mode changes
			bool redoKeypad			= false;
			redoKeypad				= oldRPN != App.Settings.RPNMode;
			if(redoKeypad)
			{
				// remove and restore keypad
				mainKeypad.Dispose();
				mainKeypad			= null;
				LoadMainKeypad();
				miniTabs.RefreshUnits();
				UpdateTabs();
			}
			else if(originalUseBaseKeys != App.Settings.Use16KeyEntryMode)
			{
				mainKeypad.SetBase(mainKeypad.CurrentBase, true);
				miniTabs.UpdateMiniKeypad(true);
				displayMain.InvalidateRegion(FenveVo.Enums.CalcImageDisplayRegions.XValue);
			}
			if(originalUseBaseKeys != App.Settings.Use16KeyEntryMode && displayMain.XValue.Editable)
			{
				// the value being keyed in goes on in the new entry form
				displayMain.XValue.Editable	= true;
			}

			displayMain.Focus();
		}

		/// <summary>
		/// Shows the options for exchange rates
		/// </summary>
		private void ShowExchangeRateDialog()
		{
			// A rate change can change the financial tab symbol, so the tab images and the
			// financial keypad, if created, are redrawn.
			frmExchangeRates f	= new frmExchangeRates();
			f.ShowDialog();

			// set the tab indicator
			App.Images.DrawFinancialTabSymbol();
			tabs.RedrawTabImages();
			// repaint keypad if visible
			if(financialKeypad != null)
			{
				financialKeypad.RedrawKeypad();
			}
			displayMain.Focus();
		}

		/// <summary>
		/// Shows the options to remember decimal display by window, or apply to all at once
		/// </summary>
		private void ShowDefaultDecimalDisplayDialog()
		{
			// Decimal display defaults can affect the visible tab, so the layout is reapplied
			// afterwards.
			frmDefaultDecimalDisplay f		= new frmDefaultDecimalDisplay();
			f.ShowDialog();

			// update in case we changed this value
			this.UpdateTabs();
			displayMain.Focus();

		}

		/// <summary>
		/// Shows the options for default settings
		/// </summary>
		private void ShowPreferencesDialog()
		{
			// After the modal form, the tab layout and the number formats of all visible values
			// are refreshed.
			frmOptionsPreferences f	= new frmOptionsPreferences();
			f.ShowDialog();

			this.UpdateTabs();
			this.UpdateDVFormats();
			displayMain.Focus();
		}
		#region OptionsDialog Support
		/// <summary>
		/// Update all the visible dv's because of pref changes
		/// </summary>
		private void UpdateDVFormats()
		{
			App.PushCursor();

			// X's formatted text is rebuilt only when X is not being typed, so digits in progress
			// are not replaced. Each tool control is updated only if it has been created.
			if(!displayMain.XValue.Editable)
			{
				displayMain.XValue.UpdateCurrentValueFormattedString();
			}
			if(displayMain.YValue != null)
			{
				displayMain.YValue.UpdateCurrentValueFormattedString();
			}
			displayMain.Refresh();

			if(solverControl != null)
			{
				solverControl.SelectedSolver.UpdateFormats();
				solverControl.SelectedSolver.Refresh();
			}
			if(financialControl != null)
			{
				financialControl.SelectedSolver.UpdateFormats();
				financialControl.SelectedSolver.Refresh();
			}
			tapeDVList.UpdateFormats();
			tapeDVList.Refresh();
			if(memoryDVList != null)
			{
				memoryDVList.UpdateFormats();
				memoryDVList.Refresh();
			}
			if(estimatorControl != null)
			{
				estimatorControl.SelectedSolver.UpdateFormats();
				estimatorControl.SelectedEstimatorSolver.UpdateMeasurementsFormats();
				estimatorControl.Refresh();
			}
			if(statisticsControl != null)
			{
				statisticsControl.UpdateFormats();
				statisticsControl.Refresh();
			}
			if(timersControl != null)
			{
				timersControl.UpdateFormats();
				timersControl.Refresh();
			}
			App.PopCursor();
		}
		#endregion
		
		/// <summary>
		/// Adjust the displayed unitsdefinitions buttons
		/// </summary>
		private void DisplayUnitsSettings()
		{
			// The unit button choices feed the mini tabs' unit keys, which are refreshed after the
			// modal form.
			frmQuickPickUnits f	= new frmQuickPickUnits(App.Settings);
			f.ShowDialog();

			// make sure we update size
			miniTabs.RefreshUnits();
		}
		#endregion 
		
		#region Quantity Types support

		/// <summary>
		/// Displays options for quantty types.  Returns the new value
		/// </summary>
		private QuantityType SelectQuantityType()
		{
			App.PushCursor();

			// The menu is built once from quantity types that have units. The Other entry is then
			// added or removed at the end to match its current unit count. The menu is shown only
			// with at least two entries. selectedQuantityType defaults to Number;
			// quantityTypeMenuItem_Click updates it, and it is returned.
			if(cmnuQTs == null)
			{
				cmnuQTs					= new System.Windows.Forms.ContextMenu();
				int c					= 0;
				foreach(QuantityType qt in App.QuantityTypes)
				{
					if(qt.UnitDefinitions.Count > 0)
					{
						FenveVo.Controls.CalcMenuItem cmi	= new FenveVo.Controls.CalcMenuItem(qt.Name, c);
						cmi.Click				+= new System.EventHandler(this.quantityTypeMenuItem_Click);
						cmnuQTs.MenuItems.Add(cmi);
						c++;
					}
				}

			}
			// remove or add Other depending on number of UnitDefinitions
			if(cmnuQTs.MenuItems[cmnuQTs.MenuItems.Count -1].Text == "Other")
			{
				if(App.QuantityTypes["Other"].UnitDefinitions.Count == 0)
				{
					cmnuQTs.MenuItems.RemoveAt(cmnuQTs.MenuItems.Count -1);
				}
			}
			else
			{
				if(App.QuantityTypes["Other"].UnitDefinitions.Count > 0)
				{
					QuantityType qt	= App.QuantityTypes["Other"];
					FenveVo.Controls.CalcMenuItem cmi	= new FenveVo.Controls.CalcMenuItem(qt.Name, cmnuQTs.MenuItems.Count);
					cmi.Click				+= new System.EventHandler(this.quantityTypeMenuItem_Click);
					cmnuQTs.MenuItems.Add(cmi);
				}
			}
			App.PopCursor();
			if(cmnuQTs.MenuItems.Count > 1)
			{
				if(selectedQuantityType == null)
				{
					selectedQuantityType				= App.QuantityTypes["Number"];
				}
				cmnuQTs.Show(this, 
					new System.Drawing.Point(1, displayMain.Bottom - 1));
			}
			return selectedQuantityType;
		}

		/// <summary>
		/// Done when user selects a qt
		/// </summary>
		private void quantityTypeMenuItem_Click(object sender, System.EventArgs e)
		{
			// CalcMenuItem carries the index it was created with, used here to look up the
			// quantity type.
			FenveVo.Controls.CalcMenuItem cmi	= (FenveVo.Controls.CalcMenuItem)sender;
			selectedQuantityType							= App.QuantityTypes[cmi.index];
		}

		/// <summary>
		/// Units have been added to the quantities listbox, change the measurement names
		/// </summary>
		private void quantitiesListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Ignored while the lists are filled in code. A user choice refills the units list
			// with that type's symbols and no selection, so the next unit tap applies.
			App.KeyClick();
			if(!loadingUnitsLists)
			{
				loadingUnitsLists					= true;
				quantityTypeForUnitMenu				= App.QuantityTypes[quantitiesListBox.SelectedItem.ToString()];
				unitsListBox.Items.Clear();
				foreach(UnitDefinition ud in quantityTypeForUnitMenu.UnitDefinitions)
				{
					unitsListBox.Items.Add(ud.Symbol);
				}
				unitsListBox.SelectedIndex			= -1;
				unitsListBox.Refresh();
				loadingUnitsLists					= false;
			}
		}

		/// <summary>
		/// Update the dialog for possible changes when released
		/// </summary>
		private void UpdateDisplayForUnitsDialog(UnitDefinition oldUnitDefinition,
			FenveVo.Enums.PanelDialogType actionType)
		{
			// The guard stays set until the end. The units list is rebuilt when the value's
			// quantity type differs from the one listed, or when the list is empty.
			loadingUnitsLists					= true;
			int index							= 0;
			int itemCount					= 0;
			bool rebuildUnitsList				= false;
			selectedUnitDefinition				= oldUnitDefinition;
			if(selectedUnitDefinition.QuantityType != quantityTypeForUnitMenu)
			{
				quantityTypeForUnitMenu			= selectedUnitDefinition.QuantityType;
				rebuildUnitsList				= true;
			}
			if(unitsListBox.Items.Count == 0)
			{
				rebuildUnitsList				= true;
			}

			// see if we need to build quantities
			bool findCurrentQT				= true;
			quantitiesListBox.Items.Clear();
			// Select mode lists the built-in quantity types and preselects the current one.
			// Convert mode stays within X's quantity type, so the quantities list is hidden.
			switch(actionType)
			{
				case FenveVo.Enums.PanelDialogType.SelectUnits:
					foreach(QuantityType qt in App.QuantityTypes)
					{
						if(qt.IsBuiltIn)
						{
							quantitiesListBox.Items.Add(qt.Name);
							// set index if we are at the proper spot
							if(quantityTypeForUnitMenu.Name == qt.Name)
							{
								index					= itemCount;
							}
							itemCount++;
						}
					}
					break;
				case FenveVo.Enums.PanelDialogType.ConvertUnits:
					findCurrentQT			= false;
					break;
			}
			if(findCurrentQT)
			{
				// Layout example: the quantities list starts at left 3 with width 124, ending at
				// 127, and the units list starts at 130. In convert mode the units list starts at
				// 3 and takes the whole width.
				quantitiesListBox.Left				= 3;
				quantitiesListBox.Size				= new System.Drawing.Size(124, qtutOutterPanel.Height - 16);
				quantitiesListBox.Visible			= true;
				
				try
				{
					quantitiesListBox.SelectedIndex = index;
					quantitiesListBox.EnsureVisible(index);
				}
				catch{}
				
				pickQuantitiesLabel.Left			= quantitiesListBox.Left;
				pickQuantitiesLabel.Visible			= true;
				unitsListBox.Left					= 130;
			}
			else
			{
				pickQuantitiesLabel.Visible			= false;
				quantitiesListBox.Visible			= false;
				unitsListBox.Left					= 3;
			}
			// Fills the panel's client area, minus a 3-pixel right margin and the label strip at
			// the top.
			unitsListBox.Width						= qtutOutterPanel.ClientSize.Width - (unitsListBox.Left + 3);
			unitsListBox.Height						= qtutOutterPanel.ClientSize.Height - unitsListBox.Top;
			unitsListBox.Visible					= true;
			unitsListBox.Refresh();
			pickUnitsLabel.Left						= unitsListBox.Left;
			pickUnitsLabel.Visible					= true;
			// rebuild unitsDefinitions if QT changed or no items in unitsListBox.
			{
				// index stays 0 when the current symbol is not found. The catch ignores an index
				// the list rejects.
				index								= 0;
				itemCount						= 0;
				if(rebuildUnitsList)
				{
					unitsListBox.Items.Clear();
					foreach(UnitDefinition ud in quantityTypeForUnitMenu.UnitDefinitions)
					{
						unitsListBox.Items.Add(ud.Symbol);
						// set index if we are at the proper spot
						if(selectedUnitDefinition.Symbol == ud.Symbol)
						{
							index				= itemCount;
						}
						itemCount++;
					}
				}
				else
				{	// just find matching string
					foreach(string symbol in unitsListBox.Items)
					{
						if(selectedUnitDefinition.Symbol == symbol)
						{
							index				= itemCount;
							break;
						}
						itemCount++;
					}
				}
				try
				{
					unitsListBox.SelectedIndex	= index;
				}
				catch{}
				unitsListBox.Refresh();
				loadingUnitsLists					= false;
			}
		}

		/// <summary>
		/// Done when user selects a unitDefinition
		/// </summary>
		private void unitDefinitionMenuItem_Click(object sender, System.EventArgs e)
		{
			FenveVo.Controls.CalcMenuItem cmi		= (FenveVo.Controls.CalcMenuItem)sender;
			// Looks the unit up by the menu item's index within quantityTypeForUnitMenu.
			selectedUnitDefinition								= quantityTypeForUnitMenu.UnitDefinitions[cmi.index];
		}
		#endregion 

		#region Support

		/// <summary>
		/// Temp message for not yet working
		/// </summary>
		private void UnderConstruction()
		{
			// Shows a placeholder message and returns focus to the display.
			System.Windows.Forms.MessageBox.Show("Under Construction");
			displayMain.Focus();
		}

		/// <summary>
		/// Selects a solver to switch into
		/// </summary>
		public void SelectSolverWithContextMenu(int x, FenveVo.Controls.SolverSet solverSet)
		{
			// A null set means the solvers were never created, so they are created and used. The
			// menu is rebuilt on every call with one item per solver type, indexed by position,
			// and clicks go to the set's own handler. It appears only with two or more solvers, at
			// x just below the display.
			if(solverSet == null)
			{
				InitSolverControls();
				solverSet						= solverControl;
			}
			System.Windows.Forms.ContextMenu cmnu			= new System.Windows.Forms.ContextMenu();
			{
				FenveVo.Enums.Solvers[] st		= solverSet.SolverTypes;
				for(int c=0; c < st.Length; c++)
				{
					FenveVo.Controls.CalcMenuItem cmi	= 
						new FenveVo.Controls.CalcMenuItem(
						FenveVo.Enums.Names.GetName(st[c]), c);
					cmi.Click										+= new System.EventHandler(solverSet.HandleMenuItem_Click);
					cmnu.MenuItems.Add(cmi);
				}
			}
			if(cmnu.MenuItems.Count > 1)
			{
				cmnu.Show(this, new System.Drawing.Point(x, displayMain.Bottom - 1));
			}
			displayMain.Focus();
		}


		/// <summary>
		/// Shows the stack context menu for closer analysis
		/// </summary>
		private void ShowStackMenu(System.Drawing.Rectangle rec)
		{
			App.PushCursor();
			App.KeyClick();
			// Lists the stack from index 0, the oldest entry, up to X. Entries being typed show
			// their raw formatted string. The items have no click handler, so the menu is for
			// viewing only, and it is shown only with two or more entries.
			cmnuStack						= new System.Windows.Forms.ContextMenu();
			for(int c=0; c <= App.stackValues.Count-1; c++)
			{
				string text					= DrawValue.CleanupDisplayText(App.stackValues[c]);
				if(App.stackValues[c].Editable)
				{
					text					= App.stackValues[c].CurrentValueFormattedString;
				}
				FenveVo.Controls.CalcMenuItem cmi	= new FenveVo.Controls.CalcMenuItem(text, c);
				cmnuStack.MenuItems.Add(cmi);
			}
			App.PopCursor();
			if(cmnuStack.MenuItems.Count > 1)
			{
				cmnuStack.Show(this, new System.Drawing.Point(rec.Left, rec.Bottom));
			}
			displayMain.Focus();
		}


		/// <summary>
		/// Primative control for popup which forces need of existing state
		/// </summary>
		public void GeneralGotFocus(object sender, System.EventArgs e)
		{
			// While the registration overlay exists, focus that moves to any other control is sent
			// back to the overlay. The overlay and its direct children instead get ProcessKeyUp
			// attached, so Escape can close the form. Any control gaining focus also closes an
			// open popup.
			System.Windows.Forms.Control control		= (System.Windows.Forms.Control)sender;
			if(calcRegister != null)
			{
				if(!control.Equals(calcRegister) && !control.Parent.Equals(calcRegister))
				{
					if(calcRegister.Visible)
					{
						calcRegister.Focus();
					}
				}
				else
				{
					control.KeyUp					+= new System.Windows.Forms.KeyEventHandler(ProcessKeyUp);
				}
			}
			if(popupVisible)
			{
				this.HidePanelDialog();
			}
		}
		/// <summary>
		/// Primative control for popup which forces need of existing state
		/// </summary>
		public void GeneralLostFocus(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// When a list item is pressed on the solver control this is done
		/// </summary>
		public void SolverListItemPressed(object sender, System.EventArgs e)
		{
			// add to tape
			AddValueToTape(displayMain.XValue);
			// Tapes the current X, then closes the popup.
			HidePanelDialog();
		}
		#endregion 

		#region Math Support

		/// <summary>
		/// Common code for solving for x = y^x
		/// </summary>
		private void ProcessYPowX(DimensionalValue dvY, DimensionalValue dvX)
		{
			// add to tape
			AddValueToTape(dvX);
			// Both operands and the result are taped. X and Y are then replaced on the stack by Y
			// raised to X, computed by DimensionalMath.POW.
			AddValueToTape(dvY);
			
			DimensionalValue dvResult			= DimensionalMath.POW(dvY, dvX);
			dvResult.Editable					= false;
			AddValueToTape(dvResult);
			// remove x
			App.RemoveValue(dvX);
			// remove y
			App.RemoveValue(dvY);
			// add the new value
			App.AddValue(dvResult);
		}

		/// <summary>
		/// Common code for math unary commands which only need one value and affect units only
		/// </summary>
		private void ProcessNumberUnitsCommand(DimensionalValue dvX, FenveVo.Enums.KeyCommands kc)
		{
			// add to tape
			AddValueToTape(dvX);

			// set default
			DimensionalValue dvResult						= new DimensionalValue();
			// The result is always a new value in the default Number unit that keeps X's decimal
			// or fraction display. The input is X's number in its current unit (CurrentValue), not
			// its SI value.
			dvResult.UnitDefinition							= App.Settings.GetDefaultUnit("Number");
			dvResult.DisplayAsDecimal						= dvX.DisplayAsDecimal;
			dvResult.fractionDenominator						= dvX.fractionDenominator;
			// order earlier in enum shows up first
			switch(kc)
			{
				case FenveVo.Enums.KeyCommands.KeyFactorial:
					// Factorial floors X and multiplies the integers from 2 up to it. Example: 5.7
					// floors to 5 and gives 120. Anything below 2 gives 1.
					double c						= System.Math.Floor(dvX.CurrentValue);
					double product = 1;
					for(int i = 2; i <= c; i++)
					{
						product *= i;
					}
					dvResult.SetValueForCurrentUnits(product, false);
					break;
				case FenveVo.Enums.KeyCommands.KeyPercent:
					// Example: 25 becomes 0.25.
					dvResult.SetValueForCurrentUnits(dvX.CurrentValue/100, false);
					break;
				case FenveVo.Enums.KeyCommands.KeyLn:
					dvResult.SetValueForCurrentUnits(System.Math.Log(dvX.CurrentValue), false);
					break;
				case FenveVo.Enums.KeyCommands.KeyLog:
					dvResult.SetValueForCurrentUnits(System.Math.Log10(dvX.CurrentValue), false);
					break;
				case FenveVo.Enums.KeyCommands.Key10ToTheXPower:
					dvResult.SetValueForCurrentUnits(System.Math.Pow(10, dvX.CurrentValue), false);
					break;
				case FenveVo.Enums.KeyCommands.KeyEToTheXPower:
					dvResult.SetValueForCurrentUnits(System.Math.Pow(System.Math.E, dvX.CurrentValue), false);
					break;
				case FenveVo.Enums.KeyCommands.KeyGamma:
					dvResult.SetValueForCurrentUnits(MathSpecial.Gamma(dvX.CurrentValue), false);
					break;
				case FenveVo.Enums.KeyCommands.KeyERF:
					dvResult.SetValueForCurrentUnits(MathSpecial.ErrorFunction(dvX.CurrentValue), false);
					break;
				case FenveVo.Enums.KeyCommands.KeyJ0:
					dvResult.SetValueForCurrentUnits(MathSpecial.BesselJ0(dvX.CurrentValue), false);
					break;
				case FenveVo.Enums.KeyCommands.KeyY0:
					dvResult.SetValueForCurrentUnits(MathSpecial.BesselY0(dvX.CurrentValue), false);
					break;
				case FenveVo.Enums.KeyCommands.KeyI0:
					dvResult.SetValueForCurrentUnits(MathSpecial.BesselI0(dvX.CurrentValue), false);
					break;
				case FenveVo.Enums.KeyCommands.KeyK0:
					dvResult.SetValueForCurrentUnits(MathSpecial.BesselK0(dvX.CurrentValue), false);
					break;
				case FenveVo.Enums.KeyCommands.KeyJ1:
					dvResult.SetValueForCurrentUnits(MathSpecial.BesselJ1(dvX.CurrentValue), false);
					break;
				case FenveVo.Enums.KeyCommands.KeyY1:
					dvResult.SetValueForCurrentUnits(MathSpecial.BesselY1(dvX.CurrentValue), false);
					break;
				case FenveVo.Enums.KeyCommands.KeyI1:
					dvResult.SetValueForCurrentUnits(MathSpecial.BesselI1(dvX.CurrentValue), false);
					break;
				case FenveVo.Enums.KeyCommands.KeyK1:
					dvResult.SetValueForCurrentUnits(MathSpecial.BesselK1(dvX.CurrentValue), false);
					break;

				case FenveVo.Enums.KeyCommands.KeyInverse:
				case FenveVo.Enums.KeyCommands.KeyRND:
					// not handled here
					break;
			}
			// The result is taped and replaces X on the stack.
			dvResult.Editable				= false;
			AddValueToTape(dvResult);
			App.RemoveValue(dvX);
			App.AddValue(dvResult);
		}

		/// <summary>
		/// Common code for math unary commands which only need one value and only use Number fields
		/// </summary>
		private void ProcessMathCommand(DimensionalValue dvX, FenveVo.Enums.KeyCommands kc)
		{
			// add to tape
			AddValueToTape(dvX);

			// set default old value
			DimensionalValue dvResult				= dvX.Copy();
			// order earlier in enum shows up first
			switch(kc)
			{
				// Inverse, square and square root go through DimensionalMath, so the units are
				// computed too. The other cases start from a copy of X and only change its number,
				// keeping its unit.
				case FenveVo.Enums.KeyCommands.KeyInverse:
					dvResult						= DimensionalMath.Inverse(dvX);
					break;
				case FenveVo.Enums.KeyCommands.KeySquare:
					dvResult						= DimensionalMath.Multiply(dvX, dvX);
					break;
				case FenveVo.Enums.KeyCommands.KeySquareRoot:
					dvResult						= DimensionalMath.SquareRoot(dvX);
					break;
				// Example: 3 ft doubles to 6 ft, because the number is set in the current unit.
				case FenveVo.Enums.KeyCommands.Key2X:
					dvResult.SetValueForCurrentUnits(2d * dvX.CurrentValue, false);
					break;
				case FenveVo.Enums.KeyCommands.Key3X:
					dvResult.SetValueForCurrentUnits(3d * dvX.CurrentValue, false);
					break;
				case FenveVo.Enums.KeyCommands.KeyXDividedBy2:
					dvResult.SetValueForCurrentUnits(dvX.CurrentValue / 2d, false);
					break;
				case FenveVo.Enums.KeyCommands.KeyXDividedBy3:
					dvResult.SetValueForCurrentUnits(dvX.CurrentValue / 3d, false);
					break;
				case FenveVo.Enums.KeyCommands.KeyFloor:
					dvResult.SetValueForCurrentUnits(System.Math.Floor(dvX.CurrentValue), false);
					break;
				case FenveVo.Enums.KeyCommands.KeyCeiling:
					dvResult.SetValueForCurrentUnits(System.Math.Ceiling(dvX.CurrentValue), false);
					break;
				// Truncate rounds toward zero: 2.7 gives 2 and -2.7 gives -2.
				case FenveVo.Enums.KeyCommands.KeyTruncate:
					if(dvX.CurrentValue > 0)
					{
						dvResult.SetValueForCurrentUnits(System.Math.Floor(dvX.CurrentValue), false);
					}
					else
					{
						dvResult.SetValueForCurrentUnits(System.Math.Ceiling(dvX.CurrentValue), false);
					}
					break;
			}
			dvResult.Editable				= false;
			AddValueToTape(dvResult);
			// remove X
			App.RemoveValue(dvX);
			// add the new value
			App.AddValue(dvResult);
		}

		/// <summary>
		/// Insert PI
		/// </summary>
		private void ProcessPI(DimensionalValue dvX)
		{
			// add last dv to tape just in case
			AddValueToTape(dvX);

			// create the new value
			DimensionalValue dvResult				= new DimensionalValue();
			// PI is pushed above X as a new finished Number value, and X stays on the stack
			// beneath it.
			dvResult.UnitDefinition					= App.Settings.GetDefaultUnit("Number");
			dvResult.fractionDenominator					= dvX.fractionDenominator;
			dvResult.DisplayAsDecimal				= true;
			dvResult.SIValue						= System.Math.PI;
			dvResult.Editable						= false;
			App.AddValue(dvResult);	// it updates the tape value automatically
		}

		/// <summary>
		/// Insert Random Number
		/// </summary>
		private void ProcessRND(DimensionalValue dvX)
		{
			// add last dv to tape just in case
			AddValueToTape(dvX);

			// create the new value
			DimensionalValue dvResult				= new DimensionalValue();
			// Same as ProcessPI, with the value taken from MathSpecial.RND.
			dvResult.UnitDefinition					= App.Settings.GetDefaultUnit("Number");
			dvResult.DisplayAsDecimal				= true;
			dvResult.fractionDenominator						= dvX.fractionDenominator;
			dvResult.SIValue						= MathSpecial.RND();
			dvResult.Editable						= false;
			App.AddValue(dvResult);	// it updates the tape value automatically
		}
		#endregion

		#region Key Support
		/// <summary>
		/// Common code for pressing a digit
		/// </summary>
		private void ProcessDigit(DimensionalValue dvX, FenveVo.Enums.KeyCommands kc)
		{
			// add in a value if not editing
			if(!dvX.Editable)
			{
				// A finished X is left alone and a new value is pushed to receive the digit. From
				// here on the local dvX refers to that new entry.
				dvX									= new DimensionalValue();
				App.AddValue(dvX);
			}
			switch(kc)
			{
				case FenveVo.Enums.KeyCommands.Key0:		dvX.AppendDigit("0");	break;
				case FenveVo.Enums.KeyCommands.Key1:		dvX.AppendDigit("1");	break;
				case FenveVo.Enums.KeyCommands.Key2:		dvX.AppendDigit("2");	break;
				case FenveVo.Enums.KeyCommands.Key3:		dvX.AppendDigit("3");	break;
				case FenveVo.Enums.KeyCommands.Key4:		dvX.AppendDigit("4");	break;
				case FenveVo.Enums.KeyCommands.Key5:		dvX.AppendDigit("5");	break;
				case FenveVo.Enums.KeyCommands.Key6:		dvX.AppendDigit("6");	break;
				case FenveVo.Enums.KeyCommands.Key7:		dvX.AppendDigit("7");	break;
				case FenveVo.Enums.KeyCommands.Key8:		dvX.AppendDigit("8");	break;
				case FenveVo.Enums.KeyCommands.Key9:		dvX.AppendDigit("9");	break;
				// Key10 to Key15, which come from Shift with 0 to 5 on the keyboard, append the
				// same letters as A to F.
				case FenveVo.Enums.KeyCommands.Key10:	
				case FenveVo.Enums.KeyCommands.KeyA:		dvX.AppendDigit("A");	break;
				case FenveVo.Enums.KeyCommands.Key11:	
				case FenveVo.Enums.KeyCommands.KeyB:		dvX.AppendDigit("B");	break;
				case FenveVo.Enums.KeyCommands.Key12:	
				case FenveVo.Enums.KeyCommands.KeyC:		dvX.AppendDigit("C");	break;
				case FenveVo.Enums.KeyCommands.Key13:	
				case FenveVo.Enums.KeyCommands.KeyD:		dvX.AppendDigit("D");	break;
				case FenveVo.Enums.KeyCommands.Key14:	
				case FenveVo.Enums.KeyCommands.KeyE:		dvX.AppendDigit("E");	break;
				case FenveVo.Enums.KeyCommands.Key15:	
				case FenveVo.Enums.KeyCommands.KeyF:		dvX.AppendDigit("F");	break;
				case FenveVo.Enums.KeyCommands.KeyDecimal:	dvX.AppendDigit(App.NumberDecimalSeparator);	break;
				// EEX appends the marker X to the digit string.
				case FenveVo.Enums.KeyCommands.KeyEEX:	dvX.AppendDigit("X");	break;
			}
		}

		/// <summary>
		/// Common code for memory commands
		/// </summary>
		private void ProcessMemoryCommand(DimensionalValue dvX, int x, int y, 
			FenveVo.Enums.KeyCommands kc)
		{
			// Taping ends any edit of X before the popup opens. Each command sets the plus and
			// minus flags, and recall opens the memory popup with recall on.
			AddValueToTape(dvX);
			switch(kc)
			{
				case FenveVo.Enums.KeyCommands.KeyMemory:
					memoryPlusPressed				= false;
					this.memorySubtractPressed		= false;
					ShowPanelDialog(FenveVo.Enums.PanelDialogType.Memory, false);
					break;
				case FenveVo.Enums.KeyCommands.KeyRecall:
					memoryPlusPressed				= false;
					this.memorySubtractPressed		= false;
					ShowPanelDialog(FenveVo.Enums.PanelDialogType.Memory, true);
					break;
				case FenveVo.Enums.KeyCommands.KeyMemoryPlus:
					memoryPlusPressed				= true;
					this.memorySubtractPressed		= false;
					ShowPanelDialog(FenveVo.Enums.PanelDialogType.Memory, false);
					break;
				case FenveVo.Enums.KeyCommands.KeyMemorySubtract:
					memoryPlusPressed				= false;
					this.memorySubtractPressed		= true;
					ShowPanelDialog(FenveVo.Enums.PanelDialogType.Memory, false);
					break;
			}
		}

		
		/// <summary>
		/// Common code for solver set and recall commands
		/// </summary>
		private void ProcessSolverCommand(DimensionalValue dvX, int x, int y, 
			FenveVo.Enums.KeyCommands kc)
		{
			// Same pattern as the memory commands, but opens the solver fields popup. Both
			// commands clear the M+ and M- flags.
			AddValueToTape(dvX);
			switch(kc)
			{
				case FenveVo.Enums.KeyCommands.KeySolverSet:
					memoryPlusPressed				= false;
					this.memorySubtractPressed		= false;
					ShowPanelDialog(FenveVo.Enums.PanelDialogType.SolverFields, false);
					break;
				case FenveVo.Enums.KeyCommands.KeySolverRecall:
					memoryPlusPressed				= false;
					this.memorySubtractPressed		= false;
					ShowPanelDialog(FenveVo.Enums.PanelDialogType.SolverFields, true);
					break;
			}
		}

		/// <summary>
		/// degree triangle solver
		/// </summary>
		private void ProcessSCT(DimensionalValue dvX, FenveVo.Enums.KeyCommands kc)
		{
			// add to tape
			AddValueToTape(dvX);

			// A finished X is replaced on the stack by a copy, so the value already on the tape
			// keeps its angle while the copy receives the result.
			if(!dvX.Editable)
			{
				// break the ref...
				App.RemoveValue(dvX);
				dvX				= dvX.Copy();
				App.AddValue(dvX);
			}
			// If the user cancels the angle prompt, the copied X is left unchanged.
			if(this.ChangeToAngleQT(dvX))
			{
				double value		= 0;
				switch(kc)
				{
					case FenveVo.Enums.KeyCommands.KeySIN:
						// The SI value goes straight to System.Math, which works in radians. The
						// result becomes a Number value and is taped.
						value		= System.Math.Sin(dvX.SIValue);
						break;
					case FenveVo.Enums.KeyCommands.KeyCOS:
						value		= System.Math.Cos(dvX.SIValue);
						break;
					case FenveVo.Enums.KeyCommands.KeyTAN:
						value		= System.Math.Tan(dvX.SIValue);
						break;					
					case FenveVo.Enums.KeyCommands.KeySINH:
						value		= MathSpecial.SinH(dvX.SIValue);
						break;
					case FenveVo.Enums.KeyCommands.KeyCOSH:
						value		= MathSpecial.CosH(dvX.SIValue);
						break;
					case FenveVo.Enums.KeyCommands.KeyTANH:
						value		= MathSpecial.TanH(dvX.SIValue);
						break;					
				}
				dvX.UnitDefinition	= App.Settings.GetDefaultUnit("Number");
				dvX.SIValue			= value;
				dvX.Editable		= false;
				// add to tape last so user get's it in result
				AddValueToTape(dvX);
			}
		}

		/// <summary>
		/// degree inverse triangle solver
		/// </summary>
		private void ProcessInverseSCT(DimensionalValue dvX, FenveVo.Enums.KeyCommands kc)
		{
			// add to tape
			AddValueToTape(dvX);

			// As in ProcessSCT, a finished X is swapped for a copy so the taped value is not
			// overwritten.
			if(!dvX.Editable)
			{
				// break the ref...
				App.RemoveValue(dvX);
				dvX				= dvX.Copy();
				App.AddValue(dvX);
			}
			if(this.ChangeToSpecificQT(dvX, "Number"))
			{
				double value		= 0;
				switch(kc)
				{
					case FenveVo.Enums.KeyCommands.KeyASIN:
						value		= System.Math.Asin(dvX.SIValue);
						break;
					case FenveVo.Enums.KeyCommands.KeyACOS:
						value		= System.Math.Acos(dvX.SIValue);
						break;
					case FenveVo.Enums.KeyCommands.KeyATAN:
						value		= System.Math.Atan(dvX.SIValue);
						break;
					case FenveVo.Enums.KeyCommands.KeyASINH:
						value		= MathSpecial.AsinH(dvX.SIValue);
						break;
					case FenveVo.Enums.KeyCommands.KeyACOSH:
						value		= MathSpecial.AcosH(dvX.SIValue);
						break;
					case FenveVo.Enums.KeyCommands.KeyATANH:
						value		= MathSpecial.AtanH(dvX.SIValue);
						break;
				}
				// The angle from System.Math, in radians, is stored as the SI value under the deg
				// unit. X changes only when the result differs from the input, so asin of 0, for
				// example, leaves X as the Number 0.
				if(dvX.SIValue != value)
				{
					dvX.UnitDefinition	= App.QuantityTypes["Angle"].UnitDefinitions["deg"];
					dvX.SIValue			= value;
					dvX.Editable		= false;
					// add to tape last so user get's it in result
					AddValueToTape(dvX);
				}
			}
		}
		#endregion

		#region Panel Dialogs
		#region Memory / Solver Panel
		/// <summary>
		/// Show's the options dialog
		/// </summary>
		private void ShowPanelDialog(FenveVo.Enums.PanelDialogType type, bool recall)
		{
			// The dialog panel and its keypad are created on the first call. The rest of the
			// method decides which control goes into the panel.
			App.PushCursor();

			// create on demand
			SetupPanelDialog();

			dialogType					= type;
			switch(dialogType)
			{
				case FenveVo.Enums.PanelDialogType.SolverFields:
					// the Solver tab was never opened: create its solvers (its keypad stays on that tab)
					if(solverControl == null)
					{
						InitSolverControls();
						solverKeypad.Visible		= false;
					}
					// Solver mode: the memory and units panels go back to the form, and
					// solverControl moves into the dialog below the popup keypad, titled with the
					// current solver's name.
					memoryPanel.Parent				= this;
					qtutOutterPanel.Parent			= this;
					dialogKeypad.Text				= solverControl.SelectedSolver.Name;
					dialogKeypad.Invalidate();
					solverControl.Parent			= dialogPanel;
					// below the keypad
					solverControl.Bounds			= new System.Drawing.Rectangle(1, dialogKeypad.Bottom + 1,
						dialogPanel.Width - 2, dialogPanel.Height - dialogKeypad.Bottom - 3);
					solverControl.Visible			= true;
					break;
				case FenveVo.Enums.PanelDialogType.Memory:
					if(solverControl != null)
					{
						// Memory mode: the solver control goes back to the form and memoryPanel
						// moves into the dialog. SetupMemoryControls(false) keeps the size set
						// here.
						solverControl.Parent		= this;
					}
					qtutOutterPanel.Parent			= this;
					dialogKeypad.Text				= "Memory";
					dialogKeypad.Invalidate();
					memoryPanel.Parent				= dialogPanel;
					// below the keypad
					memoryPanel.Top					= dialogKeypad.Bottom + 1;
					memoryPanel.Left				= 1;
					memoryPanel.Width				= dialogPanel.Width - 2;
					memoryPanel.Height				= dialogPanel.Height - (memoryPanel.Top + 2);
					SetupMemoryControls(false);
					memoryPanel.Visible				= true;
					break;
			}
			dialogKeypad.Invalidate();

			// setup recall pressed member
			App.recallPressed = recall;

			// App.recallPressed, set just above, is read by ProcessMemoryAction when a slot is
			// picked.
			dialogPanel.Visible						= true;
			dialogPanel.BringToFront();
			popupVisible							= true;

			App.PopCursor();

		}

		/// <summary>
		/// Setup some attributes and create objects for the panel dialogs only once
		/// </summary>
		private void SetupPanelDialog()
		{
			// Final popup geometry: position 4,62 with size 232 by 229 ends at y 291, inside the
			// 294-high client area. The constructor's values are only placeholders.
			if(!dialogSetup)
			{
				// Options keypad
				dialogKeypad						= new FenveVo.Controls.CalcImageKeypad(dialogPanel, 
					FenveVo.Enums.KeypadIndex.PopupDialog, 1, 1);
				dialogKeypad.KeypadKeyPressed		+= new FenveVo.Controls.ImageKeypadEventHandler(this.dialogKeypad_KeypadKeyPressed);
				// Display border around panel
				dialogPanel.Paint					+= new System.Windows.Forms.PaintEventHandler(this.dialogPanel_Paint);
				dialogPanel.Location				= new System.Drawing.Point(4, 62);
				dialogPanel.Size					= new System.Drawing.Size(232, 229);
				dialogSetup							= true;
			}
		}
		#endregion


		#region Quantities and Units Support

		/// <summary>
		/// String answer of quantity and units.
		/// </summary>
		private void ShowUnitsPanelDialog(DimensionalValue oldValue, 
			FenveVo.Enums.PanelDialogType type)
		{
			// The other popups' controls go back to the form first. The units panel then fills the
			// dialog under the popup keypad. App.recallPressed is cleared because unit popups
			// never recall. Focus goes to the units list, so Return (unitsListBox_KeyDown) closes
			// the popup.
			App.PushCursor();

			UnitDefinition oldUnitDefinition	= oldValue.UnitDefinition;
			panelDialogValue								= oldValue;

			// create on demand
			dialogType					= type;
			SetupPanelDialog();
			if(solverControl != null)
			{
				solverControl.Parent			= this;
			}
			if(estimatorControl != null)
			{
				estimatorControl.Parent			= this;
			}
			memoryPanel.Parent				= this;
			qtutOutterPanel.Parent			= dialogPanel;
			qtutOutterPanel.Location		= new System.Drawing.Point(1, dialogKeypad.Bottom);
			qtutOutterPanel.Size			= new System.Drawing.Size(dialogPanel.Width - 2, 
				dialogPanel.Height - dialogKeypad.Bottom - 1);
			UpdateDisplayForUnitsDialog(oldUnitDefinition, dialogType);

			switch(dialogType)
			{
				case FenveVo.Enums.PanelDialogType.SelectUnits:
					dialogKeypad.Text				= "Select Units";
					break;
				case FenveVo.Enums.PanelDialogType.ConvertUnits:
					dialogKeypad.Text				= "Convert Units";
					break;
			}
			qtutOutterPanel.Visible					= true;
			dialogKeypad.Invalidate();
			// no recallPressed shifting for these action, no need for save
			App.recallPressed						= false;
			dialogPanel.Visible						= true;
			dialogPanel.BringToFront();
			unitsListBox.Refresh();
			unitsListBox.Focus();
			popupVisible							= true;

			App.PopCursor();
		}
		#endregion 
		
		#region Options Panel

		#region Keypad Handler

		/// <summary>
		/// Options keypad control press
		/// </summary>
		private void dialogKeypad_KeypadKeyPressed(object sender,
			FenveVo.Controls.ImageKeypadEventArgs e)
		{
			switch(e.KeyCommand)
			{
				// OK is the only popup keypad command; it closes the popup.
				case FenveVo.Enums.KeyCommands.KeyOK:
					HidePanelDialog();
					break;
			}
		}
		#endregion

		/// <summary>
		/// Paint default border for options panel
		/// </summary>
		private void dialogPanel_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Draws a one-pixel black border just inside the panel's edges.
			e.Graphics.DrawRectangle(new System.Drawing.Pen(System.Drawing.Color.Black), 
				0, 0, dialogPanel.Width - 1, dialogPanel.Height - 1);
		}
		#endregion 
		
		/// <summary>
		/// Hides the memory and options dialogs
		/// </summary>
		private void HidePanelDialog()
		{
			// panelDialogLabel is cleared even when nothing is open. An open popup returns its
			// control to the form, hidden; the default case covers both unit modes. The main
			// keypad is repainted once the panel is gone.
			panelDialogLabel			= null;
			if(popupVisible)
			{
				popupVisible			= false;
				switch(dialogType)
				{
					case FenveVo.Enums.PanelDialogType.SolverFields:
						solverControl.Visible		= false;
						solverControl.Parent		= this;
						break;
					case FenveVo.Enums.PanelDialogType.Memory:
						memoryPanel.Visible			= false;
						memoryPanel.Parent			= this;
						break;
					default :
						qtutOutterPanel.Visible		= false;
						qtutOutterPanel.Parent		= this;
						break;
				}
				App.recallPressed					= false;
				dialogPanel.Visible					= false;
				mainKeypad.Invalidate();
			}
			displayMain.Focus();
		}

		#endregion 
		
		#region Data Read/Write

		/// <summary>
		/// Read/Create memory data
		/// </summary>
		public void ReadMemory()
		{
			// Each line holds the slot number, quantity type, unit symbol and SI value, plus
			// fraction denominator and decimal flag in the newer layout. A line that does not
			// split on App.DataSeperator is split on commas instead. Lines with fewer than four
			// fields, or of type Other, are skipped. The one-based slot number indexes slots that
			// already exist, so slot 3 fills row 2. Any parse or lookup failure stops reading the
			// rest of the file.
			if(System.IO.File.Exists(memoryDataFile))
			{
				string buf;
				System.IO.StreamReader reader		= new System.IO.StreamReader(memoryDataFile);
				for(int c = 0; c < App.Settings.MemoryStackSize; c++)
				{
					try
					{
						buf							= reader.ReadLine();
						if(buf == null)
							break;

						string[] parse				= buf.Split(App.DataSeperator.ToCharArray());
						// don't forget early align files :-)
						if(parse.Length == 1)
						{
							parse					= buf.Split(',');
						}
						if(parse.GetUpperBound(0) >= 3)
						{
							string qtName			=  parse[1];
							if(qtName != "Other")
							{
								int indexOrder		= Convert.ToInt32(parse[0]);
								string udString		= parse[2];
								udString			= App.CorrectUnitString(udString, qtName);
								double siValue		= 0;
								try
								{
									siValue			= System.Convert.ToDouble(parse[3]);
									DimensionalValue dv	= (DimensionalValue)memoryDVList.Items[indexOrder-1]; 
									if(parse.Length > 4)
									{
										// new way
										dv.UnitDefinition				=
											App.QuantityTypes[qtName].UnitDefinitions[udString];
										dv.fractionDenominator				= Convert.ToInt32(parse[4]);
										dv.DisplayAsDecimal					= Convert.ToBoolean(parse[5]);
										dv.SIValue							= siValue;
									}
									else
									{
										// old way
										dv.UnitDefinition	=
										App.QuantityTypes[qtName].UnitDefinitions[udString];
										// Older lines lack the last two fields, so their number is
										// applied through SetValueForCurrentUnits.
										dv.SetValueForCurrentUnits(siValue, true);
									}
									dv.Editable			= false;
								}
								catch
								{
									break;
								}
							}
						}
					}
					catch
					{
						break;
					}
				}
				reader.Close();
				memoryDVList.Refresh();
			}
		}

		/// <summary>
		/// Save/Create memory data
		/// </summary>
		public void SaveMemory()
		{
			// The file is written only when slots exist, so memory that was never set up leaves
			// its file as it was. Slots are written in order with one-based numbers. A slot being
			// edited is finalised first, slots without a unit are skipped, and an error shows a
			// message and stops the writing.
			if(memoryDVList.Items.Count > 0)
			{
				if(System.IO.File.Exists(memoryDataFile))
				{
					System.IO.File.Delete(memoryDataFile);
				}

				System.IO.StreamWriter ssw	= new System.IO.StreamWriter(memoryDataFile);
				for(int c = 1; c <= App.Settings.MemoryStackSize; c++)
				{
					try
					{
						DimensionalValue dvX	= (DimensionalValue)memoryDVList.Items[c-1];
						if(dvX != null)
						{
							if(dvX.UnitDefinition != null)
							{
								if(dvX.Editable)
								{
									dvX.Editable	= false;
								}
								ssw.WriteLine(c.ToString() + App.DataSeperator + dvX.UnitDefinition.QuantityType.Name + 
									App.DataSeperator + dvX.UnitDefinition.Symbol + 
									App.DataSeperator + dvX.SIValue.ToString() + 
									App.DataSeperator + dvX.fractionDenominator + 
									App.DataSeperator + dvX.DisplayAsDecimal );
							}
						}
					}
					catch(System.Exception ex)
					{
						System.Windows.Forms.MessageBox.Show("Error Saving Memory:" + ex.Message, App.Title);
						break;
					}
				}
				ssw.Close();
			}
		}


		/// <summary>
		/// Read/Create tape data
		/// </summary>
		public void ReadTape()
		{
			if(System.IO.File.Exists(tapeDataFile))
			{
				// the file holds the tape from top to bottom: append each row at the bottom
				bool appendToTopOfTape			= App.Settings.AppendToTopOfTape;
				App.Settings.AppendToTopOfTape	= false;
				string buf;
				System.IO.StreamReader reader		= new System.IO.StreamReader(tapeDataFile);
				for(int c = 0; c < App.Settings.TapeStackSize; c++)
				{
					try
					{
						buf							= reader.ReadLine();
						if(buf == null)
							break;

						// Same line layout as memory, but the leading index is ignored. Each row
						// goes through AddValueToTape, so zero values and adjacent duplicates are
						// dropped and the TapeStackSize limit applies. A row that fails to convert
						// is skipped rather than ending the read.
						string[] parse				= buf.Split(App.DataSeperator.ToCharArray());
						// don't forget early align files :-)
						if(parse.Length == 1)
						{
							parse					= buf.Split(',');
						}
						if(parse.GetUpperBound(0) >= 3)
						{
							string qtName			=  parse[1];
							if(qtName != "Other")
							{
								string udString		= parse[2];
								udString			= App.CorrectUnitString(udString, qtName);
								double siValue		= 0;
								DimensionalValue dv		= null;
								try
								{
									siValue			= System.Convert.ToDouble(parse[3]);
									// if reading in old format read just displayed value
									if(parse.Length > 4)
									{
										// new way
										dv	= new DimensionalValue(siValue,
											App.QuantityTypes[qtName].UnitDefinitions[udString], false, 
											Convert.ToInt32(parse[4]), Convert.ToBoolean(parse[5])
											);
									}
									else
									{
										// old way
										dv	= new DimensionalValue(siValue,
											App.QuantityTypes[qtName].UnitDefinitions[udString], false);
										dv.SetValueForCurrentUnits(siValue, true);
									}
									if(dv != null)
									{
										AddValueToTape(dv);
									}
								}
								catch
								{
								}
							}
						}
					}
					catch
					{
						break;
					}
				}
				reader.Close();
				// The saved top-append setting is restored once the file has been read.
				App.Settings.AppendToTopOfTape	= appendToTopOfTape;
			}
		}

		/// <summary>
		/// Save/Create tape data
		/// </summary>
		public void SaveTape()
		{
			// Rows are written in list order with zero-based indexes, which ReadTape ignores.
			if(System.IO.File.Exists(tapeDataFile))
			{
				System.IO.File.Delete(tapeDataFile);
			}

			System.IO.StreamWriter ssw	= new System.IO.StreamWriter(tapeDataFile);
			for(int c=0; c < tapeDVList.Items.Count; c++)
			{
				try
				{
					DimensionalValue dvX	= (DimensionalValue)tapeDVList.Items[c];
					if(dvX != null)
					{
						if(dvX.UnitDefinition != null)
						{
							if(dvX.Editable)
							{
								dvX.Editable	= false;
							}
							ssw.WriteLine(c.ToString() + App.DataSeperator + dvX.UnitDefinition.QuantityType.Name + 
								App.DataSeperator + dvX.UnitDefinition.Symbol + 
								App.DataSeperator + dvX.SIValue.ToString() +
								App.DataSeperator + dvX.fractionDenominator +
								App.DataSeperator + dvX.DisplayAsDecimal);
						}
					}
				}
				catch
				{
					break;
				}
			}
			ssw.Close();
		}

		
		/// <summary>
		/// Read/Create stack data
		/// </summary>
		public void ReadStack()
		{
			// The stack is cleared only when the file exists. Rows are pushed in file order, so
			// the last line becomes X. At most maxCalcStackSize lines are read, and any failure
			// stops the read.
			if(System.IO.File.Exists(stackDataFile))
			{
				string buf;
				System.IO.StreamReader reader		= new System.IO.StreamReader(stackDataFile);
				App.ClearValues();
				for(int c = 0; c < App.maxCalcStackSize; c++)
				{
					try
					{
						buf							= reader.ReadLine();
						if(buf == null)
							break;

						string[] parse				= buf.Split(App.DataSeperator.ToCharArray());
						// don't forget early align files :-)
						if(parse.Length == 1)
						{
							parse					= buf.Split(',');
						}
						if(parse.GetUpperBound(0) >= 3)
						{
							string qtName			=  parse[1];
							if(qtName != "Other")
							{
								// The index is converted only so that a non-numeric first field
								// throws and ends the read; its value is not used.
								System.Convert.ToInt32(parse[0]);
								string udString		= parse[2];
								udString			= App.CorrectUnitString(udString, qtName);
								double siValue		= 0;
								DimensionalValue dv		= null;
								try
								{
									siValue			= System.Convert.ToDouble(parse[3]);
									// if reading in old format read just displayed value
									if(parse.Length > 4)
									{
										// new way
										dv	= new DimensionalValue(siValue,
											App.QuantityTypes[qtName].UnitDefinitions[udString], false, 
											Convert.ToInt32(parse[4]), Convert.ToBoolean(parse[5])
											);
									}
									else
									{
										// old way
										dv	= new DimensionalValue(siValue,
											App.QuantityTypes[qtName].UnitDefinitions[udString], false);
										dv.SetValueForCurrentUnits(siValue, true);
									}
								}
								catch
								{
									break;
								}
								App.AddValue(dv);
							}
						}
					}
					catch
					{
						break;
					}
				}
				reader.Close();
				// ensure we have a value to display
				if(App.stackValues.Count == 0)
				{
					// An empty or unreadable file still leaves one blank value for the display.
					App.AddValue(new DimensionalValue());
				}
				displayMain.XValue				= App.stackValues[App.stackValues.Count-1];
				if(App.stackValues.Count > 1)
				{
					displayMain.YValue			= App.stackValues[App.stackValues.Count-2];
				}
				else
				{
					displayMain.YValue			= null;
				}
				// The keypad follows the restored X's unit, for example switching to hex keys.
				UpdateKeypad(displayMain.XValue.UnitDefinition.Symbol);
				displayMain.Invalidate();
			}
		}

		/// <summary>
		/// Save/Create stack data
		/// </summary>
		public void SaveStack()
		{
			// Entries are written from the bottom of the stack up, with one-based numbers and at
			// most maxCalcStackSize of them. Entries being edited are finalised, and an error
			// shows a message and stops the writing.
			if(System.IO.File.Exists(stackDataFile))
			{
				System.IO.File.Delete(stackDataFile);
			}

			System.IO.StreamWriter ssw		= new System.IO.StreamWriter(stackDataFile);
			for(int c = 1; c <= App.stackValues.Count; c++)
			{
				try
				{
					if(c <= App.maxCalcStackSize)
					{
						DimensionalValue dvX	= App.stackValues[c-1];
						if(dvX != null)
						{
							if(dvX.UnitDefinition != null)
							{
								if(dvX.Editable)
								{
									dvX.Editable	= false;
								}
								ssw.WriteLine(c.ToString() + App.DataSeperator + dvX.UnitDefinition.QuantityType.Name + 
									App.DataSeperator + dvX.UnitDefinition.Symbol + 
									App.DataSeperator + dvX.SIValue.ToString() +
									App.DataSeperator + dvX.fractionDenominator +
									App.DataSeperator + dvX.DisplayAsDecimal );
							}
						}
					}
				}
				catch(System.Exception ex)
				{
					System.Windows.Forms.MessageBox.Show("Error Saving Stack:" + ex.Message, App.Title);
					break;
				}
			}
			ssw.Close();
		}
		/// <summary>
		/// Each solver saves its own values. An exception from one solver is ignored, so the others
		/// still save. Nothing happens when the solver tab was never opened.
		/// </summary>
		public void SaveSolvers()
		{
			if(this.solverControl != null)
			{
				foreach(FenveVo.Solvers.SolverBaseControl sc in this.solverControl.Solvers)
				{
					if(sc != null)
					{
						try
						{
							sc.SaveValues();
						}
						catch{}
					}
				}
			}
		}
		#endregion

		#region ADL Updates
		/// <summary>
		/// Demo copies re-run the registration check at most once per 24 hours. The time is
		/// measured from App.LastDemoRegistrationCheckDate, which is updated before the check runs.
		/// </summary>
		private void frmMain_GotFocus(object sender, System.EventArgs e)
		{
			if(App.RegistrationType == FenveVo.Enums.RegistrationType.Demo &&
				System.DateTime.Now - App.LastDemoRegistrationCheckDate 
				> new TimeSpan(24,0,0))
			{
				App.LastDemoRegistrationCheckDate	= System.DateTime.Now;
				CheckRegistration("");
			}
		}
		#endregion 
		#region Control Event Handlers
		private void unitsListBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			App.KeyClick();
			if(!loadingUnitsLists)
			{
				// The chosen symbol is looked up in quantityTypeForUnitMenu, which
				// UpdateDisplayForUnitsDialog and the quantities list keep matched to the units
				// list.
				selectedUnitDefinition							= quantityTypeForUnitMenu.UnitDefinitions[unitsListBox.SelectedItem.ToString()];
				switch(dialogType)
				{
					case FenveVo.Enums.PanelDialogType.SelectUnits:
						// Select mode relabels X through SetUnitsForCurrentValue, while convert
						// mode assigns UnitDefinition directly. Both skip the work when the symbol
						// is unchanged.
						if(displayMain.XValue.UnitDefinition.Symbol != selectedUnitDefinition.Symbol)
						{
							displayMain.XValue.SetUnitsForCurrentValue(selectedUnitDefinition);
							displayMain.UpdateCheckboxPartOfImage();
							displayMain.Invalidate();
							UpdateKeypad(displayMain.XValue.UnitDefinition.Symbol);
						}
						break;
					case FenveVo.Enums.PanelDialogType.ConvertUnits:
						if(convetType == FenveVo.Enums.UnitConvertTypes.MainDisplay)
						{
							if(displayMain.XValue.UnitDefinition.Symbol != selectedUnitDefinition.Symbol)
							{
								displayMain.XValue.UnitDefinition	= selectedUnitDefinition;
								displayMain.Invalidate();
								UpdateKeypad(displayMain.XValue.UnitDefinition.Symbol);
							}
						}
						else if(panelDialogLabel != null)
						{
							panelDialogValue.UnitDefinition	= selectedUnitDefinition;
							panelDialogLabel.Text			= DrawValue.CleanupDisplayText(panelDialogValue);
							panelDialogLabel.Invalidate();
						}
						else 
						{
							// All other targets are the selected row, selected value or active
							// field of the control named by convetType.
							switch(convetType)
							{
								case FenveVo.Enums.UnitConvertTypes.MainDisplayPopup:
									DimensionalValue dvX					= displayMain.dvSelected;
									dvX.UnitDefinition						= selectedUnitDefinition;
									displayMain.UpdateCheckboxPartOfImage();
									displayMain.Invalidate();
									UpdateKeypad(displayMain.XValue.UnitDefinition.Symbol);
									break;
								case FenveVo.Enums.UnitConvertTypes.Tape:
									DimensionalValue dvTape					=
										(DimensionalValue)tapeDVList.SelectedItem;
									dvTape.UnitDefinition					=
										selectedUnitDefinition;
									tapeDVList.Refresh();
									break;
								case FenveVo.Enums.UnitConvertTypes.Memory:
									DimensionalValue dvMem					=
										(DimensionalValue)memoryDVList.SelectedItem;
									dvMem.UnitDefinition					= selectedUnitDefinition;
									memoryDVList.Refresh();
									break;
								case FenveVo.Enums.UnitConvertTypes.Solver:
									DimensionalValue dvSol					= solverControl.SelectedSolver.ActiveField.DimensionalValue;
									dvSol.UnitDefinition					= selectedUnitDefinition;
									solverControl.SelectedSolver.Refresh();
									break;
								case FenveVo.Enums.UnitConvertTypes.Financial:
									DimensionalValue dvFin					= 
										financialControl.SelectedSolver.ActiveField.DimensionalValue;
									dvFin.UnitDefinition					= selectedUnitDefinition;
									financialControl.SelectedSolver.Refresh();
									break;
								case FenveVo.Enums.UnitConvertTypes.Estimator:
									DimensionalValue dvEst					= 
										estimatorControl.SelectedEstimatorSolver.ActiveField.DimensionalValue;
									// On the estimator's first tab the selected measurement is
									// converted instead of the active field. A null target is
									// skipped.
									if(estimatorControl.SelectedEstimatorSolver.SelectedTab == 0)
									{
										dvEst				=
											estimatorControl.SelectedEstimatorSolver.SelectedMeasurement;
									}
									if(dvEst != null) dvEst.UnitDefinition = selectedUnitDefinition;
									estimatorControl.SelectedEstimatorSolver.Refresh();
									break;
								case FenveVo.Enums.UnitConvertTypes.Statistics:
									DimensionalValue dvSt					= statisticsControl.SelectedDVObject;
									dvSt.UnitDefinition						= selectedUnitDefinition;
									statisticsControl.Refresh();
									break;
								case FenveVo.Enums.UnitConvertTypes.Timers:
									DimensionalValue dvTim					= timersControl.SelectedDVObject;
									dvTim.UnitDefinition					= selectedUnitDefinition;
									timersControl.Refresh();
									break;
							}
						}
						break;
				}
				// A popup on the main display stays open after a choice, so more units can be
				// tried. Conversions of labels or other targets close the popup.
				if(dialogType == FenveVo.Enums.PanelDialogType.ConvertUnits ||
					dialogType == FenveVo.Enums.PanelDialogType.SelectUnits)
				{
					if(panelDialogLabel != null || convetType != FenveVo.Enums.UnitConvertTypes.MainDisplay)
					{
						panelDialogLabel		= null;
						this.HidePanelDialog();
					}
				}
				else
				{
					this.HidePanelDialog();
				}
				// UpdateTabs reapplies the tab layout and returns focus to the display.
				this.UpdateTabs();
			}
		}

		/// <summary>
		/// Handles all key stuffs
		/// </summary>
		private void ProcessKeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// handle closing on cntrl-Q
			if(e.Control)
			{
				// Ctrl+Q closes the form and other Ctrl combinations are ignored. All other keys
				// go to ProcessKey with their virtual-key code.
				if(e.KeyCode == System.Windows.Forms.Keys.Q)
				{
					this.Close();
				}
			}
			else
			{
				ProcessKey((int)e.KeyCode, e.Shift);
			}
		}

		/// <summary>
		/// Handles key info
		/// </summary>
		private void ProcessKey(int KeyData, bool Shift)
		{
			App.KeyClick();
	
			// Calculator keys are mapped only when no popup and no registration overlay are
			// showing. Otherwise only Escape and the digit keys are handled.
			if(!popupVisible && calcRegister == null)
			{
				FenveVo.Enums.KeyCommands kc		= FenveVo.Enums.KeyCommands.KeyNone;
				switch(KeyData)
				{
					// The codes are Windows virtual-key values, with digit-row and numeric-pad
					// codes paired. Shift with 0 to 5 gives hex digits 10 to 15, and Shift with 8
					// gives multiply.
					case 48:	// 0
					case 96:	// num 0
						kc					= Shift ? FenveVo.Enums.KeyCommands.Key10 : 
							FenveVo.Enums.KeyCommands.Key0;
						break;
					case 49:	// 1
					case 97:	// num 1
						kc					= Shift ? FenveVo.Enums.KeyCommands.Key11 : 
							FenveVo.Enums.KeyCommands.Key1;
						break;
					case 50:	// 2
					case 98:	// num 2
						kc					= Shift ? FenveVo.Enums.KeyCommands.Key12 : 
							FenveVo.Enums.KeyCommands.Key2;
						break;
					case 51:	// 3
					case 99:	// num 3
						kc					= Shift ? FenveVo.Enums.KeyCommands.Key13 :
							FenveVo.Enums.KeyCommands.Key3;
						break;
					case 52:	// 4
					case 100:	// num 4
						kc					= Shift ? FenveVo.Enums.KeyCommands.Key14 : 
							FenveVo.Enums.KeyCommands.Key4;
						break;
					case 53:	// 5
					case 101:	// num 5
						kc					= Shift ? FenveVo.Enums.KeyCommands.Key15 : 
							FenveVo.Enums.KeyCommands.Key5;
						break;
					case 54:	// 6
					case 102:	// num 6
						kc					= FenveVo.Enums.KeyCommands.Key6;
						break;
					case 55:	// 7
					case 103:	// num 7
						kc					= FenveVo.Enums.KeyCommands.Key7;
						break;
					case 56:	// 8
					case 104:	// num 8
						kc					= Shift ? FenveVo.Enums.KeyCommands.KeyMultiply : 
							FenveVo.Enums.KeyCommands.Key8;
						break;
					case 57:	// 9
					case 105:	// num 9
						kc					= FenveVo.Enums.KeyCommands.Key9;
						break;
					case 110:	// .
					case 190:	// decimal
						kc					= FenveVo.Enums.KeyCommands.KeyDecimal;
						break;
					case 106:	// *
					case 223:	// *
						kc					= FenveVo.Enums.KeyCommands.KeyMultiply;
						break;
					case 111:	// /
					case 191:	// /
					case 220:	// /
						kc					= FenveVo.Enums.KeyCommands.KeyDivide;
						break;
					case 107:	// +
					case 187:	// +
						kc					= FenveVo.Enums.KeyCommands.KeyAdd;
						break;
					case 109:	// -
					case 189:	// -
						kc					= FenveVo.Enums.KeyCommands.KeySubtract;
						break;
					// Enter means Enter in RPN mode and = otherwise.
					case 13:	// Enter
						kc					= App.Settings.RPNMode ? 
							FenveVo.Enums.KeyCommands.KeyEnter : 
							FenveVo.Enums.KeyCommands.KeyEqual;
						break;
					case 27:	// Escape
					case 46:	// Delete
						// Shift with Escape or Delete clears everything; without Shift it clears
						// the entry.
						kc					= Shift ? FenveVo.Enums.KeyCommands.KeyClearC :
							FenveVo.Enums.KeyCommands.KeyCE;
						break;
					case 12:	// Clear
						kc					= FenveVo.Enums.KeyCommands.KeyClear;
						break;
					case 71:	// "G"
						kc					= FenveVo.Enums.KeyCommands.KeyToggleSign;
						break;
					case 81:	// "Q"
						kc					= Shift ? FenveVo.Enums.KeyCommands.KeySquareRoot : 
							FenveVo.Enums.KeyCommands.KeySquare;
						break;
					case 80:	// "P"
						kc					= Shift ? FenveVo.Enums.KeyCommands.KeyPI : 
							FenveVo.Enums.KeyCommands.KeyPercent;
						break;
					case 83:	// "S"
						// S stores X into estimator or statistics data when one of those tabs is
						// active. On other tabs it means sine, or arcsine with Shift.
						if(tabs.SelectedTab == FenveVo.Enums.MainTabTypes.Estimator)
						{
							AppendXValueToEstimatorData();
						}
						else if(tabs.SelectedTab == FenveVo.Enums.MainTabTypes.Statistics)
						{
							AppendXValueToStatisicData();
						}
						else
						{
							kc				= Shift ? FenveVo.Enums.KeyCommands.KeyASIN : 
								FenveVo.Enums.KeyCommands.KeySIN;
						}
						break;
					case 65:	// "A"
						// Letters A to F are hex digits only while X's unit is hex. Otherwise C,
						// D, E and F fall back to cosine, roll down, EEX and factorial, and A and
						// B do nothing.
						if(displayMain.XValue.UnitDefinition.Symbol.ToLower() == "hex")
						{
							kc					= FenveVo.Enums.KeyCommands.KeyA;
						}
						break;
					case 66:	// "B"
						if(displayMain.XValue.UnitDefinition.Symbol.ToLower() == "hex")
						{
							kc					= FenveVo.Enums.KeyCommands.KeyB;
						}
						break;
					case 67:	// "C"
						if(!Shift)
						{
							kc				= displayMain.XValue.UnitDefinition.Symbol.ToLower() == "hex" ?
								FenveVo.Enums.KeyCommands.KeyC : 
								FenveVo.Enums.KeyCommands.KeyCOS;
						}
						else
						{
							kc				= FenveVo.Enums.KeyCommands.KeyACOS;
						}
						break;
					case 84:	// "T"
						kc					= Shift ? FenveVo.Enums.KeyCommands.KeyATAN : 
							FenveVo.Enums.KeyCommands.KeyTAN;
						break;
					case 82:	// "R"
						kc					= Shift ? FenveVo.Enums.KeyCommands.KeySolverRecall : 
							FenveVo.Enums.KeyCommands.KeyRecall;
						break;
					case 77:	// "M"
						kc					= Shift ? FenveVo.Enums.KeyCommands.KeySolverSet : 
							FenveVo.Enums.KeyCommands.KeyMemory;
						break;
					case 8:		// "Backpace"
						kc					= FenveVo.Enums.KeyCommands.KeyBackspace;
						break;
					case 73:	// "I"
						kc					= FenveVo.Enums.KeyCommands.KeyInverse;
						break;
					case 32:	// "Space"
						kc					= FenveVo.Enums.KeyCommands.KeyToggleKeypad;
						break;
					case 69:	// "E"
						if(!Shift)
						{
							kc				= displayMain.XValue.UnitDefinition.Symbol.ToLower() == "hex" ?
								FenveVo.Enums.KeyCommands.KeyE : 
								FenveVo.Enums.KeyCommands.KeyEEX;
						}
						else
						{
							kc				= FenveVo.Enums.KeyCommands.KeyEToTheXPower;
						}
						break;
					case 88:	// "X"
						kc					= FenveVo.Enums.KeyCommands.KeySwapXandY;
						break;
					case 87:	// "W"
						kc					= Shift ? FenveVo.Enums.KeyCommands.Key10ToTheXPower : 
							FenveVo.Enums.KeyCommands.KeyYToTheXPower;
						break;
					case 76:	// "L"
						kc					= Shift ? FenveVo.Enums.KeyCommands.KeyLn : 
							FenveVo.Enums.KeyCommands.KeyLog;
						break;
					case 47:	// "?"
						kc					= FenveVo.Enums.KeyCommands.KeyHelp;
						break;
					case 79:	// "O"
						kc					= FenveVo.Enums.KeyCommands.KeySettings;
						break;
					case 85:	// "U"
						// U opens unit selection directly, without a KeyCommand. Shift+V likewise
						// opens conversion of X.
						SelectUnitsForDisplayMain();
						break;
					case 86:	// "V"
						if(!Shift)
						{
							kc					= FenveVo.Enums.KeyCommands.KeyPickSolver;
						}
						else
						{
							ConvertUnitsForDisplayMain();
						}
						break;
					
					case 70:	// "F"
						if(!Shift)
						{
							kc				= displayMain.XValue.UnitDefinition.Symbol.ToLower() == "hex" ?
								FenveVo.Enums.KeyCommands.KeyF : 
								FenveVo.Enums.KeyCommands.KeyFactorial;
						}
						else
						{
							ToggleFIS();
						}
						break;

					case 68:	// "D"
						if(!Shift)
						{
							kc				= displayMain.XValue.UnitDefinition.Symbol.ToLower() == "hex" ?
								FenveVo.Enums.KeyCommands.KeyD : 
								FenveVo.Enums.KeyCommands.KeyRollStackDown;
						}
						else
						{
							kc				= FenveVo.Enums.KeyCommands.KeyRollStackDown;
						}

						break;
					// function keys -> unit buttons
					case 112:	// F1
						kc					= FenveVo.Enums.KeyCommands.KeyUnits1;
						break;
					case 113:	// F2
						kc					= FenveVo.Enums.KeyCommands.KeyUnits2;
						break;
					case 114:	// F3
						kc					= FenveVo.Enums.KeyCommands.KeyUnits3;
						break;
					case 115:	// F4
						kc					= FenveVo.Enums.KeyCommands.KeyUnits4;
						break;
					case 116:	// F5
						kc					= FenveVo.Enums.KeyCommands.KeyUnits5;
						break;
					case 117:	// F6
						kc					= FenveVo.Enums.KeyCommands.KeyUnits6;
						break;
					case 118:	// F7
						kc					= FenveVo.Enums.KeyCommands.KeyUnits7;
						break;
					case 119:	// F8
						kc					= FenveVo.Enums.KeyCommands.KeyUnits8;
						break;
					case 120:	// F9
						kc					= FenveVo.Enums.KeyCommands.KeyUnits9;
						break;
					case 121:	// F10
						kc					= FenveVo.Enums.KeyCommands.KeyUnits10;
						break;
					case 122:	// F11
						kc					= FenveVo.Enums.KeyCommands.KeyUnits11;
						break;
					case 123:	// F12
						kc					= FenveVo.Enums.KeyCommands.KeyUnits12;
						break;
					case 45:	// Insert
						// Insert puts X back into edit mode.
						displayMain.XValue.Editable		= true;
						displayMain.Invalidate();
						break;
						// absorb
					case 16:	// shift, control
					case 18:	// shift, control
					case 37:	// left arrow
					case 38:	// up arrow
					case 39:	// right arrow
					case 40:	// down arrow
					case 78:	// "N" - unit symbol conflict
						break;
					default:
						displayMain.Focus();
						break;
				}
				if(kc != FenveVo.Enums.KeyCommands.KeyNone)
				{
					// Menus opened by key commands are anchored 10 pixels in from the display's
					// right edge, at its bottom.
					ProcessKeyCommand(kc, displayMain.Right - 10, 
						displayMain.Bottom);
				}
			}
			else
			{
				switch(KeyData)
				{
					// With the overlay up, Escape closes the application; otherwise it closes the
					// popup.
					case 27:	// Escape
						if(calcRegister != null)
						{
							this.Close();
						}
						else
						{
							this.HidePanelDialog();
						}
						break;
					case 49:	// 1 | MemRecallValue
					case 97:	// num 1
						// Digits 1 to 9 select memory rows 0 to 8 and 0 selects row 9, and only in
						// the memory popup.
						if(dialogType == FenveVo.Enums.PanelDialogType.Memory)
						{
							memoryDVList.SelectedIndex	= 0;
						}
						break;
					case 50:	// 2
					case 98:	// num 2
						if(dialogType == FenveVo.Enums.PanelDialogType.Memory)
						{
							memoryDVList.SelectedIndex	= 1;
						}
						break;
					case 51:	// 3
					case 99:	// num 3
						if(dialogType == FenveVo.Enums.PanelDialogType.Memory)
						{
							memoryDVList.SelectedIndex	= 2;
						}
						break;
					case 52:	// 4
					case 100:	// num 4
						if(dialogType == FenveVo.Enums.PanelDialogType.Memory)
						{
							memoryDVList.SelectedIndex	= 3;
						}
						break;
					case 53:	// 5
					case 101:	// num 5
						if(dialogType == FenveVo.Enums.PanelDialogType.Memory)
						{
							memoryDVList.SelectedIndex	= 4;
						}
						break;
					case 54:	// 6
					case 102:	// num 6
						if(dialogType == FenveVo.Enums.PanelDialogType.Memory)
						{
							memoryDVList.SelectedIndex	= 5;
						}
						break;
					case 55:	// 7
					case 103:	// num 7
						if(dialogType == FenveVo.Enums.PanelDialogType.Memory)
						{
							memoryDVList.SelectedIndex	= 6;
						}
						break;
					case 56:	// 8
					case 104:	// num 8
						if(dialogType == FenveVo.Enums.PanelDialogType.Memory)
						{
							memoryDVList.SelectedIndex	= 7;
						}
						break;
					case 57:	// 9
					case 105:	// num 9
						if(dialogType == FenveVo.Enums.PanelDialogType.Memory)
						{
							memoryDVList.SelectedIndex	= 8;
						}
						break;
					case 48:	// 0
					case 96:	// num 0
						if(dialogType == FenveVo.Enums.PanelDialogType.Memory)
						{
							memoryDVList.SelectedIndex	= 9;
						}
						break;
				}
				// a digit picks the slot: store, add, subtract or recall it
				if(dialogType == FenveVo.Enums.PanelDialogType.Memory && 
					((KeyData >= 48 && KeyData <= 57) || (KeyData >= 96 && KeyData <= 105)))
				{
					MemoryValueClicked();
				}
			}
		}
		
		/// <summary>
		/// Done on return key pressed
		/// </summary>
		private void unitsListBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Return in the units list closes the units popup.
			if(e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				HidePanelDialog();
			}
		}

		/// <summary>
		/// Each options menu handler clicks and opens its modal form.
		/// </summary>
		private void handleUnitButtonOptionsClick(object sender, System.EventArgs e)
		{
			App.KeyClick();
			this.DisplayUnitsSettings();
		}

		private void handleEntryOptionsClick(object sender, System.EventArgs e)
		{
			App.KeyClick();
			this.ShowEntryOptionsDialog();
		}

		private void handleExchangeRateClick(object sender, System.EventArgs e)
		{
			App.KeyClick();
			this.ShowExchangeRateDialog();
		}

		private void handlePreferencesClick(object sender, System.EventArgs e)
		{
			App.KeyClick();
			this.ShowPreferencesDialog();
		}

		private void handleDefaultDecimalDisplayClick(object sender, System.EventArgs e)
		{
			App.KeyClick();
			this.ShowDefaultDecimalDisplayDialog();
		}

		private void handleSetTabOrderClick(object sender, System.EventArgs e)
		{
			App.KeyClick();
			tabs.ShowTabOrderDialog();
		}

		private void handleExitClick(object sender, System.EventArgs e)
		{
			this.Close();
		}

		#endregion 

		#region other overrides
		/// <summary>
		/// Returns the focus to the calc display in the hopes it will recieve keystrokes
		/// </summary>
		protected override void OnActivated(System.EventArgs e)
		{
			// Sends focus back to the display on activation, once it exists, so hardware keys
			// reach ProcessKeyUp through its KeyUp handler.
			if(displayMain != null)
			{
				displayMain.Focus();
			}
			base.OnActivated (e);
		}
		#endregion 

		/// <summary>
		/// Mirrors the layout of the platform's process information record: process and thread
		/// handles, then their ids. Being a class, it is marshalled by reference; the help launch
		/// passes null instead of an instance.
		/// </summary>
		public class PROCESS_INFORMATION {
			public IntPtr hProcess = IntPtr.Zero;
			public IntPtr hThread = IntPtr.Zero;
			public Int32 dwProcessID = 0;
			public Int32 dwThreadID = 0;
		}

		#region Estimator Methods
		/// <summary>
		/// Same pattern as SaveSolvers for the estimator set: each estimator saves itself, and
		/// failures are ignored one by one.
		/// </summary>
		public void SaveEstimators()
		{
			if(this.estimatorControl != null)
			{
				foreach(FenveVo.Solvers.SolverBaseControl sc in this.estimatorControl.Solvers)
				{
					if(sc != null)
					{
						try
						{
							sc.SaveValues();
						}
						catch{}
					}
				}
			}
		}
		/// <summary>
		/// Expects sender to be the DimensionalValue to convert. A null sender is ignored.
		/// </summary>
		public void estimator_ConvertValue(object sender, System.EventArgs e)
		{
			if(sender != null)
			{
				this.ConvertUnitsOfValue((DimensionalValue)sender, 
					FenveVo.Enums.UnitConvertTypes.Estimator);
			}
		}

		/// <summary>
		/// Inits control on the estimators
		/// </summary>
		private void InitEstimatorControls()
		{

			// Builds the same estimator keypad and set as UpdateTabs, but hidden.
			// AppendXValueToEstimatorData uses it when the tab has not been opened yet.
			estimatorKeypad				= new FenveVo.Controls.CalcImageKeypad(this,
				FenveVo.Enums.KeypadIndex.Estimator, GetTabsTop(), 0);
			estimatorKeypad.Text		= "estimator";
			estimatorKeypad.KeypadKeyPressed	+= new FenveVo.Controls.ImageKeypadEventHandler(this.HandleKeyToggleKeypadPressed);
			estimatorKeypad.GotFocus += new System.EventHandler(GeneralGotFocus);
			estimatorKeypad.LostFocus += new System.EventHandler(GeneralLostFocus);
			this.Controls.Add(estimatorKeypad);
			estimatorControl			= new FenveVo.Controls.SolverSet(estimatorKeypad,
				FenveVo.Enums.SolverSetTypes.Estimator, 
				App.Settings.DefaultEstimator, 
				FenveVo.Enums.Solvers.EstimatorBlocks,
				FenveVo.Enums.Solvers.EstimatorTrim,
				FenveVo.Enums.Solvers.EstimatorBricks,
				FenveVo.Enums.Solvers.EstimatorConcrete,
				FenveVo.Enums.Solvers.EstimatorMulch,
				FenveVo.Enums.Solvers.EstimatorGeneralArea,
				FenveVo.Enums.Solvers.EstimatorGeneralLength,
				FenveVo.Enums.Solvers.EstimatorGeneralLengthWidth,
				FenveVo.Enums.Solvers.EstimatorGeneralVolume,
				FenveVo.Enums.Solvers.EstimatorPaint,
				FenveVo.Enums.Solvers.EstimatorPlywood,
				FenveVo.Enums.Solvers.EstimatorPrimer,
				FenveVo.Enums.Solvers.EstimatorRock,
				FenveVo.Enums.Solvers.EstimatorRoll,
				FenveVo.Enums.Solvers.EstimatorDrywall,
				FenveVo.Enums.Solvers.EstimatorStain,
				FenveVo.Enums.Solvers.EstimatorStuds, 
				FenveVo.Enums.Solvers.EstimatorWallPaper);
			this.Controls.Add(estimatorControl);
			// shown with their bounds when the Estimator tab opens
			estimatorKeypad.Visible		= false;
			estimatorControl.Visible	= false;
		}

		/// <summary>
		/// Estimator tab clicked.
		/// </summary>
		private void miTabEstimator_Click(object sender, System.EventArgs e)
		{
			// Selects the Estimator tab in code and lays it out the same way a tab tap does.
			App.KeyClick();
			tabs.SelectedTab			= FenveVo.Enums.MainTabTypes.Estimator;
			tabs.Invalidate();
			selectedTab					= tabs.SelectedTab;
			this.UpdateTabs();
		}

		/// <summary>
		/// Appends the current X value to the estimator control
		/// </summary>
		public void AppendXValueToEstimatorData()
		{
			// Creates the estimator set, hidden, if needed. Then it tapes X, which ends any edit,
			// repaints X and its unit, and passes X to the current estimator's Store.
			App.KeyClick();
			if(estimatorControl == null)
			{
				InitEstimatorControls();
			}
			// add to tape
			AddValueToTape(displayMain.XValue);
			// store as is, do not assign a fraction
			App.MainDisplay.InvalidateRegion(FenveVo.Enums.CalcImageDisplayRegions.XValue);
			App.MainDisplay.InvalidateRegion(FenveVo.Enums.CalcImageDisplayRegions.UnitType);
			estimatorControl.SelectedEstimatorSolver.Store(App.MainDisplay.XValue);
			displayMain.Focus();
		}
		#endregion
		#region Reference Methods
		/// <summary>
		/// Resets focus to the main display
		/// </summary>
		private void ResetFocusToMainDisplay(object sender, System.EventArgs e)
		{
			// Used as the statistics control's tab-change handler.
			displayMain.Focus();
		}
		/// <summary>
		/// Memory list item select
		/// </summary>
		private void memoryDVList_Click(object sender, System.EventArgs e)
		{
			// Outside the popup a tap only selects a slot for the memory keypad. Inside the popup
			// it applies the pending store, M+, M- or recall.
			App.KeyClick();
			DimensionalValue dvX		= (DimensionalValue)memoryDVList.SelectedItem;
			if(popupVisible)
			{
				ProcessMemoryAction(dvX);
			}
		}

		/// <summary>
		/// Memory control did scroll
		/// </summary>
		private void memoryDVList_ScrollChanged(object sender, System.EventArgs e)
		{
			// Same alignment rule as SetupMemoryControls, repeated on every scroll.
			memoryListPad.Top		= 0 - (memoryListPad.ItemHeight * memoryDVList.TopIndex);
		}
		#endregion 

		#region control event handlers
		/// <summary>
		/// Convert units called for tape list
		/// </summary>
		private void tapeDVList_ConvertValue(object sender, System.EventArgs e)
		{
			// Each list and control raises ConvertValue with the value itself as sender. It is
			// routed with the matching target type, and a null sender is ignored.
			if(sender != null)
			{
				ConvertUnitsOfValue((DimensionalValue)sender, 
					FenveVo.Enums.UnitConvertTypes.Tape);
			}
		}

		/// <summary>
		/// Convert units called for memory list
		/// </summary>
		private void memoryDVList_ConvertValue(object sender, System.EventArgs e)
		{
			if(sender != null)
			{
				ConvertUnitsOfValue((DimensionalValue)sender, 
					FenveVo.Enums.UnitConvertTypes.Memory);
			}
		}


		/// <summary>
		/// Convert units called for main display in mini mode
		/// </summary>
		private void displayMain_ConvertValue(object sender, System.EventArgs e)
		{
			// The MainDisplayPopup target makes the unit handler convert displayMain.dvSelected
			// rather than X.
			if(sender != null)
			{
				ConvertUnitsOfValue((DimensionalValue)sender, 
					FenveVo.Enums.UnitConvertTypes.MainDisplayPopup);
			}
		}

		/// <summary>
		/// Convert units statistics
		/// </summary>
		private void statisticsControl_ConvertValue(object sender, System.EventArgs e)
		{
			if(sender != null)
			{
				ConvertUnitsOfValue((DimensionalValue)sender, 
					FenveVo.Enums.UnitConvertTypes.Statistics);
			}
		}

		/// <summary>
		/// Convert units timers
		/// </summary>
		private void timersControl_ConvertValue(object sender, System.EventArgs e)
		{
			if(sender != null)
			{
				ConvertUnitsOfValue((DimensionalValue)sender, 
					FenveVo.Enums.UnitConvertTypes.Timers);
			}
		}
		#endregion
		#region Solver Methods
		/// <summary>
		/// Routes solver field conversions; the unit handler then changes the selected solver's
		/// active field.
		/// </summary>
		public void solver_ConvertValue(object sender, System.EventArgs e)
		{
			if(sender != null)
			{
				this.ConvertUnitsOfValue((DimensionalValue)sender, 
					FenveVo.Enums.UnitConvertTypes.Solver);
			}
		}
		#endregion 
		#region Financial Methods
		/// <summary>
		/// Routes financial field conversions to the selected financial solver's active field.
		/// </summary>
		public void financial_ConvertValue(object sender, System.EventArgs e)
		{
			if(sender != null)
			{
				this.ConvertUnitsOfValue((DimensionalValue)sender, 
					FenveVo.Enums.UnitConvertTypes.Financial);
			}
		}

		/// <summary>
		/// Inits control on the Financial
		/// </summary>
		private void InitFinancialControls()
		{

			// The financial keypad only reacts to the mini keypad toggle. The set starts at the
			// saved default type and offers six financial solvers.
			financialKeypad				= new FenveVo.Controls.CalcImageKeypad(this,
				FenveVo.Enums.KeypadIndex.Financial, GetTabsTop(), 0);
			financialKeypad.Text		= "Financial";
			financialKeypad.KeypadKeyPressed	+= new FenveVo.Controls.ImageKeypadEventHandler(this.HandleKeyToggleKeypadPressed);
			financialKeypad.GotFocus += new System.EventHandler(GeneralGotFocus);
			financialKeypad.LostFocus += new System.EventHandler(GeneralLostFocus);
			this.Controls.Add(financialKeypad);
			financialControl			= new FenveVo.Controls.SolverSet(financialKeypad,
				FenveVo.Enums.SolverSetTypes.Financial, 
				App.Settings.DefaultFinancial, 
				FenveVo.Enums.Solvers.TipCalculator,
				FenveVo.Enums.Solvers.FinInvestFutureVal,
				FenveVo.Enums.Solvers.FinInvestRequiredOneTime,
				FenveVo.Enums.Solvers.FinInvestRequiredPeriodic,
				FenveVo.Enums.Solvers.FinLoanGeneral,
				FenveVo.Enums.Solvers.FinLoanMonthlyPay);

			this.Controls.Add(financialControl);

		}

		/// <summary>
		/// Same pattern as SaveSolvers for the financial set.
		/// </summary>
		public void SaveFinancial()
		{
			if(this.financialControl != null)
			{
				foreach(FenveVo.Solvers.SolverBaseControl sc in this.financialControl.Solvers)
				{
					if(sc != null)
					{
						try
						{
							sc.SaveValues();
						}
						catch{}
					}
				}
			}
		}
		#endregion//Financial
	}
}
