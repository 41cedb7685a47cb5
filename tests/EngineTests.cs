/*
 * Checks sprite path numbering and that DelayAction runs its action exactly once.
 */
using System.Threading;
using LAEngine;
using Xunit;

namespace LittleAdventure.Tests
{
    public class EngineTests
    {
        [Fact]
        public void SpriteFramesAreNumberedFromOne()
        {
            Assert.Equal(new[] { "img/enemy\\Golem\\hit1.png", "img/enemy\\Golem\\hit2.png", "img/enemy\\Golem\\hit3.png" },
                LAEngine.LAEngine.LoadSprites("enemy\\Golem\\hit", 3));
            Assert.Equal(new[] { "img/player/down2.png" }, LAEngine.LAEngine.LoadSprite("player/down2"));
        }

        [Fact]
        public void DelayedActionRunsOnceAfterTheDelay()
        {
            int runs = 0;
            LAEngine.LAEngine.DelayAction(50, () => Interlocked.Increment(ref runs));
            SpinWait.SpinUntil(() => runs > 0, 2000);
            // Waits through several more 50 ms intervals, so a repeated tick would push runs above
            // 1.
            Thread.Sleep(200);
            Assert.Equal(1, runs);
        }
    }
}
