/*
 * Holds one device's multi-station networking settings for a WPF view. The first SetParams
 * overload loads them from a config record, and the second copies them from another model.
 * GetParams writes the same four values back onto a DeviceConfig. UpdataName rebuilds the
 * localized Name summary from them. Every setter raises PropertyChanged, and the Action and
 * StationID setters also send the current IsMultiCameraMode flag through ChangeMultiCameraMode.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;
using System;

namespace QuabeRex.Models
{
    public class CombineNetWorkModel : ObservableObject
    {
        private int isMultiCameraMode = 0;
        /// <summary>
        /// Computed on each read: it is 1 only when Action is 多摄像头 and StationID is 0, and 0
        /// otherwise. For example, 多摄像头 with StationID 2 gives 0. The backing field is overwritten
        /// on every read and keeps no state of its own.
        /// </summary>
        public int IsMultiCameraMode
        {
            get
            {
                if (Action == CombineNetWorkMode.多摄像头 && StationID == 0)
                {
                    isMultiCameraMode = 1;
                }
                else
                {
                    isMultiCameraMode = 0;
                }
                return isMultiCameraMode;
            }
        }

        /// <summary>
        /// Raised with the recomputed IsMultiCameraMode after each set of Action or StationID, even
        /// when the assigned value is unchanged.
        /// </summary>
        public event Action<int> ChangeMultiCameraMode;
        private CombineNetWorkMode action;
        /// <summary>
        /// 多站通信方式
        /// </summary>
        public CombineNetWorkMode Action
        {
            get { return action; }
            set { action = value; OnPropertyChanged(); ChangeMultiCameraMode?.Invoke(IsMultiCameraMode); }
        }

        public string GroupName
        {
            get { return groupName; }
            set { groupName = value; OnPropertyChanged(); }
        }

        private byte stationID;
        public byte StationID
        {
            get { return stationID; }
            set { stationID = value; OnPropertyChanged(); ChangeMultiCameraMode?.Invoke(IsMultiCameraMode); }
        }

        private byte readNum;
        public byte ReadNum
        {
            get { return readNum; }
            set { readNum = value; OnPropertyChanged(); }
        }

        private string name;
        public string Name
        {
            get { return name; }
            set { name = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Gives the master label for StationID 0 and the slave label for any other ID. UpdataName
        /// puts this label into Name.
        /// </summary>
        public string 站类别
        {
            get
            {
                if(StationID == 0)
                {
                    return Resource.StaticResource.GetAppResourceByKey("CombineNet_Master");
                }
                else
                {
                    return Resource.StaticResource.GetAppResourceByKey("CombineNet_Slave");
                }
            }
        }

        private string groupName = "\0";
        /// <summary>
        /// Set only by the config overload of SetParams and read by the parameterless UpdataName,
        /// so a later Name rebuild uses the same device.
        /// </summary>
        private DeviceInfoModel dev;

        /// <summary>
        /// Each value goes through its property setter, so every step raises PropertyChanged.
        /// ChangeMultiCameraMode fires twice: once after Action, while StationID still holds its
        /// old value, and once after StationID. dev is stored before Name is rebuilt.
        /// </summary>
        internal void SetParams(CommunityConfig netConfig, DeviceInfoModel curDevice)
        {
            Action = (CombineNetWorkMode)netConfig.CombineNetWork_action;
            GroupName = netConfig.CombineNetWork_groupName;
            StationID = netConfig.CombineNetWork_StationID;
            ReadNum = netConfig.CombineNetWork_readNum;
            dev = curDevice;
            UpdataName(curDevice);
        }

        /// <summary>
        /// Copies only the four settings and not the other model's device, so Name is rebuilt from
        /// this instance's stored dev. If no device was stored, Name keeps its old value.
        /// </summary>
        internal void SetParams(CombineNetWorkModel model)
        {
            Action = model.Action;
            GroupName = model.GroupName;
            StationID = model.StationID;
            ReadNum = model.ReadNum;
            UpdataName();
        }

        public void UpdataName(DeviceInfoModel curDevice)
        {
            string name = "";
            // The mode text is the application resource whose key is the enum member's name. It is
            // looked up before curDevice is checked for null.
            string mode = System.Windows.Application.Current.Resources[this.Action.ToString()].ToString();
            if (curDevice == null) return;
            // When not networked, only the device and the mode are shown, on a single line.
            if (this.Action == CombineNetWorkMode.未组网)
            {
                name = System.Windows.Application.Current.Resources["CombineNet_Device"].ToString() + ":" + curDevice.DisplayType + "-" + curDevice.DeviceIP + "  " +
                            System.Windows.Application.Current.Resources["CombineNet_Mode"].ToString() + ": " + mode;
            }
            else
            {
                if (this.Action == CombineNetWorkMode.多站通信)
                {
                    // Station 0 ends its second line with the station type, while other stations
                    // also append the station ID. For example, StationID 3 gives a second line
                    // with the slave label followed by 3.
                    if (StationID == 0)
                    {
                        name = System.Windows.Application.Current.Resources["CombineNet_Device"].ToString() + ": " + curDevice.DisplayType + "-" + curDevice.DeviceIP + "  " +
                            System.Windows.Application.Current.Resources["CombineNet_Mode"].ToString() + ": " + mode + "  " +
                            System.Windows.Application.Current.Resources["CombineNet_GroupName"].ToString() + ":" + GroupName + "  " + "\r\n" +
                            System.Windows.Application.Current.Resources["CombineNet_StationType"].ToString() + ": " + this.站类别;
                    }
                    else
                    {
                        name = $"{System.Windows.Application.Current.Resources["CombineNet_Device"].ToString()}: {curDevice.DisplayType}-{curDevice.DeviceIP}  " +
                            $"{System.Windows.Application.Current.Resources["CombineNet_Mode"].ToString()}: {mode}  " +
                            $"{System.Windows.Application.Current.Resources["CombineNet_GroupName"].ToString()}:{GroupName}\r\n" +
                            $"{System.Windows.Application.Current.Resources["CombineNet_StationType"].ToString()}: {this.站类别}  " +
                            $"{System.Windows.Application.Current.Resources["CombineNet_StationID"].ToString()}:{StationID}";
                    }
                }
                else
                {
                    // In the remaining modes, station 0 shows ReadNum after the station type
                    // instead of a station ID.
                    if (StationID == 0)
                    {
                        name = $"{System.Windows.Application.Current.Resources["CombineNet_Device"].ToString()}: {curDevice.DisplayType}-{curDevice.DeviceIP}  " +
                            $"{System.Windows.Application.Current.Resources["CombineNet_Mode"].ToString()}: {mode}  " +
                            $"{System.Windows.Application.Current.Resources["CombineNet_GroupName"].ToString()}:{GroupName}\r\n" + $"{System.Windows.Application.Current.Resources["CombineNet_StationType"].ToString()}: {this.站类别} " +
                            $"{System.Windows.Application.Current.Resources["CombineNet_ReadNum"].ToString()}: {ReadNum}";
                    }
                    else
                    {
                        name = $"{System.Windows.Application.Current.Resources["CombineNet_Device"].ToString()}: {curDevice.DisplayType}-{curDevice.DeviceIP}  " +
                            $"{System.Windows.Application.Current.Resources["CombineNet_Mode"].ToString()}: {mode}  " +
                            $"{System.Windows.Application.Current.Resources["CombineNet_GroupName"].ToString()}:{GroupName} " + "\r\n" +
                            $"{System.Windows.Application.Current.Resources["CombineNet_StationType"].ToString()}: {this.站类别}  " +
                            $"{System.Windows.Application.Current.Resources["CombineNet_StationID"].ToString()}:{StationID}";
                    }
                }

            }
            Name = name;
        }

        /// <summary>
        /// Writes the backing fields directly, so no change notifications or ChangeMultiCameraMode
        /// events are raised. Action is narrowed to byte, which reverses the cast in SetParams.
        /// Passing res by ref lets the writes reach the caller's variable even if DeviceConfig is a
        /// value type.
        /// </summary>
        internal void GetParams(ref DeviceConfig res)
        {
            res.communityLib.CombineNetWork_action = (byte)this.action;
            res.communityLib.CombineNetWork_groupName = this.groupName;
            res.communityLib.CombineNetWork_StationID = this.stationID;
            res.communityLib.CombineNetWork_readNum = this.readNum;
        }

        /// <summary>
        /// Uses the device stored by the config overload of SetParams. If none is stored, it
        /// returns without changing Name.
        /// </summary>
        public void UpdataName()
        {
            UpdataName(dev);
        }
    }
}
