/*
 * Holds the decode settings for one selected barcode type as bindable properties, so a settings
 * control can show and edit them. These include min/max lengths, check-digit modes, start/stop
 * options, symbol size and on/off switches. A view model is built either from a type key alone,
 * which leaves the field defaults, or from a CodeTypeParams whose values for every symbology are
 * copied in. The selected type is a key/name pair, and its name is looked up in
 * StaticResource.BarCodeType. GetCodeParamsFormUI later writes into a CodeTypeParams only the
 * block of fields for the selected key and leaves the rest of that object as it was.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using QuabeRex.Models;
using QuabeRex.Resource;
using System;
using System.Collections.Generic;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// Every property setter assigns without comparing and calls OnPropertyChanged directly, so
    /// PropertyChanged is raised even when the same value is set again.
    /// </summary>
    class ucCodeParamsViewModel : ObservableObject
    {
        /// <summary>
        /// BarCodeType wraps this public auto-property. Assigning it directly skips the change
        /// notification. GetCodeParamsFormUI reads its Key to choose which block to write back.
        /// </summary>
        public KeyValuePair<byte, string> barCodeType { get; set; }//当前条码类型参数

        /// <summary>
        /// Key is the type code byte and Value its display name. Setting the pair here stores it in
        /// barCodeType and raises PropertyChanged for BarCodeType.
        /// </summary>
        public KeyValuePair<byte, string> BarCodeType
        {
            get { return barCodeType; }
            set
            {
                barCodeType = value;
                OnPropertyChanged(nameof(BarCodeType));
            }
        }
        /// <summary>
        /// 97 is the character code of 'a', which GetCodeParamsFormUI matches to the
        /// Codebar/CODABAR block. So a view model built this way starts on that type, and its name
        /// is looked up in StaticResource.BarCodeType.
        /// </summary>
        public ucCodeParamsViewModel()
        {
             BarCodeType = new KeyValuePair<byte, string>(97, StaticResource.BarCodeType[(byte)97]);
        }
        /// <summary>
        /// Selects the given type but leaves every parameter at its field default: 0 everywhere,
        /// except 1 for the Codebar, DM and Code39 minimum lengths.
        /// </summary>
        public ucCodeParamsViewModel(byte codetype)
        {
            BarCodeType = new KeyValuePair<byte, string>(codetype, StaticResource.BarCodeType[codetype]);
        }
        #region 一维码
        /// <summary>
        /// The Codebar properties are read from and written to the CODABAR fields of
        /// CodeTypeParams. The starting minimum of 1 is kept only when a constructor without
        /// CodeTypeParams is used, because the full constructor overwrites it.
        /// </summary>
        private byte codebarMinLen = 1;
        private byte codebarMaxLen;
        private byte codebarCheckDigitMode;
        private byte codebarStartStop;
        public byte CodebarMinLen
        {
            get { return codebarMinLen; }
            set
            {
                codebarMinLen = value;
                OnPropertyChanged(nameof(CodebarMinLen));
            }
        }
        public byte CodebarMaxLen
        {
            get { return codebarMaxLen; }
            set
            {
                codebarMaxLen = value;
                OnPropertyChanged(nameof(CodebarMaxLen));
            }

        }
        public byte CodebarCheckDigitMode
        {
            get { return codebarCheckDigitMode; }
            set
            {
                codebarCheckDigitMode = value;
                OnPropertyChanged(nameof(CodebarCheckDigitMode));
            }
        }
        public byte CodebarStartStop
        {
            get { return codebarStartStop; }
            set
            {
                codebarStartStop = value;
                OnPropertyChanged(nameof(CodebarStartStop));
            }
        }


        /// <summary>
        /// DM block. DMDMP maps to dpm_search and DMLowContrastEnable to lowContrastEnable. The DM
        /// lengths are ushort, so they can hold up to 65535, while the linear-code lengths stored
        /// as byte stop at 255.
        /// </summary>
        private byte dMDMP;
        private byte dMLowContrastEnable;
        private ushort dMMinLen = 1;
        private ushort dMMaxLen;
        private byte dMSymbolSize;
        private byte dMRectangleEnable;
        public byte DMDMP
        {
            get { return dMDMP; }
            set
            {
                dMDMP = value;
                OnPropertyChanged(nameof(DMDMP));
            }

        }
        public byte DMLowContrastEnable
        {
            get { return dMLowContrastEnable; }
            set
            {
                dMLowContrastEnable = value;
                OnPropertyChanged(nameof(DMLowContrastEnable));
            }
        }
        public ushort DMMinLen
        {
            get { return dMMinLen; }
            set
            {
                dMMinLen = value;
                OnPropertyChanged(nameof(DMMinLen));
            }
        }
        public ushort DMMaxLen
        {
            get { return dMMaxLen; }
            set
            {
                dMMaxLen = value;
                OnPropertyChanged(nameof(DMMaxLen));
            }
        }
        public byte DMSymbolSize
        {
            get { return dMSymbolSize; }
            set
            {
                dMSymbolSize = value;
                OnPropertyChanged(nameof(DMSymbolSize));
            }
        }
        public byte DMRectangleEnable
        {
            get { return dMRectangleEnable; }
            set
            {
                dMRectangleEnable = value;
                OnPropertyChanged(nameof(DMRectangleEnable));
            }
        }



        /// <summary>
        /// Code39StartStop maps to start_end_char and Code39FullAscii to full_ascii_enabled. The
        /// minimum length starts at 1, like Codebar and DM.
        /// </summary>
        private byte code39MinLen = 1;
        private byte code39MaxLen;
        private byte code39CheckDigitMode;
        private byte code39StartStop;
        private byte code39FullAscii;
        public byte Code39MinLen
        {
            get { return code39MinLen; }
            set
            {
                code39MinLen = value;
                OnPropertyChanged(nameof(Code39MinLen));
            }
        }
        public byte Code39MaxLen
        {
            get { return code39MaxLen; }
            set
            {
                code39MaxLen = value;
                OnPropertyChanged(nameof(Code39MaxLen));
            }
        }
        public byte Code39CheckDigitMode
        {
            get { return code39CheckDigitMode; }
            set
            {
                code39CheckDigitMode = value;
                OnPropertyChanged(nameof(Code39CheckDigitMode));
            }
        }
        public byte Code39StartStop
        {
            get { return code39StartStop; }
            set
            {
                code39StartStop = value;
                OnPropertyChanged(nameof(Code39StartStop));
            }
        }
        public byte Code39FullAscii
        {
            get { return code39FullAscii; }
            set
            {
                code39FullAscii = value;
                OnPropertyChanged(nameof(Code39FullAscii));
            }
        }

        /// <summary>
        /// Unlike Codebar and Code39, the I25 minimum length has no starting value and defaults to
        /// 0. All three I25 values are filled from and written back to the CODEI25 fields.
        /// </summary>
        private byte codeI25MinLen;
        private byte codeI25MaxLen;
        private byte codeI25CheckDigitMode;
        public byte CodeI25MinLen
        {
            get { return codeI25MinLen; }
            set
            {
                codeI25MinLen = value;
                OnPropertyChanged(nameof(CodeI25MinLen));
            }
        }
        public byte CodeI25MaxLen
        {
            get { return codeI25MaxLen; }
            set
            {
                codeI25MaxLen = value;
                OnPropertyChanged(nameof(CodeI25MaxLen));
            }
        }
        public byte CodeI25CheckDigitMode
        {
            get { return codeI25CheckDigitMode; }
            set
            {
                codeI25CheckDigitMode = value;
                OnPropertyChanged(nameof(CodeI25CheckDigitMode));
            }
        }

        /// <summary>
        /// Code93 has only length limits, and both default to 0 until filled from CodeTypeParams.
        /// </summary>
        private byte code93MinLen;
        private byte code93MaxLen;
        public byte Code93MinLen
        {
            get { return code93MinLen; }
            set
            {
                code93MinLen = value;
                OnPropertyChanged(nameof(Code93MinLen));
            }
        }
        public byte Code93MaxLen
        {
            get { return code93MaxLen; }
            set
            {
                code93MaxLen = value;
                OnPropertyChanged(nameof(Code93MaxLen));
            }
        }

        /// <summary>
        /// The Code128 maximum length is an int while the minimum is a byte, so the maximum here is
        /// not capped at 255.
        /// </summary>
        private byte code128MinLen;
        private int code128MaxLen;
        public byte Code128MinLen
        {
            get { return code128MinLen; }
            set
            {
                code128MinLen = value;
                OnPropertyChanged(nameof(Code128MinLen));
            }
        }
        public int Code128MaxLen
        {
            get { return code128MaxLen; }
            set
            {
                code128MaxLen = value;
                OnPropertyChanged(nameof(Code128MaxLen));
            }
        }




        /// <summary>
        /// Like Code128, the GS1128 maximum is an int and the minimum a byte. These map to the
        /// GS1_128 fields.
        /// </summary>
        private byte gS1128MinLen;
        private int gS1128MaxLen;
        public byte GS1128MinLen
        {
            get { return gS1128MinLen; }
            set
            {
                gS1128MinLen = value;
                OnPropertyChanged(nameof(GS1128MinLen));
            }
        }
        public int GS1128MaxLen
        {
            get { return gS1128MaxLen; }
            set
            {
                gS1128MaxLen = value;
                OnPropertyChanged(nameof(GS1128MaxLen));
            }
        }

        /// <summary>
        /// The UPCA, EAN13 and EAN8 "CheckDigitMode" properties all map to the check_digit_transmit
        /// fields of CodeTypeParams, not to a check_digit_mode field.
        /// </summary>
        private byte uPCACheckDigitMode;
        public byte UPCACheckDigitMode
        {
            get { return uPCACheckDigitMode; }
            set
            {
                uPCACheckDigitMode = value;
                OnPropertyChanged(nameof(UPCACheckDigitMode));
            }
        }
        private byte eAN13CheckDigitMode;
        /// <summary>
        /// Maps to the EAN13 isbn_no field.
        /// </summary>
        private byte eAN13ISBNOn;
        public byte EAN13CheckDigitMode
        {
            get { return eAN13CheckDigitMode; }
            set
            {
                eAN13CheckDigitMode = value;
                OnPropertyChanged(nameof(EAN13CheckDigitMode));
            }

        }
        public byte EAN13ISBNOn
        {
            get { return eAN13ISBNOn; }
            set
            {
                eAN13ISBNOn = value;
                OnPropertyChanged(nameof(EAN13ISBNOn));
            }

        }
        private byte eAN8CheckDigitMode;
        public byte EAN8CheckDigitMode
        {
            get { return eAN8CheckDigitMode; }
            set
            {
                eAN8CheckDigitMode = value;
                OnPropertyChanged(nameof(EAN8CheckDigitMode));
            }

        }
        #endregion

        #region 二维
        /// <summary>
        /// PDF417 and MicroPDF417 lengths are ushort. The MicroPDF417 properties are read from and
        /// written to the MACROPDF fields of CodeTypeParams.
        /// </summary>
        private ushort pDF417MinLen;
        private ushort pDF417MaxLen;
        private ushort microPDF417MinLen;
        private ushort microPDF417MaxLen;

        public ushort PDF417MinLen
        {
            get { return pDF417MinLen; }
            set
            {
                pDF417MinLen = value;
                OnPropertyChanged(nameof(PDF417MinLen));
            }
        }
        public ushort PDF417MaxLen
        {
            get { return pDF417MaxLen; }
            set
            {
                pDF417MaxLen = value;
                OnPropertyChanged(nameof(PDF417MaxLen));
            }
        }
        public ushort MicroPDF417MinLen
        {
            get { return microPDF417MinLen; }
            set
            {
                microPDF417MinLen = value;
                OnPropertyChanged(nameof(MicroPDF417MinLen));
            }
        }
        public ushort MicroPDF417MaxLen
        {
            get { return microPDF417MaxLen; }
            set
            {
                microPDF417MaxLen = value;
                OnPropertyChanged(nameof(MicroPDF417MaxLen));
            }
        }

        /// <summary>
        /// The QR symbol size is a byte and the QR lengths are ushort, matching the widths used by
        /// DM.
        /// </summary>
        private byte qRSymbolSize;
        private ushort qRMinLen;
        private ushort qRMaxLen;

        public byte QRSymbolSize
        {
            get { return qRSymbolSize; }
            set
            {
                qRSymbolSize = value;
                OnPropertyChanged(nameof(QRSymbolSize));
            }
        }
        public ushort QRMinLen
        {
            get { return qRMinLen; }
            set
            {
                qRMinLen = value;
                OnPropertyChanged(nameof(QRMinLen));
            }
        }
        public ushort QRMaxLen
        {
            get { return qRMaxLen; }
            set
            {
                qRMaxLen = value;
                OnPropertyChanged(nameof(QRMaxLen));
            }
        }

        #endregion

        /// <summary>
        /// Copies the values of every symbology from codeparms, not only those for codetype, so the
        /// view model holds all groups even though only one is written back. Each assignment goes
        /// through a property setter and raises PropertyChanged. Values are copied as they are,
        /// with no check that a minimum is not above its maximum.
        /// </summary>
        public ucCodeParamsViewModel(byte codetype, CodeTypeParams codeparms)
        {
            BarCodeType = new KeyValuePair<byte, string>(codetype, StaticResource.BarCodeType[codetype]);


            // DM first, then the linear codes, then PDF417, MicroPDF417 and QR. The order does not
            // matter because each assignment touches a separate field.
            DMMinLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_min_len;
            DMMaxLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_max_len;
            DMSymbolSize = codeparms.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_symbol_size;
            DMRectangleEnable = codeparms.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectangleEnable;
            DMDMP = codeparms.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_dpm_search;
            DMLowContrastEnable = codeparms.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_lowContrastEnable;

            CodebarMinLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_min_len;
            CodebarMaxLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_max_len;
            CodebarCheckDigitMode = codeparms.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_check_digit_mode;
            CodebarStartStop = codeparms.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_start_stop;

            Code39MinLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_min_len;
            Code39MaxLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_max_len;
            Code39CheckDigitMode = codeparms.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_check_digit_mode;
            Code39StartStop = codeparms.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_start_end_char;
            Code39FullAscii = codeparms.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_full_ascii_enabled;

            CodeI25CheckDigitMode = codeparms.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_check_digit_mode;
            CodeI25MaxLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_max_len;
            CodeI25MinLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_min_len;

            Code93MaxLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_max_len;
            Code93MinLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_min_len;

            // Code128MaxLen is an int, so the value from codeparms is stored without narrowing to
            // a byte.
            Code128MaxLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_max_len;
            Code128MinLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_min_len;


            GS1128MaxLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_max_len;
            GS1128MinLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_min_len;

            UPCACheckDigitMode = codeparms.CODE_RESTRICT_PARAM_RESTRICT_UPCA_PARAM_check_digit_transmit;

            EAN13CheckDigitMode = codeparms.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_check_digit_transmit;
            EAN13ISBNOn = codeparms.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_isbn_no;

            EAN8CheckDigitMode = codeparms.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_check_digit_transmit;

            PDF417MaxLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_max_len;
            PDF417MinLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_min_len;

            // MicroPDF417 takes its values from the MACROPDF fields.
            MicroPDF417MaxLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_max_len;
            MicroPDF417MinLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_min_len;
            QRMaxLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_max_len;
            QRMinLen = codeparms.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_min_len;
            QRSymbolSize = codeparms.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_symbolSize;
        }

        /// <summary>
        /// Compares the current key byte with character codes, so upper and lower case select
        /// different groups: 'i' is Code93 and 'I' GS1128, 'd' is EAN13 and 'D' EAN8, 'r' is PDF417
        /// and 'R' MicroPDF417. A key that matches no branch writes nothing. Fields of other groups
        /// in codeTypeParams keep whatever the caller put there.
        /// </summary>
        internal void GetCodeParamsFormUI(CodeTypeParams codeTypeParams)
        {
            if (barCodeType.Key == Convert.ToByte('a'))
            {
                // 'a' writes the four Codebar values, matching the key the parameterless
                // constructor selects.
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_min_len = CodebarMinLen;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_max_len = CodebarMaxLen;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_check_digit_mode = CodebarCheckDigitMode;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_CODABAR_PARAM_start_stop = CodebarStartStop;
            }

            else if (this.barCodeType.Key == Convert.ToByte('b'))
            {
                // This branch reads the backing fields rather than the properties; both hold the
                // same values.
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_min_len = code39MinLen;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_max_len = code39MaxLen;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_check_digit_mode = code39CheckDigitMode;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_start_end_char = code39StartStop;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_CODE39_PARAM_full_ascii_enabled = code39FullAscii;
            }
            else if (this.barCodeType.Key == Convert.ToByte('e'))
            {
                // 'e' writes the three I25 values.
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_check_digit_mode = CodeI25CheckDigitMode;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_max_len = CodeI25MaxLen;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_CODEI25_PARAM_min_len = CodeI25MinLen;
            }
            else if (this.barCodeType.Key == Convert.ToByte('i'))
            {
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_max_len = Code93MaxLen;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_CODE93_PARAM_min_len = Code93MinLen;
            }
            else if (this.barCodeType.Key == Convert.ToByte('j'))
            {
                // 'j' writes the Code128 lengths; the max length is carried as an int.
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_max_len = Code128MaxLen;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_CODE128_PARAM_min_len = Code128MinLen;
            }
           else if (this.barCodeType.Key == Convert.ToByte('I'))
            {
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_max_len = GS1128MaxLen;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_GS1_128_PARAM_min_len = GS1128MinLen;
            }
           else if (this.barCodeType.Key == Convert.ToByte('c'))
            {
                // 'c' writes only the UPCA check-digit value.
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_UPCA_PARAM_check_digit_transmit = UPCACheckDigitMode;
            }
           else if (this.barCodeType.Key == Convert.ToByte('d'))
            {
                // 'd' writes the EAN13 check-digit value and the isbn_no switch.
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_check_digit_transmit = EAN13CheckDigitMode;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_EAN13_PARAM_isbn_no = EAN13ISBNOn;
            }
           else if (this.barCodeType.Key == Convert.ToByte('D'))
            {
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_EAN8_PARAM_check_digit_transmit = EAN8CheckDigitMode;
            }
           else if (this.barCodeType.Key == Convert.ToByte('r'))
            {
                // 'r' writes the PDF417 lengths.
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_max_len = PDF417MaxLen;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_PDF417_PARAM_min_len = PDF417MinLen;
            }
           else if (this.barCodeType.Key == Convert.ToByte('R'))
            {
                // 'R' writes the MicroPDF417 lengths into the MACROPDF fields.
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_max_len = MicroPDF417MaxLen;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_MACROPDF_PARAM_min_len = MicroPDF417MinLen;
            }
           else if (this.barCodeType.Key == Convert.ToByte('s'))
            {
                // 's' writes the QR backing fields, with the symbol size sent along with both
                // lengths.
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_max_len = qRMaxLen;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_min_len = qRMinLen;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_QR_PARAM_symbolSize = qRSymbolSize;
            }
           else if (this.barCodeType.Key == Convert.ToByte('w'))
            {
                // 'w' writes all six DM values, including dpm_search from DMDMP.
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_min_len = dMMinLen;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_max_len = dMMaxLen;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_symbol_size = dMSymbolSize;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_dpm_search = dMDMP;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_lowContrastEnable = dMLowContrastEnable;
                codeTypeParams.CODE_RESTRICT_PARAM_RESTRICT_DM_PARAM_rectangleEnable = dMRectangleEnable;
            }

        }
    }
}
