// Stand-in for XNA 3.1 on Xbox 360: the Thread.SetProcessorAffinity extension (pins nothing here).

namespace System.Threading
{
    /// <summary>
    /// The Xbox thread extension.
    /// </summary>
    public static class ThreadExtensions
    {
        /// <summary>
        /// On the console this pins the thread to hardware threads; here the system schedules it.
        /// </summary>
        public static void SetProcessorAffinity(this Thread thread, params int[] hardwareThreads)
        {
        }
    }
}
