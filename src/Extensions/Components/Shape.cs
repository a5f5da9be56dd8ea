/*
 * Defines a Panel subclass that only creates a components container to dispose, and a Shapes enum
 * naming circle, square and oval.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace Extensions.Components
{
	public class Shape:System.Windows.Forms.Panel
	{
		private System.ComponentModel.IContainer components;

		public Shape()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		public enum Shapes
		{
			Circle,		//円
			Square,		//四角形
			Oval,		//楕円
		}
	}
}
