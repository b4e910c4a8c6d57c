// Stand-in for the Unity engine's analytics (not Unity's code): nothing in the game calls it, so
// one empty type lets its using lines compile.
namespace UnityEngine.Analytics
{
    public static class Analytics { }
}
