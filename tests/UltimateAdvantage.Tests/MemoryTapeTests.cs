/*
 * Drives the main form's memory slots and tape through its private handlers and list boxes,
 * reached by name through TestApp, and compares stored values as value-and-symbol text. xUnit
 * builds a new instance per test, so the constructor runs TestApp.Start before every test. Values
 * reach X through Enter or go straight into a slot with CopyValues. They then move through the
 * memory keys, the Memory and Tape tab keypads, the context menus and the clipboard. The last
 * tests write Memory.txt and Tape.txt under the settings path, read them back and delete them.
 */
using System;
using System.IO;
using System.Windows.Forms;
using FenveVo;
using FenveVo.Controls;
using FenveVo.Enums;
using Xunit;

public class MemoryTapeTests
{
	public MemoryTapeTests() { TestApp.Start(); }

	static object M { get { return TestApp.Main; } }
	static DimensionalValueListBox Memory { get { return (DimensionalValueListBox)TestApp.Field(M, "memoryDVList"); } }
	static DimensionalValueListBox Tape { get { return (DimensionalValueListBox)TestApp.Field(M, "tapeDVList"); } }
	static DimensionalValue X { get { return App.MainDisplay.XValue; } }
	static void Key(KeyCommands kc) { TestApp.Call(M, "ProcessKeyCommand", kc, 0, 0); }
	static void Digit(int keyValue) { TestApp.Call(M, "ProcessKey", keyValue, false); }
	static void Pad(string handler, KeyCommands kc) { TestApp.Call(M, handler, null, new ImageKeypadEventArgs(kc, 0, 0)); }
	/// <summary>
	/// Switches the main tab by setting the tabs control's SelectedTab property through reflection,
	/// passing the MainTabTypes value.
	/// </summary>
	static void Tab(MainTabTypes t) { object tabs = TestApp.Field(M, "tabs"); tabs.GetType().GetProperty("SelectedTab").SetValue(tabs, t); }
	static DimensionalValue Slot(int i) { return (DimensionalValue)Memory.Items[i]; }
	/// <summary>
	/// An empty slot has no UnitDefinition and shows as ""; any other value is given in its own
	/// units with its symbol, such as "5 ft".
	/// </summary>
	static string Shown(DimensionalValue dv) { return dv.UnitDefinition == null ? "" : dv.CurrentValue + " " + dv.UnitDefinition.Symbol; }
	static void Enter(int value, string unit)
	{
		Key(KeyCommands.KeyClearC);
		// value must be 0 to 9 because it is added to Key0.
		Key(KeyCommands.Key0 + value);
		// The unit is set after the digit, so 5 becomes 5 ft rather than a converted value.
		X.SetUnitsForCurrentValue(App.UnitDefinitions[unit]);
	}
	static void ClearMemory() { Tab(MainTabTypes.Memory); TestApp.Call(M, "ClearMemoryValues"); }
	/// <summary>The memory list as the program builds it at its start: empty slots, then Memory.txt read into them.</summary>
	static void ReadMemory() { Memory.Items.Clear(); TestApp.Call(M, "ClearMemoryValues"); }
	static void ClearTape() { Tape.Items.Clear(); }
	/// <summary>
	/// Builds the file path with a backslash separator.
	/// </summary>
	static string Path(string name) { return App.ApplicationSettingsPath + "\\" + name; }

	[Fact]
	public void MemoryKeysStoreAddSubtractAndRecallTheSlotOfTheDigit()
	{
		TestApp.Run(() => {
			ClearMemory();
			Tab(MainTabTypes.Keypad);
			Enter(5, "ft");
			// Memory followed by digit 3 stores X in slot 3, at list index 2, and closes the
			// popup.
			Key(KeyCommands.KeyMemory);
			Digit(51);	// 3
			Assert.False((bool)TestApp.Field(M, "popupVisible"));
			Assert.Equal("5 ft", Shown(Slot(2)));
			Enter(2, "ft");
			Key(KeyCommands.KeyMemoryPlus);
			// Key code 99 is numpad 3 and selects the same slot: 5 + 2 = 7 ft.
			Digit(99);	// num 3
			Assert.Equal("7 ft", Shown(Slot(2)));
			Enter(1, "ft");
			Key(KeyCommands.KeyMemorySubtract);
			// Picking index 2 on the memory list pad works in place of a digit: 7 − 1 = 6 ft.
			TestApp.Call(M, "memoryListPad_ListItemPressed", null, new ListImagePadEventArgs(2));
			Assert.Equal("6 ft", Shown(Slot(2)));
			Enter(4, "in");
			Key(KeyCommands.KeyMemory);
			// Key code 48 is 0, which selects the tenth slot, index 9.
			Digit(48);	// 0: the tenth slot
			Assert.Equal("4 in", Shown(Slot(9)));
			Key(KeyCommands.KeyClearC);
			Key(KeyCommands.KeyRecall);
			Digit(51);
			Assert.Equal("6 ft", Shown(X));
		});
	}

	[Fact]
	public void MemoryTabRecallsConvertsAndClearsOneOrAll()
	{
		TestApp.Run(() => {
			ClearMemory();
			// CopyValues takes SI values, so 0.3048 m shows as 1 ft.
			Slot(0).CopyValues(new DimensionalValue(0.3048, App.UnitDefinitions["ft"], false));
			Slot(1).CopyValues(new DimensionalValue(2, App.UnitDefinitions["m"], false));
			Memory.SelectedIndex = 0;
			Key(KeyCommands.KeyClearC);
			Pad("memoryKeypad_KeypadKeyPressed", KeyCommands.KeyRecall);
			Assert.Equal("1 ft", Shown(X));
			// Picking "in" converts the selected slot in place: 1 ft = 12 in.
			Pad("memoryKeypad_KeypadKeyPressed", KeyCommands.KeyConvertUnits);
			SuperscriptListBox units = (SuperscriptListBox)TestApp.Field(M, "unitsListBox");
			units.SelectedIndex = units.Items.IndexOf("in");
			Assert.Equal("12 in", Shown(Slot(0)));
			App.Settings.ConfirmClears = true;
		});
		// With ConfirmClears on, Yes clears only the selected slot 0 and keeps slot 1.
		Assert.Equal("Confirm Memory Clear|", TestApp.RunAnswering(() => Pad("memoryKeypad_KeypadKeyPressed", KeyCommands.KeyClear), (int)QuestionActions.Yes));
		TestApp.Run(() => { Assert.Equal("", Shown(Slot(0))); Assert.Equal("2 m", Shown(Slot(1))); });
		// Cancel clears nothing.
		TestApp.RunAnswering(() => Pad("memoryKeypad_KeypadKeyPressed", KeyCommands.KeyClear), (int)QuestionActions.Cancel);
		TestApp.Run(() => Assert.Equal("2 m", Shown(Slot(1))));
		// No empties every slot, but ten empty slots stay in the list.
		TestApp.RunAnswering(() => Pad("memoryKeypad_KeypadKeyPressed", KeyCommands.KeyClear), (int)QuestionActions.No);
		TestApp.Run(() => {
			Assert.Equal("", Shown(Slot(1)));
			Assert.Equal(10, Memory.Items.Count);
			Slot(4).CopyValues(new DimensionalValue(1, App.UnitDefinitions["m"], false));
			App.Settings.ConfirmClears = false;
			// With ConfirmClears off, the clear runs without a question box.
			Pad("memoryKeypad_KeypadKeyPressed", KeyCommands.KeyClear);
			App.Settings.ConfirmClears = true;
			Assert.Equal("", Shown(Slot(4)));
		});
	}

	[Fact]
	public void TapeTakesOperandsAndResultsAndItsTabRecallsConvertsAndClears()
	{
		TestApp.Run(() => {
			Tab(MainTabTypes.Keypad);
			App.Settings.AppendToTopOfTape = true;
			Enter(3, "ft");
			// The tape is emptied after 3 ft is entered, so its entries come only from + and =:
			// the operands 3 ft and 4 ft, and the result 7 ft.
			ClearTape();
			Key(KeyCommands.KeyAdd);
			Key(KeyCommands.Key4);
			X.SetUnitsForCurrentValue(App.UnitDefinitions["ft"]);
			Key(KeyCommands.KeyEqual);
			// With AppendToTopOfTape set, the newest entry sits at index 0.
			Assert.Equal("7 ft|4 ft|3 ft", string.Join("|", new[] { Shown((DimensionalValue)Tape.Items[0]), Shown((DimensionalValue)Tape.Items[1]), Shown((DimensionalValue)Tape.Items[2]) }));
			Tab(MainTabTypes.Estimator);
			Tab(MainTabTypes.Tape);
			// Passing through the Estimator tab and then opening Tape must leave the estimator
			// control hidden.
			Assert.False(((Control)TestApp.Field(M, "estimatorControl")).Visible);
			Tape.SelectedIndex = 1;
			Key(KeyCommands.KeyClearC);
			Pad("tapeKeypad_KeypadKeyPressed", KeyCommands.KeyRecall);
			Assert.Equal("4 ft", Shown(X));
			Pad("tapeKeypad_KeypadKeyPressed", KeyCommands.KeyConvertUnits);
			SuperscriptListBox units = (SuperscriptListBox)TestApp.Field(M, "unitsListBox");
			units.SelectedIndex = units.Items.IndexOf("in");
			// Conversion changes the selected tape entry in place: 4 ft = 48 in.
			Assert.Equal("48 in", Shown((DimensionalValue)Tape.SelectedItem));
			App.Settings.ConfirmClears = true;
		});
		int count = TestApp.Run(() => Tape.Items.Count);
		// Yes removes one entry; No below removes them all.
		Assert.Equal("Confirm Tape Clear|", TestApp.RunAnswering(() => Pad("tapeKeypad_KeypadKeyPressed", KeyCommands.KeyClear), (int)QuestionActions.Yes));
		TestApp.Run(() => Assert.Equal(count - 1, Tape.Items.Count));
		TestApp.RunAnswering(() => Pad("tapeKeypad_KeypadKeyPressed", KeyCommands.KeyClear), (int)QuestionActions.No);
		TestApp.Run(() => Assert.Equal(0, Tape.Items.Count));
	}

	[Fact]
	public void TapeKeepsFiftyWithTheNewestAtTheEndSet()
	{
		TestApp.Run(() => {
			foreach (bool top in new[] { true, false }) {
				App.Settings.AppendToTopOfTape = top;
				ClearTape();
				// 52 values go into a tape that holds 50, so 1 and 2 are dropped; 52 is the newest
				// entry and 3 the oldest, at index 0 or 49 depending on the setting.
				for (int i = 1; i <= 52; i++)
					TestApp.Call(M, "AddValueToTape", new DimensionalValue(i, App.UnitDefinitions["m"], false));
				Assert.Equal(50, Tape.Items.Count);
				Assert.Equal(52d, ((DimensionalValue)Tape.Items[top ? 0 : 49]).SIValue);
				Assert.Equal(3d, ((DimensionalValue)Tape.Items[top ? 49 : 0]).SIValue);
			}
			App.Settings.AppendToTopOfTape = true;
		});
	}

	[Fact]
	public void CopyAndPasteCarryTheValueWithItsUnitAndRefusePlainText()
	{
		TestApp.Run(() => {
			CalcImageDisplay display = App.MainDisplay;
			Menu.MenuItemCollection displayMenu = display.ContextMenu.MenuItems, listMenu = Memory.ContextMenu.MenuItems;
			ClearMemory();
			Tab(MainTabTypes.Keypad);
			Enter(6, "ft");
			// menu_Popup is called directly so that the menu items' enabled state is set before
			// PerformClick.
			TestApp.Call(display, "menu_Popup", display.ContextMenu, EventArgs.Empty);
			displayMenu[(int)MainDisplayDVContextMenuItem.Copy].PerformClick();
			// Copy puts the value and its unit on the clipboard as text: 6 ft, with optional
			// decimals.
			Assert.Matches(@"^6(\.0+)? ft$", Clipboard.GetText());
			Tab(MainTabTypes.Memory);
			Memory.SelectedIndex = 1;
			TestApp.Call(Memory, "menu_Popup", Memory.ContextMenu, EventArgs.Empty);
			Assert.True(listMenu[(int)DVContextMenuItem.Paste].Enabled);
			listMenu[(int)DVContextMenuItem.Paste].PerformClick();
			Assert.Equal("6 ft", Shown(Slot(1)));
			Slot(2).CopyValues(new DimensionalValue(0.5, App.UnitDefinitions["m"], false));
			Memory.SelectedIndex = 2;
			// Copying slot 2 and pasting into X replaces both X's value and its unit with 0.5 m.
			listMenu[(int)DVContextMenuItem.Copy].PerformClick();
			Enter(9, "in");
			TestApp.Call(display, "menu_Popup", display.ContextMenu, EventArgs.Empty);
			displayMenu[(int)MainDisplayDVContextMenuItem.Paste].PerformClick();
			Assert.Equal("0.5 m", Shown(X));

			// Plain text from SetText leaves Paste disabled, and clicking it anyway leaves X at 9
			// in.
			Clipboard.SetText("12 ft");
			Enter(9, "in");
			TestApp.Call(display, "menu_Popup", display.ContextMenu, EventArgs.Empty);
			Assert.False(displayMenu[(int)MainDisplayDVContextMenuItem.Paste].Enabled);
			displayMenu[(int)MainDisplayDVContextMenuItem.Paste].PerformClick();
			Assert.Equal("9 in", Shown(X));
		});
	}

	[Fact]
	public void MemoryAndTapeComeBackFromTheirFiles()
	{
		TestApp.Run(() => {
			ClearMemory();
			// The saved slot has denominator 8 and DisplayAsDecimal false, and the asserts after
			// reading check that both come back from the file.
			Slot(3).CopyValues(new DimensionalValue(0.3048, App.UnitDefinitions["ft"], false, 8, false));
			TestApp.Call(M, "SaveMemory");
			ReadMemory();
			Assert.Equal("1 ft", Shown(Slot(3)));
			Assert.Equal(8, Slot(3).fractionDenominator);
			Assert.False(Slot(3).DisplayAsDecimal);
			Assert.Equal("", Shown(Slot(0)));
			foreach (bool top in new[] { true, false }) {
				App.Settings.AppendToTopOfTape = top;
				ClearTape();
				TestApp.Call(M, "AddValueToTape", new DimensionalValue(1, App.UnitDefinitions["m"], false));
				TestApp.Call(M, "AddValueToTape", new DimensionalValue(0.0254, App.UnitDefinitions["in"], false));
				TestApp.Call(M, "SaveTape");
				ClearTape();
				TestApp.Call(M, "ReadTape");
				Assert.Equal(top, App.Settings.AppendToTopOfTape);
				// With top set, the newer 1 in entry is first.
				Assert.Equal(top ? "1 in|1 m" : "1 m|1 in", Shown((DimensionalValue)Tape.Items[0]) + "|" + Shown((DimensionalValue)Tape.Items[1]));
			}
			App.Settings.AppendToTopOfTape = true;
			File.Delete(Path("Memory.txt"));
			File.Delete(Path("Tape.txt"));
		});
	}

	[Fact]
	public void ListsReadTabCommaAndOldFourColumnRows()
	{
		// Separators can be tabs or commas, with six or four columns. The six-column rows hold SI
		// values, so 0.6096 m becomes 2 ft. The four-column rows hold the value in the row's own
		// unit, so 5 in stays 5 in. The Other/x row is not loaded.
		string rows = "1\tLength\tft\t0.6096\t16\tTrue\n" + "2,Length,m,3,16,True\n" + "3\tLength\tin\t5\n" + "4,Length,yd,2\n" + "5\tOther\tx\t1\t16\tTrue\n";
		TestApp.Run(() => {
			File.WriteAllText(Path("Memory.txt"), rows);
			File.WriteAllText(Path("Tape.txt"), rows);
			ClearTape();
			App.Settings.AppendToTopOfTape = true;
			ReadMemory();
			TestApp.Call(M, "ReadTape");
			// The files are deleted before the asserts, so a failing assert leaves no file behind.
			File.Delete(Path("Memory.txt"));
			File.Delete(Path("Tape.txt"));
			string[] expected = { "2 ft", "3 m", "5 in", "2 yd" };
			for (int i = 0; i < 4; i++) {
				Assert.Equal(expected[i], Shown(Slot(i)));
				Assert.Equal(expected[i], Shown((DimensionalValue)Tape.Items[i]));
			}
			Assert.Equal("", Shown(Slot(4)));
			Assert.Equal(4, Tape.Items.Count);
		});
	}
}
