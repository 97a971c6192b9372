using Xunit;
namespace Game.Tests
{
    public class SmokeTests
    {
        [Fact]
        public void Boots()
        {
            using (GameDriver g = new GameDriver())
            {
                g.Wait(5);
                Assert.Equal(DMGameSceneState.Home, DMGameManager.Instance.gameSceneState);
            }
        }
    }
}
