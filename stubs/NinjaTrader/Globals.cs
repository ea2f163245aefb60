// Stand-in for NinjaTrader 8's host assemblies: the host's globals that the add-ons read.
namespace NinjaTrader.Core
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Threading;

    public static class Globals
    {
        /// <summary>
        /// A UI thread's Dispatcher; the stand-in has one UI thread, the application's.
        /// </summary>
        public static Dispatcher RandomDispatcher
        {
            get { return Application.Current.Dispatcher; }
        }

        /// <summary>
        /// The user data folder: Documents/NinjaTrader 8, unless NINJATRADER_USER_DATA_DIR names another.
        /// </summary>
        public static string UserDataDir
        {
            get
            {
                return Environment.GetEnvironmentVariable("NINJATRADER_USER_DATA_DIR")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "NinjaTrader 8");
            }
        }
    }
}
