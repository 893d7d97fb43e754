/*
 * Only loads its XAML layout; the page has no logic of its own.
 */
using Xamarin.Forms;

namespace ElnoRa.App
{
    public partial class LogOffPage : ContentPage
    {
        public LogOffPage()
        {
            InitializeComponent();
        }
    }
}
