// Stand-in for the Firebase Unity SDK's app object (Firebase.FirebaseApp; the SDK is not available here).
namespace Firebase
{
    public enum DependencyStatus
    {
        Available
    }

    public sealed class FirebaseApp
    {
        /// <summary>
        /// Everything Firebase needs is present here.
        /// </summary>
        public static DependencyStatus CheckDependencies()
        {
            return DependencyStatus.Available;
        }
    }
}
