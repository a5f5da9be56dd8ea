/*
 * Shows text in a modal dialog: either lines passed in, or text for an object obtained from
 * DumpObjects and chosen by ObjectDumpTypes. Each ShowDialog overload fills the text box and then
 * runs the form's own modal loop. The overloads that take an object also set the title from its
 * type name. The OK button closes the dialog with DialogResult.OK, and the text box's context menu
 * offers Select All and Copy to the clipboard.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Extensions.Dialogs
{
    public class ObjectDumpDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TextBox ObjectDumpTextBox;
        private System.Windows.Forms.Button OKButton;
        private ContextMenuStrip contextMenuStrip;
        private ToolStripMenuItem menuCopy;
        private ToolStripMenuItem menuSelectAll;



        /// <summary>ObjectDumpDialogのコンストラクタ</summary>
        public ObjectDumpDialog()
        {
            this.InitializeComponent();
            // Set after InitializeComponent, so the system menu font replaces the font the layout
            // was designed with.
            this.Font = System.Windows.Forms.SystemInformation.MenuFont;
        }

        /// <summary>ObjectDumpDialogを表示する</summary>
        /// <param name="s">表示する文字列配列</param>
        /// <returns></returns>
        public DialogResult ShowDialog(params string[] s)
        {
            // This overload leaves the title as it was, either the designer's "ObjectDumpBox" or
            // the title from an earlier call on the same instance.
            this.ObjectDumpTextBox.Lines = s;
            return base.ShowDialog();
        }

        /// <summary>
        /// オブジェクトを文字列で表示させるためのダイアログを表示する
        /// </summary>
        /// <param name="o">表示させるオブジェクト</param>
        /// <returns></returns>
        public DialogResult ShowDialog(object o)
        {
            // o must not be null; GetType on null throws NullReferenceException before the dialog
            // opens.
            this.Text = o.GetType().FullName;
            this.ObjectDumpTextBox.Clear();
            this.ObjectDumpTextBox.Text = Extensions.Collections.DumpObjects.Dump(o);
            return base.ShowDialog();
        }

        /// <summary>
        /// オブジェクトを文字列で表示させるためのダイアログを表示する
        /// </summary>
        /// <param name="t">表示内容</param>
        /// <param name="o">表示させるオブジェクト</param>
        /// <returns></returns>
        public DialogResult ShowDialog(ObjectDumpTypes t, object o)
        {
            // The title shows the type and the view, for example "System.String : Methods".
            this.Text =  o.GetType().FullName + " : " + t;
            this.ObjectDumpTextBox.Clear();

            // A value outside the three cases leaves the box empty, because Clear has already run.
            switch (t)
            {
                case ObjectDumpTypes.All:
                    this.ObjectDumpTextBox.Text = Extensions.Collections.DumpObjects.Dump(o);
                    break;
                case ObjectDumpTypes.Methods:
                    this.ObjectDumpTextBox.Text = Extensions.Collections.DumpObjects.DumpMethods(o);
                    break;
                case ObjectDumpTypes.Properties:
                    this.ObjectDumpTextBox.Text = Extensions.Collections.DumpObjects.DumpProperties(o);
                    break;
            }
            return base.ShowDialog();
        }

        //---------- イベント

        /// <summary>全て選択メニュー	</summary>
        private void menuSelectAll_Click(object sender, EventArgs e)
        {
            this.ObjectDumpTextBox.SelectAll();
        }

        /// <summary>コピーメニュー</summary>
        private void menuCopy_Click(object sender, EventArgs e)
        {
            // Copies only the selected text, so the whole dump must be selected first to copy all
            // of it.
            Clipboard.SetDataObject(this.ObjectDumpTextBox.SelectedText);
        }
        /// <summary>ページ解放</summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // components owns the context menu strip, so disposing it also releases the menu.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The text box is anchored on all sides so it grows with the form, and the OK button is
        /// anchored to the bottom. AcceptButton makes OK the form's default button.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ObjectDumpTextBox = new System.Windows.Forms.TextBox();
            this.OKButton = new System.Windows.Forms.Button();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSelectAll = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // ObjectDumpTextBox
            // 
            this.ObjectDumpTextBox.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right);
            this.ObjectDumpTextBox.ContextMenuStrip = this.contextMenuStrip;
            this.ObjectDumpTextBox.Location = new System.Drawing.Point(12, 12);
            this.ObjectDumpTextBox.Multiline = true;
            this.ObjectDumpTextBox.Name = "ObjectDumpTextBox";
            this.ObjectDumpTextBox.ScrollBars = ((ScrollBars)((ScrollBars.Vertical | ScrollBars.Horizontal)));
            this.ObjectDumpTextBox.Size = new System.Drawing.Size(328, 240);
            this.ObjectDumpTextBox.TabIndex = 0;
            this.ObjectDumpTextBox.WordWrap = false;
            // OKButton
            // 
            this.OKButton.Anchor = ((AnchorStyles)(AnchorStyles.Bottom));
            this.OKButton.DialogResult = ((DialogResult)(DialogResult.OK));
            this.OKButton.Location = new System.Drawing.Point(138, 258);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 1;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            this.contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.menuSelectAll,
            this.menuCopy});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(162, 70);
            // 
            // menuCopy
            // 
            this.menuCopy.Name = "menuCopy";
            this.menuCopy.ShortcutKeys = ((Keys)((Keys.Control | Keys.C)));
            this.menuCopy.Size = new System.Drawing.Size(161, 22);
            this.menuCopy.Text = "コピー";
            this.menuCopy.Click += new System.EventHandler(this.menuCopy_Click);
            // 
            // menuSelectAll
            // 
            this.menuSelectAll.Name = "menuSelectAll";
            this.menuSelectAll.ShortcutKeys = ((Keys)((Keys.Control | Keys.A)));
            this.menuSelectAll.Size = new System.Drawing.Size(161, 22);
            this.menuSelectAll.Text = "全て選択";
            this.menuSelectAll.Click += new System.EventHandler(this.menuSelectAll_Click);
            // 
            // ObjectDumpDialog
            // 
            this.AcceptButton = this.OKButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = ((AutoScaleMode)(AutoScaleMode.Font));
            this.ClientSize = new System.Drawing.Size(352, 293);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.ObjectDumpTextBox);
            this.DoubleBuffered = true;
            this.Name = "ObjectDumpDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ObjectDumpBox";
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>表示形式</summary>
        public enum ObjectDumpTypes { Properties, Methods, All };
    }
}
