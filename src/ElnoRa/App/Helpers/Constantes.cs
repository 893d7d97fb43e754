/*
 * Holds a shared key string for the active user entry.
 */
using System;

namespace ElnoRa.App.Helpers
{
    public static class Constantes
    {
        public static readonly String UsuarioActivoKey = "UsuarioActivo";
    }
}
