// Stand-in for NinjaTrader 8's Control Center: a window with the New and Tools menus that add-ons add their entries to.
namespace NinjaTrader.Gui
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using NinjaTrader.Gui.Tools;
    using NinjaTrader.NinjaScript;

    public class ControlCenter : NTWindow
    {
        private readonly Menu menu = new Menu();

        public ControlCenter()
        {
            Caption = "Control Center";
            Width = 640;
            Height = 360;
            menu.Items.Add(new NTMenuItem { Header = "New", Name = "ControlCenterMenuItemNew" });
            menu.Items.Add(new NTMenuItem { Header = "Tools", Name = "ControlCenterMenuItemTools" });
            DockPanel panel = new DockPanel();
            DockPanel.SetDock(menu, Dock.Top);
            panel.Children.Add(menu);
            Content = panel;
        }

        /// <summary>
        /// The top-level menu items.
        /// </summary>
        public ItemCollection MainMenu
        {
            get { return menu.Items; }
        }

        /// <summary>
        /// The first element of this window whose Name is the one given, or null.
        /// </summary>
        public DependencyObject FindFirst(string name)
        {
            return LogicalTreeHelper.FindLogicalNode(this, name);
        }

        /// <summary>
        /// The host's part: every add-on that was set up is told that the Control Center opened.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            foreach (AddOnBase addOn in AddOnBase.SetUp)
                addOn.OnWindowCreated(this);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            foreach (AddOnBase addOn in AddOnBase.SetUp)
                addOn.OnWindowDestroyed(this);
        }
    }
}
