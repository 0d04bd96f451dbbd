namespace Dornerix.MiraLin.Communication
{
    partial class UDP_Client
    {

    }
}
