/*
 * Holds one barcode symbology's decoder settings for a settings panel. It turns them into a
 * pipe-delimited command string and a code image built from that string. The byte or char
 * constructor looks up the symbology name, and a switch on that name sets the length, module-count
 * and PPM ranges and decides which option rows are shown. Bound properties and the Changed*
 * methods then update the values, and some setters raise events so other listeners can follow.
 * Both SettingString and 快速设置码 read the current fields on every access, so they always reflect the
 * latest values.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.Generic;
using CommunityToolkit.Mvvm.Input;
using QuabeRex.Resource;
using BarCodeType = System.Collections.Generic.KeyValuePair<byte, string>;
using System.Windows;
using System.Windows.Media;
using QuabeRex.ViewModels;
using System.Printing;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// Visibility flags and range bounds are plain fields with get-only properties, so only the
    /// constructors set them and each instance keeps one fixed layout for its symbology.
    /// </summary>
    internal class ucCodeParamsBaseViewModel : ObservableObject
    {
        /// <summary>
        /// Keeps the last image built by the 快速设置码 getter. Both getters declare a local string with
        /// the same name, so inside them the field is reached only through this.
        /// </summary>
        private ImageSource _快速设置码; 
        /// <summary>
        /// Leaves barCodeType at its field default built from the char 'a', and leaves every range
        /// and visibility at its field initializer.
        /// </summary>
        public ucCodeParamsBaseViewModel() { }
        /// <summary>
        /// Field initializers run before this body, so each case only has to change what differs
        /// from the defaults: lenUpper 3116, lenLower 1, minLen 1, maxLen 999, length and inverse
        /// rows visible, all other option rows collapsed.
        /// </summary>
        public ucCodeParamsBaseViewModel(byte codeType)
        {
            // The pair keeps the numeric code as Key and the looked-up name as Value, and every
            // later switch in the class matches on Value.
            barCodeType = new BarCodeType(codeType, StaticResource.BarCodeType[codeType]);
            // Case labels must match the names in StaticResource.BarCodeType exactly. A name with
            // no case leaves every default in place.
            switch (barCodeType.Value)
            {
                // Fields are assigned directly rather than through the properties, so no
                // PropertyChanged, MinLenChanged or MaxLenChanged fires during construction.
                case "Codabar":
                    lenUpper = ushort.Parse("60");
                    lenLower = ushort.Parse("1");
                    // Starts the chosen range at the full allowed span. For Codabar that is 1 to
                    // 60.
                    minLen = lenLower;
                    maxLen = lenUpper;
                    startStopVisibility = Visibility.Visible;
                    checkDigitModeVisibility = Visibility.Visible;
                    break;
                case "Code39":
                    lenUpper = ushort.Parse("48");
                    lenLower = ushort.Parse("1");
                    minLen = lenLower;
                    maxLen = lenUpper;
                    startStopVisibility = Visibility.Visible;
                    fullAsciiVisibility = Visibility.Visible;
                    base32Visibility = Visibility.Visible ;
                    checkDigitModeVisibility = Visibility.Visible;
                    break;
                case "ITF25":
                    lenUpper = ushort.Parse("80");
                    lenLower = ushort.Parse("1");
                    minLen = lenLower;
                    maxLen = lenUpper;
                    checkDigitModeVisibility = Visibility.Visible;
                    break;
                case "Code93":
                    lenUpper = ushort.Parse("80");
                    lenLower = ushort.Parse("1");
                    minLen = lenLower;
                    maxLen = lenUpper;
                    break;
                case "Code128":
                    lenUpper = ushort.Parse("80");
                    lenLower = ushort.Parse("1");
                    minLen = lenLower;
                    maxLen = lenUpper;
                    isISBT128Visibility = Visibility.Visible;
                    break;
                case "GS1-128":
                    lenUpper = ushort.Parse("80");
                    lenLower = ushort.Parse("1");
                    minLen = lenLower;
                    maxLen = lenUpper;
                    delimiterVisibility = Visibility.Visible;
                    break;
                // Fixed-length symbologies hide the length row. Their lenUpper/lenLower and
                // minLen/maxLen keep the defaults, and the emitted strings for these cases include
                // no length keys.
                case "UPC-A":
                    isLenVisibility = Visibility.Collapsed;
                    checkDigitEnableVisibility = Visibility.Visible;
                    break;
                case "EAN/JAN-13":
                    isLenVisibility = Visibility.Collapsed;
                    checkDigitEnableVisibility = Visibility.Visible;
                    iSBNOnVisibility = Visibility.Visible;
                    break;
                case "EAN/JAN-8":
                    isLenVisibility = Visibility.Collapsed;
                    checkDigitEnableVisibility = Visibility.Visible;
                    break;
                // Only the bounds are set here. minLen and maxLen keep their field defaults of 1
                // and 999.
                case "PDF417":
                    lenUpper = ushort.Parse("2750");
                    lenLower = ushort.Parse("1");
                    break;
                case "MicroPDF417":
                    lenUpper = ushort.Parse("366");
                    lenLower = ushort.Parse("1");
                    // Hides the inverse row for this symbology. The MicroPDF417 strings below also
                    // emit no inverse key.
                    inverseVisibility = Visibility.Collapsed;
                    break;
                // Shows the mirror row and the QR symbol-size row, which are separate from the
                // Data Matrix symbol-size row.
                case "QR code":
                    mirrorVisibility = Visibility.Visible;
                    symbolSizeVisibilityQR = Visibility.Visible;
                    lenUpper = ushort.Parse("7089");
                    lenLower = ushort.Parse("1");
                    minLen = lenLower;
                    maxLen = lenUpper;
                    break;
                // The only case that sets module-count and PPM ranges and the Data Matrix-only
                // rows. Other symbologies keep those bounds at 0.
                case "Data Matrix":
                    lenUpper = ushort.Parse("3116");
                    lenLower = ushort.Parse("1");
                    minLen = lenLower;
                    maxLen = lenUpper;

                    // Assigns the fields directly, so the even-rounding in the
                    // MinModuleCnt/MaxModuleCnt setters is skipped here. 8 and 144 are already
                    // even.
                    moduleCntVisibility = Visibility.Visible;
                    moduleCntLower = ushort.Parse("8");
                    moduleCntUpper = ushort.Parse("144");
                    minModuleCnt = moduleCntLower;
                    maxModuleCnt = moduleCntUpper;

                    // Gives the PPM range the full ushort span of 1 to 65535.
                    _PPMVisibility = Visibility.Visible;
                    _PPMLower = ushort.Parse("1");
                    _PPMUpper = ushort.Parse("65535");
                    minPPM = _PPMLower;
                    maxPPM = _PPMUpper;

                    mirrorVisibility = Visibility.Visible;
                    _DMPVisibility = Visibility.Visible;
                    rectangleVisibility = Visibility.Visible;
                    lowContrastVisibility = Visibility.Visible;
                    symbolSizeVisibility = Visibility.Visible;
                    break;
                // Sets the same rows and 1 to 7089 range as "QR code". SettingString and 快速设置码
                // have no "Micro QR" case, so for this type they yield null.
                case "Micro QR":
                    mirrorVisibility = Visibility.Visible;
                    symbolSizeVisibilityQR = Visibility.Visible;
                    lenUpper = ushort.Parse("7089");
                    lenLower = ushort.Parse("1");
                    minLen = lenLower;
                    maxLen = lenUpper;
                    break;
                // Unknown names keep every default visibility and range.
                default:
                    break;

            }
        }


        /// <summary>
        /// Builds the command text as repeated "D|key|value" triples joined by '|', using the
        /// current field values. It returns null when the symbology has no case.
        /// </summary>
        public string SettingString
        {
            get
            {
                // Starts empty so the IsNullOrEmpty check at the end can tell whether any case
                // matched. Every matched case produces a non-empty string.
                string _快速设置码 = "";
                switch (barCodeType.Value)
                {
                    case "Codabar":
                        // Booleans become 1 or 0. Length bounds are cast to byte, which keeps only
                        // the low 8 bits; Codabar's 60 upper bound fits.
                        byte Codabar_CB_160 = (byte)(isEnable ? 0x01 : 0x00);
                        byte Codabar_CB_162 = (byte)MinLen;
                        byte Codabar_CB_161 = (byte)MaxLen;
                        byte Codabar_CB_163 = (byte)checkDigitMode;
                        byte Codabar_CB_164 = startStopEnable;
                        byte Codabar_CB_165 = inverseMode;
                        // Values are formatted with their default decimal ToString. Key 461
                        // carries MaxLen and 462 carries MinLen, so the larger bound is written
                        // first.
                        _快速设置码 = $"D|460|{Codabar_CB_160}"
                            + $"|D|461|{Codabar_CB_161}"
                            + $"|D|462|{Codabar_CB_162}"
                            + $"|D|463|{Codabar_CB_163}"
                            + $"|D|464|{Codabar_CB_164}"
                            + $"|D|465|{Codabar_CB_165}";
                        break;
                    case "Code39":
                        byte Code39_CB000 = (byte)(isEnable ? 0x01 : 0x00);
                        ushort Code39_Length1 = MinLen;
                        ushort Code39_Length2 = MaxLen;
                        byte Code39_CB003 = (byte)checkDigitMode;
                        byte Code39_CB006 = (byte)startStopEnable;
                        byte Code39_CB008 = (byte)inverseMode;
                        byte Code39_CB007 = (byte)base32Enable;
                        byte Code39_CB005 = (byte)fullAsciiEnable;
                        // Keys are written in a fixed order: 001 gets MaxLen and 002 gets MinLen,
                        // whatever the local variable names suggest.
                        _快速设置码 = $"D|000|{Code39_CB000}"
                                    + $"|D|001|{Code39_Length2}"
                                    + $"|D|002|{Code39_Length1}"
                                    + $"|D|003|{Code39_CB003}"
                                    + $"|D|005|{Code39_CB005}"
                                    + $"|D|006|{Code39_CB006}"
                                    + $"|D|007|{Code39_CB007}"
                                    + $"|D|008|{Code39_CB008}";
                        break;
                    case "ITF25":
                        byte ITF25_CB300 = (byte)(isEnable ? 0x01 : 0x00);
                        ushort ITF25_CB301 = MinLen;
                        ushort ITF25_CB302 = MaxLen;
                        byte ITF25_CB306 = (byte)checkDigitMode;
                        byte ITF25_CB307 = inverseMode;
                        // The local names are crossed: key 301 receives MaxLen through
                        // ITF25_CB302, and 302 receives MinLen.
                        _快速设置码 = $"D|300|{ITF25_CB300}"
                                    + $"|D|301|{ITF25_CB302}"
                                    + $"|D|302|{ITF25_CB301}"
                                    + $"|D|306|{ITF25_CB306}"
                                    + $"|D|307|{ITF25_CB307}";
                        break;
                    case "Code93":
                        byte Code93_CB430 = (byte)(isEnable ? 0x01:0x00);
                        ushort Code93_CB432 = MinLen;
                        ushort Code93_CB431 = MaxLen;
                        byte Code93_CB433 = (byte)inverseMode;
                        _快速设置码 = $"D|430|{Code93_CB430}"
                                    + $"|D|431|{Code93_CB431}"
                                    + $"|D|432|{Code93_CB432}"
                                    + $"|D|433|{Code93_CB433}";
                        break;
                    case "Code128":
                        byte Code128_CB040 = (byte)(isEnable ? 0x01 : 0x00);
                        ushort Code128_CB044 = MinLen;
                        ushort Code128_CB043 = MaxLen;
                        byte Code128_CB046 = inverseMode;
                        byte Code128_CB042 = isISBT128Enable;
                        _快速设置码 = $"D|040|{Code128_CB040}"
                                    + $"|D|043|{Code128_CB043}"
                                    + $"|D|044|{Code128_CB044}"
                                    + $"|D|046|{Code128_CB046}"
                                    + $"|D|042|{Code128_CB042}";
                        break;
                    case "GS1-128":
                        // GS1-128 emits no length keys. Its length range is still set in the
                        // constructor but never written here.
                        byte GS1_CB041 = (byte)(isEnable ? 0x01 : 0x00);
                        byte GS1_CB047 = inverseMode;
                        byte GS1_CB048 = Delimiter;
                        _快速设置码 = $"D|041|{GS1_CB041}"
                                    + $"|D|047|{GS1_CB047}"
                                    + $"|D|048|{GS1_CB048}";
                        break;
                    case "UPC-A":
                        byte UPCA_CB250 = (byte)(isEnable ? 0x01 : 0x00);
                        byte UPCA_CB253 = CheckDigitEnable;
                        byte UPCA_CB254 = inverseMode;
                        _快速设置码 = $"D|250|{UPCA_CB250}"
                            + $"|D|253|{UPCA_CB253}"
                            + $"|D|254|{UPCA_CB254}";
                        break;
                    case "EAN/JAN-13":
                        byte EAN13_CB201 = (byte)(isEnable ? 0x01 : 0x00);
                        byte EAN13_CB203 = CheckDigitEnable;
                        byte EAN13_CB204 = ISBNOnEnable;
                        _快速设置码 = $"D|201|{EAN13_CB201}"
                                    + $"|D|203|{EAN13_CB203}"
                                    + $"|D|204|{EAN13_CB204}";
                        break;
                    case "EAN/JAN-8":
                        byte EAN8_CB200 = (byte)(isEnable ? 0x01 : 0x00);
                        byte EAN8_CB202 = CheckDigitEnable;
                        _快速设置码 = $"D|200|{EAN8_CB200}"
                                    + $"|D|202|{EAN8_CB202}";
                        break;
                    case "PDF417":
                        byte PDF417_CB350 = (byte)(isEnable ? 0x01 : 0x00);
                        ushort PDF417_CB353 = MinLen;
                        ushort PDF417_CB352 = MaxLen;
                        byte PDF417_CB356 = inverseMode;
                        _快速设置码 = $"D|350|{PDF417_CB350}"
                                    + $"|D|352|{PDF417_CB352}"
                                    + $"|D|353|{PDF417_CB353}"
                                    + $"|D|356|{PDF417_CB356}";
                        break;
                    case "MicroPDF417":
                        // Here too the maximum goes to the lower key (354) and the minimum to 355.
                        byte MicroPDF417_CB351= (byte)(isEnable ? 0x01 : 0x00);
                        ushort MicroPDF417_CB355 = MinLen;
                        ushort MicroPDF417_CB354 = MaxLen;
                        _快速设置码 = $"D|351|{MicroPDF417_CB351}"
                                    + $"|D|354|{MicroPDF417_CB354}"
                                    + $"|D|355|{MicroPDF417_CB355}";
                        break;
                    case "QR code":
                        // Packs several flags into one byte. Bit 0 is enable, inverseMode is
                        // doubled into the bits above it, and each unit of mirrorEnable adds 16.
                        // Example: enabled, inverse 1, mirror 1 gives 1+2+16 = 19. When disabled
                        // the whole byte is 0, whatever the other flags are.
                        byte QRcode_CB150 =(byte)(isEnable ? inverseMode * 2 + 1 + (mirrorEnable * (1 << 4)) : 0x00);
                        ushort QRcode_CB152 = MinLen;
                        ushort QRcode_CB151 = MaxLen;
                        byte QRcode_CB154 = SymbolSizeQR;
                        _快速设置码 = $"D|150|{QRcode_CB150}"
                                    + $"|D|151|{QRcode_CB151}"
                                    + $"|D|152|{QRcode_CB152}"
                                    + $"|D|154|{QRcode_CB154}";
                        break;

                    case "Data Matrix":
                        // Same packing as QR except that mirror adds 64 per unit. Example:
                        // enabled, inverse 0, mirror 1 gives 1+0+64 = 65.
                        byte DataMatrix_CB090 = (byte)(isEnable ? inverseMode * 2 + 1 + (mirrorEnable * (1 << 6)) : 0x00);
                        ushort DataMatrix_CB092 = MinLen;
                        ushort DataMatrix_CB091 = MaxLen;
                        byte DataMatrix_CB097 = SymbolSize;

                        // Module counts are cast to byte. The constructor's bounds of 8 to 144
                        // fit, and larger values would keep only their low 8 bits.
                        byte DataMatrix_CB094 = (byte)MinModuleCnt;
                        byte DataMatrix_CB095 = (byte)MaxModuleCnt;
                        // PPM stays ushort, so the full 1 to 65535 range is written in decimal.
                        ushort DataMatrix_CB106 = MinPPM;
                        ushort DataMatrix_CB107 = MaxPPM;

                        byte DataMatrix_CB100 = DMPEnable;
                        byte DataMatrix_CB098 = RectangleEnable;
                        byte DataMatrix_CB096 = LowContrastEnable;
                        // Keys go out in ascending order except 100 before 106/107. SymbolSize,
                        // RectangleEnable, DMPEnable and LowContrastEnable are written as their
                        // raw byte values.
                        _快速设置码 = $"D|090|{DataMatrix_CB090}"
                       + $"|D|091|{DataMatrix_CB091}"
                       + $"|D|092|{DataMatrix_CB092}|D|094|{DataMatrix_CB094}"
                       + $"|D|095|{DataMatrix_CB095}|D|096|{DataMatrix_CB096}|D|097|{DataMatrix_CB097}"
                       + $"|D|098|{DataMatrix_CB098}|D|100|{DataMatrix_CB100}"
                       + $"|D|106|{DataMatrix_CB106}|D|107|{DataMatrix_CB107}";
                        break;
                    default:
                        break;

                }
                // Turns the unmatched empty result into null, so callers can check for null rather
                // than an empty string.
                if (string.IsNullOrEmpty(_快速设置码))
                    return null;
                else
                    return _快速设置码;

            }
        }


        /// <summary>
        /// Recomputes the same command string as SettingString, then has GenCodeViewModel render
        /// it. Every read builds a new GenCodeViewModel. Nothing in this class raises a change
        /// notification for this property or SettingString when inputs change.
        /// </summary>
        public ImageSource 快速设置码
        {
            get
            {
                // This local hides the field of the same name, which is why the assignments after
                // the switch use this.
                string _快速设置码 = "";
                switch (barCodeType.Value)
                {
                    case "Codabar":
                        byte Codabar_CB_160 = (byte)(isEnable ? 0x01 : 0x00);
                        byte Codabar_CB_162 = (byte)MinLen;
                        byte Codabar_CB_161 = (byte)MaxLen;
                        byte Codabar_CB_163 = (byte)checkDigitMode;
                        byte Codabar_CB_164 = startStopEnable;
                        byte Codabar_CB_165 = inverseMode;
                        _快速设置码 = $"D|460|{Codabar_CB_160}" 
                            + $"|D|461|{Codabar_CB_161}" 
                            + $"|D|462|{Codabar_CB_162}" 
                            + $"|D|463|{Codabar_CB_163}" 
                            + $"|D|464|{Codabar_CB_164}" 
                            + $"|D|465|{Codabar_CB_165}";
                        break;
                    case "Code39":
                        byte Code39_CB000 = (byte)(isEnable ? 0x01 : 0x00);
                        ushort Code39_Length1 = MinLen;
                        ushort Code39_Length2 = MaxLen;
                        byte Code39_CB003 = (byte)checkDigitMode;
                        byte Code39_CB006 = (byte)startStopEnable;
                        byte Code39_CB008 = (byte)inverseMode;
                        byte Code39_CB007 = (byte)base32Enable;
                        byte Code39_CB005 = (byte)fullAsciiEnable;
                        _快速设置码 = $"D|000|{Code39_CB000}"
                                    + $"|D|001|{Code39_Length2}" 
                                    + $"|D|002|{Code39_Length1}" 
                                    + $"|D|003|{Code39_CB003}" 
                                    + $"|D|005|{Code39_CB005}" 
                                    + $"|D|006|{Code39_CB006}" 
                                    + $"|D|007|{Code39_CB007}" 
                                    + $"|D|008|{Code39_CB008}";
                        break;
                    case "ITF25":
                        byte ITF25_CB300 = (byte)(isEnable ? 0x01 : 0x00);
                        ushort ITF25_CB301 = MinLen;
                        ushort ITF25_CB302 = MaxLen;
                        byte ITF25_CB306 = (byte)checkDigitMode;
                        byte ITF25_CB307 = inverseMode;
                        // The local names are crossed again, but the emitted key/value pairs match
                        // SettingString: 301 gets MaxLen and 302 gets MinLen.
                        _快速设置码 = $"D|300|{ITF25_CB300}"
                                    + $"|D|301|{ITF25_CB302}" 
                                    + $"|D|302|{ITF25_CB301}" 
                                    + $"|D|306|{ITF25_CB306}" 
                                    + $"|D|307|{ITF25_CB307}";
                        break;
                    case "Code93":
                        byte Code93_CB430 = (byte)(isEnable ? 0x01:0x00);
                        ushort Code93_CB431 = MinLen;
                        ushort Code93_CB432 = MaxLen;
                        byte Code93_CB433 = (byte)inverseMode;
                        _快速设置码 = $"D|430|{Code93_CB430}" 
                                    + $"|D|431|{Code93_CB432}" 
                                    + $"|D|432|{Code93_CB431}" 
                                    + $"|D|433|{Code93_CB433}";
                        break;
                    case "Code128":
                        byte Code128_CB040 = (byte)(isEnable ? 0x01 : 0x00);
                        ushort Code128_CB043 = MinLen;
                        ushort Code128_CB044 = MaxLen;
                        byte Code128_CB046 = inverseMode;
                        byte Code128_CB042 = isISBT128Enable;
                        _快速设置码 = $"D|040|{Code128_CB040}" 
                                    + $"|D|043|{Code128_CB044}" 
                                    + $"|D|044|{Code128_CB043}" 
                                    + $"|D|046|{Code128_CB046}" 
                                    + $"|D|042|{Code128_CB042}";
                        break;
                    case "GS1-128":
                        byte GS1_CB041 = (byte)(isEnable ? 0x01 : 0x00);
                        byte GS1_CB047 = inverseMode;
                        byte GS1_CB048 = Delimiter;
                        _快速设置码 = $"D|041|{GS1_CB041}" 
                                    + $"|D|047|{GS1_CB047}" 
                                    + $"|D|048|{GS1_CB048}";
                        break;
                    case "UPC-A":
                        byte UPCA_CB250 = (byte)(isEnable ? 0x01 : 0x00);
                        byte UPCA_CB253 = CheckDigitEnable;
                        byte UPCA_CB254 = inverseMode;
                        _快速设置码 = $"D|250|{UPCA_CB250}"
                            + $"|D|253|{UPCA_CB253}"
                            + $"|D|254|{UPCA_CB254}";
                        break;
                    case "EAN/JAN-13":
                        byte EAN13_CB201 = (byte)(isEnable ? 0x01 : 0x00);
                        byte EAN13_CB203 = CheckDigitEnable;
                        byte EAN13_CB204 = ISBNOnEnable;
                        _快速设置码 = $"D|201|{EAN13_CB201}"
                                    + $"|D|203|{EAN13_CB203}"
                                    + $"|D|204|{EAN13_CB204}";
                        break;
                    case "EAN/JAN-8":
                        byte EAN8_CB200 = (byte)(isEnable ? 0x01 : 0x00);
                        byte EAN8_CB202 = CheckDigitEnable;
                        _快速设置码 = $"D|200|{EAN8_CB200}"
                                    + $"|D|202|{EAN8_CB202}";
                        break;
                    case "PDF417":
                        byte PDF417_CB350 = (byte)(isEnable ? 0x01 : 0x00);
                        ushort PDF417_CB352 = MinLen;
                        ushort PDF417_CB353 = MaxLen;
                        byte PDF417_CB356 = inverseMode;
                        _快速设置码 = $"D|350|{PDF417_CB350}"
                                    + $"|D|352|{PDF417_CB353}"
                                    + $"|D|353|{PDF417_CB352}"
                                    + $"|D|356|{PDF417_CB356}";
                        break;
                    case "MicroPDF417":
                        byte MicroPDF417_CB351= (byte)(isEnable ? 0x01 : 0x00);
                        ushort MicroPDF417_CB354 = MinLen;
                        ushort MicroPDF417_CB355 = MaxLen;
                        _快速设置码 = $"D|351|{MicroPDF417_CB351}"
                                    + $"|D|354|{MicroPDF417_CB355}"
                                    + $"|D|355|{MicroPDF417_CB354}";
                        break;
                    case "QR code":
                        byte QRcode_CB150 =(byte)(isEnable ? inverseMode * 2 + 1 + (mirrorEnable* (1 << 4)) : 0x00);
                        ushort QRcode_CB151 = MinLen;
                        ushort QRcode_CB152 = MaxLen;
                        byte QRcode_CB154 = SymbolSizeQR;
                        _快速设置码 = $"D|150|{QRcode_CB150}"
                                    + $"|D|151|{QRcode_CB152}"
                                    + $"|D|152|{QRcode_CB151}"
                                    + $"|D|154|{QRcode_CB154}";
                        break;

                    case "Data Matrix":
                        byte DataMatrix_CB090 = (byte)(isEnable ?inverseMode *2 +1 +(mirrorEnable * (1 << 6)) : 0x00);
                        ushort DataMatrix_CB091 = MaxLen;
                        ushort DataMatrix_CB092 = MinLen;
                        byte DataMatrix_CB097 = SymbolSize;

                        byte DataMatrix_CB094 = (byte)MinModuleCnt;
                        byte DataMatrix_CB095 = (byte)MaxModuleCnt;
                        ushort DataMatrix_CB106 = MinPPM;
                        ushort DataMatrix_CB107 = MaxPPM;

                        byte DataMatrix_CB100 = DMPEnable;
                        byte DataMatrix_CB098 = RectangleEnable;
                        byte DataMatrix_CB096 = LowContrastEnable;
                        _快速设置码 = $"D|090|{DataMatrix_CB090}"
                                    + $"|D|091|{DataMatrix_CB091}"
                                    + $"|D|092|{DataMatrix_CB092}|D|094|{DataMatrix_CB094}" 
                                    + $"|D|095|{DataMatrix_CB095}|D|096|{DataMatrix_CB096}|D|097|{DataMatrix_CB097}" 
                                    + $"|D|098|{DataMatrix_CB098}|D|100|{DataMatrix_CB100}" 
                                    + $"|D|106|{DataMatrix_CB106}|D|107|{DataMatrix_CB107}";
                        break;
                    default:
                        break;

                }
                // With no matching case the cached image is cleared to null rather than left at a
                // previous value.
                if (string.IsNullOrEmpty(_快速设置码))
                    this._快速设置码 = null;
                else
                {
                    // The string is handed to GenCodeViewModel, and its Image becomes the returned
                    // source.
                    GenCodeViewModel _qc = new GenCodeViewModel(_快速设置码);
                    this._快速设置码 = _qc.Image;
                }
                // Returns the field just assigned above, so the cache always holds the result of
                // the latest read.
                return this._快速设置码;

            }
        }
        /// <summary>
        /// Converts the char to its code, for example '5' to 53. Convert.ToByte throws
        /// OverflowException for chars above 255.
        /// </summary>
        public ucCodeParamsBaseViewModel(char codeTypechar):this(Convert.ToByte(codeTypechar)) { }

        /// <summary>
        /// Lets a container hide the whole panel. It starts visible and, unlike the option rows,
        /// can be changed after construction.
        /// </summary>
        private Visibility selfVisibility = Visibility.Visible;
        /// <summary>
        /// 自身的显示隐藏设置
        /// </summary>
        public Visibility SelfVisibility
        {
            get { return selfVisibility; }
            set { selfVisibility = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Default used by the parameterless constructor. The byte constructor replaces it, and the
        /// setter raises a notification but does not re-run the constructor's layout switch.
        /// </summary>
        private BarCodeType barCodeType = new BarCodeType(Convert.ToByte('a'), StaticResource.BarCodeType[Convert.ToByte('a')]);
        /// <summary>
        /// 该条码的类型 BarCodeType
        /// </summary>
        public BarCodeType BarCodeType
        {
            get { return barCodeType; }
            set { barCodeType = value; OnPropertyChanged(); }
        }


        /// <summary>
        /// Read by every case of both string builders. When false, the QR and Data Matrix packed
        /// bytes become 0 and the others emit 0 for their enable key.
        /// </summary>
        private bool isEnable;
        /// <summary>
        /// 该条码类型的整体使能设
        /// </summary>
        public bool IsEnable
        {
            get { return isEnable; }
            set { isEnable = value; OnPropertyChanged(); }
        }

        /// <summary>
        ///  是否限制长度设置
        /// </summary>
        private Visibility isLenVisibility = Visibility.Visible;
        /// <summary>
        /// Collapsed only for UPC-A and the two EAN/JAN cases.
        /// </summary>
        public Visibility IsLenVisibility
        {
            get => isLenVisibility;
        }


        /// <summary>
        /// 长度上界
        /// </summary>
        private ushort lenUpper = ushort.Parse("3116");
        /// <summary>
        /// Upper bound offered to the UI, not enforced by the MinLen or MaxLen setters.
        /// </summary>
        public ushort LenUpper
        {
            get { return lenUpper; }
        }

        /// <summary>
        /// 长度下界
        /// </summary>
        private ushort lenLower = ushort.Parse("1");
        /// <summary>
        /// Lower bound offered to the UI. The constructor sets it to 1 in every case that sets it.
        /// </summary>
        public ushort LenLower
        {
            get { return lenLower; }
        }

        /// <summary>
        /// Raised from the setters with the new value widened to uint, so listeners can mirror the
        /// value into another control or model.
        /// </summary>
        public event Action<uint> MinLenChanged;
        public event Action<uint> MaxLenChanged;
        public event Action<uint> SymbolSizeChanged;
        public event Action<uint> SymbolSizeQRChanged;
        public event Action<uint> InverseModeChanged;

        /// <summary>
        /// Entry point for pushing a value in from outside. The comparison skips the setter when
        /// the value already matches, so a value echoed back through MinLenChanged stops here.
        /// Values above 65535 wrap when cast, for example 70000 becomes 4464.
        /// </summary>
        public void ChangedMinLen(uint _value)
        {
            if (minLen != _value)
            {
                MinLen = (ushort)_value;
            }
        }
        /// <summary>
        /// Same pattern as ChangedMinLen for the maximum. It too wraps values above 65535.
        /// </summary>
        public void ChangedMaxLen(uint _value)
        {
            if (maxLen != _value)
            {
                MaxLen = (ushort)_value;
            }
        }
        /// <summary>
        /// Passes the value on only when it differs. The byte cast keeps the low 8 bits, so 256
        /// becomes 0.
        /// </summary>
        public void ChangedSymbolSize(uint _value)
        {
            if (symbolSize != _value)
            {
                SymbolSize = (byte)_value;
            }
        }
        /// <summary>
        /// QR counterpart of ChangedSymbolSize, with the same byte truncation.
        /// </summary>
        public void ChangedSymbolSizeQR(uint _value)
        {
            if (symbolSizeQR != _value)
            {
                SymbolSizeQR = (byte)_value;
            }
        }
        /// <summary>
        /// Changes InverseMode only when different, which keeps a round trip through
        /// InverseModeChanged from repeating.
        /// </summary>
        public void ChangedInverseMode(uint _value)
        {
            if(inverseMode != _value)
            {
                InverseMode= (byte)_value;
            }
        }
        /// <summary>
        /// 长度范围小值
        /// </summary>
        private ushort minLen = 1;
        /// <summary>
        /// Not clamped to LenLower/LenUpper or to MaxLen, so a minimum above the maximum is passed
        /// through unchanged to both output strings.
        /// </summary>
        public ushort MinLen
        {
            get { return minLen; }
            set
            {
                // Skips an unchanged value only while minText is non-empty. With minText null or
                // empty, the same value still raises PropertyChanged and MinLenChanged.
                if (minLen == value && !string.IsNullOrEmpty(minText))
                    return;
                minLen = value;
                    OnPropertyChanged();
                // Fires after PropertyChanged, so listeners that read MinLen see the new value.
                MinLenChanged?.Invoke((uint)minLen);
            }
        }

        /// <summary>
        /// 长度范围大值
        /// </summary>
        private ushort maxLen = 999;
        /// <summary>
        /// Mirrors MinLen, but its unchanged-value check depends on maxText instead.
        /// </summary>
        public ushort MaxLen
        {
            get { return maxLen; }
            set
            {
                // Same rule as MinLen: an empty maxText lets an unchanged value through.
                if (maxLen == value && !string.IsNullOrEmpty(maxText))
                    return;
                maxLen = value;
                    OnPropertyChanged();
                MaxLenChanged?.Invoke((uint)maxLen);
            }
        }
        /// <summary>
        /// Besides being bound, its emptiness is used only by the MaxLen setter's early-return
        /// check.
        /// </summary>
        private string maxText;

        public string MaxText
        {
            get { return maxText; }
            set { maxText = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Only its emptiness matters to the MinLen setter.
        /// </summary>
        private string minText;

        public string MinText
        {
            get { return minText; }
            set { minText = value; OnPropertyChanged(); }
        }


        /// <summary>
        /// 校验语法设置
        /// </summary>
        private Visibility checkDigitModeVisibility = Visibility.Collapsed;
        /// <summary>
        /// Shown for Codabar, Code39 and ITF25, the three cases that emit a check-digit key.
        /// </summary>
        public Visibility CheckDigitModeVisibility
        {
            get => checkDigitModeVisibility;
        }
        /// <summary>
        /// Held as ushort but cast to byte when written, so only values up to 255 survive
        /// unchanged.
        /// </summary>
        private ushort checkDigitMode;

        public ushort CheckDigitMode
        {
            get { return checkDigitMode; }
            set { checkDigitMode = value; OnPropertyChanged(); }
        }


        /// <summary>
        /// Data Matrix 单元数量设置
        /// </summary>
        private Visibility moduleCntVisibility = Visibility.Collapsed;
        public Visibility ModuleCntVisibility
        {
            get => moduleCntVisibility;
        }

        private ushort minModuleCnt;

        /// <summary>
        /// Forces an even count and always notifies. It is not clamped to
        /// ModuleCntLower/ModuleCntUpper.
        /// </summary>
        public ushort MinModuleCnt
        {
            get {return minModuleCnt; }
            set 
            {
                // Odd values are rounded down to the next even number.
                if(value%2==1)
                {
                    // Value is odd here, so value - 1 is at least 0 and both branches give the
                    // same result. Examples: 9 becomes 8 and 1 becomes 0.
                    minModuleCnt = (ushort)(value - 1) > 0 ? (ushort)(value - 1) : (ushort)0;
                }
                else
                {
                    minModuleCnt = value; 
                }
                OnPropertyChanged(); 
            }
        }

        private ushort maxModuleCnt;


        /// <summary>
        /// Same even-rounding as MinModuleCnt. For example, 143 is stored as 142.
        /// </summary>
        public ushort MaxModuleCnt
        {
            get { return maxModuleCnt; }
            set
            {
                if (value % 2 == 1)
                {
                    maxModuleCnt = (ushort)(value - 1) > 0 ? (ushort)(value - 1) : (ushort)0;
                }
                else
                {
                    maxModuleCnt = value;
                }
                OnPropertyChanged();
            }
        }

        private ushort moduleCntLower;

        /// <summary>
        /// Set only for Data Matrix, to 8. It is 0 for every other type.
        /// </summary>
        public ushort ModuleCntLower
        {
            get { return moduleCntLower; }

        }
        private ushort moduleCntUpper;
        public ushort ModuleCntUpper
        {
            get { return moduleCntUpper; }
        }


        /// <summary>
        /// Data Matrix PPM大小设置
        /// </summary>
        private Visibility _PPMVisibility = Visibility.Collapsed;
        public Visibility PPMVisibility
        {
            get => _PPMVisibility;
        }
        private ushort minPPM;

        /// <summary>
        /// Not checked against PPMLower/PPMUpper or MaxPPM. The value is written as-is to key 106.
        /// </summary>
        public ushort MinPPM
        {
            get { return minPPM; }
            set { minPPM = value; OnPropertyChanged(); }
        }

        private ushort maxPPM;

        public ushort MaxPPM
        {
            get { return maxPPM; }
            set { maxPPM = value; OnPropertyChanged(); }
        }

        private ushort _PPMLower;

        /// <summary>
        /// Set to 1 only in the Data Matrix case.
        /// </summary>
        public ushort PPMLower
        {
            get { return _PPMLower; }

        }
        private ushort _PPMUpper;
        public ushort PPMUpper
        {
            get { return _PPMUpper; }
        }

        /// <summary>
        /// Data Materix symbel 大小设置
        /// </summary>
        private Visibility symbolSizeVisibility = Visibility.Collapsed;
        public Visibility   SymbolSizeVisibility
        {
            get => symbolSizeVisibility;
        }
        private byte symbolSize = 0;

        /// <summary>
        /// Emitted only in the Data Matrix string, as key 097.
        /// </summary>
        public byte SymbolSize
        {
            get { return symbolSize; }
            set {
                // Equal values return before notifying, so SymbolSizeChanged fires only on a real
                // change.
                if (symbolSize == value)
                    return;
                symbolSize = value; 
                OnPropertyChanged();
                SymbolSizeChanged?.Invoke((uint)symbolSize);
            }
        }

        /// <summary>
        /// QR Code symbel 大小设置
        /// </summary> 
        private Visibility symbolSizeVisibilityQR = Visibility.Collapsed;
        public Visibility   SymbolSizeVisibilityQR
        {
            get => symbolSizeVisibilityQR;
        }
        private byte symbolSizeQR = 0;

        /// <summary>
        /// Emitted only for QR code, as key 154. It is separate from the Data Matrix SymbolSize.
        /// </summary>
        public byte SymbolSizeQR
        {
            get { return symbolSizeQR; }
            set {

                if (symbolSizeQR == value)
                    return;
                symbolSizeQR = value; 
                OnPropertyChanged();
                SymbolSizeQRChanged?.Invoke((uint)symbolSizeQR);
            }
        }

        /// <summary>
        /// LowContrast 显示与隐藏
        /// </summary>
        private Visibility lowContrastVisibility = Visibility.Collapsed;
        public Visibility  LowContrastVisibility
        {
            get => lowContrastVisibility;
        }
        private byte lowContrastEnable;

        /// <summary>
        /// Written raw as key 096 for Data Matrix only.
        /// </summary>
        public byte LowContrastEnable
        {
            get { return lowContrastEnable; }
            set { lowContrastEnable = value; OnPropertyChanged(); }
        }


        /// <summary>
        /// Mirror 显示与隐藏
        /// </summary>
        private Visibility mirrorVisibility = Visibility.Collapsed;
        public Visibility   MirrorVisibility
        {
            get => mirrorVisibility;
        }
        private byte mirrorEnable;

        /// <summary>
        /// Multiplied into the QR and Data Matrix enable byte (16 or 64 per unit) instead of being
        /// written as a separate key.
        /// </summary>
        public byte MirrorEnable
        {
            get { return mirrorEnable; }
            set { mirrorEnable = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Inverse 显示与隐藏
        /// </summary>
        private Visibility inverseVisibility = Visibility.Visible;
        public Visibility InverseVisibility
        {
            get => inverseVisibility;
        }
        private byte inverseMode;

        /// <summary>
        /// Also doubled into the QR and Data Matrix enable byte. For other types it is written raw,
        /// as for UPC-A key 254.
        /// </summary>
        public byte InverseMode
        {
            get { return inverseMode; }
            set {
                if (inverseMode == value)
                    return;
                inverseMode = value; 
                OnPropertyChanged();
                InverseModeChanged?.Invoke((uint)inverseMode);
            }
        }

        /// <summary>
        /// 方形码 显示与隐藏
        /// </summary>
        private Visibility rectangleVisibility = Visibility.Collapsed;
        public Visibility RectangleVisibility
        {
            get => rectangleVisibility;
        }
        private byte rectangleEnable;

        /// <summary>
        /// Written raw as key 098 for Data Matrix.
        /// </summary>
        public byte RectangleEnable
        {
            get { return rectangleEnable; }
            set { rectangleEnable = value; OnPropertyChanged(); }
        }


        /// <summary>
        /// ShapeAugmentation 显示与隐藏
        /// </summary>
        private Visibility _DMPVisibility = Visibility.Collapsed;
        public Visibility DMPVisibility
        {
            get => _DMPVisibility;
        }
        private byte _DMPEnable;

        /// <summary>
        /// Written raw as key 100 for Data Matrix.
        /// </summary>
        public byte DMPEnable
        {
            get { return _DMPEnable; }
            set { _DMPEnable = value; OnPropertyChanged(); }
        }


        /// <summary>
        /// ISBNOn 显示与隐藏
        /// </summary>
        private Visibility iSBNOnVisibility = Visibility.Collapsed;
        public Visibility ISBNOnVisibility
        {
            get => iSBNOnVisibility;
        }
        private byte iSBNOnEnable;

        /// <summary>
        /// Written as key 204, only in the EAN/JAN-13 case.
        /// </summary>
        public byte ISBNOnEnable
        {
            get { return iSBNOnEnable; }
            set { iSBNOnEnable = value; OnPropertyChanged(); }
        }


        /// <summary>
        /// CheckDigit 显示与隐藏
        /// </summary>
        private Visibility checkDigitEnableVisibility = Visibility.Collapsed;
        public Visibility CheckDigitEnableVisibility
        {
            get => checkDigitEnableVisibility;
        }
        private byte checkDigitEnable;

        /// <summary>
        /// Shared by the UPC-A, EAN/JAN-13 and EAN/JAN-8 cases, under keys 253, 203 and 202.
        /// </summary>
        public byte CheckDigitEnable
        {
            get { return checkDigitEnable; }
            set { checkDigitEnable = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// StartStop 显示与隐藏
        /// </summary>
        private Visibility startStopVisibility = Visibility.Collapsed;
        public Visibility StartStopVisibility
        {
            get => startStopVisibility;
        }
        private byte startStopEnable;

        /// <summary>
        /// Used by Codabar (464) and Code39 (006).
        /// </summary>
        public byte StartStopEnable
        {
            get { return startStopEnable; }
            set { startStopEnable = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// FullAscii 显示与隐藏
        /// </summary>
        private Visibility fullAsciiVisibility = Visibility.Collapsed;
        public Visibility FullAsciiVisibility
        {
            get => fullAsciiVisibility;
        }
        private byte fullAsciiEnable;

        /// <summary>
        /// Written as Code39 key 005.
        /// </summary>
        public byte FullAsciiEnable
        {
            get { return fullAsciiEnable; }
            set { fullAsciiEnable = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Base32 显示与隐藏
        /// </summary>
        private Visibility base32Visibility = Visibility.Collapsed ;
        public Visibility Base32Visibility
        {
            get => base32Visibility;
        }

        private byte base32Enable;

        /// <summary>
        /// Written as Code39 key 007.
        /// </summary>
        public byte Base32Enable
        {
            get { return base32Enable; }
            set { base32Enable = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Delimiter 显示与隐藏
        /// </summary>
        private Visibility delimiterVisibility = Visibility.Collapsed ;
        public Visibility DelimiterVisibility
        {
            get => delimiterVisibility;
        }

        private byte delimiter;

        /// <summary>
        /// Written raw as GS1-128 key 048.
        /// </summary>
        public byte  Delimiter
        {
            get { return delimiter; }
            set { delimiter = value; OnPropertyChanged(); }
        }
        /// <summary>
        /// isISBT128 显示与隐藏
        /// </summary>
        private Visibility isISBT128Visibility = Visibility.Collapsed;
        public Visibility   IsISBT128Visibility
        {
            get => isISBT128Visibility;
        }

        private byte isISBT128Enable;
        /// <summary>
        /// Written as Code128 key 042.
        /// </summary>
        public byte IsISBT128Enable
        {
            get { return isISBT128Enable; }
            set { isISBT128Enable = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// 整体使能设
        /// </summary>
        private RelayCommand cMDEnableCheckChanged;


        /// <summary>
        /// Carries the symbology name (BarCodeType.Value) and the current enable flag.
        /// </summary>
        public event Action<string, bool> CbEnableChanged;
        /// <summary>
        /// Created on first access and reused afterwards, so every binding shares one instance.
        /// </summary>
        public RelayCommand CMDEnableCheckChanged
        {
            get
            {
                if (cMDEnableCheckChanged == null)
                {
                    cMDEnableCheckChanged = new RelayCommand(PerformCMDEnableCheckChanged);
                }

                return cMDEnableCheckChanged;
            }
        }
        /// <summary>
        /// Sends the value held in isEnable when the command runs, so a binding to IsEnable must
        /// already have updated it for the event to carry the new state.
        /// </summary>
        private void PerformCMDEnableCheckChanged()
        {
            CbEnableChanged?.Invoke(barCodeType.Value, isEnable);
        }
    }

}
