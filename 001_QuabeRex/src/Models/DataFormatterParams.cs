/*
 * Binds data-formatter options. DataFormatterParams copies three byte settings from an
 * OperatorConfig and writes them back into a DeviceConfig's operatorLib. DataFormatterOutDataFMT
 * pairs an enable byte with a priority byte. Every setter stores its value and raises
 * PropertyChanged.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;

namespace QuabeRex.Models
{
    public class DataFormatterParams : ObservableObject
    {
        private byte controlCharacter;

        public byte ControlCharacter
        {
            get { return controlCharacter; }
            set
            {
                controlCharacter = value;
                OnPropertyChanged();
            }
        }
        private byte isCap;

        public byte IsCap
        {
            get { return isCap; }
            set
            {
                isCap = value;
                OnPropertyChanged();
            }
        }





        private byte enterEnable;

        public byte EnterEnable
        {
            get { return enterEnable; }
            set
            {
                enterEnable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Assigns through the setters, so each of the three properties notifies bound views.
        /// </summary>
        internal void SetParams(OperatorConfig oLib)
        {
            ControlCharacter = oLib.DataFormatter_controlCharacter;
            IsCap = oLib.DataFormatter_IsCap;
            EnterEnable = oLib.DataFormatter_enterEnable;
        }
        
        /// <summary>
        /// The reverse of SetParams: it writes the same three fields back into the caller's
        /// DeviceConfig.
        /// </summary>
        internal void GetParams(ref DeviceConfig res)
        {
            res.operatorLib.DataFormatter_controlCharacter = ControlCharacter;
            res.operatorLib.DataFormatter_IsCap = IsCap;
            res.operatorLib.DataFormatter_enterEnable = EnterEnable;
        }
    }

    public class DataFormatterOutDataFMT : ObservableObject
    {
        private byte enable;
        private byte prior;

        /// <summary>
        /// Sets values through the properties, so notifications are raised even during
        /// construction, though nothing has subscribed yet.
        /// </summary>
        public DataFormatterOutDataFMT(byte enable,byte prior)
        {
            Enable = enable;
            Prior = prior;
        }

        public byte Enable
        {
            get { return enable; }
            set
            {
                enable = value;
                OnPropertyChanged();
            }
        }

        public byte Prior
        {
            get { return prior; }
            set
            {
                prior = value;
                OnPropertyChanged();
            }
        }

    }

}
