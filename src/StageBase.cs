/*
 * Runs one stage of play as a chain of coroutines. InitStage shows the ship and background and
 * starts UpdateWaves, which waits for the stage to start, plays any pending tutorials, spawns the
 * chosen enemy patterns, then waits for the enemies to clear before EndStage and NextStage hand
 * control to levelLogic. Per-run state lives in stageData, which ResetStage creates and CleanStage
 * zeroes; the spawn coroutines, the input handlers and Update all read and write it. Subclasses
 * supply SpawnEnemy and may override the hold hooks, SwitchedPattern and any stage step. Patterns
 * are picked by difficulty window and template usage, so repeats are spread out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Base;

namespace Game
{
	public abstract class StageBase : LevelMonoBehaviour
	{
		public StageType stageType;
		public ShipBase ship;
		public EnemyPatternList enemyPatterns;
		public StageBackground background;
		public ParticleSystem airParticles;
		[HideInInspector]
		public StageData stageData;

		/// <summary>
		/// Implemented by each stage type; returns every object created for one queued spawn, which
		/// SpawnPattern then sorts into props or enemies by enemyData.isProp.
		/// </summary>
		protected abstract List<EnemyBase> SpawnEnemy(EnemyBase enemyBase, EnemyPath path, bool infiniteLoop, int value);
		
		/// <summary>
		/// Must run before InitStage or CleanStage on a fresh stage, because CleanStage uses
		/// stageData without a null check. Clearing usedEnemyTemplates restarts the least-used
		/// rotation in GetEnemyPattern, and the shuffles change which of several equally used
		/// patterns is met first.
		/// </summary>
		public virtual void ResetStage()
		{
			if(stageData == null)
            {
                stageData = new StageData();
            }
            stageData.usedEnemyTemplates.Clear();
			Utils.ShufflePatternsList(enemyPatterns.patterns);
			Utils.ShufflePatternsList(enemyPatterns.specialPatterns);
            CleanStage();
		}
		
		/// <summary>
		/// CleanStage runs first so coroutines, invokes, enemies and props left from a previous run
		/// are gone before the new wave loop starts; the object is reactivated only after that
		/// cleanup has deactivated it.
		/// </summary>
		public virtual void InitStage()
		{
			CleanStage();

			background.TransitionBackgroundIn();
            ship.UpdateSprite();
			ship.StopFlashEffect();
			ship.SetPosY(uiLogic.configUI.shipPositionY, false);
            ship.piece.SetActive(false);
            ship.piece.TransitionIn();
			if(ship.trailParticles1 != null){ship.trailParticles1.Play();}
            airParticles.Play();
			gameObject.SetActive(true);

			matchData.match_invincibleTime = 0;
			uiLogic.hudPanel.HideLevelText();
			uiLogic.HideTutorialPanel();

            // Started by name, so StopAllCoroutines in CleanStage and ForceEndStage stops it
            // together with every nested step it has started.
            StartCoroutine("UpdateWaves");
		}

		/// <summary>
		/// Removes all enemies and all props, persistent ones included, and marks the stage as not
		/// started; moving on is left to NextStage, which WrapUpStage or ForceEndStage call
		/// afterwards.
		/// </summary>
		protected virtual void EndStage()
		{
			RemoveActiveEnemies();
            RemoveActiveProps(true);
			stageData.stageStarted = false;
			if(ship.trailParticles1 != null){ship.trailParticles1.Stop();}
			ship.piece.TransitionOut();
		}

		/// <summary>
		/// A MAIN stage moves to another stage type except on the last sub-level or in ONEDIMENSION
		/// style, where it goes to the next main stage. For example with game_subLevelsPerLevel 4,
		/// sub-levels 0 to 2 switch to another stage and sub-level 3 goes to the next main stage.
		/// Other stage types always return to the next main stage with the switch sound.
		/// </summary>
		protected virtual void NextStage()
		{
			CleanStage();
			if(stageType == StageType.MAIN)
			{
				if(matchData.match_subLevel < config.game_subLevelsPerLevel - 1 && matchData.match_style != StyleType.ONEDIMENSION)
				{
					levelLogic.NextOtherStage();
					SoundManager.instance.PlaySound(AudioLogic.instance.stageSwitch);
				}
				else
				{
					levelLogic.NextMainStage();
				}
			}
			else
			{
				levelLogic.NextMainStage();
                SoundManager.instance.PlaySound(AudioLogic.instance.stageSwitch);
			}
		}

		/// <summary>
		/// Stopping coroutines and pending Invokes first keeps the wave loop or a scheduled
		/// EndStage/NextStage from acting after the reset; then input and start flags, coin total,
		/// enemies and props are cleared and the stage hidden.
		/// </summary>
		protected virtual void CleanStage()
		{
			StopAllCoroutines();
			CancelInvoke();
			airParticles.Stop();
			stageData.totalCoins = 0;
			stageData.leftUsed = false;
			stageData.rightUsed = false;
			stageData.leftPressed = false;
			stageData.rightPressed = false;
			stageData.stageStarted = false;
			background.TransitionBackgroundOut();
			RemoveActiveEnemies();
            RemoveActiveProps(true);
			gameObject.SetActive(false);
		}

        /// <summary>
        /// Cancels the running wave loop, then schedules either the victory panel (a win outside
        /// INFINITE style) or EndStage after 0.5 s followed by NextStage after 1 s, the same
        /// half-second gap WrapUpStage uses. A win in INFINITE style therefore just moves on to the
        /// next stage.
        /// </summary>
        public virtual void ForceEndStage(bool victory)
        {
			StopAllCoroutines();
			CancelInvoke();
            if(victory && matchData.match_style != StyleType.INFINITE)
            {
				Invoke("ShowVictory", 0.5f);
            }
            else
            {
                Invoke("EndStage", 0.5f);
                Invoke("NextStage", 1);
            }
        }

		/// <summary>
		/// Called by name through Invoke from ForceEndStage.
		/// </summary>
		protected virtual void ShowVictory()
		{
			uiLogic.ShowGameOverPanel(true);
		}

		protected virtual void ShowDefeat()
		{
			uiLogic.ShowGameOverPanel(false);
		}

		/// <summary>
		/// patternTime is the clock that SpawnPattern compares queued spawn times against, so spawn
		/// timing follows speedFactor and stops while paused. Held sides call the hold hooks once
		/// per unpaused frame.
		/// </summary>
		protected virtual void Update()
		{
			if(!paused)
			{
				stageData.patternTime += Time.deltaTime * speedFactor;

                if(stageData.leftPressed)
                {
                    HoldLeft();
                }
                if(stageData.rightPressed)
                {
                    HoldRight();
                }
			}
		}

        /// <summary>
        /// Returns every tracked enemy to its pool, then empties the list in one step after the
        /// loop.
        /// </summary>
        protected void RemoveActiveEnemies()
        {
            foreach(EnemyBase enemy in stageData.activeEnemies)
            {
                enemy.PoolEnemy();
            }
			stageData.activeEnemies.Clear();
        }

        protected void AddEnemy(EnemyBase enemy)
        {
            stageData.activeEnemies.Add(enemy);
        }

        /// <summary>
        /// The wait loops in ShowTutorials, SpawnEnemies and WrapUpStage end only when
        /// activeEnemies is empty, so each spawned enemy has to leave the list through here or
        /// RemoveActiveEnemies for the stage to finish.
        /// </summary>
        public void RemoveEnemy(EnemyBase enemy)
        {
            stageData.activeEnemies.Remove(enemy);
        }

        public void AddProp(EnemyBase prop)
        {
            stageData.activeProps.Add(prop);
        }

        public void RemoveProp(EnemyBase prop)
        {
            stageData.activeProps.Remove(prop);
        }

        /// <summary>
        /// Builds a new list instead of removing during iteration. With removePersistent false,
        /// props whose enemyData.isPersistent is set (such as the rune pieces queued by SpawnRune)
        /// are carried into the new list; every other prop transitions out and is dropped from
        /// tracking.
        /// </summary>
        protected void RemoveActiveProps(bool removePersistent)
        {
            List<EnemyBase> newList = new List<EnemyBase>();
            foreach(EnemyBase prop in stageData.activeProps)
            {
                if(removePersistent || !prop.enemyData.isPersistent)
                {
                    prop.TransitionPiecesOut();
                }
                else
                {
                    newList.Add(prop);
                }
            }
            stageData.activeProps = newList;
        }

		/// <summary>
		/// Each step is awaited in turn, so tutorials never overlap the regular spawns and
		/// WrapUpStage begins only after every queued spawn has been created.
		/// </summary>
		protected IEnumerator UpdateWaves()
		{
            yield return StartCoroutine("WaitToStartWave");
			yield return StartCoroutine("ShowTutorials");
			yield return StartCoroutine("SpawnEnemies");
			yield return StartCoroutine("WrapUpStage");
		}

        /// <summary>
        /// After a fixed 1.5 s, non-MAIN stages start on their own; a MAIN stage polls every 0.1 s
        /// until stageStarted becomes true, then hides the HUD elements.
        /// </summary>
        protected virtual IEnumerator WaitToStartWave()
        {
            yield return new WaitForSeconds(1.5f);

            if(stageType != StageType.MAIN)
            {
                stageData.stageStarted = true;
            }

            while(!stageData.stageStarted)
            {
                yield return new WaitForSeconds(0.1f);
            }
            uiLogic.hudPanel.HideElements();
        }
        
		/// <summary>
		/// Replaces the spawn queue with an empty list; SpawnRune and SpawnPattern only append to
		/// it afterwards. Each tutorial runs only while its match flag is unset, then sets the
		/// match flag and the global flag, saving global data only when the global flag changes.
		/// </summary>
		protected virtual IEnumerator ShowTutorials()
        {
            stageData.enemiesToAdd = new List<EnemyToAdd>();

            if(stageType == StageType.CIRCLE && !matchData.tutorialData.stageCircleCompleted)
            {
                uiLogic.tutorialPanel.ShowCirclePanel();
                yield return new WaitForSeconds(uiLogic.configUI.waitTutorialTime);
                // leftUsed and rightUsed only become true through PressLeft and PressRight after
                // the stage has started, so this waits until both sides have been pressed at least
                // once.
                while(!stageData.leftUsed || !stageData.rightUsed)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                matchData.tutorialData.stageCircleCompleted = true;
                if(!globalData.tutorialData.stageCircleCompleted)
                {
                    globalData.tutorialData.stageCircleCompleted = true;
                    globalData.SaveGlobalData();
                }
                uiLogic.HideTutorialPanel();
            }
            else if(stageType == StageType.DODGE && !matchData.tutorialData.stageDodgeCompleted)
            {
                uiLogic.tutorialPanel.ShowDodgePanel();
                yield return new WaitForSeconds(uiLogic.configUI.waitTutorialTime);
                while(!stageData.leftUsed || !stageData.rightUsed)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                matchData.tutorialData.stageDodgeCompleted = true;
                if(!globalData.tutorialData.stageDodgeCompleted)
                {
                    globalData.tutorialData.stageDodgeCompleted = true;
                    globalData.SaveGlobalData();
                }
                uiLogic.HideTutorialPanel();
            }
            else if(stageType == StageType.MIRROR && !matchData.tutorialData.stageMirrorCompleted)
            {
                uiLogic.tutorialPanel.ShowMirrorPanel();
                yield return new WaitForSeconds(uiLogic.configUI.waitTutorialTime);
                while(!stageData.leftUsed || !stageData.rightUsed)
                {
                    yield return new WaitForSeconds(0.1f);
                }
                matchData.tutorialData.stageMirrorCompleted = true;
                if(!globalData.tutorialData.stageMirrorCompleted)
                {
                    globalData.tutorialData.stageMirrorCompleted = true;
                    globalData.SaveGlobalData();
                }
                uiLogic.HideTutorialPanel();
            }
			else if(stageType == StageType.MAIN)
			{
                // The hold and bars tutorials just wait 8 s; the shoot, shield and charge
                // tutorials spawn a tutorial pattern and wait for its enemies to be gone. Each is
                // followed by a 1 s pause.
                if(!matchData.tutorialData.stageMainHoldCompleted)
                {
					uiLogic.tutorialPanel.ShowMainHoldPanel();
                    yield return new WaitForSeconds(8);

					matchData.tutorialData.stageMainHoldCompleted = true;
					if(!globalData.tutorialData.stageMainHoldCompleted)
					{
						globalData.tutorialData.stageMainHoldCompleted = true;
						globalData.SaveGlobalData();
					}
					uiLogic.HideTutorialPanel();

					yield return new WaitForSeconds(1);
                }
                
				if(!matchData.tutorialData.stageMainShootCompleted)
				{
					uiLogic.tutorialPanel.ShowMainShootPanel();
					// Intensity 0 makes GetEnemyPattern ignore the difficulty window and match on
					// the filter alone.
					EnemyPattern ep = GetEnemyPattern(0, EnemyPatternFilter.SHOOT_TUTORIAL);
					// SpawnPattern returns once every queued spawn has been created, not when the
					// enemies are defeated, hence the wait on activeEnemies below.
					yield return StartCoroutine("SpawnPattern", ep);
					while(stageData.activeEnemies.Count > 0)
					{
						yield return new WaitForSeconds(0.1f);
					}
					matchData.tutorialData.stageMainShootCompleted = true;
					if(!globalData.tutorialData.stageMainShootCompleted)
					{
						globalData.tutorialData.stageMainShootCompleted = true;
						globalData.SaveGlobalData();
					}
					uiLogic.HideTutorialPanel();

					yield return new WaitForSeconds(1);
				}

				if(!matchData.tutorialData.stageMainShieldCompleted)
				{
					uiLogic.tutorialPanel.ShowMainShieldPanel();
					EnemyPattern ep = GetEnemyPattern(0, EnemyPatternFilter.SHIELD_TUTORIAL);
					yield return StartCoroutine("SpawnPattern", ep);
					while(stageData.activeEnemies.Count > 0)
					{
						yield return new WaitForSeconds(0.1f);
					}
					matchData.tutorialData.stageMainShieldCompleted = true;
					if(!globalData.tutorialData.stageMainShieldCompleted)
					{
						globalData.tutorialData.stageMainShieldCompleted = true;
						globalData.SaveGlobalData();
					}
					uiLogic.HideTutorialPanel();

					yield return new WaitForSeconds(1);
				}

				if(!matchData.tutorialData.stageMainBarsCompleted)
				{
					uiLogic.tutorialPanel.ShowMainBarsPanel();
                    yield return new WaitForSeconds(8);

					matchData.tutorialData.stageMainBarsCompleted = true;
					if(!globalData.tutorialData.stageMainBarsCompleted)
					{
						globalData.tutorialData.stageMainBarsCompleted = true;
						globalData.SaveGlobalData();
					}
					uiLogic.HideTutorialPanel();

					yield return new WaitForSeconds(1);
				}
				
				// Shown only on the last sub-level of a level, e.g. sub-level 3 when
				// game_subLevelsPerLevel is 4.
				if(!matchData.tutorialData.stageMainChargeCompleted && matchData.match_subLevel == config.game_subLevelsPerLevel - 1)
				{
					uiLogic.tutorialPanel.ShowMainChargePanel();
					EnemyPattern ep = GetEnemyPattern(0, EnemyPatternFilter.CHARGE_TUTORIAL);
					yield return StartCoroutine("SpawnPattern", ep);
					while(stageData.activeEnemies.Count > 0)
					{
						yield return new WaitForSeconds(0.1f);
					}
					matchData.tutorialData.stageMainChargeCompleted = true;
					if(!globalData.tutorialData.stageMainChargeCompleted)
					{
						globalData.tutorialData.stageMainChargeCompleted = true;
						globalData.SaveGlobalData();
					}
					uiLogic.HideTutorialPanel();
					// Props from the charge tutorial are removed, persistent ones included, before
					// the regular waves begin.
					RemoveActiveProps(true);

					yield return new WaitForSeconds(1);
				}

				uiLogic.HideTutorialPanel();
			}
		}

		/// <summary>
		/// Refreshes intensity, picks every pattern up front so totalCoins holds the coin value of
		/// the whole stage before anything spawns, then plays the picked patterns one after
		/// another.
		/// </summary>
		protected virtual IEnumerator SpawnEnemies()
        {
            matchData.UpdateIntensity();
            if(stageType == StageType.MAIN)
            {
                // Sub-levels 0 to 2 of a MAIN stage show the level text; later sub-levels queue a
                // rune instead, whose pieces spawn alongside the first pattern because they share
                // the enemiesToAdd queue that SpawnPattern drains.
                if(matchData.match_subLevel < 3)
                {
                    uiLogic.hudPanel.ShowLevelText();
                    yield return new WaitForSeconds(uiLogic.configUI.waitLevelTextTime);
                    uiLogic.hudPanel.HideLevelText();
                }
                else
                {
                    SpawnRune();
                }
            }
            
            List<EnemyPattern> eps = new List<EnemyPattern>();
			stageData.totalCoins = 0;
			// On sub-level 3 GetPatternCount returns 100, and each pick uses a rune-fill filter
			// chosen by level, not by intensity.
			int patternCount = GetPatternCount(matchData.match_intensity);
            for(int i = 0; i < patternCount; i++)
            {
                EnemyPattern ep;
                if(matchData.match_subLevel == 3)
                {
					EnemyPatternFilter f;
					if(!matchData.tutorialData.firstLevelCompleted)
					{
						f = EnemyPatternFilter.RUNE_FILL_TUTORIAL;
					}
					else
					{
                        // Levels 0 to 3 use their own fill filter, level 4 uses the boss fill
                        // unless the style is INFINITE, and levels above 4 share
                        // RUNE_FILL_NORMAL_5.
                        switch(matchData.match_level)
                        {
                            case 0:
                                f = EnemyPatternFilter.RUNE_FILL_NORMAL_0;
                                break;
                            case 1:
                                f = EnemyPatternFilter.RUNE_FILL_NORMAL_1;
                                break;
                            case 2:
                                f = EnemyPatternFilter.RUNE_FILL_NORMAL_2;
                                break;
							case 3:
								f = EnemyPatternFilter.RUNE_FILL_NORMAL_3;
								break;
							case 4:
								if(matchData.match_style == StyleType.INFINITE)
								{
									f = EnemyPatternFilter.RUNE_FILL_NORMAL_4;
								}
								else
								{
									f = EnemyPatternFilter.RUNE_FILL_BOSS;
								}
								break;
                            default:
                                f = EnemyPatternFilter.RUNE_FILL_NORMAL_5;
                                break;
                        }
					}
					ep = GetEnemyPattern(0, f);
                }
                else
                {
                    ep = GetEnemyPattern(matchData.match_intensity, EnemyPatternFilter.LEVEL_NORMAL);
                }
                // A null pick is skipped, so fewer than patternCount patterns may play.
                if(ep != null)
                {
                    eps.Add(ep);
					for(int j = 0; j < ep.e.Count; j++)
                    {
                        // Adds coins times count for each entry, e.g. an entry of 3 enemies worth
                        // 2 coins each adds 6.
                        EnemyData enemyData = config.GetEnemyData(enemyPatterns.enemies[ep.e[j].e].type);
						stageData.totalCoins += enemyData.coins * ep.e[j].c;
                    }
                }
            }

            foreach(EnemyPattern ep in eps)
			{
                SwitchedPattern();
                yield return StartCoroutine("SpawnPattern", ep);
                // With waitForEnemiesToStartPattern set, the next pattern waits for the field to
                // clear; otherwise it starts right after spawning. Between patterns,
                // non-persistent props are removed while persistent ones stay.
                while(stageData.waitForEnemiesToStartPattern && stageData.activeEnemies.Count > 0)
				{
					yield return new WaitForSeconds(0.1f);
				}
				yield return new WaitForSeconds(0.25f);
                RemoveActiveProps(false);
                yield return new WaitForSeconds(0.25f);
			}
		}

		/// <summary>
		/// Expands each entry into c queued spawns timed from w with spacing b, then resets
		/// patternTime and polls the queue every 0.01 s, spawning everything whose time has passed,
		/// until the queue is empty. infinteLoop is set for every pattern whose filter isn't
		/// LEVEL_NORMAL.
		/// </summary>
		protected virtual IEnumerator SpawnPattern(EnemyPattern ep)
		{
			for(int i = 0; i < ep.e.Count; i++)
			{
				for(int j = 0; j < ep.e[i].c; j++)
				{
					WaveEnemyData wed = ep.e[i];
                    EnemyToAdd enemyToAdd = new EnemyToAdd
                    {
                        enemyBase = enemyPatterns.enemies[wed.e],
                        infinteLoop = ep.f != EnemyPatternFilter.LEVEL_NORMAL,
                        value = ep.v
                    };
                    // A negative path index leaves the spawn without a path.
                    if(ep.e[i].p >= 0)
					{
						enemyToAdd.path = enemyPatterns.paths[wed.p];
					}
					// E.g. w 1, b 0.5, c 3 gives spawn times 1, 1.5 and 2.
					enemyToAdd.time = wed.w + (j == 0 ? 0 : wed.b * j);
					stageData.enemiesToAdd.Add(enemyToAdd);
				}
			}
			
			// Reset after queuing so queued times count from this moment; rune entries queued
			// earlier by SpawnRune are timed from here as well.
			stageData.patternTime = 0;

			while(stageData.enemiesToAdd.Count > 0)
			{
				// Spawned entries are collected and removed after the foreach, since removing from
				// enemiesToAdd while enumerating it would throw.
				List<EnemyToAdd> toRemove = new List<EnemyToAdd>();
				foreach(EnemyToAdd eta in stageData.enemiesToAdd)
				{
					if(eta.time <= stageData.patternTime)
					{
						List<EnemyBase> newEnemies = SpawnEnemy(eta.enemyBase, eta.path, eta.infinteLoop, eta.value);
                        foreach(EnemyBase newEnemy in newEnemies)
                        {
                            if(newEnemy.enemyData.isProp)
                            {
                                AddProp(newEnemy);
                                newEnemy.TransitionPiecesIn();
                            }
                            else
                            {
                                AddEnemy(newEnemy);
                            }
                            // Copies persistence from the queue entry onto the spawned object so
                            // RemoveActiveProps(false) keeps it between patterns.
                            if(eta.isPersistent)
                            {
                                newEnemy.enemyData.isPersistent = true;
                            }
                        }
						toRemove.Add(eta);
					}
				}
				foreach(EnemyToAdd remove in toRemove)
				{
					stageData.enemiesToAdd.Remove(remove);
				}
				yield return new WaitForSeconds(0.01f);
			}
		}

		/// <summary>
		/// Waits only for enemies, not props, then ends the stage and moves on half a second later.
		/// </summary>
		protected virtual IEnumerator WrapUpStage()
		{
			while(stageData.activeEnemies.Count > 0)
			{
				yield return new WaitForSeconds(0.1f);
			}
			EndStage();
			yield return new WaitForSeconds(0.5f);
			NextStage();
		}

		/// <summary>
		/// Only queues the rune's entries, marked persistent, with the filter chosen by level the
		/// same way as the fill filter in SpawnEnemies; they are spawned by the next SpawnPattern
		/// call.
		/// </summary>
		protected virtual void SpawnRune()
		{
            EnemyPatternFilter f;
			if(!matchData.tutorialData.firstLevelCompleted)
			{
				f = EnemyPatternFilter.RUNE_TUTORIAL;
            }
            else
            {
                switch(matchData.match_level)
                {
                    case 0:
                        f = EnemyPatternFilter.RUNE_NORMAL_0;
                        break;
                    case 1:
                        f = EnemyPatternFilter.RUNE_NORMAL_1;
                        break;
                    case 2:
                        f = EnemyPatternFilter.RUNE_NORMAL_2;
                        break;
					case 3:
						f = EnemyPatternFilter.RUNE_NORMAL_3;
						break;
					case 4:
						if(matchData.match_style == StyleType.INFINITE)
						{
							f = EnemyPatternFilter.RUNE_NORMAL_4;
						}
						else
						{
							f = EnemyPatternFilter.RUNE_BOSS;
						}
						break;
                    default:
                        f = EnemyPatternFilter.RUNE_NORMAL_5;
                        break;
                }
			}
            EnemyPattern ep = GetEnemyPattern(0, f);
            for(int i = 0; i < ep.e.Count; i++)
			{
				for(int j = 0; j < ep.e[i].c; j++)
				{
					EnemyToAdd enemyToAdd = new EnemyToAdd
                    {
                        enemyBase = enemyPatterns.enemies[ep.e[i].e]
                    };
                    if(ep.e[i].p > -1)
					{
						enemyToAdd.path = enemyPatterns.paths[ep.e[i].p];
					}
					enemyToAdd.time = ep.e[i].w + (j == 0 ? 0 : ep.e[i].b * j);
                    enemyToAdd.isPersistent = true;
					stageData.enemiesToAdd.Add(enemyToAdd);
				}
			}
		}

        /// <summary>
        /// Empty hook called before each regular pattern in SpawnEnemies.
        /// </summary>
        protected virtual void SwitchedPattern()
        {

        }

        /// <summary>
        /// Maps intensity to a difficulty window three intensity steps wide. Example: difficulties
        /// 0 to 100 over intensities 1 to 11 give difficultyDiff 10; intensity 6 gives maxDiff 50
        /// and minDiff 20. Among patterns with the filter and d in the window (any d at intensity
        /// 0), the first with an unused template t is recorded and returned; otherwise the
        /// least-used match is returned, the earliest winning ties, and its count is incremented.
        /// With no match, it retries three intensity steps lower while intensity is above 3, else
        /// returns null.
        /// </summary>
        protected EnemyPattern GetEnemyPattern(int intensity, EnemyPatternFilter filter)
        {
			float difficultyDiff = (float)(enemyPatterns.maxDifficulty - enemyPatterns.minDifficulty) / (config.game_maxIntensity - config.game_minIntensity);

            float maxDiff = enemyPatterns.minDifficulty + (intensity - config.game_minIntensity) * difficultyDiff;
            float minDiff = enemyPatterns.minDifficulty + (intensity - 3 - config.game_minIntensity) * difficultyDiff;
            EnemyPattern minPattern = null;
            int minTemplateUsage = 0;
            List<EnemyPattern> patternList;
            if(filter == EnemyPatternFilter.LEVEL_NORMAL)
            {
                patternList = enemyPatterns.patterns;
            }
            else
            {
                patternList = enemyPatterns.specialPatterns;
            }
            foreach(EnemyPattern ep in patternList)
            {
                if(ep.f == filter)
                {
                    if(intensity == 0 || (minDiff <= ep.d && ep.d <= maxDiff))
                    {
                        if(!stageData.usedEnemyTemplates.ContainsKey(ep.t))
                        {
                            stageData.usedEnemyTemplates.Add(ep.t, 1);
                            return ep;
                        }
                        else if(minPattern == null || stageData.usedEnemyTemplates[ep.t] < minTemplateUsage)
                        {
                            minTemplateUsage = stageData.usedEnemyTemplates[ep.t];
                            minPattern = ep;
                        }
                    }
                }
            }
            if(minPattern != null)
            {
                stageData.usedEnemyTemplates[minPattern.t] ++;
                return minPattern;
            }
            else
            {
                if(intensity > 3)
                {
                    return GetEnemyPattern(intensity - 3, filter);
                }
                return null;
            }
        }

        /// <summary>
        /// Reads the count range for this stage type from config; a stage type not listed keeps
        /// both bounds at 0.
        /// </summary>
        protected int GetPatternCount(int intensity)
		{
			int count = 0;
			int minPatternCount = 0;
			int maxPatternCount = 0;

			switch(stageType)
			{
				case StageType.MAIN:
					minPatternCount = config.mainConfig.minPatternCount;
					maxPatternCount = config.mainConfig.maxPatternCount;
					break;
				case StageType.DODGE:
					minPatternCount = config.dodgeConfig.minPatternCount;
					maxPatternCount = config.dodgeConfig.maxPatternCount;
					break;
				case StageType.MIRROR:
					minPatternCount = config.mirrorConfig.minPatternCount;
					maxPatternCount = config.mirrorConfig.maxPatternCount;
					break;
				case StageType.CIRCLE:
					minPatternCount = config.circleConfig.minPatternCount;
					maxPatternCount = config.circleConfig.maxPatternCount;
					break;
			}
			
			// The count scales with intensity: 5 of 10 gives halfway between min and max.
			float lerp = (float)intensity / config.game_maxIntensity;
			lerp = Mathf.Clamp01(lerp);
			count = Mathf.RoundToInt(Mathf.Lerp(minPatternCount, maxPatternCount, lerp));
            // Multiplies by 1.5 and rounds, e.g. 5 becomes 8; Mathf.RoundToInt rounds halves to
            // even, so 3 becomes 4.
            if(matchData.match_style == StyleType.ONEDIMENSION)
            {
                count = Mathf.RoundToInt(count * 1.5f);
            }
			// Sub-level 3 overrides everything above with 100 rune-fill picks.
			if(matchData.match_subLevel == 3)
			{
				count = 100;
			}
			return count;
		}

        /// <summary>
        /// Ignored until stageStarted, so presses during the start delay neither count toward
        /// tutorials nor trigger HoldLeft; leftUsed stays true until CleanStage resets it.
        /// </summary>
        public virtual void PressLeft()
        {
            if(stageData.stageStarted)
            {
                stageData.leftPressed = true;
                stageData.leftUsed = true;
            }
        }

		public virtual void PressRight()
		{
			if(stageData.stageStarted)
            {
                stageData.rightPressed = true;
                stageData.rightUsed = true;
            }
		}

		/// <summary>
		/// Empty here; Update calls it every unpaused frame while the left side is held.
		/// </summary>
		public virtual void HoldLeft()
        {
            
        }

        public virtual void HoldRight()
        {
            
        }

		/// <summary>
		/// Also ignored before the stage starts; once EndStage clears stageStarted, a release no
		/// longer clears leftPressed, which then stays set until CleanStage resets it.
		/// </summary>
		public virtual void ReleaseLeft()
		{
			if(stageData.stageStarted)
            {
                stageData.leftPressed = false;
            }
		}

		public virtual void ReleaseRight()
		{
			if(stageData.stageStarted)
            {
                stageData.rightPressed = false;
            }
		}
	}
}
