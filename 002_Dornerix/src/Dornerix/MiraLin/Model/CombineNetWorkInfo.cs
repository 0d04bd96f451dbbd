namespace Dornerix.MiraLin.Model
{
    public partial struct CombineNetWorkJason
    {
        /// <summary>
        /// 产线ID
        /// </summary>
        public string prdLineId { get; set; }
        /// <summary>
        /// 工序号
        /// </summary>
        public int procLineId { get; set; }
        /// <summary>
        /// 工序名称
        /// </summary>
        public string procStepName { get; set; }
        /// <summary>
        /// 设备ID
        /// </summary>
        public int machineId { get; set; }
        /// <summary>
        /// 设备序列号
        /// </summary>
        public string machineSerialNo { get; set; }
        /// <summary>
        /// 设备型号
        /// </summary>
        public string machineModel { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string machineName { get; set; }
        /// <summary>
        /// 服务器-ip地址 192.168.0.18
        /// </summary>
        public string serverIP { get; set; }
        /// <summary>
        /// 服务器-port端口 8801
        /// </summary>
        public int serverPort { get; set; }
    }

    /// <summary>
    /// JSON reply body for BSNDLIS; data holds one entry per device assignment.
    /// </summary>
    public partial class CombineNetWorkInfo
    { /// <summary>
      ///状态
      /// </summary>
        public string errcode { get; set; }
        /// <summary>
        /// 信息
        /// </summary>
        public string errorMsg { get; set; }
    }

}
