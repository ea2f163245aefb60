// Stand-in for NinjaTrader 8's Market Replay download: it copies a day's file from a local folder
// (the setting NINJATRADER_REPLAY_SOURCE, laid out as <instrument>/<yyyyMMdd>.nrd) instead of
// fetching it from NinjaTrader's servers.
namespace NinjaTrader.Data
{
    using System;
    using System.IO;
    using NinjaTrader.Core;

    public static class MarketReplay
    {
        /// <summary>
        /// Puts one instrument's replay data for one day into the replay folder,
        /// <user data folder>/db/replay/<instrument>/<yyyyMMdd>.nrd. Throws when the day can't be had.
        /// </summary>
        public static void DownloadReplayData(string instrumentName, DateTime day)
        {
            string source = Environment.GetEnvironmentVariable("NINJATRADER_REPLAY_SOURCE");
            if (string.IsNullOrEmpty(source))
                throw new InvalidOperationException("No replay source is set: NINJATRADER_REPLAY_SOURCE names the folder to download from.");

            string file = day.ToString("yyyyMMdd") + ".nrd";
            string from = Path.Combine(source, instrumentName, file);
            if (!File.Exists(from))
                throw new FileNotFoundException("No Market Replay data for " + instrumentName + " on " + day.ToString("yyyy-MM-dd") + ".", from);

            string to = Path.Combine(Globals.UserDataDir, "db", "replay", instrumentName);
            Directory.CreateDirectory(to);
            File.Copy(from, Path.Combine(to, file), true);
        }
    }
}
