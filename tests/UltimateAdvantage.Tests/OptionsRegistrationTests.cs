/*
 * Drives the calculator's main form through its options, help, about, registration, exchange-rate
 * and exit handlers. Private handlers and fields are reached by name through TestApp, and each
 * test checks what the handler leaves in App.Settings, in the data files under
 * App.ApplicationSettingsPath and on screen. Dialogs are opened by a handler and filled in a
 * callback given to TestApp.RunWithForm, and the text of any box a click raises is caught by
 * TestApp.RunExpectingBox. Each test calls TestApp.Start first. Tests that change settings,
 * registry values or the proxy keep the old values and restore them in a finally block, so later
 * tests start from the same state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FenveVo;
using FenveVo.Controls;
using FenveVo.Enums;
using FenveVo.Forms;
using Xunit;

public class OptionsRegistrationTests
{
	static frmMain Main { get { return TestApp.Main; } }
	/// <summary>
	/// Joins a file name to the settings folder with a backslash, so "Settings" becomes
	/// ApplicationSettingsPath + "\Settings". The tests use this path both to delete files and to
	/// read them back.
	/// </summary>
	static string DataFile(string name) { return App.ApplicationSettingsPath + "\\" + name; }
	/// <summary>
	/// Wraps a private handler of the main form as an Action that calls it with a null sender and
	/// EventArgs.Empty. The handler does not run until the Action is invoked.
	/// </summary>
	static Action Handler(string name) { return () => TestApp.Call(Main, name, null, EventArgs.Empty); }

	[Fact]
	public void OptionsDialogsSaveTheirSettingsForTheNextStart()
	{
		TestApp.Start();
		CalculatorSettings s = App.Settings;
		// Keeps the six settings the three dialogs change, so the finally block can put them back.
		var old = Tuple.Create(s.PrecisionMethod, s.PrecisionSigFigs, s.Keyclick, s.ConfirmClears, s.DisplayDegreesAsDecimal, s.OtherFractionDenominator);
		try {
			// Each dialog is opened by its handler and filled in the callback. The assertions
			// below then require every dialog to have written its values to the Settings file.
			TestApp.RunWithForm<frmOptionsPreferences>(Handler("handlePreferencesClick"), f => {
				((ComboBox)TestApp.Field(f, "precisionMethodCmb")).SelectedIndex = 1;
				((NumericUpDown)TestApp.Field(f, "sfNumberUD")).Value = 5;
				// as a tap does (Mono raises CheckStateChanged for CheckState only)
				((CheckBox)TestApp.Field(f, "chkKeyclick")).CheckState = CheckState.Unchecked;
				((CheckBox)TestApp.Field(f, "chkConfirmClear")).CheckState = CheckState.Unchecked;
			});
			TestApp.RunWithForm<frmDefaultDecimalDisplay>(Handler("handleDefaultDecimalDisplayClick"),
				f => ((RadioButton)TestApp.Field(f, "rbDegreesOther")).Checked = true);
			TestApp.RunWithForm<frmOptionsEntry>(Handler("handleEntryOptionsClick"),
				f => ((ComboBox)TestApp.Field(f, "cboOtherDenominator")).SelectedItem = 100);

			// A fresh CalculatorSettings read from disk stands for the next start, so the asserted
			// values come from the file and not from App.Settings in memory.
			CalculatorSettings next = new CalculatorSettings();
			next.ReadSettings(DataFile("Settings"));
			// Index 1 of the precision combo is expected to map to SignificantFigures.
			Assert.Equal(DisplayPrecisionMethods.SignificantFigures, next.PrecisionMethod);
			Assert.Equal(5, next.PrecisionSigFigs);
			Assert.False(next.Keyclick);
			Assert.False(next.ConfirmClears);
			// Choosing the Other degrees radio turns DisplayDegreesAsDecimal off.
			Assert.False(next.DisplayDegreesAsDecimal);
			Assert.Equal(100, next.OtherFractionDenominator);
		} finally {
			s.PrecisionMethod = old.Item1; s.PrecisionSigFigs = old.Item2; s.Keyclick = old.Item3;
			s.ConfirmClears = old.Item4; s.DisplayDegreesAsDecimal = old.Item5; s.OtherFractionDenominator = old.Item6;
			// The dialogs rewrote the Settings file, so it is saved again here with the restored
			// values.
			s.SaveSettings(DataFile("Settings"));
		}
	}

	[Fact]
	public void MainTabOrderIsKeptInTabsForTheNextStart()
	{
		TestApp.Start();
		object tabs = TestApp.Field(Main, "tabs");
		// Clone keeps this copy apart from the tabTypes array that the dialog rearranges, so later
		// reads of tabTypes can be compared with it.
		MainTabTypes[] before = (MainTabTypes[])((MainTabTypes[])TestApp.Field(tabs, "tabTypes")).Clone();
		// Two passes of Move Down on the first tab. With before = [A, B, ...], pass 0 expects
		// order [B, A, ...] and pass 1 expects [A, B, ...], so the test leaves the order as it
		// found it.
		for (int pass = 0; pass < 2; pass++) {
			// the first tab one down; the second pass puts it back
			TestApp.RunWithForm<frmTabOrder>(Handler("handleSetTabOrderClick"), f => TestApp.ButtonOf(f, "Move Down").PerformClick());
			MainTabTypes[] order = (MainTabTypes[])TestApp.Field(tabs, "tabTypes");
			Assert.Equal(before[pass], order[1]);
			Assert.Equal(before[1 - pass], order[0]);
			// SaveTabOrder writes the order. A new instance built through its non-public
			// constructor (the true argument) must then hold the same order, as at the next start.
			TestApp.Run(() => TestApp.Call(tabs, "SaveTabOrder"));
			object next = TestApp.Run(() => Activator.CreateInstance(tabs.GetType(), true));
			Assert.Equal(order, TestApp.Field(next, "tabTypes"));
		}
	}

	[Fact]
	public void MiniKeypadTurnsOnAndOffForEachTab()
	{
		TestApp.Start();
		object tabs = TestApp.Field(Main, "tabs");
		Control mini = (Control)TestApp.Field(Main, "miniTabs");
		// SelectedTab is set by reflection because tabs is only typed as object here.
		PropertyInfo selected = tabs.GetType().GetProperty("SelectedTab");
		TestApp.Run(() => {
			selected.SetValue(tabs, MainTabTypes.Tape);
			// The expected state comes from the per-tab array DisplayMiniKeypad, indexed by the
			// tab's enum value, so the test holds whichever way the setting starts.
			bool on = App.Settings.DisplayMiniKeypad[(int)MainTabTypes.Tape];
			Assert.Equal(on, mini.Visible);
			// Two toggles flip both the visibility and the stored Tape setting, then flip them
			// back, leaving both as they were.
			TestApp.Call(Main, "tapeKeypad_KeypadKeyPressed", null, new ImageKeypadEventArgs(KeyCommands.KeyToggleKeypad, 0, 0));
			Assert.Equal(!on, mini.Visible);
			Assert.Equal(!on, App.Settings.DisplayMiniKeypad[(int)MainTabTypes.Tape]);
			TestApp.Call(Main, "tapeKeypad_KeypadKeyPressed", null, new ImageKeypadEventArgs(KeyCommands.KeyToggleKeypad, 0, 0));
			Assert.Equal(on, mini.Visible);
			// On the Keypad tab the mini keypad is expected to show whatever the Tape setting is.
			selected.SetValue(tabs, MainTabTypes.Keypad);
			Assert.True(mini.Visible);
		});
	}

	/// <summary>Opens Currency Exchange Rates; box: the text of a box it shows as it opens (closed).</summary>
	static Form OpenExchangeRates(out IAsyncResult open, out string box)
	{
		// Control.BeginInvoke queues the handler on the form's thread and returns at once. The
		// caller closes the form and then passes open to EndInvoke.
		open = Main.BeginInvoke(Handler("handleExchangeRateClick"));
		Form f = null;
		box = null;
		// Polls up to 600 times with a 50 ms sleep after each try, about 30 seconds in all. Any
		// box met on the way is closed; only the first box's text is kept, because ?? stops asking
		// once box is set. f stays null if the form never appears.
		for (int i = 0; i < 600 && f == null; i++, Thread.Sleep(50)) {
			box = box ?? TestApp.CloseBox();
			f = TestApp.Run(() => Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.GetType().Name == "frmExchangeRates"));
		}
		return f;
	}

	[Fact]
	public void ExchangeRatesComeFromTheWebAndTheFinancialTabFollowsTheDefaultCurrency()
	{
		TestApp.Start();
		// Kept so the default currency can be restored in finally.
		string oldCode = App.Settings.DefaultCurrencyCode;
		// the rates service answers (stubs/rates-service.sh start)
		Assert.Null(TestApp.RunExpectingBox(() => App.GetExchangeRatesFromWeb()));
		// This comes after the fetch, so the dialog opens with no Rates file.
		File.Delete(DataFile("Rates"));
		// Kept to check that picking a currency replaces the Financial tab image with a new
		// object.
		Bitmap tabBefore = App.Images.Financial;
		IAsyncResult open;
		// without a Rates file the dialog asks the service; the currency picked counts when it closes
		Form f = OpenExchangeRates(out open, out _);
		try {
			TestApp.Run(() => {
				Assert.Equal(18, ((System.Data.DataTable)((DataGrid)TestApp.Field(f, "dataGrid")).DataSource).Rows.Count);
				ComboBox currencies = (ComboBox)TestApp.Field(f, "cboCurrency");
				// FindString picks the first item that starts with "EUR". The form is closed
				// before EndInvoke so that the handler's call can finish.
				currencies.SelectedIndex = currencies.FindString("EUR");
				f.Close();
			});
			Main.EndInvoke(open);
			// After the close, EUR is the default and the Currency quantity type is rebuilt around
			// it: EUR is its SI unit, and USD carries a factor of 0.92 to six places.
			Assert.Equal("EUR", App.Settings.DefaultCurrencyCode);
			QuantityType currency = App.QuantityTypes["Currency"];
			Assert.Equal("EUR (€)", currency.DefaultSIUnitDefinition.Symbol);
			Assert.Equal(0.92, currency.UnitDefinitions["USD ($)"].Factor, 6);
			// NotSame means the tab image was redrawn as a new bitmap, and Names.GetMainTabBitmap
			// must hand out that same object.
			Assert.NotSame(tabBefore, App.Images.Financial);
			Assert.Same(App.Images.Financial, Names.GetMainTabBitmap(MainTabTypes.Financial));

			// A second open checks that Update reports completion in a box.
			f = OpenExchangeRates(out open, out _);
			Assert.Equal("Exchange rate update is complete.", TestApp.RunExpectingBox(() => TestApp.ButtonOf(f, "Update").PerformClick()));
		} finally {
			// The form is closed only if it is still open before EndInvoke. The restored code then
			// drives LoadCurrencies and DrawFinancialTabSymbol, so the units and tab image match
			// it again.
			TestApp.Run(() => { if (f.Visible) f.Close(); });
			Main.EndInvoke(open);
			App.Settings.DefaultCurrencyCode = oldCode;
			App.QuantityTypes.LoadCurrencies();
			App.Images.DrawFinancialTabSymbol();
		}
	}

	[Fact]
	public void ExchangeRatesUpdateWithNoRatesAndTheServiceOutOfReachSaysSoAndStaysOpen()
	{
		TestApp.Start();
		File.Delete(DataFile("Rates"));
		// Kept so the default proxy can be put back in finally.
		IWebProxy proxy = WebRequest.DefaultWebProxy;
		WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:9");	// nothing answers there
		IAsyncResult open;
		string box;
		// box gets the text of the first box shown while the dialog opens, here the failure to
		// reach the service.
		Form f = OpenExchangeRates(out open, out box);
		try {
			Assert.StartsWith("Unable to retrieve exchange rates from the web.", box);
			Button update = TestApp.ButtonOf(f, "Update");
			// With no Rates file and no service, pressing Update must show the same failure
			// message again.
			box = TestApp.RunExpectingBox(() => {
				((Control)TestApp.Field(f, "dataGrid")).Focus();
				update.Focus();	// as the tap on Update takes the focus from the grid
				update.PerformClick();
			});
			Assert.StartsWith("Unable to retrieve exchange rates from the web.", box);
			// Both the dialog and the main form must still be visible after the failure.
			Assert.True(TestApp.Run(() => f.Visible && Main.Visible));
		} finally {
			// The proxy is restored first, then the form is closed and the handler's call ended.
			WebRequest.DefaultWebProxy = proxy;
			TestApp.Run(() => { if (f.Visible) f.Close(); });
			Main.EndInvoke(open);
		}
	}

	[Fact]
	public void EscapeClosesPreferencesAndDefaultDecimalDisplayAndTheirSettingsAreSaved()
	{
		TestApp.Start();
		CalculatorSettings s = App.Settings;
		// Kept so both settings can be restored and saved in finally.
		var old = Tuple.Create(s.PrecisionDecimalPlaces, s.DisplayNumbersAsDecimal);
		// Escape on the focused control, that the form sees first (KeyPreview)
		Action<Form, string> escape = (f, name) => {
			Control control = (Control)TestApp.Field(f, name);
			// Message.Create needs the control's Handle, which is created if the control has none
			// yet. The control is the target because, with KeyPreview on, the form sees the key
			// first. A form that is no longer visible is taken as closed.
			TestApp.Call(control, "ProcessKeyMessage", Message.Create(control.Handle, 0x100, (IntPtr)Keys.Escape, IntPtr.Zero));	// WM_KEYDOWN
			Assert.False(f.Visible);
		};
		try {
			TestApp.RunWithForm<frmOptionsPreferences>(Handler("handlePreferencesClick"), f => {
				((NumericUpDown)TestApp.Field(f, "dpNumberUD")).Value = 2;
				escape(f, "dpNumberUD");
			});
			TestApp.RunWithForm<frmDefaultDecimalDisplay>(Handler("handleDefaultDecimalDisplayClick"), f => {
				((RadioButton)TestApp.Field(f, "rbNumberOther")).Checked = true;
				escape(f, "rbNumberOther");
			});
			// Read back from disk, so Escape has to save the settings and not only close the
			// dialog.
			CalculatorSettings next = new CalculatorSettings();
			next.ReadSettings(DataFile("Settings"));
			Assert.Equal(2, next.PrecisionDecimalPlaces);
			// Choosing the Other number radio turns DisplayNumbersAsDecimal off.
			Assert.False(next.DisplayNumbersAsDecimal);
		} finally {
			s.PrecisionDecimalPlaces = old.Item1; s.DisplayNumbersAsDecimal = old.Item2;
			s.SaveSettings(DataFile("Settings"));
		}
	}

	[Fact]
	public void HelpContentsOpensTheHelpPageThatShipsBesideTheProgram()
	{
		TestApp.Start();
		// The handler only has to run without throwing. What it launches is checked by calling
		// CreateProcessCE directly.
		TestApp.Run(Handler("contentsItem_Click"));
		// contentsItem_Click hides errors: the same call answers success through the dllmap of CoreDll.DLL
		MethodInfo createProcess = typeof(frmMain).GetMethod("CreateProcessCE", BindingFlags.NonPublic | BindingFlags.Static);
		Assert.Equal(1, createProcess.Invoke(null, new object[] { "peghelp.exe", "file:ultimateadvantagehelp.htm#Main_Contents",
			IntPtr.Zero, IntPtr.Zero, 0, 0, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero, null }));
		// The page must lie in the settings folder and hold the anchor named in the launch
		// argument. It must also hold a paragraph that starts with each main tab's name and a
		// colon.
		string page = File.ReadAllText(Path.Combine(App.ApplicationSettingsPath, "ultimateadvantagehelp.htm"));
		Assert.Contains("<a name=\"Main_Contents\">", page);
		foreach (MainTabTypes tab in Enum.GetValues(typeof(MainTabTypes)))
			Assert.Contains("<p>" + Names.GetName(tab) + ":", page);
	}

	[Fact]
	public void AboutShowsTheVersionAndTheEvaluationDaysLeft()
	{
		TestApp.Start();
		Bitmap shown = null;
		// The form is drawn into a bitmap while it is open, because its pixels are checked after
		// it closes.
		TestApp.RunWithForm<frmAbout>(Handler("aboutItem_Click"), f => {
			shown = new Bitmap(f.ClientSize.Width, f.ClientSize.Height);
			f.DrawToBitmap(shown, new Rectangle(Point.Empty, shown.Size));
		});
		Assert.Equal("Version: 1.0   Build: 0", App.ProductVersion());
		Assert.Equal(15, App.EvaluationDaysRemaining);
		// the version in dark red at y 157, the days left in blue at y 180
		Assert.True(HasColor(shown, Color.DarkRed, 157, 177));
		Assert.True(HasColor(shown, Color.Blue, 180, 196));
	}

	/// <summary>
	/// Scans the rows top to bottom-1 across the full width and returns true at the first pixel
	/// whose ARGB equals the colour's. ToArgb is needed because Color equality also compares names,
	/// so a known colour never equals a pixel read with GetPixel. Rows outside the bitmap make
	/// GetPixel throw.
	/// </summary>
	static bool HasColor(Bitmap b, Color c, int top, int bottom)
	{
		for (int y = top; y < bottom; y++)
			for (int x = 0; x < b.Width; x++)
				if (b.GetPixel(x, y).ToArgb() == c.ToArgb())
					return true;
		return false;
	}

	[Fact]
	public void RegisterWithAnInvalidCodeSaysSoAndThePanelComesBack()
	{
		TestApp.Start();
		// Three codes, one of letters, one of digits and one short, must each be refused.
		foreach (string code in new[] { "ABCD-EFGH-JKLM-NPQR", "2222-3333-4444-5555", "12345" }) {
			CalcRegister panel = TestApp.Run(() => {
				TestApp.Call(Main, "registerItem_Click", null, EventArgs.Empty);
				CalcRegister p = (CalcRegister)TestApp.Field(Main, "calcRegister");
				p.RegistrationCode = code;
				return p;
			});
			Assert.StartsWith("Invalid serial number.", TestApp.RunExpectingBox(() => TestApp.ButtonOf(panel, "Register").PerformClick()));
			TestApp.Run(() => {
				// The panel is read anew from the field: whatever panel is there after the refusal
				// must be visible and keep the typed code.
				CalcRegister back = (CalcRegister)TestApp.Field(Main, "calcRegister");
				Assert.True(back.Visible);
				Assert.Equal(code, back.RegistrationCode);
				// A refused code leaves the registration type at Demo.
				Assert.Equal(RegistrationType.Demo, App.RegistrationType);
				// Evaluate is clicked so that each pass ends before the next registerItem_Click.
				TestApp.ButtonOf(back, "Evaluate").PerformClick();
			});
		}
	}

	[Fact]
	public void AfterTheFifteenDaysEvaluateSaysThePeriodHasPassed()
	{
		TestApp.Start();
		// Registration is found by its full name and built through its public parameterless
		// constructor, since the test reaches it only by reflection.
		object registration = Activator.CreateInstance(typeof(App).Assembly.GetType("FenveVo.Registration"));
		// RegistrySetting is a non-public nested enum. Enum.Parse turns the member name into the
		// value that GetRegistryString and SaveRegistryString take.
		object installDate = Enum.Parse(registration.GetType().GetNestedType("RegistrySetting", BindingFlags.NonPublic), "InstallDate");
		string saved = (string)TestApp.Call(registration, "GetRegistryString", installDate);
		// Sixteen days back is one day past the 15-day evaluation. The date is written as year,
		// month, day, hour, minute and second joined by ^, without zero padding.
		DateTime past = DateTime.Now.AddDays(-16);
		TestApp.Call(registration, "SaveRegistryString", installDate,
			past.Year + "^" + past.Month + "^" + past.Day + "^" + past.Hour + "^" + past.Minute + "^" + past.Second);
		try {
			Control panel = TestApp.Run(() => {
				TestApp.Call(Main, "registerItem_Click", null, EventArgs.Empty);
				return (Control)TestApp.Field(Main, "calcRegister");
			});
			// No days remain once the evaluation has passed.
			Assert.Equal(0, App.EvaluationDaysRemaining);
			Assert.Contains("Evaluation period has passed.", TestApp.RunExpectingBox(() => TestApp.ButtonOf(panel, "Evaluate").PerformClick()));
			// The register panel must still be in its field after the Evaluate box.
			Assert.NotNull(TestApp.Run(() => TestApp.Field(Main, "calcRegister")));
		} finally {
			// Writing the kept date back and calling ValidateRegistration is what brings
			// EvaluationDaysRemaining back to the 15 asserted after the block.
			TestApp.Call(registration, "SaveRegistryString", installDate, saved);
			TestApp.Run(() => {
				TestApp.Call(registration, "ValidateRegistration");
				TestApp.ButtonOf((Control)TestApp.Field(Main, "calcRegister"), "Evaluate").PerformClick();
			});
		}
		Assert.Equal(15, App.EvaluationDaysRemaining);
	}

	/// <summary>
	/// Cancels every closing it handles, so the exit path runs its saving while the main form stays
	/// open for later tests.
	/// </summary>
	static void KeepOpen(object sender, CancelEventArgs e) { e.Cancel = true; }

	[Fact]
	public void ExitSavesSettingsStackTapeMemoryAndSolvers()
	{
		TestApp.Start();
		object tabs = TestApp.Field(Main, "tabs");
		string solverFile = null;
		// The key sequence below relies on RPN mode, which finally turns off again.
		App.Settings.RPNMode = true;
		try {
			TestApp.Run(() => {
				// a full stack: 1 .. 6 entered, then 12 in X, kept in memory 1; the Solvers tab opened
				foreach (int key in new[] { 27, 49, 13, 50, 13, 51, 13, 52, 13, 53, 13, 54, 13, 49, 50 })
					TestApp.Call(Main, "ProcessKey", key, false);
				TestApp.Call(Main, "ProcessKeyCommand", KeyCommands.KeyMemory, 0, 0);
				// Index 0 of the memory list is the memory that X is stored in.
				TestApp.Call(Main, "memoryListPad_ListItemPressed", null, new ListImagePadEventArgs(0));
				// Visiting the Solver tab and then going back to Keypad lets solverControl and its
				// selected solver's data file be read here.
				tabs.GetType().GetProperty("SelectedTab").SetValue(tabs, MainTabTypes.Solver);
				tabs.GetType().GetProperty("SelectedTab").SetValue(tabs, MainTabTypes.Keypad);
				solverFile = (string)TestApp.Field(((SolverSet)TestApp.Field(Main, "solverControl")).SelectedSolver, "dataFilePath");
				// Every file the exit path should write is deleted first, so each File.Exists or
				// read below proves that exit wrote it.
				foreach (string file in new[] { "Settings", "Tabs", "Stack.txt", "Tape.txt", "Memory.txt" })
					File.Delete(DataFile(file));
				File.Delete(solverFile);
				// Ctrl+Q closes; the Closing handler saves, then this test's handler keeps the program open
				Main.Closing += KeepOpen;
				TestApp.Call(Main, "ProcessKeyUp", Main, new KeyEventArgs(Keys.Control | Keys.Q));
				Assert.True(Main.Visible);
			});
		} finally {
			Main.Closing -= KeepOpen;
			App.Settings.RPNMode = false;
		}
		// Saved lines are tab-separated. Memory 1 starts with its index, and the sixth stack line
		// starts with 6 and holds the 12 that was in X.
		Assert.True(File.Exists(DataFile("Settings")) && File.Exists(DataFile("Tabs")));
		Assert.StartsWith("1\tNumber\tDEC\t12\t", File.ReadAllText(DataFile("Memory.txt")));
		Assert.Contains("\tNumber\tDEC\t12\t", File.ReadAllText(DataFile("Tape.txt")));
		string[] stack = File.ReadAllLines(DataFile("Stack.txt"));
		Assert.Equal(6, stack.Length);
		Assert.StartsWith("6\tNumber\tDEC\t12\t", stack[5]);
		Assert.True(File.Exists(solverFile));
		// read back as at the next start
		TestApp.Run(() => {
			// ClearValues runs first, so the six values and the 12 in X found after ReadStack come
			// from Stack.txt.
			App.ClearValues();
			TestApp.Call(Main, "ReadStack");
			Assert.Equal(6, App.stackValues.Count);
			Assert.Equal(12, ((CalcImageDisplay)TestApp.Field(Main, "displayMain")).XValue.SIValue);
		});
	}
}
