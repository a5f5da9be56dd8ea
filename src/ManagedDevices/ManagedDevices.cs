using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO.Ports;
using Extensions.Collections;

namespace ManagedDevices
{
    /// <summary>
    /// 设备查询类
    /// </summary>
    public class ManagedDevices
    {
        private string regStartKey = "SYSTEM\\CurrentControlSet\\Enum";
        private Dictionary<String, String> devicesList = new Dictionary<String, String>();
        private bool doSort = true;
        private int portCount = 0;

        public ManagedDevices() { }
        /// <summary>
        /// 自动查询电脑所有的COM设备 register start key for serial devices is "SYSTEM\CurrentControlSet\Enum" 
        /// </summary>
        public string RegStartKey
        {
            set { regStartKey = value; }
            get { return regStartKey; }
        }
        public Dictionary<String, String> DevicesList
        {
            set { devicesList = value; }
            get { return devicesList; }
        }
        public bool DoSort
        {
            set { doSort = value; }
            get { return doSort; }
        }
        /// <summary>
        /// 获取设备列表
        /// </summary>
        /// <returns>设备字典</returns>
        public Dictionary<String, String> GetComportDeviceNames()
        {
            devicesList.Clear();
            Dictionary<String, String> devListTemp = new Dictionary<String, String>();
            // Only ports that SerialPort reports are kept; registry entries for other names are
            // skipped.
            List<string> portNamesToMatch = new List<string>(SerialPort.GetPortNames());
            // portCount lets the registry walk stop early once every reported port has a name.
            portCount = portNamesToMatch.Count;
            RecursiveFindComportDeviceNames(RegStartKey, devicesList, portNamesToMatch);

            // With zero or one device there is nothing to sort.
            if (devicesList.Count > 1)
            {
                // sort ports by port name
                if (doSort)
                {
                    List<string> portNames = new List<string>();

                    foreach (string devName in devicesList.Keys)
                    {
                        portNames.Add(devicesList[devName].ToString());
                    }
                    string[] allKeys = portNames.ToArray();
                    Extensions.Collections.StringComparer pnCompare = new Extensions.Collections.StringComparer();
                    Array.Sort(allKeys, pnCompare);

                    // Rebuilds the dictionary in port-name order; each match is removed so that a
                    // later identical port name binds to a different device.
                    foreach (string key in allKeys)
                        foreach (string deviceName in devicesList.Keys)
                        {
                            if (key == (devicesList[deviceName].ToString()))
                            {
                                devListTemp.Add(deviceName, key);
                                devicesList.Remove(deviceName);
                                break;
                            }
                        }//foreach
                    // replace list with sorted list
                    devicesList = devListTemp;
                }//if
            }//if
            return devicesList;
        }
        /// <summary>
        /// 详细查询设备信息。IMPORTANT: 查找注册表的进口
        /// </summary>
        /// <param name="startKey">startKey the start KEY from which to search</param>
        /// <param name="hashTable">on return, the dictionary of serial friendly device names mapped to the corresponding com port</param>
        /// <param name="portNamesToMatch">the list of port names that were matched in the HARDWARE\DEVICEMAP\SERIALCOMM registry key</param>
        private void RecursiveFindComportDeviceNames(string startKey, Dictionary<String, String> hashTable, List<string> portNamesToMatch)
        {
            // Stops descending once as many names were found as there are ports to match, for
            // example 3 entries for 3 ports.
            if (hashTable.Count >= portCount)
                return;

            RegistryKey currentKey = Registry.LocalMachine;

            try
            {
                // OpenSubKey returns null for a missing key rather than throwing, so the catch
                // covers only access errors and a missing key is skipped below.
                currentKey = currentKey.OpenSubKey(startKey);
            }
            catch
            {
                return;
            }

            if (currentKey == null)
                return;

            List<string> subKeyNames = new List<string>(currentKey.GetSubKeyNames());
            currentKey.Close();

            // A key holding "Device Parameters" is treated as a device node, and its children are
            // not searched.
            if (subKeyNames.Contains("Device Parameters"))
            {
                object foundPortName = Registry.GetValue(Registry.LocalMachine + "\\" + startKey + "\\Device Parameters", "PortName", null);

                if ((foundPortName == null) || (!portNamesToMatch.Contains(foundPortName.ToString())))
                    return;

                string s = foundPortName.ToString();
                // A trailing non-digit is stripped from the port name, so "COM3x" is stored as
                // "COM3".
                if (!Char.IsDigit(s[s.Length - 1]))
                    foundPortName = s.Substring(0, s.Length - 1);

                object desc = Registry.GetValue(Registry.LocalMachine + "\\" + startKey, "FriendlyName", null);
                string strDesc = "N/A";

                if (desc != null)
                {
                    strDesc = desc.ToString();
                    // The port name is appended when the friendly name lacks it, e.g. "USB Serial"
                    // becomes "USB Serial (COM3)".
                    if (!strDesc.Contains(foundPortName.ToString()))
                        strDesc = String.Format("{0} ({1})", strDesc, foundPortName);
                }

                // A port already mapped under another name raises portCount, so the early stop
                // still waits for every distinct port.
                if (hashTable.ContainsValue(foundPortName.ToString()))
                    portCount++;

                // Equal friendly names overwrite each other, keeping the last device found.
                hashTable[strDesc] = foundPortName.ToString();
            }
            else
            {
                foreach (string subKeyName in subKeyNames)
                {
                    RecursiveFindComportDeviceNames(startKey + "\\" + subKeyName, hashTable, portNamesToMatch);
                }
            }
        }
    }//End of class ManagedDevices
}//End of namespace ManagedDevices
