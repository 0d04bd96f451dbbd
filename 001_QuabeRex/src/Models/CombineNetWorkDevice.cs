/*
 * Models one device's group-network settings in three shapes. CombineNetWorkDeviceFull holds every
 * field and is built either from a CombineNetWorkJason payload or from defaulted arguments.
 * GetMaster and GetSlave copy it into the narrower CombineNetWorkDeviceMaster and
 * CombineNetWorkDeviceSlave views: the master view keeps ReadNum, and the slave view adds a 设备状态
 * text. All three types derive 站类别 from the station ID alone, so station 0 reads "主站" and any
 * other ID reads "从站".
 */
using Dornerix.MiraLin.Model;
using System;

namespace QuabeRex.Models
{
    public class CombineNetWorkDeviceFull
    {
        public CombineNetWorkMode Action { get; set; }
        public string GroupName { get; set; }
        public byte StationID { get; set; }
        public string IPAddr { get; set; }
        public DeviceType DeviceType { get; set; }
        public byte ReadNum { get; set; }

        public byte AddGroupName { get; set; }
        public byte AddStationID { get; set; }


        /// <summary>
        /// Computed on each read from StationID. For example, StationID 0 gives "主站", and the
        /// constructor default of 1 gives "从站".
        /// </summary>
        public string 站类别
        {
            get { 
                if (StationID == 0) 
                    return "主站";
                return "从站";
            }
        }

        /// <summary>
        /// Copies the payload field by field and casts the raw action and deviceType numbers to
        /// their enums without a range check, so an undefined number stays as an unnamed enum
        /// value. NUL characters are trimmed from both ends of GroupName and IPAddr, turning a
        /// padded "line1\0\0" into "line1". A null ipAddr becomes an empty string. AddGroupName and
        /// AddStationID keep their default of 0.
        /// </summary>
        public CombineNetWorkDeviceFull(CombineNetWorkJason combineNetWork )
        {
            this.Action = (CombineNetWorkMode)combineNetWork.action;
            this.GroupName = combineNetWork.groupName.Trim((char)0x00);
            this.StationID = combineNetWork.stationId;
            this.IPAddr = combineNetWork.ipAddr == null ? "" : combineNetWork.ipAddr.Trim((char)0x00);
            this.DeviceType = (DeviceType)combineNetWork.deviceType;
            this.ReadNum = combineNetWork.readNum;
        }

        /// <summary>
        /// Every parameter is optional, so the parameterless call in DefautValue yields GroupName
        /// "default", StationID 1, an empty IPAddr and ReadNum 1, which IsInitialized reports as
        /// not initialized.
        /// </summary>
        public CombineNetWorkDeviceFull( CombineNetWorkMode action = CombineNetWorkMode.未组网,
                                        string groupName = "default",
                                        byte stationID = 1, 
                                        string iPAddr = "", 
                                        DeviceType deviceType = DeviceType.Unknow, 
                                        byte readNum = 1,
                                        byte addGroupName = 0x00,
                                        byte addStationID = 0x00 )
        {
            this.Action = action;
            this.GroupName = groupName;
            this.StationID = stationID;
            this.IPAddr = iPAddr;
            this.DeviceType = deviceType;
            this.ReadNum = readNum;
            this.AddGroupName = addGroupName;
            this.AddStationID = addStationID;
        }

        /// <summary>
        /// Returns a new, separate master view whose fields are strings or value types, so later
        /// edits to either object do not reach the other. AddGroupName and AddStationID are not
        /// carried over.
        /// </summary>
        public CombineNetWorkDeviceMaster GetMaster()
        {
            return new CombineNetWorkDeviceMaster
            {
                模式 = Action,
                组网名称 = GroupName,
                站ID = StationID,
                IP地址 = IPAddr,
                设备类型 = DeviceType,
                读取数据数 = ReadNum
            };
        }
        
        /// <summary>
        /// Same copy as GetMaster but without ReadNum. The slave's 设备状态 is not copied and starts at
        /// its initializer value.
        /// </summary>
        public CombineNetWorkDeviceSlave GetSlave()
        {
            return new CombineNetWorkDeviceSlave
            {
                模式 = Action,
                组网名称 = GroupName,
                站ID = StationID,
                IP地址 = IPAddr,
                设备类型 = DeviceType
            };
        }
        public static CombineNetWorkDeviceFull DefautValue()
        {
            return new CombineNetWorkDeviceFull();
        }

        /// <summary>
        /// Returns false if GroupName is still "default" or IPAddr is empty, or if Action,
        /// StationID and DeviceType are all zero together. One nonzero field among those three is
        /// enough to pass the second test. For example, GroupName "A" with a nonempty IPAddr and
        /// all three fields zero gives false; the same record with StationID 2 gives true.
        /// </summary>
        public bool IsInitialized()
        {
            if (GroupName == "default" || IPAddr == "")
                return false;
            if (Action == (CombineNetWorkMode)0 
                && StationID == 0x00 
                && DeviceType == (DeviceType)0)
                return false;
            return true;
        }

        public CombineNetWork GetCombineNetWork()
        {
            CombineNetWork res = new CombineNetWork();
            return res;
        }

        /// <summary>
        /// Compares all eight settable fields, including AddGroupName and AddStationID. Strings
        /// compare by value through ==, and any object that is not a CombineNetWorkDeviceFull gives
        /// false.
        /// </summary>
        public override bool Equals(object obj)
        {
            var temp = obj as CombineNetWorkDeviceFull;
            if (temp == null)
                return false;
            return ( Action == temp.Action
                    && GroupName == temp.GroupName
                    && StationID == temp.StationID
                    && IPAddr == temp.IPAddr
                    && DeviceType == temp.DeviceType
                    && ReadNum == temp.ReadNum
                    && AddGroupName == temp.AddGroupName
                    && AddStationID == temp.AddStationID);
        }

    }
    /// <summary>
    /// The master view built by GetMaster. It carries ReadNum as 读取数据数.
    /// </summary>
    public class CombineNetWorkDeviceMaster
    {
        public string 组网名称 { get; set; }
        public string IP地址 { get; set; }
        public CombineNetWorkMode 模式 { get; set; }
        public byte 站ID { get; set; }
        public string 站类别
        {
            get { 
                if (站ID == 0)
                    return "主站";
                return "从站";
            }
        }
        public DeviceType 设备类型 { get; set; }
        public byte 读取数据数 { get; set; }
        public CombineNetWork GetCombineNetWork()
        {
            CombineNetWork res = new CombineNetWork();
            return res;
        }
    }

    /// <summary>
    /// The slave view built by GetSlave. It has no read count.
    /// </summary>
    public class CombineNetWorkDeviceSlave
    {
        public string 组网名称 { get; set; }
        public string IP地址 { get; set; }
        public CombineNetWorkMode 模式 { get; set; }
        public byte 站ID { get; set; }
        public string 站类别
        {
            get
            {
                if (站ID == 0)
                    return "主站";
                return "从站";
            }
        }
        public DeviceType 设备类型 { get; set; }
        public CombineNetWork GetCombineNetWork()
        {
            CombineNetWork res = new CombineNetWork();
            return res;
        }

        /// <summary>
        /// Every new slave view starts as "离线", and nothing in this file changes it.
        /// </summary>
        public string 设备状态 { get; set; } = "离线";

    }
}
