/*
 * Shows a single WPF window for entering a license key and running activate, refresh and
 * deactivate operations through LicenseGuard. ShowSingleton either builds the window or brings the
 * existing one forward, and the Closed handler clears the static reference so the next call builds
 * a new one. Each button handler disables all three buttons and runs its LicenseGuard call on a
 * pool thread. It then posts the outcome back to the window's dispatcher, where SetBusy re-enables
 * the buttons and writes the result into the status text.
 */
namespace NinjaTrader.NinjaScript.AddOns.TaldetoLicenseManager
{
    using System;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using NinjaTrader.Gui.Tools;
    using Taldeto.Licensing;

    public class TaldetoLicenseManagerWindow : NTWindow
    {
        /// <summary>
        /// Shared across calls to ShowSingleton; it is null whenever no window is open, because the
        /// Closed handler resets it.
        /// </summary>
        private static TaldetoLicenseManagerWindow instance;
        private TextBox keyBox;
        private TextBlock statusText;
        private Button redeemButton;
        private Button refreshButton;
        private Button deactivateButton;

        public static void ShowSingleton()
        {
            // IsLoaded is also checked, so a window object that exists but is not loaded is
            // replaced rather than activated.
            if (instance == null || !instance.IsLoaded)
            {
                instance = new TaldetoLicenseManagerWindow();
                instance.Closed += (s, e) => instance = null;
                instance.Show();
                return;
            }

            // Restoring the state first lets Activate bring a minimized window back into view.
            if (instance.WindowState == WindowState.Minimized)
                instance.WindowState = WindowState.Normal;
            instance.Activate();
        }

        public TaldetoLicenseManagerWindow()
        {
            Caption = "Taldeto License Manager";
            Width = 480;
            Height = 280;
            MinWidth = 400;
            MinHeight = 240;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Background = new SolidColorBrush(Color.FromRgb(0x0E, 0x0D, 0x0B));

            StackPanel panel = new StackPanel { Margin = new Thickness(18) };
            panel.Children.Add(Label("License key"));
            keyBox = new TextBox { Margin = new Thickness(0, 4, 0, 12), Padding = new Thickness(6) };
            panel.Children.Add(keyBox);

            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 16) };
            redeemButton = new Button { Content = "Activate", Width = 110, Margin = new Thickness(0, 0, 8, 0), Padding = new Thickness(8, 6, 8, 6) };
            refreshButton = new Button { Content = "Refresh", Width = 110, Margin = new Thickness(0, 0, 8, 0), Padding = new Thickness(8, 6, 8, 6) };
            deactivateButton = new Button { Content = "Deactivate this PC", Padding = new Thickness(8, 6, 8, 6) };
            redeemButton.Click += OnRedeem;
            refreshButton.Click += OnRefresh;
            deactivateButton.Click += OnDeactivate;
            buttons.Children.Add(redeemButton);
            buttons.Children.Add(refreshButton);
            buttons.Children.Add(deactivateButton);
            panel.Children.Add(buttons);

            // Filled at once from LicenseGuard.StatusText, so the current license state shows
            // before any button is pressed.
            statusText = new TextBlock
            {
                TextWrapping = TextWrapping.Wrap,
                Foreground = new SolidColorBrush(Color.FromRgb(0xF3, 0xEE, 0xE4)),
                Text = LicenseGuard.StatusText()
            };
            panel.Children.Add(statusText);

            Content = panel;
        }

        private static TextBlock Label(string text)
        {
            return new TextBlock { Text = text, Foreground = new SolidColorBrush(Color.FromRgb(0x9A, 0x91, 0x7F)), FontSize = 12 };
        }

        private void OnRedeem(object sender, RoutedEventArgs e)
        {
            SetBusy(true, "Activating...");
            // The key is read here on the UI thread, since the TextBox cannot be touched from the
            // pool thread that runs Redeem.
            string key = keyBox.Text;
            Task.Run(() => LicenseGuard.Redeem(key))
                .ContinueWith(t => Dispatcher.BeginInvoke(new Action(() =>
                {
                    // A completed task shows its result's ToString; a faulted one shows the
                    // innermost exception message, unwrapped from the AggregateException.
                    SetBusy(false, t.Status == TaskStatus.RanToCompletion ? t.Result.ToString() : t.Exception.GetBaseException().Message);
                })));
        }

        private void OnRefresh(object sender, RoutedEventArgs e)
        {
            SetBusy(true, "Refreshing...");
            Task.Run(() => LicenseGuard.RefreshNow())
                .ContinueWith(t => Dispatcher.BeginInvoke(new Action(() =>
                {
                    SetBusy(false, t.Status == TaskStatus.RanToCompletion ? t.Result.ToString() : t.Exception.GetBaseException().Message);
                })));
        }

        private void OnDeactivate(object sender, RoutedEventArgs e)
        {
            SetBusy(true, "Deactivating...");
            Task.Run(() => LicenseGuard.DeactivateLocal())
                .ContinueWith(t => Dispatcher.BeginInvoke(new Action(() =>
                {
                    // Unlike the other two handlers, this one does not show the task's outcome; it
                    // re-reads the status from LicenseGuard, so a failed deactivation still ends
                    // with the current status text.
                    SetBusy(false, LicenseGuard.StatusText());
                })));
        }

        /// <summary>
        /// Disabling all three buttons keeps a second operation from starting while one is running;
        /// each handler calls this with true before its task and with false from its continuation.
        /// </summary>
        private void SetBusy(bool busy, string text)
        {
            redeemButton.IsEnabled = !busy;
            refreshButton.IsEnabled = !busy;
            deactivateButton.IsEnabled = !busy;
            statusText.Text = text;
        }
    }
}
