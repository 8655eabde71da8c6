// Stand-in for the Xbox-only Thread.SetProcessorAffinity: the desktop runtime schedules threads itself.
namespace System.Threading
{
    public static class ThreadAffinityExtensions
    {
        public static void SetProcessorAffinity(this Thread thread, params int[] processors)
        {
        }
    }
}
