/*
 * Carries the single decoder setting, CyclingFinder, between the device configuration and the UI.
 * SetParams copies it in from the library config through the notifying setter, and GetParams
 * writes it back into the caller's DeviceConfig.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;

namespace QuabeRex.Models
{
    public class DecodeParams : ObservableObject
    {
        private byte cyclingFinder;
        public byte CyclingFinder
        {
            get
            {
                return cyclingFinder;
            }
            set
            {
                cyclingFinder = value;
                OnPropertyChanged("CyclingFinder");
            }
        }

        internal void SetParams(DefaultLibConfig dLib)
        {
            this.CyclingFinder = dLib.DECODER_PARAM_cyclingFinder;
        }
        /// <summary>
        /// res is taken by reference, and the value lands in its defaultLib member.
        /// </summary>
        internal void GetParams(ref DeviceConfig res)
        {
            res.defaultLib.DECODER_PARAM_cyclingFinder = this.CyclingFinder;
        }

    }
}
