/*
 * A routing effect that sends the shadow request to the platform effect registered under the fixed
 * identifier. It defaults to a black shadow with a 5-unit radius and offset.
 */
using Xamarin.Forms;

namespace ElnoRa.App.Effects
{
    public class ShadowEffect : RoutingEffect
    {
        public float Radius { get; set; }
        public Color Color { get; set; }
        public float DistanceX { get; set; }
        public float DistanceY { get; set; }

        public ShadowEffect() : base("MyCompany.LabelShadowEffect")
        {
            Color = Color.Black;
            Radius = 5.0f;
            DistanceX = 5.0f;
            DistanceY = 5.0f;
        }

    }
}
