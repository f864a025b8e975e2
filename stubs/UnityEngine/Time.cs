// Stand-in for Unity's Time: only the time scale, which starts at 1.
namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1;
    }
}
