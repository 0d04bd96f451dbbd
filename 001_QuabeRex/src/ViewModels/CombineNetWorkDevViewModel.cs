/*
 * Holds one row of the networked-device list: group name, IP, mode, station ID and type, device
 * type, read count and online status. Each setter stores the value and raises PropertyChanged
 * under the property's name. The three enum-backed setters also raise their Display companion,
 * which turns the enum's name into a localized string through StaticResource.GetAppResourceByKey.
 * CombineNetWorkViewModel groups these rows by GroupName and reads IP, StationID, StationType,
 * CombMode and ReadNum to check group limits.
 */
using Dornerix.MiraLin.Model;
using QuabeRex.Models;
using QuabeRex.Resource;

namespace QuabeRex.ViewModels
{
    /// <summary>
    /// 组网设备列表
    /// </summary>
    public class CombineNetWorkDevViewModel:CommunityToolkit.Mvvm.ComponentModel.ObservableObject
    {
        #region 属性
        private string groupName;

        /// <summary>
        /// 组网名
        /// </summary>
        public string GroupName { get => groupName; set {groupName = value;OnPropertyChanged("GroupName"); } }


        private string ip;
        /// <summary>
        /// IP地址
        /// </summary>
        public string IP { get => ip; set {ip = value; OnPropertyChanged("IP"); } }

        CombineNetWorkMode combMode;

        /// <summary>
        /// 组网模式
        /// </summary>
        public CombineNetWorkMode CombMode { get => combMode; set { combMode = value; 
                // CombModeDisplay has no setter, so its notification is raised here to make the
                // binding reread the localized text whenever the mode changes.
                OnPropertyChanged("CombMode");OnPropertyChanged("CombModeDisplay"); } }


        private byte stationID;
        /// <summary>
        /// 站ID
        /// </summary>
        public byte StationID { get => stationID; set {stationID = value;OnPropertyChanged("StationID"); } }

        CombineNetStationType stationType;
        /// <summary>
        /// 站类别
        /// </summary>
        public CombineNetStationType StationType { get => stationType; set { stationType = value;
                // StationType alone decides which rows CombineNetWorkViewModel's FindMaster and
                // FindSlaves treat as master or slave.
                OnPropertyChanged("StationType");OnPropertyChanged("StationTypeDisplay"); } }

        DeviceType devType;
        /// <summary>
        /// 设备类型
        /// </summary>
        public DeviceType DevType { get => devType; set { devType = value;OnPropertyChanged("DevType"); } }



        byte readNum;
        /// <summary>
        /// 读取数目
        /// </summary>
        public byte ReadNum { get => readNum; set {readNum = value;OnPropertyChanged("ReadNum"); } }



        private OnlineStatus onlineStatus;

        /// <summary>
        /// 在线状态
        /// </summary>
        public OnlineStatus OnlineStatus { get => onlineStatus; set {onlineStatus = value;
                // Raised together so OnlineStatusDisplay, computed from the enum name, refreshes
                // with the status.
                OnPropertyChanged("OnlineStatus");OnPropertyChanged("OnlineStatusDisplay"); } }


        //状态显示
        public string OnlineStatusDisplay => StaticResource.GetAppResourceByKey(onlineStatus.ToString());

        //类别状态显示
        public string StationTypeDisplay => StaticResource.GetAppResourceByKey(stationType.ToString());

        //组网模式显示
        public string CombModeDisplay => StaticResource.GetAppResourceByKey(combMode.ToString());
        #endregion
    }
}
