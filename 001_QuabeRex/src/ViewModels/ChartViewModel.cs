using CommunityToolkit.Mvvm.ComponentModel;
using System;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace QuabeRex.ViewModels
{
    /// <summary>
    /// 读码率测试、读码时间测试的结果列表（ChartWindow、ChartTimeWindow）
    /// </summary>
    public class ChartViewModel : ObservableObject
    {
        // The windows build their view model on the UI thread; results are added on that thread.
        private readonly Dispatcher dispatcher = Dispatcher.CurrentDispatcher;

        public ObservableCollection<ChartResult> Results { get; } = new ObservableCollection<ChartResult>();

        /// <summary>
        /// Handler of DornerixScanner.ReceiveTestRateResultEvent: one result text of the running
        /// test (isTimeTest is true for the read-time test). The event comes on a worker thread.
        /// </summary>
        public void AddData(string data, bool isTimeTest)
        {
            DateTime time = DateTime.Now;
            dispatcher.BeginInvoke(new Action(() =>
            {
                Results.Add(new ChartResult(Results.Count + 1, time, data?.TrimEnd('\0')));
            }));
        }
    }

    /// <summary>
    /// 一条测试结果
    /// </summary>
    public class ChartResult
    {
        public ChartResult(int num, DateTime time, string text)
        {
            Num = num;
            Time = time;
            Text = text;
        }

        public int Num { get; }
        public DateTime Time { get; }
        public string Text { get; }
    }
}
