// A stand-in for Android: the resource ids in Resource.Designer.cs are final here, so there is nothing to update.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
