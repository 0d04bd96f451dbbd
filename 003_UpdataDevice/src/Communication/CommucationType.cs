/*
 * CommucationType chooses the frame layout and server port; NetType names the link kind.
 */
using UpdataDevice.Model;
using UpdataDevice.Util;

namespace UpdataDevice.Communication
{
    public enum CommucationType
    {
        Old = 0,
        New = 1
    }

    public enum NetType
    {
        Wifi = 0,
        NetworkCable,
        LocalHost
    }
}
