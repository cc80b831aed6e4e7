/*
 * A counter form that keeps named rows, each with a count, a step and a shortcut character, and
 * changes counts from buttons or key presses. New names come from the text box (Add button or
 * Enter) and go in at the top. The buttons act on the row selected in nameListBox. Capturing a
 * shortcut spans three handlers on setHotKeyButton (Click, KeyPress, Leave) that share the
 * hotKeyING flag. With KeyPreview on, Counter_KeyPress sees each key press first and adds the step
 * to every row whose character matches, unless capture is on or the name box has focus.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace 康康的实用工具包 {
    /// <summary>
    /// Four list boxes act as parallel columns, all indexed by one counter: nameListBox holds
    /// names, countListBox counts, hotKeyListBox shortcut chars and stepListBox steps. Every insert
    /// and remove must touch all four at the same index.
    /// </summary>
    public class NumCounter : Form {
		private ListBox nameListBox;
		private TextBox nameTextBox;
		private Button deleteButton;
		private NumericUpDown stepNumericUpDown;
		private GroupBox nameGroupBox;
		private Button addButton;
		private Button renameButton;
		private GroupBox countGroupBox;
		private ListBox countListBox;
		private Button increaseButton;
		private GroupBox hotKeyGroupBox;
		private ListBox hotKeyListBox;
		private Button setHotKeyButton;
		private GroupBox stepGroupBox;
		private ListBox stepListBox;
		private Button setStepButton;
		private Button decreaseButton;
		private Button focusButton;
		private Button resetButton;
		private Label titleLabel;

        /// <summary>
        /// A new row starts at count 0, shortcut '1' and step 1, and it is then selected. The count
        /// goes in as an int and the shortcut as a char, which the other handlers convert or cast
        /// back.
        /// </summary>
        private void Add(string name) {
			nameListBox.Items.Insert(0, name);
			countListBox.Items.Insert(0, 0);
			hotKeyListBox.Items.Insert(0, '1');
			stepListBox.Items.Insert(0, 1);
			nameListBox.SelectedIndex = 0;
		}


        /// <summary>
        /// True from the first setHotKeyButton click until focus leaves that button. While true,
        /// Counter_KeyPress ignores keys, so the key being captured is not also counted.
        /// </summary>
        private bool hotKeyING = false;

        public NumCounter() {
			InitializeComponent();
		}

        /// <summary>
        /// Holds a list of chars and joins them with " + ". The list constructor copies its
        /// argument, but Set stores the given list itself, so later changes the caller makes to it
        /// show up here.
        /// </summary>
        private struct HotKey {
			private List<char> keys;
            public HotKey(char key) {
				keys = new List<char>() { key };
            }
            public HotKey(List<char> keys) {
				this.keys = new List<char>(keys);
            }
            public string GetString() {
				string text = string.Empty;
				// i tracks the position and j is the last index, so no separator follows the last
				// key: 'a','b' gives "a + b". An empty list gives j = -1 and returns an empty
				// string.
				int i = 0, j = keys.Count - 1;
				keys.ForEach(key => {
					text += key + (i != j ? " + " : string.Empty);
					i++;
                });
				return text;
            }
            public string Set(List<char> hotKeys) {
				keys = hotKeys;
				return GetString();
            }
        }

        private void addButton_Click(object sender, EventArgs e) {
			// Only an exact empty string is rejected, so a name made only of spaces is accepted.
			// Clearing the box afterwards keeps a second Enter from adding the same name again.
			if (nameTextBox.Text != string.Empty) {
				Add(nameTextBox.Text);
				nameTextBox.Text = string.Empty;
			} else MessageBox.Show("请输入名称！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void renameButton_Click(object sender, EventArgs e) {
			if (nameListBox.SelectedIndex != -1) {
				if (nameTextBox.Text != string.Empty)
					nameListBox.Items[nameListBox.SelectedIndex] = nameTextBox.Text;
				else MessageBox.Show("请输入名称！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else MessageBox.Show("请选择一项！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

        private void nameTextBox_KeyPress(object sender, KeyPressEventArgs e) {
            // Handling Enter adds the name and suppresses the beep.
            if (e.KeyChar == (char)Keys.Enter) {
				addButton_Click(sender, new EventArgs());
				e.Handled = true;
            }
        }

        private void deleteButton_Click(object sender, EventArgs e) {
			if (nameListBox.SelectedIndex != -1) {
				// The index is saved before any removal, because removing the selected name can
				// change SelectedIndex before the other three columns are updated.
				int index = nameListBox.SelectedIndex;
				nameListBox.Items.RemoveAt(index);
				countListBox.Items.RemoveAt(index);
				hotKeyListBox.Items.RemoveAt(index);
				stepListBox.Items.RemoveAt(index);
			} else MessageBox.Show("请选择一项！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void increaseButton_Click(object sender, EventArgs e) {
			if (nameListBox.SelectedIndex != -1) {
				// Convert.ToInt32 reads both the int count and a step that may be a decimal. For
				// example, count 3 with step 2 gives 5.
				countListBox.Items[nameListBox.SelectedIndex] =
				Convert.ToInt32(countListBox.Items[nameListBox.SelectedIndex]) +
				Convert.ToInt32(stepListBox.Items[nameListBox.SelectedIndex]);
			}
			else MessageBox.Show("请选择一项！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void decreaseButton_Click(object sender, EventArgs e) {
			if (nameListBox.SelectedIndex != -1) {
				countListBox.Items[nameListBox.SelectedIndex] =
				Convert.ToInt32(countListBox.Items[nameListBox.SelectedIndex]) -
				Convert.ToInt32(stepListBox.Items[nameListBox.SelectedIndex]);
			}
			else MessageBox.Show("请选择一项！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void setHotKeyButton_Click(object sender, EventArgs e) {
			if (nameListBox.SelectedIndex != -1) {
				// A second click while capturing cancels it by moving focus away, which also
				// raises setHotKeyButton_Leave.
				if (hotKeyING == true) {
					nameListBox.Focus();
				} else {
					hotKeyGroupBox.Text = "请按下任意键";
					hotKeyING = true;
				}
			}
			else MessageBox.Show("请选择一项！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void setHotKeyButton_Leave(object sender, EventArgs e) {
			hotKeyING = false;
			hotKeyGroupBox.Text = "快捷键";
		}

		/// <summary>
		/// The button has focus after it is clicked, so the next character key lands here. Keys
		/// that raise no KeyPress, such as arrows, are not captured.
		/// </summary>
		private void setHotKeyButton_KeyPress(object sender, KeyPressEventArgs e) {
			if (hotKeyING) {
				hotKeyListBox.Items[nameListBox.SelectedIndex] = e.KeyChar;
				// Moving focus off setHotKeyButton raises setHotKeyButton_Leave, which ends capture
				// mode and restores the group title.
				focusButton.Focus();
			}
		}

		/// <summary>
		/// No range is set on stepNumericUpDown, so its default limits apply. A step of 0 makes
		/// increase and decrease do nothing.
		/// </summary>
		private void setStepButton_Click(object sender, EventArgs e) {
			if(nameListBox.SelectedIndex != -1) {
				// stepNumericUpDown.Value is a decimal. Convert.ToInt32 rounds it when it is used as
				// a step.
				stepListBox.Items[nameListBox.SelectedIndex] = stepNumericUpDown.Value;
			} else MessageBox.Show("请选择一项！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		private void Counter_KeyPress(object sender, KeyPressEventArgs e) {
			if (!hotKeyING && hotKeyListBox.Items.Contains(e.KeyChar) && !nameTextBox.Focused) {
				List<char> items = new List<char>();
				for (int i = 0; i < hotKeyListBox.Items.Count; i++) {
					// The unboxing cast needs every hotKeyListBox item to be a char. Add stores the
					// char '1' and setHotKeyButton_KeyPress stores e.KeyChar, so anything else put
					// there makes this throw.
					items.Add((char)hotKeyListBox.Items[i]);
				}
				// Each pass searches again from the slot after the last match, and the loop ends
				// when IndexOf returns -1. For shortcuts 'a','1','a' and key 'a', rows 0 and 2 are
				// each raised by their own step.
				for (int index = items.IndexOf(e.KeyChar); index < hotKeyListBox.Items.Count && index >= 0; index = items.IndexOf(e.KeyChar, ++index)) {
					countListBox.Items[index] =
					Convert.ToInt32(countListBox.Items[index]) +
					Convert.ToInt32(stepListBox.Items[index]);
				}
			}
		}

        private void Counter_Load(object sender, EventArgs e) {
			// With InitialDelay and ReshowDelay at 0 the tip shows at once, and AutoPopDelay keeps
			// it up for 50,000 ms.
			ToolTip toolTip = new ToolTip();
			toolTip.SetToolTip(focusButton, "快捷键有问题时摁");
			toolTip.AutoPopDelay = 50000;
			toolTip.InitialDelay = 0;
			toolTip.ReshowDelay = 0;
		}

        private void resetButton_Click(object sender, EventArgs e) {
			if (nameListBox.SelectedIndex != -1) {
				// Only the count is cleared. The row's step and shortcut stay as they were.
				countListBox.Items[nameListBox.SelectedIndex] = 0;
			}
			else MessageBox.Show("请选择一项！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		/// <summary>
		/// 清理所有正在使用的资源。
		/// </summary>
		/// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
		protected override void Dispose(bool disposing) {
			// components stays null unless something assigns it, and then only base.Dispose runs,
			// which disposes the form's child controls.
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows 窗体设计器生成的代码

		/// <summary>
		/// 设计器支持所需的方法 - 不要修改
		/// 使用代码编辑器修改此方法的内容。
		/// </summary>
		private void InitializeComponent() {
			nameListBox = new ListBox();
			nameTextBox = new TextBox();
			deleteButton = new Button();
			stepNumericUpDown = new NumericUpDown();
			nameGroupBox = new GroupBox();
			addButton = new Button();
			renameButton = new Button();
			countGroupBox = new GroupBox();
			resetButton = new Button();
			decreaseButton = new Button();
			countListBox = new ListBox();
			increaseButton = new Button();
			hotKeyGroupBox = new GroupBox();
			hotKeyListBox = new ListBox();
			setHotKeyButton = new Button();
			stepGroupBox = new GroupBox();
			stepListBox = new ListBox();
			setStepButton = new Button();
			focusButton = new Button();
			titleLabel = new Label();
			stepNumericUpDown.BeginInit();
			nameGroupBox.SuspendLayout();
			countGroupBox.SuspendLayout();
			hotKeyGroupBox.SuspendLayout();
			stepGroupBox.SuspendLayout();
			SuspendLayout();
			// 
			// nameListBox
			// 
			nameListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			nameListBox.FormattingEnabled = true;
			nameListBox.ItemHeight = 12;
			nameListBox.Location = new Point(0, 50);
			nameListBox.Name = "nameListBox";
			nameListBox.Size = new Size(234, 244);
			nameListBox.TabIndex = 0;
			// 
			// nameTextBox
			// 
			nameTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			nameTextBox.Location = new Point(6, 23);
			nameTextBox.Name = "nameTextBox";
			nameTextBox.Size = new Size(81, 21);
			nameTextBox.TabIndex = 10;
			nameTextBox.KeyPress += new KeyPressEventHandler(nameTextBox_KeyPress);
			// 
			// deleteButton
			// 
			deleteButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			deleteButton.Location = new Point(191, 21);
			deleteButton.Name = "deleteButton";
			deleteButton.Size = new Size(37, 23);
			deleteButton.TabIndex = 11;
			deleteButton.Text = "删除";
			deleteButton.UseVisualStyleBackColor = true;
			deleteButton.Click += new EventHandler(deleteButton_Click);
			// 
			// stepNumericUpDown
			// 
			stepNumericUpDown.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			stepNumericUpDown.Location = new Point(6, 23);
			stepNumericUpDown.Name = "stepNumericUpDown";
			stepNumericUpDown.Size = new Size(38, 21);
			stepNumericUpDown.TabIndex = 13;
			// 
			// nameGroupBox
			// 
			nameGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			nameGroupBox.Controls.Add(addButton);
			nameGroupBox.Controls.Add(renameButton);
			nameGroupBox.Controls.Add(nameListBox);
			nameGroupBox.Controls.Add(nameTextBox);
			nameGroupBox.Controls.Add(deleteButton);
			nameGroupBox.Location = new Point(12, 55);
			nameGroupBox.Name = "nameGroupBox";
			nameGroupBox.Size = new Size(234, 294);
			nameGroupBox.TabIndex = 16;
			nameGroupBox.TabStop = false;
			nameGroupBox.Text = "名称";
			// 
			// addButton
			// 
			addButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			addButton.Location = new Point(93, 21);
			addButton.Name = "addButton";
			addButton.Size = new Size(37, 23);
			addButton.TabIndex = 13;
			addButton.Text = "添加";
			addButton.UseVisualStyleBackColor = true;
			addButton.Click += new EventHandler(addButton_Click);
			// 
			// renameButton
			// 
			renameButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			renameButton.Location = new Point(136, 21);
			renameButton.Name = "renameButton";
			renameButton.Size = new Size(49, 23);
			renameButton.TabIndex = 12;
			renameButton.Text = "重命名";
			renameButton.UseVisualStyleBackColor = true;
			renameButton.Click += new EventHandler(renameButton_Click);
			// 
			// countGroupBox
			// 
			countGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			countGroupBox.Controls.Add(resetButton);
			countGroupBox.Controls.Add(decreaseButton);
			countGroupBox.Controls.Add(countListBox);
			countGroupBox.Controls.Add(increaseButton);
			countGroupBox.Location = new Point(252, 55);
			countGroupBox.Name = "countGroupBox";
			countGroupBox.Size = new Size(137, 294);
			countGroupBox.TabIndex = 17;
			countGroupBox.TabStop = false;
			countGroupBox.Text = "计数";
			// 
			// resetButton
			// 
			resetButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			resetButton.Location = new Point(94, 20);
			resetButton.Name = "resetButton";
			resetButton.Size = new Size(37, 23);
			resetButton.TabIndex = 13;
			resetButton.Text = "重置";
			resetButton.UseVisualStyleBackColor = true;
			resetButton.Click += new EventHandler(resetButton_Click);
			// 
			// decreaseButton
			// 
			decreaseButton.Location = new Point(51, 20);
			decreaseButton.Name = "decreaseButton";
			decreaseButton.Size = new Size(37, 23);
			decreaseButton.TabIndex = 12;
			decreaseButton.Text = "减少";
			decreaseButton.UseVisualStyleBackColor = true;
			decreaseButton.Click += new EventHandler(decreaseButton_Click);
			// 
			// countListBox
			// 
			countListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			countListBox.FormattingEnabled = true;
			countListBox.ItemHeight = 12;
			countListBox.Location = new Point(0, 50);
			countListBox.Name = "countListBox";
			countListBox.SelectionMode = SelectionMode.None;
			countListBox.Size = new Size(137, 244);
			countListBox.TabIndex = 0;
			// 
			// increaseButton
			// 
			increaseButton.Location = new Point(6, 21);
			increaseButton.Name = "increaseButton";
			increaseButton.Size = new Size(39, 23);
			increaseButton.TabIndex = 11;
			increaseButton.Text = "增加";
			increaseButton.UseVisualStyleBackColor = true;
			increaseButton.Click += new EventHandler(increaseButton_Click);
			// 
			// hotKeyGroupBox
			// 
			hotKeyGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			hotKeyGroupBox.Controls.Add(hotKeyListBox);
			hotKeyGroupBox.Controls.Add(setHotKeyButton);
			hotKeyGroupBox.Location = new Point(395, 55);
			hotKeyGroupBox.Name = "hotKeyGroupBox";
			hotKeyGroupBox.Size = new Size(78, 294);
			hotKeyGroupBox.TabIndex = 18;
			hotKeyGroupBox.TabStop = false;
			hotKeyGroupBox.Tag = "0";
			hotKeyGroupBox.Text = "快捷键";
			// 
			// hotKeyListBox
			// 
			hotKeyListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			hotKeyListBox.FormattingEnabled = true;
			hotKeyListBox.ItemHeight = 12;
			hotKeyListBox.Location = new Point(0, 50);
			hotKeyListBox.Name = "hotKeyListBox";
			hotKeyListBox.SelectionMode = SelectionMode.None;
			hotKeyListBox.Size = new Size(78, 244);
			hotKeyListBox.TabIndex = 0;
			// 
			// setHotKeyButton
			// 
			setHotKeyButton.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			setHotKeyButton.Location = new Point(6, 21);
			setHotKeyButton.Name = "setHotKeyButton";
			setHotKeyButton.Size = new Size(66, 23);
			setHotKeyButton.TabIndex = 11;
			setHotKeyButton.Text = "设定";
			setHotKeyButton.UseVisualStyleBackColor = true;
			setHotKeyButton.Click += new EventHandler(setHotKeyButton_Click);
			setHotKeyButton.KeyPress += new KeyPressEventHandler(setHotKeyButton_KeyPress);
			setHotKeyButton.Leave += new EventHandler(setHotKeyButton_Leave);
			// 
			// stepGroupBox
			// 
			stepGroupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
			stepGroupBox.Controls.Add(stepListBox);
			stepGroupBox.Controls.Add(setStepButton);
			stepGroupBox.Controls.Add(stepNumericUpDown);
			stepGroupBox.Location = new Point(479, 55);
			stepGroupBox.Name = "stepGroupBox";
			stepGroupBox.Size = new Size(93, 294);
			stepGroupBox.TabIndex = 19;
			stepGroupBox.TabStop = false;
			stepGroupBox.Text = "每次增加";
			// 
			// stepListBox
			// 
			stepListBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			stepListBox.FormattingEnabled = true;
			stepListBox.ItemHeight = 12;
			stepListBox.Location = new Point(0, 50);
			stepListBox.Name = "stepListBox";
			stepListBox.SelectionMode = SelectionMode.None;
			stepListBox.Size = new Size(93, 244);
			stepListBox.TabIndex = 0;
			// 
			// setStepButton
			// 
			setStepButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			setStepButton.Location = new Point(50, 20);
			setStepButton.Name = "setStepButton";
			setStepButton.Size = new Size(37, 23);
			setStepButton.TabIndex = 11;
			setStepButton.Text = "设定";
			setStepButton.UseVisualStyleBackColor = true;
			setStepButton.Click += new EventHandler(setStepButton_Click);
			// 
			// focusButton
			// 
			focusButton.Location = new Point(144, 31);
			focusButton.Name = "focusButton";
			focusButton.Size = new Size(75, 23);
			focusButton.TabIndex = 20;
			focusButton.Text = "获取焦点";
			focusButton.UseVisualStyleBackColor = true;
			// 
			// titleLabel
			// 
			titleLabel.AutoSize = true;
			titleLabel.Font = new Font("宋体", 32F);
			titleLabel.Location = new Point(4, 9);
			titleLabel.Name = "titleLabel";
			titleLabel.Size = new Size(148, 43);
			titleLabel.TabIndex = 8;
			titleLabel.Text = "计数器";
			// 
			// NumCounter
			// 
			AutoScaleDimensions = new SizeF(6F, 12F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new Size(584, 361);
			Controls.Add(focusButton);
			Controls.Add(stepGroupBox);
			Controls.Add(hotKeyGroupBox);
			Controls.Add(countGroupBox);
			Controls.Add(nameGroupBox);
			Controls.Add(titleLabel);
			KeyPreview = true;
			MinimumSize = new Size(600, 400);
			Name = "NumCounter";
			Text = "计数器";
			Load += new EventHandler(Counter_Load);
			KeyPress += new KeyPressEventHandler(Counter_KeyPress);
			stepNumericUpDown.EndInit();
			nameGroupBox.ResumeLayout(false);
			nameGroupBox.PerformLayout();
			countGroupBox.ResumeLayout(false);
			hotKeyGroupBox.ResumeLayout(false);
			stepGroupBox.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();

		}

        #endregion

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
    }
}
