/*
 * Spawns pooled enemies and bosses at ground points just off screen, on a cooldown tuned by level.
 * Start stores the single instance used by the static Pause, SetBossMode and isNormalMode, and
 * sets the cooldown. In Normal mode, Update spawns an enemy whenever the cooldown lapses. In Boss
 * mode it runs one boss burst and returns to Normal. In Paused mode it polls the enemy count so
 * that an arena wave advances once the count reaches zero.
 */
using System;
using System.Collections;
using UnityEngine;

public class SpawnerViewportControl : MonoBehaviour
{
	private Vector3 spawnPoint;
	/// <summary>
	/// The get random viewport point hit.  This is where we're gonna spawn.
	/// </summary>
	private RaycastHit groundHit;
	private NavMeshHit nvHit;
	private float num;
	public float cooldown = .5f;
	float lastSpawnTime;
	/// <summary>
	/// Set in Start; the static members dereference it, so they need Start to have run.
	/// </summary>
	static SpawnerViewportControl instance;
	
	SpawnMode spawnMode;
	
	int nvLayerMask;
	
	int bossCount;
	
	/// <summary>
	/// Holds the last counted number of enemies, refreshed at most once per SlowUpdateCooldown, so
	/// Paused mode may read a value up to that old.
	/// </summary>
	int activeEnemies;
	float lastSlowUpdate;
	public float SlowUpdateCooldown = 1f;

	void Start()
	{
		instance = this;
		lastSpawnTime = float.MinValue;
		nvLayerMask = StandardGameplayObjects.defaultNavMask;
		if (StandardGameplayObjects.playerProgress.currentLevelDifficulty == 0 
			&& PlayerProgress.GetInstance().isCampaignLevel)
		{
			// For a campaign level at difficulty 0, level index 0 gives 4 * 0.25 + 0.5 = 1.5 s,
			// and index 5 or above is held at 0.25 s. Campaign levels at other difficulties keep
			// the field's value.
			cooldown = ((4 - StandardGameplayObjects.gameConfig.GetLevelIndex()) * .25f) + .5f;
			if (cooldown < .25f)
			{
				cooldown = .25f;
			}
		} 
		else if (!PlayerProgress.GetInstance().isCampaignLevel)
		{
			getArenaCooldown();
		}
		lastSlowUpdate = Time.time;
	}

	// Update is called once per frame
	void Update() 
	{
		switch (spawnMode)
		{
			case SpawnMode.Normal:
				if (lastSpawnTime + cooldown < Time.time)
				{
					// StartCoroutine runs SpawnAtRandom up to its single yield at once, so
					// lastSpawnTime is set before the next frame checks it.
					StartCoroutine(SpawnAtRandom(false));
				}
				break;
			case SpawnMode.Boss:
				StartCoroutine(SpawnAtRandom(true));
				spawnMode = SpawnMode.Normal;
				break;
			case SpawnMode.Paused:
				DoSlowUpdate();
				if (PlayerProgress.GetInstance().isCampaignLevel) 
				{
					//do nothing
				} else
				{
					if (activeEnemies == 0)
					{
						PlayerProgress.GetInstance().currentLevelNumber++;
						PlayerProgress.GetInstance().playHistory.Peek().highestSublevelComplete 
							= PlayerProgress.GetInstance().currentLevelNumber;
						ToastControl.ShowToast(ToastControl.ToastType.CompleteWave);
						StandardGameplayObjects.playerControl.SetPreviousKillCount();
						StandardGameplayObjects.killCounterRenderer.enabled = true;
						spawnMode = SpawnMode.Normal;
						PlayerControl.cheatEnabled = false;
						
						// Levels below 8 are difficulty 0, levels 8 to 11 are difficulty 1, and 12
						// and up are difficulty 2.
						if (PlayerProgress.GetInstance().currentLevelNumber < 8)
						{
							PlayerProgress.GetInstance().currentLevelDifficulty = 0;
						}
						else if (PlayerProgress.GetInstance().currentLevelNumber < 12)
						{
							PlayerProgress.GetInstance().currentLevelDifficulty = 1;
						}
						else
						{
							PlayerProgress.GetInstance().currentLevelDifficulty = 2;
						}
						getArenaCooldown();
					}
				}
				break;
			default:
				
				break;
		}
	}
	
	public void DoSlowUpdate()
	{
		if (lastSlowUpdate + SlowUpdateCooldown < Time.time)
		{
			lastSlowUpdate = Time.time;
			SlowUpdate();
		}
	}
	
	void SlowUpdate()
	{
		activeEnemies = StandardGameplayObjects.FindObjectsOfType<EnemyControl>().Length;
	}
	
	public void getArenaCooldown()
	{
		// For arena levels, level 1 gives 7 * 0.25 - 0.5 = 1.25 s, while level 6 gives 0 and is
		// raised to the 0.1 s floor.
		cooldown = ((8 - PlayerProgress.GetInstance().currentLevelNumber) * .25f) - .5f;
		if (cooldown < .1f)
		{
			cooldown = .1f;
		}
	}
	
	public static bool isNormalMode()
	{
		if (instance.spawnMode == SpawnMode.Normal)
		{
			return true;
		}
		return false;
	}
	
	IEnumerator SpawnAtRandom(bool boss)
	{
		while (true)
		{
			// One viewport axis is pinned off screen and the other is uniform in 0..1, giving a
			// point just past an edge.
			if (GetRandomBool())
			{
				spawnPoint.x = GetRandomFixedViewport();
				spawnPoint.y = UnityEngine.Random.value;
			}
			else 
			{
				spawnPoint.y = GetRandomFixedViewport();
				spawnPoint.x = UnityEngine.Random.value;	
			}
			
			if (Physics.Raycast(StandardGameplayObjects.mainCamera.ViewportPointToRay(spawnPoint), 
			                    out groundHit, 
			                    float.PositiveInfinity, 
			                    StandardGameplayObjects.groundLayerMask))
			{

				if (NavMesh.SamplePosition(groundHit.point, out nvHit, 5f, nvLayerMask))
				{
					if (!boss)
					{
						SpawnEnemy(nvHit.position, "ENEMY_TYPE_STANDARD", true);
						lastSpawnTime = Time.time;
						break;
					}
					else
					{
						SpawnBoss(nvHit.position);
						if (--bossCount <= 0)
						{
							break;
						}
					}	
						
				}
			}
			else
			{
				// A miss ends a normal attempt without touching lastSpawnTime, so Update retries
				// next frame; in boss mode the loop retries until bossCount bosses are placed. A
				// hit with no nav mesh within 5 units retries in both modes.
				if (boss)
				{
					continue;
				} 
				break;
			}
		}
		yield return null;
	}
	
	float GetRandomFixedViewport()
	{
		if (UnityEngine.Random.value > .1f)
		{
			// 90% of the time the pinned axis lands at 1.2 (right or top); otherwise it lands at
			// -0.2.
			return 1.2f;
		}
		return -.2f;
	}
	
	bool GetRandomBool()
	{
		if (UnityEngine.Random.value > .5)
		{
			return true;
		}
		return false;
	}
	
	void SpawnEnemy(Vector3 position, string type, bool autochase)
	{
		
		
		// A null from the pool spawns nothing, though the caller still records the spawn time.
		GameObject enemyToSpawn = StandardGameplayObjects.GetRandomNonBoss();
		
		if (enemyToSpawn != null)
		{			
			enemyToSpawn.GetComponent<EnemyControl>().Reset(position, autochase);
			enemyToSpawn.SetActiveRecursively(true);
		}
	}
	
	void SpawnBoss(Vector3 position)
	{
		GameObject bossToSpawn = StandardGameplayObjects.GetBoss(string.Empty);
		if (bossToSpawn != null)
		{
			bossToSpawn.GetComponent<BasicBossControl>().Reset(position);
			bossToSpawn.SetActiveRecursively(true);
			bossToSpawn.GetComponent<BasicBossControl>().ArenaActivate();
		}
		else
		{
			UnityEngine.Debug.LogError("No Boss??");
		}
	}
	
	public enum SpawnMode
	{
		Normal,
		Boss,
		Paused
	};
	
	public static void Pause(bool pause)
	{
		if (pause)
		{
			if (!PlayerProgress.GetInstance().isCampaignLevel)
			{
				InGameMessage.GetInstance().ShowMessage("Finish them off!", UnityEngine.Color.white, false);
			}
			StandardGameplayObjects.killCounterRenderer.enabled = false;
			instance.spawnMode = SpawnMode.Paused;
		}
		else
		{
			instance.spawnMode = SpawnMode.Normal;
		}
	}
	
	public static void SetBossMode(int bossCount = 1)
	{
		InGameMessage.GetInstance().ShowMessage("Incoming Boss!", UnityEngine.Color.green, true);
		instance.spawnMode = SpawnMode.Boss;
		instance.bossCount = bossCount;
	}
}
