// Stand-in for the Plugin.Notifications library: the device's notification tray, which prints
// each notification and keeps what was sent.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Notifications.Abstractions;

namespace Plugin.Notifications.Abstractions
{
    public class Notification
    {
        public int Id { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public bool Vibrate { get; set; }
    }
}

namespace Plugin.Notifications
{
    public static class CrossNotifications
    {
        public static Bandeja Current { get; } = new Bandeja();
    }

    public class Bandeja
    {
        public List<Notification> Enviadas { get; } = new List<Notification>();

        public Task<int> Send(Notification notification)
        {
            Enviadas.Add(notification);
            // Only prints to the console, where the library shows a notification on the device.
            Console.WriteLine($"[notificacion {notification.Id}] {notification.Title}: {notification.Message}");
            return Task.FromResult(notification.Id);
        }
    }
}
