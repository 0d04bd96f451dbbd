namespace Dornerix.MiraLin.Communication
{
    partial class UDP_Client
    {

        /// <summary>
        /// 销毁
        /// </summary>
        public void Dispose()
        {
            // Clearing the flag alone cannot stop a Receive that is blocked, so the thread is also
            // aborted and the socket closed.
            stopflag = true;
            recviceData = false;
            sd?.Abort();
            udpClient?.Close();
            udpClient = null;
            base.Dispose();
        }
    }
}
