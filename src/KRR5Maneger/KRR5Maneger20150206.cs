/*
 * Displays and configures a serial-connected device through KRR5Class.KRRClass, showing its
 * buttons as an image and four analog inputs as meters. The constructor creates one SerialPort
 * that the COM combo box and krr share. Choosing a port probes the device at 115200 and then
 * 1250000 bps, then starts krr's background worker. Its ProgressChanged pushes button, analog and
 * raw received bytes to the UI, and RunWorkerCompleted clears them and reports why it stopped.
 * Probing and rate changes first stop a running worker and restart it only if it had been busy.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;




namespace KRR5Maneger
{
	public partial class KRR5Maneger20150206 : Form
	{
		buttonImage.buttonImageViewClass buttonimage;
		AnalogMeter.Analogmeter[] adMeter;
		KRR5Class.KRRClass krr;

		/// <summary>
		/// A single port object is given to both comComboBox and krr, so the port the combo box
		/// opens or closes is the one krr reads and writes.
		/// </summary>
		System.IO.Ports.SerialPort serialport = new System.IO.Ports.SerialPort();


		public KRR5Maneger20150206()
		{
			InitializeComponent();
			System.Reflection.Assembly assem = System.Reflection.Assembly.GetExecutingAssembly();
			Version ver = assem.GetName().Version;
			this.Text = "KRR-5FH Manager ver " + ver.ToString();

			//buttonImage初期化
			initButtonImage();
			//i/ADMeter初期化
			initADMeter();

			krr = new KRR5Class.KRRClass();
			comComboBox.setComSerialPort(serialport);
			krr.krrPort = serialport;
			// Sets the port to 115200 before any device is found; brReadFunc later resets it to
			// whichever rate it probes.
			krr.initKrrPort(115200);


			comComboBox.SelectedIndex = 0;
			statusLabel.Text = "Please select COM port";

		}

		private void initButtonImage()
		{
			buttonimage = new buttonImage.buttonImageViewClass();
			buttonimage.mouseEnable = buttonImage.buttonImageViewClass.MouseEnableFlag.PowerOnly;
			buttonimage.Location = new System.Drawing.Point(0, 0);
			buttonimage.Dock = DockStyle.Fill;
			buttonimage.BackgroundImageLayout = ImageLayout.None;
			krrTableLayoutPanel.Controls.Add(buttonimage, 1, 3);
			buttonimage.ButtonClick += new buttonImage.buttonImageViewClass.buttonImageClickEventHandler(buttonimage_ButtonClick);
			buttonimage.Margin = new Padding(0, 0, 0, 0);
		}
		private void initADMeter()
		{
			// With the designer's 120x390 group box, each meter is 115 wide and (390-20)/4 = 92
			// high, placed at y = 15, 107, 199 and 291.
			adMeter = new AnalogMeter.Analogmeter[4];

			int meterWidth = analogGroupBox.Width -5;
			int meterHeight = ( analogGroupBox.Height - 20 )/4;

			for (int i = 0; i < 4; i++)
			{
				adMeter[i] = new AnalogMeter.Analogmeter();
				adMeter[i].Location = new Point(5, 15+meterHeight*i);
				adMeter[i].Size = new System.Drawing.Size(meterWidth, meterHeight);
				adMeter[i].minDataValue = 0;
				// Values pushed from krr.analogData are shown on a 0 to 128 scale.
				adMeter[i].maxDataValue = 128;
				adMeter[i].titleName = "PA"+ (i+1).ToString();
				adMeter[i].dataValue = 0;

				adMeter[i].titleColor = Color.FromArgb(90, 90, 150);
				adMeter[i].dataValueColor = Color.FromArgb( 95, 110, 225);
				adMeter[i].dataNoneColor = Color.White;
				adMeter[i].lineColor = Color.Black;

				adMeter[i].mainScaleCount = 4;
				adMeter[i].subScaleCount = 16;

				adMeter[i].telltaleColor = Color.FromArgb(90, 90, 150);
				adMeter[i].titleFont = new Font(adMeter[i].Font, FontStyle.Bold);
			}

			analogGroupBox.Controls.AddRange(adMeter);
		}
		/// <summary>
		/// After a port is chosen, a failed probe closes the port and shows an error; on success
		/// the worker is started unless it is already running.
		/// </summary>
		private void comComboBox_DropDownClosedAfter(object sender, EventArgs e)
		{
			if (!brReadFunc())
			{
				comClose();
				MessageBox.Show(this, "KRR not found!!", "ERRER", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			// A reader that was running has already been restarted by brReadFunc.
			else if (krr.krrBackGraundWorker == null || !krr.krrBackGraundWorker.IsBusy)
			{
				krrBackGraundWorker_Start();
			}
		}
		private void comClose()
		{
			comComboBox.comCloseFunc();
		}


		private void buttonimage_ButtonClick(object sender, buttonImage.buttonImageViewClass.ButtonData buttonNum)
		{
			if (buttonNum == buttonImage.buttonImageViewClass.ButtonData.PowerButton)
			{
				// The sender is the power button itself, and its selectFlag decides between
				// starting the reader and stopping it and closing the port.
				buttonImage.oneButtonImageClass powerButton = (buttonImage.oneButtonImageClass)sender;
				if (powerButton.selectFlag)
				{
					krrBackGraundWorker_Start();
				}
				else
				{
					krrBackGraundCancel();
					comClose();
				}
			}
		}
		/// <summary>
		/// The worker is created once, and its handlers are attached only at creation, so later
		/// starts do not subscribe them again.
		/// </summary>
		private void krrBackGraundWorker_Start()
		{
			// Shows the power button as on; RunWorkerCompleted turns it off again.
			buttonimage.powerButtonFlag = true;
			if (krr.krrBackGraundWorker == null)
			{
				krr.initKrrBackGraundWorker();
				krr.krrBackGraundWorker.ProgressChanged += new ProgressChangedEventHandler(krrBackGraundWorker_ProgressChanged);
				krr.krrBackGraundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(krrBackGraundWorker_RunWorkerCompleted);
			}

			statusLabel.Text = "Get KRR Data START!!";
			krr.krrBackGraundWorker.RunWorkerAsync();
		}
		/// <summary>
		/// CancelAsync only requests a stop. BackgroundWorker reports completion by posting to the
		/// UI thread, so IsBusy stays true until DoEvents lets that message run. When this returns,
		/// krrBackGraundWorker_RunWorkerCompleted has already run, and any status text the caller
		/// sets afterwards replaces its message.
		/// </summary>
		private void krrBackGraundCancel()
		{
			if ((krr.krrBackGraundWorker != null) && (krr.krrBackGraundWorker.IsBusy))
			{
				statusLabel.Text = "Data Read Cancel ";
				krr.krrBackGraundWorker.CancelAsync();
				krr.krrBackGraundWorker.DoWork -= null;
				while (krr.krrBackGraundWorker.IsBusy)
				{
					Application.DoEvents();
				}
			}
		}






		/// <summary>
		/// Runs on the UI thread after every stop, including a cancel. It clears the buttons, power
		/// flag and meters, then reports krr.sendDataInfo. ReceiveFalse and IDFalse also close the
		/// port and show an error box. Other unlisted values close the port and ignore any
		/// exception from doing so.
		/// </summary>
		private void krrBackGraundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{

			buttonimage.setButtonAllOff();
			buttonimage.powerButtonFlag = false;

			//アナログメータオールクリア
			for (int i = 0; i < adMeter.Length; i++)
			{
				adMeter[i].dataValue = 0;
			}
			buttonimage.Invalidate();


			switch (krr.sendDataInfo)
			{
				case KRR5Class.KRRClass.SynchronizeErrer.TRUE:
					statusLabel.Text = "Stop KRR Data";
					break;
				case KRR5Class.KRRClass.SynchronizeErrer.ComPortNull:
					statusLabel.Text = "No Com Port";
					break;
				case KRR5Class.KRRClass.SynchronizeErrer.ComPortNotOpen:
					statusLabel.Text = "Com Port don't Open";
					break;
				case KRR5Class.KRRClass.SynchronizeErrer.ReceiveFalse:
					statusLabel.Text = "KRR no receive";
					comClose();
					MessageBox.Show(this, "KRR not found!!", "ERRER", MessageBoxButtons.OK, MessageBoxIcon.Error);
					break;
				case KRR5Class.KRRClass.SynchronizeErrer.IDFalse:
					statusLabel.Text = "KRR receive false";
					comClose();
					MessageBox.Show(this, "KRR receive false!!", "ERRER", MessageBoxButtons.OK, MessageBoxIcon.Error);
					break;
				default:
					statusLabel.Text = "????";
					try
					{
						comClose();
					}
					catch { }
					break;
			}

		}

		/// <summary>
		/// Copies krr's latest button and analog data into the views and lists the received bytes
		/// in hex. For example, bytes 0x0A and 0xFF give "ReceiveData:0A FF ".
		/// </summary>
		private void krrBackGraundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			buttonimage.setButtonData(krr.buttonAllData);
			for (int i = 0; i < adMeter.Length; i++)
			{
				adMeter[i].dataValue = krr.analogData[i];
			}


			string str = "ReceiveData:";
			for (int i = 0; i < krr.controllerlReceiveCom.Length; i++)
			{
				str += krr.controllerlReceiveCom[i].ToString("X2") + " ";
			}

			statusLabel.Text = str;
		}


		

		/// <summary>
		/// Unlike the port-selection path, a failed read only closes the port and shows no message
		/// box.
		/// </summary>
		private void brReadButton_Click(object sender, EventArgs e)
		{
			if (!brReadFunc())
			{
				comClose();
			}

		}


		/// <summary>
		/// Records whether the worker was running and stops it, then tries 115200 and, if that
		/// fails, 1250000. On success it updates the label and radio buttons through
		/// setBrRadioButton, so no rate is written back. It restarts the worker if it had been
		/// running. If both attempts fail, the status shows the error from the 1.25M attempt, both
		/// radios are cleared, and it returns false.
		/// </summary>
		private bool brReadFunc()
		{
			bool flag = false;

			if (krr.krrBackGraundWorker == null)
			{
				flag = false;
			}
			else
			{
				flag = krr.krrBackGraundWorker.IsBusy;
			}

			krrBackGraundCancel();

			KRR5Class.KRRClass.SynchronizeErrer er = brReadFunc(115200);

			if (er == KRR5Class.KRRClass.SynchronizeErrer.TRUE)
			{

				bandrateLabel.Text = "115200bps";
				statusLabel.Text = "Read Bandrate 115200bps ";
				setBrRadioButton(br1_25MRadioButton, false);
				setBrRadioButton(br115kRadioButton, true);
				//動いていたらもう一度start
				if (flag)
				{
					krrBackGraundWorker_Start();
				}


				return true;
			}
			else
			{
				er = brReadFunc(1250000);

				if (er == KRR5Class.KRRClass.SynchronizeErrer.TRUE)
				{

					bandrateLabel.Text = "1.25Mbps";
					statusLabel.Text = "Read Bandrate 1.25Mbps ";
					setBrRadioButton(br115kRadioButton, false);
					setBrRadioButton(br1_25MRadioButton, true);
					//動いていたらもう一度start
					if (flag)
					{
						krrBackGraundWorker_Start();
					}

					return true;
				}
				else
				{
					setStausLabel(er);
					bandrateLabel.Text = "*******";
					setBrRadioButton(br115kRadioButton, false);
					setBrRadioButton(br1_25MRadioButton, false);
					return false;
				}
			}


		}

		/// <summary>
		/// Resets the port to the given rate, then asks the device for its parameters at that same
		/// rate.
		/// </summary>
		private KRR5Class.KRRClass.SynchronizeErrer brReadFunc(int bandrate)
		{
			//指定したバンドレートで再度読む
			krr.initKrrPort(bandrate);
			return krr.ReadParameter(bandrate);
		}
		/// <summary>
		/// Any value not listed, including TRUE and IDFalse, shows "????".
		/// </summary>
		private void setStausLabel(KRR5Class.KRRClass.SynchronizeErrer er)
		{
			switch (er)
			{
				case KRR5Class.KRRClass.SynchronizeErrer.ComPortNull:
					statusLabel.Text = "No Com Port";
					break;
				case KRR5Class.KRRClass.SynchronizeErrer.ComPortNotOpen:
					statusLabel.Text = "Com Port don't Open ";
					break;
				case KRR5Class.KRRClass.SynchronizeErrer.ReceiveFalse:
					statusLabel.Text = "KRR no receive";
					break;
				default:
					statusLabel.Text = "????";
					break;
			}
		}


		/// <summary>
		/// Both radio buttons share this handler, which uses their Checked states rather than
		/// sender. If neither is checked it returns after stopping the worker and does not restart
		/// it.
		/// </summary>
		private void brRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			bool flag = false;


			if (krr.krrBackGraundWorker == null)
			{
				flag = false;
			}
			else
			{
				flag = krr.krrBackGraundWorker.IsBusy;
			}
			krrBackGraundCancel();


			int wBandrate = 0;

			if (br115kRadioButton.Checked)
			{
				wBandrate = 115200;
			}
			else if (br1_25MRadioButton.Checked)
			{
				wBandrate = 1250000;
			}
			else
			{
				return;
			}

			//ここまでにWriteするバンドレートが入っている

			KRR5Class.KRRClass.SynchronizeErrer er = krr.setParameter(wBandrate);
			if (er != KRR5Class.KRRClass.SynchronizeErrer.TRUE)
			{
				setStausLabel(er);
				bandrateLabel.Text = "********";
				// Unchecking a radio that was checked raises this handler again; that nested call
				// finds neither checked and returns at the early exit.
				br1_25MRadioButton.Checked = false;
				br115kRadioButton.Checked = false;
				comClose();
				return;
			}
			// Switches the port to the rate just written and reads it back to confirm the device
			// answers at the new rate.
			krr.initKrrPort(wBandrate);
			er = krr.ReadParameter(wBandrate);
			if (er == KRR5Class.KRRClass.SynchronizeErrer.TRUE)
			{

				switch (wBandrate)
				{
					case 1250000:
						bandrateLabel.Text = "1.25Mbps";
						statusLabel.Text = "Write Bandrate 1.25Mbps ";
						//動いていたらもう一度start
						if (flag)
						{
							krrBackGraundWorker_Start();
						}
						break;
					case 115200:
						bandrateLabel.Text = "115200bps";
						statusLabel.Text = "Write Bandrate 115200bps ";
						//動いていたらもう一度start
						if (flag)
						{
							krrBackGraundWorker_Start();
						}
						break;
					default:
						setStausLabel(er);
						bandrateLabel.Text = "********";
						br1_25MRadioButton.Checked = false;
						br115kRadioButton.Checked = false;
						break;
				}
			}
			else
			{
				setStausLabel(er);
				bandrateLabel.Text = "********";
				br1_25MRadioButton.Checked = false;
				br115kRadioButton.Checked = false;
				comClose();
			}
		}

		/// <summary>
		/// Detaches the handler while setting Checked, so showing a rate read from the device does
		/// not write it back.
		/// </summary>
		private void setBrRadioButton(RadioButton rb, bool flag)
		{

			rb.CheckedChanged -= brRadioButton_CheckedChanged;
			rb.Checked = flag;
			rb.CheckedChanged += brRadioButton_CheckedChanged;
		}

	}
}
