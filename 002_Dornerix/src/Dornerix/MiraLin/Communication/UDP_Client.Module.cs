using Dornerix.MiraLin.Model;
using System.Net.Sockets;

namespace Dornerix.MiraLin.Communication
{
    internal partial class UDP_Client
    {

    }
}
