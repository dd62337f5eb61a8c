/*
 * Shows a strip of mini tabs above a keypad area, with one keypad per tab. Each keypad is built
 * the first time its tab is selected and is kept afterwards. Switching tabs only changes which
 * keypad is visible. Key presses from any child keypad are raised again through this panel's own
 * KeypadKeyPressed event, with the panel as the sender. The Units tab is selected at start, so the
 * constructor builds the units keypad.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

#pragma warning disable 1591

namespace FenveVo.Controls
{
	/// <summary>
	/// Holds no state; its only member is an empty public constructor.
	/// </summary>
	public class dumbyMiniTabs
	{
		public dumbyMiniTabs()
		{
		}
	}
	public class MiniTabs : Panel
	{
		CalcImageTabs tabs;
		CalcImageKeypad miniKeypad;
		CalcImageKeypad unitsKeypad;
		CalcImageKeypad mathKeypad;
		CalcImageKeypad mathKeypad2;
		
		/// <summary>
		/// Starts as Units, so the UpdateTabs call in the constructor builds the units keypad.
		/// </summary>
		Enums.CalcMiniTabIndexes selectedTab = Enums.CalcMiniTabIndexes.Units;

		public MiniTabs(Control parent, int left, int top)
		{
			Parent = parent;

			tabs = new CalcImageTabs(this, Enums.TabTypes.Mini,
				0,0,4,19,false,0);
			tabs.MouseDown += new MouseEventHandler(tabs_MouseDown);
			
			// Comes after the tab strip is created because the panel height is taken from
			// tabs.Height.
			Bounds = new Rectangle(left, top, parent.Width, tabs.Height);
			UpdateTabs();
		}

		private void tabs_MouseDown(object sender, MouseEventArgs e)
		{
			App.KeyClick();
			// The tab strip's index is cast straight to the enum, so the tab order must match the
			// enum values.
			selectedTab = (Enums.CalcMiniTabIndexes) tabs.SelectedTab;
			UpdateTabs();
		}

		private void UpdateTabs()
		{
			App.PushCursor();
			
			// A value with no case leaves every keypad as it was. In each case the selected keypad
			// is created on first use and subscribed to ChildKeypadKeyPressed, the other three are
			// hidden if they exist, and the selected one is shown.
			switch(selectedTab)
			{
				case Enums.CalcMiniTabIndexes.Minikeypad:
					if(miniKeypad == null)
					{
						miniKeypad = new CalcImageKeypad(this,
							Enums.KeypadIndex.TabMini, 0, tabs.Right);
						miniKeypad.KeypadKeyPressed += new FenveVo.Controls.ImageKeypadEventHandler(ChildKeypadKeyPressed);
					}
					if(unitsKeypad != null) unitsKeypad.Visible = false;
					if(mathKeypad != null) mathKeypad.Visible = false;
					if(mathKeypad2 != null) mathKeypad2.Visible = false;
					miniKeypad.Visible = true;
					break;

				case Enums.CalcMiniTabIndexes.Units:
					if(unitsKeypad == null)
					{
						unitsKeypad = new CalcImageKeypad(this,
							Enums.KeypadIndex.MiniUnits, 0, tabs.Right);
						unitsKeypad.KeypadKeyPressed += new FenveVo.Controls.ImageKeypadEventHandler(ChildKeypadKeyPressed);
					}
					if(miniKeypad != null) miniKeypad.Visible = false;
					if(mathKeypad != null) mathKeypad.Visible = false;
					if(mathKeypad2 != null) mathKeypad2.Visible = false;
					unitsKeypad.Visible = true;
					break;

				case Enums.CalcMiniTabIndexes.Math:
					if(mathKeypad == null)
					{
						mathKeypad = new CalcImageKeypad(this,
							Enums.KeypadIndex.Math1, 0, tabs.Right);
						mathKeypad.KeypadKeyPressed += new FenveVo.Controls.ImageKeypadEventHandler(ChildKeypadKeyPressed);
					}
					if(unitsKeypad != null) unitsKeypad.Visible = false;
					if(miniKeypad != null) miniKeypad.Visible = false;
					if(mathKeypad2 != null) mathKeypad2.Visible = false;
					mathKeypad.Visible = true;
					break;

				case Enums.CalcMiniTabIndexes.Math2:
					if(mathKeypad2 == null)
					{
						mathKeypad2 = new CalcImageKeypad(this,
							Enums.KeypadIndex.Math2, 0, tabs.Right);
						mathKeypad2.KeypadKeyPressed += new FenveVo.Controls.ImageKeypadEventHandler(ChildKeypadKeyPressed);
					}
					if(mathKeypad != null) mathKeypad.Visible = false;
					if(unitsKeypad != null) unitsKeypad.Visible = false;
					if(miniKeypad != null) miniKeypad.Visible = false;
					mathKeypad2.Visible = true;
					break;
			}
			
			App.PopCursor();
		}

		public event ImageKeypadEventHandler KeypadKeyPressed;

		protected virtual void OnKeypressed(ImageKeypadEventArgs e)
		{
			if(KeypadKeyPressed != null) KeypadKeyPressed(this, e);
		}

		public Enums.CalcMiniTabIndexes SelectedTab
		{
			get { return selectedTab; }
			set
			{
				// The value is read back from the tab strip, so the stored tab is whatever index
				// the strip accepted, not necessarily the one passed in.
				tabs.SelectedTab = (int) value;
				selectedTab = (Enums.CalcMiniTabIndexes) tabs.SelectedTab;
				UpdateTabs();
			}
		}

		public void RefreshUnits()
		{
			// The units keypad is disposed and cleared so that it is built again with fresh
			// contents. If Units is not the current tab, it stays null until that tab is next
			// selected.
			if(unitsKeypad != null)
			{
				unitsKeypad.Dispose();
				unitsKeypad = null;
				UpdateTabs();
			}
		}

		private void ChildKeypadKeyPressed(object sender, Controls.ImageKeypadEventArgs e)
		{
			OnKeypressed(e);
		}

		public void UpdateMiniKeypad(bool force)
		{
			try
			{
				// Re-applies the keypad's current base. Any exception is swallowed, and nothing
				// happens before the mini keypad has been opened.
				if(miniKeypad != null) miniKeypad.SetBase(miniKeypad.CurrentBase, force);
			}
			catch{}
		}
	}
}
