/*
 * Tests the program's start-up and its main tab strip against the one program TestApp starts.
 * StartTests only reads the flags TestApp records during that start. MainTabsTests run their steps
 * on the UI thread through TestApp.Run and reach private fields and methods by reflection. Taps
 * are simulated by calling OnMouseDown with coordinates, then Application.DoEvents processes the
 * queued messages so the popup's state is current before the asserts.
 */
using System.Reflection;
using System.Windows.Forms;
using FenveVo.Enums;
using Xunit;

public class StartTests
{
	[Fact]
	public void ProgramStartsUnregisteredAndEvaluateLeavesTheCalculator()
	{
		TestApp.Start();
		Assert.True(TestApp.RegisterPanelShown);
		Assert.True(TestApp.CalculatorShown);
	}
}

public class MainTabsTests
{
	/// <summary>A tap on the arrow at the right of the main tabs: the popup of the other tabs.</summary>
	static Form OpenPopup(Control tabs)
	{
		// The arrow's x is visibleTabCount tabs of 29 pixels each, plus 5 into the arrow; with 4
		// visible tabs the tap lands at x = 121, y = 5.
		int arrow = (byte)TestApp.Field(tabs, "visibleTabCount") * 29 + 5;
		TestApp.Call(tabs, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, arrow, 5, 0));
		Application.DoEvents();
		return (Form)TestApp.Field(tabs, "popupMenuForm");
	}

	[Fact]
	public void TabPopupClosedWithEscapeLeavesTheProgramRunning()
	{
		TestApp.Start();
		TestApp.Run(() => {
			Control tabs = (Control)TestApp.Field(TestApp.Main, "tabs");
			Form popup = OpenPopup(tabs);
			Assert.True(popup.Visible);
			// The popup must open directly above the tab strip: its top is the strip's screen top
			// minus the popup's height.
			Assert.Equal(tabs.RectangleToScreen(tabs.ClientRectangle).Top - popup.Height, popup.Top);
			TestApp.Call(popup, "OnKeyDown", new KeyEventArgs(Keys.Escape));
			Application.DoEvents();
			Assert.False(popup.Visible);
		});
		// Checks after the popup closed that Escape did not also close the main form.
		Assert.True(TestApp.Run(() => TestApp.Main.Visible));
	}

	[Fact]
	public void TabPopupsFirstItemShowsItsTab()
	{
		TestApp.Start();
		TestApp.Run(() => {
			Control tabs = (Control)TestApp.Field(TestApp.Main, "tabs");
			PropertyInfo selected = tabs.GetType().GetProperty("SelectedTab");
			selected.SetValue(tabs, MainTabTypes.Keypad);
			int last = (byte)TestApp.Field(tabs, "visibleTabCount") - 1;
			// The popup's first item is expected to be the tab type at index visibleTabCount - 1
			// of tabTypes.
			MainTabTypes first = ((MainTabTypes[])TestApp.Field(tabs, "tabTypes"))[last];
			TestApp.Call(OpenPopup(tabs), "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 5, 2, 0));
			Application.DoEvents();
			Assert.Equal(first, selected.GetValue(tabs));
			// Keypad is selected again because every test shares the one running program.
			selected.SetValue(tabs, MainTabTypes.Keypad);
		});
	}
}
