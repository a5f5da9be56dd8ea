/*
 * A drop-down list control that lets the user pick a serial device and opens the assigned
 * SerialPort with it. Each time the list opens, the port is closed and the items are rebuilt. The
 * rebuilt list holds a placeholder at index 0 plus the friendly names from
 * ManagedDevices.GetComportDeviceNames, and the drop-down is widened to fit the longest name. When
 * the list closes, the chosen name is mapped back through comDevices to a port name, and the port
 * is opened as a check. The port is then either closed again or left open with DropDownClosedAfter
 * raised, depending on autoComOpenFlag. A port must be supplied through the constructor or
 * setComSerialPort; until then, both handlers only reset the selection to index 0.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using ManagedDevices;

namespace ComComboBox
{
    /// <summary>
    /// ComComboBox.
    /// </summary>
    public class ComComboBox : System.Windows.Forms.ComboBox
    {
        #region 变量
        /// <summary>
        /// 串口类
        /// </summary>
        private SerialPort comComPort;
        /// <summary>
        /// 装串口设备的字典
        /// </summary>
        private Dictionary<string, string> comDevices = new Dictionary<string, string>();
        #endregion

        #region 初始化
        public ComComboBox()
        : base()
        {
            // This constructor leaves comComPort null, so the control does nothing useful until
            // setComSerialPort is called.
            initComComboBox();
        }
        public ComComboBox(SerialPort serialPort)
        {
            comComPort = serialPort;
            initComComboBox();
        }

        /// <summary>
        /// 主要的初始化函数
        /// </summary>
        private void initComComboBox()
        {
            // DropDownList stops typed text, so the selection can only be one of the listed
            // strings.
            DropDownStyle = ComboBoxStyle.DropDownList;
            // Index 0 is the placeholder entry, and both handlers treat SelectedIndex 0 as no
            // device chosen.
            Items.Add("Disconect");
            DropDown += new EventHandler(this.ComComboBox_DropDown);
            DropDownClosed += new EventHandler(this.ComComboBox_DropDownClosed);
        }
        /// <summary>
        /// 设置串行端口
        /// </summary>
        /// <param name="serialPort"></param>
        public void setComSerialPort(SerialPort serialPort)
        {
            comComPort = serialPort;
        }
        #endregion

        #region 基本函数
        /// <summary>
        /// 弹出时触发
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComComboBox_DropDown(object sender, EventArgs e)
        {
            // The list is rebuilt on every opening, so it reflects the devices present right now,
            // and any earlier selection is lost.
            Items.Clear();
            Items.Add("Disconect");
            if (comComPort == null)
            {
                this.SelectedIndex = 0;
                return;
            }
            // Closing here means an open connection ends as soon as the user opens the drop-down.
            comComPort.Close();
            ManagedDevices.ManagedDevices manage = new ManagedDevices.ManagedDevices();
            // Keys are the friendly names shown in the list; values are the port names applied
            // when the list closes.
            comDevices = manage.GetComportDeviceNames();
            Font font = this.Font;
            Size size = new Size();
            // Starting from the control width keeps the drop-down at least as wide as the box; for
            // example, a 120 px box with a longest name measuring 180 px gets a 180 px drop-down.
            int maxWidth = this.Width;
            foreach (string key in comDevices.Keys)
            {
                Items.Add(key);
                size = TextRenderer.MeasureText(key, font);
                if (maxWidth < size.Width)
                {
                    maxWidth = size.Width;
                }
            }
            this.DropDownWidth = maxWidth;
        }
        /// <summary>
        /// 当后续操作错误时，触发此操作，用于复位此控件状态
        /// </summary>
        private void setDropDownClosedErrer()
        {
            // Resets to "Disconect"; without a port there is nothing to close.
            this.SelectedIndex = 0;
            if (comComPort != null)
                comComPort.Close();
        }//End of setDropDownClosedErrer
        /// <summary>
        /// 供用户直接复位使用
        /// </summary>
        public void comCloseFunc()
        {
            setDropDownClosedErrer();
        }//End of comCloseFunc
        /// <summary>
        /// 下拉框关闭时触发。判断用户给的参数正确性，来打开串口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComComboBox_DropDownClosed(object sender, EventArgs e)
        {
            if (comComPort == null)
            {
                this.SelectedIndex = 0;
                return;
            }
            if (this.SelectedIndex == 0)
            {
                setDropDownClosedErrer();
                return;
            }

            // If the item text is not a key in comDevices, the lookup throws and the fallback uses
            // the text itself as the port name; if SelectedItem is null, both attempts throw and
            // the user is asked to pick a device.
            try
            {
                String selectItem = null;
                selectItem = this.SelectedItem.ToString();//获取被选中的项。该项是个对象型
                comComPort.PortName = comDevices[selectItem];//将传入的参数转化为字符
            }
            catch
            {
                try
                {
                    String selectItem = null;
                    selectItem = this.SelectedItem.ToString();//获取被选中的项。该项是个对象型
                    comComPort.PortName = selectItem;//将传入的参数转化为字符
                }
                catch
                {
                    MessageBox.Show("Please serect device", "ERRER", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    setDropDownClosedErrer();
                    return;
                }
            }
            try
            {
                // Open throws when the port is missing or already in use, and the control then
                // resets to the placeholder.
                comComPort.Open();
            }
            catch
            {
                MessageBox.Show("Device not open");
                setDropDownClosedErrer();
                return;
            }
            // With the flag off, opening is only a probe: the port is closed again and no event is
            // raised; with it on, the port stays open for subscribers.
            if (autoComOpenFlag == false)
            {
                comComPort.Close();
            }
            else
            {
                OnDropDownClosedAfter(e);
            }
        }
        #endregion

        #region 封装任务
        /// <summary>
        /// 串口打开成功后触发
        /// </summary>
        public event EventHandler DropDownClosedAfter;
        protected virtual void OnDropDownClosedAfter(EventArgs e)
        {
            if (this.DropDownClosedAfter != null)
            {
                this.DropDownClosedAfter(this, e);
            }
        }
        #endregion

        #region property access methods
        /// <summary>
        /// Defaults to false, so the port is released right after the check unless a caller opts
        /// in.
        /// </summary>
        private bool isAutoComOpen = false;
        /// <summary>
        /// 自动打开串口
        /// </summary>
        public bool autoComOpenFlag
        {
            get { return isAutoComOpen; }
            set { isAutoComOpen = value; }
        }
        #endregion
    }//End of class ComComboBox
}// End of namespace ComComboBox
