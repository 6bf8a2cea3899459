// Stand-in for Android.Runtime.ResourceIdManager: makes a library's Resource ids take the app's values.
// On the stand-in host every part's Resource class keeps the values it ships with (each part reads its
// own Resources/ folder), so no id needs moving.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}
