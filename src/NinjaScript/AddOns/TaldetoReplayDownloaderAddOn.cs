/*
 * Inserts a Taldeto Replay Downloader entry into the Control Center's New menu and takes it out
 * again when the Control Center closes. The injected flag links the two callbacks: creation adds
 * the entry only while the flag is false, and destruction resets it so a later Control Center gets
 * the entry again.
 */
namespace NinjaTrader.NinjaScript.AddOns
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using NinjaTrader.Gui;
    using NinjaTrader.Gui.Tools;
    using NinjaTrader.NinjaScript.AddOns.TaldetoReplayDownloader;

    public class TaldetoReplayDownloaderAddOn : AddOnBase
    {
        private NTMenuItem menuItem;
        private bool       injected;

        protected override void OnStateChange()
        {
            if (State == State.SetDefaults)
            {
                Name        = "Taldeto Replay Downloader";
                Description = "Queue Market Replay downloads across instruments and date ranges";
            }
        }

        protected override void OnWindowCreated(Window window)
        {
            ControlCenter cc = window as ControlCenter;
            if (cc == null || injected)
                return;

            NTMenuItem newMenu = null;
            // The New menu is matched by element name or, failing that, by a header whose text is
            // exactly New; if neither matches, nothing is added and injected stays false.
            foreach (NTMenuItem top in cc.MainMenu)
            {
                if (top.Name == "ControlCenterMenuItemNew" ||
                    (top.Header != null && top.Header.ToString() == "New"))
                {
                    newMenu = top;
                    break;
                }
            }
            if (newMenu == null)
                return;

            menuItem        = new NTMenuItem { Header = "Taldeto Replay Downloader" };
            // The style is applied only when the resource lookup finds one; otherwise the item
            // keeps its default style.
            Style mainStyle = Application.Current.TryFindResource("MainMenuItemStyle") as Style;
            if (mainStyle != null)
                menuItem.Style = mainStyle;

            menuItem.Click += (s, e) => TaldetoReplayDownloaderWindow.ShowSingleton();
            newMenu.Items.Add(menuItem);
            injected = true;
        }

        protected override void OnWindowDestroyed(Window window)
        {
            ControlCenter cc = window as ControlCenter;
            if (cc == null || menuItem == null)
                return;

            // The parent menu is not stored, so each top-level menu is searched for the item, and
            // the search stops at the first one holding it.
            foreach (NTMenuItem top in cc.MainMenu)
            {
                if (top.Items.Contains(menuItem))
                {
                    top.Items.Remove(menuItem);
                    break;
                }
            }
            menuItem = null;
            injected = false;
        }
    }
}
