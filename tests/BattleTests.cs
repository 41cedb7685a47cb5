/*
 * Checks how BattleEntity builds up action points, and how BattlePlayer loads hp and armor from
 * data/userdata.json and caps healing.
 */
using System.IO;
using LAEngine;
using Xunit;

namespace LittleAdventure.Tests
{
    public class BattleTests
    {
        [Fact]
        public void AgilityAddsUpAndEachTenPointsGiveOneAction()
        {
            // With agility 4, the points go 4, then 8, then 12. Only the third call reaches 10,
            // returns true and leaves 2.
            BattleEntity entity = new BattleEntity { agility = 4 };
            Assert.False(entity.AddAction());
            Assert.False(entity.AddAction());
            Assert.True(entity.AddAction());
            Assert.Equal(2, entity.actionPoint);
        }

        [Fact]
        public void ADeadEntityGetsNoAction()
        {
            BattleEntity entity = new BattleEntity { agility = 10, isDeath = true };
            Assert.False(entity.AddAction());
            Assert.Equal(0, entity.actionPoint);
        }

        [Fact]
        public void PlayerTakesHpAndArmorFromUserDataAndHealsUpToMaxHp()
        {
            Directory.CreateDirectory("data");
            // Overwrites any userdata.json under the working directory, because the BattlePlayer
            // constructor reads that file.
            File.WriteAllText("data/userdata.json", "{\"current_level\": \"Level_1\", \"hp\": 7, \"armor\": 10}");

            BattlePlayer player = new BattlePlayer();
            Assert.Equal(7, player.GetHP);
            Assert.Equal(10, player.SetGetArmor);

            player.AddHP(10);
            Assert.Equal(17, player.GetHP);
            // 17 + 10 would pass the maximum, so hp stops at GetMaxHP.
            player.AddHP(10);
            Assert.Equal(player.GetMaxHP, player.GetHP);
        }
    }
}
