/*
 * Holds an in-memory key/value store for the whole process. It is lost when the app exits and is
 * emptied by Clear.
 */
using System.Collections.Generic;

namespace ElnoRa.App.Helpers
{
    public static class Session
    {
        private static IDictionary<string, object> session = new Dictionary<string, object>();

        public static void Add(string key, object value)
        {
            // Adding an existing key is silently ignored, so the first value stored for a key
            // stays until Clear.
            if (!session.ContainsKey(key))
                session.Add(key, value);
        }
        public static bool ContainsKey(string key)
        {
            return session.ContainsKey(key);
        }

        public static object Get(string key)
        {
            // A missing key gives null, which looks the same as a key stored with a null value.
            if (!session.ContainsKey(key))
                return null;
            else
                return session[key];
        }

        public static void Clear()
        {
            session.Clear();
        }
    }
}
