/*
 * Checks the registry-based device-name lookup, the older ComComboBox that opens a port chosen by
 * device name, the buttonImageViewClass mask and its four click modes, and how far the Analogmeter
 * bar fills. Picture tests show the control at 400x300 and click fixed points on it; port tests
 * take names from Receiver.Port.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using buttonImage;
using Xunit;
using ButtonData = buttonImage.buttonImageViewClass.ButtonData;
using MouseEnableFlag = buttonImage.buttonImageViewClass.MouseEnableFlag;

namespace Tests
{
	/// <summary>ManagedDevices, ComComboBox, the controller picture and the meter.</summary>
	public class ControlTests
	{
		[Fact]
		public void DeviceNamesComeFromTheRegistry()
		{
			using (new Receiver())
			{
				// Names map a display name ending in the port in parentheses to the bare port
				// name; a missing start key gives an empty map.
				var names = new ManagedDevices.ManagedDevices().GetComportDeviceNames();
				Assert.Equal(Receiver.Port, names["KRR-5FH receiver (" + Receiver.Port + ")"]);
				Assert.Empty(new ManagedDevices.ManagedDevices { RegStartKey = "SYSTEM\\None" }.GetComportDeviceNames());
			}
		}

		[Fact]
		public void ComComboBoxOpensTheChosenDevice()
		{
			using (new Receiver())
			using (SerialPort port = new SerialPort())
			{
				ComComboBox.ComComboBox combo = new ComComboBox.ComComboBox();
				UI.Raise(combo, "OnDropDown", EventArgs.Empty);
				// With no port set, a drop-down lists only the "Disconect" entry, spelled as the
				// control spells it.
				Assert.Equal(new object[] { "Disconect" }, new System.Collections.ArrayList(combo.Items).ToArray());

				combo.setComSerialPort(port);
				int raised = 0;
				combo.DropDownClosedAfter += (s, e) => raised++;
				// One choice: drop down, pick the device entry, then close the list, which is
				// where the combo acts.
				Action choose = () =>
				{
					UI.Raise(combo, "OnDropDown", EventArgs.Empty);
					Assert.Equal("Disconect", combo.Items[0]);
					combo.SelectedItem = "KRR-5FH receiver (" + Receiver.Port + ")";
					UI.Raise(combo, "OnDropDownClosed", EventArgs.Empty);
				};
				// Without autoComOpenFlag the choice only sets PortName; the port stays closed and
				// DropDownClosedAfter is not raised.
				choose();
				Assert.Equal(Receiver.Port, port.PortName);
				Assert.False(port.IsOpen);
				Assert.Equal(0, raised);

				// With the flag set, the same choice opens the port and raises the event once.
				combo.autoComOpenFlag = true;
				choose();
				Assert.True(port.IsOpen);
				Assert.Equal(1, raised);

				// Closing the list on index 0 closes the port.
				combo.SelectedIndex = 0;
				UI.Raise(combo, "OnDropDownClosed", EventArgs.Empty);
				Assert.False(port.IsOpen);

				choose();
				// comCloseFunc closes the port and moves the selection back to index 0.
				combo.comCloseFunc();
				Assert.False(port.IsOpen);
				Assert.Equal(0, combo.SelectedIndex);
			}
		}

		static buttonImageViewClass ShowPicture(Form form, MouseEnableFlag mode, Action<ButtonData> clicked)
		{
			buttonImageViewClass picture = new buttonImageViewClass();
			picture.mouseEnable = mode;
			picture.ButtonClick += (s, b) => clicked(b);
			form.Controls.Add(picture);
			picture.Size = new Size(400, 300);
			// The client area matches the picture so the fixed click points fall inside it.
			form.ClientSize = picture.Size;
			form.Show();
			Application.DoEvents();
			return picture;
		}

		// Where the placeholder picture has its buttons: L1 (up), L5 (up-left), SP1 and power.
		static readonly Point Up = new Point(98, 108), UpLeft = new Point(58, 108), Sp1 = new Point(140, 260), Power = new Point(200, 160);

		static void Click(buttonImageViewClass picture, Point p)
		{
			// The cursor is moved to the same point that the event arguments carry.
			Cursor.Position = picture.PointToScreen(p);
			UI.Raise(picture, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
		}

		[Fact]
		public void PictureMaskCountsACombinedButtonOnlyWithAllItsBits()
		{
			buttonImageViewClass picture = new buttonImageViewClass();
			// Clearing UpButton from 0x0009 leaves the mask unchanged.
			picture.setButtonData(0x0009);
			Assert.Equal(0x0009, picture.getButtonData());
			picture.setButtonData(ButtonData.UpButton, false);
			Assert.Equal(0x0009, picture.getButtonData());
			picture.setButtonData(0x0008);
			Assert.Equal(0x0008, picture.getButtonData());
			// Setting DownRightButton on 0x0008 gives 0x000E.
			picture.setButtonData(ButtonData.DownRightButton, true);
			Assert.Equal(0x000E, picture.getButtonData());
			picture.powerButtonFlag = true;
			// setButtonAllOff clears the mask and the power flag together.
			picture.setButtonAllOff();
			Assert.Equal(0, picture.getButtonData());
			Assert.False(picture.powerButtonFlag);
		}

		[Fact]
		public void NormalOnlyClickTogglesTheButtonAndItsBits()
		{
			using (Form form = new Form())
			{
				ButtonData? last = null;
				buttonImageViewClass picture = ShowPicture(form, MouseEnableFlag.NormalOnly, b => last = b);
				// In NormalOnly an up-left click reports UpLeftButton and sets 0x0009; an up click
				// then leaves 0x0008.
				Click(picture, UpLeft);
				Assert.Equal(ButtonData.UpLeftButton, last);
				Assert.Equal(0x0009, picture.getButtonData());
				Click(picture, Up);
				Assert.Equal(0x0008, picture.getButtonData());
				// The power click neither sets the flag nor raises ButtonClick, so last still
				// holds UpButton.
				Click(picture, Power);
				Assert.False(picture.powerButtonFlag);
				Assert.Equal(ButtonData.UpButton, last);
			}
		}

		[Fact]
		public void AllClickTogglesEveryButtonAndPowerOnlyThePowerButton()
		{
			using (Form form = new Form())
			{
				ButtonData? last = null;
				buttonImageViewClass picture = ShowPicture(form, MouseEnableFlag.ALL, b => last = b);
				// In ALL mode every button reports; the up click leaves 0x0001 and power turns on.
				Click(picture, Sp1);
				Assert.Equal(ButtonData.SP1Button, last);
				Click(picture, Up);
				Assert.Equal(0x0001, picture.getButtonData());
				Click(picture, Power);
				Assert.True(picture.powerButtonFlag);

				// PowerOnly ignores the up click, with no event and the mask unchanged, and lets
				// power toggle off.
				picture.mouseEnable = MouseEnableFlag.PowerOnly;
				last = null;
				Click(picture, Up);
				Assert.Null(last);
				Assert.Equal(0x0001, picture.getButtonData());
				Click(picture, Power);
				Assert.Equal(ButtonData.PowerButton, last);
				Assert.False(picture.powerButtonFlag);

				// NONE ignores even the power button.
				picture.mouseEnable = MouseEnableFlag.NONE;
				Click(picture, Power);
				Assert.False(picture.powerButtonFlag);
			}
		}

		[Fact]
		public void MeterFillsUpToItsValue()
		{
			AnalogMeter.Analogmeter meter = new AnalogMeter.Analogmeter();
			meter.Size = new Size(115, 92);
			meter.minDataValue = 0;
			meter.maxDataValue = 128;
			meter.dataValueColor = Color.Blue;
			meter.dataNoneColor = Color.White;
			// 64 within 0..128 fills half the bar, so a pixel a quarter across is filled and one
			// three quarters across is empty.
			meter.dataValue = 64;
			using (Bitmap bmp = new Bitmap(meter.Width, meter.Height))
			{
				// DrawToBitmap renders through the paint code without showing a form.
				meter.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
				// Two fifths of the height falls inside the bar in this 92-pixel-high control.
				int y = meter.Height * 2 / 5;
				Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(meter.Width / 4, y).ToArgb());
				Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(meter.Width * 3 / 4, y).ToArgb());
			}
		}
	}
}
