/*
 * Timers panel with a tab strip that switches between two stopwatches and two countdown timers.
 * All four are created once and then shown or hidden. OnResize lays out only the visible pair: it
 * stacks them under the tabs and adds a vertical scroll bar when they don't fit, and scrolling
 * moves them up by the scroll value. Conversion requests from stopwatch laps are stored for
 * SelectedDVObject and passed on through ConvertValue. FormatAndSave writes both stopwatches'
 * laps.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using FenveVo.Enums;

namespace FenveVo.Controls
{
	public class dummyTimers
	{
		public dummyTimers() { }
	}

	/// <summary>
	/// Summary description for ucTimers.
	/// </summary>
	public class Timers : System.Windows.Forms.Control
	{
		/// <summary>
		/// Width kept free on the right edge for the scroll bar.
		/// </summary>
		protected const int scrollbarWidth = 13;
		/// <summary>
		/// Picks which pair OnResize, scrolling and UpdateTabs work on. It starts on the stopwatch
		/// tab, which is why the countdown timers start hidden.
		/// </summary>
		int selectedTab = (int)TimersTabs.Stopwatch;
		/// <summary>
		/// Sender of the last conversion request passed on.
		/// </summary>
		DimensionalValue dvSelected;

		private event EventHandler convertValue;
		public event EventHandler ConvertValue { add { convertValue += value; } remove { convertValue -= value; } }

		Stopwatch stopwatch1;
		Stopwatch stopwatch2;
		CountdownTimer countdownTimer1;
		CountdownTimer countdownTimer2;

		CalcImageTabs tabs;
		protected System.Windows.Forms.VScrollBar scrollBar;

		//===============================================================================
		// Constructor
		//===============================================================================
		public Timers() {
			tabs = new CalcImageTabs(this, TabTypes.Timers, 0, 0, 2, 66, true, (int)TimersTabs.Stopwatch);
			tabs.MouseDown += new MouseEventHandler(tabs_MouseDown);
			this.Controls.Add(tabs);

			stopwatch1 = new Stopwatch(new Rectangle(2, tabs.Bottom + 2, 236, 120), "Stopwatch 1");
			stopwatch1.ConvertValue += new EventHandler(stopwatch_ConvertValue);
			Controls.Add(stopwatch1);
			// Stacked below the first stopwatch: y = tabs.Bottom + 120 + 4, leaving a 2 px gap.
			stopwatch2 = new Stopwatch(new Rectangle(2, tabs.Bottom + stopwatch1.Height + 4, 236, 120), "Stopwatch 2");
			stopwatch2.ConvertValue += new EventHandler(stopwatch_ConvertValue);
			Controls.Add(stopwatch2);
			countdownTimer1 = new CountdownTimer(new Rectangle(2, tabs.Bottom + 2, 236, 52), "Countdown Timer 1");
			Controls.Add(countdownTimer1);
			countdownTimer2 = new CountdownTimer(new Rectangle(2, tabs.Bottom + countdownTimer1.Height + 4, 236, 52), "Countdown Timer 2");
			Controls.Add(countdownTimer2);
			countdownTimer1.Visible = false;
			countdownTimer2.Visible = false;

			BackColor = Color.White;
		}

		public DimensionalValue SelectedDVObject { get { return dvSelected; } }

		//--------------------------------------------------------------------------------
		// OnResize
		//--------------------------------------------------------------------------------
		protected override void OnResize(EventArgs e) {
			bool useScrollBar;

			if( selectedTab == (int)TimersTabs.Stopwatch) {
				// Scrolls when two panels plus 6 px of gaps exceed the height below the tabs. For
				// example, two 120 px stopwatches need 246 px.
				useScrollBar = ((stopwatch1.Height * 2 + 6 > Height - tabs.Height)? true : false);
			} else {
				useScrollBar = ((countdownTimer1.Height * 2 + 6 > Height - tabs.Height)? true : false);
			}

			if( useScrollBar ) {
				if( scrollBar == null ) {
					scrollBar = new VScrollBar();
					scrollBar.Minimum = 0;
					if( selectedTab == (int)TimersTabs.Stopwatch) {
						// For example, with Height 200 and tabs.Bottom 30: 240-200+30+50 = 120.
						// With LargeChange 40, Value can then reach 120-40+1 = 81.
						scrollBar.Maximum = stopwatch1.Height * 2 - Height + tabs.Bottom + 50;
					} else {
						scrollBar.Maximum = countdownTimer1.Height * 2 - Height + tabs.Bottom + 50;
					}
					scrollBar.Value = 0;
					scrollBar.LargeChange = 40;
					scrollBar.SmallChange = 10;
					scrollBar.Bounds = new Rectangle(Width - scrollbarWidth, tabs.Bottom + 1, scrollbarWidth, Height - tabs.Bottom);
					scrollBar.Visible = true;
					scrollBar.ValueChanged += new EventHandler(scrollBar_ValueChanged);

					Controls.Add(scrollBar);
				} else {
					scrollBar.Height = Height - tabs.Bottom;
					// Value may already be 0, in which case no ValueChanged is raised, so the
					// handler is called directly to position the panels.
					scrollBar.Value = 0;
					if( selectedTab == (int)TimersTabs.Stopwatch) {
						scrollBar.Maximum = stopwatch1.Height * 2 - Height + tabs.Bottom + 50;
					} else {
						scrollBar.Maximum = countdownTimer1.Height * 2 - Height + tabs.Bottom + 50;
					}
					scrollBar.Visible = true;
					scrollBar_ValueChanged(scrollBar, EventArgs.Empty);
				}
				// Keeps the bar on the right edge after a width change.
				scrollBar.Left = Width - scrollbarWidth;
			} else {
				if( scrollBar != null ) {
					// No scroll needed, so the panels go back to their unscrolled places.
					scrollBar.Value = 0;
					scrollBar.Visible = false;
				}

				if( selectedTab == (int)TimersTabs.Stopwatch) {
					stopwatch1.Top = tabs.Bottom + 2;
					stopwatch2.Top = stopwatch1.Bottom + 2;
				} else {
					countdownTimer1.Top = tabs.Bottom + 2;
					countdownTimer2.Top = countdownTimer1.Bottom + 2;
				}
			}

			// 2 px margins on each side, less the scroll bar width when one is shown.
			int width = Width - 4;
			if( useScrollBar ) width -= scrollbarWidth;

			if( selectedTab == (int)TimersTabs.Stopwatch ) {
				stopwatch1.Width = width;
				stopwatch2.Width = width;
			} else {
				countdownTimer1.Width = width;
				countdownTimer2.Width = width;
			}

			base.OnResize (e);
		}

		//--------------------------------------------------------------------------------
		// scrollBar_ValueChanged
		//--------------------------------------------------------------------------------
		protected virtual void scrollBar_ValueChanged(object sender, EventArgs e) {
			if( selectedTab == (int)TimersTabs.Stopwatch) {
				// Moves the first panel up by the scroll value; the second always follows 2 px
				// below it.
				stopwatch1.Top = tabs.Bottom + 2 - scrollBar.Value;
				stopwatch2.Top = stopwatch1.Bottom + 2;
			} else {
				countdownTimer1.Top = tabs.Bottom + 2 - scrollBar.Value;
				countdownTimer2.Top = countdownTimer1.Bottom + 2;
			}
		}

		//--------------------------------------------------------------------------------
		// tabs_MouseDown
		//--------------------------------------------------------------------------------
		private void tabs_MouseDown(object sender, MouseEventArgs e) {
			App.KeyClick();

			// Reads the tab that the strip now has selected.
			selectedTab = tabs.SelectedTab;
			UpdateTabs();
		}

		//--------------------------------------------------------------------------------
		// UpdateTabs
		//--------------------------------------------------------------------------------
		private void UpdateTabs() {
			if( selectedTab == (int)TimersTabs.Stopwatch) {
				countdownTimer1.Visible = false;
				countdownTimer2.Visible = false;
				stopwatch1.Visible = true;
				stopwatch2.Visible = true;
			} else {
				stopwatch1.Visible = false;
				stopwatch2.Visible = false;
				countdownTimer1.Visible = true;
				countdownTimer2.Visible = true;
			}

			// Only the visible pair is laid out, so the newly shown pair gets its positions and
			// widths here.
			OnResize(new EventArgs());
		}

		private void stopwatch_ConvertValue(object sender, EventArgs e) {
			if( convertValue != null ) {
				// The sender is stored only when a handler is attached. It comes through Stopwatch
				// from its lap list.
				dvSelected = (DimensionalValue)sender;
				convertValue(sender, e);
			}
		}

		//--------------------------------------------------------------------------------
		// UpdateFormats
		//----------------------------------------------------------------------------
		public void UpdateFormats() {
			// All four are reformatted, hidden ones too, so they are current when shown.
			stopwatch1.UpdateFormats();
			stopwatch1.Refresh();
			stopwatch2.UpdateFormats();
			stopwatch2.Refresh();
			countdownTimer1.UpdateFormats();
			countdownTimer1.Refresh();
			countdownTimer2.UpdateFormats();
			countdownTimer2.Refresh();
		}

		/// <summary>
		/// Writes a heading before each stopwatch's laps. An error ends the output silently.
		/// </summary>
		public void FormatAndSave(StreamWriter sw) {
			try {
				sw.WriteLine("Stop Watch 1 Laps:");
				stopwatch1.FormatAndSave(sw);
				sw.WriteLine("Stop Watch 2 Laps:");
				stopwatch2.FormatAndSave(sw);
			} catch {}
		}
	}
}
