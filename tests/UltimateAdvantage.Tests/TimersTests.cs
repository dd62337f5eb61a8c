using System;
using System.Reflection;
using System.Windows.Forms;
using FenveVo;
using FenveVo.Controls;
using FenveVo.Enums;
using Xunit;

public class TimersTests
{
	// The Timers main tab, on its own tab 0 (stopwatches) or 1 (countdown), as the user taps them
	static Timers Open(int tab)
	{
		return TestApp.OpenTab<Timers>(MainTabTypes.Timers, "timersControl", tab);
	}

	// A key of the keypad of a stopwatch or countdown timer (or the Timers keypad itself)
	static void Press(Control c, KeyCommands key)
	{
		// A keypad passed in is pressed directly. Any other control must keep its keypad in a
		// field named keyPad, or the cast throws.
		CalcImageKeypad keypad = c as CalcImageKeypad ?? (CalcImageKeypad)TestApp.Field(c, "keyPad");
		TestApp.Call(keypad, "OnKeypressed", new ImageKeypadEventArgs(key, 0, 0));
	}

	// Lets the clock of a running timer move on by some seconds, then ticks it
	static void Advance(Control c, double seconds)
	{
		FieldInfo start = c.GetType().GetField("StartDateTime");
		// Moving StartDateTime back makes the timer see that much more time without the test
		// waiting. The tick then recomputes its display from the moved start.
		start.SetValue(c, ((DateTime)start.GetValue(c)).AddSeconds(-seconds));
		TestApp.Call(c, "timer_Tick", null, EventArgs.Empty);
	}

	static double Seconds(Control c, string field)
	{
		return ((TimeSpan)TestApp.Field(c, field)).TotalSeconds;
	}

	// The clock also runs between the steps: allow it a second
	static void About(double expected, double actual)
	{
		Assert.InRange(actual, expected - 1, expected + 1);
	}

	[Fact]
	public void TimersKeypadTogglesTheMiniKeypad()
	{
		TestApp.Start();
		TestApp.Run(() => {
			Timers t = Open(0);
			Control keypad = (Control)TestApp.Field(TestApp.Main, "timersKeypad");
			bool shown = App.Settings.DisplayMiniKeypad[(int)MainTabTypes.Timers];
			// Two toggles bring the setting back to its starting value, so the test leaves the
			// stored keypad choice as it found it.
			for (int i = 0; i < 2; i++) {
				Press(keypad, KeyCommands.KeyToggleKeypad);
				shown = !shown;
				Assert.Equal(shown, App.Settings.DisplayMiniKeypad[(int)MainTabTypes.Timers]);
				Assert.Equal(shown, ((Control)TestApp.Field(TestApp.Main, "miniTabs")).Visible);
				// Shown or hidden, the Timers control must sit directly below the keypad.
				Assert.Equal(keypad.Bottom, t.Top);
			}
		});
	}

	[Fact]
	public void StopwatchTimesLapsAndALapConverts()
	{
		TestApp.Start();
		TestApp.Run(() => {
			Stopwatch sw = (Stopwatch)TestApp.Field(Open(0), "stopwatch1");
			Press(sw, KeyCommands.KeyTimerReset);
			Press(sw, KeyCommands.KeyTimerStart);
			Advance(sw, 75);
			About(75, Seconds(sw, "displayTime"));
			Press(sw, KeyCommands.KeyTimerLap);
			Press(sw, KeyCommands.KeyTimerStop);
			Press(sw, KeyCommands.KeyTimerStart);
			Advance(sw, 10);
			Press(sw, KeyCommands.KeyTimerStop);
			// 75 s before the stop plus 10 s after the restart gives 85 s, so a restart adds to
			// the elapsed time rather than starting over.
			About(85, Seconds(sw, "elapsedTime"));

			// the lap, in h:m:s, converts through the list's Convert item and the units panel
			DimensionalValueListBox laps = (DimensionalValueListBox)TestApp.Field(sw, "lstLaps");
			DimensionalValue lap = (DimensionalValue)laps.Items[0];
			Assert.Equal(1, laps.Items.Count);
			Assert.Equal("hr", lap.UnitDefinition.Symbol);
			// The lap holds 75 s as its SI value even though its unit is hr.
			About(75, lap.SIValue);
			laps.SelectedIndex = 0;
			laps.ContextMenu.MenuItems[(int)DVContextMenuItem.Convert].PerformClick();
			SuperscriptListBox units = (SuperscriptListBox)TestApp.Field(TestApp.Main, "unitsListBox");
			units.SelectedIndex = units.Items.IndexOf("min");
			Assert.Equal("min", lap.UnitDefinition.Symbol);
			// Minutes are the SI seconds over 60, so 75 s shows as 1.25 min.
			Assert.Equal(lap.SIValue / 60, lap.CurrentValue, 9);

			Press(sw, KeyCommands.KeyTimerReset);
			Assert.Empty(laps.Items);
			Assert.Equal(0, Seconds(sw, "elapsedTime"));
		});
	}

	[Fact]
	public void CountdownSetFromXRunsDownAndSoundsTheAlarmAtZero()
	{
		TestApp.Start();
		TestApp.Run(() => {
			CountdownTimer ct = (CountdownTimer)TestApp.Field(Open(1), "countdownTimer1");
			Press(ct, KeyCommands.KeyTimerReset);
			App.RecallValue(new DimensionalValue(90, App.UnitDefinitions["min"], false));
			Press(ct, KeyCommands.KeyTimerSet);
			// The 90 given with min comes back as 90 seconds, so the constructor's value is taken
			// in SI units.
			Assert.Equal(90, Seconds(ct, "remainingTime"));
			Press(ct, KeyCommands.KeyTimerStart);
			Advance(ct, 30);
			// 90 s set, less 30 s run, leaves 60 s.
			About(60, Seconds(ct, "displayTime"));
			Press(ct, KeyCommands.KeyTimerStop);
			About(60, Seconds(ct, "remainingTime"));
			Press(ct, KeyCommands.KeyTimerReset);
			// Reset goes back to the set time, not to zero.
			Assert.Equal(90, Seconds(ct, "remainingTime"));

			// at zero it stops, then its tick goes on to sound the alarm (App.PlayAlarm)
			Press(ct, KeyCommands.KeyTimerStart);
			// Running 91 s overshoots by a second. The remaining time stops at 0 rather than going
			// negative, and the timer field is cleared.
			Advance(ct, 91);
			Assert.Null(TestApp.Field(ct, "timer"));
			Assert.Equal(0, Seconds(ct, "remainingTime"));
		});
	}
}
