namespace KRR5Maneger
{
	partial class KRR5Maneger20150206
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(KRR5Maneger20150206));
			this.krrTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this.settingPanel = new System.Windows.Forms.Panel();
			this.comComboBox = new ComComboBox.ComComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.bandrateGroupBox = new System.Windows.Forms.GroupBox();
			this.br1_25MRadioButton = new System.Windows.Forms.RadioButton();
			this.br115kRadioButton = new System.Windows.Forms.RadioButton();
			this.brReadButton = new System.Windows.Forms.Button();
			this.label2 = new System.Windows.Forms.Label();
			this.bandrateLabel = new System.Windows.Forms.Label();
			this.analogGroupBox = new System.Windows.Forms.GroupBox();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
			this.krrTableLayoutPanel.SuspendLayout();
			this.settingPanel.SuspendLayout();
			this.bandrateGroupBox.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// krrTableLayoutPanel
			// 
			this.krrTableLayoutPanel.BackColor = System.Drawing.SystemColors.Control;
			this.krrTableLayoutPanel.ColumnCount = 5;
			this.krrTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
			this.krrTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 400F));
			this.krrTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
			this.krrTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 120F));
			this.krrTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 40F));
			this.krrTableLayoutPanel.Controls.Add(this.settingPanel, 1, 1);
			this.krrTableLayoutPanel.Controls.Add(this.analogGroupBox, 3, 1);
			this.krrTableLayoutPanel.Controls.Add(this.statusStrip1, 1, 4);
			this.krrTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this.krrTableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this.krrTableLayoutPanel.Name = "krrTableLayoutPanel";
			this.krrTableLayoutPanel.RowCount = 5;
			this.krrTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
			this.krrTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 75F));
			this.krrTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			this.krrTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 300F));
			this.krrTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 40F));
			this.krrTableLayoutPanel.Size = new System.Drawing.Size(630, 470);
			this.krrTableLayoutPanel.TabIndex = 0;
			// 
			// settingPanel
			// 
			this.settingPanel.AutoSize = true;
			this.settingPanel.Controls.Add(this.comComboBox);
			this.settingPanel.Controls.Add(this.label1);
			this.settingPanel.Controls.Add(this.bandrateGroupBox);
			this.settingPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.settingPanel.Location = new System.Drawing.Point(43, 43);
			this.settingPanel.Name = "settingPanel";
			this.settingPanel.Size = new System.Drawing.Size(394, 69);
			this.settingPanel.TabIndex = 2;
			// 
			// comComboBox
			// 
			this.comComboBox.autoComOpenFlag = true;
			this.comComboBox.BackColor = System.Drawing.Color.Snow;
			this.comComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comComboBox.FormattingEnabled = true;
			this.comComboBox.Items.AddRange(new object[] {
			"Disconect",
			"Disconect",
			"Disconect",
			"Disconect",
			"Disconect",
			"Disconect",
			"Disconect",
			"Disconect",
			"Disconect",
			"Disconect",
			"Disconect"});
			this.comComboBox.Location = new System.Drawing.Point(46, 11);
			this.comComboBox.Name = "comComboBox";
			this.comComboBox.Size = new System.Drawing.Size(121, 20);
			this.comComboBox.TabIndex = 7;
			this.comComboBox.DropDownClosedAfter += new System.EventHandler(this.comComboBox_DropDownClosedAfter);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(30, 12);
			this.label1.TabIndex = 2;
			this.label1.Text = "COM";
			// 
			// bandrateGroupBox
			// 
			this.bandrateGroupBox.Controls.Add(this.br1_25MRadioButton);
			this.bandrateGroupBox.Controls.Add(this.br115kRadioButton);
			this.bandrateGroupBox.Controls.Add(this.brReadButton);
			this.bandrateGroupBox.Controls.Add(this.label2);
			this.bandrateGroupBox.Controls.Add(this.bandrateLabel);
			this.bandrateGroupBox.Dock = System.Windows.Forms.DockStyle.Right;
			this.bandrateGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.bandrateGroupBox.Location = new System.Drawing.Point(205, 0);
			this.bandrateGroupBox.Name = "bandrateGroupBox";
			this.bandrateGroupBox.Size = new System.Drawing.Size(189, 69);
			this.bandrateGroupBox.TabIndex = 6;
			this.bandrateGroupBox.TabStop = false;
			this.bandrateGroupBox.Text = "BandRate";
			// 
			// br1_25MRadioButton
			// 
			this.br1_25MRadioButton.AutoSize = true;
			this.br1_25MRadioButton.Location = new System.Drawing.Point(102, 41);
			this.br1_25MRadioButton.Name = "br1_25MRadioButton";
			this.br1_25MRadioButton.Size = new System.Drawing.Size(70, 16);
			this.br1_25MRadioButton.TabIndex = 7;
			this.br1_25MRadioButton.TabStop = true;
			this.br1_25MRadioButton.Text = "1.25Mbps";
			this.br1_25MRadioButton.UseVisualStyleBackColor = true;
			this.br1_25MRadioButton.CheckedChanged += new System.EventHandler(this.brRadioButton_CheckedChanged);
			// 
			// br115kRadioButton
			// 
			this.br115kRadioButton.AutoSize = true;
			this.br115kRadioButton.Location = new System.Drawing.Point(18, 41);
			this.br115kRadioButton.Name = "br115kRadioButton";
			this.br115kRadioButton.Size = new System.Drawing.Size(77, 16);
			this.br115kRadioButton.TabIndex = 6;
			this.br115kRadioButton.TabStop = true;
			this.br115kRadioButton.Text = "115200bps";
			this.br115kRadioButton.UseVisualStyleBackColor = true;
			this.br115kRadioButton.CheckedChanged += new System.EventHandler(this.brRadioButton_CheckedChanged);
			// 
			// brReadButton
			// 
			this.brReadButton.BackColor = System.Drawing.Color.Transparent;
			this.brReadButton.ForeColor = System.Drawing.SystemColors.ControlText;
			this.brReadButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.brReadButton.Location = new System.Drawing.Point(102, 14);
			this.brReadButton.Name = "brReadButton";
			this.brReadButton.Size = new System.Drawing.Size(70, 23);
			this.brReadButton.TabIndex = 3;
			this.brReadButton.Text = "READ";
			this.brReadButton.UseVisualStyleBackColor = false;
			this.brReadButton.Click += new System.EventHandler(this.brReadButton_Click);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(16, 19);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(23, 12);
			this.label2.TabIndex = 5;
			this.label2.Text = "BR:";
			// 
			// bandrateLabel
			// 
			this.bandrateLabel.AutoSize = true;
			this.bandrateLabel.Location = new System.Drawing.Point(39, 19);
			this.bandrateLabel.Name = "bandrateLabel";
			this.bandrateLabel.Size = new System.Drawing.Size(47, 12);
			this.bandrateLabel.TabIndex = 4;
			this.bandrateLabel.Text = "*******";
			// 
			// analogGroupBox
			// 
			this.analogGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.analogGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.analogGroupBox.Location = new System.Drawing.Point(470, 40);
			this.analogGroupBox.Margin = new System.Windows.Forms.Padding(0);
			this.analogGroupBox.Name = "analogGroupBox";
			this.krrTableLayoutPanel.SetRowSpan(this.analogGroupBox, 3);
			this.analogGroupBox.Size = new System.Drawing.Size(120, 390);
			this.analogGroupBox.TabIndex = 0;
			this.analogGroupBox.TabStop = false;
			this.analogGroupBox.Text = "AnalogInput";
			// 
			// statusStrip1
			// 
			this.statusStrip1.AutoSize = false;
			this.statusStrip1.BackColor = System.Drawing.SystemColors.Control;
			this.krrTableLayoutPanel.SetColumnSpan(this.statusStrip1, 3);
			this.statusStrip1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.statusLabel});
			this.statusStrip1.Location = new System.Drawing.Point(40, 430);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(550, 40);
			this.statusStrip1.SizingGrip = false;
			this.statusStrip1.TabIndex = 1;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// statusLabel
			// 
			this.statusLabel.Name = "statusLabel";
			this.statusLabel.Overflow = System.Windows.Forms.ToolStripItemOverflow.Always;
			this.statusLabel.Size = new System.Drawing.Size(103, 35);
			this.statusLabel.Text = "Select COM Port";
			this.statusLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// KRR5Maneger20150206
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(630, 472);
			this.Controls.Add(this.krrTableLayoutPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "KRR5Maneger20140702";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "KRR5Maneger20140604";
			this.krrTableLayoutPanel.ResumeLayout(false);
			this.krrTableLayoutPanel.PerformLayout();
			this.settingPanel.ResumeLayout(false);
			this.settingPanel.PerformLayout();
			this.bandrateGroupBox.ResumeLayout(false);
			this.bandrateGroupBox.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.TableLayoutPanel krrTableLayoutPanel;
		private System.Windows.Forms.GroupBox analogGroupBox;
		private System.Windows.Forms.Panel settingPanel;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripStatusLabel statusLabel;
		private System.Windows.Forms.Button brReadButton;
		private System.Windows.Forms.Label bandrateLabel;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox bandrateGroupBox;
		private System.Windows.Forms.RadioButton br1_25MRadioButton;
		private System.Windows.Forms.RadioButton br115kRadioButton;
		private ComComboBox.ComComboBox comComboBox;
	}
}
