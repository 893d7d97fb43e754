/*
 * Acts as the app's master-detail shell. On construction it routes menu taps to
 * ListView_ItemSelected, swaps the chat toolbar icon when MensajesPage sends "MensajeNuevo", and
 * starts local notifications for pending surveys and upcoming payment expirations. A menu tap may
 * log the user off, block a disabled client, divert to pending surveys or check that a module is
 * active; otherwise it replaces Detail with a page wrapped in a NavigationPage. The active client
 * is read from Session under Constantes.UsuarioActivoKey, and notification ids come from
 * incrementing Settings.IdNotifySettings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using DTOs.Xamarin;

using ElnoRa.App.Helpers;
using ElnoRa.App.Services;
using Plugin.Notifications;
using Plugin.Notifications.Abstractions;
using Newtonsoft.Json;

namespace ElnoRa.App
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MainPage : MasterDetailPage
	{
		public MainPage()
		{
			InitializeComponent();

			// Every menu tap goes through ListView_ItemSelected, which clears the selection when
			// it finishes.
			MasterPage.ListView.ItemSelected += ListView_ItemSelected;

            //Quitar los nombres de las paginas para despues del Back
            NavigationPage.SetBackButtonTitle(this, string.Empty);

            //Si llego un mensaje nuevo repinta el icono de la pagina Chat con uno rojo
            MessagingCenter.Subscribe<MensajesPage>(this, "MensajeNuevo", chat =>
            {
                // Runs when MensajesPage sends "MensajeNuevo". ToolbarItem_Clicked puts the normal
                // icon back.
                chatToolbarItem.Icon = "nuevo.png";
            });
            // The page binds to itself, so XAML bindings resolve against this page's own
            // properties.
            BindingContext = this;
            // Alertas is async void and is not awaited, so the constructor returns before its
            // requests finish, and the page appears without waiting for them.
            Alertas();
        
		}
        private async void Alertas()
        {
            // If the session holds no ClienteXamDto, no requests are made and no notifications
            // appear.
            var cliente = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
            if (cliente != null)
            {
                //Mostrar cartel de "Encuesta Pendiente"
                try
                {
                    // Any failure in this request or in parsing its JSON is swallowed by the empty
                    // catch, so it never reaches the user.
                    var encContent = await BaseService.GetAsync("api/v1/cliente/encuesta", "id=" + cliente.Id.ToString(), false);
                    var encuesta = JsonConvert.DeserializeObject<List<EncuestaXamarin>>(encContent);
                    if (encuesta.Any())
                    {
                        // Post-increment gives this notification the current value and advances
                        // the setting, so the next one gets a different id; with 5 stored, this
                        // one uses 5 and the setting becomes 6.
                        var id = Settings.IdNotifySettings++;
                        await CrossNotifications.Current.Send(new Notification
                        {
                            Id = id,
                            Title = "Encuesta Pendiente",
                            Message = "Recorda Responder la Encuesta y Puntuar a los Profesores",
                            Vibrate = true
                        });
                    }
                }
                catch (Exception)
                {
                }

                // This is a separate try, so payment alerts are still requested even when the
                // survey request failed.
                try
                {
                    var respuestaAlert = await BaseService.GetAsync("api/v1/cliente/alertapago", "id=" + cliente.Id.ToString(), false);
                    var alertas = JsonConvert.DeserializeObject<List<AlertaXamarin>>(respuestaAlert);
                    if (alertas.Any())
                    {
                        // Each alert becomes its own notification; an alert with Nombre "Pase" and
                        // Dias 3 reads "Pase, vence en 3 días".
                        foreach (var res in alertas)
                        {
                            var idAviso = Settings.IdNotifySettings++;
                            await CrossNotifications.Current.Send(new Notification
                            {
                                Id = idAviso,
                                Title = "Proximo Vencimiento de Abono",
                                Message = string.Format("{0}, vence en {1} días", res.Nombre, res.Dias),
                                Vibrate = true

                            });
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
        }

		async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			// The selected item is also null when the selection is cleared at the end of this
			// handler, and that case returns at once.
			var item = e.SelectedItem as MainPageMenuItem;
			if (item == null)
				return;
            // Logoff is handled before the session is read. It clears Settings and replaces the
            // whole application root with RegisterPage, so nothing remains to navigate back to.
            if (item.ClassId == "Logoff")
            {
                Settings.Clear();
                Application.Current.MainPage = new RegisterPage();
                return;
            }

            var usuario = Session.Get(Constantes.UsuarioActivoKey) as ClienteXamDto;
            // The exact string "Inhabilitado" blocks every entry except Logoff.
            if (usuario.Estado.Equals("Inhabilitado"))
            {
                await DisplayAlert(Title, "Tienes que Abonar la Cuota de tu Gimnasio para Poder Acceder a los Módulos", "Aceptar");
                return;
            }
            List<EncuestaXamarin> encuesta;
            // The survey check runs again on every tap. A failed request shows the exception text
            // and cancels the navigation.
            try
            {
                var respuestaEncuesta = await BaseService.GetAsync("api/v1/cliente/encuesta", "id=" + usuario.Id.ToString(), false);
                encuesta = JsonConvert.DeserializeObject<List<EncuestaXamarin>>(respuestaEncuesta);
            }
            catch (Exception ex)
            {
                await DisplayAlert(Title, ex.Message, "Aceptar");
                return;
            }
            // Pending surveys block every menu entry, so the user can only open the surveys page
            // or cancel.
            if (encuesta.Any())
            {
                var menu = await DisplayActionSheet(
                                              this.Title,
                                              "Tenes Encuestas Sin Responder",
                                              "Cancelar", "Ir a Encuestas");
                // The action sheet returns the text of the pressed button, or null when it is
                // dismissed. Any button except "Cancelar" opens the surveys page.
                if (menu != null && !menu.Equals("Cancelar"))
                {
                    await Navigation.PushModalAsync(new EncuestasPage());
                }
                return;
            }

            // This uses Contains, not equality, so any ClassId that includes "Mis Turnos" takes
            // this branch.
            if (item.ClassId.Contains("Mis Turnos"))
            {
                Detail = new NavigationPage(new MisTurnosPage());
            }
            else if (item.ClassId == "Entrenamiento")
            {
                // A module counts as active when exactly one entry in Modulos has a Nombre equal
                // to ClassId. No match blocks the entry, and SingleOrDefault throws if two entries
                // match.
                if (usuario.Modulos.SingleOrDefault(u => u.Nombre.Equals(item.ClassId)) == null)
                {
                    await DisplayAlert(Title, "No tenés este Módulo Activo. Pedíselo a tu Gimnasio.", "Aceptar");
                    return;
                }
                var page = (Page)Activator.CreateInstance(item.TargetType);
                page.Title = item.Title;
                Detail = new NavigationPage(new RutinasListPage());

            }
            else if (item.ClassId == "Nutricion")
            {
                if (usuario.Modulos.SingleOrDefault(u => u.Nombre.Equals(item.ClassId)) == null)
                {
                    await DisplayAlert(Title, "No tenés este Módulo Activo. Pedíselo a tu Gimnasio.", "Aceptar");
                    return;
                }
                var page = (Page)Activator.CreateInstance(item.TargetType);
                page.Title = item.Title;
                Detail = new NavigationPage(new Dietas());
            }
            else if (item.ClassId == "Progreso")
            {
                var page = (Page)Activator.CreateInstance(item.TargetType);
                page.Title = item.Title;
                Detail = new NavigationPage(new DashboardPage());
            }
            else if (item.ClassId == "Enciclopedia")
            {
                var page = (Page)Activator.CreateInstance(item.TargetType);
                page.Title = item.Title;
                Detail = new NavigationPage(new GrupoMuscularPage());
            }
            else if (item.ClassId == "Dietas")
            {
                var page = (Page)Activator.CreateInstance(item.TargetType);
                page.Title = item.Title;
                Detail = new NavigationPage(new Dietas());
            }
            else if (item.ClassId == "Mis Encuestas")
            {
               // This entry only shows a message and never changes Detail.
               await DisplayAlert(Title, "No hay encuestas actualmente", "Aceptar");
            }
            else if (item.ClassId == "Turnos")
            {
                if (usuario.Modulos.SingleOrDefault(u => u.Nombre.Equals(item.ClassId)) == null)
                {
                    await DisplayAlert(Title, "No tenés este Módulo Activo. Pedíselo a tu Gimnasio.", "Aceptar");
                    return;
                }
                var page = (Page)Activator.CreateInstance(item.TargetType);
                page.Title = item.Title;
                Detail = new NavigationPage(new TurnosPage());
            }
            else
            {
                // For any other entry, the page is built from the item's TargetType, which needs a
                // parameterless constructor and must be a Page or the cast throws.
                var page = (Page)Activator.CreateInstance(item.TargetType);
                page.Title = item.Title;
                Detail = new NavigationPage(page);
            }

			// This closes the menu only after a successful navigation; every early return above
			// leaves it open.
			IsPresented = false;
    
			// Clearing the selection lets the same entry fire again on the next tap. The
			// ItemSelected event it raises has a null item and is ignored by the null check.
			MasterPage.ListView.SelectedItem = null;
		}

        async void ToolbarItem_Clicked(object sender, EventArgs e)
        {
            // This restores the normal icon that the "MensajeNuevo" subscription replaced with the
            // red one.
            chatToolbarItem.Icon = "chat.png";
            await Navigation.PushModalAsync(new NoticiasPage());
        }

        private async void ToolbarItem_Clicked_1(object sender, EventArgs e)
        {
            // The card page opens modally on top of the shell, leaving Detail unchanged.
            await Navigation.PushModalAsync(new CarnetPage());
        }
    }
}
