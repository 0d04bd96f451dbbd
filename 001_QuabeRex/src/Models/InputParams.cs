/*
 * Holds the input, trigger and decode-timing settings as bindable properties. SetParams copies
 * them in from the configuration sections, and GetParams writes them back into a DeviceConfig.
 * Most values come from OperatorConfig. DecodeOverTime belongs to DefaultLibConfig, and the two
 * external-input enables are elements 0 and 1 of MultiConfig's extInputParams list. SetParams goes
 * through the property setters, so every binding refreshes. GetParams reads the backing fields.
 * Image turns the current values into a code string of section|number|value triples and returns
 * the image generated from it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Dornerix.MiraLin.Model;
using QuabeRex.ViewModels;
using System;
using System.Windows.Media;

namespace QuabeRex.Models
{
    public class InputParams: ObservableObject
    {
        private byte workMode;

        public byte WorkMode { get => workMode; set { workMode = value; OnPropertyChanged(nameof(WorkMode)); } }

        private ushort decodeDelayTime;

        /// <summary>
        /// Read from and written to operatorLib.DECODER_PARAM_decodeDelayTime.
        /// </summary>
        public ushort DecodeDelayTime { get => decodeDelayTime; set { decodeDelayTime = value; OnPropertyChanged(nameof(DecodeDelayTime)); } }
        private ushort decodeOverTime;

        /// <summary>
        /// Unlike its neighbours, this one is stored in defaultLib.DECODER_PARAM_decodeOverTime
        /// rather than in operatorLib.
        /// </summary>
        public ushort DecodeOverTime { get => decodeOverTime; set { decodeOverTime = value; OnPropertyChanged(nameof(DecodeOverTime)); } }

        private uint sameCodeDecode;

        /// <summary>
        /// Maps to operatorLib.DECODER_PARAM_decode_same_interval.
        /// </summary>
        public uint SameCodeDecode { get => sameCodeDecode; set { sameCodeDecode = value; OnPropertyChanged(nameof(SameCodeDecode)); } }

        private ushort trigDelayTime;

        public ushort TrigDelayTime { get => trigDelayTime; set { trigDelayTime = value; OnPropertyChanged(nameof(TrigDelayTime)); } }

        private uint readOverTime;

        /// <summary>
        /// Maps to operatorLib.INPUT_PARAM_trigDecFailTimeout.
        /// </summary>
        public uint ReadOverTime { get => readOverTime; set { readOverTime = value; OnPropertyChanged(nameof(ReadOverTime)); } }

        private ushort trigCancelDelayTime;

        public ushort TrigCancelDelayTime { get => trigCancelDelayTime; set { trigCancelDelayTime = value; OnPropertyChanged(nameof(TrigCancelDelayTime)); } }

        private byte onceReadNum;

        /// <summary>
        /// Maps to operatorLib.INPUT_PARAM_burstCaptureNum. IntervalTime below maps to
        /// INPUT_PARAM_burstIntervalTime.
        /// </summary>
        public byte OnceReadNum { get => onceReadNum; set { onceReadNum = value; OnPropertyChanged(nameof(OnceReadNum)); } }

        private ushort intervalTime;

        public ushort IntervalTime { get => intervalTime; set { intervalTime = value; OnPropertyChanged(nameof(IntervalTime)); } }

        private String trigString;

        /// <summary>
        /// Also raises TrigHexString's change, because that property is computed from this field on
        /// every read.
        /// </summary>
        public string TrigString { get => trigString; set { trigString = value; OnPropertyChanged(nameof(TrigString)); OnPropertyChanged(nameof(TrigHexString)); } }

        /// <summary>
        /// TrigString 的十六进制形式
        /// </summary>
        public string TrigHexString { get => HexText.ToHex(trigString); set => TrigString = HexText.FromHex(value); }

        private String closeTrigString;

        /// <summary>
        /// Also raises CloseTrigHexString's change for the same reason as TrigString.
        /// </summary>
        public string CloseTrigString { get => closeTrigString; set { closeTrigString = value; OnPropertyChanged(nameof(CloseTrigString)); OnPropertyChanged(nameof(CloseTrigHexString)); } }

        /// <summary>
        /// CloseTrigString 的十六进制形式
        /// </summary>
        public string CloseTrigHexString { get => HexText.ToHex(closeTrigString); set => CloseTrigString = HexText.FromHex(value); }

        private String decReplyString;

        /// <summary>
        /// Also raises DecReplyHexString's change, so the hex view stays in step with the text.
        /// </summary>
        public string DecReplyString { get => decReplyString; set { decReplyString = value; OnPropertyChanged(nameof(DecReplyString)); OnPropertyChanged(nameof(DecReplyHexString)); } }

        /// <summary>
        /// DecReplyString 的十六进制形式
        /// </summary>
        public string DecReplyHexString { get => HexText.ToHex(decReplyString); set => DecReplyString = HexText.FromHex(value); }

        private byte decReplyEnable;

        public byte DecReplyEnable { get => decReplyEnable; set { decReplyEnable = value; OnPropertyChanged(nameof(DecReplyEnable)); } }

        private byte repeatMaskEnable;

        public byte RepeatMaskEnable { get => repeatMaskEnable; set { repeatMaskEnable = value; OnPropertyChanged(nameof(RepeatMaskEnable)); } }

        private ushort jitterDelayTime;

        public ushort JitterDelayTime { get => jitterDelayTime; set { jitterDelayTime = value; OnPropertyChanged(nameof(JitterDelayTime)); } }

        private ushort aimDelayTime;

        public ushort AimDelayTime { get => aimDelayTime; set { aimDelayTime = value; OnPropertyChanged(nameof(AimDelayTime)); } }

        private byte tuneBtnEnable;

        public byte TuneBtnEnable { get => tuneBtnEnable; set { tuneBtnEnable = value; OnPropertyChanged(nameof(TuneBtnEnable)); } }

        private byte extInput1Enable;

        /// <summary>
        /// Both external-input enables live in multiLib.inputParam_extInputParams. This list must
        /// hold at least two elements for SetParams and GetParams to index [0] and [1].
        /// </summary>
        public byte ExtInput1Enable { get => extInput1Enable; set { extInput1Enable = value; OnPropertyChanged(nameof(ExtInput1Enable)); } }

        private byte extInput2Enable;

        public byte ExtInput2Enable { get => extInput2Enable; set { extInput2Enable = value; OnPropertyChanged(nameof(ExtInput2Enable)); } }

        private byte irqTrigMode;

        public byte IrqTrigMode { get => irqTrigMode; set { irqTrigMode = value; OnPropertyChanged(nameof(IrqTrigMode)); } }

        private ushort handFreeTime;

        public ushort HandFreeTime { get => handFreeTime; set { handFreeTime = value; OnPropertyChanged(nameof(HandFreeTime)); } }

        private byte repeatMaskNum;

        public byte RepeatMaskNum { get => repeatMaskNum; set { repeatMaskNum = value; OnPropertyChanged(nameof(RepeatMaskNum)); } }

        private uint burstTriNum;

        [Obsolete]
        public uint BurstTriNum { get => burstTriNum; set { burstTriNum = value; OnPropertyChanged(nameof(BurstTriNum)); } }

        private byte retOk;

        public byte RetOk { get => retOk; set { retOk = value; OnPropertyChanged(nameof(RetOk)); } }

        private byte retNg;

        public byte RetNg { get => retNg; set { retNg = value; OnPropertyChanged(nameof(RetNg)); } }

        private byte mulitCodeLimit;
        [Obsolete]
        public byte MulitCodeLimit { get => mulitCodeLimit; set { mulitCodeLimit = value; OnPropertyChanged(nameof(MulitCodeLimit)); } }

        private byte multiCodeNum;

        [Obsolete]
        public byte MultiCodeNum { get => multiCodeNum; set { multiCodeNum = value; OnPropertyChanged(nameof(MultiCodeNum)); } }

        private byte induction_SenstiveEnable;
        public byte Induction_SenstiveEnable { get => induction_SenstiveEnable; set { induction_SenstiveEnable = value; OnPropertyChanged(nameof(Induction_SenstiveEnable)); } }

        private byte induction_Senstive;
        public byte Induction_Senstive { get => induction_Senstive; set { induction_Senstive = value; OnPropertyChanged(nameof(Induction_Senstive)); } }

        private byte dataKeepTimeoutEnable;

        public byte DataKeepTimeoutEnable { get => dataKeepTimeoutEnable; set { dataKeepTimeoutEnable = value; OnPropertyChanged(nameof(DataKeepTimeoutEnable)); } }

        private uint dataKeepTimeout;

        public uint DataKeepTimeout { get => dataKeepTimeout; set { dataKeepTimeout = value; OnPropertyChanged(nameof(DataKeepTimeout)); } }

        private byte aeAfEnable;

        public byte AeAfEnable { get => aeAfEnable; set { aeAfEnable = value; OnPropertyChanged(nameof(AeAfEnable)); } }

        private uint aeAfCycle;

        /// <summary>
        /// Reads below 300 are raised to 300: a stored 100 reads as 300. GetParams writes the raw
        /// field, so the configuration gets 100 back unchanged.
        /// </summary>
        public uint AeAfCycle { get => aeAfCycle<300? 300: aeAfCycle; set { aeAfCycle = value; OnPropertyChanged(nameof(AeAfCycle)); } }

        private ushort outPutDelay;

        public ushort OutPutDelay { get => outPutDelay; set { outPutDelay = value; OnPropertyChanged(nameof(OutPutDelay)); } }

        /// <summary>
        /// Assigns through the property setters so each change notification fires. The order
        /// matters only for AeAfCycle, which is stored raw here and clamped only on read.
        /// </summary>
        public void SetParams(OperatorConfig oc, DefaultLibConfig defc, MultiConfig mc)
        {
            this.WorkMode = oc.INPUT_PARAM_workMode;
            this.TrigString = oc.INPUT_PARAM_trigString;
            this.CloseTrigString = oc.INPUT_PARAM_closeTrigString;
            this.DecReplyString = oc.INPUT_PARAM_decReplyString;
            this.DecodeDelayTime = oc.DECODER_PARAM_decodeDelayTime;
            this.DecodeOverTime = defc.DECODER_PARAM_decodeOverTime;
            this.SameCodeDecode = oc.DECODER_PARAM_decode_same_interval;
            this.TrigDelayTime = oc.INPUT_PARAM_trigDelayTime;
            this.ReadOverTime = oc.INPUT_PARAM_trigDecFailTimeout;
            this.TrigCancelDelayTime = oc.INPUT_PARAM_trigCancelDelayTime;
            this.OnceReadNum = oc.INPUT_PARAM_burstCaptureNum;
            this.IntervalTime = oc.INPUT_PARAM_burstIntervalTime;
            this.DecReplyEnable = oc.INPUT_PARAM_decReplyEnable;
            this.RepeatMaskEnable = oc.INPUT_PARAM_repeatMaskEnable;
            this.JitterDelayTime = oc.INPUT_PARAM_jitterDelayTime;
            this.AimDelayTime = oc.INPUT_PARAM_aimDelayTime;
            this.TuneBtnEnable = oc.INPUT_PARAM_tuneBtnEnable;
            this.ExtInput1Enable = mc.inputParam_extInputParams[0].extInputEnable;
            this.ExtInput2Enable = mc.inputParam_extInputParams[1].extInputEnable;
            this.IrqTrigMode = oc.INPUT_PARAM_irqTrigMode;
            this.HandFreeTime = oc.INPUT_PARAM_handFreeTime;
            this.RepeatMaskNum = oc.INPUT_PARAM_repeatMaskNum;
            this.RetOk = oc.INPUT_PARAM_retOk;
            this.RetNg = oc.INPUT_PARAM_retNg;
            this.Induction_SenstiveEnable = oc.INPUT_PARAM_induction_SenstiveEnable;
            this.Induction_Senstive = oc.INPUT_PARAM_induction_Senstive;
            this.DataKeepTimeoutEnable = oc.INPUT_PARAM_dataKeepTimeoutEnable;
            this.DataKeepTimeout = oc.INPUT_PARAM_dataKeepTimeout;
            this.AeAfCycle =oc.AfAeCycle;
            this.AeAfEnable = oc.AfAeEnable;
            this.OutPutDelay = oc.DataFormatter_OutPutDelay;
        }

        /// <summary>
        /// Reads the backing fields, not the properties, so clamped or hex views never reach the
        /// configuration. It writes into three sections of dc: operatorLib, defaultLib and
        /// multiLib.
        /// </summary>
        public void GetParams(ref DeviceConfig dc)
        {
            dc.operatorLib.INPUT_PARAM_workMode = this.workMode;
            dc.operatorLib.INPUT_PARAM_trigString = this.trigString;
            dc.operatorLib.INPUT_PARAM_closeTrigString = this.closeTrigString;
            dc.operatorLib.INPUT_PARAM_decReplyString = this.decReplyString;
            dc.operatorLib.DECODER_PARAM_decodeDelayTime = this.decodeDelayTime;
            dc.defaultLib.DECODER_PARAM_decodeOverTime = this.decodeOverTime;
            dc.operatorLib.DECODER_PARAM_decode_same_interval = this.sameCodeDecode;
            dc.operatorLib.INPUT_PARAM_trigDelayTime = this.trigDelayTime;
            dc.operatorLib.INPUT_PARAM_trigDecFailTimeout = this.readOverTime;
            dc.operatorLib.INPUT_PARAM_trigCancelDelayTime = this.trigCancelDelayTime;
            dc.operatorLib.INPUT_PARAM_burstCaptureNum = this.onceReadNum;
            dc.operatorLib.INPUT_PARAM_burstIntervalTime = this.intervalTime;
            dc.operatorLib.INPUT_PARAM_decReplyEnable = this.decReplyEnable;
            dc.operatorLib.INPUT_PARAM_repeatMaskEnable = this.repeatMaskEnable;
            dc.operatorLib.INPUT_PARAM_jitterDelayTime = this.jitterDelayTime;
            dc.operatorLib.INPUT_PARAM_aimDelayTime = this.aimDelayTime;
            dc.operatorLib.INPUT_PARAM_tuneBtnEnable = this.tuneBtnEnable;
            dc.multiLib.inputParam_extInputParams[0].extInputEnable = this.extInput1Enable;
            dc.multiLib.inputParam_extInputParams[1].extInputEnable = this.extInput2Enable;
            dc.operatorLib.INPUT_PARAM_irqTrigMode = this.irqTrigMode;
            dc.operatorLib.INPUT_PARAM_handFreeTime = this.handFreeTime;
            dc.operatorLib.INPUT_PARAM_repeatMaskNum = this.repeatMaskNum;
            dc.operatorLib.INPUT_PARAM_retOk = this.retOk;
            dc.operatorLib.INPUT_PARAM_retNg = this.retNg;
            dc.operatorLib.INPUT_PARAM_induction_SenstiveEnable = this.induction_SenstiveEnable;
            dc.operatorLib.INPUT_PARAM_induction_Senstive = this.induction_Senstive;
            dc.operatorLib.INPUT_PARAM_dataKeepTimeoutEnable = this.dataKeepTimeoutEnable;
            dc.operatorLib.INPUT_PARAM_dataKeepTimeout = this.dataKeepTimeout;
            dc.operatorLib.AfAeCycle = this.aeAfCycle;
            dc.operatorLib.AfAeEnable = this.aeAfEnable;
            dc.operatorLib.DataFormatter_OutPutDelay = this.outPutDelay;
        }

        /// <summary>
        /// Each read builds a new GenCodeViewModel from the current values and returns its Image,
        /// so nothing is cached between reads.
        /// </summary>
        public ImageSource Image 
        {
            get
            {
                // Each entry is a section letter, a three-digit number and the value, in the same
                // prefix-and-number form as the keys GetParamsList builds. String values such as
                // TrigString are inserted as plain text, not hex. AeAfCycle goes in through its
                // getter, so the clamped value is used here.
                GenCodeViewModel gen = new GenCodeViewModel($"S|150|{this.WorkMode}|S|000|{this.DecodeDelayTime}|S|157|{this.RepeatMaskEnable}|S|168|{this.DataKeepTimeoutEnable}" +
                    $"|S|169|{this.DataKeepTimeout}|S|020|{this.SameCodeDecode}|S|163|{this.RepeatMaskNum}" +
                    $"|S|166|{this.Induction_SenstiveEnable}|S|167|{this.Induction_Senstive}|S|162|{this.HandFreeTime}" +
                    $"|S|154|{this.OnceReadNum}|S|155|{this.IntervalTime}|D|500|{this.DecodeOverTime}" +
                    $"|S|170|{this.TrigString}|S|171|{this.CloseTrigString}|S|156|{this.DecReplyEnable}|S|172|{this.DecReplyString}" +
                    $"|S|301|{this.OutPutDelay}|S|173|{this.AeAfEnable}|S|174|{this.AeAfCycle}" );
                return gen.Image;
            }
        }
    }
}
