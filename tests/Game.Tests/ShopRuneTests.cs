/*
 * Checks the shop shown after a bonus stage, the rune choice at each new level, and what each rune
 * does in play. Buy, Description and Count read facts out of GameRun screen dumps. AtNewLevel and
 * NewLevel push a match to the rune panel of the next level, and Runes maps on-screen rune
 * descriptions back to the rune_ field names of MatchData. Spawn and EnemyShot place enemies and
 * enemy bullets directly in the main stage, so that each rune effect can be triggered on demand.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Game;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The shop between sub-levels and the runes at each new level.</summary>
    public class ShopRuneTests
    {
        /// <summary>
        /// Finds an item's sprite button followed by its Price label and returns "sprite price",
        /// for example "buyEnough 15". It returns "none" when the item has no priced button. The
        /// item name goes into the pattern unescaped, so it must be plain text.
        /// </summary>
        static string Buy(string screen, string item)
        {
            Match m = Regex.Match(screen, item + " sprite=(\\w+) \\[button\\]\\s+Price \"(\\d+)\"");
            return m.Success ? m.Groups[1].Value + " " + m.Groups[2].Value : "none";
        }

        /// <summary>
        /// Finishes a dodge stage, then sets 100 coins, 2 health and an ammo upgrade level of 8
        /// before the shop appears; the offered items and prices reflect those values.
        /// </summary>
        [Fact]
        public void Shop_AfterBonusStage_HealsRaisesHealthShieldWithPricesAndLimits_RefusesWithoutCoins()
        {
            using (var run = new GameRun(veteran: true))
            {
                run.Level.SwitchStage(StageType.DODGE);
                run.UI.ShowLevel();
                for (int i = 0; i < 60 && run.Level.currentStage.stageType == StageType.DODGE; i++)
                {
                    run.Do("wait 1");
                }
                MatchData m = run.Match;
                m.ship_coins = 100;
                m.ship_health = 2;
                m.upgrade_maxAmmo = 8;
                // Health below max offers a repair for 15, and with the ammo upgrade at 8 no ammo
                // item is offered. The next main stage, 1-2, waits unstarted behind the shop.
                string shop = run.Do("wait 2", "show");
                Assert.Contains("HealthLabel \"Repair 1 health\"", shop);
                Assert.Equal("buyEnough 15", Buy(shop, "Health"));
                Assert.Equal("buyEnough 25", Buy(shop, "Shield"));
                Assert.Equal("none", Buy(shop, "Ammo"));
                Assert.Contains("stage MAIN level 1-2 (not started)", shop);

                // The repair takes health from 2 to 3 at max 3, and coins from 100 to 85. Once
                // health is full the item becomes +1 max health for 40, and buying it raises both
                // values to 4, leaving 45 coins.
                string heal = run.Do("tap Health", "show");
                Assert.Equal(new[] { 3, 3, 85 }, new[] { m.ship_health, m.ship_maxHealth, m.GetCoins() });
                Assert.Contains("[sound] shipHeal", heal);
                Assert.Contains("HealthLabel \"+1 max health\"", heal);
                Assert.Equal("buyEnough 40", Buy(heal, "Health"));

                run.Do("tap Health");
                Assert.Equal(new[] { 4, 4, 45 }, new[] { m.ship_health, m.ship_maxHealth, m.GetCoins() });

                // The shield upgrade costs 25 and leaves 20 coins, which is below both remaining
                // prices. Both buttons switch to buyNotEnough sprites but keep their prices.
                string shield = run.Do("tap Shield", "show");
                Assert.Contains("[sound] shopBuy", shield);
                Assert.Equal(new[] { 4f, 4f, 20f }, new[] { m.upgrade_maxShield, m.ship_maxShield, m.GetCoins() });
                Assert.Equal("buyNotEnough 25", Buy(shield, "Shield"));
                Assert.Equal("buyNotEnough 40", Buy(shield, "Health"));

                // Tapping an unaffordable item plays notEnoughCoins and changes nothing.
                string refused = run.Do("tap Shield");
                Assert.Contains("[sound] notEnoughCoins", refused);
                Assert.Equal(new[] { 4f, 4f, 20f }, new[] { m.upgrade_maxShield, m.ship_maxShield, m.GetCoins() });

                string after = run.Do("tap Continue", "wait 1", "show");
                Assert.DoesNotContain("ShopPanel", after);
                // Carriage returns are removed so that the \n checks the stage line ends without
                // "(not started)".
                Assert.Contains("stage MAIN level 1-2\n", after.Replace("\r", ""));
            }
        }

        /// <summary>
        /// Returns a live GameRun that the caller must dispose. It has a standard match started,
        /// the named runes marked taken through their public rune_ fields, and health set, and it
        /// stands at the next level's rune choice. An unknown rune name makes GetField return null,
        /// so SetValue throws a NullReferenceException.
        /// </summary>
        static GameRun AtNewLevel(int health, params string[] taken)
        {
            var run = new GameRun(veteran: true);
            run.Do("tap Play", "tap Select");
            foreach (string rune in taken)
            {
                typeof(MatchData).GetField("rune_" + rune).SetValue(run.Match, true);
            }
            run.Match.ship_health = health;
            NewLevel(run);
            return run;
        }

        /// <summary>
        /// Setting sub-level 3 before NextMainStage makes it advance to the next level rather than
        /// the next sub-level. The one-second wait lets the rune panel appear.
        /// </summary>
        static void NewLevel(GameRun run)
        {
            run.Match.match_subLevel = 3;
            run.Level.NextMainStage();
            run.Do("wait 1");
        }

        /// <summary>
        /// Returns the text of the first Description label, or "" if there is none. Without
        /// Singleline, . stops at line ends, so the greedy match stays on one line.
        /// </summary>
        static string Description(string screen)
        {
            return Regex.Match(screen, "Description \"(.*)\"").Groups[1].Value;
        }

        /// <summary>
        /// Maps each rune description, as rendered in the current language, to a name made from its
        /// config field minus "_description". ToDictionary throws if two runes share a text.
        /// </summary>
        static Dictionary<string, string> Runes(GameRun run)
        {
            return run.Level.config.runeConfig.GetType().GetFields().Where(f => f.Name.EndsWith("_description"))
                .ToDictionary(f => ((TextTranslation)f.GetValue(run.Level.config.runeConfig)).GetText(), f => f.Name.Replace("_description", ""));
        }

        /// <summary>
        /// Three distinct runes are offered and browsed with Next and Previous, and each icon must
        /// match its description. Select takes the rune on screen, here the second one, and only
        /// that rune's rune_ flag may end up set.
        /// </summary>
        [Fact]
        public void Runes_NewLevelOffersThreeDifferent_BrowseAndSelectTakesTheShownOne()
        {
            using (var run = AtNewLevel(1))
            {
                Dictionary<string, string> runes = Runes(run);
                string first = run.Screen();
                Assert.Contains("stage MAIN level 2-1 (not started)", first);
                Assert.Contains("Next \"Next\" [button]", first);
                Assert.DoesNotContain("Previous \"", first);
                string second = run.Do("tap Next", "show");
                string third = run.Do("tap Next", "show");
                Assert.Contains("Previous \"Previous\" [button]", third);
                Assert.DoesNotContain("Next \"", third);
                var offered = new[] { first, second, third }.Select(s => runes[Description(s)]).ToList();
                Assert.Equal(3, offered.Distinct().Count());
                Assert.All(new[] { first, second, third }, s => Assert.Contains("Visual sprite=rune_" + runes[Description(s)] + "_icon", s));

                Assert.Equal(Description(second), Description(run.Do("tap Previous", "show")));
                string started = run.Do("tap Select", "wait 1", "show");
                Assert.DoesNotContain("RunePanel", started);
                Assert.Contains("stage MAIN level 2-1\n", started.Replace("\r", ""));
                var taken = typeof(MatchData).GetFields().Where(f => f.Name.StartsWith("rune_") && (bool)f.GetValue(run.Match)).Select(f => f.Name);
                Assert.Equal(new[] { "rune_" + offered[1] }, taken);
            }
        }

        [Theory]
        [InlineData("heal", 3, 3)]
        [InlineData("maxHealth", 2, 4)]
        public void EnoughRunes_OffersExactlyTheThreeLeft_HealAndMaxHealthApply_SkipsWhenTooFew(string pick, int health, int maxHealth)
        {
            // With six runes taken, exactly the three remaining ones are offered. heal takes 1
            // health to 3 at max 3, and maxHealth adds one to both values, giving 2 of 4. At the
            // next level, with one more rune taken, no rune panel appears.
            using (var run = AtNewLevel(1, "doubleReflect", "doubleHit", "doubleDamageWall", "enemiesExplode", "halfChargeTime", "spawnBullets"))
            {
                Dictionary<string, string> runes = Runes(run);
                var screens = new[] { run.Screen(), run.Do("tap Next", "show"), run.Do("tap Next", "show") };
                Assert.Equal(new[] { "extraShield", "heal", "maxHealth" }, screens.Select(s => runes[Description(s)]).OrderBy(s => s));
                // Goes back to the first offer, then forward until the chosen rune shows. It is
                // among the three asserted above, so the loop ends.
                run.Do("tap Previous", "tap Previous");
                while (runes[Description(run.Screen())] != pick) run.Do("tap Next");
                run.Do("tap Select");
                Assert.Equal(new[] { health, maxHealth }, new[] { run.Match.ship_health, run.Match.ship_maxHealth });

                NewLevel(run);
                string skipped = run.Screen();
                Assert.DoesNotContain("RunePanel", skipped);
                Assert.Contains("stage MAIN level 3-1\n", skipped.Replace("\r", ""));
            }
        }

        /// <summary>
        /// Spawns one enemy of the given type for each y value through MainStage's non-public
        /// SpawnEnemy and places it at x 3.6. Only the first enemy of each returned list is kept
        /// and positioned.
        /// </summary>
        static List<EnemyBase> Spawn(GameRun run, EnemyType type, params float[] ys)
        {
            MainStage stage = run.Level.mainStage;
            EnemyBase prefab = stage.enemyPatterns.enemies.First(e => e.type == type);
            MethodInfo spawn = typeof(MainStage).GetMethod("SpawnEnemy", BindingFlags.NonPublic | BindingFlags.Instance);
            return ys.Select(y =>
            {
                EnemyBase e = ((List<EnemyBase>)spawn.Invoke(stage, new object[] { prefab, null, false, 0 }))[0];
                e.SetPosXY(3.6f, y);
                return e;
            }).ToList();
        }

        /// <summary>
        /// Fires one enemy bullet straight down from (3.6, 3.5), on the same x as the spawned
        /// enemies.
        /// </summary>
        static void EnemyShot(GameRun run)
        {
            BulletsLogic.instance.Shoot(new Vector2(3.6f, 3.5f), new Vector2(0, -1), run.Level.gameObject, MainBulletType.ENEMY_BULLET);
        }

        /// <summary>
        /// Counts lines that begin with the given text followed by a space, so "bullet
        /// FRIENDLY_BULLET" does not also count "bullet FRIENDLY_BULLET_SMALL".
        /// </summary>
        static int Count(string screen, string line)
        {
            return Regex.Matches(screen, "^" + Regex.Escape(line) + " ", RegexOptions.Multiline).Count;
        }

        [Theory]
        [InlineData("doubleReflect")]
        [InlineData("doubleHit")]
        [InlineData("doubleDamageWall")]
        [InlineData("enemiesExplode")]
        [InlineData("halfChargeTime")]
        [InlineData("spawnBullets")]
        [InlineData("extraShield")]
        public void RuneEffects(string rune)
        {
            using (var run = new GameRun(veteran: true))
            {
                // Only extraShield starts at sub-level 3. Every rune flag is set by reflection
                // after the match has begun.
                run.Match.match_subLevel = rune == "extraShield" ? 3 : 0;
                run.Do("tap Play", "tap Select", "wait 0.5");
                run.Level.avoidDead = true;
                MatchData m = run.Match;
                typeof(MatchData).GetField("rune_" + rune).SetValue(m, true);
                switch (rune)
                {
                    case "doubleReflect":
                        run.Do("down Left", "wait 0.1");
                        EnemyShot(run);
                        Assert.Equal(2, Count(run.Do("wait 0.5", "show"), "bullet FRIENDLY_BULLET"));
                        break;
                    case "doubleHit":
                        // Two scouts stand at y 4 and 6 on the same x, and a single shot must kill
                        // both.
                        Spawn(run, EnemyType.MAIN_SCOUT, 4f, 6f);
                        run.Do("down Right", "up Right", "wait 0.6");
                        Assert.Equal(2, m.match_enemiesKilled);
                        break;
                    case "doubleDamageWall":
                        EnemyBase rock = Spawn(run, EnemyType.MAIN_ROCK, 5f)[0];
                        run.Do("down Right", "up Right", "wait 0.5");
                        Assert.Equal(1, rock.pieces[0].health);
                        break;
                    case "enemiesExplode":
                        Spawn(run, EnemyType.MAIN_SCOUT, 5f);
                        // Killing one scout releases three small friendly bullets.
                        Assert.Equal(3, Count(run.Do("down Right", "up Right", "wait 0.45", "show"), "bullet FRIENDLY_BULLET_SMALL"));
                        break;
                    case "halfChargeTime":
                        // Holding Right for half a second is enough for one SHIP3 shot.
                        Assert.Equal(1, Count(run.Do("down Right", "wait 0.5", "up Right", "show"), "bullet SHIP3"));
                        break;
                    case "spawnBullets":
                        EnemyShot(run);
                        Assert.Equal(6, Count(run.Do("wait 0.5", "show"), "bullet FRIENDLY_BULLET_SMALL"));
                        // The shot still costs health, which ends at 2. Compare the extraShield
                        // case, where the shot is absorbed and health stays 3.
                        Assert.Equal(2, m.ship_health);
                        break;
                    case "extraShield":
                        GameObject extra = run.Level.mainStage.mainShip.extraShield;
                        Assert.Contains("[sound] shipExtraShieldRecharged", run.Do("wait 0.1"));
                        Assert.True(extra.activeSelf);
                        EnemyShot(run);
                        Assert.Contains("[sound] shipExtraShieldHit", run.Do("wait 0.5"));
                        Assert.Equal(3, m.ship_health);
                        Assert.False(extra.activeSelf);
                        // The shield does not recharge within 50 s after the hit but does within
                        // the next 6 s. So the recharge comes more than 50 s after the hit and no
                        // later than 56.5 s after the shot.
                        Assert.DoesNotContain("shipExtraShieldRecharged", run.Do("wait 50"));
                        Assert.Contains("[sound] shipExtraShieldRecharged", run.Do("wait 6"));
                        break;
                }
            }
        }

        /// <summary>
        /// In the infinite style, with the shield upgrade at 8, only ammo is offered. Selecting
        /// options 0 and 1 directly is refused with notEnoughCoins and leaves 30 coins. Buying ammo
        /// for 25 leaves 5, sets max ammo to 4 and sets the recharge rate to 4 × 0.35 = 1.4.
        /// </summary>
        [Fact]
        public void ShopSelect_InfiniteAndLimitsHideAndRefuse_AmmoRaisesMaxAndRecharge()
        {
            using (var run = new GameRun(veteran: true))
            {
                run.Do("tap Play", "tap Select");
                MatchData m = run.Match;
                m.match_style = StyleType.INFINITE;
                m.upgrade_maxShield = 8;
                m.ship_coins = 30;
                run.UI.ShowShopPanel();
                string shop = run.Do("wait 0.5", "show");
                Assert.Equal("none", Buy(shop, "Health"));
                Assert.Equal("none", Buy(shop, "Shield"));
                Assert.Equal("buyEnough 25", Buy(shop, "Ammo"));
                run.UI.shopPanel.Select(0);
                run.UI.shopPanel.Select(1);
                // The count runs over the whole run log, so no other refusal may occur earlier in
                // this run.
                Assert.Equal(2, Regex.Matches(run.Everything, @"\[sound\] notEnoughCoins").Count);
                Assert.Equal(30, m.GetCoins());

                run.Do("tap Ammo");
                Assert.Equal(new[] { 5f, 4f, 4f, 4f * 0.35f }, new[] { m.GetCoins(), m.upgrade_maxAmmo, m.ship_maxAmmo, m.ship_ammoRechargeRate });
                Assert.Equal("buyNotEnough 25", Buy(run.Screen(), "Ammo"));
            }
        }
    }
}
