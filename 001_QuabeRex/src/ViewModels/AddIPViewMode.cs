/*
 * Adds a device by a typed IPv4 address, with the user entering the four octets into the dialog.
 * The confirm command first checks that the address is not already in the caller's device list. If
 * it is new, the command opens a TCP connection to the address on the broadcast port, sends the
 * SRDVICE query and polls for a reply. A reply with a nonzero device type is appended to that
 * shared list and the dialog closes with a true result. Every failure path instead shows a red
 * resource message and leaves the dialog open.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Dornerix.Common;
using Dornerix.MiraLin.Model;
using QuabeRex.Models;
using QuabeRex.Resource;
using QuabeRex.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Media;

namespace QuabeRex.ViewModels
{
    class AddIPViewMode : ObservableObject
    {
        private RelayCommand<object> cMDConfirmIP;
        private AddIPWindow addIPWindow;
        /// <summary>
        /// Owned by the caller and changed here in place, so a newly found device appears in
        /// whatever view is bound to this list.
        /// </summary>
        private ObservableCollection<DeviceInfoModel> deviceList;
        private string message;
        private int? ip1 = null;
        private int? ip2 = null;
        private int? ip3 = null;
        private int? ip4 = null;
        /// <summary>
        /// Starts black and is switched to red on each failure path.
        /// </summary>
        private Brush mColor = new SolidColorBrush(Colors.Black);

        public AddIPViewMode(AddIPWindow addIPWindow, ObservableCollection<DeviceInfoModel> deviceList)
        {
            this.addIPWindow = addIPWindow;
            this.deviceList = deviceList;
        }

        public RelayCommand<object> CMDConfirmIP
        {
            get
            {
                if (cMDConfirmIP == null)
                {
                    cMDConfirmIP = new RelayCommand<object>(PerformCMDConfirmIP, CanPerformCMDConfirmIP);
                }

                return cMDConfirmIP;
            }
        }

        /// <summary>
        /// Reads the window's four numeric controls directly, not the IP1 to IP4 properties, so the
        /// command is enabled only while all four controls hold a value.
        /// </summary>
        private bool CanPerformCMDConfirmIP(object obj)
        {
            return addIPWindow.num1.Value == null || addIPWindow.num2.Value == null || addIPWindow.num3.Value == null || addIPWindow.num4.Value == null ? false : true;
        }

        private void PerformCMDConfirmIP(object commandParameter)
        {
            // Matches on the exact dotted text from TargetIP, so a device already listed under the
            // same string is rejected before any network traffic.
            DeviceInfoModel device = deviceList.ToList().Find(ob => ob.DeviceIP == TargetIP);
            if (device != null)
            {
                MColor = new SolidColorBrush(Colors.Red);
                Message = StaticResource.GetAppResourceByKey("addIPManual_msg3");
                return;
            }
            try
            {
                var isAdd = false;
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp))
                {
                    // Returns once connected or after its polling ends, so Connected has to be
                    // checked here instead of assuming success.
                    ReConnect(socket, TargetIP);
                    if (socket.Connected)
                    {
                        var getDeviceData = MiraLin.DornerixScanner.CommandStringToByte("SRDVICE");
                        byte[] DeviceResultRawData = new byte[1024];
                        socket.Send(getDeviceData);
                        var user = 0;
                        var DeviceResultRawDataList = new List<byte>();
                        // There are at most 11 attempts, each after a 100 ms pause. An attempt
                        // with no data waiting does not read.
                        while (!(user > 10))
                        {
                            System.Threading.Thread.Sleep(100);
                            if (socket.Available == 0)
                            {
                                user++;
                                continue;
                            }
                            // Data can arrive in several pieces, so each read is appended to the
                            // buffered list and the header test is repeated on everything
                            // collected so far.
                            var cnt = socket.Receive(DeviceResultRawData);
                            DeviceResultRawDataList.AddRange(DeviceResultRawData.Take(cnt));
                            DEVICE_INFO device_INFO = new DEVICE_INFO();
                            // A buffer shorter than 21 bytes makes Substring throw, and the outer
                            // catch then reports the same failure message as a missing reply.
                            if (Encoding.ASCII.GetString(DeviceResultRawDataList.ToArray()).Substring(14, 7) == "SRDVICE")
                            {
                                // Drops the leading 25 bytes so that GetFromData receives only the
                                // payload after the header.
                                DeviceResultRawDataList.RemoveRange(0, 25);
                                device_INFO.GetFromData(DeviceResultRawDataList);
                                device_INFO.Ip = ((IPEndPoint)socket.RemoteEndPoint).Address.ToString();
                                device_INFO.Loaclip = ((IPEndPoint)socket.LocalEndPoint).Address.ToString();

                                var NewDevice = new DeviceInfoModel(device_INFO);
                                // A device whose parsed type is 0 is treated as not recognised and
                                // is not added.
                                if (NewDevice.Type != 0)
                                {
                                    deviceList.Add(new DeviceInfoModel(device_INFO));
                                    isAdd = true;
                                }
                                else
                                {
                                    isAdd = false;
                                }
                                break;
                            }
                            user++;
                        }

                        // isAdd remains false when all attempts pass without a matching reply, so
                        // a timeout and an unrecognised device show the same message.
                        if (!isAdd)
                        {
                            MColor = new SolidColorBrush(Colors.Red);
                            Message = StaticResource.GetAppResourceByKey("addIPManual_msg2");
                        }
                        else
                        {
                            // Setting DialogResult closes the modal window and reports success to
                            // the code that opened it.
                            addIPWindow.DialogResult = true;
                        }
                    }
                    else
                    {
                        MColor = new SolidColorBrush(Colors.Red);
                        Message = StaticResource.GetAppResourceByKey("addIPManual_msg2");
                    }
                    socket.Dispose();
                }
            }
            catch (Exception ex)
            {
                MColor = new SolidColorBrush(Colors.Red);
                Message = StaticResource.GetAppResourceByKey("addIPManual_msg2");
                SingleTemplate<NLogHelper>.Instance.Error(ex, "手动添加IP");
            }
        }

        private void ReConnect(Socket sd, string ip)
        {
            // Connect runs on a background thread so that its exceptions are logged there without
            // reaching the caller; the caller meanwhile polls Connected.
            new Thread(new ThreadStart(() =>
              {
                  try
                  {
                      sd.Connect(ip, StaticResource.BroadCastPort);
                  }
                  catch (Exception ex)
                  {
                      SingleTemplate<NLogHelper>.Instance.Error(ex);
                  }
              }))
            { IsBackground = true }.Start();
            // Polls up to 10 times at 200 ms, so the wait lasts at most about 2 seconds, whether
            // or not the connection attempt is still running.
            int a = 0;
            while (a < 10 && !sd.Connected)
            {
                a++;
                Thread.Sleep(200);
            }
        }

        public string Message
        {
            get => message;
            set
            {
                SetProperty(ref message, value);
            }
        }

        public int? IP1
        {
            get 
            {
                return ip1;
            }
            set 
            {
                ip1 = value;
                OnPropertyChanged(nameof(IP1));
            }
        }

        public int? IP2
        {
            get
            {
                return ip2;
            }
            set
            {
                ip2 = value;
                OnPropertyChanged(nameof(IP2));
            }
        }

        public int? IP3
        {
            get
            {
                return ip3;
            }
            set 
            {
                ip3 = value;
                OnPropertyChanged(nameof(IP3));
            }
        }

        public int? IP4
        {
            get 
            {
                return ip4;
            }
            set
            {
                ip4 = value;
                OnPropertyChanged(nameof(IP4));
            }
        }

        public string TargetIP 
        {
            get 
            {
                return $"{IP1}.{IP2}.{IP3}.{IP4}";
            }
        }

        public Brush MColor
        {
            get => mColor;
            set => SetProperty(ref mColor, value);
        }
    }
}
