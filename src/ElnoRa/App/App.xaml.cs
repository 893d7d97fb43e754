using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ElnoRa.App
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        /// <summary>
        /// The chosen gym's display settings, set by GymListPage.
        /// </summary>
        public static GymParamViewModel Parameters { get; set; }

        /// <summary>
        /// The start that the phone platform calls: the app opens on the gym list.
        /// </summary>
        public App()
        {
            InitializeComponent();

            MainPage = new GymListPage();
        }
    }
}
