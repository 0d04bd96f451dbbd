/*
 * Holds the upgrade page's chosen package, send method, upgrade type and packet progress as
 * bindable properties.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using QuabeRex.Enums;
using UpdataDevice.UpdataGrade;

namespace QuabeRex.Models
{
    /// <summary>
    /// 升级页面的数据：升级包文件、发送方式、升级类型与发送进度
    /// </summary>
    public class UpdateModel : ObservableObject
    {
        private string filePath;
        public string FilePath { get => filePath; set => SetProperty(ref filePath, value); }

        private string fileName;
        public string FileName { get => fileName; set => SetProperty(ref fileName, value); }

        /// <summary>
        /// The defaults select TCP sending and a firmware package.
        /// </summary>
        private SendType sendType = SendType.TCP;
        public SendType SendType { get => sendType; set => SetProperty(ref sendType, value); }

        private UpGradeType upGradeType = UpGradeType.Firmware;
        public UpGradeType UpGradeType { get => upGradeType; set => SetProperty(ref upGradeType, value); }

        private int maxCount;
        /// <summary>
        /// 要发送的包数
        /// </summary>
        public int MaxCount { get => maxCount; set => SetProperty(ref maxCount, value); }

        /// <summary>
        /// Starts at 0, like MaxCount. For example, 40 of 160 packets is 25%, and any ratio of the
        /// two must handle a MaxCount of 0.
        /// </summary>
        private int curCount;
        /// <summary>
        /// 已发送的包数
        /// </summary>
        public int CurCount { get => curCount; set => SetProperty(ref curCount, value); }
    }
}
