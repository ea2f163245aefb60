namespace NinjaTrader.NinjaScript.AddOns.TaldetoReplayDownloader
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using NinjaTrader.Data;

    public enum ReplayDownloadState
    {
        Queued,
        Downloading,
        Done,
        Failed
    }

    /// <summary>
    /// One instrument's Market Replay data for one day. Message is the host's message when the
    /// download failed.
    /// </summary>
    public class ReplayDownload
    {
        public string Instrument { get; set; }
        public DateTime Day { get; set; }
        public ReplayDownloadState State { get; set; }
        public string Message { get; set; }

        public override string ToString()
        {
            return Instrument + "    " + Day.ToString("yyyy-MM-dd") + "    " + State + (Message == null ? "" : ": " + Message);
        }
    }

    /// <summary>
    /// Market Replay downloads, run one at a time on a worker thread through NinjaTrader's
    /// download. More can be added while they run.
    /// </summary>
    public class ReplayDownloadQueue
    {
        private readonly Queue<ReplayDownload> pending = new Queue<ReplayDownload>();
        private bool running;

        /// <summary>
        /// Raised on the worker thread each time a download changes state.
        /// </summary>
        public event Action<ReplayDownload> Changed;

        /// <summary>
        /// Queues one download per instrument per day from from to to, both included. The
        /// instruments are separated by commas or new lines. Throws ArgumentException, with a
        /// message for the user, when there is no instrument or from is after to.
        /// </summary>
        public IList<ReplayDownload> Add(string instruments, DateTime from, DateTime to)
        {
            string[] names = instruments.Split(',', '\r', '\n').Select(n => n.Trim()).Where(n => n.Length > 0).ToArray();
            if (names.Length == 0)
                throw new ArgumentException("Enter at least one instrument.");
            if (from.Date > to.Date)
                throw new ArgumentException("From has to be on or before To.");

            List<ReplayDownload> added = new List<ReplayDownload>();
            foreach (string name in names)
                for (DateTime day = from.Date; day <= to.Date; day = day.AddDays(1))
                    added.Add(new ReplayDownload { Instrument = name, Day = day });

            lock (pending)
            {
                added.ForEach(pending.Enqueue);
                if (!running)
                {
                    running = true;
                    Task.Run(() => RunPending());
                }
            }
            return added;
        }

        private void RunPending()
        {
            while (true)
            {
                ReplayDownload download;
                lock (pending)
                {
                    if (pending.Count == 0)
                    {
                        running = false;
                        return;
                    }
                    download = pending.Dequeue();
                }

                Set(download, ReplayDownloadState.Downloading, null);
                string message = null;
                try
                {
                    MarketReplay.DownloadReplayData(download.Instrument, download.Day);
                }
                catch (Exception e)
                {
                    message = e.Message;
                }
                Set(download, message == null ? ReplayDownloadState.Done : ReplayDownloadState.Failed, message);
            }
        }

        private void Set(ReplayDownload download, ReplayDownloadState state, string message)
        {
            download.State = state;
            download.Message = message;
            Changed?.Invoke(download);
        }
    }
}
