/*
 * Checks the Reference tab: the periodic table, the element lists, the constants and their groups,
 * recalling a value with its unit into X, the recent list and the details form. A tap is sent as
 * OnMouseDown and then OnMouseUp at a point a few pixels inside a button's rectangle or a table
 * cell. A group change sets the dropdown's index and calls its SelectedIndexChanged handler by
 * name. Recalled values and units are read back from App.MainDisplay's X value.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using FenveVo;
using FenveVo.Controls;
using FenveVo.Enums;
using FenveVo.Forms;
using Xunit;

public class ReferencesTests
{
	// The Reference main tab, on its own tab 0 (elements), 1 (constants) or 2 (recent), as the user taps them
	static References Open(int tab)
	{
		// Opens the Reference main tab through TestApp.OpenTab and returns the control held in the
		// referencesControl field.
		return TestApp.OpenTab<References>(MainTabTypes.Reference, "referencesControl", tab);
	}

	// Picks a group in the dropdown of the elements or of the constants and returns the list shown
	static IList Show(References r, string dropdown, int group)
	{
		((OwnerDrawnList)TestApp.Field(r, dropdown)).SelectedIndex = group;
		// The change handler is called by name after the index is set. The list read back is
		// chosen by the dropdown's name: lstElements for cboElementGroups, and lstConstants for
		// any other dropdown.
		TestApp.Call(r, dropdown + "_SelectedIndexChanged", r, EventArgs.Empty);
		return ((ReferenceValueListBox)TestApp.Field(r, dropdown == "cboElementGroups" ? "lstElements" : "lstConstants")).Items;
	}

	static void Tap(Control c, int x, int y)
	{
		// One left click at (x, y). The same args go to both down and up, so the press and the
		// release fall on the same point.
		MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
		TestApp.Call(c, "OnMouseDown", e);
		TestApp.Call(c, "OnMouseUp", e);
	}

	static void Tap(References r, string button)
	{
		Rectangle b = (Rectangle)TestApp.Field(r, button);
		// The button is a Rectangle field. A point 5 pixels in from its top-left corner lies
		// inside any button wider and taller than 5.
		Tap(r, b.X + 5, b.Y + 5);
	}

	static void TapCell(References r, int row, int column)
	{
		// Cells are taken as 41 pixels wide and 16 high, so row 2, column 3 is tapped at (128,
		// 37).
		Tap((Control)TestApp.Field(r, "periodicTable"), column * 41 + 5, row * 16 + 5);
	}

	static void AssertX(double value, string units)
	{
		// The value is compared in the unit shown, to 9 decimal places, and the unit symbol must
		// match exactly.
		Assert.Equal(value, App.MainDisplay.XValue.CurrentValue, 9);
		Assert.Equal(units, App.MainDisplay.XValue.UnitDefinition.Symbol);
	}

	[Fact]
	public void PeriodicTableAndElementListsShowEachElementOnce()
	{
		TestApp.Start();
		TestApp.Run(() => {
			References r = Open(0);
			Show(r, "cboElementGroups", (int)ElementGroups.PeriodicTable);
			PeriodicTable table = (PeriodicTable)TestApp.Field(r, "periodicTable");
			Assert.True(table.Visible);
			// Only items with an AtomicNumber above 0 are tapped. Each tap must select that
			// element, and 118 such items are expected.
			int count = 0;
			foreach (Elements.Element e in Elements.Items)
				if (e.AtomicNumber > 0) {
					TapCell(r, e.Row, e.Column);
					Assert.Equal(e.Name, table.SelectedElement.Name);
					count++;
				}
			Assert.Equal(118, count);
			TapCell(r, 0, 0);
			Assert.Equal("H", table.SelectedElement.Symbol);

			IList alpha = Show(r, "cboElementGroups", (int)ElementGroups.AllAlpha);
			Assert.Equal(118, alpha.Count);
			// Names must strictly increase under ordinal comparison, which also rules out
			// duplicates.
			for (int i = 1; i < alpha.Count; i++)
				Assert.True(string.CompareOrdinal(((Elements.Element)alpha[i - 1]).Name, ((Elements.Element)alpha[i]).Name) < 0);

			IList numeric = Show(r, "cboElementGroups", (int)ElementGroups.AllNumeric);
			Assert.Equal(118, numeric.Count);
			// The numeric list must run from 1 to 118 with no gaps.
			for (int i = 0; i < numeric.Count; i++)
				Assert.Equal(i + 1, ((Elements.Element)numeric[i]).AtomicNumber);

			// Each group from AlkaliMetals to Other must be nonempty and list only its own
			// elements, and the group counts must sum to 118.
			int inGroups = 0;
			for (int g = (int)ElementGroups.AlkaliMetals; g <= (int)ElementGroups.Other; g++) {
				IList list = Show(r, "cboElementGroups", g);
				Assert.NotEmpty(list);
				foreach (Elements.Element e in list)
					Assert.Equal((ElementGroups)g, e.ElementGroup);
				inGroups += list.Count;
			}
			Assert.Equal(118, inGroups);
		});
	}

	[Fact]
	public void ConstantsListAllAndByGroup()
	{
		TestApp.Start();
		TestApp.Run(() => {
			References r = Open(1);
			ArrayList all = new ArrayList(Show(r, "cboConstantGroups", (int)ConstantGroups.All));
			// The All list is one shorter than the constants' Items array; the test that reads
			// every value also drops Items[0].
			Assert.Equal(((Constants)TestApp.Field(r, "constants")).Items.Length - 1, all.Count);
			Assert.Equal("Speed of light in vacuum", ((Constants.Constant)all[0]).Name);
			int inGroups = 0;
			// Groups 1 to XrayValues must together hold exactly as many constants as All.
			for (int g = 1; g <= (int)ConstantGroups.XrayValues; g++) {
				IList list = Show(r, "cboConstantGroups", g);
				Assert.NotEmpty(list);
				foreach (Constants.Constant c in list)
					Assert.Equal((ConstantGroups)g, c.Group);
				inGroups += list.Count;
			}
			Assert.Equal(all.Count, inGroups);
		});
	}

	[Fact]
	public void RecallPutsTheValueWithItsUnitIntoX()
	{
		TestApp.Start();
		TestApp.Run(() => {
			References r = Open(0);
			Show(r, "cboElementGroups", (int)ElementGroups.PeriodicTable);
			// Hydrogen's weight is recalled first, then the first constant of the Universal group.
			TapCell(r, 0, 0);
			Tap(r, "recRecall");
			AssertX(1.008, "gram/mol");

			Open(1);
			Show(r, "cboConstantGroups", (int)ConstantGroups.Universal);
			Tap(r, "recRecall");
			AssertX(299792458, "m/s");

			// with a comma for the decimal separator
			System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try {
				((ReferenceValueListBox)TestApp.Field(r, "lstConstants")).SelectedIndex = 3;
				Tap(r, "recRecall");
				AssertX(376.730313668, "Ω");
				// Back on the elements tab, the hydrogen already selected is recalled again under
				// the comma culture.
				Open(0);
				Tap(r, "recRecall");
				AssertX(1.008, "gram/mol");
			} finally {
				System.Threading.Thread.CurrentThread.CurrentCulture = culture;
			}
		});
	}

	[Fact]
	public void RecentKeepsTheLast20RecalledNewestFirst()
	{
		TestApp.Start();
		TestApp.Run(() => {
			References r = Open(1);
			ReferenceValueListBox recent = (ReferenceValueListBox)TestApp.Field(r, "lstRecent");
			recent.Items.Clear();
			ReferenceValueListBox constants = (ReferenceValueListBox)TestApp.Field(r, "lstConstants");
			ArrayList all = new ArrayList(Show(r, "cboConstantGroups", (int)ConstantGroups.All));
			// There are 21 recalls of the first 21 constants, then a second recall of all[20]. The
			// list must keep 20 entries, with all[20] on top and all[1] at the bottom: all[0] fell
			// off, and the repeat added no second entry.
			for (int i = 0; i < 21; i++) {
				constants.SelectedIndex = i;
				Tap(r, "recRecall");
			}
			Tap(r, "recRecall");
			Assert.Equal(20, recent.Items.Count);
			Assert.Equal(all[20], recent.Items[0]);
			Assert.Equal(all[1], recent.Items[19]);

			Open(2);
			// A recall from the recent list must give that constant's value and leave all[20] on
			// top, so the recalled item does not move.
			recent.SelectedIndex = 19;
			Tap(r, "recRecall");
			Assert.Equal(Convert.ToDouble(((Constants.Constant)all[1]).Value), App.MainDisplay.XValue.CurrentValue, 15);
			Assert.Equal(all[20], recent.Items[0]);
		});
	}

	[Fact]
	public void DetailsShowEachPropertyWithItsRecallButtonAndFootnotes()
	{
		TestApp.Start();
		References r = TestApp.Run(() => {
			References refs = Open(0);
			Show(refs, "cboElementGroups", (int)ElementGroups.PeriodicTable);
			TapCell(refs, 0, 0);
			return refs;
		});
		TestApp.RunWithForm<frmReferenceDetails>(() => Tap(r, "recDetails"), f => {
			// Refresh forces a paint before details and recallButtons are read.
			f.Refresh();
			References.ReferenceDetail[] details = (References.ReferenceDetail[])TestApp.Field(f, "details");
			Assert.Equal("Hydrogen", details[0].Text);
			// details[3] is the atomic weight with its unit and a footnote.
			Assert.Equal("1.008 gram/mol", details[3].Text);
			Assert.StartsWith("(m) Modified isotopic", details[3].Notes);
			ArrayList buttons = (ArrayList)TestApp.Field(f, "recallButtons");
			// There must be one recall button for each recallable detail.
			Assert.Equal(Array.FindAll(details, d => d.IsRecallable).Length, buttons.Count);

			// The recall button of the weight, then Escape closes the box
			Rectangle b = (Rectangle)TestApp.Field(buttons[1], "Bounds");
			// The tap lands 3 pixels inside the button's Bounds.
			Tap(f, b.X + 3, b.Y + 3);
			AssertX(1.008, "gram/mol");
			TestApp.Call(f, "OnKeyDown", new KeyEventArgs(Keys.Escape));
			Assert.False(f.Visible);
		});
	}

	[Fact]
	public void EveryReferenceValueReadsInItsUnits()
	{
		TestApp.Start();
		TestApp.Run(() => {
			// Every constant except Items[0] is checked, along with every element whose atomic
			// number is above 0. Each recallable detail's unit must be known to DimensionalMath.
			// Its value, with any square brackets removed, must parse as a double under the
			// current culture.
			ArrayList items = new ArrayList(new Constants().Items);
			items.RemoveAt(0);
			items.AddRange(Array.FindAll(Elements.Items, e => e.AtomicNumber > 0));
			foreach (References.IReferenceItem item in items)
				foreach (References.ReferenceDetail d in item.GetReferenceDetails())
					if (d.IsRecallable) {
						Assert.NotNull(DimensionalMath.GetUnitDefinition(d.GetUnits()));
						Convert.ToDouble(d.GetValue().Replace("[", "").Replace("]", ""));
					}
		});
	}
}
