// Stand-in for Firebase Analytics (Firebase.Analytics): the namespace only. The game imports it but calls
// nothing of it, so this empty class just makes the namespace exist.
namespace Firebase.Analytics
{
    internal static class FirebaseAnalytics
    {
    }
}
