/*
 * Builds one form that hosts a sample of each Extensions control and the controller picture, and
 * wires each control's selection, click or wheel event to write a short line into the label docked
 * at the bottom. The serial port made here is shared: it goes to the COM combo box, the combo's
 * handler reads its state, and the form's close handler closes it. Keyboard shortcuts reach the
 * shortcut provider through the form's own KeyUp event. An optional first argument is loaded into
 * the picture box as an image file.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using Extensions.Components;
using Extensions.Components.CustomComboBox;
using Extensions.Dialogs;

namespace ExtensionsExample
{
	/// <summary>
	/// Extensionsライブラリの使用例。各コントロールが報告する値を下のラベルに表示する。
	/// 使い方: ExtensionsExample.exe [画像ファイル]
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			// KeyPreview makes the form get key events before the focused child, so the KeyUp
			// handler below sees Ctrl+K even while a combo box or the list view has focus.
			Form form = new Form { Text = "Extensions example", ClientSize = new Size(900, 640), KeyPreview = true };
			FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
			Label report = new Label { Dock = DockStyle.Bottom, Height = 24, BorderStyle = BorderStyle.Fixed3D };
			form.Controls.Add(panel);
			form.Controls.Add(report);

			ColorComboBox colorCombo = new ColorComboBox { Width = 160 };
			colorCombo.SelectedIndexChanged += (s, e) => report.Text = "ColorComboBox: " + colorCombo.SelectedColorName;
			ColorListBox colorList = new ColorListBox { Width = 160, Height = 120 };
			colorList.SelectedIndexChanged += (s, e) => report.Text = "ColorListBox: " + colorList.SelectedColor.Name;

			// Each 16x16 bitmap is cleared to one colour, giving three plain swatches at indexes 0
			// red, 1 green and 2 blue for the image combo box.
			ImageList images = new ImageList { ImageSize = new Size(16, 16) };
			foreach (Color c in new[] { Color.Red, Color.Green, Color.Blue })
			{
				// Only the Graphics is disposed; the bitmap stays alive because the image list
				// keeps it.
				Bitmap bmp = new Bitmap(16, 16);
				using (Graphics g = Graphics.FromImage(bmp)) g.Clear(c);
				images.Images.Add(bmp);
			}
			ImageComboBox imageCombo = new ImageComboBox { Width = 120, ShowDetail = true, ImageList = images };
			imageCombo.SelectedIndexChanged += (s, e) => report.Text = "ImageComboBox: " + imageCombo.SelectedItem;

			SerialPort port = new SerialPort();
			// The port is handed over unopened; with AutoConnect set, the combo box opens or
			// closes it when the user commits a choice.
			ComComboBox comCombo = new ComComboBox { Width = 140, ComPort = port, AutoConnect = true };
			// The text reads port.IsOpen after the commit, so it shows whether that choice left
			// the port open.
			comCombo.SelectionChangeCommitted += (s, e) =>
				report.Text = "ComComboBox: PortNo " + comCombo.PortNo + (port.IsOpen ? ", open " + port.PortName : ", closed");

			ListViewEx listView = new ListViewEx { View = View.Details, LabelEdit = true, Width = 260, Height = 120 };
			listView.Columns.Add("name", 80);
			listView.Columns.Add("size", 60);
			listView.Columns.Add("date", 100);
			listView.Items.Add(new ListViewItem(new[] { "beta", "10", "2015-02-06" }));
			listView.Items.Add(new ListViewItem(new[] { "alpha", "9", "2014-07-02" }));
			listView.Items.Add(new ListViewItem(new[] { "gamma", "100", "2014-06-04" }));
			// ColumnModes is indexed by column: 0 compares as text, 1 as integers so "9" sorts
			// before "10" and "100", and 2 as dates.
			ListViewItemComparer sorter = new ListViewItemComparer();
			sorter.ColumnModes = new[] { ListViewItemComparer.ComparerMode.String, ListViewItemComparer.ComparerMode.Integer, ListViewItemComparer.ComparerMode.DateTime };
			listView.ListViewItemSorter = sorter;
			listView.ColumnClick += (s, e) =>
			{
				// Column is set on every header click; clicking the same column again flips the
				// order, and the report shows the resulting sorter.Order.
				sorter.Column = e.Column;
				listView.Sort();
				report.Text = "ListViewEx: column " + e.Column + " " + sorter.Order;
			};

			PictureBoxEx picture = new PictureBoxEx { Width = 200, Height = 150, BorderStyle = BorderStyle.FixedSingle };
			// With no argument the picture box starts empty.
			if (args.Length > 0)
				picture.ImageFile = args[0];
			picture.MouseWheel += (s, e) => report.Text = "PictureBoxEx: wheel " + e.Delta;
			// Wheel messages go to the focused control, so the box takes focus on hover for its
			// MouseWheel handler to run.
			picture.MouseEnter += (s, e) => picture.Focus();

			Button keyButton = new Button { Text = "Ctrl+K", AutoSize = true };
			keyButton.Click += (s, e) => report.Text = "ShortcutKeyProvider: Ctrl+K clicked the button";
			ShortcutKeyProvider shortcuts = new ShortcutKeyProvider();
			shortcuts.SetShortcutKeys(keyButton, Keys.Control | Keys.K);
			// KeyData carries the modifier bits, so Control|K matches the pair registered above;
			// other keys click nothing.
			form.KeyUp += (s, e) => shortcuts.PerformClickByKeys(e.KeyData);

			Button dumpButton = new Button { Text = "Dump list view", AutoSize = true };
			dumpButton.Click += (s, e) =>
			{
				// The using block disposes the dialog once the modal ShowDialog returns.
				using (ObjectDumpDialog dialog = new ObjectDumpDialog())
					dialog.ShowDialog(ObjectDumpDialog.ObjectDumpTypes.Properties, listView);
			};
			Button propertyButton = new Button { Text = "Properties of list view", AutoSize = true };
			propertyButton.Click += (s, e) =>
			{
				using (ObjectPropertyDialog dialog = new ObjectPropertyDialog())
					dialog.ShowDialog(listView);
			};

			// NormalOnly is the mode whose clicks toggle normal buttons and leave the power button
			// alone.
			buttonImage.buttonImageViewClass controller = new buttonImage.buttonImageViewClass { Size = new Size(400, 300) };
			controller.mouseEnable = buttonImage.buttonImageViewClass.MouseEnableFlag.NormalOnly;
			// The mask is shown as four hex digits read back through getButtonData after the
			// click.
			controller.ButtonClick += (s, b) => report.Text = "buttonImageViewClass: " + b + ", mask 0x" + controller.getButtonData().ToString("X4");

			panel.Controls.AddRange(new Control[] { colorCombo, colorList, imageCombo, comCombo, listView, picture,
				keyButton, dumpButton, propertyButton, controller });
			// Closing the port on FormClosed releases it when the window shuts, whatever the combo
			// box did with it.
			form.FormClosed += (s, e) => port.Close();
			// Run blocks until the form closes, so everything above must be wired before this
			// call.
			Application.Run(form);
		}
	}
}
