namespace Taldeto.Example
{
    using System;
    using System.Windows;
    using NinjaTrader.Gui;
    using NinjaTrader.NinjaScript;
    using NinjaTrader.NinjaScript.AddOns;

    /// <summary>
    /// Does NinjaTrader's part: creates the add-ons, sets them to SetDefaults and opens the
    /// Control Center, whose Tools and New menus then hold their entries.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application application = new Application();
            new TaldetoLicenseManagerAddOn().SetState(State.SetDefaults);
            new TaldetoReplayDownloaderAddOn().SetState(State.SetDefaults);
            application.Run(new ControlCenter());
        }
    }
}
