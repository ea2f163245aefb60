// Stand-in for NinjaTrader 8's host assemblies: its window and menu item types.
namespace NinjaTrader.Gui.Tools
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// A host window; its Caption is the title bar's text.
    /// </summary>
    public class NTWindow : Window
    {
        public string Caption
        {
            get { return Title; }
            set { Title = value; }
        }
    }

    public class NTMenuItem : MenuItem
    {
    }
}
