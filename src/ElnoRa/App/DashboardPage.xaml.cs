/*
 * Shows a dashboard page whose line chart is filled with four fixed weight readings each time the
 * page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Microcharts;
using SkiaSharp;
using Entry = Microcharts.Entry;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {
        public DashboardPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Building the entries here rather than in the constructor gives the chart a fresh
        /// LineChart every time the page appears.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Simple demo data: peso del usuario
            var entries = new[]
            {
                new Entry(110) { Label = "Inicial", ValueLabel = "110 kg", Color = SKColor.Parse("#266489") },
                new Entry(95)  { Label = "Septiembre", ValueLabel = "95 kg", Color = SKColor.Parse("#266489") },
                new Entry(83)  { Label = "Octubre", ValueLabel = "83 kg", Color = SKColor.Parse("#68B9C0") },
                new Entry(92)  { Label = "Noviembre", ValueLabel = "92 kg", Color = SKColor.Parse("#90D585") }
            };

            // chartView comes from the XAML, so InitializeComponent must already have run; Entry
            // is the Microcharts type aliased above.
            chartView.Chart = new LineChart { Entries = entries };
        }
    }
}
