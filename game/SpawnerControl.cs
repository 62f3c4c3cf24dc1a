/*
 * Spawns pooled enemies at the spawner's own position, either on a timer while autospawn is set or
 * on demand through SpawnCharacter; Pause and Unpause switch the timer off and on.
 */
using UnityEngine;

public class SpawnerControl : MonoBehaviour
{
	public string type;
	
	public bool autospawn = false;
	public float respawnTime = 1f;
	private float respawnCooldown = 1f;
	
	public string[] characterType;
	
	void Start () 
	{
		// A random start of 0 to 1 seconds staggers the spawners.
		respawnCooldown = UnityEngine.Random.value;
	}
	
	void Update () 
	{
		if(autospawn)
		{
			respawnCooldown -= Time.deltaTime;
			if(respawnCooldown <= 0)
			{
				string characterType = this.characterType[Random.Range(0, this.characterType.Length)];
				
				// Only types containing the enemy tag spawn; any other type just restarts the
				// timer.
				if(characterType.Contains(GameConfig.ENEMY_TYPE_TAG))
				{
					SpawnEnemy(transform.position, characterType, true);
				}
							
				// For example, respawnTime 1 puts the next spawn 1 to 2 seconds later.
				respawnCooldown = respawnTime + Random.value;
			}
			
		}
	}
	
	public void Pause()
	{
		autospawn = false;
	}
	
	public void Unpause()
	{
		autospawn = true;
	}

    public void SpawnCharacter()
    {
		string characterType = this.characterType[Random.Range(0, this.characterType.Length)];
				
		if(characterType.Contains(GameConfig.ENEMY_TYPE_TAG))
		{
			SpawnEnemy(transform.position, characterType, true);
		}
    }
	
	public void SpawnEnemy(Vector3 position, string type, bool autochase)
	{
		GameObject enemyToSpawn;
		
		// A null from the pool means nothing spawns; Reset runs before the object is activated.
		if((enemyToSpawn = StandardGameplayObjects.GetCharacter(type, false)) != null)
		{
			enemyToSpawn.GetComponent<EnemyControl>().Reset(position, autochase);
			enemyToSpawn.SetActiveRecursively(true);
		}	
	}
	
	void OnDrawGizmos()
	{
		Gizmos.color = enabled ? Color.red : Color.yellow;
		Gizmos.DrawSphere(transform.position, 0.5f);
	}
}
