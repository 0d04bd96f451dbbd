/*
 * Defines the full set of scanner operating parameters as one flat object that Newtonsoft.Json
 * reads and writes under three-digit string keys rather than property names, so the key, not the
 * C# name, is the stored identity of each setting. Keys fall into blocks: 000–117 general, 150–182
 * input and triggering, 230–306 output, 350–361 multi-barcode, 400–401 data editing, 420–424
 * matching, 430 scripting, 450–457 multi-code extras and 470–480 preview and saved images. Most
 * properties up to key 356 carry a ParamInfo attribute giving minimum, maximum, default and
 * description as strings, sometimes followed by version strings; most after it carry none. The
 * class adds no logic of its own, and construction only passes a symbol to
 * BaseConfig<OperatorConfig>.
 */
using Newtonsoft.Json;
using System;

namespace Dornerix.MiraLin.Model
{
    /// <summary>
    /// Every setting is an auto-property, so no setter checks the ranges written in ParamInfo. A
    /// value is limited only by its C# type: byte 0–255, ushort 0–65535, uint up to 4294967295.
    /// </summary>
    [Serializable]
    public class OperatorConfig : BaseConfig<OperatorConfig>
    {
        /// <summary>
        /// Hands paramsSymbol to the base constructor and assigns no property here, so every number
        /// starts at zero and every string at null until set or deserialized.
        /// </summary>
        public OperatorConfig(string paramsSymbol) : base(paramsSymbol) {}

        /// <summary>
        /// Fixes the symbol to "S". Newtonsoft.Json uses a public parameterless constructor when
        /// one exists, so objects it deserializes from JSON go through this one and get "S".
        /// </summary>
        public OperatorConfig() : base("S") { }

        #region 公共参数

        /// <summary>
        /// 读码成功间隔时间 单位ms
        /// </summary>
        [JsonProperty(PropertyName = "000")]
        [ParamInfo("0", "30000", "0", "读码成功间隔时间 单位ms")]
        public ushort DECODER_PARAM_decodeDelayTime { get; set; }

        /// <summary>
        /// 相同条码读取间隔时间设置 单位ms
        /// </summary>
        [JsonProperty(PropertyName = "020")]
        [ParamInfo("0", "300000", "100", "相同条码读取间隔时间设置 单位ms")]
        public uint DECODER_PARAM_decode_same_interval { get; set; }
      
        /// <summary>
        /// 预览输出预处理后的图像
        /// </summary>
        [JsonProperty(PropertyName = "021")]
        [ParamInfo("0", "1", "0", "预览输出预处理后的图像")]
        public byte OutputImageWithPreprocess { get; set; }
     
        /// <summary>
        /// 工作相机
        /// 0：自动
        /// 1：前置
        /// 2：后置
        /// </summary>
        [JsonProperty(PropertyName = "024")]
        [ParamInfo("0", "2", "0", "工作相机,0自动,1,2表示固定相机")]
        public byte CameraIndex { get; set; }

      
        /// <summary>
        /// 校准用 焦距值
        /// </summary>
        [JsonProperty(PropertyName = "060")]
        [ParamInfo("0", "1", "0", "校准用 焦距值")]
        public ushort IMAGE_PARAM_stFocalDac { get; set; }

        /// <summary>
        /// 扫描声音使能 0无声 1有声
        /// </summary>
        [JsonProperty(PropertyName = "100")]
        [ParamInfo("0", "1", "1", "扫描声音使能")]
        public byte GENERAL_PARAM_audioEnable { get; set; }

        /// <summary>
        /// 上电提示音开关
        /// </summary>
        [JsonProperty(PropertyName = "101")]
        [ParamInfo("0", "1", "1", "上电提示音开关")]
        public byte GENERAL_PARAM_audioPowerEnable { get; set; }

        /// <summary>
        /// 蜂鸣器音量 1~3 声音由轻到重
        /// </summary>
        [JsonProperty(PropertyName = "102")]
        [ParamInfo("1", "3", "3", "蜂鸣器音量")]
        public byte GENERAL_PARAM_BUZZER_SETTING_power { get; set; }

        /// <summary>
        /// 蜂鸣器音调 1~3 声音由低到高
        /// </summary>
        [JsonProperty(PropertyName = "103")]
        [ParamInfo("1", "3", "3", "蜂鸣器音调")]
        public byte GENERAL_PARAM_BUZZER_SETTING_freq { get; set; }

        /// <summary>
        /// 蜂鸣器声音长度 1~3 蜂鸣声由短到长
        /// </summary>
        [JsonProperty(PropertyName = "104")]
        [ParamInfo("1", "3", "3", "蜂鸣器声音长度")]
        public byte GENERAL_PARAM_BUZZER_SETTING_time_len { get; set; }
        
        /// <summary>
        /// 内部补光灯使能 0关闭 1开启
        /// </summary>
        [JsonProperty(PropertyName = "105")]
        [ParamInfo("0", "1", "1", "内部补光灯使能")]
        public byte GENERAL_PARAM_inerFillLightEnable { get; set; }

        /// <summary>
        /// 外部补光灯使能 0关闭 1开启
        /// </summary>
        [JsonProperty(PropertyName = "106")]
        [ParamInfo("0", "1", "0", "外部补光灯使能")]
        public byte GENERAL_PARAM_extFillLightEnable { get; set; }

        /// <summary>
        /// AIM激光开关 0关闭 1开启
        /// </summary>
        [JsonProperty(PropertyName = "107")]
        [ParamInfo("0", "1", "1", "AIM激光开关")]
        public byte GENERAL_PARAM_aimerEnable { get; set; }
        /// <summary>
        /// log输出方式 0 无  1 调试串口 2 日志  3 rs232 
        /// </summary>
        [JsonProperty(PropertyName = "115")]
        [ParamInfo("0", "3", "0", "log输出方式 0 无  1 调试串口 2 日志  3 rs232")]
        public byte GENERAL_PARAM_debugWay { get; set; }

        /// <summary>
        /// 成功指示灯闪烁次数
        /// </summary>
        [JsonProperty(PropertyName = "116")]
        [ParamInfo("1", "3", "1", "成功指示灯闪烁次数")]
        public byte GENERAL_PARAM_ok_num { get; set; }

        /// <summary>
        /// 失败指示灯闪烁次数
        /// </summary>
        [JsonProperty(PropertyName = "117")]
        [ParamInfo("1", "3", "1", "失败指示灯闪烁次数")]
        public byte GENERAL_PARAM_fail_num { get; set; }

        #endregion

        #region 输入部分参数

        /// <summary>
        /// 工作模式 1 单次 2常亮 3 burst 4 感应
        /// </summary>
        [JsonProperty(PropertyName = "150")]
        [ParamInfo("1", "4", "1", "工作模式 1 单次 2常亮 3 burst 4 感应")]
        public byte INPUT_PARAM_workMode { get; set; }
        /// <summary>
        /// 触发延迟开始扫描时间 单位ms
        /// </summary>
        [JsonProperty(PropertyName = "151")]
        [ParamInfo("0", "5000", "0", "触发延迟时间 单位ms")]
        public ushort INPUT_PARAM_trigDelayTime { get; set; }

        /// <summary>
        /// 触发读码失败超时时间 单位ms
        /// </summary>
        [JsonProperty(PropertyName = "152")]
        [ParamInfo("0", "1800000", "30000", "触发读码失败超时时间 单位ms")]
        public uint INPUT_PARAM_trigDecFailTimeout { get; set; }

        /// <summary>
        /// 按键松手延迟关闭时间 单位ms
        /// </summary>
        [JsonProperty(PropertyName = "153")]
        [ParamInfo("0", "5000", "100", "触发取消延迟时间 单位ms")]
        public ushort INPUT_PARAM_trigCancelDelayTime { get; set; }

        /// <summary>
        /// Burst 取图个数
        /// </summary>
        [JsonProperty(PropertyName = "154")]
        [ParamInfo("1", "36", "2", "Burst模式取图个数")]
        public byte INPUT_PARAM_burstCaptureNum { get; set; }

        /// <summary>
        /// Burst连续取图间隔时间 单位ms
        /// </summary>
        [JsonProperty(PropertyName = "155")]
        [ParamInfo("1", "255", "18", "Burst模式取图间隔时间")]
        public ushort INPUT_PARAM_burstIntervalTime { get; set; }

        /// <summary>
        /// 读取失败字符反馈开关 0 关闭 1有
        /// </summary>
        [JsonProperty(PropertyName = "156")]
        [ParamInfo("0", "1", "0", "读取失败字符反馈开关")]
        public byte INPUT_PARAM_decReplyEnable { get; set; }

        /// <summary>
        /// 重复条码屏蔽开关 0关闭 1开启
        /// </summary>
        [JsonProperty(PropertyName = "157")]
        [ParamInfo("0", "1", "0", "重复条码屏蔽功能")]
        public byte INPUT_PARAM_repeatMaskEnable { get; set; }

        /// <summary>
        /// 开关量防抖动触发延时 单位ms
        /// </summary>
        [JsonProperty(PropertyName = "158")]
        [ParamInfo("0", "50", "50", "防抖动触发延时 单位ms")]
        public ushort INPUT_PARAM_jitterDelayTime { get; set; }

        /// <summary>
        /// 瞄准光触发延迟时间 单位ms
        /// </summary>
        [JsonProperty(PropertyName = "159")]
        [ParamInfo("0", "5000", "0", "瞄准光延迟 单位ms")]
        public ushort INPUT_PARAM_aimDelayTime { get; set; }

        /// <summary>
        /// tune按键开关 0关闭 1开启
        /// </summary>
        [JsonProperty(PropertyName = "160")]
        [ParamInfo("0", "1", "1", "tune按键开关")]
        public byte INPUT_PARAM_tuneBtnEnable { get; set; }

        /// <summary>
        /// 外部干接点电平触发方式
        /// 0、禁用 1、下降沿 2、上升沿 3、双边沿
        /// 4、低电平触发 5、高电平触发
        /// </summary>
        [JsonProperty(PropertyName = "161")]
        [ParamInfo("0", "5", "1", "电平触发方式  0禁用 1下降沿 2上升沿 3双边沿 4低电平触发 5高电平触发")]
        public byte INPUT_PARAM_irqTrigMode { get; set; }


        /// <summary>
        /// 自动切换超时时间
        /// 手动自动模式，手动触发后转自动常亮模式，达到超时时间自动回自动模式，需按键退回
        /// </summary>
        [JsonProperty(PropertyName = "162")]
        [ParamInfo("0", "5000", "5000", "手动自动切常亮超时时间 单位ms")]
        public ushort INPUT_PARAM_handFreeTime { get; set; }

        /// <summary>
        /// 重复条码屏蔽缓存个数
        /// </summary>
        [JsonProperty(PropertyName = "163")]
        [ParamInfo("1", "64", "32", "重复条码屏蔽缓存个数")]
        public byte INPUT_PARAM_repeatMaskNum { get; set; }

        /// <summary>
        /// 读码成功指示灯开关 0关闭 1开启
        /// </summary>
        [JsonProperty(PropertyName = "164")]
        [ParamInfo("0", "1", "1", "读码成功指示灯开关")]
        public byte INPUT_PARAM_retOk { get; set; }

        /// <summary>
        /// 读码失败指示灯开关 0关闭 1开启
        /// </summary>
        [JsonProperty(PropertyName = "165")]
        [ParamInfo("0", "1", "1", "读码失败指示灯开关")]
        public byte INPUT_PARAM_retNg { get; set; }

        /// <summary>
        /// 感应LED开关
        /// </summary>
        [JsonProperty(PropertyName = "166")]
        [ParamInfo("0", "1", "0", "感应LED开关")]
        public byte INPUT_PARAM_induction_SenstiveEnable { get; set; }

        /// <summary>
        /// 感应灵敏度  大于此值时表示感应
        /// </summary>
        [JsonProperty(PropertyName = "167")]
        [ParamInfo("0", "10", "1", "感应灵敏度")]
        public byte INPUT_PARAM_induction_Senstive { get; set; }

        /// <summary>
        /// 常亮模式下,多条码存储超时开关
        /// </summary>
        [JsonProperty(PropertyName = "168")]
        [ParamInfo("0", "1", "0", "常亮模式下,多条码存储超时开关")]
        public byte INPUT_PARAM_dataKeepTimeoutEnable { get; set; }

        /// <summary>
        /// 常亮模式下,多条码存储超时时间 
        /// </summary>
        [JsonProperty(PropertyName = "169")]
        [ParamInfo("100", "5000", "3000", "多条码存储超时时间 单位ms")]
        public uint INPUT_PARAM_dataKeepTimeout { get; set; }
        /// <summary>
        /// 触发指令字符串
        /// </summary>
        [JsonProperty(PropertyName = "170")]
        [ParamInfo("0~16位字符串", "0~16位字符串", "TON", "触发指令")]
        public string INPUT_PARAM_trigString { get; set; }

        /// <summary>
        /// 关闭触发指令字符串
        /// </summary>
        [JsonProperty(PropertyName = "171")]
        [ParamInfo("0~16位字符串", "0~16位字符串", "TOFF", "关闭触发指令")]
        public string INPUT_PARAM_closeTrigString { get; set; }

        /// <summary>
        /// 自定义读取失败反馈字符
        /// </summary>
        [JsonProperty(PropertyName = "172")]
        [ParamInfo("0~16位字符串", "0~16位字符串", "NR", "自定义读取失败反馈字符")]
        public string INPUT_PARAM_decReplyString { get; set; }

        /// <summary>
        /// 自动调焦曝光 0关闭 1开启
        /// </summary>
        [JsonProperty(PropertyName = "173")]
        [ParamInfo("0", "1", "0", "自动调焦曝光开关")]
        public byte AfAeEnable { get; set; }

        /// <summary>
        /// 自动调焦曝光周期
        /// </summary>
        [JsonProperty(PropertyName = "174")]
        [ParamInfo("0", "1", "0", "自动调焦曝光周期(帧) 单位ms")]
        public uint AfAeCycle { get; set; }

        /// <summary>
        /// 握手字符,读取优先级高于触发
        /// </summary>
        [JsonProperty(PropertyName = "175")]
        [ParamInfo("", "", "", "握手字符")]
        public string INPUT_PARAM_customSYN { get; set; }

        /// <summary>
        /// 反馈字符
        /// </summary>
        [JsonProperty(PropertyName = "176")]
        [ParamInfo("", "", "", "反馈字符")]
        public string INPUT_PARAM_customACK { get; set; }

        /// <summary>
        /// 心跳开关
        /// </summary>
        [JsonProperty(PropertyName = "177")]
        [ParamInfo("", "", "", "心跳开关", "V04.00.10", "", "", "", "V00.00.10", "", "", "")]
        public byte INPUT_PARAM_heartEnable { get; set; }

        /// <summary>
        /// 心跳周期(ms)
        /// </summary>
        [JsonProperty(PropertyName = "178")]
        [ParamInfo("", "", "", "心跳周期(ms)", "V04.00.10", "", "", "", "V00.00.10", "", "", "")]
        public int INPUT_PARAM_heartTime { get; set; }

        /// <summary>
        /// 心跳
        /// </summary>
        [JsonProperty(PropertyName = "179")]
        [ParamInfo("", "", "", "心跳内容", "V04.00.10", "", "", "", "V00.00.10", "", "", "")]
        public string INPUT_PARAM_heartString { get; set; }

        /// <summary>
        /// TOF触发开关
        /// </summary>
        [JsonProperty(PropertyName = "180")]
        [ParamInfo("0", "1", "0", "TOF触发开关", "", "", "", "", "", "", "", "")]
        public byte TOFTrigerEnable { get; set; }

        /// <summary>
        /// 距离识别下限
        /// </summary>
        [JsonProperty(PropertyName = "181")]
        [ParamInfo("25", "1000", "25", "TOF触发最小距离", "", "", "", "", "", "", "", "")]
        public int TOFTrigerMinLength { get; set; }

        /// <summary>
        /// 距离识别上限
        /// </summary>
        [JsonProperty(PropertyName = "182")]
        [ParamInfo("25", "1000", "1000", "TOF触发最大距离", "", "", "", "", "", "", "", "")]
        public int TOFTrigerMaxLength { get; set; }

        #endregion

        #region 输出部分参数

        /// <summary>
        /// 外部输出高/低有效
        /// </summary>
        [JsonProperty(PropertyName = "230")]
        [ParamInfo("0", "1", "0", "外部输出高/低有效 0高电平/1低电平 ")]
        public byte OUTPUT_PARAM2_OutPutEnable { get; set; }

        /// <summary>
        /// 干接点极性 0常闭/1常开
        /// </summary>
        [JsonProperty(PropertyName = "240")]
        [ParamInfo("0", "1", "0", "干接点极性  0常闭/1常开")]
        public byte OUTPUT_PARAM2_dry_polarity { get; set; }

        /// <summary>
        /// 条码数据输出方式选择
        /// 2:网络 3:RS232  4:RS485 5.HID(键盘模式) 6.虚拟串口 7.调试终端 8 网络客户端
        /// </summary>
        [JsonProperty(PropertyName = "300")]
        [ParamInfo("2", "8", "3", "条码输出方式选择 2:网络(tcp-server)/3:RS232/4:RS485/5:usbhid/6:usbserial/7调试终端/8tcp-client")]
        public byte DataFormatter_transway { get; set; }

        /// <summary>
        /// 条码输出延时 单位ms
        /// </summary>
        [JsonProperty(PropertyName = "301")]
        [ParamInfo("0", "10000", "0", "条码输出延时 单位ms")]
        public ushort DataFormatter_OutPutDelay { get; set; }

        /// <summary>
        /// 控制字符输出 0禁用 1启用
        /// </summary>
        [JsonProperty(PropertyName = "302")]
        [ParamInfo("0", "1", "0", "控制字符输出,启用后使用字符串替换控制字符")]
        public byte DataFormatter_controlCharacter { get; set; }

        /// <summary>
        /// 大小写转换 0不转换 1小写 2大写
        /// </summary>
        [JsonProperty(PropertyName = "303")]
        [ParamInfo("0", "2", "0", "大小写转换 0不转换/1小写/2大写")]
        public byte DataFormatter_IsCap { get; set; }

        /// <summary>
        /// 回车换行开关 0关闭 1:回车 2:回车换行 
        /// </summary>
        [JsonProperty(PropertyName = "304")]
        [ParamInfo("0", "3", "2", "回车换行开关 0关/1回车/2回车换行/3TAB")]
        public byte DataFormatter_enterEnable { get; set; }

        /// <summary>
        /// 数据输出tcp服务网络端口号
        /// </summary> 
        [JsonProperty(PropertyName = "305")]
        [ParamInfo("1024", "65535", "", "数据输出tcp服务网络端口号")]
        public ushort tcpserviceport { get; set; }

        /// <summary>
        /// 数据输出辅助端口方式选择
        /// </summary>
        [JsonProperty(PropertyName = "306")]
        [ParamInfo("0", "4294967296", "0", "数据输出辅助端口方式选择")]
        public uint AuxiliaryOutputType { get; set; }
        #endregion


        #region 多条码规则

        /// <summary>
        /// 多条码开关
        /// </summary>
        [JsonProperty(PropertyName = "350")]
        [ParamInfo("0", "1", "0", "多条码开关")]
        public byte Multi_BarCodeRule_enable { get; set; }

        /// <summary>
        /// 本规则下必须采取多条码模式
        /// </summary>
        [JsonProperty(PropertyName = "351")]
        [ParamInfo("0", "1", "1", "多条码强制执行开关")]
        public byte Multi_BarCodeRule_force_enable { get; set; }

        /// <summary>
        /// 多条码个数限制开关
        /// </summary>
        [JsonProperty(PropertyName = "352")]
        [ParamInfo("0", "1", "0", "多条码个数限制开关")]
        public byte Multi_BarCodeRule_limit_num_enable { get; set; }

        /// <summary>
        /// 多条码个数
        /// </summary>
        [JsonProperty(PropertyName = "353")]
        [ParamInfo("2", "64/99", "2", "多条码个数")]
        public byte Multi_BarCodeRule_num { get; set; }

        /// <summary>
        /// 起始符 HEX
        /// </summary>
        [JsonProperty(PropertyName = "354")]
        [ParamInfo(" 0~8位字符串(Hex)", " 0~8位字符串(Hex)", "0", "多条码起始符")]
        public string Multi_BarCodeRule_startChar { get; set; }

        /// <summary>
        /// 间隔符 HEX
        /// </summary>
        [JsonProperty(PropertyName = "355")]
        [ParamInfo(" 0~8位字符串(Hex)", " 0~8位字符串(Hex)", "0D", "多条码间隔符")]
        public string Multi_BarCodeRule_intervalChar { get; set; }

        /// <summary>
        ///  结束符  HEX
        /// </summary>
        [JsonProperty(PropertyName = "356")]
        [ParamInfo(" 0~8位字符串(Hex)", " 0~8位字符串(Hex)", "0D", "多条码结束符")]
        public string Multi_BarCodeRule_endChar { get; set; }

        /// <summary>
        /// Keys 357 to 361 finish the multi-barcode block but carry only a JSON key. No range,
        /// default or description is recorded for them in this class; rule_no itself is a single
        /// byte, 0–255.
        /// </summary>
        [JsonProperty(PropertyName = "357")]
        public byte Multi_BarCodeRule_rule_no { get; set; }

        /// <summary>
        /// Read and written only under key 358, so a JSON document that omits that key leaves it at
        /// zero.
        /// </summary>
        [JsonProperty(PropertyName = "358")]
        public byte Multi_BarCodeRule_multi_rule_2 { get; set; }

        /// <summary>
        /// The only ushort in this block, so the stored interval tops out at 65535; no unit is
        /// stated for it in this class.
        /// </summary>
        [JsonProperty(PropertyName = "359")]
        public ushort Multi_BarCodeRule_out_interval_time { get; set; }

        /// <summary>
        /// A byte flag at key 360, paired by name with the reply string at key 361.
        /// </summary>
        [JsonProperty(PropertyName = "360")]
        public byte Multi_BarCodeRule_rule_reply_enable { get; set; }

        /// <summary>
        /// Unset strings stay null, and with Newtonsoft's default null handling the key 361 is
        /// written with a null value rather than left out.
        /// </summary>
        [JsonProperty(PropertyName = "361")]
        public string Multi_BarCodeRule_rule_reply_string { get; set; }

        #endregion

        #region 数据编辑

        /// <summary>
        /// Data-editing settings occupy keys 400 and 401, both plain bytes with no ParamInfo
        /// metadata.
        /// </summary>
        [JsonProperty(PropertyName = "400")]
        public byte DataEdit_enable { get; set; }

        /// <summary>
        /// Key 401 follows 400 directly. A missing key in incoming JSON leaves this at zero rather
        /// than any device default.
        /// </summary>
        [JsonProperty(PropertyName = "401")]
        public byte DataEdit_forceEnable { get; set; }

        #endregion

        #region 强制匹配

        /// <summary>
        /// Forced-match block, keys 420–424: three byte flags, one ushort position and one match
        /// string, none with ParamInfo.
        /// </summary>
        [JsonProperty(PropertyName = "420")]
        public byte Match_Param_enable { get; set; }

        /// <summary>
        /// Byte flag at key 421; as with the other bytes here, any value 0–255 is accepted by the
        /// setter.
        /// </summary>
        [JsonProperty(PropertyName = "421")]
        public byte Match_Param_isWhole { get; set; }

        /// <summary>
        /// The only field wider than a byte in the match block, allowing positions 0–65535.
        /// </summary>
        [JsonProperty(PropertyName = "422")]
        public ushort Match_Param_matchPos { get; set; }

        /// <summary>
        /// Byte flag at key 423, declared between the position and the match string but looked up
        /// by key, not by place.
        /// </summary>
        [JsonProperty(PropertyName = "423")]
        public byte Match_Param_matchReplyEnable { get; set; }

        /// <summary>
        /// Null until assigned, like every string property here, so code comparing or sending it
        /// has to allow for null.
        /// </summary>
        [JsonProperty(PropertyName = "424")]
        public string Match_Param_matchString { get; set; }

        #endregion

        #region 脚本设置

        /// <summary>
        /// Uses the twelve-argument ParamInfo form: range 0–1, default 0, a description, and one
        /// version string in the ninth slot with the other extra slots empty.
        /// </summary>
        [JsonProperty(PropertyName = "430")]
        [ParamInfo("0", "1", "0", "脚本启用开关","","","","","V00.00.09","","","")]
        public byte ScriptParamEnable { get; set; }

        #endregion

        #region 多码附加参数

        /// <summary>
        /// Keys 450–457 hold extra multi-code settings without ParamInfo; all are bytes except
        /// ImagePreprocess at 453, which is a string.
        /// </summary>
        [JsonProperty(PropertyName = "450")]
        public byte AUTO_ADAPT_PARAM_lib_no { get; set; }

        /// <summary>
        /// Byte at key 451; without ParamInfo, nothing in this class records which of 0–255 are
        /// meaningful.
        /// </summary>
        [JsonProperty(PropertyName = "451")]
        public byte AUTO_ADAPT_PARAM_read_type { get; set; }

        /// <summary>
        /// Byte at key 452, distinct from the read_type at 451 despite the similar purpose
        /// suggested by the names.
        /// </summary>
        [JsonProperty(PropertyName = "452")]
        public byte AUTO_ADAPT_PARAM_CodeType { get; set; }

        /// <summary>
        /// A string among byte settings, so it defaults to null, not zero.
        /// </summary>
        [JsonProperty(PropertyName = "453")]
        public string AUTO_ADAPT_PARAM_ImagePreprocess { get; set; }

        /// <summary>
        /// A byte count, so at most 255 can be held here.
        /// </summary>
        [JsonProperty(PropertyName = "454")]
        public byte AUTO_ADAPT_PARAM_CodeNum { get; set; }

        [JsonProperty(PropertyName = "455")]
        public byte AUTO_ADAPT_PARAM_use_light { get; set; }
        /// <summary>
        /// Deserialization matches by key text, not by declaration position, so reordering these
        /// properties leaves existing JSON readable.
        /// </summary>
        [JsonProperty(PropertyName = "456")]
        public byte AUTO_ADAPT_PARAM_light_group { get; set; }

        /// <summary>
        /// Separate from the string ImagePreprocess at 453; this one is a byte under key 457.
        /// </summary>
        [JsonProperty(PropertyName = "457")]
        public byte AUTO_ADAPT_PARAM_ImagePreprocessMode { get; set; }
        #endregion

        #region 图像转换
        /// <summary>
        /// 图片转换 0: raw格式原图  1:jpeg格式预览图片 2:bitmap预览图片
        /// </summary>
        [JsonProperty(PropertyName = "470")]
        [ParamInfo("0", "2", "1", "预览图像类型 0:raw 1:jpeg 2:bitmap","V04.00.08","","V02.00.01","","V00.00.09","","","")]
        public byte transimage_type { get; set; }

        /// <summary>
        /// Range 1–10, default 5, with version strings in the fifth, seventh and ninth ParamInfo
        /// slots, the same pattern as transimage_type above.
        /// </summary>
        [JsonProperty(PropertyName = "471")]
        [ParamInfo("1", "10", "5", "预览图像质量", "V04.00.08", "", "V02.00.01", "", "V00.00.09", "", "", "")]
        public byte transimage_quality { get; set; }

        /// <summary>
        /// Range 1–64 with default 1, but the description lists only 1, 4, 9, 16 and 64. The setter
        /// takes any byte, so a value such as 2 or 50 is stored as given.
        /// </summary>
        [JsonProperty(PropertyName = "472")]
        [ParamInfo("1", "64", "1", "预览降采样 1:无 4:1/4 9:1/9 16:1/16 64:1/64 ", "V04.00.08", "", "V02.00.01", "", "V00.00.09", "", "", "")]
        public byte transimage_binning { get; set; }

        /// <summary>
        /// Keys 473–480 form the image-saving group, all bytes with no ParamInfo, unlike the
        /// transimage settings just above.
        /// </summary>
        [JsonProperty(PropertyName = "473")]
        public byte saveimage_type { get; set; }

        /// <summary>
        /// Byte at key 474; its ParamInfo-less form means no 1–10 range is recorded here, unlike
        /// transimage_quality.
        /// </summary>
        [JsonProperty(PropertyName = "474")]
        public byte saveimage_quality { get; set; }

        /// <summary>
        /// Byte at key 475; the 1/4, 1/9 style values listed for transimage_binning are not stated
        /// for this key.
        /// </summary>
        [JsonProperty(PropertyName = "475")]
        public byte saveimage_binning { get; set; }

        /// <summary>
        /// A byte count, so at most 255 images can be stored as the setting.
        /// </summary>
        [JsonProperty(PropertyName = "476")]
        public byte saveimage_num { get; set; }

        /// <summary>
        /// Byte at key 477; a JSON document without this key leaves it at zero.
        /// </summary>
        [JsonProperty(PropertyName = "477")]
        public byte saveimage_timing { get; set; }

        /// <summary>
        /// Byte at key 478, sitting with the success and failed flags at 479 and 480.
        /// </summary>
        [JsonProperty(PropertyName = "478")]
        public byte saveimage_capture { get; set; }

        /// <summary>
        /// Byte at key 479, looked up by key only, so renaming the property does not change stored
        /// data.
        /// </summary>
        [JsonProperty(PropertyName = "479")]
        public byte saveimage_success { get; set; }

        /// <summary>
        /// Highest key in the class. New settings need unused keys, because two members sharing one
        /// JSON name make Newtonsoft refuse to build the contract.
        /// </summary>
        [JsonProperty(PropertyName = "480")]
        public byte saveimage_failed { get; set; }
        #endregion

       
    }
    
}
