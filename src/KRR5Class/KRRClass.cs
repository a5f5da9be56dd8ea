using System;
using System.IO.Ports;
using System.ComponentModel;
using System.Threading;

/*
 * The Class handle the controller and send and receive a command
 * 
 * KRR-5/6 KRR-T1 KRR-Y1共通仕様内蔵
 */
namespace KRR5Class
{
    public class KRRClass
    {
        public KRRClass()
        {
            // The entry order must match the BandRate enum, because setBRCmd indexes this array by
            // enum value.
            bandRateArray = new byte[][] { br115200, br1_25M, new byte[2] { 15, 15 } };
        }
        /*  ボタンマスク
         */
        private const ushort uButtonMask = 0b0000_0000_0000_0001;
        private const ushort dButtonMask = 0b0000_0000_0000_0010;
        private const ushort rButtonMask = 0b0000_0000_0000_0100;
        private const ushort lButtonMask = 0b0000_0000_0000_1000;
        private const ushort tButtonMask = 0b0000_0000_0001_0000;
        private const ushort bButtonMask = 0b0000_0000_0010_0000;
        private const ushort cButtonMask = 0b0000_0000_0100_0000;
        private const ushort sButtonMask = 0b0000_0001_0000_0000;
        private const ushort s1ButtonMask = 0b0000_0010_0000_0000;
        private const ushort s2ButtonMask = 0b0000_0100_0000_0000;
        private const ushort s3ButtonMask = 0b0000_1000_0000_0000;
        private const ushort s4ButtonMask = 0b0001_0000_0000_0000;
        /// <summary>
        /// The combined masks hold two bits. The getter is true only when both bits are set, and
        /// setting false clears both bits.
        /// </summary>
        private const ushort urButtonMask = 0b0000_0000_0000_0101;
        private const ushort ulButtonMask = 0b0000_0000_0000_1001;
        private const ushort drButtonMask = 0b0000_0000_0000_0110;
        private const ushort dlButtonMask = 0b0000_0000_0000_1010;
        private const ushort tcButtonMask = 0b0000_0000_0101_0000;
        private const ushort tsButtonMask = 0b0000_0001_0001_0000;
        private const ushort bcButtonMask = 0b0000_0000_0110_0000;
        private const ushort bsButtonMask = 0b0000_0001_0010_0000;

        /*
        * sync Command
         Variation	    Cmd	Param	    Sum	    Sub	    Stat	Err
         Read ID31	    0xBF	0x01	0x0F	0xFF	0x3F	0x00	0x01	0x0F	32/0F
         Set ID31	    0xDF	0x01	0x0F	0xFF	0x5F	0x00	            0x20/00
         Read115200	    0xBF	0xFF	0x0A	0xFF	0x3F	0x00	0xFF	0x0A	29/FF
         Set115200	    0xDF	0xFF	0x0A	0xFF	0x5F	0x00	            27/FF
         Read1.25M	    0xBF	0x0F	0x0F	0xFF	0x3F	0x00	0x0F	0x0F	2A/FF
         Set1.25M	    0xDF	0x0F	0x0F	0xFF	0x5F	0x00	            28/FF
         Read Data	    0xBF	0x7F	0x00	0x07	0x3F	0x7F	0x00	0x07	29/XX
         Send COM	    0xDF					0x5F	0x00	            20/XX
         Read Data A	0xBF	0xC1	0x08	0x08	0x3F	0xC1	0x08	0x08	23/XX
         Read EEPROM A	0xBF	0xC5				0xFF	0x76	0x16	0xF4	11/22	※１
         Write EEPROM A	0xDF	0xC5	          	                  	                    ※１
         Read EEPROM A	0xBF	0x04	0x04		    0x3F	0x00	0x04	0x04	39/XX
		 Write EEPROM A	0xDF	0x04				    0x5F	0x00	            27/40
		 Read EEPROM A	0xBF	0x44	0x04	    	0x3F	0x00	0x04	0x04	19/XX
         Write EEPROM A	0xDF	0x44               	0x5F	0x00	            00/40

         KRR sendData example
         bf ff 0a ff 3f 00 ff 0a (cmd) (answer)
         1251M
         bf 0F 0F ff 3f 00 0F 0F
         period
         1250768 / 0.00001215551(s)

         writeeeprom data repeat 10 times
         register E9 writeeeprom 0x1C2000
         0xDF 0xC5 0x44046B
         0x20 02 1C 00 
         error code 0xF4
         de c5 20 02 1c 00 a9

         readeeprom A7
         register-180 readeeprom 0x1C2000 
         0xBF 0xC5 0xB404
         0x02 1C 00 08 
         error code 0x16, retry 8;
         0x16 00 1C 02 08 
         0x01 00 a1 0d
         
         write ads7952 setting ADC conversion
         0x21, 0x01, 0xF2, 0xAA
         */
        /// <summary>
        /// Controller ID
        /// </summary>
        public const int krrID = 31;
        private const byte cmdID = 31;
        private const byte comReceiveParameter = 0b1010_0000;
        private const byte comWriteParameter = 0b1100_0000;
        private const byte rcomReceiveParameter = 0b0010_0000;
        private const byte rcomWriteParameter = 0b0100_0000;
        private const byte subComDatamap = 0b0111_1111;
        private const byte subComRomData = 0x00;
        private const byte receiveDataCount = 7;
        private const byte receiveDataSAddr = 0;

        private byte[] id31 = new byte[] { 1, 15 };
        private byte[] br115200 = new byte[] { 0, 10 };
        private byte[] br1_25M = new byte[] { 0, 0 };
        private byte[] _controllerReceiveCom = new byte[100];

        /// <summary>
        /// COM port for send and receive command
        /// </summary>
        public SerialPort krrPort;

        /// <summary>
        /// Band rate
        /// </summary>
        private enum BandRate
        {
            BR115200,
            BR1_25M,
            NULL
        }
        private byte[][] bandRateArray;

        private int[] _analogData = new int[4];
        /// <summary>
        /// the controller send command.
        /// </summary>
        private byte[] _controllerSendCom;
        /// <summary>
        /// Synchronize error
        /// </summary>
        public enum SynchronizeErrer
        {
            TRUE,
            ComPortNull,
            ComPortNotOpen,
            ReceiveFalse,
            IDFalse,
        }
        /// <summary>
        /// Background worker for send and receive command.
        /// </summary>
        public BackgroundWorker krrBackGraundWorker;

        private SynchronizeErrer _sendDataInfo = SynchronizeErrer.TRUE;
        #region declare function
        /// <summary>
        /// Chains to the parameterless constructor so bandRateArray is built before any parameter
        /// command.
        /// </summary>
        public KRRClass(SerialPort sp) : this()
        {
            krrPort = sp;
        }
        /// <summary>
        /// All buttom data of controller
        /// </summary>
        private ushort _buttonAllData;
        public ushort buttonAllData
        {
            get { return _buttonAllData; }
            set { _buttonAllData = value; }
        }
        /// <summary>
        /// Tests that every bit in mask is set, not just any one of them.
        /// </summary>
        private bool retuenButtonData(ushort mask)
        {
            if ((buttonAllData & mask) == mask)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        private void setButtonData(bool data, ushort mask)
        {
            if (data)
                buttonAllData |= mask;
            else
                buttonAllData &= (ushort)(0xffff - mask);
        }
        #endregion
        #region get set button
        public bool uButton
        {
            get { return retuenButtonData(uButtonMask); }
            set { setButtonData(value, uButtonMask); }
        }
        public bool dButton
        {
            get { return retuenButtonData(dButtonMask); }
            set { setButtonData(value, dButtonMask); }
        }
        public bool rButton
        {
            get { return retuenButtonData(rButtonMask); }
            set { setButtonData(value, rButtonMask); }
        }
        public bool lButton
        {
            get { return retuenButtonData(lButtonMask); }
            set { setButtonData(value, lButtonMask); }
        }
        public bool tButton
        {
            get { return retuenButtonData(tButtonMask); }
            set { setButtonData(value, tButtonMask); }
        }
        public bool bButton
        {
            get { return retuenButtonData(bButtonMask); }
            set { setButtonData(value, bButtonMask); }
        }
        public bool cButton
        {
            get { return retuenButtonData(cButtonMask); }
            set { setButtonData(value, cButtonMask); }
        }
        public bool sButton
        {
            get { return retuenButtonData(sButtonMask); }
            set { setButtonData(value, sButtonMask); }
        }
        public bool s1Button
        {
            get { return retuenButtonData(s1ButtonMask); }
            set { setButtonData(value, s1ButtonMask); }
        }
        public bool s2Button
        {
            get { return retuenButtonData(s2ButtonMask); }
            set { setButtonData(value, s2ButtonMask); }
        }
        public bool s3Button
        {
            get { return retuenButtonData(s3ButtonMask); }
            set { setButtonData(value, s3ButtonMask); }
        }
        public bool s4Button
        {
            get { return retuenButtonData(s4ButtonMask); }
            set { setButtonData(value, s4ButtonMask); }
        }
        public bool urButton
        {
            get { return retuenButtonData(urButtonMask); }
            set { setButtonData(value, urButtonMask); }
        }
        public bool ulButton
        {
            get { return retuenButtonData(ulButtonMask); }
            set { setButtonData(value, ulButtonMask); }
        }
        public bool drButton
        {
            get { return retuenButtonData(drButtonMask); }
            set { setButtonData(value, drButtonMask); }
        }
        public bool dlButton
        {
            get { return retuenButtonData(dlButtonMask); }
            set { setButtonData(value, dlButtonMask); }
        }
        public bool tcButton
        {
            get { return retuenButtonData(tcButtonMask); }
            set { setButtonData(value, tcButtonMask); }
        }
        public bool tsButton
        {
            get { return retuenButtonData(tsButtonMask); }
            set { setButtonData(value, tsButtonMask); }
        }
        public bool bcButton
        {
            get { return retuenButtonData(bcButtonMask); }
            set { setButtonData(value, bcButtonMask); }
        }
        public bool bsButton
        {
            get { return retuenButtonData(bsButtonMask); }
            set { setButtonData(value, bsButtonMask); }
        }
        #endregion
        /// <summary>
        /// analog data
        /// </summary>
        public int[] analogData
        {
            get { return _analogData; }
            set { _analogData = value; }
        }

        /// <summary>
        /// These write into the current analogData array. If analogData has been replaced with an
        /// array shorter than 4, these accessors throw.
        /// </summary>
        public int pa1Data
        {
            get { return analogData[0]; }
            set { analogData[0] = value; }
        }
        public int pa2Data
        {
            get { return analogData[1]; }
            set { analogData[1] = value; }
        }
        public int pa3Data
        {
            get { return analogData[2]; }
            set { analogData[2] = value; }
        }
        public int pa4Data
        {
            get { return analogData[3]; }
            set { analogData[3] = value; }
        }
        public byte[] controllerSendCom
        {
            get { return _controllerSendCom; }
            private set { _controllerSendCom = value; }
        }
        public byte[] controllerlReceiveCom
        {
            get { return _controllerReceiveCom; }
            private set { _controllerReceiveCom = value; }
        }
        #region comPort function
        /// <summary>
        /// set baud rate and intialize com port
        /// </summary>
        /// <param name="bandrate"></param>
        public void initKrrPort(int bandrate)
        {
            // The baud rate is set before the timeouts and parity. Both overloads leave the port
            // open or closed as they found it.
            krrPort.BaudRate = bandrate;
            initKrrPort();
        }
        /// <summary>
        /// initialize com port
        /// 
        /// </summary>
        public void initKrrPort()
        {
            krrPort.WriteTimeout = 200;
            krrPort.ReadTimeout = 100;
            krrPort.Parity = Parity.Even;
        }
        #endregion

        /// <summary>
        /// Request and Receive data.
        /// </summary>
        /// <returns></returns>
        public SynchronizeErrer getKrcData()
        {
            // Sends 4 bytes (0xBF 0x7F 0x00 0x07) and reads 22. The 4 sent bytes come back first
            // at indexes 0..3, so the receiver's answer starts at index 4 and the data starts at
            // index 8.
            int rxsize = 22, txsize = 4;
            byte[] workBuff = new byte[txsize], rxBuff = new byte[rxsize];

            int offset;

            // 0xA0 + 31 = 0xBF, the read command for ID 31. The reply carries 0x20 + 31 = 0x3F in
            // its place.
            workBuff[0] = comReceiveParameter + cmdID;
            workBuff[1] = subComDatamap;
            workBuff[2] = receiveDataSAddr;
            workBuff[3] = receiveDataCount;

            controllerSendCom = workBuff;

            SynchronizeErrer syncResult = SynchronizeErrer.TRUE;

            // This is replaced with a fresh zeroed buffer before every exchange. When the exchange
            // fails, controllerlReceiveCom therefore reads all zeros, because the copy at the end
            // is skipped.
            controllerlReceiveCom = new byte[rxBuff.Length];
            if ((syncResult = Synchronize(workBuff, ref rxBuff)) != SynchronizeErrer.TRUE)
            {
                // On any failure the buttons and sticks are cleared, so a reader never sees a
                // stale press.
                buttonAllData = 0;
                pa1Data = 0;
                pa2Data = 0;
                pa3Data = 0;
                pa4Data = 0;
                return syncResult;
            }

            /*-- Start Receive Command ID CHECK--*/
            if (rxBuff[txsize] != (cmdID + rcomReceiveParameter))
            {
                return SynchronizeErrer.IDFalse;
            }


            // Each value takes two bytes and only the low nibble of each is used. Buttons use
            // bytes 8..11 (high pair, then low pair); sticks 1..4 use 12..19.
            offset = 7 + 1;
            int tmp_high = ics3_5Byte2int(rxBuff, offset);
            int tmp_low = ics3_5Byte2int(rxBuff, offset + 2);
            // For example, nibbles 0x1,0x0 at 8..9 and 0x0,0x5 at 10..11 give 0x10 << 8 + 0x05 =
            // 0x1005.
            buttonAllData = (ushort)((tmp_high << 8) + tmp_low);
            pa1Data = ics3_5Byte2int(rxBuff, offset + 4);
            pa2Data = ics3_5Byte2int(rxBuff, offset + 6);
            pa3Data = ics3_5Byte2int(rxBuff, offset + 8);
            pa4Data = ics3_5Byte2int(rxBuff, offset + 10);

            // The raw frame is exposed only after a successful decode.
            rxBuff.CopyTo(controllerlReceiveCom, 0);
            return SynchronizeErrer.TRUE;
        }

        /// <summary>
        /// Send Command.
        /// </summary>
        /// <param name="tx"></param>
        /// <param name="rx"></param>
        /// <returns></returns>
        private SynchronizeErrer Synchronize(byte[] tx, ref byte[] rx)
        {
            // Port state is checked before any I/O so that a missing or closed port is reported as
            // a status rather than thrown.
            if (krrPort == null)
                return SynchronizeErrer.ComPortNull;
            if (!krrPort.IsOpen)
                return SynchronizeErrer.ComPortNotOpen;

            // Leftover bytes from an earlier exchange would shift every fixed index the callers
            // read from rx.
            krrPort.DiscardInBuffer();
            krrPort.DiscardOutBuffer();

            krrPort.Write(tx, 0, tx.Length);
            // Reads one byte at a time until rx is full. Each read waits up to ReadTimeout (100 ms
            // after initKrrPort). A timeout or any other read exception ends the exchange as
            // ReceiveFalse, and rx is left partly filled.
            for (int i = 0; i < rx.Length; i++)
            {
                try
                {
                    rx[i] = (byte)krrPort.ReadByte();
                }
                catch
                {
                    return SynchronizeErrer.ReceiveFalse;
                }
            }

            return SynchronizeErrer.TRUE;
        }

        public SynchronizeErrer ReadParameter(int bandrate)
        {
            SynchronizeErrer re = SynchronizeErrer.TRUE;

            byte[] tx = new byte[2] { comReceiveParameter + cmdID, subComRomData };
            // 2 + 2 + 2 + 2 = 8 bytes: the 2 echoed command bytes, the command byte (0x3F) and
            // status, the 2 baud bytes, and the 2 ID bytes. setBRCmd(0) is used here only for its
            // length of 2.
            byte[] rxData = new byte[id31.Length +
                                     setBRCmd(0).Length + 2 + 2];

            // Passing an unsupported rate gives {15, 15}, which then becomes the expected reply.
            byte[] wstatus = setBRCmd(bandrate);

            re = Synchronize(tx, ref rxData);
            if (re == SynchronizeErrer.TRUE)
            {
                // The reply is accepted only when the command byte, a zero status, the expected
                // baud pair and the ID pair {1, 15} all match.
                bool chk_cmdid = ((cmdID + rcomReceiveParameter) == rxData[2]);
                bool chk_status = (0x00 == rxData[3]);
                bool chk_band_h = (wstatus[0] == rxData[4]);
                bool chk_band_l = (wstatus[1] == rxData[5]);
                bool chk_id_h = (id31[0] == rxData[6]);
                bool chk_id_l = (id31[1] == rxData[7]);
                if (chk_cmdid && chk_status && chk_band_h
                    && chk_band_l && chk_id_h && chk_id_l)
                {
                }
                else
                {
                    re = SynchronizeErrer.ReceiveFalse;
                }
            }
            return re;
        }

        /// <summary>
        /// Maps a rate in bits per second to its 2-byte setting. Only 115200 and 1250000 are
        /// recognised; any other value returns the third entry, {15, 15}.
        /// </summary>
        private byte[] setBRCmd(int bandrate)
        {
            switch (bandrate)
            {
                case 115200:
                    {
                        return bandRateArray[(int)BandRate.BR115200];
                    }
                case 1250000:
                    {
                        return bandRateArray[(int)BandRate.BR1_25M];
                    }
            }
            return bandRateArray[(int)BandRate.NULL];
        }
        public SynchronizeErrer setParameter(int bandrate)
        {
            SynchronizeErrer re = SynchronizeErrer.TRUE;

            // 6 bytes: the command, 0x00, the 2 baud bytes and the 2 ID bytes. The reply is 8
            // bytes: the 6 echoed bytes, then 0x5F (0x40 + 31) and the status.
            byte[] tx = new byte[id31.Length +
                                 setBRCmd(0).Length + 2];
            byte[] rxData = new byte[8];

            byte[] wstatus = setBRCmd(bandrate);


            // 0xC0 + 31 = 0xDF, the write command for ID 31.
            tx[0] = comWriteParameter + cmdID;
            tx[1] = subComRomData;
            tx[2] = wstatus[0];
            tx[3] = wstatus[1];
            tx[4] = id31[0];
            tx[5] = id31[1];

            re = Synchronize(tx, ref rxData);

            if (re == SynchronizeErrer.TRUE)
            {
                bool chk_cmdid = ((cmdID + rcomWriteParameter) == rxData[6]);
                bool chk_status = (0x00 == rxData[7]);
                if (chk_cmdid && chk_status)
                {
                }
                else
                {
                    re = SynchronizeErrer.ReceiveFalse;
                }
            }
            // Waits half a second after every write attempt, including a failed one, before the
            // caller can use the port again.
            Thread.Sleep(500);
            return re;
        }
        /// <summary>
        /// Calculate analog data
        /// </summary>
        /// <param name="dataArray"></param>
        /// <param name="offset"></param>
        /// <returns></returns>
        private int ics3_5Byte2int(byte[] dataArray, int offset)
        {
            byte[] work = new byte[] { 0, 0, 0, 0 };
            // High Average msb order:
            byte bitmask = 0b1111;
            work[0] = (byte)(((dataArray[offset] & bitmask) << 4)
                            + (dataArray[offset + 1] & bitmask));
            // Only the lowest of the four bytes is non-zero, so on a little-endian machine the
            // result equals that byte.
            return BitConverter.ToInt32(work, 0);
        }

        /// <summary>
        /// The handlers are attached only when the worker is first created, so calling this again
        /// does not attach them twice. CancelAsync only requests a stop; it does not wait for the
        /// loop to end.
        /// </summary>
        public void initKrrBackGraundWorker()
        {
            if (krrBackGraundWorker == null)
            {
                krrBackGraundWorker = new BackgroundWorker();
                // Add DoWork Handler
                krrBackGraundWorker.DoWork +=
                    new DoWorkEventHandler(krrBackGraundWorker_DoWork);
                krrBackGraundWorker.RunWorkerCompleted +=
                    new RunWorkerCompletedEventHandler(krrBackGraundWorker_RunWorkerCompleted);
            }
            // Check if it is currently busy running an operation..
            if (krrBackGraundWorker.IsBusy == true)
                krrBackGraundWorker.CancelAsync();

            // This property gets or sets the value indicating whether or not 
            // BackgroundWorker can support cancellation.
            // Set to true allow cancel background worker
            krrBackGraundWorker.WorkerSupportsCancellation = true;

            // ReportProgress in the loop throws unless this is true.
            krrBackGraundWorker.WorkerReportsProgress = true;

        }
        /// <summary>
        /// Runs after every stop, whether cancelled, failed or ended by an exception, so readers
        /// see all controls released.
        /// </summary>
        private void krrBackGraundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            buttonAllData = 0;
            pa1Data = 0;
            pa2Data = 0;
            pa3Data = 0;
            pa4Data = 0;
        }
        /// <summary>
        /// Return send data infomation
        /// </summary>
        public SynchronizeErrer sendDataInfo
        {
            get { return _sendDataInfo; }
            private set { _sendDataInfo = value; }
        }
        /// <summary>
        /// krrPort_DoWork
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void krrBackGraundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Counts consecutive ReceiveFalse results; any success resets it to zero.
            int Count = 0;

            while (true)
            {
                if (krrBackGraundWorker.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }
                // Cancellation is checked both before and after the 25 ms pause, so a stop request
                // is seen without starting one more exchange.
                Thread.Sleep(25);

                if (krrBackGraundWorker.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }

                // The last result is kept in sendDataInfo, so it stays readable after the loop
                // ends.
                switch (sendDataInfo = getKrcData())
                {
                    case SynchronizeErrer.TRUE:
                        {
                            Count = 0;
                        }
                        break;
                    case SynchronizeErrer.ReceiveFalse:
                        {
                            Count++;
                            // Ten consecutive receive failures are tolerated; the eleventh ends
                            // the loop.
                            if (Count > 10)
                            {
                                e.Cancel = true;
                                Count = 0;
                                return;
                            }
                        }
                        break;
                    // A null or closed port, or a wrong ID, ends the loop on the first occurrence.
                    default:
                        {
                            e.Cancel = true;
                            return;
                        }
                }
                if (krrBackGraundWorker.CancellationPending == true)
                {
                    e.Cancel = true;
                    return;
                }
                // The status is reported on every pass, even a tolerated failure, so the UI side
                // learns of each error.
                krrBackGraundWorker.ReportProgress(0, sendDataInfo);
            }
        }
    }
}
