/*
 * Sends a JavaScript file to the connected device and fetches the device's run.js back, showing
 * the script text in ScriptString. It also carries one enable flag between the device
 * configuration and the view. Both transfer commands take the MainViewModel as their command
 * parameter and read the device address from its CurrentItem. Each command subscribes to
 * CommandManager.RequerySuggested when first created, so its can-execute state follows the
 * connection.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Win32;
using Dornerix.Common;
using Dornerix.MiraLin.Model;
using System.IO;
using System.Text;
using System.Windows.Input;

namespace QuabeRex.ViewModels
{
    internal class ScriptParamsViewModel : ObservableObject
    {
        #region 上传
        private RelayCommand<object> cMDUpLoad;
        public RelayCommand<object> CMDUpLoad
        {
            get
            {
                if (cMDUpLoad == null)
                {
                    cMDUpLoad = new RelayCommand<object>(PerformCMDUpLoad, CanUpLoad);
                    CommandManager.RequerySuggested += (sd, args) => {
                        cMDUpLoad.NotifyCanExecuteChanged();
                    };
                }
                return cMDUpLoad;
            }
        }

        /// <summary>
        /// Requires the parameter to be a MainViewModel whose current device is connected and has
        /// an address; the perform methods rely on this check having passed.
        /// </summary>
        private bool CanUpLoad(object obj)
        {
            MainViewModel vm = obj as MainViewModel;
            return vm != null && vm.CurrentItem != null && vm.CurrentItem.IsConnected && !string.IsNullOrEmpty(vm.CurrentItem.DeviceIP);
        }

        private void PerformCMDUpLoad(object obj)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "JS脚本文件|*.js";
            openFileDialog.RestoreDirectory = true;
            openFileDialog.FilterIndex = 1;
            if(openFileDialog.ShowDialog() == true)
            {
                string filename = openFileDialog.FileName;
                string safefileName = openFileDialog.SafeFileName;
                MainViewModel vm = obj as MainViewModel;
                byte[] buffer;
                // The device's response comes back through buffer and is shown as UTF-8 text.
                HttpUtils.PostFile(vm.CurrentItem.DeviceIP, filename, safefileName, out buffer);
                ScriptString = Encoding.UTF8.GetString(buffer);
            }
        }
        #endregion
        #region 下载
        private RelayCommand<object> cMDDownLoad;
        public RelayCommand<object> CMDDownLoad
        {
            get
            {
                if (cMDDownLoad == null)
                {
                    cMDDownLoad = new RelayCommand<object>(PerformCMDDownLoad, CanDownLoad);
                    CommandManager.RequerySuggested += (sd, args) => {
                        cMDDownLoad.NotifyCanExecuteChanged();
                    };
                }
                return cMDDownLoad;
            }
        }

        private bool CanDownLoad(object obj)
        {
            MainViewModel vm = obj as MainViewModel;
            return vm != null && vm.CurrentItem != null && vm.CurrentItem.IsConnected && !string.IsNullOrEmpty(vm.CurrentItem.DeviceIP);
        }
        private void PerformCMDDownLoad(object obj)
        {
            MainViewModel vm = obj as MainViewModel;
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = "run.js";
            saveFileDialog.Filter = "*JS文件|.js";
            // The script is fetched as run.js from the root of the current device's address.
            string url = "http://" + vm.CurrentItem.DeviceIP +"/run.js";
            if (saveFileDialog.ShowDialog() == true)
            {
                string content = HttpUtils.Get(url);
                // An empty or null response returns without creating the file.
                if (string.IsNullOrEmpty(content)) return;
                try
                {
                    byte[] data = Encoding.UTF8.GetBytes(content);
                    FileStream fs = new FileStream(saveFileDialog.FileName, FileMode.Create);
                    fs.Write(data, 0, data.Length);
                    fs.Close();
                    // ScriptString changes only after the write succeeds; an exception from the
                    // file write is caught and leaves ScriptString unchanged.
                    ScriptString = Encoding.UTF8.GetString(data);
                }
                catch
                {

                }
            }
        }
        #endregion
        private string scriptString = "";
        public string ScriptString
        {
            get => scriptString;
            set
            {
                scriptString = value;
                OnPropertyChanged("ScriptString");
            }
        }
        private byte enable = 0;
        public byte Enable
        {
            get => enable;
            set
            {
                enable = value;
                OnPropertyChanged("Enable");
            }
        }
        /// <summary>
        /// Only the enable flag comes from the configuration; ScriptString is filled only by the
        /// transfer commands.
        /// </summary>
        internal void SetParams(OperatorConfig oLib)
        {
            Enable = oLib.ScriptParamEnable;
        }
        /// <summary>
        /// Writes back the flag alone; the script text is not stored in DeviceConfig here.
        /// </summary>
        internal void GetParams(ref DeviceConfig res)
        {
            res.operatorLib.ScriptParamEnable = enable;
        }
    }
}
