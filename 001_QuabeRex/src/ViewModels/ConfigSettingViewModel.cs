/*
 * Edits one application setting, by default an image save folder. The constructor takes the window
 * and button titles and a configuration key, then reads the key's current value from
 * ConfigurationManager.AppSettings. The folder command lets the user pick a directory into
 * ConfigValue, and the save command passes the key and the value to StaticResource.Save.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using System.Configuration;
using System.Windows.Forms;
using System.Windows.Input;
using QuabeRex.Resource;

namespace QuabeRex.ViewModels
{
    /// <summary>
    /// 图片配置路径设置
    /// </summary>
    internal class ConfigSettingViewModel : ObservableObject
    {
        private string title = "图片路径设置";

        public string Title { get => title; set { title = value;OnPropertyChanged("Title"); } }

        private string titleBtn = "图片路径";

        public string TitleBtn { get => titleBtn; set { titleBtn = value;OnPropertyChanged("TitleBtn"); } }

        private RelayCommand cMDSetConfigPath;
        private RelayCommand cMDCancel;
        private RelayCommand cMDSave;


        public ConfigSettingViewModel(string title,string titleBtn,string configKey)
        {
            // Titles and key are written to the fields, so no change notifications fire for them;
            // ConfigValue is set through its property.
            this.title = title;
            this.titleBtn = titleBtn;
            this.configKey = configKey;
            // AppSettings returns null for a key that is not present, so ConfigValue starts as
            // null in that case.
            ConfigValue = ConfigurationManager.AppSettings[configKey];
        }


        private string configKey;//=ImageSavePath

        public string ConfigKey   { get => configKey; set { configKey = value;OnPropertyChanged("ConfigKey"); } }



        private string configValue;// D:\TestImage

        public string ConfigValue { get=>configValue;set { configValue = value; OnPropertyChanged("ConfigValue"); } }


        public ICommand CMDSetConfigPath => cMDSetConfigPath ?? (cMDSetConfigPath = new RelayCommand(PerformCMDSetConfigPath));

        void PerformCMDSetConfigPath()
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();
            dialog.Description = StaticResource.GetAppResourceByKey("ImageView_Dialog_Des1", "选择图片保存路径");
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Only an OK result replaces the value; cancelling keeps the previous path.
                ConfigValue = dialog.SelectedPath;
            }
        }

        public ICommand CMDCancel => cMDCancel ?? (cMDCancel = new RelayCommand(PerformCMDCancel));

        //返回按钮
        void PerformCMDCancel()
        {

        }

        public ICommand CMDSave => cMDSave ?? (cMDSave = new RelayCommand(PerformCMDSave));

        //保存
        void PerformCMDSave()
        {
            // Saves the fields as they are at this moment, including any key or value changed
            // through the setters after construction.
            StaticResource.Save(configKey, configValue);
        }
    }
}
