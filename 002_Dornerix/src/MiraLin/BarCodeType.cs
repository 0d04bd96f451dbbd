using System;


namespace MiraLin
{
    /// <summary>
    /// 条码类型
    /// </summary>
    [Flags]
    public enum BarCodeType
    {
      /// <summary>
      /// Each barcode type is one bit, so None (0) means no type is enabled and several types can
      /// be OR-ed together.
      /// </summary>
      None =0 ,
        /// <summary>
        /// 一维码
        /// </summary>
        Code39 =1, 
        /// <summary>
        /// 一维码
        /// </summary>
        Code128 =1<<1,
        /// <summary>
        /// 二维码
        /// </summary>
        DM = 1 << 2,
        /// <summary>
        /// 二维码
        /// </summary>
        QR = 1 << 3,
        /// <summary>
        ///一维码， 
        /// </summary>
        EAN8 = 1<<4,
        /// <summary>
        ///一维码， 
        /// </summary>
        EAN13=1<<5,
        /// <summary>
        ///一维码， 
        /// </summary>
        UPC=1<<6,
        /// <summary>
        ///一维码， 
        /// </summary>
        CODE2OF5=1<<7,
        /// <summary>
        /// 二维码
        /// </summary>
        PDF = 1 << 8,
        /// <summary>
        /// 一维码
        /// </summary>
        Code93 = 1 << 9,
        /// <summary>
        /// 一维码
        /// </summary>
        CodeBar = 1 << 10,
        /// <summary>
        /// 二维码
        /// </summary>
        MicroQR = 1 << 11
    }

}
