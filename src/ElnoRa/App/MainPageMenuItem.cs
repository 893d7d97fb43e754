/*
 * Holds one side-menu entry: its Id, its text, its icon and the page type to open.
 */
using System;

namespace ElnoRa.App
{
    public class MainPageMenuItem
    {
        public MainPageMenuItem()
        {
            // Entries that never set TargetType open the home detail page.
            TargetType = typeof(MainPageDetail);
            ShowSeparator = false;
        }
        public int Id { get; set; }
        public string Title { get; set; }
        public string ClassId { get; set; }
        public string Icono { get; set; }
        public bool ShowSeparator
        {
            get; set;
        }

        public Type TargetType { get; set; }
    }
}
