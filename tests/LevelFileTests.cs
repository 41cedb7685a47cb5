/*
 * Checks the shipped level file by reading its levels through an LALoader path query and requiring
 * exactly the identifiers Level_0 and Level_1. For each level it checks that every entity in the
 * first layer is a known kind and that there is exactly one SpawnPoint with every EnemyPoint
 * placed before it. Each enemy list must hold one to five known names, and each NextLevel must
 * name an existing level.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using LAEngine;
using Xunit;

namespace LittleAdventure.Tests
{
    public class LevelFileTests
    {
        // LoadLevel reads the shipped file this way; a BattleCell subscribes to the player's
        // OnMoveEvent, which the SpawnPoint raises, so a level needs its EnemyPoints first.
        [Fact]
        public void EachLevelHoldsKnownEntitiesWithEnemyPointsBeforeTheSpawn()
        {
            LALoader loader = new LALoader("data/levels/LALevels.ldtk");
            JToken levels = loader.GetValue<JToken>("$.levels");
            string[] names = levels.Select(l => (string)l["identifier"]).ToArray();
            Assert.Equal(new[] { "Level_0", "Level_1" }, names);
            string[] kinds = { "Wall", "SpawnPoint", "MessageObject", "NextLevel", "EnemyPoint", "Armor", "Potion" };
            foreach (JToken level in levels)
            {
                // Only entities in the first layer are checked.
                JToken[] entities = level["layerInstances"][0]["entityInstances"].ToArray();
                string[] ids = entities.Select(e => e["__identifier"].ToString()).ToArray();
                Assert.All(ids, id => Assert.Contains(id, kinds));
                Assert.Single(ids, id => id == "SpawnPoint");
                // LastIndexOf gives -1 when no EnemyPoint exists, failing the lower bound, so each
                // level needs one; with SpawnPoint at index 4 the last EnemyPoint must sit at 0 to
                // 3.
                Assert.InRange(Array.LastIndexOf(ids, "EnemyPoint"), 0, Array.IndexOf(ids, "SpawnPoint") - 1);
                foreach (JToken e in entities.Where(e => e["__identifier"].ToString() == "EnemyPoint"))
                {
                    string[] enemies = e["fieldInstances"][0]["__value"].ToObject<string[]>();
                    Assert.InRange(enemies.Length, 1, 5);
                    Assert.All(enemies, n => Assert.Contains(n, new[] { "Skeleton", "TreeEnemy", "Golem" }));
                }
                foreach (JToken e in entities.Where(e => e["__identifier"].ToString() == "NextLevel"))
                    Assert.Contains(e["fieldInstances"][0]["__value"].ToString(), names);
            }
        }
    }
}
