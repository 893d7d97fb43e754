// Stand-in for the Plugin.Messaging library: the device's phone dialer, which prints the number
// dialled and keeps it.
using System;

namespace Plugin.Messaging
{
    public static class CrossMessaging
    {
        public static Mensajeria Current { get; } = new Mensajeria();
    }

    public class Mensajeria
    {
        public Discador PhoneDialer { get; } = new Discador();
    }

    public class Discador
    {
        public string UltimoNumero { get; private set; }

        public bool CanMakePhoneCall => true;

        public void MakePhoneCall(string number)
        {
            UltimoNumero = number;
            Console.WriteLine($"[llamando] {number}");
        }
    }
}
