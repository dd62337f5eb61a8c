/*
 * Runs one stopwatch panel: a keypad for start, lap, stop and reset, a clock drawn in a fixed
 * rectangle, and a list of lap times. Start records StartDateTime and creates a Windows Forms
 * timer whose ticks redraw only the clock area, through a Graphics taken from CreateGraphics. Stop
 * adds the finished run to elapsedTime, and KillTimer disposes both the timer and the Graphics.
 * Whether timer is null is the running flag that key handling, painting and disposal all test.
 * Conversion requests from the lap list are passed on through ConvertValue.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;

using FenveVo.Enums;

namespace FenveVo.Controls {
	/// <summary>
	/// Summary description for ucStopwatch.
	/// </summary>
	public class Stopwatch : System.Windows.Forms.Control
	{
		/// <summary>
		/// Set at each start. While running, the shown time is elapsedTime plus the time since this
		/// moment.
		/// </summary>
		public DateTime	StartDateTime;
		public DateTime	StopDateTime;
		/// <summary>
		/// Sum of all completed start/stop runs. Only the reset key sets it back to zero.
		/// </summary>
		private TimeSpan	elapsedTime;
		/// <summary>
		/// Last value computed by timer_Tick. OnPaint draws it while the timer is running.
		/// </summary>
		private TimeSpan 	displayTime;

		/// <summary>
		/// Backing delegate for ConvertValue. lstLaps_ConvertValue raises it.
		/// </summary>
		private event EventHandler convertValue;
		public event EventHandler ConvertValue { add { convertValue += value; } remove { convertValue -= value; } }
		
		CalcImageKeypad keyPad;
		DimensionalValueListBox lstLaps;
		System.Windows.Forms.Timer timer;

		/// <summary>
		/// Created on start and disposed in KillTimer. Tick drawing uses it, so it must only be
		/// used while timer is non-null.
		/// </summary>
		Graphics graphics;
		/// <summary>
		/// Clock area, 20 high at y=20. OnResize sets its width so it ends 4 px short of the
		/// keypad's left edge, and each tick erases it before drawing.
		/// </summary>
		Rectangle timeRectangle;

		//===============================================================================
		// Constructor
		//===============================================================================
		public Stopwatch(Rectangle bounds, String label) {
			// Bounds is set after the children exist, so the resize it raises can place the keypad
			// and size the clock rectangle and lap list.
			InitializeComponent();
			Bounds = bounds;
			Text = label;
		}

		//===============================================================================
		// InitializeComponent
		//===============================================================================
		private void InitializeComponent() {
			keyPad = new CalcImageKeypad(this, KeypadIndex.Stopwatch, new Rectangle(0, 15, 84, 36));
			
			keyPad.Left = Width - keyPad.Width - 1;
			keyPad.KeypadKeyPressed += new ImageKeypadEventHandler(keyPad_KeypadKeyPressed);
			Controls.Add(keyPad);
			timeRectangle = new Rectangle(4, 20, 0, 20);

			lstLaps = new DimensionalValueListBox();
			lstLaps.BackColor = Color.White;
			lstLaps.Font = new Font("Tahoma", 9F, FontStyle.Regular);
			lstLaps.Bounds = new Rectangle(4, 60, 0, 56);
			lstLaps.ConvertValue += new EventHandler(lstLaps_ConvertValue);
			Controls.Add(lstLaps);
		}

		//--------------------------------------------------------------------------------
		// OnResize
		//---------------------------------------------------------------------------
		protected override void OnResize(EventArgs e) {
			// Skips layout until the children exist. For example, with Width 236 and a keypad 84
			// wide: Left = 236-84-1 = 151, the clock is 147 wide and the list is 228.
			if( keyPad != null ) {
				keyPad.Left = Width - keyPad.Width - 1;
				timeRectangle.Width = keyPad.Left - 4;
				
				lstLaps.Width = Width - 8;
			}
			
			base.OnResize (e);
		}

		//--------------------------------------------------------------------------------
		// KillTimer
		//--------------------------------------------------------------------------------
		private void KillTimer() {
			// Does nothing when the stopwatch is already stopped, so reset and Dispose can call it
			// in any state.
			if( timer != null ) {
				timer.Dispose();
				timer = null;
				if( graphics != null ) {
					graphics.Dispose();
				}
			}
		}

		//--------------------------------------------------------------------------------
		// keyPad_KeypadKeyPressed
		//--------------------------------------------------------------------------------
		private void keyPad_KeypadKeyPressed(object sender, ImageKeypadEventArgs e) {
			App.KeyClick();

			switch( e.KeyCommand ) {
				case KeyCommands.KeyTimerStart:
					// A start while running is ignored, so StartDateTime isn't moved in the middle
					// of a run.
					if( timer == null ) {
						StartDateTime = DateTime.Now;
						graphics = CreateGraphics();
						timer = new System.Windows.Forms.Timer();
						timer.Tick += new EventHandler(timer_Tick);
						timer.Enabled = true;
					}
					break;
				case KeyCommands.KeyTimerLap:
					if( timer != null ) {
						// A lap is the total of earlier runs plus the current run. For example, 90
						// s from earlier runs with 30 s into this run gives 120 seconds, built
						// with the unit definition keyed "hr".
						lstLaps.Items.Add(new DimensionalValue((elapsedTime + (DateTime.Now - StartDateTime)).TotalSeconds,
							App.UnitDefinitions["hr"], false));
						lstLaps.Refresh();
					}
					break;
				case KeyCommands.KeyTimerStop:
					if( timer != null ) {
						StopDateTime = DateTime.Now;
						// Adds this run to the total. For example, runs of 10 s and then 25 s
						// leave elapsedTime at 35 s.
						elapsedTime += StopDateTime - StartDateTime;
						KillTimer();
						// Repaint so OnPaint shows the stopped total with milliseconds.
						Invalidate();
					}
					break;
				case KeyCommands.KeyTimerReset:
					// Reset works whether running or stopped; it stops the timer first.
					KillTimer();
					elapsedTime = TimeSpan.Zero;
					lstLaps.Items.Clear();
					lstLaps.Refresh();
					Invalidate();
					break;
			}
		}

		//--------------------------------------------------------------------------------
		// timer_Tick
		//--------------------------------------------------------------------------------
		private void timer_Tick(object sender, EventArgs e) {
			// Fires at the timer's default Interval, since none is set. The hours come from
			// TotalHours cast to int, so they pass 23. For example, 3725 s shows "1:02:05".
			displayTime = (elapsedTime + (DateTime.Now - StartDateTime));
			
			// The text is drawn over the previous tick's text, so the rectangle is cleared to
			// white first.
			graphics.FillRectangle(App.Brushes.White, timeRectangle);
			graphics.DrawString(
				((int)displayTime.TotalHours).ToString() + ":" +
				displayTime.Minutes.ToString("00") + ":" + displayTime.Seconds.ToString("00"),
				App.Fonts.Bold11, App.Brushes.Black, timeRectangle);
		}

		//--------------------------------------------------------------------------------
		// OnPaint
		//--------------------------------------------------------------------------------
		protected override void OnPaint(PaintEventArgs e) {
			// Draw background
			e.Graphics.FillRectangle(App.Brushes.CaptionBlue, 1, 1, Width - 2, 13);
			// White body below the 13 px caption bar, inside a 1 px margin.
			e.Graphics.FillRectangle(App.Brushes.White, 1, 15, Width - 2, Height - 16);
			e.Graphics.DrawString(Text, App.Fonts.Regular8, App.Brushes.White, 4, 0);
			
			e.Graphics.DrawString("Lap Times", App.Fonts.Regular8, App.Brushes.Black, 4, 45);

			// Draw time
			if( timer == null ) {
				// Stopped: adds App.NumberDecimalSeparator and three-digit milliseconds. For
				// example, 65.25 s gives "0:01:05" + separator + "250".
				e.Graphics.DrawString(
					((int)elapsedTime.TotalHours).ToString() + ":" +
					elapsedTime.Minutes.ToString("00") + ":" + elapsedTime.Seconds.ToString("00") + App.NumberDecimalSeparator +
					elapsedTime.Milliseconds.ToString("000"),
					App.Fonts.Bold11, App.Brushes.Black, 4, 20);
			} else {
				// Running: repaints the last ticked value, without milliseconds.
				e.Graphics.DrawString(
					((int)displayTime.TotalHours).ToString() + ":" +
					displayTime.Minutes.ToString("00") + ":" + displayTime.Seconds.ToString("00"),
					App.Fonts.Bold11, App.Brushes.Black, 4, 20);
			}

			// Draw border for list
			e.Graphics.FillRectangle(App.Brushes.Black, lstLaps.Left - 1, lstLaps.Top - 1, lstLaps.Width + 2, lstLaps.Height + 2);

			// Call base OnPaint
			base.OnPaint (e);
		}

		//--------------------------------------------------------------------------------
		// Dispose
		//--------------------------------------------------------------------------------
		protected override void Dispose( bool disposing ) {
			// Releases the timer and its Graphics before the base control is disposed.
			KillTimer();

			base.Dispose (disposing);
		}

		//--------------------------------------------------------------------------------
		// lstLaps_ConvertValue
		//--------------------------------------------------------------------------------
		private void lstLaps_ConvertValue(object sender, EventArgs e) {
			if( convertValue != null ) {
				// Passes the list's own sender on unchanged, so handlers receive the lap item's
				// sender, not this control.
				convertValue(sender, e);
			}
		}

		//--------------------------------------------------------------------------------
		// UpdateFormats
		//----------------------------------------------------------------------------
		public void UpdateFormats() {
			// Reformats the lap entries, then redraws the list.
			lstLaps.UpdateFormats();
			lstLaps.Refresh();
		}

		/// <summary>
		/// Writes each lap as "  n: text", numbered from 1. A lap that fails to format is skipped,
		/// and any other error ends the output silently.
		/// </summary>
		public void FormatAndSave(StreamWriter sw) {
			try {
				if( lstLaps.Items.Count > 0 ) {
					for( int i = 1; i <= lstLaps.Items.Count; i++ ) {
						try {
							sw.WriteLine("  " + i.ToString() + ": " + DrawValue.CleanupDisplayText((DimensionalValue)lstLaps.Items[i - 1]));
						} catch {}
					}
				}
			} catch {}
		}
	}
}
