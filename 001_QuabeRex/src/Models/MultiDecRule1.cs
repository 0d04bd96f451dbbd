/*
 * Wraps one sub-rule of the multi-barcode rule, with public fields that other code copies directly
 * and bindable properties for the view. Each criterion has an on/off byte. While that byte is off,
 * the property for the criterion's value reports a neutral result. The fields keep whatever was
 * stored unless a getter has overwritten them. The constructors build a rule from a device
 * structure, either as stored or with its rectangle flipped against the image size.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;
using System;

namespace QuabeRex.Models
{
    using static QuabeRex.Resource.StaticResource;
    public class MultiDecRule1:ObservableObject
    {

        /// <summary>
        /// These fields are public so MultiBarCodeRule can copy them without going through the
        /// gated getters, and the properties below give the bound view of the same storage.
        /// </summary>
        public byte smb_on;
        public byte smboslogy=0;

        public byte len_on;
        public uint length;

        public byte str_on;
        public string match_str;

        public byte pos_on;
        public UInt16 pos_x_start;
        public UInt16 pos_x_end;
        public UInt16 pos_y_start;
        public UInt16 pos_y_end;

        public byte sn_on;
        public string sn_str;

        public byte SmbOn { get => smb_on; set { smb_on = value;OnPropertyChanged("SmbOn");OnPropertyChanged("Smboslogy"); } }
        /// <summary>
        /// When smb_on is 0, the getter stores Convert.ToByte('a'), which is 97, in the field
        /// before returning it, so the earlier symbology is lost once the property is read in that
        /// state. Any nonzero smb_on returns the field unchanged.
        /// </summary>
        public byte Smboslogy
        {
            get
            {
                if(smb_on == 0)
                {
                    smboslogy = Convert.ToByte('a');
                }
                return smboslogy;
            }
            set
            {
                smboslogy = value;
                OnPropertyChanged("Smboslogy");
                OnPropertyChanged("DisSmboslogy");
            }
        }
        /// <summary>
        /// Looks up the _BarCodeType table from StaticResource. When smb_on is exactly 1 it uses
        /// the stored symbology as the index, and for every other smb_on value it uses the fixed
        /// index 0x11, which is 17.
        /// </summary>
        public string DisSmboslogy
        {
            get
            {
                if (smb_on == 1)
                {
                    return _BarCodeType[smboslogy];
                }
                else
                {
                    return _BarCodeType[Convert.ToByte('\u0011')];
                }
            }
        }

        public byte LenOn { get => len_on; set { len_on = value;OnPropertyChanged("LenOn");OnPropertyChanged("Length"); } }
        /// <summary>
        /// Reports 0 while len_on is 0 but leaves the field intact, so turning LenOn back on shows
        /// the old length again.
        /// </summary>
        public uint Length
        {
            get
            {
                if (len_on == 0)
                {
                    return 0;
                }
                else
                    return length;
            }
            set
            {
                length = value;
                OnPropertyChanged("Length");
            }
        }
        public byte StrOn { get => str_on; set { str_on = value; OnPropertyChanged("StrOn");OnPropertyChanged("MatchStr"); } }
        /// <summary>
        /// Any str_on above 0 shows the stored text, while 0 shows "" without clearing match_str.
        /// </summary>
        public string MatchStr
        {
            get
            {
                return str_on>0? match_str:"";
            }
            set
            {
                
                match_str = value;
                OnPropertyChanged("MatchStr");
            }
        }
        public byte PosOn
        {
            get => pos_on;
            set
            {
                pos_on = value;
                OnPropertyChanged("PosOn");
                OnPropertyChanged("PosXStart");
                OnPropertyChanged("PosXEnd");
                OnPropertyChanged("PosYStart");
                OnPropertyChanged("PosYEnd");
            }
        }
        /// <summary>
        /// Unlike Length, the four position getters set their field to zero when pos_on is 0. The
        /// first read with positioning off therefore erases the stored rectangle, and DisPlayPos,
        /// which reads the fields, then shows 0 as well.
        /// </summary>
        public ushort PosXStart
        {
            get
            {
                if (pos_on == 0) pos_x_start = 0;
                return pos_x_start;
            }
            set
            {
                pos_x_start = value;
                OnPropertyChanged("PosXStart");
                OnPropertyChanged("DisPlayPos");
            }
        }
        public ushort PosXEnd
        {
            get
            {
                if (pos_on == 0) pos_x_end = 0;
                return pos_x_end;
            }
            set
            {
                pos_x_end = value;
                OnPropertyChanged("PosXEnd");
                OnPropertyChanged("DisPlayPos");
            }
        }
        public ushort PosYStart
        {
            get
            {
                if (pos_on == 0) pos_y_start = 0;
                return pos_y_start;
            }
            set
            {
                pos_y_start = value;
                OnPropertyChanged("PosYStart");
                OnPropertyChanged("DisPlayPos");
            }
        }
        public ushort PosYEnd
        {
            get
            {
                if (pos_on == 0) pos_y_end = 0;
                return pos_y_end;
            }
            set
            {
                pos_y_end = value;
                OnPropertyChanged("PosYEnd");
                OnPropertyChanged("DisPlayPos");
            }
        }

        public byte SnOn { get => sn_on; set { sn_on = value;OnPropertyChanged("SnOn");OnPropertyChanged("SnStr"); } }
        public string SnStr
        {
            get
            {
                if(sn_on == 0)
                {
                    return "";
                }
                return sn_str;
            }
            set
            {
                sn_str = value;
                OnPropertyChanged("SnStr");
            }
        }

        /// <summary>
        /// Built from the fields and not the gated getters. For example, an x range of 980..1180
        /// and a y range of 20..220 give "980,1180,20,220".
        /// </summary>
        public string DisPlayPos
        {
            get
            {
                return $"{pos_x_start},{pos_x_end},{pos_y_start},{pos_y_end}";
            }
        }

        /// <summary>
        /// Copies the device coordinates exactly as stored, with no flip against the image size.
        /// </summary>
        public MultiDecRule1(Multi_BarCodeRule_MULTI_DEC_RULE1 mRULE1)
        {
            SmbOn = mRULE1.smb_on;
            Smboslogy = mRULE1.smboslogy;
            LenOn = mRULE1.len_on;
            Length = mRULE1.length;
            StrOn = mRULE1.str_on;
            MatchStr = mRULE1.match_str;
            PosOn = mRULE1.pos_on;
            PosXStart = mRULE1.pos_x_start;
            PosXEnd = mRULE1.pos_x_end;
            PosYStart = mRULE1.pos_y_start;
            PosYEnd = mRULE1.pos_y_end;
            SnOn = mRULE1.sn_on;
            SnStr = mRULE1.sn_str;
        }

        /// <summary>
        /// Flips the rectangle so that start = size - device end and end = size - device start. For
        /// example, height 720 with a device y range of 500..700 gives 20..220. A device value
        /// above the size makes the int negative, and the ushort cast wraps it.
        /// </summary>
        public MultiDecRule1(Multi_BarCodeRule_MULTI_DEC_RULE1 mRULE1,int width,int height)
        {
            SmbOn = mRULE1.smb_on;
            Smboslogy = mRULE1.smboslogy;
            LenOn = mRULE1.len_on;
            Length = mRULE1.length;
            StrOn = mRULE1.str_on;
            MatchStr = mRULE1.match_str;
            PosOn = mRULE1.pos_on;

            PosXStart = (ushort)(width - mRULE1.pos_x_end);
            PosXEnd = (ushort)(width - mRULE1.pos_x_start);
            PosYStart = (ushort)(height - mRULE1.pos_y_end);
            PosYEnd = (ushort)(height - mRULE1.pos_y_start);

            SnOn = mRULE1.sn_on;
            SnStr = mRULE1.sn_str;
        }

        /// <summary>
        /// Leaves every switch at 0 and sets both strings to "", so the fields hold no null text.
        /// </summary>
        public MultiDecRule1()
        {
            match_str = "";
            sn_str = "";
        }

    }
}
