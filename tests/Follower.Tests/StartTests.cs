using Xunit;

namespace Follower.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartLoadsMainAndRunsFrames()
        {
            using var session = new Session();
            session.Run("wait 1");
            Assert.Equal(31, UnityEngine.Time.frameCount);
            Assert.Contains("scenes: Main", session.Run("show"));
        }
    }
}
