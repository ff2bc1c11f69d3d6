// Stand-in for Unity's job system (Unity.Jobs IJobParallelFor, Schedule, JobHandle): a scheduled
// job runs at once, every index in order, on the calling thread.
namespace Unity.Jobs
{
    public interface IJobParallelFor
    {
        void Execute(int index);
    }

    public partial struct JobHandle
    {
        /// <summary>The job already ran when it was scheduled, so there is nothing to wait for.</summary>
        public void Complete()
        {
        }
    }

    public static partial class IJobParallelForExtensions
    {
        public static JobHandle Schedule<T>(this T jobData, int arrayLength, int innerloopBatchCount, JobHandle dependsOn = default) where T : struct, IJobParallelFor
        {
            for (int i = 0; i < arrayLength; i++)
            {
                jobData.Execute(i);
            }

            return default;
        }
    }
}
