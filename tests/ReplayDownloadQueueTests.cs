/*
 * Runs ReplayDownloadQueue against a temporary replay source and user data folder named by
 * environment variables. The download test waits for every item to reach Done or Failed, then
 * compares the copied files and the failure message. The second test checks that Add refuses bad
 * input.
 */
namespace NinjaTrader.Custom.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using NinjaTrader.NinjaScript.AddOns.TaldetoReplayDownloader;
    using Xunit;

    public class ReplayDownloadQueueTests
    {
        [Fact]
        public void EachInstrumentAndDayIsDownloadedOrFailsWithTheHostsMessage()
        {
            // A fresh folder per run keeps files from earlier runs out of the source and the
            // target.
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string source = Path.Combine(root, "source");
            Directory.CreateDirectory(Path.Combine(source, "ES 03-27"));
            Directory.CreateDirectory(Path.Combine(source, "NQ 03-27"));
            // ES has both days but NQ has only the 14th, so two instruments over two days make
            // four downloads with exactly one missing.
            File.WriteAllText(Path.Combine(source, "ES 03-27", "20261214.nrd"), "es 14");
            File.WriteAllText(Path.Combine(source, "ES 03-27", "20261215.nrd"), "es 15");
            File.WriteAllText(Path.Combine(source, "NQ 03-27", "20261214.nrd"), "nq 14");
            Environment.SetEnvironmentVariable("NINJATRADER_REPLAY_SOURCE", source);
            Environment.SetEnvironmentVariable("NINJATRADER_USER_DATA_DIR", Path.Combine(root, "user"));

            ReplayDownloadQueue queue = new ReplayDownloadQueue();
            // The count of four matches those two instruments times two days, and the handler is
            // attached before Add so no finishing event can be missed.
            CountdownEvent finished = new CountdownEvent(4);
            queue.Changed += d =>
            {
                if (d.State == ReplayDownloadState.Done || d.State == ReplayDownloadState.Failed)
                    finished.Signal();
            };
            // The instrument text mixes a comma and a new line, so both separators are exercised.
            IList<ReplayDownload> downloads = queue.Add("ES 03-27,\nNQ 03-27", new DateTime(2026, 12, 14), new DateTime(2026, 12, 15));
            Assert.True(finished.Wait(TimeSpan.FromSeconds(30)));

            Assert.Equal(3, downloads.Count(d => d.State == ReplayDownloadState.Done));
            // Each file is copied to db/replay/<instrument>/<yyyyMMdd>.nrd under the user data
            // folder with its content unchanged.
            Assert.Equal("nq 14", File.ReadAllText(Path.Combine(root, "user", "db", "replay", "NQ 03-27", "20261214.nrd")));
            Assert.Equal("es 15", File.ReadAllText(Path.Combine(root, "user", "db", "replay", "ES 03-27", "20261215.nrd")));
            ReplayDownload failed = downloads.Single(d => d.State == ReplayDownloadState.Failed);
            // The missing NQ file on the 15th is the one failure, and its message names the
            // instrument and the date.
            Assert.Equal("No Market Replay data for NQ 03-27 on 2026-12-15.", failed.Message);
            Directory.Delete(root, true);
        }

        [Fact]
        public void NoInstrumentOrFromAfterToIsRefused()
        {
            ReplayDownloadQueue queue = new ReplayDownloadQueue();
            // Text that holds only blanks and separators counts as no instrument.
            Assert.Throws<ArgumentException>(() => queue.Add(" ,\n ", DateTime.Today, DateTime.Today));
            Assert.Throws<ArgumentException>(() => queue.Add("ES 03-27", DateTime.Today, DateTime.Today.AddDays(-1)));
        }
    }
}
