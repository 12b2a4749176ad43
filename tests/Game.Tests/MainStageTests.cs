/*
 * Checks the ship's controls, its damage rules and the laser's reach on a running main stage.
 * AssertBar reads a bar's fill from show output and compares it, within 0.03, with a percentage
 * taken from MatchData. The damage and laser tests start from EnemyTests.Arena, so avoidDead is
 * set and the stage's coroutines are stopped.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The main stage's controls (J5), the ship taking damage and the laser's reach.</summary>
    public class MainStageTests
    {
        static void AssertBar(string screen, string bar, float percent)
        {
            // Takes the first fill after the bar's name. A missing bar leaves an empty group,
            // which float.Parse rejects with an exception. The invariant culture keeps the dot as
            // the decimal mark.
            string fill = Regex.Match(screen, bar + " fill=([0-9.]+)").Groups[1].Value;
            Assert.InRange(float.Parse(fill, CultureInfo.InvariantCulture), percent - 0.03f, percent + 0.03f);
        }

        [Fact]
        public void Controls_LeftHoldsADrainingShield_RightChargesAndFires_BarsFollow()
        {
            using (GameRun run = new GameRun(veteran: true))
            {
                run.Do("tap Play", "tap Select", "wait 2.5");
                run.Level.mainStage.StopAllCoroutines();
                MatchData m = run.Match;
                string s = run.Do("down Left", "wait 1", "show");
                Assert.Contains("[sound] shipShield\n", s);
                Assert.Contains("shield up", s);
                // After a second of holding Left the shield still reads 1.85 to 2. Another 2.05
                // seconds empties it, drops the shield and plays the not-enough sound.
                Assert.InRange(m.ship_shield, 1.85f, 2f);
                AssertBar(s, "ShieldBar", m.GetShieldPercent());
                s = run.Do("wait 2.05", "show");
                Assert.Contains("[sound] shipNotEnoughShield", s);
                Assert.DoesNotContain("shield up", s);
                Assert.Contains("ShieldBar fill=0.0", s);
                float empty = m.ship_shield;
                // Once released, the empty shield stays unchanged for 0.5 seconds, then recovers
                // to between 0.5 and 1.5 over the next 1.5 seconds.
                run.Do("up Left", "wait 0.5");
                Assert.Equal(empty, m.ship_shield);
                run.Do("wait 1.5");
                Assert.InRange(m.ship_shield, 0.5f, 1.5f);

                // A tap fires SHIP1, a 0.7-second hold fires SHIP2 with the charge sound, and a
                // 1.3-second hold fires SHIP3. Under LASER the same holds give LASER1 to LASER3.
                s = run.Do("down Right", "wait 0.1", "up Right", "wait 0.03", "show");
                Assert.Contains("bullet SHIP1", s);
                Assert.Contains("[sound] bulletMainShip", s);
                AssertBar(s, "AmmoBar", m.GetAmmoPercent());
                Assert.Contains("HealthBar", s);
                s = run.Do("wait 2", "down Right", "wait 0.7", "up Right", "wait 0.03", "show");
                Assert.Contains("[sound] shipCharge", s);
                Assert.Contains("bullet SHIP2", s);
                Assert.Contains("bullet SHIP3", run.Do("wait 2", "down Right", "wait 1.3", "up Right", "wait 0.03", "show"));
                // After 3 seconds of refill, three taps fire without the not-enough-ammo sound,
                // and the fourth plays it.
                s = run.Do("wait 3", "down Right", "up Right", "down Right", "up Right", "down Right", "up Right");
                Assert.DoesNotContain("[sound] shipNotEnoughAmmo", s);
                Assert.Contains("[sound] shipNotEnoughAmmo", run.Do("down Right", "up Right"));

                m.match_style = StyleType.LASER;
                s = run.Do("wait 3", "down Right", "up Right", "wait 0.03", "show");
                Assert.Contains("bullet LASER1", s);
                Assert.Contains("[sound] bulletMainLaser", s);
                Assert.Contains("bullet LASER2", run.Do("wait 2", "down Right", "wait 0.7", "up Right", "wait 0.03", "show"));
                Assert.Contains("bullet LASER3", run.Do("wait 2", "down Right", "wait 1.3", "up Right", "wait 0.03", "show"));
            }
        }

        [Fact]
        public void TakeDamage_Invincibility_BarsGuard_ExtraShield_Healing_AvoidDead_Death()
        {
            using (GameRun run = EnemyTests.Arena())
            {
                MainStage stage = run.Level.mainStage;
                MatchData m = run.Match;
                stage.TakeDamage(1);
                // The second hit lands inside the 1.5-second invincibility and costs nothing.
                stage.TakeDamage(1);
                Assert.Equal(2, m.ship_health);
                Assert.Equal(1.5f, m.match_invincibleTime);
                Assert.Contains("[sound] shipHit", run.Everything);
                run.Do("wait 0.3");
                Assert.InRange(stage.ship.spriteRenderer.color.a, 0f, 0.5f);
                // A negative amount heals and shows the heal particle.
                stage.TakeDamage(-1);
                Assert.Equal(3, m.ship_health);
                Assert.Contains("[sound] shipHeal", run.Everything);
                Assert.Contains(Object.FindObjectsOfType<ParticleElement>(), p => p.prefab == ParticlesLogic.instance.shipHeal.gameObject);

                run.Do("wait 1.5");
                // While the bars tutorial step is not completed, damage is ignored.
                m.tutorialData.stageMainBarsCompleted = false;
                stage.TakeDamage(1);
                Assert.Equal(3, m.ship_health);
                m.tutorialData.stageMainBarsCompleted = true;

                // The extra shield recharges within 0.1 seconds and takes the next hit in place of
                // health. With rune_spawnBullets it also releases 6 small friendly bullets. 1.6
                // seconds later it is gone, and a hit of 2 leaves 1 health.
                m.rune_extraShield = m.rune_spawnBullets = true;
                Assert.Contains("[sound] shipExtraShieldRecharged", run.Do("wait 0.1"));
                stage.TakeDamage(1);
                Assert.Equal(3, m.ship_health);
                Assert.Contains("[sound] shipExtraShieldHit", run.Everything);
                Assert.Equal(6, Object.FindObjectsOfType<MainBullet>().Count(b => b.type == MainBulletType.FRIENDLY_BULLET_SMALL));
                run.Do("wait 1.6");
                Assert.False(stage.mainShip.extraShield.activeSelf);
                stage.TakeDamage(2);
                Assert.Equal(1, m.ship_health);

                run.Do("wait 1.6");
                // avoidDead holds health at 1. Once it is cleared, the same hit brings health to 0
                // and ends the match.
                stage.TakeDamage(1);
                Assert.Equal(1, m.ship_health);
                run.Level.avoidDead = false;
                run.Do("wait 1.6");
                stage.TakeDamage(1);
                Assert.Equal(0, m.ship_health);
                string s = run.Do("wait 1", "show");
                Assert.Contains("[sound] shipDestroy", run.Everything);
                Assert.Contains("Title \"Game over\"", s);
                Assert.Contains("(not started)", s);
            }
        }

        [Fact]
        public void Laser_HitsOnlyTheFirstEnemyOnItsLine()
        {
            using (GameRun run = EnemyTests.Arena())
            {
                run.Match.match_style = StyleType.LASER;
                EnemyTests.Spawn(run, EnemyType.MAIN_FIELDUP, 9);
                // The mediums stand at (3.60, 10.00) and (3.60, 11.50) on the laser's line. A tap
                // costs the lower one a piece and the upper one none, and a 1.3-second charge
                // destroys the lower while the upper keeps 2/2.
                EnemyTests.Spawn(run, EnemyType.MAIN_MEDIUM, 0);
                EnemyTests.Spawn(run, EnemyType.MAIN_MEDIUM, 14);
                string s = run.Do("wait 2.4", "down Right", "up Right", "wait 0.03", "show");
                Assert.Contains("enemy MAIN_MEDIUM (3.60, 10.00) pieces 1/2", s);
                Assert.Contains("enemy MAIN_MEDIUM (3.60, 11.50) pieces 2/2", s);
                s = run.Do("wait 1", "down Right", "wait 1.3", "up Right", "wait 0.03", "show");
                Assert.DoesNotContain("(3.60, 10.00)", s);
                Assert.Contains("enemy MAIN_MEDIUM (3.60, 11.50) pieces 2/2", s);
                Assert.Equal(1, run.Match.match_enemiesKilled);
            }
        }
    }
}
