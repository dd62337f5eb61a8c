/*
 * Stores the screen positions of four calculator forms and persists them as an eight-line text
 * file of integers. The defaults place each form relative to the primary screen's working area,
 * using 246 and 318 as the form width and height offsets. SaveSettings writes the fields in a
 * fixed order and ReadSettings reads them back in that same order, so the two methods must be
 * changed together.
 */
using System;
using System.IO;

namespace FenveVo
{
	/// <summary>
	/// Window position settings for the calculator forms.
	/// </summary>
	public class CalculatorWinSettings
	{
		/// <summary>
		/// Centres the form horizontally: with a working-area width of 1024, (1024 - 246) / 2 gives
		/// 389.
		/// </summary>
		public int MainFormLeft = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - 246) / 2;
		public int MainFormTop = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 318) / 2;
		/// <summary>
		/// Dividing by 1.6 instead of 2 pushes the form further right and down; for a width of
		/// 1024, (1024 - 246) / 1.6 = 486.25, which the cast truncates to 486.
		/// </summary>
		public int DiagramFormLeft = (int)((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - 246) / 1.6);
		public int DiagramFormTop = (int)((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 318) / 1.6);
		public int OptionsFormLeft = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - 246) / 2 + 50;
		public int OptionsFormTop = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 318) / 2 + 50;
		public int ReferenceDetailsFormLeft = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - 246) / 2 + 50;
		public int ReferenceDetailsFormTop = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 318) / 2 + 50;

		/// <summary>
		/// Constructor
		/// </summary>
		public CalculatorWinSettings()
		{
		}

		/// <summary>
		/// Read the settings from a file.
		/// </summary>
		/// <param name="settingsFile">Path, directory, and filename.</param>
		public void ReadSettings(string settingsFile)
		{
			// With no file, every field keeps its screen-based default.
			if (!File.Exists(settingsFile))
				return;
			StreamReader sr = new StreamReader(settingsFile);

			string Line;

			try
			{
				Line = sr.ReadLine();
				// A null line means the file ended early, so the field keeps its current value
				// rather than being reset.
				if (Line != null)
					MainFormLeft = Convert.ToInt32(Line);
			}
			catch
			{
				// A line that is not a valid Int32 restores this field's screen-based default.
				this.MainFormLeft = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - 246) / 2;
			}

			try
			{
				Line = sr.ReadLine();
				if (Line != null)
					MainFormTop = Convert.ToInt32(Line);
			}
			catch
			{
				this.MainFormTop = (System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 318) / 2;
			}

			try
			{
				Line = sr.ReadLine();
				if (Line != null)
					this.DiagramFormLeft = Convert.ToInt32(Line);
			}
			catch
			{
				this.DiagramFormLeft = (int)((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Width - 246) / 1.6);
			}

			try
			{
				Line = sr.ReadLine();
				if (Line != null)
					this.DiagramFormTop = Convert.ToInt32(Line);
			}
			catch
			{
				this.DiagramFormTop = (int)((System.Windows.Forms.Screen.PrimaryScreen.WorkingArea.Height - 318) / 1.6);
			}

			try
			{
				Line = sr.ReadLine();
				if (Line != null)
					this.OptionsFormLeft = Convert.ToInt32(Line);
			}
			catch
			{
				// This fallback is offset 50 pixels from the MainFormLeft just read from the file,
				// not from the screen default, so the main form lines must be read first.
				this.OptionsFormLeft = this.MainFormLeft + 50;
			}

			try
			{
				Line = sr.ReadLine();
				if (Line != null)
					this.OptionsFormTop = Convert.ToInt32(Line);
			}
			catch
			{
				this.OptionsFormTop = this.MainFormTop + 50;
			}

			try
			{
				Line = sr.ReadLine();
				if (Line != null)
					this.ReferenceDetailsFormLeft = Convert.ToInt32(Line);
			}
			catch
			{
				this.ReferenceDetailsFormLeft = this.MainFormLeft + 50;
			}

			try
			{
				Line = sr.ReadLine();
				if (Line != null)
					this.ReferenceDetailsFormTop = Convert.ToInt32(Line);
			}
			catch
			{
				this.ReferenceDetailsFormTop = this.MainFormTop + 50;
			}


			sr.Close();
		}

		/// <summary>
		/// Save the settings to a file.
		/// </summary>
		/// <param name="settingsFile">Path, directory, and filename.</param>
		public void SaveSettings(string settingsFile)
		{
			if (File.Exists(settingsFile))
				File.Delete(settingsFile);
			StreamWriter sw;
			sw = new StreamWriter(settingsFile);

			// The line order here must match the read order in ReadSettings.
			sw.WriteLine(this.MainFormLeft.ToString());
			sw.WriteLine(this.MainFormTop.ToString());
			sw.WriteLine(this.DiagramFormLeft.ToString());
			sw.WriteLine(this.DiagramFormTop.ToString());
			sw.WriteLine(this.OptionsFormLeft.ToString());
			sw.WriteLine(this.OptionsFormTop.ToString());
			sw.WriteLine(this.ReferenceDetailsFormLeft.ToString());
			sw.WriteLine(this.ReferenceDetailsFormTop.ToString());

			sw.Close();
		}
	}
}
