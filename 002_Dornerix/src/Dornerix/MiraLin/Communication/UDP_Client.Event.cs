namespace Dornerix.MiraLin.Communication
{
    partial class UDP_Client
    {

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            // Clearing the flag alone cannot stop a Receive that is blocked, so the socket is also
            // closed, which ends the blocked Receive and with it the loop.
            stopflag = true;
            recviceData = false;
            udpClient?.Close();
            udpClient = null;
            base.Dispose();
        }
    }
}
