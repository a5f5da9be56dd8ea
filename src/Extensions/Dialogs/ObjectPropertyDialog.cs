/*
 * Shows an object's properties in a PropertyGrid inside a modal dialog that closes with OK. Edits
 * made in the grid are applied to the passed object itself, not to a copy.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Extensions.Dialogs
{
    public class ObjectPropertyDialog : Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button OKButton;
        private PropertyGrid propertyGrid;
        /// <summary>ページ解放</summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.OKButton = new System.Windows.Forms.Button();
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // OKButton
            // 
            this.OKButton.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.OKButton.DialogResult = ((DialogResult)(DialogResult.OK));
            this.OKButton.Location = new System.Drawing.Point(133, 395);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(75, 23);
            this.OKButton.TabIndex = 0;
            this.OKButton.Text = "OK";
            this.OKButton.UseVisualStyleBackColor = true;
            // 
            // propertyGrid
            // 
            this.propertyGrid.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right);
            this.propertyGrid.Location = new System.Drawing.Point(12, 12);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new System.Drawing.Size(316, 377);
            this.propertyGrid.TabIndex = 1;
            // 
            // ObjectPropertyDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = ((AutoScaleMode)(AutoScaleMode.Font));
            this.ClientSize = new System.Drawing.Size(340, 430);
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.OKButton);
            this.Name = "ObjectPropertyDialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "ObjectPropertyDialog";
            this.ResumeLayout(false);

        }

        public ObjectPropertyDialog()
        {
            InitializeComponent();
            this.Font = System.Windows.Forms.SystemInformation.MenuFont;
            this.propertyGrid.Font = System.Windows.Forms.SystemInformation.MenuFont;
        }

        /// <summary>オブジェクトのプロパティを表示します</summary>
        /// <param name="o">オブジェクト</param>
        /// <returns></returns>
        public DialogResult ShowDialog(object o)
        {
            // A null object leaves the grid empty.
            this.propertyGrid.SelectedObject = o;

            return base.ShowDialog();
        }

    }
}
