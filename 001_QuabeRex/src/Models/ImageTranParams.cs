/*
 * Connects the operator settings for image transfer to a view with one preset index. SetParams
 * reads type, quality and binning from DeviceConfig.operatorLib and sets TranImageQuality to 0–2
 * when they match a known triple, or 3 when they do not. GetParams writes the preset's triple
 * back. CtrlVisual shows the detailed controls only while the preset is 3.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;
using System.Windows;

namespace QuabeRex.Models
{
    class ImageTranParams: ObservableObject
    {
        private byte tranImageProcess;

        public byte TranImageProcess { get => tranImageProcess; set { tranImageProcess = value; OnPropertyChanged(nameof(TranImageProcess)); } }

        private byte tranImageQuality;

        public byte TranImageQuality
        {
            get { return tranImageQuality; }
            // Also raises CtrlVisual's change, because that property's getter is derived from this
            // value.
            set { tranImageQuality = value; OnPropertyChanged(nameof(TranImageQuality)); OnPropertyChanged(nameof(CtrlVisual)); }
        }

        private byte transimage_type;

        public byte TransimageType { get => transimage_type; set { transimage_type = value; OnPropertyChanged(nameof(TransimageType)); } }

        private byte transimage_quality;

        public byte TransimageQuality { get => transimage_quality; set { transimage_quality = value; OnPropertyChanged(nameof(TransimageQuality)); } }

        private byte transimage_binning;

        public byte TransimageBinning { get => transimage_binning; set { transimage_binning = value; OnPropertyChanged(nameof(TransimageBinning)); } }

        private Visibility ctrlVisual;

        public Visibility CtrlVisual
        {
            // The result is recomputed from tranImageQuality on every read: 3 gives Visible, and
            // anything else gives Hidden. A value stored by the setter is therefore replaced at
            // the next read.
            get
            {
                if (tranImageQuality==3)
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
                OnPropertyChanged(nameof(CtrlVisual));
            }

        }

        private byte cameraIndex;
        public byte CameraIndex { get => cameraIndex; set { cameraIndex = value; OnPropertyChanged(nameof(CameraIndex)); } }

        public void SetParams(DeviceConfig cs)
        {
            CameraIndex = cs.operatorLib.CameraIndex;
            TranImageProcess = cs.operatorLib.OutputImageWithPreprocess;
            TransimageType = cs.operatorLib.transimage_type;
            TransimageQuality = cs.operatorLib.transimage_quality;
            TransimageBinning = cs.operatorLib.transimage_binning;
            // The three raw values go through their setters first, so they stay available even
            // when no preset matches. For example, type 1, quality 3 and binning 1 gives preset 1,
            // while type 1, quality 4 and binning 1 gives preset 3.
            if (transimage_type == 1 &&
                transimage_quality == 2 &&
                transimage_binning == 4)
            {
                TranImageQuality = 0;
            }
            else if (transimage_type == 1 &&
                transimage_quality == 3 &&
                transimage_binning == 1)
            {
                TranImageQuality = 1;
            }
            else if (transimage_type == 1 &&
                transimage_quality == 5 &&
                transimage_binning == 1)
            {
                TranImageQuality = 2;
            }
            else
            {
                TranImageQuality = 3;
            }
        }

        /// <summary>
        /// For presets 0–2 the matching triple overwrites the fields. For preset 3, quality and
        /// binning keep whatever SetParams or the bound setters last stored.
        /// </summary>
        public void GetParams(ref DeviceConfig cs)
        {
            cs.operatorLib.OutputImageWithPreprocess = tranImageProcess;
            if (tranImageQuality == 0)
            {
                transimage_type = 1;
                transimage_quality = 2;
                transimage_binning = 4;
            }
            else if (tranImageQuality == 1)
            {
                transimage_type = 1;
                transimage_quality = 3;
                transimage_binning = 1;
            }
            else if (tranImageQuality == 2)
            {
                transimage_type = 1;
                transimage_quality = 5;
                transimage_binning = 1;
            }
            // The type is forced to 1 for every preset, including 3, so it is always written to
            // the configuration as 1.
            transimage_type = 1;
            cs.operatorLib.transimage_type = transimage_type;
            cs.operatorLib.transimage_quality = transimage_quality;
            cs.operatorLib.transimage_binning = transimage_binning;
            cs.operatorLib.CameraIndex = cameraIndex;
        }
    }
}
