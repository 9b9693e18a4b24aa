/*
 * Resetting the game boots the loading scene and checks what reaches the build scene: the player,
 * every server building definition, two CDN requests and an account id.
 */
using ClientLogic;
using Xunit;

namespace Security.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheLoadingSceneHandsOverToTheBuildSceneWithThePlayerAndTheDefs()
        {
            Game.Reset();
            Assert.True(Game.Booted);
            Assert.Equal("Captain", Game.BootedPlayer.Name);
            Assert.True(Game.BootedPlayer.Island.Buildings.ContainsKey("Headquarter"));
            Assert.Equal(Game.Server.Defs.Buildings.Count, Game.BootedDefs.Buildings.Count);
            Assert.Equal(2, Game.Server.CdnRequests);
            Assert.NotNull(Locator.Accounts.HybridId);
        }
    }
}
