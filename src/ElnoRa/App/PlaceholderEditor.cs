/*
 * An Editor that adds a bindable Placeholder text and PlaceholderColor. Both values are stored
 * through BindableProperty, so they can be bound or styled. Nothing in this class draws them.
 */
using Xamarin.Forms;

namespace ElnoRa.App
{
    public class PlaceholderEditor : Editor
    {
        /// <summary>
        /// Placeholder defaults to null and PlaceholderColor defaults to gray.
        /// </summary>
        public static BindableProperty PlaceholderProperty = BindableProperty.Create("Placeholder", typeof(string), typeof(PlaceholderEditor), default(string));
        public static BindableProperty PlaceholderColorProperty = BindableProperty.Create("PlaceholderColor", typeof(Color), typeof(PlaceholderEditor), Color.Gray);

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public Color PlaceholderColor
        {
            get { return (Color)GetValue(PlaceholderColorProperty); }
            set { SetValue(PlaceholderColorProperty, value); }
        }
    }
}
