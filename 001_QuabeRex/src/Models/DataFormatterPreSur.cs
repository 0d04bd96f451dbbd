/*
 * Holds a bindable prefix, a suffix and a one-byte code, and turns the code into a display name.
 * SmboslogDisplay looks the code up in a shared static table. Changing the code raises events for
 * both the raw value and that display name.
 */
using CommunityToolkit.Mvvm.ComponentModel;

namespace QuabeRex.Models
{
    public class DataFormatterPreSur : ObservableObject
    {
        private byte smboslog = 153;
        private string prefix = "Pre";
        private string suffix = "Sur";

        /// <summary>
        /// The field initializers run before this body, so a default instance starts with code 153
        /// and empty prefix and suffix.
        /// </summary>
        public DataFormatterPreSur()
        {
            smboslog = 153;
            prefix = "";
            suffix = "";
        }

        /// <summary>
        /// Takes the strings exactly as passed; null is kept and is later returned by Prefix or
        /// Suffix.
        /// </summary>
        public DataFormatterPreSur(byte smboslog, string prefix, string suffix)
        {
            this.smboslog = smboslog;
            this.prefix = prefix;
            this.suffix = suffix;
        }

        public byte Smboslog
        {
            get
            {
                return smboslog;
            }
            set
            {
                smboslog = value;
                OnPropertyChanged("Smboslog");
                // SmboslogDisplay has no setter and no field of its own, so this event is what
                // makes bound views fetch the new name.
                OnPropertyChanged("SmboslogDisplay");
            }
        }

        public string Prefix
        {
            get
            {
                return prefix;
            }
            set
            {
                prefix = value;
                OnPropertyChanged("Prefix");
            }
        }

        public string Suffix
        {
            get
            {
                return suffix;
            }
            set
            {
                suffix = value;
                OnPropertyChanged("Suffix");
            }
        }

        /// <summary>
        /// Returns the table entry for the current code, or null when the code is not a key in the
        /// table.
        /// </summary>
        public string SmboslogDisplay
        {
            get
            {
                if (Resource.StaticResource.BarCodeTypePreSuff.ContainsKey(smboslog))
                {
                    return Resource.StaticResource.BarCodeTypePreSuff[smboslog];
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
