using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using FenveVo;
using FenveVo.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program once, as a user does: App.Main on its own UI thread, in a fresh evaluation
/// (its own registry folder), then Evaluate on the registration panel. Tests run their steps on that thread.
/// </summary>
static class TestApp
{
	/// <summary>
	/// One UI thread for the whole run. Start returns at once after the first call, so all tests
	/// share one program.
	/// </summary>
	static Thread ui;
	public static bool RegisterPanelShown, CalculatorShown;
	public static frmMain Main { get { return App.MainForm; } }

	public static void Start()
	{
		if (ui != null)
			return;
		// A new registry folder for each process, so the registration state starts fresh.
		Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "ua-registry-" + Guid.NewGuid().ToString("N")));
		// the program keeps its data files beside itself: start without them
		string prefix = Path.GetFileName(App.ApplicationSettingsPath) + "\\";
		// Deletes files in the parent folder whose names begin with the settings folder's name and
		// a backslash.
		foreach (string f in Directory.GetFiles(Path.GetDirectoryName(App.ApplicationSettingsPath), prefix + "*"))
			File.Delete(f);
		// App.Main is non-public, so it is invoked through reflection. The thread is background so
		// it cannot keep the process alive, and STA because Windows Forms needs it.
		ui = new Thread(() => typeof(App).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
		ui.IsBackground = true;
		ui.SetApartmentState(ApartmentState.STA);
		ui.Start();
		// Invoke needs the handle, so this polls until it exists.
		while (App.MainForm == null || !App.MainForm.IsHandleCreated)
			Thread.Sleep(50);
		Run(() => {
			Control panel = (Control)Field(Main, "calcRegister");
			RegisterPanelShown = panel != null && panel.Visible;
			ButtonOf(panel, "Evaluate").PerformClick();
			// Evaluate must have removed the panel and shown the display and the keypad.
			CalculatorShown = Field(Main, "calcRegister") == null && Main.Visible
				&& ((Control)Field(Main, "displayMain")).Visible && ((Control)Field(Main, "mainKeypad")).Visible;
		});
	}

	/// <summary>
	/// Invoke blocks until the action ends, so an action that opens a modal box needs
	/// RunExpectingBox instead.
	/// </summary>
	public static void Run(Action a) { Main.Invoke(a); }

	/// <summary>Opens a main tab and its control's own tab, as the user taps them.</summary>
	public static T OpenTab<T>(FenveVo.Enums.MainTabTypes mainTab, string controlField, int tab) where T : Control
	{
		object mainTabs = Field(Main, "tabs");
		mainTabs.GetType().GetProperty("SelectedTab").SetValue(mainTabs, mainTab, null);
		T c = (T)Field(Main, controlField);
		((FenveVo.Controls.CalcImageTabs)Field(c, "tabs")).SelectedTab = tab;
		Call(c, "tabs_MouseDown", null, null);
		return c;
	}
	public static T Run<T>(Func<T> f) { return (T)Main.Invoke(f); }

	/// <summary>Runs an action that opens a modal box, closes the box and returns its text.</summary>
	public static string RunExpectingBox(Action a)
	{
		// BeginInvoke leaves this thread free to close the box. It polls 200 times at 50 ms, about
		// 10 seconds.
		IAsyncResult done = Main.BeginInvoke(a);
		for (int i = 0; i < 200 && !done.IsCompleted; i++) {
			string text = CloseBox();
			if (text != null) {
				Main.EndInvoke(done);
				return text;
			}
			Thread.Sleep(50);
		}
		Main.EndInvoke(done);
		return null;
	}

	/// <summary>Closes the modal box that is open and returns its text (null: none is open).</summary>
	public static string CloseBox()
	{
		return Run(() => {
			foreach (Form f in Application.OpenForms) {
				// A message box is recognized by its non-public msgbox_text field, and setting
				// DialogResult to OK closes it.
				FieldInfo fi = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
				if (fi != null) {
					f.DialogResult = DialogResult.OK;
					return (string)fi.GetValue(f);
				}
			}
			return null;
		});
	}

	/// <summary>Runs an action that opens a modal form T, runs check on that form (UI thread), then closes it.</summary>
	public static void RunWithForm<T>(Action a, Action<T> check) where T : Form
	{
		IAsyncResult done = Main.BeginInvoke(a);
		T form = null;
		for (int i = 0; i < 200 && form == null && !done.IsCompleted; i++) {
			Thread.Sleep(50);
			form = Run(() => { foreach (Form f in Application.OpenForms) if (f is T && f.Visible) return (T)f; return null; });
		}
		// Fails if no visible T shows within about 10 seconds, or the action ends first.
		Assert.NotNull(form);
		// The form is closed even when check fails, then this waits for the action to end.
		try { Run(() => check(form)); }
		finally { Run(() => { if (form.Visible) form.Close(); }); Main.EndInvoke(done); }
	}

	/// <summary>Runs an action that opens question dialogs one after another, presses the given buttons in turn
	/// (dialogs past them are closed unanswered) and returns the dialogs' captions, each followed by '|'.</summary>
	public static string RunAnswering(Action a, params int[] buttons)
	{
		string captions = "";
		int k = 0;
		IAsyncResult done = Main.BeginInvoke(a);
		for (int i = 0; i < 200 && !done.IsCompleted; i++) {
			Thread.Sleep(50);
			Run(() => {
				foreach (Form f in Application.OpenForms)
					if (f is frmQuestionDialog && f.Visible) {
						captions += f.Text + "|";
						// Dialogs past the given buttons are closed without a button index.
						if (k < buttons.Length)
							((frmQuestionDialog)f).ButtonIndex = buttons[k++];
						f.Close();
						return;
					}
			});
		}
		Main.EndInvoke(done);
		return captions;
	}

	/// <summary>Runs an action that shows a context menu (Show waits until it closes), closes the menu
	/// got by menu() and returns its items' texts, each followed by '|'.</summary>
	public static string RunWithMenu(Action a, Func<Menu> menu)
	{
		FieldInfo wnd = typeof(Menu).GetField("Wnd", BindingFlags.NonPublic | BindingFlags.Instance);	// Mono's popup window
		string texts = null;
		IAsyncResult done = Main.BeginInvoke(a);
		for (int i = 0; i < 200 && !done.IsCompleted; i++) {
			Thread.Sleep(50);
			Run(() => {
				Menu m = menu();
				Control w = m == null ? null : (Control)wnd.GetValue(m);
				if (w != null && w.Visible) {
					texts = "";
					foreach (MenuItem mi in m.MenuItems)
						texts += mi.Text + "|";
					w.Hide();
				}
			});
		}
		Main.EndInvoke(done);
		return texts;
	}

	public static object Field(object o, string name)
	{
		// Only instance fields are found. A missing name throws.
		return o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
	}

	public static object Call(object o, string name, params object[] args)
	{
		return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
	}

	public static Button ButtonOf(Control parent, string text)
	{
		foreach (Control c in parent.Controls)
			if (c is Button && c.Text == text)
				return (Button)c;
		return null;
	}
}
