/*
 * Page shown when no network is available: tapping its image closes this modal page only once a
 * connection is reported, and the back button installs a new MainPage if the navigation stack
 * holds at most one page.
 */
using System;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;

namespace ElnoRa.App
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NoConnectPage : ContentPage
	{
        public NoConnectPage ()
		{
			InitializeComponent ();

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += Tap_Tapped;
            imgSinConexion.GestureRecognizers.Add(tapGestureRecognizer);
        }
        void Tap_Tapped(object sender, EventArgs e){
            if (CrossConnectivity.Current.IsConnected)
            {
                Navigation.PopModalAsync();
            }
        }
        protected override bool OnBackButtonPressed()
        {

            if (Navigation.NavigationStack.Count <= 1)
            {
                Application.Current.MainPage = new MainPage();
            }

            // Returning false leaves the back press to the default handling.
            return false;
        }
    }
}
