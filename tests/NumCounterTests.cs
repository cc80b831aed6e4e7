/*
 * Drives a NumCounter form in process through its named controls and checks the name, count, hot
 * key and step list boxes after each action. Get finds controls by name. Click and Press stand in
 * for mouse and keyboard input, and Add types names and presses the add button. xUnit builds a new
 * instance for each test, so every test starts with an empty form of its own.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace 康康的实用工具包 {
	public class NumCounterTests : IDisposable {
		private readonly NumCounter form = new NumCounter();

		/// <summary>
		/// The form is shown because WinForms only lets visible controls take focus, and the
		/// shortcut tests depend on focus.
		/// </summary>
		public NumCounterTests() {
			form.Show();
		}

		public void Dispose() {
			form.Dispose();
		}

		/// <summary>
		/// The search is recursive, and Single throws if the name matches zero controls or more
		/// than one.
		/// </summary>
		private T Get<T>(string name) where T : Control {
			return (T)form.Controls.Find(name, true).Single();
		}

		private object[] Column(string listBox) {
			return Get<ListBox>(listBox).Items.Cast<object>().ToArray();
		}

		private void Click(string button) {
			Get<Button>(button).PerformClick();
		}

		/// <summary>
		/// OnKeyPress is protected, so it is called through reflection to raise KeyPress without a
		/// real keyboard.
		/// </summary>
		private static void Press(Control control, char key) {
			typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(control, new object[] { new KeyPressEventArgs(key) });
		}

		private void Add(params string[] names) {
			foreach (string name in names) {
				Get<TextBox>("nameTextBox").Text = name;
				Click("addButton");
			}
		}

		[Fact]
		public void StartOpensTheWindow() {
			// The test passes only if the built executable, run under mono, is still alive after
			// four seconds; it is then killed.
			string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NumCounter.exe");
			using (Process process = Process.Start("mono", "\"" + exe + "\"")) {
				Thread.Sleep(4000);
				bool running = !process.HasExited;
				if (running) process.Kill();
				Assert.True(running);
			}
		}

		[Fact]
		public void AddByButtonAndEnterPutsNewRowOnTopSelected() {
			Add("甲");
			TextBox name = Get<TextBox>("nameTextBox");
			name.Text = "乙";
			Press(name, (char)Keys.Enter);
			Assert.Equal(new object[] { "乙", "甲" }, Column("nameListBox"));
			Assert.Equal(new object[] { 0, 0 }, Column("countListBox"));
			Assert.Equal(new object[] { '1', '1' }, Column("hotKeyListBox"));
			Assert.Equal(new object[] { 1, 1 }, Column("stepListBox"));
			Assert.Equal(0, Get<ListBox>("nameListBox").SelectedIndex);
			Assert.Equal(string.Empty, name.Text);
		}

		[Fact]
		public void RenameChangesOnlySelectedName() {
			Add("甲", "乙");
			Get<ListBox>("nameListBox").SelectedIndex = 1;
			Get<TextBox>("nameTextBox").Text = "丙";
			Click("renameButton");
			Assert.Equal(new object[] { "乙", "丙" }, Column("nameListBox"));
		}

		[Fact]
		public void DeleteRemovesSelectedRowFromAllColumns() {
			// New rows go on top, giving 丙, 乙, 甲. 乙 gets step 5 and 甲 is increased once. Deleting
			// 乙 should leave counts 0, 1 and steps 1, 1.
			Add("甲", "乙", "丙");
			Get<ListBox>("nameListBox").SelectedIndex = 1;
			Get<NumericUpDown>("stepNumericUpDown").Value = 5;
			Click("setStepButton");
			Get<ListBox>("nameListBox").SelectedIndex = 2;
			Click("increaseButton");
			Get<ListBox>("nameListBox").SelectedIndex = 1;
			Click("deleteButton");
			Assert.Equal(new object[] { "丙", "甲" }, Column("nameListBox"));
			Assert.Equal(new object[] { 0, 1 }, Column("countListBox"));
			Assert.Equal(2, Column("hotKeyListBox").Length);
			Assert.Equal(new object[] { 1, 1 }, Column("stepListBox"));
		}

		[Fact]
		public void StepIsStoredAndCountsMoveByItThenReset() {
			Add("甲", "乙");
			Get<NumericUpDown>("stepNumericUpDown").Value = 3;
			Click("setStepButton");
			Assert.Equal(3m, Column("stepListBox")[0]);
			Click("increaseButton");
			Click("increaseButton");
			Click("decreaseButton");
			// The first row has step 3, so two increases and one decrease give 3 + 3 − 3 = 3. The
			// second row is untouched.
			Assert.Equal(new object[] { 3, 0 }, Column("countListBox"));
			Click("resetButton");
			Assert.Equal(new object[] { 0, 0 }, Column("countListBox"));
		}

		[Fact]
		public void ShortcutIsCapturedOnceAndSecondClickCancels() {
			Add("甲", "乙");
			Button set = Get<Button>("setHotKeyButton");
			GroupBox group = Get<GroupBox>("hotKeyGroupBox");
			set.Focus();
			set.PerformClick();
			Assert.Equal("请按下任意键", group.Text);
			// While the form waits for a key, the '1' must not count. The next key, 'a', becomes
			// the top row's shortcut.
			Press(form, '1');
			Press(set, 'a');
			Assert.Equal("快捷键", group.Text);
			Assert.Equal(new object[] { 'a', '1' }, Column("hotKeyListBox"));
			Assert.Equal(new object[] { 0, 0 }, Column("countListBox"));
			set.Focus();
			set.PerformClick();
			set.PerformClick();
			Assert.Equal("快捷键", group.Text);
			Press(set, 'b');
			Assert.Equal(new object[] { 'a', '1' }, Column("hotKeyListBox"));
		}

		[Fact]
		public void ShortcutCountsEveryRowWithThatKeyButNotWhileTyping() {
			Add("甲", "乙", "丙");
			Get<NumericUpDown>("stepNumericUpDown").Value = 2;
			Click("setStepButton");
			Get<Button>("focusButton").Focus();
			Press(form, '1');
			Press(form, 'x');
			// Every row has the default key '1', so each one moves by its own step: 2, 1, 1. The
			// 'x' matches no row.
			Assert.Equal(new object[] { 2, 1, 1 }, Column("countListBox"));
			Get<TextBox>("nameTextBox").Focus();
			Press(form, '1');
			Assert.Equal(new object[] { 2, 1, 1 }, Column("countListBox"));
		}
	}
}
