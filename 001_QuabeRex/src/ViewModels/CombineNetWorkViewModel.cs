/*
 * Backs the dialog that edits one device's networking setup: whether it takes part, its group, its
 * master or slave role, its mode number in Action, its read count and its station ID. The
 * constructor copies the device's stored CombineNetWorkModel into bindable properties and keeps
 * the shared device list, whose rows with a group name are grouped by a deferred query. Verify
 * checks the edited values against the group's current master and slaves and writes the reason for
 * a failure to Message. Verify also serves as the confirm command's CanExecute, so it reruns on
 * every requery. PerformCMDConfirm may then adjust ReadNum or Action, sets the window's
 * DialogResult and builds Result from the final values.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Dornerix.MiraLin.Model;
using QuabeRex.Models;
using QuabeRex.Resource;
using QuabeRex.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace QuabeRex.ViewModels
{
    internal class CombineNetWorkViewModel : ObservableObject
    {

        /// <summary>
        /// Rebuilt on each read by enumerating devGroup, so it reflects the group names as they are
        /// at the moment of the check.
        /// </summary>
        private List<string> CurGroups => GetCurGroups();

        /// <summary>
        /// The dialog window; PerformCMDConfirm closes it by setting DialogResult.
        /// </summary>
        private Window view;

        /// <summary>
        /// The device being edited; its DeviceIP identifies it among the group members and its Type
        /// selects the SQ13 limits in Verify.
        /// </summary>
        DeviceInfoModel CurDevice;
        /// <summary>
        /// The settings as stored when the dialog opened; Verify and PerformCMDConfirm compare its
        /// StationID, GroupName and Action with the edited values to detect a role or mode change.
        /// </summary>
        CombineNetWorkModel CurCombineNetWork;
        ObservableCollection<CombineNetWorkDevViewModel> CombineNetList;
        /// <summary>
        /// Deferred LINQ query over CombineNetList: every enumeration regroups the current items,
        /// and rows with a null or empty GroupName never appear in any group.
        /// </summary>
        IEnumerable<IGrouping<string, CombineNetWorkDevViewModel>> devGroup;   //组网组

        private string devName;//设备显示名


        //1.未组网 未勾选，2.组网 多站通信，3.多摄像头模式
        private bool isUse;//是否使用 总开关
        /// <summary>
        /// isMaster and isSlave only count while isUse is true; the IsMaster and IsSlave accessors
        /// force them to false otherwise.
        /// </summary>
        private bool isMaster;//是否主站
        private bool isSlave;//是否从站
        /// <summary>
        /// Holds the mode number; the constructor fills it from the model's Action and
        /// PerformCMDConfirm casts it back to CombineNetWorkMode for Result.
        /// </summary>
        private byte action;
        private byte readNum;
        /// <summary>
        /// StationID 0 marks the master: the constructor, TobeIsMaster and Result all use 0 for the
        /// master role.
        /// </summary>
        private byte stationID;
        private RelayCommand cMDConfirm;






        public CombineNetWorkViewModel(CombineNetWorkWindow combineNetWorkWindow, DeviceInfoModel curDevice,CombineNetWorkModel combineNetWorkModel, ObservableCollection<CombineNetWorkDevViewModel> combineNetList)
        {
            CombineNetList = combineNetList;
            devGroup = CombineNetList.Where(s => !String.IsNullOrEmpty(s.GroupName)).GroupBy(s => s.GroupName);

            CurDevice = curDevice; //当前设备

            //显示在编辑Combine窗口上的
            DevName = curDevice.DisplayType + "-" + curDevice.DeviceIP;
            // IsUse must be assigned before IsMaster and IsSlave, because their setters store
            // false whenever isUse is false; a device that is not in use therefore starts with
            // neither role.
            IsUse = combineNetWorkModel.Action > 0;
            GroupName = combineNetWorkModel.GroupName;        
            // The role comes from the stored station ID alone: StationID 0 gives master, and any
            // other value gives slave.
            IsMaster = combineNetWorkModel.StationID == 0;
            IsSlave = !IsMaster;
            Action = (byte)combineNetWorkModel.Action;
            ReadNum = combineNetWorkModel.ReadNum;
            StationID = combineNetWorkModel.StationID;
            view = combineNetWorkWindow;
            CurCombineNetWork= combineNetWorkModel;
        }

        #region DisplayLine ToBe

        /// <summary>
        /// These read the raw fields rather than the toggles, so they describe the role implied by
        /// the entered Action and StationID; for example, Action 2 with StationID 3 makes
        /// TobeIsSlave true, and Action 0 makes all three false.
        /// </summary>
        public bool TobeIsUse => action > 0;

        public bool TobeIsMaster => TobeIsUse && stationID == 0; //当前选择是主站

        public bool TobeIsSlave => TobeIsUse && stationID > 0;//当前选择是从站

        #endregion


        #region 检查组网设备数量
        /// <summary>
        /// Returns false at the first rule that fails and leaves that rule's text in Message; if
        /// every rule passes, it clears Message and returns true. Only the zh-CN and en-US UI
        /// cultures run the checks, and both branches apply the same rules in the same order; under
        /// any other culture the switch matches nothing and the result is true.
        /// </summary>
        private bool Verify()
        {
            // b1 is true when some device in the list already uses the entered group name, that
            // is, when the group exists.
            bool b1 = CurGroups.Contains(GroupName);
            var master = FindMaster(GroupName);   //当前组主站
            var slaves = FindSlaves(GroupName);   //当前组从站 list
            // targetDev is non-null when the edited device is already a slave of this group, so
            // the capacity and new-ID checks below do not count it as a newcomer.
            var targetDev = slaves.Find(x => x.IP == CurDevice.DeviceIP);   //当前选中行设备  
            // remDev is a slave of this group that already holds the entered StationID; it may be
            // the edited device itself.
            var remDev = slaves.Find(x => x.StationID == StationID);   //已定义的StationID与当前输入StationID相同设备

            switch (CultureInfo.CurrentUICulture.Name)
            {
                case "zh-CN":
                    if (isUse)
                    {
                        // Turning networking on requires a role, because both toggles can be off
                        // at once.
                        if (!isMaster && !isSlave)
                        {
                            Message = "请选择主从/站";
                            return false;                         
                        }
                        if ((isMaster || isSlave) && string.IsNullOrEmpty(GroupName.Trim('\0')))
                        {
                            Message = "组网名不允许为空";
                            return false;                            
                        }
                        // Only a master must pick a mode; PerformCMDConfirm gives slaves the
                        // master's mode.
                        if (isMaster && Action == 0)
                        {
                            Message = "请选择组网模式";
                            return false;                            
                        }
                        // Refuses to turn the stored master of an existing group into a slave of
                        // that same group.
                        if (isSlave && CurCombineNetWork.StationID == 0 && b1 && GroupName.Trim('\0') == CurCombineNetWork.GroupName.Trim('\0'))
                        {
                            Message = "组网"+CurCombineNetWork.GroupName+"下不允许将主站改为从站";
                            return false;
                        }
                        #region 主从配错提示
                        // A slave can only join a group name that some device in the list already
                        // carries.
                        if (this.isUse && this.isSlave && !b1)
                        {
                            Message = "组网" + GroupName + " 主站不存在,请先创建主站";
                            return false;
                        }

                        // A second master is refused when the group exists and the edited device
                        // is not one of its members; if the device is already in the group, in any
                        // role, this check passes.
                        if (this.isMaster && b1 && !ContainDev(GroupName, CurDevice.DeviceIP))
                        {
                            Message = "组网" + GroupName + " 主站已经存在,一个组网下只允许创建一个主站";
                            return false;
                        }

                        // This SQ13 rule runs before the general one, so an SQ13 master in mode 2
                        // with ReadNum 6 gets the 2-to-4 message instead of passing the 2-to-8
                        // range below.
                        if (this.isMaster &&
                            (this.ReadNum < 2 || this.ReadNum > 4) &&
                            this.Action == 2 &&
                            CurDevice != null && CurDevice.Type == DeviceType.SQ13)
                        {
                            Message = "多摄像头模式,读取数目需要介于2和4之间";
                            return false;
                        }

                        // General multi-camera range for any device type: ReadNum 1 or 9 is
                        // refused, and 2 through 8 pass.
                        if (this.isMaster &&
                            (this.ReadNum < 2 || this.ReadNum > 8) &&
                            this.Action == 2)                        
                        {
                            Message = "多摄像头模式,读取数目需要介于2和8之间";
                            return false;
                        }


                        // Capacity in a 多摄像头 group includes the master: with master ReadNum 4, a
                        // new device is refused once 3 slaves exist, since 3 >= 4 - 1. A lifted
                        // comparison makes the condition false when master is null.
                        if (this.isUse && this.isSlave && b1 && master?.CombMode == CombineNetWorkMode.多摄像头 && targetDev == null && slaves.Count >= (master.ReadNum - 1))
                        {
                            Message = string.Format("组网{0} 最大设备数目为{1},当前设备已满", GroupName, master.ReadNum);
                            return false;
                        }

                        // A new slave may not take station ID 0, the value that marks the master.
                        if (this.isUse && this.isSlave && b1 && master?.CombMode == CombineNetWorkMode.多摄像头 && targetDev == null && StationID < 1)
                        {
                            Message = "从站StationID最小值为1";
                            return false;
                        }



                        if (this.isUse && this.isSlave && b1 && master?.CombMode == CombineNetWorkMode.多站通信 && targetDev == null && StationID < 1)
                        {
                            Message = "从站StationID最小值为1";
                            return false;
                        }

                        // In 多站通信 mode an SQ13 device is refused once the group has 3 slaves,
                        // which makes 4 devices with the master; for other types the rule below
                        // allows 31 slaves, which is the 32 devices its message reports.
                        if (this.isUse && this.isSlave && master != null &&
                            master.CombMode == CombineNetWorkMode.多站通信 &&
                            targetDev == null &&
                            slaves.Count >= 3 &&
                            CurDevice != null && CurDevice.Type == DeviceType.SQ13
                            )
                        {
                            Message = string.Format("组网{0} 最大设备数目为{1},当前设备已满", GroupName, 4);
                            return false;
                        }

                        if (this.isUse && this.isSlave && master != null &&
                           master.CombMode == CombineNetWorkMode.多站通信 &&
                           targetDev == null &&
                           slaves.Count >= 31)
                        {
                            Message = string.Format("组网{0} 最大设备数目为{1},当前设备已满", GroupName, 32);
                            return false;
                        }


                        // A device joining the group may not reuse a station ID that a slave
                        // already holds.
                        if (this.isUse && this.isSlave && master != null && targetDev == null && remDev != null)
                        {
                            Message = string.Format("组网{0} 中已有从站ID{1},请设置新的ID", GroupName, StationID);
                            return false;
                        }
                        // A device already in the group may keep its own ID; it is refused only
                        // when it switches to an ID that another slave holds.
                        if (this.isUse && this.isSlave && master != null && targetDev != null && remDev != null && StationID != CurCombineNetWork.StationID)
                        {
                            Message = string.Format("组网{0} 中已有从站ID{1},请设置新的ID", GroupName, StationID);
                            return false;
                        }

                        #endregion
                    }
                    break;
                
                // Same rules and order as the zh-CN branch, with English texts.
                case "en-US":
                    if (isUse)
                    {
                        if (!isMaster && !isSlave)
                        {
                            Message = "Please select either Master or Slave.";
                            return false;
                        }
                        if ((isMaster || isSlave) && string.IsNullOrEmpty(GroupName.Trim('\0')))
                        {
                            Message = "Group Name is not allowed to be null.";
                            return false;
                        }
                        if (isMaster && Action == 0)
                        {
                            Message = "Please select Operation Setting.";
                            return false;
                        }
                        if (isSlave && CurCombineNetWork.StationID == 0 && b1 && GroupName.Trim('\0') == CurCombineNetWork.GroupName.Trim('\0'))
                        {
                            Message = "Changing the master station to a slave station is not allowed under Master/Slave" + CurCombineNetWork.GroupName+".";
                            return false;
                        }
                        #region 主从配错提示
                        if (this.isUse && this.isSlave && !b1)
                        {
                            Message = "Master/Slave" + GroupName + " the master station does not exist. Please create a master station first.";
                            return false;
                        }

                        if (this.isMaster && b1 && !ContainDev(GroupName, CurDevice.DeviceIP))
                        {
                            Message = "Master/Slave" + GroupName + " the master station already exists. Only one master station is allowed to be created under a network.";
                            return false;
                        }

                        if (this.isMaster &&
                            (this.ReadNum < 2 || this.ReadNum > 4) &&
                            this.Action == 2 &&
                            CurDevice != null && CurDevice.Type == DeviceType.SQ13)
                        {
                            Message = "In Multi camera mode, the number of reads needs to be between 2 and 4.";
                            return false;
                        }

                        if (this.isMaster &&
                            (this.ReadNum < 2 || this.ReadNum > 8) &&
                            this.Action == 2)
                        {
                            Message = "In Multi camera mode, the number of reads needs to be between 2 and 8.";
                            return false;
                        }


                        if (this.isUse && this.isSlave && b1 && master?.CombMode == CombineNetWorkMode.多摄像头 && targetDev == null && slaves.Count >= (master.ReadNum - 1))
                        {
                            Message = string.Format("The maximum number of devices in Master/Slave{0} is {1}, and the current device is full.", GroupName, master.ReadNum);
                            return false;
                        }

                        if (this.isUse && this.isSlave && b1 && master?.CombMode == CombineNetWorkMode.多摄像头 && targetDev == null && StationID < 1)
                        {
                            Message = "The minimum value of the slave station ID is 1";
                            return false;
                        }



                        if (this.isUse && this.isSlave && b1 && master?.CombMode == CombineNetWorkMode.多站通信 && targetDev == null && StationID < 1)
                        {
                            Message = "The minimum value of the slave station ID is 1";
                            return false;
                        }

                        if (this.isUse && this.isSlave && master != null &&
                            master.CombMode == CombineNetWorkMode.多站通信 &&
                            targetDev == null &&
                            slaves.Count >= 3 &&
                            CurDevice != null && CurDevice.Type == DeviceType.SQ13
                            )
                        {
                            Message = string.Format("The maximum number of devices in Master/Slave{0} is {1}, and the current device is full.", GroupName, 4);
                            return false;
                        }

                        if (this.isUse && this.isSlave && master != null &&
                           master.CombMode == CombineNetWorkMode.多站通信 &&
                           targetDev == null &&
                           slaves.Count >= 31)
                        {
                            Message = string.Format("The maximum number of devices in Master/Slave{0} is {1}, and the current device is full.", GroupName, 32);
                            return false;
                        }


                        if (this.isUse && this.isSlave && master != null && targetDev == null && remDev != null)
                        {
                            Message = string.Format("Group{0} already has Slave ID{1},Please set a new Slave ID", GroupName, StationID);
                            return false;
                        }
                        if (this.isUse && this.isSlave && master != null && targetDev != null && remDev != null && StationID != CurCombineNetWork.StationID)
                        {
                            Message = string.Format("Group{0} already has Slave ID{1},Please set a new Slave ID", GroupName, StationID);
                            return false;
                        }

                        #endregion
                    }
                    break;
            }


            // Clearing Message removes an earlier failure text once the input becomes valid,
            // because Verify runs again on every requery.
            Message = "";
            return true;
        }
        #endregion

        public string Message { get=>message;set { message = value; this.OnPropertyChanged("Message"); } }


        public string DevName { get => devName; set { devName = value; this.OnPropertyChanged("DevName"); } }

        /// <summary>
        /// Raises IsMaster so that the binding rereads it and sees the forced false while isUse is
        /// off; no notification is raised for IsSlave here.
        /// </summary>
        public bool IsUse { get => isUse;set { isUse = value; this.OnPropertyChanged("IsUse");this.OnPropertyChanged("IsMaster"); } }

        public bool IsMaster
        {
            get
            {
                // The getter also writes the field, so turning IsUse off clears the master choice
                // rather than just hiding it; turning IsUse back on leaves it false.
                if (!isUse) isMaster = false;
                return isMaster;
            }
            set
            {
                if (isUse) {
                    isMaster = value;
                }
                else {
                    isMaster = false;
                }
                this.OnPropertyChanged("IsMaster");
            }
        }
        public bool IsSlave
        {
            get
            {
                if (!isUse) isSlave = false;
                return isSlave;
            }
            set
            {
                if (isUse)
                {
                    isSlave = value;
                }
                else
                {
                    isSlave = false;
                }
                this.OnPropertyChanged("IsSlave");
            }
        }
        public byte Action { get => action;set { action = value;this.OnPropertyChanged("Action"); } }

        string message = "";
        string groupName = "\x0";  //组网名
        /// <summary>
        /// Both getter and setter strip NUL characters, so the initial "\x0" and NUL-padded names
        /// from the model read as an empty or trimmed name.
        /// </summary>
        public string GroupName { get => groupName.Trim('\0'); set { groupName = value.Trim('\0'); this.OnPropertyChanged("GroupName"); } }


        public byte ReadNum { get => readNum; set { readNum = value;this.OnPropertyChanged("ReadNum"); } }
        public byte StationID { get => stationID;set { stationID = value;this.OnPropertyChanged("StationID"); } }


        public RelayCommand CMDConfirm
        {
            get
            {
                if (cMDConfirm == null)
                {
                    // CanExecute is Verify, so the bound control is enabled only while the input
                    // passes, and Message always shows the latest check result.
                    cMDConfirm = new RelayCommand(PerformCMDConfirm, () => Verify());
                    // CommandManager raises RequerySuggested on input and focus changes;
                    // forwarding it to NotifyCanExecuteChanged is what keeps Verify running while
                    // the user edits.
                    CommandManager.RequerySuggested += (sd, args) => cMDConfirm.NotifyCanExecuteChanged();
                }
                return cMDConfirm;
            }
        }

        /// <summary>
        /// Null until PerformCMDConfirm runs; it is still built when the user cancels a warning and
        /// DialogResult becomes false.
        /// </summary>
        public CombineNetWorkModel Result { get; private set; }

        /// <summary>
        /// Sets DialogResult, which closes the window, then builds Result from the adjusted values.
        /// </summary>
        void PerformCMDConfirm()
        {
            var bl = CurGroups.Contains(GroupName);   //当前修改组是否存在已有组
            // Master and slaves are looked up from the list as it is before any change, in the
            // same way as Verify does.
            var master = FindMaster(GroupName);
            var slaves = FindSlaves(GroupName);
            var targetDev = slaves.Find(x => x.IP == CurDevice.DeviceIP);   //选中行设备  
            var remDev = slaves.Find(x => x.StationID == StationID);        //已定义的StationID与当前输入StationID相同设备

            // A device stored with StationID 0 that stays master of a group with a master, and
            // moves to Action 1 from a stored mode other than 多站通信, must confirm the msg7 warning.
            // OK sets ReadNum to 32 and closes the dialog with true; Cancel closes it with false.
            if (isUse && isMaster && master != null && CurCombineNetWork.StationID == 0 && CurCombineNetWork.Action != CombineNetWorkMode.多站通信 && Action == 1)
            {
                if (MessageBox.Show(StaticResource.GetAppResourceByKey("msg7"), StaticResource.GetAppResourceByKey("title_Warning"), MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                {
                    ReadNum = 32;
                    view.DialogResult = true;
                }
                else
                {
                    view.DialogResult = false;
                }
            }
            //当修改主站为其他类型，需要通过提示确保该设备组网下无从站
            else if (CurCombineNetWork.StationID == 0 && master != null  && isUse && isMaster && CurCombineNetWork.Action != CombineNetWorkMode.多摄像头 && Action == 2)
            {
                if (MessageBox.Show(StaticResource.GetAppResourceByKey("msg7"), StaticResource.GetAppResourceByKey("title_Warning"), MessageBoxButton.OKCancel, MessageBoxImage.Warning) == MessageBoxResult.OK)
                {
                    view.DialogResult = true;
                }
                else
                {
                    view.DialogResult = false;
                }
            }

            else if (this.isUse && this.isMaster && this.Action==1)
            {
                ReadNum = 32;
                view.DialogResult = true;
            }
            else if (this.isUse && this.isSlave && master != null && CurCombineNetWork.StationID != 0)
            {
                // A slave takes its mode from the group's master, so the entered Action is
                // overwritten with the master's CombMode; the next branch does the same for a
                // device stored as master.
                this.Action = (byte)master.CombMode;
                view.DialogResult = true;
            }
            else if (this.isUse && this.isSlave && master != null && CurCombineNetWork.StationID == 0)
            {
                this.Action = (byte)master.CombMode;
                view.DialogResult = true;
            }
            else
              view.DialogResult = true;

            // Built after DialogResult is set, from the values as adjusted above; fields not
            // assigned below keep whatever a new CombineNetWorkModel starts with.
            Result = new CombineNetWorkModel();
            // With networking off only Action is set; GroupName, StationID and ReadNum are not
            // copied.
            if (!isUse){
                Result.Action = CombineNetWorkMode.未组网;
            }
            else{
                this.Result.Action = (CombineNetWorkMode)this.Action;
                this.Result.GroupName = this.GroupName;
                if (this.isMaster){
                    this.Result.StationID = 0;
                    // ReadNum is kept only for a 多摄像头 master; any other master mode stores 0.
                    if (this.Result.Action == CombineNetWorkMode.多摄像头)
                    {
                        this.Result.ReadNum = this.ReadNum;
                    }
                    else
                    {
                        this.Result.ReadNum = 0;
                    }
                }
                else if (this.isSlave)
                {
                    // A slave stores the entered station ID and a read count of 0.
                    this.Result.StationID = this.StationID;
                    this.Result.ReadNum = 0;
                }
            }
        }

        /// <summary>
        /// Finds the group whose key equals the trimmed name, using an ordinal, case-sensitive
        /// comparison, then scans only that group for the IP. An exception while enumerating is
        /// caught, and whatever bl holds at that point is returned.
        /// </summary>
        bool ContainDev(string groupname, string ip)
        {
            groupname = groupname.Trim('\0');
            bool bl = false;
            try
            {
                foreach (var item in devGroup)
                {
                    if (item.Key == groupname)
                    {
                        foreach (var dev in item)
                        {
                            if (dev.IP.Equals(ip))
                            {
                                bl = true;
                                break;
                            }
                        }
                        // Group keys are unique, so the outer loop stops after the first matching
                        // group whether or not the IP was found.
                        break;
                    }
                }
            }
            catch
            {

            }
            return bl;
        }

        //反回组的list
        List<string> GetCurGroups()
        {
            // Collects the group keys from devGroup, each distinct and non-empty; an exception
            // while enumerating returns the names gathered so far.
            List<string> groupnames = new List<string>();
            try
            {
                foreach (var item in devGroup)
                {

                    groupnames.Add(item.Key);
                }
            }
            catch
            {

            }


            return groupnames;
        }

        /// <summary>
        /// Same lookup as ContainDev, but it returns the matching row instead of a flag, or null
        /// when there is no match.
        /// </summary>
        CombineNetWorkDevViewModel FindDev(string groupname, string ip)
        {
            groupname = groupname.Trim('\0');
            CombineNetWorkDevViewModel Val = null;
            try
            {
                foreach (var item in devGroup)
                {
                    if (item.Key == groupname)
                    {
                        foreach (var dev in item)
                        {
                            if (dev.IP.Equals(ip))
                            {
                                Val = dev;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            catch
            {

            }
            return Val;
        }

        //通过组名获得该组的主站
        CombineNetWorkDevViewModel FindMaster(string groupname)
        {
            // Returns the first 主站 row of the named group after NUL trimming, or null when the
            // group is missing or has no such row.
            groupname = groupname.Trim('\0');
            CombineNetWorkDevViewModel Val = null;
            try
            {
                foreach (var item in devGroup)
                {
                    if (item.Key == groupname)
                    {
                        foreach (var dev in item)
                        {

                            // Only the row's StationType decides the master; its StationID is not
                            // consulted.
                            if (dev.StationType == CombineNetStationType.主站)
                            {
                                Val = dev;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            catch
            {

            }
            return Val;
        }

        //通过组名获得该组的从站
        List<CombineNetWorkDevViewModel> FindSlaves(string groupname)
        {
            // Collects every 从站 row of the named group in list order; an unknown name gives an
            // empty list rather than null, so callers can use Find and Count on the result
            // directly.
            groupname = groupname.Trim('\0');
            List<CombineNetWorkDevViewModel> Val = new List<CombineNetWorkDevViewModel>();
            try
            {
                foreach (var item in devGroup)
                {
                    if (item.Key == groupname)
                    {
                        foreach (var dev in item)
                        {

                            if (dev.StationType == CombineNetStationType.从站)
                            {
                                Val.Add(dev);
                            }
                        }
                        break;
                    }
                }
            }
            catch
            {

            }
            return Val;
        }
    }
}
