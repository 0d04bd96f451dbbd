/*
 * Holds one row of the terminal log: a sequence number, the time it was recorded, the command text
 * and the device's response, each settable after construction.
 */
using System;

namespace QuabeRex.ViewModels
{
    public class ResponseData
    {
        int dataNum;
        DateTime dataTime;
        string dataCmd;
        string dataResponse;

        public int DataNum { get => dataNum; set => dataNum = value; }
        public DateTime DataTime { get => dataTime; set => dataTime = value; }
        public string DataCmd { get => dataCmd; set => dataCmd = value; }
        public string DataResponse { get => dataResponse; set => dataResponse = value; }

        /// <summary>
        /// Stores the four values as given, with no checks.
        /// </summary>
        public ResponseData(int dataNum, DateTime dataTime, string dataCmd, string dataResponse)
        {
            this.dataNum = dataNum;
            this.dataTime = dataTime;
            this.dataCmd = dataCmd;
            this.dataResponse = dataResponse;
        }
    }
}
