/*
 * Builds the one window through which a user queues Market Replay downloads. The user enters
 * instruments and a date range, and OnQueue passes them to a ReplayDownloadQueue and appends every
 * download it returns to the list. The queue then reports each change of state through its Changed
 * event from its worker, and the window only redraws the list on the UI thread. ShowSingleton
 * either creates the window or brings the existing one forward.
 */
namespace NinjaTrader.NinjaScript.AddOns.TaldetoReplayDownloader
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using NinjaTrader.Gui.Tools;

    public class TaldetoReplayDownloaderWindow : NTWindow
    {
        /// <summary>
        /// There is one window per process. Closed clears this field, so the next ShowSingleton
        /// builds a fresh window.
        /// </summary>
        private static TaldetoReplayDownloaderWindow instance;
        /// <summary>
        /// Each window owns its own queue, so closing the window and opening a new one starts with
        /// an empty list.
        /// </summary>
        private readonly ReplayDownloadQueue queue = new ReplayDownloadQueue();
        private TextBox instrumentsBox;
        private DatePicker fromPicker;
        private DatePicker toPicker;
        private ListBox downloadList;
        private TextBlock statusText;

        public static void ShowSingleton()
        {
            // A field that still holds a window that is not loaded is replaced rather than
            // activated.
            if (instance == null || !instance.IsLoaded)
            {
                instance = new TaldetoReplayDownloaderWindow();
                // Clearing the static field on close is what lets the next ShowSingleton call
                // reach the branch above.
                instance.Closed += (s, e) => instance = null;
                instance.Show();
                return;
            }

            // A minimized window is restored first, so that activating it actually brings it into
            // view.
            if (instance.WindowState == WindowState.Minimized)
                instance.WindowState = WindowState.Normal;
            instance.Activate();
        }

        public TaldetoReplayDownloaderWindow()
        {
            Caption = "Taldeto Replay Downloader";
            Width = 520;
            Height = 520;
            MinWidth = 420;
            MinHeight = 400;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Background = new SolidColorBrush(Color.FromRgb(0x0E, 0x0D, 0x0B));

            DockPanel panel = new DockPanel { Margin = new Thickness(18) };
            StackPanel input = new StackPanel();
            DockPanel.SetDock(input, Dock.Top);
            input.Children.Add(Label("Instruments, separated by commas or new lines"));
            instrumentsBox = new TextBox { AcceptsReturn = true, Height = 72, Margin = new Thickness(0, 4, 0, 12), Padding = new Thickness(6), VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            input.Children.Add(instrumentsBox);

            StackPanel dates = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 0, 0, 12) };
            // Both pickers start on today, so the default request covers a single day.
            fromPicker = new DatePicker { SelectedDate = DateTime.Today, Width = 130, Margin = new Thickness(6, 0, 16, 0) };
            toPicker = new DatePicker { SelectedDate = DateTime.Today, Width = 130, Margin = new Thickness(6, 0, 16, 0) };
            Button queueButton = new Button { Content = "Queue", Width = 110, Padding = new Thickness(8, 6, 8, 6) };
            queueButton.Click += OnQueue;
            dates.Children.Add(Label("From"));
            dates.Children.Add(fromPicker);
            dates.Children.Add(Label("To"));
            dates.Children.Add(toPicker);
            dates.Children.Add(queueButton);
            input.Children.Add(dates);

            statusText = new TextBlock { TextWrapping = TextWrapping.Wrap, Foreground = new SolidColorBrush(Color.FromRgb(0xF3, 0xEE, 0xE4)), Margin = new Thickness(0, 0, 0, 12) };
            input.Children.Add(statusText);
            panel.Children.Add(input);

            // Each item shows its own ToString, so a change of state only needs the list redrawn,
            // on the UI thread, since the queue reports from its worker.
            downloadList = new ListBox();
            queue.Changed += d => Dispatcher.BeginInvoke(new Action(() => downloadList.Items.Refresh()));
            panel.Children.Add(downloadList);

            Content = panel;
        }

        private static TextBlock Label(string text)
        {
            return new TextBlock { Text = text, Foreground = new SolidColorBrush(Color.FromRgb(0x9A, 0x91, 0x7F)), FontSize = 12, VerticalAlignment = VerticalAlignment.Center };
        }

        /// <summary>
        /// Both dates must be set before anything is queued. Add rejects bad input, such as no
        /// instrument or From after To, with an ArgumentException, and its message goes to the
        /// status line while the list stays unchanged.
        /// </summary>
        private void OnQueue(object sender, RoutedEventArgs e)
        {
            if (fromPicker.SelectedDate == null || toPicker.SelectedDate == null)
            {
                statusText.Text = "Pick a From and a To date.";
                return;
            }

            try
            {
                // Downloads are listed in the order Add returns them, and the status line is
                // cleared only after all of them are added.
                foreach (ReplayDownload download in queue.Add(instrumentsBox.Text, fromPicker.SelectedDate.Value, toPicker.SelectedDate.Value))
                    downloadList.Items.Add(download);
                statusText.Text = "";
            }
            catch (ArgumentException ex)
            {
                statusText.Text = ex.Message;
            }
        }
    }
}
