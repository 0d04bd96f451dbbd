/*
 * Holds the value typed for one GeneralParma and converts it into the string to send. The value
 * passes through unchanged, or, when the parameter is marked as hex, is decoded from hex digit
 * pairs into one character per byte.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using QuabeRex.Models;
using System.Text;

namespace QuabeRex.ViewModels
{
    class GeneralParmaEditViewModel : ObservableObject
    {
        string newValue;
        GeneralParma generalParma;
        public string NewValue
        {
            get { return newValue; }
            set 
            { 
                newValue = value;
                OnPropertyChanged("NewValue");
            }
        }

        /// <summary>
        /// Reads generalParma and newValue on every access, so both must be set before this is
        /// read.
        /// </summary>
        public string SendNewValue
        {
            get
            {
                if (!generalParma.IsHex)
                    return newValue;
                else
                {
                    string realValue = "";
                    // An odd digit count gets a leading zero so the digits pair up. For example,
                    // ABC becomes 0ABC, giving bytes 0x0A and 0xBC.
                    if (newValue.Length % 2 == 1)
                    {
                        realValue = "0" + newValue;
                    }
                    else
                    {
                        realValue = newValue;
                    }
                    byte[] bytes = new byte[realValue.Length / 2];
                    for (int i = 0; i < bytes.Length; i++)
                    {
                        // Each two-digit slice is parsed as hexadecimal; a non-hex digit makes
                        // byte.Parse throw FormatException.
                        bytes[i] = byte.Parse(realValue.Substring(i * 2, 2), System.Globalization.NumberStyles.HexNumber);
                    }

                    // Each byte becomes one character with the same code, so values
                    // above 0x7F are kept as entered.
                    return new string(System.Array.ConvertAll(bytes, b => (char)b));
                }
            }
        }

        public GeneralParmaEditViewModel(GeneralParma p) 
        {
            GeneralParma = p; 
        }

        public GeneralParma GeneralParma
        {
            get { return generalParma; }
            set 
            { 
                generalParma = value;
                OnPropertyChanged("GeneralParma");
            }
        }
    }
}
