// Stand-in for FFImageLoading's CachedImage: with no renderer here, a plain Image.
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
    }
}
