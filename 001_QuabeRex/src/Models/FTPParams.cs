/*
 * Holds FTP connection settings and image-saving options, plus derived Visibility values that show
 * or hide parts of the settings page. SetParams loads FTP fields from a CommunityConfig and image
 * fields from an OperatorConfig. It then folds the quality and binning pair into TranImageQuality,
 * a preset index from 0 to 3. GetParams reverses this: presets 0 to 2 overwrite quality and
 * binning before everything is written into the caller's DeviceConfig. The Visibility getters
 * recompute from the preset and the timing on each read, and the setters of those inputs raise the
 * dependent names.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;
using System.Windows;

namespace QuabeRex.Models
{
    public class FTPParams : ObservableObject
    {
        private byte ftpEnable;
        private uint ftpIP;
        /// <summary>
        /// The port is a byte, so only values from 0 to 255 can be held; 21 is the value before any
        /// load.
        /// </summary>
        private byte ftpPort = 21;
        private string ftpUsename;
        private string ftpPassword;
        private byte tranImageQuality;
        private Visibility ctrlVisual;
        private Visibility saveVisual;
        private Visibility saveVisual1;
        private byte ftpImageType;
        private byte ftpImageQuality;
        private byte ftpImageBinning;
        private byte ftpImageNum;
        private byte ftpImageTiming;
        private byte ftpImageCapture;
        private byte ftpImageSuccess;
        private byte ftpImageFail;

        public byte FTPEnable
        {
            get
            {
                return ftpEnable;
            }
            set
            {
                ftpEnable = value;
                OnPropertyChanged("FTPEnable");
            }
        }
        public uint FTPIP
        {
            get
            {
                return ftpIP;
            }
            set
            {
                ftpIP = value;
                OnPropertyChanged("FTPIP");
            }
        }
        public byte FTPPort
        {
            get
            {
                return ftpPort;
            }
            set
            {
                ftpPort = value;
                OnPropertyChanged("FTPPort");
            }
        }
        public string FTPUsename
        {
            get
            {
                return ftpUsename;
            }
            set
            {
                ftpUsename = value;
                OnPropertyChanged("FTPUsename");
            }
        }
        public string FTPPassword
        {
            get
            {
                return ftpPassword;
            }
            set
            {
                ftpPassword = value;
                OnPropertyChanged("FTPPassword");
            }
        }
        public byte TranImageQuality
        {
            get
            {
                return tranImageQuality;
            }
            set
            {
                tranImageQuality = value;
                OnPropertyChanged("TranImageQuality");
                // CtrlVisual is derived from this value, so its event must follow or the
                // custom-quality controls would not show or hide.
                OnPropertyChanged("CtrlVisual");
            }
        }
        /// <summary>
        /// Visible only for preset 3, the custom case, and Hidden otherwise, so the controls keep
        /// their layout space. The getter overwrites the field on every read, so a value given to
        /// the setter is lost at the next read.
        /// </summary>
        public Visibility CtrlVisual
        {
            get
            {
                if (tranImageQuality == 3)
                {
                    ctrlVisual = Visibility.Visible;
                }
                else
                {
                    ctrlVisual = Visibility.Hidden;
                }
                return ctrlVisual;
            }
            set
            {
                ctrlVisual = value;
                OnPropertyChanged("CtrlVisual");
            }
        }
        /// <summary>
        /// Visible when the timing is 2 or 3, otherwise Collapsed. Like CtrlVisual, the getter
        /// recomputes and discards any value set directly.
        /// </summary>
        public Visibility SaveVisual
        {
            get
            {
                if (ftpImageTiming == 2 || ftpImageTiming == 3)
                {
                    saveVisual = Visibility.Visible;
                }
                else
                {
                    saveVisual = Visibility.Collapsed;
                }
                return saveVisual;
            }
            set
            {
                saveVisual = value;
                OnPropertyChanged("SaveVisual");
            }
        }
        /// <summary>
        /// Always the opposite of SaveVisual for the same timing. For example, timing 2 gives
        /// Collapsed and timing 0 gives Visible, so exactly one of the two control groups takes up
        /// space.
        /// </summary>
        public Visibility SaveVisual1
        {
            get
            {
                if (ftpImageTiming == 2 || ftpImageTiming == 3)
                {
                    saveVisual1 = Visibility.Collapsed;
                }
                else
                {
                    saveVisual1 = Visibility.Visible;
                }
                return saveVisual1;
            }
            set
            {
                saveVisual1 = value;
                OnPropertyChanged("SaveVisual1");
            }
        }
        public byte FTPImageType
        {
            get
            {
                return ftpImageType;
            }
            set
            {
                ftpImageType = value;
                OnPropertyChanged("FTPImageType");
            }
        }

        public byte FTPImageQuality
        {
            get
            {
                return ftpImageQuality;
            }
            set
            {
                ftpImageQuality = value;
                OnPropertyChanged("FTPImageQuality");
            }
        }

        public byte FTPImageBinning
        {
            get
            {
                return ftpImageBinning;
            }
            set
            {
                ftpImageBinning = value;
                OnPropertyChanged("FTPImageBinning");
            }
        }

        public byte FTPImageNum
        {
            get
            {
                return ftpImageNum;
            }
            set
            {
                ftpImageNum = value;
                OnPropertyChanged("FTPImageNum");
            }
        }

        public byte FTPImageTiming
        {
            get
            {
                return ftpImageTiming;
            }
            set
            {
                ftpImageTiming = value;
                OnPropertyChanged("FTPImageTiming");
                // Both Visibility properties depend on the timing, so both are told to re-read it.
                OnPropertyChanged("SaveVisual");
                OnPropertyChanged("SaveVisual1");
            }
        }

        public byte FTPImageCapture
        {
            get
            {
                return ftpImageCapture;
            }
            set
            {
                ftpImageCapture = value;
                OnPropertyChanged("FTPImageCapture");
            }
        }

        public byte FTPImageSuccess
        {
            get
            {
                return ftpImageSuccess;
            }
            set
            {
                ftpImageSuccess = value;
                OnPropertyChanged("FTPImageSuccess");
            }
        }

        public byte FTPImageFail
        {
            get
            {
                return ftpImageFail;
            }
            set
            {
                ftpImageFail = value;
                OnPropertyChanged("FTPImageFail");
            }
        }

        /// <summary>
        /// The quality and binning values are assigned before the preset is worked out, because the
        /// preset is chosen from them.
        /// </summary>
        internal void SetParams(OperatorConfig operatorLib, CommunityConfig communityLib)
        {
            FTPEnable = communityLib.ftp_enable;
            FTPIP = communityLib.ftp_ip;
            FTPPort = communityLib.ftp_port;
            FTPUsename = communityLib.ftp_usename;
            FTPPassword = communityLib.ftp_password;
            FTPImageType = operatorLib.saveimage_type;
            FTPImageQuality = operatorLib.saveimage_quality;
            FTPImageBinning = operatorLib.saveimage_binning;
            FTPImageNum = operatorLib.saveimage_num;
            FTPImageTiming = operatorLib.saveimage_timing;
            FTPImageCapture = operatorLib.saveimage_capture;
            FTPImageSuccess = operatorLib.saveimage_success;
            FTPImageFail = operatorLib.saveimage_failed;

            // Only three exact pairs count as presets: (2,4) is 0, (3,1) is 1 and (5,1) is 2. Any
            // other pair, such as quality 4 with binning 2, becomes preset 3 and keeps its own
            // values.
            if (FTPImageQuality == 2 && FTPImageBinning == 4)
            {
                TranImageQuality = 0;
            }
            else if (FTPImageQuality == 3 && FTPImageBinning == 1)
            {
                TranImageQuality = 1;
            }
            else if (FTPImageQuality == 5 && FTPImageBinning == 1)
            {
                TranImageQuality = 2;
            }
            else
            {
                TranImageQuality = 3;
            }
        }
        /// <summary>
        /// Reads the field rather than the property, so no event fires here.
        /// </summary>
        internal void GetParams(ref DeviceConfig res)
        {
            // For a preset, its fixed pair replaces whatever quality and binning were held. For
            // example, preset 0 writes quality 2 and binning 4. Preset 3 falls through and saves
            // the held pair unchanged.
            if (tranImageQuality == 0)
            {
                FTPImageQuality = 2;
                FTPImageBinning = 4;
            }
            else if (tranImageQuality == 1)
            {
                FTPImageQuality = 3;
                FTPImageBinning = 1;
            }
            else if (tranImageQuality == 2)
            {
                FTPImageQuality = 5;
                FTPImageBinning = 1;
            }
            res.communityLib.ftp_enable = FTPEnable;
            res.communityLib.ftp_ip = FTPIP;
            res.communityLib.ftp_port = FTPPort;
            res.communityLib.ftp_usename = FTPUsename;
            res.communityLib.ftp_password = FTPPassword;
            res.operatorLib.saveimage_type = FTPImageType;
            res.operatorLib.saveimage_quality = FTPImageQuality;
            res.operatorLib.saveimage_binning = FTPImageBinning;
            res.operatorLib.saveimage_num = FTPImageNum;
            res.operatorLib.saveimage_timing = FTPImageTiming;
            // Any non-zero timing forces capture to 2 through the setter, so the model itself
            // changes and raises an event, not just the saved config. Timing 0 keeps the capture
            // value as loaded.
            if (FTPImageTiming > 0)
                FTPImageCapture = 2;
            res.operatorLib.saveimage_capture = FTPImageCapture;
            res.operatorLib.saveimage_success = FTPImageSuccess;
            res.operatorLib.saveimage_failed = FTPImageFail;
        }
    }
}
