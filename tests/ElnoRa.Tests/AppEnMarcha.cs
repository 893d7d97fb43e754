using System;
using System.IO;
using System.Linq;
using ElnoRa.Host;
using Microsoft.AspNetCore.Builder;
using Plugin.Settings;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ElnoRa.Tests
{
    /// <summary>
    /// The app started the way a user starts it: the gym server stand-in on a free loopback port,
    /// the phone stand-in with its own settings file, and the real App on it.
    /// </summary>
    public abstract class AppEnMarcha : IDisposable
    {
        protected const string Martin = "30111222";
        protected const string Carlos = "28999888";
        protected const string Lucia = "33444555";

        readonly WebApplication servidor;
        readonly string archivo = Path.Combine(Path.GetTempPath(), "elnora-pruebas", Guid.NewGuid() + ".json");
        protected Telefono Telefono;

        protected AppEnMarcha()
        {
            CrossSettings.Archivo = archivo;
            servidor = ServidorGym.Crear("http://127.0.0.1:0");
            servidor.StartAsync().GetAwaiter().GetResult();
        }

        protected string Directorio => servidor.Urls.First() + "/";

        protected string Encender()
        {
            Telefono?.Apagar();
            Telefono = new Telefono(Directorio, TextWriter.Null);
            return Telefono.Encender();
        }

        protected string Hacer(string comando) => Telefono.Ejecutar(comando);

        /// <summary>The gym server goes down, as when the network or the server fails.</summary>
        protected void ApagarServidor() => servidor.StopAsync().GetAwaiter().GetResult();

        /// <summary>
        /// Starts the app, chooses the gym and signs in with user and password.
        /// </summary>
        protected string Ingresar(string usuario, string clave = null)
        {
            Encender();
            Hacer("tap Zeta Fitness");
            Hacer("type Usuario " + usuario);
            Hacer("type Clave " + (clave ?? usuario));
            return Hacer("tap Ingresar");
        }

        public void Dispose()
        {
            Telefono?.Apagar();
            servidor.StopAsync().GetAwaiter().GetResult();
            File.Delete(archivo);
        }
    }
}
