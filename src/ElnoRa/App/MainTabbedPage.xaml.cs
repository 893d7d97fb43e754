/*
 * Code-behind for a Xamarin.Forms tabbed page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainTabbedPage : TabbedPage
    {
        public MainTabbedPage()
        {
            // Builds the tabs declared in the XAML.
            InitializeComponent();
        }
    }
}
