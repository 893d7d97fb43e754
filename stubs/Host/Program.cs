// Stand-in for the phone that starts the app: `dotnet run --project stubs/Host -- <gym directory
// address>`, then one command a line on standard input (README); end of input quits.
using System;

namespace ElnoRa.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var telefono = new Telefono(args.Length > 0 ? args[0] : null, Console.Out);
            telefono.Encender();
            string linea;
            while ((linea = Console.ReadLine()) != null && !telefono.Apagado)
            {
                if (!string.IsNullOrWhiteSpace(linea))
                    telefono.Ejecutar(linea);
            }
            telefono.Apagar();
        }
    }
}
