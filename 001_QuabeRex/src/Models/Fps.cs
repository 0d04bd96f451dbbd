/*
 * Counts frames as they arrive and turns the count since the previous UpdateFps into a rate over
 * the elapsed time. GetFps returns that rate until the next update.
 */
using System.Diagnostics;

namespace QuabeRex.Models
{
    /// <summary>
    /// 帧率统计：IncreaseFrameNum 每帧计数，UpdateFps 按上次更新以来的帧数与时间算出帧率
    /// </summary>
    public class Fps
    {
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();
        private long totalFrames;
        private long framesAtUpdate;
        private double fps;

        public void IncreaseFrameNum()
        {
            totalFrames++;
        }

        public void UpdateFps()
        {
            double seconds = stopwatch.Elapsed.TotalSeconds;
            // Example: 90 frames over 3 s give 30; zero elapsed time gives 0.
            fps = seconds > 0 ? (totalFrames - framesAtUpdate) / seconds : 0;
            framesAtUpdate = totalFrames;
            // Restarting here makes each update measure only the interval since the last one.
            stopwatch.Restart();
        }

        public double GetFps()
        {
            return fps;
        }

        public long GetTotalFrameCount()
        {
            return totalFrames;
        }
    }
}
