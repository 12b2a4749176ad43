/*
 * Drives the main stage's enemies through a GameRun and checks what they fire, how they answer
 * ship shots and how their paths loop. Arena opens a veteran run on the stage with the stage's
 * coroutines stopped. Spawn then adds one enemy of a chosen type on a path index. Watch advances
 * time in 0.03-second waits and records each bullet that appears as a Shot. The volley and answer
 * tests filter those shots by owner and check their angles with AssertSpread, so Spawn must follow
 * Arena, and Watch must follow the spawns whose shots it should catch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>Combat on the main stage (J6), what each main enemy type does (J7), and path loops.</summary>
    public class EnemyTests
    {
        /// <summary>
        /// A bullet as Watch first sees it: type, the object it reports as parent, direction,
        /// position at that moment, and T, the step count times 1/30 rather than measured game
        /// time.
        /// </summary>
        internal record Shot(MainBulletType Type, GameObject From, Vector2 Dir, Vector2 Pos, float T);

        /// <summary>
        /// Returns a run past the Play and Select taps with every coroutine on the main stage
        /// stopped, so tests add enemies themselves. avoidDead is set, which MainStageTests shows
        /// keeps a ship at 1 health from reaching 0.
        /// </summary>
        internal static GameRun Arena()
        {
            GameRun run = new GameRun(veteran: true);
            run.Do("tap Play", "tap Select");
            run.Level.mainStage.StopAllCoroutines();
            run.Level.avoidDead = true;
            return run;
        }

        /// <summary>
        /// Starts SpawnPattern with a one-entry pattern: the first template of the type, the path
        /// index and a count of 1. The enemy is read back at once, which relies on the coroutine
        /// adding it before its first yield, since StartCoroutine runs it up to there. Last returns
        /// the newest of that type, so a second portal spawned on the same run is the one returned.
        /// </summary>
        internal static MainEnemy Spawn(GameRun run, EnemyType type, int path)
        {
            MainStage stage = run.Level.mainStage;
            int e = stage.enemyPatterns.enemies.FindIndex(x => x.type == type);
            stage.StartCoroutine("SpawnPattern", new EnemyPattern { f = EnemyPatternFilter.SHOOT_TUTORIAL, e = { new WaveEnemyData { e = e, p = path, c = 1 } } });
            return (MainEnemy)stage.stageData.activeEnemies.Concat(stage.stageData.activeProps).Last(x => x.type == type);
        }

        /// <summary>
        /// Each step compares the active bullets with those of the step before. A bullet already
        /// present when Watch starts is therefore not reported, one that comes and goes between
        /// samples is missed, and a reused instance that was inactive counts again, because
        /// FindObjectsOfType returns only active objects.
        /// </summary>
        internal static List<Shot> Watch(GameRun run, float seconds, params string[] commands)
        {
            var shots = new List<Shot>();
            var last = new HashSet<MainBullet>(UnityEngine.Object.FindObjectsOfType<MainBullet>());
            run.Do(commands);
            for (float t = 0; t <= seconds; t += 1 / 30f)
            {
                var now = new HashSet<MainBullet>(UnityEngine.Object.FindObjectsOfType<MainBullet>());
                // Pos is read when the bullet is first seen, so it may lie up to one step past
                // where it was fired.
                shots.AddRange(now.Where(b => !last.Contains(b)).Select(b => new Shot(b.type, b.parentObject, b.direction, b.GetPosXY(), t)));
                last = now;
                run.Do("wait 0.03");
            }
            return shots;
        }

        static float Deg(Vector2 v)
        {
            return Mathf.Atan2(v.y, v.x) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// Signed turn from one direction to another, folded into -180 to 180: from 170 to -170
        /// degrees the raw -340 leaves 20.
        /// </summary>
        static float Angle(Vector2 from, Vector2 to)
        {
            return (float)Math.IEEERemainder(Deg(to) - Deg(from), 360);
        }

        /// <summary>
        /// Measures each shot's direction against the line from its own position to aim, sorts the
        /// angles and requires exactly count of them, each within 3 degrees of its place.
        /// </summary>
        static void AssertSpread(List<Shot> shots, Vector2 aim, int count, float spread)
        {
            List<float> a = shots.Select(s => Angle(aim - s.Pos, s.Dir)).OrderBy(x => x).ToList();
            Assert.Equal(count, a.Count);
            for (int i = 0; i < count; i++)
            {
                // When count times spread is 360 the ring may start anywhere, so angles are taken
                // from the smallest: a spinner's 4 shots sit 0, 90, 180 and 270 above it.
                // Otherwise integer division places the angles at -spread, 0 or +spread. With 3
                // shots i*3/3-1 gives -1, 0, 1. With 6 it gives -1, -1, 0, 0, 1, 1, so a heavy
                // fires pairs at -30, 0 and 30. A single shot must point straight at the aim.
                Assert.InRange(count * spread == 360 ? a[i] - a[0] - spread * i : a[i] - spread * (i * 3 / count - 1), -3f, 3f);
            }
        }

        /// <summary>
        /// Plays the stage with its own waves running, from enemies entering and aiming through
        /// shield, shots and hits to game over.
        /// </summary>
        [Fact]
        public void Combat_EnemiesEnterAimAndShoot_ShieldAndShotsAnswer_HitsCostHealthToDefeat()
        {
            using (GameRun run = new GameRun(veteran: true))
            {
                MainStage stage = run.Level.mainStage;
                StageData st = stage.stageData;
                List<EnemyPattern> ps = stage.enemyPatterns.patterns;
                // Each found pattern is inserted at index 0, so the t 6 pattern ends up first and
                // the t 2 pattern second.
                foreach (int t in new[] { 2, 6 })
                {
                    EnemyPattern p = ps.Find(x => x.t == t);
                    ps.Remove(p);
                    ps.Insert(0, p);
                }
                run.Do("tap Play", "tap Select");
                for (int i = 0; i < 150 && st.activeEnemies.Count == 0; i++)
                {
                    run.Do("wait 0.03");
                }
                Assert.Contains("enemy MAIN_STATIC (1.60, 14.00)", run.Screen());

                string s = run.Do("wait 2.1", "show");
                Assert.Contains("enemy MAIN_STATIC (1.60, 10.00)", s);
                Assert.Contains("enemy MAIN_STATIC (5.60, 10.00)", s);
                Assert.Contains("enemy MAIN_LIGHT (3.60, 11.50)", s);
                Vector2 ship = stage.ship.GetPosXY();
                foreach (EnemyBase e in st.activeEnemies)
                {
                    // GetRotZ() + 90 matching the direction to the ship means the enemy's local up
                    // axis points at the ship.
                    Assert.InRange((float)Math.IEEERemainder(e.GetRotZ() + 90 - Deg(ship - e.GetPosXY()), 360), -2f, 2f);
                }
                MainBullet[] shots = UnityEngine.Object.FindObjectsOfType<MainBullet>();
                Assert.NotEmpty(shots);
                Assert.All(shots, b => Assert.InRange(Angle(ship - b.GetPosXY(), b.direction), -1f, 1f));

                // Right is tapped while Left still holds the shield up. The output must show a
                // friendly bullet and the reflect, absorb and destroy sounds, with no health lost.
                s = run.Do("down Left", "wait 1.75", "show", "down Right", "up Right", "wait 1.2", "up Left");
                Assert.Contains("bullet FRIENDLY_BULLET", s);
                Assert.Contains("[sound] shipShieldReflect", s);
                Assert.Contains("[sound] shipShieldAbsorb", s);
                Assert.Contains("[sound] enemyDestroy", s);
                Assert.Equal(3, run.Match.ship_health);
                Assert.Equal(3, run.Match.match_enemiesKilled);
                Assert.Equal(20f * 5 / st.totalCoins, run.Match.ship_coins, 3);

                // Waits up to 3 seconds for a hit. At the check the 1.5-second invincibility has
                // already begun running down, hence the 1.3 to 1.5 range.
                for (int i = 0; i < 100 && run.Match.ship_health == 3; i++)
                {
                    run.Do("wait 0.03");
                }
                Assert.Equal(2, run.Match.ship_health);
                Assert.InRange(run.Match.match_invincibleTime, 1.3f, 1.5f);
                s = run.Do("wait 0.3", "show");
                Assert.Contains("[sound] shipHit", run.Everything);
                // 2 of 3 health gives a fill of 0.67. The ship is drawn with alpha below 0.5.
                Assert.Contains("HealthBar fill=0.67", s);
                Assert.InRange(stage.ship.spriteRenderer.color.a, 0f, 0.5f);
                run.Do("wait 1");
                Assert.Equal(2, run.Match.ship_health);

                // Allows 30 seconds for the enemies to bring health to 0. The stage then shows the
                // game-over title and is not started.
                for (int i = 0; i < 60 && run.Match.ship_health > 0; i++)
                {
                    run.Do("wait 0.5");
                }
                s = run.Do("wait 1", "show");
                Assert.Contains("[sound] shipDestroy", run.Everything);
                Assert.Contains("Title \"Game over\"", s);
                Assert.Contains("(not started)", s);
            }
        }

        [Theory]
        [InlineData(EnemyType.MAIN_SCOUT, 0, MainBulletType.ENEMY_BULLET, 0, 0f)]
        [InlineData(EnemyType.MAIN_STATIC, 5, MainBulletType.ENEMY_BULLET, 0, 0f)]
        [InlineData(EnemyType.MAIN_STATIC, 0, MainBulletType.ENEMY_BULLET, 1, 0f)]
        [InlineData(EnemyType.MAIN_LIGHT, 0, MainBulletType.ENEMY_BULLET_SMALL, 1, 0f)]
        [InlineData(EnemyType.MAIN_CHARGER, 0, MainBulletType.CHARGER, 1, 0f)]
        [InlineData(EnemyType.MAIN_CATAPULT, 0, MainBulletType.ENEMY_BULLET, 3, 30f)]
        [InlineData(EnemyType.MAIN_HEAVY, 0, MainBulletType.ENEMY_BULLET_SMALL, 6, 30f)]
        [InlineData(EnemyType.MAIN_SPINNER, 0, MainBulletType.ENEMY_BULLET, 4, 90f)]
        [InlineData(EnemyType.MAIN_BOSS, 12, MainBulletType.ENEMY_BULLET, 8, 45f)]
        public void MainEnemy_FiresItsVolley(EnemyType type, int path, MainBulletType bullet, int count, float spread)
        {
            using (GameRun run = Arena())
            {
                MainEnemy e = Spawn(run, type, path);
                // Keeps only this enemy's shots over 5 seconds, and treats those within 0.3
                // seconds of the first as one volley. An enemy that fires nothing leaves the
                // volley empty, which the count check rejects.
                List<Shot> shots = Watch(run, 5).Where(s => s.From == e.gameObject).ToList();
                List<Shot> volley = shots.Where(s => s.T - shots[0].T < 0.3f).ToList();
                Assert.All(volley, s => Assert.Equal(bullet, s.Type));
                AssertSpread(volley, run.Level.mainStage.ship.GetPosXY(), count, spread);
                // The charger's shot is judged by its effect: the charged sound plays and the ship
                // loses one health.
                if (type == EnemyType.MAIN_CHARGER)
                {
                    Assert.Contains("[sound] enemyLaserCharged", run.Everything);
                    Assert.Equal(2, run.Match.ship_health);
                }
            }
        }

        /// <summary>
        /// pieces lists each piece's health after the hit, with - for a piece that is gone. answer
        /// and count are the bullets fired back, and dir is a direction one answer must take, NaN
        /// when unchecked.
        /// </summary>
        [Theory]
        [InlineData(EnemyType.MAIN_ROCK, 9, 0f, "2/3 3/3 3/3", null, 0, "enemyHit", float.NaN)]
        [InlineData(EnemyType.MAIN_WALL, 9, 0f, "2/2 2/2 2/2 2/2 2/2", null, 0, "enemyHitWall", float.NaN)]
        [InlineData(EnemyType.MAIN_WALL, 9, 0.6f, "- 2/2 2/2 2/2 2/2", null, 0, "enemyDestroy", float.NaN)]
        [InlineData(EnemyType.MAIN_RUBBER, 9, 0f, "1/1 1/1 1/1", null, 0, null, float.NaN)]
        [InlineData(EnemyType.MAIN_STAR, 9, 0f, "1/1 1/1 1/1", MainBulletType.ENEMY_BULLET_SMALL, 5, "enemyHitMetal", float.NaN)]
        [InlineData(EnemyType.MAIN_SPLITTER, 9, 0f, "1/1", MainBulletType.SHIP1, 2, null, 0f)]
        [InlineData(EnemyType.MAIN_CANNON, 9, 0f, "1/1", MainBulletType.SHIP1, 1, null, float.NaN)]
        [InlineData(EnemyType.MAIN_PORTAL, 9, 0f, "1/1", MainBulletType.SHIP1, 1, null, 90f)]
        [InlineData(EnemyType.MAIN_REFLECTOR, 0, 0f, "2/2 2/2", MainBulletType.ENEMY_BULLET_SMALL, 1, "shipShieldReflect", -90f)]
        [InlineData(EnemyType.MAIN_RUNE, 9, 1.3f, "4/8", null, 0, "enemyHit", float.NaN)]
        public void MainEnemy_AnswersAShipShot(EnemyType type, int path, float charge, string pieces, MainBulletType? answer, int count, string sound, float dir)
        {
            using (GameRun run = Arena())
            {
                // A portal needs a partner, spawned first on path 12, and the answers must come
                // from that partner.
                MainEnemy other = type == EnemyType.MAIN_PORTAL ? Spawn(run, type, 12) : null;
                MainEnemy e = Spawn(run, type, path);
                run.Do("wait 2.6");
                GameObject ship = run.Level.mainStage.ship.gameObject;
                List<Shot> shots = Watch(run, 0.9f, "down Right", "wait " + charge, "up Right").Where(x => x.From != ship).ToList();
                string s = run.Screen();
                Assert.Matches(type + @" \(.*\) pieces " + pieces + "\n", s);
                // With answer null no shot can match, so those rows require that nothing is fired
                // back.
                Assert.All(shots, x => Assert.Equal(answer, x.Type));
                Assert.All(shots, x => Assert.Equal((other ?? e).gameObject, x.From));
                if (count > 1)
                {
                    // 360 / count sends AssertSpread down its ring branch, so several answers must
                    // form a full ring.
                    AssertSpread(shots, new Vector2(), count, 360f / count);
                }
                Assert.Equal(count, shots.Count);
                if (!float.IsNaN(dir))
                {
                    // dir becomes a unit vector, -90 giving (0, -1), and one answer must be within
                    // 1 degree of it.
                    Assert.Contains(shots, x => Mathf.Abs(Angle(new Vector2(Mathf.Cos(dir * Mathf.Deg2Rad), Mathf.Sin(dir * Mathf.Deg2Rad)), x.Dir)) < 1);
                }
                if (sound != null)
                {
                    Assert.Contains("[sound] " + sound, run.Everything);
                }
            }
        }

        [Fact]
        public void Portal_WhosePartnerIsGone_SwallowsNothing_ANewPortalPairsWithIt()
        {
            using (GameRun run = Arena())
            {
                // Once its partner is killed, the lone portal returns no shot. A new portal on
                // path 12 then pairs with it, and exactly one shot leaves the new one.
                MainEnemy first = Spawn(run, EnemyType.MAIN_PORTAL, 12), e = Spawn(run, EnemyType.MAIN_PORTAL, 9);
                run.Do("wait 2.6");
                first.Kill();
                GameObject ship = run.Level.mainStage.ship.gameObject;
                Assert.DoesNotContain(Watch(run, 0.9f, "down Right", "wait 0", "up Right"), x => x.From != ship);
                MainEnemy next = Spawn(run, EnemyType.MAIN_PORTAL, 12);
                run.Do("wait 1.5");
                Assert.Single(Watch(run, 0.9f, "down Right", "wait 0", "up Right"), x => x.From == next.gameObject);
            }
        }

        [Fact]
        public void Props_TakeEnemyShots_RubberBouncesThemAndRockSwallowsThem()
        {
            using (GameRun run = Arena())
            {
                MainEnemy a = Spawn(run, EnemyType.MAIN_STATIC, 1), b = Spawn(run, EnemyType.MAIN_STATIC, 2);
                MainEnemy rubber = Spawn(run, EnemyType.MAIN_RUBBER, 10);
                Spawn(run, EnemyType.MAIN_ROCK, 11);
                List<Shot> shots = Watch(run, 3);
                // Over 3 seconds exactly three bullets appear: one from each static and one from
                // the rubber. The rock keeps all its pieces and the ship keeps its health.
                Shot fromA = shots.Single(x => x.From == a.gameObject), back = shots.Single(x => x.From == rubber.gameObject);
                Assert.Equal(MainBulletType.ENEMY_BULLET_SMALL, back.Type);
                // Exact equality: the bounce negates only x.
                Assert.Equal(new Vector2(-fromA.Dir.x, fromA.Dir.y), back.Dir);
                Assert.Contains("[sound] enemyBounce", run.Everything);
                Assert.Single(shots, x => x.From == b.gameObject);
                Assert.Equal(3, shots.Count);
                Assert.Contains("MAIN_ROCK (5.60, 8.00) pieces 3/3 3/3 3/3", run.Screen());
                Assert.Equal(3, run.Match.ship_health);
            }
        }

        [Theory]
        [InlineData(EnemyType.MAIN_FIELDDOWN, 0.5f)]
        [InlineData(EnemyType.MAIN_FIELDUP, 2f)]
        public void Fields_ChangeTheSpeedOfWhatCrossesThem_UntilItLeaves(EnemyType field, float enemyFactor)
        {
            using (GameRun run = Arena())
            {
                MainEnemy light = Spawn(run, EnemyType.MAIN_LIGHT, 15);
                Spawn(run, field, 12);
                run.Do("wait 2.4", "down Right", "up Right");
                Assert.Equal(enemyFactor, light.speedModifier);
                MainBullet shot = UnityEngine.Object.FindObjectsOfType<MainBullet>().Single(x => x.type == MainBulletType.SHIP1);
                var seen = new List<Vector2>();
                while (shot.gameObject.activeSelf)
                {
                    // Pairs the shot's height with its vertical speed divided by base speed and
                    // the match speed factor, so 1 means unchanged.
                    seen.Add(new Vector2(shot.GetPosY(), shot.rigidBody.velocity.y / shot.speed / run.Match.match_speedFactor));
                    run.Do("wait 0.03");
                }
                // Between heights 9.9 and 11.1 the factor must be 2 under either field, and below
                // 9.4 or above 11.6 it must be 1. In the margins either value passes, since v.y is
                // compared with itself.
                Assert.All(seen, v => Assert.Equal(v.x > 9.9f && v.x < 11.1f ? 2 : v.x < 9.4f || v.x > 11.6f ? 1 : v.y, v.y, 3));
                Assert.Contains(seen, v => v.y == 2);
                Assert.Contains(seen, v => v.x > 11.6f);
            }
        }

        [Fact]
        public void Teleporter_WarpsAlongItsMove_CannonSweepsItsBarrel()
        {
            using (GameRun run = Arena())
            {
                MainEnemy tp = Spawn(run, EnemyType.MAIN_TELEPORTER, 5), cannon = Spawn(run, EnemyType.MAIN_CANNON, 9);
                // min and max start at 0, so the recorded range always includes 0.
                float step = 0, min = 0, max = 0;
                Vector2 last = tp.GetPosXY();
                for (int i = 0; i < 150; i++)
                {
                    run.Do("wait 0.03");
                    step = Mathf.Max(step, Vector2.Distance(last, tp.GetPosXY()));
                    last = tp.GetPosXY();
                    float rot = (float)Math.IEEERemainder(cannon.GetRotZ(), 360);
                    min = Mathf.Min(min, rot);
                    max = Mathf.Max(max, rot);
                }
                // The largest single-step jump must be 1 to 2.5 units, and the cannon must reach
                // -60 and 60 to one decimal place.
                Assert.InRange(step, 1f, 2.5f);
                Assert.Equal(-60f, min, 1);
                Assert.Equal(60f, max, 1);
            }
        }

        [Theory]
        [InlineData(EnemyType.MAIN_RUNE, 9, "[sound] stageSwitch")]
        [InlineData(EnemyType.MAIN_BOSS, 12, "[sound] victory")]
        public void RuneAndBoss_EndTheStageWhenDestroyed(EnemyType type, int path, string end)
        {
            using (GameRun run = Arena())
            {
                MainEnemy e = Spawn(run, type, path);
                // With every piece at 1 health, the ship refills to 3 ammo and fires every 0.3
                // seconds until the enemy is gone, at most 40 times.
                e.pieces.ForEach(p => p.health = 1);
                for (int i = 0; i < 40 && e.gameObject.activeSelf; i++)
                {
                    run.Match.ship_ammo = 3;
                    run.Do("down Right", "up Right", "wait 0.3");
                }
                string s = run.Do("wait 1.5", "show");
                Assert.Contains(end, s);
                // Only text after the stage line is searched, so no MAIN_ enemy may remain listed
                // there.
                Assert.DoesNotContain("MAIN_", s.Substring(s.IndexOf("\nstage ")));
            }
        }

        [Theory]
        [InlineData(EnemyPathType.NORMAL, StyleType.PATIENT, false, 1)]
        [InlineData(EnemyPathType.LOOP_MEDIUM, StyleType.STANDARD, false, 2)]
        [InlineData(EnemyPathType.LOOP_MEDIUM, StyleType.PATIENT, false, 4)]
        [InlineData(EnemyPathType.LOOP_LARGE, StyleType.PATIENT, false, 2)]
        [InlineData(EnemyPathType.LOOP_LARGE, StyleType.STANDARD, true, int.MaxValue)]
        public void SetPath_LoopCounts_PatientDoubles_InfiniteNeverEnds(EnemyPathType type, StyleType style, bool infinite, int loops)
        {
            using (GameRun run = new GameRun(veteran: true))
            {
                run.Match.match_style = style;
                EnemyPath path = new EnemyPath { pathType = type, points = { new EnemyPathPoint { w = 2 }, new EnemyPathPoint { l = 0 } } };
                EnemyBase e = run.Level.mainStage.enemyPatterns.enemies[0];
                e.SetPath(path, infinite);
                // Loop counts are 1 for NORMAL and 2 for LOOP_MEDIUM, doubled under PATIENT, and
                // int.MaxValue when infinite, which also sets the first point's w to int.MaxValue.
                Assert.Equal(new[] { 0, loops }, e.path.points.Select(p => p.n));
                Assert.Equal(new[] { infinite ? int.MaxValue : 2f, 0 }, e.path.points.Select(p => p.w));
                // The path passed in keeps n at 0, so e.path holds points of its own.
                Assert.Equal(0, path.points[1].n);
            }
        }
    }
}
