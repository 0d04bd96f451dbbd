/*
 * Describes one serial port as a communication interface, identified and displayed by its port
 * name alone.
 */
namespace QuabeRex.Helper
{
    /// <summary>
    /// 串口接口节点
    /// </summary>
    public class SerialAdapterInfo : CommunicationInterface
    {
        public SerialAdapterInfo(string portName)
        {
            PortName = portName;
        }

        /// <summary>
        /// 串口名，如 COM3
        /// </summary>
        public string PortName { get; set; }

        /// <summary>
        /// 同一串口名即同一接口
        /// </summary>
        public override bool IsEquals(CommunicationInterface other)
        {
            // String == is ordinal and case-sensitive, so "com3" and "COM3" count as different
            // interfaces.
            return other is SerialAdapterInfo serial && serial.PortName == PortName;
        }

        public override string ToString()
        {
            return PortName;
        }
    }
}
