// A stand-in for Android: the saved state handed to OnCreate (none, on a first start).
namespace Android.OS
{
    public class Bundle
    {
    }
}
