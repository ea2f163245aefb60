/*
 * Adds a Taldeto License Manager entry to the Control Center's Tools menu when that window is
 * created, and removes it when that window is destroyed. Clicking the entry opens or focuses the
 * license window through ShowSingleton.
 */
namespace NinjaTrader.NinjaScript.AddOns
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using NinjaTrader.Core;
    using NinjaTrader.Gui;
    using NinjaTrader.Gui.Tools;
    using NinjaTrader.NinjaScript.AddOns.TaldetoLicenseManager;

    public class TaldetoLicenseManagerAddOn : AddOnBase
    {
        private NTMenuItem menuItem;
        private NTMenuItem toolsMenu;

        protected override void OnStateChange()
        {
            if (State == State.SetDefaults)
            {
                Name        = "Taldeto License Manager";
                Description = "Activate and inspect Taldeto product licenses";
            }
        }

        protected override void OnWindowCreated(Window window)
        {
            ControlCenter cc = window as ControlCenter;
            if (cc == null) return;

            // The Tools menu is found by element name; if it is absent, no entry is added and
            // menuItem stays null, which OnWindowDestroyed treats as nothing to undo.
            toolsMenu = cc.FindFirst("ControlCenterMenuItemTools") as NTMenuItem;
            if (toolsMenu == null) return;

            menuItem = new NTMenuItem { Header = "Taldeto License Manager", Style = Application.Current.TryFindResource("MainMenuItem") as Style };
            toolsMenu.Items.Add(menuItem);
            menuItem.Click += OnMenuItemClick;
        }

        protected override void OnWindowDestroyed(Window window)
        {
            if (menuItem == null || !(window is ControlCenter)) return;
            if (toolsMenu != null && toolsMenu.Items.Contains(menuItem)) toolsMenu.Items.Remove(menuItem);
            // The handler is detached as well as the item removed, so the menu item keeps no
            // reference back to this add-on.
            menuItem.Click -= OnMenuItemClick;
            menuItem = null;
            toolsMenu = null;
        }

        private void OnMenuItemClick(object sender, RoutedEventArgs e)
        {
            // Window creation is posted to a dispatcher from Globals.RandomDispatcher instead of
            // running on the Control Center's thread, so the license window is built on that
            // dispatcher's thread.
            Globals.RandomDispatcher.BeginInvoke(new Action(() =>
            {
                TaldetoLicenseManagerWindow.ShowSingleton();
            }));
        }
    }
}
