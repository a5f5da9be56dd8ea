/*
 * Drives the KRR5Maneger20150206 window against a Receiver process. Manager installs a
 * WindowsFormsSynchronizationContext, shows the form and reads its private controls by field name
 * through UI.Get. User actions are replayed by setting control properties or by calling protected
 * On... methods through UI.Raise, and UI.Pump runs the message loop until a condition holds. Error
 * boxes are closed by UI.CloseModal, whose returned titles tell whether a box appeared. The tests
 * then check the status and rate labels, the port, the reader, the picture and the meters.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using KRR5Maneger;
using Xunit;
using ButtonData = buttonImage.buttonImageViewClass.ButtonData;

namespace Tests
{
	/// <summary>The main window as the program opens it, driven through its own controls.</summary>
	public class ManagerFormTests
	{
		sealed class Manager : IDisposable
		{
			public readonly KRR5Maneger20150206 Form;
			/// <summary>Every status shown, in order.</summary>
			public readonly System.Collections.Generic.List<string> Shown = new System.Collections.Generic.List<string>();

			public Manager()
			{
				// Installed before the form exists so the reader's BackgroundWorker, started on
				// this thread, raises its events through the message loop that Pump and DoEvents
				// run.
				SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
				Form = new KRR5Maneger20150206();
				Form.Show();
				Application.DoEvents();
				// Subscribed after Show, so Shown holds only later statuses; tests look in it for
				// statuses that a following one replaces.
				Get<ToolStripStatusLabel>("statusLabel").TextChanged += (s, e) => Shown.Add(Status);
			}

			public T Get<T>(string field) { return UI.Get<T>(Form, field); }
			public string Status { get { return Get<ToolStripStatusLabel>("statusLabel").Text; } }
			public string Rate { get { return Get<Label>("bandrateLabel").Text; } }
			public ComComboBox.ComComboBox Com { get { return Get<ComComboBox.ComComboBox>("comComboBox"); } }
			public System.IO.Ports.SerialPort Port { get { return Get<System.IO.Ports.SerialPort>("serialport"); } }
			public buttonImage.buttonImageViewClass Picture { get { return Get<buttonImage.buttonImageViewClass>("buttonimage"); } }
			public AnalogMeter.Analogmeter[] Meters { get { return Get<AnalogMeter.Analogmeter[]>("adMeter"); } }
			public bool Reading { get { var w = Get<KRR5Class.KRRClass>("krr").krrBackGraundWorker; return w != null && w.IsBusy; } }

			/// <summary>Drops the COM list down and chooses the item, as the user does.</summary>
			public string Choose(string item)
			{
				UI.Raise(Com, "OnDropDown", EventArgs.Empty);
				Com.SelectedIndex = Com.Items.IndexOf(item);
				// OnDropDownClosed runs inside CloseModal so any box it opens is closed and its
				// title returned; an empty string means none appeared.
				return UI.CloseModal(() => UI.Raise(Com, "OnDropDownClosed", EventArgs.Empty), Form);
			}

			public void ChooseReceiver()
			{
				Assert.Equal("", Choose("KRR-5FH receiver (" + Receiver.Port + ")"));
				Assert.True(UI.Pump(() => Status.StartsWith("ReceiveData:")));
			}

			/// <summary>Runs the message loop until reading ends with the port closed; returns the boxes shown.</summary>
			public string UntilPortClosed()
			{
				// CloseModal dismisses the error box the form shows when reading ends, while Pump
				// waits for the port to close.
				return UI.CloseModal(() => UI.Pump(() => !Port.IsOpen), Form);
			}

			public void Dispose()
			{
				Port.Close();
				Form.Close();
				Form.Dispose();
			}
		}

		[Fact]
		public void StartShowsTheWindow()
		{
			using (Manager m = new Manager())
			{
				Assert.Equal("KRR-5FH Manager ver " + typeof(KRR5Maneger20150206).Assembly.GetName().Version, m.Form.Text);
				Assert.Equal("Please select COM port", m.Status);
				Assert.Equal("Disconect", m.Com.Text);
				Assert.Equal(new Size(400, 300), m.Picture.Image.Size);
				Assert.Equal(new[] { "PA1", "PA2", "PA3", "PA4" }, Array.ConvertAll(m.Meters, a => a.titleName));
				Assert.All(m.Meters, a => Assert.Equal(128, a.maxDataValue));
			}
		}

		[Fact]
		public void ChoosingTheReceiverFindsItsRateAndReads()
		{
			using (Receiver receiver = new Receiver())
			using (Manager m = new Manager())
			{
				m.ChooseReceiver();
				Assert.Equal("115200bps", m.Rate);
				Assert.True(m.Get<RadioButton>("br115kRadioButton").Checked);
				Assert.True(m.Port.IsOpen && m.Reading);

				// Choosing it again while reading finds the rate again and reads on. The choice comes
				// right after a reading, while the reader pauses, so closing the port for the list
				// does not cut an exchange short.
				bool read = false;
				m.Get<KRR5Class.KRRClass>("krr").krrBackGraundWorker.ProgressChanged += (s, e) => read = true;
				Assert.True(UI.Pump(() => { Application.DoEvents(); return read; }));
				m.ChooseReceiver();
				Assert.True(m.Port.IsOpen && m.Reading);

				m.Choose("Disconect");
				Assert.False(m.Port.IsOpen);
			}
		}

		[Fact]
		public void ChoosingAPortWhereNothingAnswersClosesIt()
		{
			using (Receiver receiver = new Receiver())
			using (Manager m = new Manager())
			{
				receiver.Signal("STOP");
				// With nothing answering, choosing the port shows one ERRER box, sets the rate
				// label to seven asterisks, closes the port and returns the list to its first
				// item.
				Assert.Equal("ERRER;", m.Choose("KRR-5FH receiver (" + Receiver.Port + ")"));
				Assert.Equal("KRR no receive", m.Status);
				Assert.Equal("*******", m.Rate);
				Assert.False(m.Port.IsOpen);
				Assert.Equal(0, m.Com.SelectedIndex);
			}
		}

		[Fact]
		public void ReadFindsTheRateAgainAndReadingGoesOn()
		{
			using (Receiver receiver = new Receiver())
			using (Manager m = new Manager())
			{
				m.Get<Button>("brReadButton").PerformClick();
				// Before any port is chosen, the read only reports that the port is not open.
				Assert.StartsWith("Com Port don't Open", m.Status);

				m.ChooseReceiver();
				m.Get<Button>("brReadButton").PerformClick();
				// Shown is searched because the read status is replaced once reading resumes; pa3
				// reaching the third meter proves that reading resumed.
				Assert.Contains("Read Bandrate 115200bps ", m.Shown);
				Assert.Equal("115200bps", m.Rate);
				receiver.State("pa3=77\n");
				Assert.True(UI.Pump(() => m.Meters[2].dataValue == 77));

				receiver.Signal("STOP");
				m.Get<Button>("brReadButton").PerformClick();
				Assert.Equal("KRR no receive", m.Status);
				Assert.Equal("*******", m.Rate);
				Assert.False(m.Port.IsOpen);
			}
		}

		[Fact]
		public void ChoosingTheOtherRateWritesItAndReadingGoesOn()
		{
			using (Receiver receiver = new Receiver())
			using (Manager m = new Manager())
			{
				m.ChooseReceiver();
				// Checking the 1.25M radio button writes the rate and moves the port to 1250000,
				// and the pa1 value shows that reading continues at that rate.
				m.Get<RadioButton>("br1_25MRadioButton").Checked = true;
				Assert.Contains("Write Bandrate 1.25Mbps ", m.Shown);
				Assert.Equal("1.25Mbps", m.Rate);
				Assert.Equal(1250000, m.Port.BaudRate);
				receiver.State("pa1=5\n");
				Assert.True(UI.Pump(() => m.Meters[0].dataValue == 5));

				m.Get<Button>("brReadButton").PerformClick();
				Assert.Contains("Read Bandrate 1.25Mbps ", m.Shown);

				receiver.Signal("STOP");
				// A failed write clears both radio buttons and shows eight asterisks, where a
				// failed read shows seven.
				m.Get<RadioButton>("br115kRadioButton").Checked = true;
				Assert.Equal("KRR no receive", m.Status);
				Assert.Equal("********", m.Rate);
				Assert.False(m.Get<RadioButton>("br115kRadioButton").Checked || m.Get<RadioButton>("br1_25MRadioButton").Checked);
				Assert.False(m.Port.IsOpen);
			}
		}

		[Fact]
		public void LiveDataReachesThePictureAndMetersUntilTheReceiverStops()
		{
			using (Receiver receiver = new Receiver())
			using (Manager m = new Manager())
			{
				m.ChooseReceiver();
				receiver.State("buttons=0x0120\npa1=10\npa2=20\npa3=30\npa4=128\n");
				// The meters take the pa values as they are, up to 128, and the picture gets the
				// buttons word unchanged.
				Assert.True(UI.Pump(() => m.Meters[3].dataValue == 128));
				Assert.Equal(0x0120, m.Picture.getButtonData());
				Assert.Equal(new[] { 10, 20, 30, 128 }, Array.ConvertAll(m.Meters, a => a.dataValue));
				Assert.StartsWith("ReceiveData:BF 7F 00 07 3F 7F 00 07 00 01 02 00", m.Status);

				receiver.Signal("STOP");
				// Stopping the receiver ends reading with one ERRER box, and the picture and
				// meters are reset to 0.
				Assert.Equal("ERRER;", m.UntilPortClosed());
				Assert.Equal("KRR no receive", m.Status);
				Assert.Equal(0, m.Picture.getButtonData());
				Assert.All(m.Meters, a => Assert.Equal(0, a.dataValue));
			}
		}

		[Fact]
		public void ReplyOfAnotherIdEndsReading()
		{
			using (Receiver receiver = new Receiver())
			using (Manager m = new Manager())
			{
				m.ChooseReceiver();
				receiver.State("id=30\n");
				// A reply with another id ends reading too, but with the receive-false status
				// instead of no receive.
				Assert.Equal("ERRER;", m.UntilPortClosed());
				Assert.Equal("KRR receive false", m.Status);
			}
		}

		[Fact]
		public void PowerButtonStopsReadingAndChoosingThePortStartsItAgain()
		{
			using (Receiver receiver = new Receiver())
			using (Manager m = new Manager())
			{
				m.ChooseReceiver();
				Assert.True(m.Picture.powerButtonFlag);
				// The power button of the placeholder picture is at 180..220, 140..180.
				Cursor.Position = m.Picture.PointToScreen(new Point(200, 160));
				// The cursor is placed at the same picture point as the event arguments, so either
				// source gives the power button's location.
				UI.Raise(m.Picture, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, 200, 160, 0));
				// The click stops the reader, closes the port and clears powerButtonFlag; choosing
				// the port again restarts reading, as pa4 reaching the fourth meter shows.
				Assert.True(UI.Pump(() => m.Status == "Stop KRR Data"));
				Assert.False(m.Port.IsOpen || m.Reading);
				Assert.False(m.Picture.powerButtonFlag);

				m.ChooseReceiver();
				receiver.State("pa4=42\n");
				Assert.True(UI.Pump(() => m.Meters[3].dataValue == 42));
			}
		}
	}
}
