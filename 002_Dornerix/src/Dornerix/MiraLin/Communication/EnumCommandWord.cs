namespace Dornerix.MiraLin.Communication
{
    /// <summary>
    /// The numeric values are indexes; other code may depend on them, so entries must not be
    /// renumbered or reordered.
    /// </summary>
    public enum EnumCommandWord
    {

        /**OP命令操作扫码机**/
        /**标识**/
        OPDECRE = 0,
        OPIMAGE = 1,
        OPPTIMG = 2,

        /**外设**/
        EXCONNX = 3,
        EXDISXX = 4,
        EXHTBTX = 5,

        /**广播**/
        BSLONXX = 6,  //BroadcastLightOn
        BSLOFFX = 7,  //BroadcastlighOff
        BSFTUNE = 8,    //BroadcastFocusTuning
        BSTUNEX = 9,    //BroadcastLimitedFocusTuning
        BSQTUNE = 10,    //BroadcastFocusTuningStatus
        BSTESTF = 11,  //BroadcastCameraTestF
        BSTESTS = 12,  //BroadcastCameraTestS
        BSQTEST = 13,  //BroadcastCameraQTest
        BSRVIEW = 14,  //BroadcastRedLightViewer
        BSQRVIW = 15,  //BroadcastRedLightQViewer
        BSDECAT = 16, //BroadcastDecodeAtten
        BSQDECA = 17, //BroadcastDecodeAttenStatus
        /**系统**/
        STRESET = 18,    //SysTemReSEtX
        STRBOOT = 19,    //SysTemBOotX
        /**模块**/
        MFDTUNE = 20,    //ModuleFocusDisTance

        MFRDDAC = 21,    //ModuleReaDDac
        MFWRDAC = 22,   //ModuleWRiteDac

        MFRDSNO = 23,   //ModuleReaDSNo
        MFWRSNO = 24,   //ModuleWRiteSNo

        MFRDMAC = 25,     //ModuleReaDMAC
        MFWRMAC = 26,    //ModuleWRiteMAC
        BSSHOOT = 27, //BroadcastShoot
        /**TCP配置**/
        CFLCONF = 28,    //ConfigLogin
        SRDVICE = 29,    //SeaRchDevice
        /**升级**/
        UGBEGIN = 30,   //UpGradeBegin  *Cancel*
        UGENDXX = 31,   //UpGradeEndX   *Cancel*
        UGSTOPX = 32,  //UpGradeStopX  *Cancel*

        UGFILEI = 33,  //UpGradeFileInfo
        UGFILET = 34,  //UpGradeFileTransmit

        MFDRDID = 35, //ModuleReadDeviceID
        MFDWRLC = 36, //ModuleWriteLableCode

        /**config**/
        CFSDXXX = 37,    //ConfigSetDcode
        CFGDXXX = 38,    //ConfigGetDcode
        CFSLXXX = 39,    //ConfigSetLed
        CFGLXXX = 40,    //ConfigGetLed
        CFSSXXX = 41,     //ConfigSetSensor
        CFGSXXX = 42,     //ConfigGetSensor
        CFSMXXX = 43,     //ConfigSetMisc
        CFGMXXX = 44,     //ConfigGetMisc

        CFSNXXX = 45,     //ConfigSetNetwork
        CFGNXXX = 46,     //ConfigGetNetwork
        CFSAXXX = 47,     //ConfigSetAutomaticSend
        CFGAXXX = 48,      //ConfigGetAutomaticSend

        STTREAD = 49,   //SeTtingReadText,
        LENSXXX = 50,   //运行时开启某种镜头

        BSLONNG = 51,  //BroadcastLightON New Config
        MFWDEVF = 52,

        FATSTAT = 53,    //工厂模式
        FATCHID = 54,    //启用芯片测试
        FATLIGT = 55,    //启用白色光照明
        FATLASE = 56,    //启用红色线光
        FATTOFX = 57,    //启用玻璃测试
        FATIOXX = 58,    //启用外设测试
        FATLEDX = 59,    //启用LED灯
        FATRS23 = 60,    //启用RS232和RS458
        LENSADJ = 61     //镜头微调

    }

    /// <summary>
    /// A subset of EnumCommandWord with its own numbering, so the same name has a different value
    /// in each enum.
    /// </summary>
    public enum EnumCommandWordPart
    {
        BSLONXX = 0,
        BSLOFFX = 1,
        BSTESTF = 2,
        BSTESTS = 3,
        BSQTEST = 4,
        BSRVIEW = 5,
        BSQRVIW = 6,
        CFLCONF = 7,
        SRDVICE = 8,
        STTREAD = 9,
        STRESET = 10,
        STRBOOT = 11,
        MFRDDAC = 12,
        MFRDSNO = 13,
        MFRDMAC = 14,
        BSSHOOT = 15,
        MFDRDID = 16
    }
}
