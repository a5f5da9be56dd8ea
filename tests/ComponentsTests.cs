/*
 * Puts each Extensions control on a fresh form shown so that its handle exists, then drives it
 * through public members and, instead of real input, through UI.Raise with handler names such as
 * OnDropDown or OnMouseWheel. Results are read back from items, properties, private fields fetched
 * with UI.Get and the text of modal dialogs. Port tests take their port name from Receiver.Port
 * and check the "Disconnect" entry that heads the list.
 */
using System;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Windows.Forms;
using Extensions.Components;
using Extensions.Components.CustomComboBox;
using Extensions.Dialogs;
using Extensions.Events;
using Xunit;

namespace Tests
{
	/// <summary>The Extensions controls and dialogs, shown on a form under Xvfb.</summary>
	public class ComponentsTests
	{
		/// <summary>
		/// Adds the control, shows the form and pumps pending messages so layout and handle exist
		/// before the test reads anything; returning the control allows one-line setup.
		/// </summary>
		static T Show<T>(Form form, T control) where T : Control
		{
			form.Controls.Add(control);
			form.Show();
			Application.DoEvents();
			return control;
		}

		[Fact]
		public void ColorComboBoxAndListBoxGiveTheChosenColor()
		{
			using (Form form = new Form())
			{
				ColorComboBox combo = Show(form, new ColorComboBox());
				// GetColorIndex gives the position of the colour in the current set.
				combo.SelectedIndex = combo.GetColorIndex(Color.Red);
				Assert.Equal(Color.Red, combo.SelectedColor);
				Assert.Equal("Red", combo.SelectedColorName);

				// The Compact set holds 16 colours with Navy at index 6.
				combo.ColorSet = ColorComboBox.ColorSets.Compact;
				Assert.Equal(16, combo.Items.Count);
				Assert.Equal(6, combo.GetColorIndex(Color.Navy));
				// A FromArgb colour with Navy's RGB is not equal to the named Navy, and a colour
				// not found gives 0 here rather than -1.
				Assert.Equal(0, combo.GetColorIndex(Color.FromArgb(0, 0, 128)));
				combo.ColorSet = ColorComboBox.ColorSets.System;
				Assert.All(combo.Items.Cast<Color>(), c => Assert.True(c.IsSystemColor));
				// Only checks that opening and closing the list with ShowDetail off does not
				// throw.
				combo.ShowDetail = false;
				combo.DroppedDown = true;
				Application.DoEvents();
				combo.DroppedDown = false;

				ColorListBox list = Show(form, new ColorListBox());
				// The default list holds no system colours; switching ColorType to System loads
				// them.
				Assert.All(list.Items.Cast<Color>(), c => Assert.False(c.IsSystemColor));
				list.ColorType = ColorListBox.ColorTypes.System;
				list.SelectedIndex = list.Items.IndexOf(SystemColors.Window);
				Application.DoEvents();
				// After deselecting, SelectedColor still reports the last chosen colour.
				list.SelectedIndex = -1;
				Assert.Equal(SystemColors.Window, list.SelectedColor);
			}
		}

		[Fact]
		public void ImageComboBoxLabelsEveryImage()
		{
			using (Form form = new Form())
			{
				ImageComboBox combo = Show(form, new ImageComboBox());
				ImageList images = new ImageList { ImageSize = new Size(32, 32) };
				for (int i = 0; i < 3; i++)
					images.Images.Add(new Bitmap(32, 32));
				// AutoHeight makes ItemHeight follow the 32-pixel images once the list is
				// assigned.
				combo.AutoHeight = true;
				combo.ShowDetail = true;
				combo.ImageList = images;
				Assert.Equal(32, combo.ItemHeight);
				combo.Items.Add("first");
				// Each drop-down fills entries for images beyond the existing items, labelled
				// "image N" counting from 1; the second call adds nothing, so three images give
				// three entries.
				UI.Raise(combo, "OnDropDown", EventArgs.Empty);
				UI.Raise(combo, "OnDropDown", EventArgs.Empty);
				Assert.Equal(new object[] { "first", "image 2", "image 3" }, combo.Items.Cast<object>().ToArray());
			}
		}

		[Fact]
		public void ComComboBoxListsPortsAndClosesWithCloseText()
		{
			using (new Receiver())
			using (SerialPort port = new SerialPort(Receiver.Port))
			using (Form form = new Form())
			{
				Extensions.Components.CustomComboBox.ComComboBox combo = Show(form, new Extensions.Components.CustomComboBox.ComComboBox());
				combo.ComPort = port;
				combo.AutoConnect = true;
				// After a drop-down the first entry is "Disconnect" and the rest are port names.
				UI.Raise(combo, "OnDropDown", EventArgs.Empty);
				string[] items = combo.Items.Cast<string>().ToArray();
				Assert.Equal("Disconnect", items[0]);
				Assert.Contains(Receiver.Port, items);
				// The names after the first must already be in StringComparer order.
				string[] sorted = items.Skip(1).ToArray();
				Array.Sort(sorted, new Extensions.Collections.StringComparer());
				Assert.Equal(sorted, items.Skip(1));

				// Index 0 gives PortNo 0; selecting the port by text gives -1 because a Unix name
				// has no number, and setting PortNo 0 selects index 0 again.
				combo.SelectedIndex = 0;
				Assert.Equal(0, combo.PortNo);
				combo.Text = Receiver.Port;
				Assert.Equal(Receiver.Port, combo.SelectedItem);
				Assert.Equal(-1, combo.PortNo);
				combo.PortNo = 0;
				Assert.Equal(0, combo.SelectedIndex);

				// A Unix port name has no COM number, so choosing it reverts the choice.
				UI.Raise(combo, "OnDropDown", EventArgs.Empty);
				combo.SelectedItem = Receiver.Port;
				UI.Raise(combo, "OnSelectionChangeCommitted", EventArgs.Empty);
				Assert.Equal("Disconnect", combo.Text);
				// The port stays closed after the reverted choice.
				Assert.False(port.IsOpen);

				// Choosing "Disconnect" closes a port that was open.
				port.Open();
				combo.SelectedIndex = 0;
				UI.Raise(combo, "OnSelectionChangeCommitted", EventArgs.Empty);
				Assert.False(port.IsOpen);
			}
		}

		[Fact]
		public void ListViewSortsByColumnAndFlipsOnTheSameColumn()
		{
			using (Form form = new Form())
			{
				ListViewEx view = Show(form, new ListViewEx { View = View.Details, LabelEdit = true });
				view.Columns.Add("name");
				view.Columns.Add("size");
				view.Columns.Add("date");
				view.Items.Add(new ListViewItem(new[] { "b", "10", "2020-01-03" }));
				view.Items.Add(new ListViewItem(new[] { "c", "9", "2020-01-01" }));
				view.Items.Add(new ListViewItem(new[] { "a", "100", "2020-01-02" }));
				ListViewItemComparer sorter = new ListViewItemComparer();
				sorter.ColumnModes = new[] { ListViewItemComparer.ComparerMode.String, ListViewItemComparer.ComparerMode.Integer, ListViewItemComparer.ComparerMode.DateTime };
				view.ListViewItemSorter = sorter;
				// Concatenates the first-column texts in display order.
				Func<string> order = () => string.Concat(view.Items.Cast<ListViewItem>().Select(i => i.Text));

				// The default sort is column 0 ascending as text.
				view.Sort();
				Assert.Equal("abc", order());
				// Sizes 10, 9 and 100 compare as integers, giving c(9), b(10), a(100); as text 100
				// would come before 9.
				sorter.Column = 1;
				view.Sort();
				Assert.Equal("cba", order());
				// Setting the same column again flips the order to descending.
				sorter.Column = 1;
				view.Sort();
				Assert.Equal(SortOrder.Descending, sorter.Order);
				Assert.Equal("abc", order());
				// A new column keeps the descending order: dates 03, 02, 01 give b, a, c.
				sorter.Column = 2;
				view.Sort();
				Assert.Equal("bac", order());
				// A column past the column modes is compared as text, whatever the column before it was.
				sorter.Order = SortOrder.Ascending;
				sorter.Column = 1;
				sorter.ColumnModes = new[] { ListViewItemComparer.ComparerMode.String, ListViewItemComparer.ComparerMode.Integer };
				view.Sort();
				sorter.Column = 2;
				view.Sort();
				Assert.Equal("cab", order());
				sorter.Order = SortOrder.None;
				// With SortOrder.None every pair compares equal.
				Assert.Equal(0, sorter.Compare(view.Items[0], view.Items[1]));

				ListViewEx.ScrollDirections? scrolled = null;
				view.Scroll += d => scrolled = d;
				// The message number 0x115 is reported through Scroll as a vertical scroll.
				Message m = Message.Create(view.Handle, 0x115, IntPtr.Zero, IntPtr.Zero);
				// WndProc is protected, so it is invoked through reflection.
				typeof(ListViewEx).GetMethod("WndProc", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(view, new object[] { m });
				Assert.Equal(ListViewEx.ScrollDirections.Vertical, scrolled);

				// F2 on the focused item starts a label edit; an empty label is not kept, and
				// after focus loss the item again reads "c", its text before the edit.
				ListViewItem item = view.Items[0];
				item.Selected = true;
				item.Focused = true;
				UI.Raise(view, "OnKeyUp", new KeyEventArgs(Keys.F2));
				item.Text = "";
				UI.Raise(view, "OnLostFocus", EventArgs.Empty);
				Assert.Equal("c", item.Text);
			}
		}

		[Fact]
		public void PictureBoxExZoomsWithTheWheelUntilFixed()
		{
			string file = Path.GetTempFileName() + ".png";
			using (Bitmap bmp = new Bitmap(40, 20))
				bmp.Save(file);
			try
			{
				using (Form form = new Form())
				{
					PictureBoxEx box = Show(form, new PictureBoxEx());
					Func<Rectangle> rect = () => UI.Get<Rectangle>(box, "imageRect");
					Action<int, int> wheel = (delta, times) =>
					{
						for (int i = 0; i < times; i++)
							UI.Raise(box, "OnMouseWheel", new MouseEventArgs(MouseButtons.None, 0, 0, 0, delta));
					};
					// A wheel step with no image loaded has no lasting effect.
					wheel(120, 1);
					box.ImageFile = file;
					// A newly loaded image starts at its own size at the origin.
					Assert.Equal(new Rectangle(0, 0, 40, 20), rect());
					// Two notches up grow 40x20 to 44x22.
					wheel(120, 2);
					Assert.Equal(new Size(44, 22), rect().Size);
					// Zoom stops at 200x100 going up and at 2x1 going down, however many notches
					// follow.
					wheel(120, 200);
					Assert.Equal(new Size(200, 100), rect().Size);
					wheel(-120, 200);
					Assert.Equal(new Size(2, 1), rect().Size);

					// The two moves add up to (16+8, 8+0), so after the mouse-up the second move
					// starts from where the first left the image.
					box.ResizeAndMove(new Point(16, 8));
					UI.Raise(box, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
					box.ResizeAndMove(new Point(8, 0));
					Assert.Equal(new Point(24, 8), rect().Location);

					// In Fix mode the wheel no longer changes the size.
					box.Mode = PictureBoxEx.Modes.Fix;
					wheel(120, 3);
					Assert.Equal(new Size(2, 1), rect().Size);

					// A missing file is ignored and the previous file name is kept.
					box.ImageFile = file + ".missing";
					Assert.Equal(file, box.ImageFile);
				}
			}
			finally { File.Delete(file); }
		}

		[Fact]
		public void ShortcutKeysClickTheirButton()
		{
			using (Form form = new Form())
			{
				Button button = new Button();
				ToolStrip strip = new ToolStrip();
				ToolStripButton stripButton = new ToolStripButton("t");
				strip.Items.Add(stripButton);
				form.Controls.Add(strip);
				Show(form, button);
				string clicked = "";
				button.Click += (s, e) => clicked += "button;";
				stripButton.Click += (s, e) => clicked += "strip;";

				// Shortcuts work for a plain Control and for a ToolStripItem alike.
				ShortcutKeyProvider keys = new ShortcutKeyProvider();
				keys.SetShortcutKeys(button, Keys.Control | Keys.S);
				keys.SetShortcutKeys(stripButton, Keys.F5);
				Assert.Equal(Keys.F5, keys.GetShortcutKeys(stripButton));
				Assert.True(keys.PerformClickByKeys(Keys.Control | Keys.S));
				Assert.True(keys.PerformClickByKeys(Keys.F5));
				// An unregistered key returns false and clicks nothing, so the log holds exactly
				// two clicks.
				Assert.False(keys.PerformClickByKeys(Keys.F6));
				Assert.Equal("button;strip;", clicked);
			}
		}

		[Fact]
		public void DialogsShowTheObject()
		{
			Version version = new Version(1, 2);
			using (ObjectDumpDialog dump = new ObjectDumpDialog())
			{
				// Inner controls are fetched by field name.
				TextBox text = UI.Get<TextBox>(dump, "ObjectDumpTextBox");
				string selected = null;
				// Shown runs while the dialog is modal, so the select-all menu item is exercised
				// before it closes.
				dump.Shown += (s, e) =>
				{
					UI.Get<ToolStripMenuItem>(dump, "menuSelectAll").PerformClick();
					selected = text.SelectedText;
				};
				// The caption is the object's full type name followed by the dump kind.
				Assert.Equal("System.Version : Properties;", UI.CloseModal(() => dump.ShowDialog(ObjectDumpDialog.ObjectDumpTypes.Properties, version)));
				Assert.Equal("System.Version : Properties", dump.Text);
				Assert.Contains("Major=1", text.Text);
				// The Properties kind omits methods such as CompareTo, which DumpObjects.Dump
				// includes.
				Assert.DoesNotContain("CompareTo", text.Text);
				// Carriage returns are removed so a line-ending difference between Text and
				// SelectedText does not fail the check.
				Assert.Equal(text.Text.Replace("\r", ""), selected.Replace("\r", ""));

				// The string overload shows each argument as one line.
				UI.CloseModal(() => dump.ShowDialog("a", "b"));
				Assert.Equal(new[] { "a", "b" }, text.Lines);
			}
			using (ObjectPropertyDialog property = new ObjectPropertyDialog())
			{
				UI.CloseModal(() => property.ShowDialog(version));
				// The property grid gets the same instance that was passed in.
				Assert.Same(version, UI.Get<PropertyGrid>(property, "propertyGrid").SelectedObject);
			}
		}

		[Fact]
		public void MessageInformationIsTheFirstLine()
		{
			// Information is the first message line, and is empty when no lines were given.
			TMessageEventArgs e = new TMessageEventArgs(TMessageEventArgs.MessageTypes.Information, "first", "second");
			Assert.Equal("first", e.Information);
			Assert.Equal(string.Empty, new TMessageEventArgs(TMessageEventArgs.MessageTypes.Error).Information);
			Assert.Equal(string.Empty, new TMessageEventArgs().Information);
			// Setting Information replaces the whole message with that single line.
			e.Information = "only";
			Assert.Equal(new[] { "only" }, e.Message);
		}
	}
}
