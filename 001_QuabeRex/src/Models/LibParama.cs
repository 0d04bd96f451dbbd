/*
 * Holds one decode-library slot of a device configuration as bindable properties, and every setter
 * raises a change notification. The two-argument constructor or SetLibParama copies a LibConfig
 * in, and GetLibConfig copies the values back into the matching entry of a DeviceConfig. The
 * nested CodeTypeParams object is filled and written back at those same points, and OnUpdate
 * refreshes the text derived from it.
 */
using System;
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;
using static QuabeRex.Resource.StaticResource;

namespace QuabeRex.Models
{
    class LibParama : ObservableObject
    {
        private byte index;
        private byte _switch;
        private byte trynum;
        private uint expo;
        private byte gain;
        private byte lightgroup;
        private string imagePro="0000";
        private byte codeType;
        private uint decTimeout;
        private byte inverse;
        private byte mirror;
        private CodeTypeParams codeTypeParams;
        private string strcodeParams;

        public byte Index { get => index; set { index = value; OnPropertyChanged("Index"); } }
        public byte Switch { get => _switch; set { _switch = value; OnPropertyChanged("Switch"); } }
        public byte Trynum { get => trynum; set { trynum = value; OnPropertyChanged("Trynum"); } }
        public uint Expo { get => expo; set { expo = value; OnPropertyChanged("Expo"); } }
        public byte Gain { get => gain; set { gain = value; OnPropertyChanged("Gain"); } }
        public byte Lightgroup { get => lightgroup; set { lightgroup = value; OnPropertyChanged("Lightgroup"); } }
        public string ImagePro { get => imagePro; set { imagePro = value; OnPropertyChanged("ImagePro"); } }
        public byte CodeType { get => codeType; set { codeType = value; OnPropertyChanged("CodeType"); } }
        public uint DecTimeout { get => decTimeout; set { decTimeout = value; OnPropertyChanged("DecTimeout"); } }
        public byte Inverse { get => inverse; set { inverse = value; OnPropertyChanged("Inverse"); } }
        public byte Mirror { get => mirror; set { mirror = value; OnPropertyChanged("Mirror"); } }
        public CodeTypeParams CodeTypeParams { get => codeTypeParams; set { codeTypeParams = value; OnPropertyChanged("CodeTypeParams"); } }
        /// <summary>
        /// The getter rebuilds this text from CodeTypeParams.ToString() on every read, so a value
        /// given to the setter lasts only until the next get. CodeTypeParams must be assigned
        /// before this is read, and the parameterless constructor does not assign it.
        /// </summary>
        public string StrcodeParams 
        {
            get 
            {
                strcodeParams = codeTypeParams.ToString();
                return strcodeParams;
            }
            set
            {
                strcodeParams = value;
                OnPropertyChanged("StrcodeParams");
            }
        }

        public LibParama()
        {
        }

        /// <summary>
        /// Index is the 1-based slot number that GetLibConfig uses later, and CodeTypeParams is
        /// built here from the same LibConfig.
        /// </summary>
        public LibParama(LibConfig libc,byte index)
        {
            this.Switch = libc.Switch;
            Trynum = libc.try_num;
            Expo = libc.expo;
            Gain = libc.gain;
            this.Index = index;
            Lightgroup = libc.light_group;
            ImagePro = libc.image_process;
            CodeType = libc.codeType;
            DecTimeout = libc.decTimeout;
            Inverse = libc.inverse;
            Mirror = libc.mirror;
            this.CodeTypeParams = new CodeTypeParams(libc);
        }
        /// <summary>
        /// Refreshes an existing instance in place and updates the current CodeTypeParams object
        /// rather than replacing it. That object must therefore already exist, as it does after the
        /// two-argument constructor.
        /// </summary>
        public void SetLibParama(LibConfig libc, byte index)
        {

            Trynum = libc.try_num;
            Expo = libc.expo;
            Gain = libc.gain;
            this.Index = index;
            Lightgroup = libc.light_group;
            ImagePro = libc.image_process;
            CodeType = libc.codeType;
            DecTimeout = libc.decTimeout;
            Inverse = libc.inverse;
            Mirror = libc.mirror;
            this.CodeTypeParams.SetCodeTypeParams(libc);
        }
        /// <summary>
        /// Writes into device.libConfigs[index - 1], so Index must be at least 1. Slot 1 lands in
        /// element 0, while Index 0 gives element -1 and an IndexOutOfRangeException. The ref
        /// parameter lets the writes reach the caller's value even when DeviceConfig is a struct.
        /// </summary>
        public void GetLibConfig(ref DeviceConfig device)
        {
            device.libConfigs[index - 1].Switch = Switch;
            device.libConfigs[index - 1].try_num = Trynum;
            device.libConfigs[index - 1].expo = Expo;
            device.libConfigs[index - 1].gain = Gain;
            device.libConfigs[index - 1].light_group=Lightgroup;
            // PadRight only lengthens a string. The default "0000" becomes "00000000", and a value
            // that already has eight or more characters is written unchanged.
            device.libConfigs[index - 1].image_process = ImagePro.PadRight(8,'0');
            device.libConfigs[index - 1].codeType = CodeType;
            device.libConfigs[index - 1].decTimeout = DecTimeout;
            device.libConfigs[index - 1].inverse = Inverse;
            device.libConfigs[index - 1].mirror = Mirror;
            CodeTypeParams.GetCodeTypeConfig(ref device.libConfigs[index-1]);
        }
        /// <summary>
        /// Changes made inside CodeTypeParams raise nothing on this object, so bound StrcodeParams
        /// text stays stale until this method announces it again, together with ImagePro.
        /// </summary>
        public void OnUpdate()
        {
            OnPropertyChanged("StrcodeParams");
            OnPropertyChanged("ImagePro");
        }
    }
}
