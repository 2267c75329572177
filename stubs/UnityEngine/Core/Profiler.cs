// Stand-in for Unity's Profiler memory figures: the managed heap's allocated bytes, the bytes the runtime has committed
// for it, and the difference.
using System;

namespace UnityEngine.Profiling
{
    public static class Profiler
    {
        /// <summary>
        /// Counts only the managed heap; Unity's figure counts native memory.
        /// </summary>
        public static long GetTotalAllocatedMemoryLong() => GC.GetTotalMemory(false);
        public static long GetTotalReservedMemoryLong() => Math.Max(GC.GetGCMemoryInfo().TotalCommittedBytes, GetTotalAllocatedMemoryLong());
        public static long GetTotalUnusedReservedMemoryLong() => GetTotalReservedMemoryLong() - GetTotalAllocatedMemoryLong();
    }
}
