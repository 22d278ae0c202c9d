/*
 * Calls the audio-visual service's Process method over and over on its own background thread,
 * pausing 15 seconds after each pass. Start creates and launches the thread, and Stop aborts it
 * and then waits for it to finish. Run loops forever. It logs any ordinary exception and sleeps
 * before trying again, and it exits only when the thread is aborted.
 */
using log4net;
using System;
using System.Threading;

namespace PELDEBEX.ServerCluster.AudioVisual
{
    /// <summary>
    /// 音视频服务监视器
    /// </summary>
    public class AudioVisualMonitor : PELDEBEX.Library.CommonLibrary.IMonitor
    {
        /// <summary>
        /// 日志
        /// </summary>
        private static readonly ILog logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IAudioVisualService audioVisualService;

        /// <summary>
        /// Set to 15 seconds in the constructor; used as the pause after a successful pass and
        /// again after a failed one.
        /// </summary>
        private readonly TimeSpan SleepSpan;

        private Thread audioVisualMonitorThread;

        public AudioVisualMonitor(IAudioVisualService audioVisualService)
        {
            SleepSpan = TimeSpan.FromSeconds(15);
            this.audioVisualService = audioVisualService;
        }

        public void Start()
        {
            audioVisualMonitorThread = new Thread(Run);
            audioVisualMonitorThread.Name = "PELDEBEX.ServerCluster.AudioVisual.AudioVisualMonitor";
            // A background thread does not keep the process alive if Stop is never called.
            audioVisualMonitorThread.IsBackground = true;

            this.audioVisualMonitorThread.Start();
            logger.Debug("电话与录音监视服务已启动！");
        }

        public void Stop()
        {
            // This check makes Stop do nothing if Start was never called or the thread has already
            // ended.
            if (audioVisualMonitorThread != null && audioVisualMonitorThread.IsAlive)
            {
                this.audioVisualMonitorThread.Abort();
                // Join blocks until the abort handler in Run has logged and returned.
                this.audioVisualMonitorThread.Join();
            }
        }
        public void Run()
        {
            while (true)
            {
                try
                {
                    logger.Debug("开始第" + " 次处理录音数据!");

                    this.audioVisualService.Process();
                    Thread.Sleep(SleepSpan);
                    logger.Debug("结束第" + "次处理录音数据：");

                }
                catch (ThreadAbortException tae)
                {
                    // ResetAbort cancels the automatic rethrow at the end of this catch block, so
                    // the return below is what ends the loop.
                    Thread.ResetAbort();
                    logger.Error("录音监视线程已终止", tae);
                    return;//终止线程
                }
                catch (Exception ex)
                {
                    // Other failures do not end the loop, and the extra sleep stops a failing
                    // Process from being retried with no pause.
                    logger.Error("外呼的子线程运行异常", ex);
                    Thread.Sleep(SleepSpan);
                }
            }
        }
    }
}
