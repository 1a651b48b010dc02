// Stand-in for Mono.Android's Android.Graphics: a decoded bitmap is only a token here, no pixels.
using Android.Content.Res;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        internal Bitmap()
        {
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        public static Bitmap DecodeResource(Resources res, int id)
        {
            return new Bitmap();
        }
    }
}
