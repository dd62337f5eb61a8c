using System;
using System.Drawing;
using System.Windows.Forms;

using FenveVo.Enums;

namespace FenveVo.Controls {
	/// <summary>
	/// Counts down from the time set from X and sounds the alarm at zero.
	/// </summary>
	public class CountdownTimer : System.Windows.Forms.Control
	{
		public DateTime	StartDateTime;
		private TimeSpan	setTime;
		private TimeSpan	remainingTime;
		private TimeSpan 	displayTime;

		CalcImageKeypad keyPad;
		System.Windows.Forms.Timer timer;

		Graphics graphics;
		Rectangle timeRectangle;

		//===============================================================================
		// Constructor
		//===============================================================================
		public CountdownTimer(Rectangle bounds, string label) {
			InitializeComponent();
			Bounds = bounds;
			Text = label;
		}

		//===============================================================================
		// InitializeComponent
		//===============================================================================
		private void InitializeComponent() {
			keyPad = new CalcImageKeypad(this, KeypadIndex.CountdownTimer, new Rectangle(0, 15, 84, 36));

			keyPad.Left = Width - keyPad.Width - 1;
			keyPad.KeypadKeyPressed += new ImageKeypadEventHandler(keyPad_KeypadKeyPressed);
			Controls.Add(keyPad);
			timeRectangle = new Rectangle(4, 20, 0, 20);
		}

		//--------------------------------------------------------------------------------
		// OnResize
		//---------------------------------------------------------------------------
		protected override void OnResize(EventArgs e) {
			// keyPad is null until InitializeComponent has created it.
			if( keyPad != null ) {
				keyPad.Left = Width - keyPad.Width - 1;
				// Keeps the strip that each tick clears to the left of the keypad.
				timeRectangle.Width = keyPad.Left - 4;
			}

			base.OnResize (e);
		}

		//--------------------------------------------------------------------------------
		// KillTimer
		//--------------------------------------------------------------------------------
		private void KillTimer() {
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
				case KeyCommands.KeyTimerSet:
					DimensionalValue dvX = App.MainDisplay.XValue;
					dvX.Editable = false;
					App.MainDisplay.Invalidate();
					if( App.ValidateQuantityType(dvX, App.QuantityTypes["Time"]) ) {
						// A running countdown is stopped before the new time is loaded.
						KillTimer();
						setTime = TimeSpan.FromSeconds(dvX.SIValue);
						remainingTime = setTime;
						Invalidate();
					}
					break;
				case KeyCommands.KeyTimerStart:
					// A running timer is not restarted, and a time that is unset or has run out
					// does nothing.
					if( timer == null && remainingTime > TimeSpan.Zero ) {
						// Each start counts from now against what remains, so after Stop the
						// countdown resumes where it left off.
						StartDateTime = DateTime.Now;
						displayTime = remainingTime;
						graphics = CreateGraphics();
						timer = new System.Windows.Forms.Timer();
						timer.Tick += new EventHandler(timer_Tick);
						timer.Enabled = true;
					}
					break;
				case KeyCommands.KeyTimerStop:
					if( timer != null ) {
						// Banks the time elapsed since Start before the timer is dropped.
						remainingTime -= DateTime.Now - StartDateTime;
						KillTimer();
						Invalidate();
					}
					break;
				case KeyCommands.KeyTimerReset:
					KillTimer();
					remainingTime = setTime;
					Invalidate();
					break;
			}
		}

		//--------------------------------------------------------------------------------
		// timer_Tick
		//--------------------------------------------------------------------------------
		private void timer_Tick(object sender, EventArgs e) {
			// Elapsed time is recomputed from the wall clock on every tick rather than summed per
			// tick, so late or missed ticks cause no drift. remainingTime itself changes only on
			// Set, Stop, Reset or expiry.
			displayTime = (remainingTime - (DateTime.Now - StartDateTime));

			if( displayTime <= TimeSpan.Zero ) {
				remainingTime = TimeSpan.Zero;
				KillTimer();
				Invalidate();
				App.PlayAlarm();
				return;
			}

			// Only the time strip is redrawn, through the graphics cached at Start, so there is no
			// full repaint on each tick.
			graphics.FillRectangle(App.Brushes.White, timeRectangle);
			// Hours come from TotalHours so they do not wrap at a day: 1 day 2 h 5 min 3 s shows
			// as 26:05:03.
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
			e.Graphics.FillRectangle(App.Brushes.White, 1, 15, Width - 2, Height - 16);
			e.Graphics.DrawString(Text, App.Fonts.Regular8, App.Brushes.White, 4, 0);

			// Draw time
			if( timer == null ) {
				// When stopped, milliseconds are shown as well, after the app's decimal separator.
				e.Graphics.DrawString(
					((int)remainingTime.TotalHours).ToString() + ":" +
					remainingTime.Minutes.ToString("00") + ":" + remainingTime.Seconds.ToString("00") + App.NumberDecimalSeparator +
					remainingTime.Milliseconds.ToString("000"),
					App.Fonts.Bold11, App.Brushes.Black, 4, 20);
			} else {
				e.Graphics.DrawString(
					((int)displayTime.TotalHours).ToString() + ":" +
					displayTime.Minutes.ToString("00") + ":" + displayTime.Seconds.ToString("00"),
					App.Fonts.Bold11, App.Brushes.Black, 4, 20);
			}

			// Call base OnPaint
			base.OnPaint (e);
		}

		//--------------------------------------------------------------------------------
		// Dispose
		//--------------------------------------------------------------------------------
		protected override void Dispose( bool disposing ) {
			// Stops the ticks so that none run against a disposed control.
			KillTimer();

			base.Dispose (disposing);
		}

		//--------------------------------------------------------------------------------
		// UpdateFormats
		//----------------------------------------------------------------------------
		public void UpdateFormats() {
			// The time holds no formatted values: it is drawn afresh on each paint.
		}
	}
}
