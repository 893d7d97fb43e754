// Stand-in for ImageCircle's CircleImage: with no renderer here, an Image with a border setting.
using Xamarin.Forms;

namespace ImageCircle.Forms.Plugin.Abstractions
{
    public class CircleImage : Image
    {
        public int BorderThickness { get; set; }
        public Color BorderColor { get; set; }
    }
}
