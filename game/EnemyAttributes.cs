using UnityEngine;

/// <summary>
/// Encapsulates data for the AI for any type of enemy.
/// </summary>
public class EnemyAttributes : CharacterAttributes
{
    /// <summary>
    /// The amount of Koku the player will earn when the enemy is killed.
    /// </summary>
    public int kokuValue;

    /// <summary>
    /// The current state of the AI within the state machine.
    /// </summary>
    public EnemyState state;

    /// <summary>
    /// The square of the radius of the vision field.  Squared so that performance isn't obliterated when checking distances.
    /// </summary>
    public float visionRange;

    /// <summary>
    /// The maximum angle between a ray from the coneOrigin to the target and the right ray at the extremity of the field, above 
    /// which the AI considers the target to be out of sight.  If the AI can see behind them, this should be 180.
    /// </summary>
    public float visionAngle;

    /// <summary>
    /// The maximum distance the BasicAI can wander off of the starting point when in patrol mode.  
    /// BasicAI will choose a random point within this distance and wander there among several 
    /// control points before deciding on a new point.
    /// </summary>
    public float wanderDistance;

    /// <summary>
    /// The length of the cooldown after the enemy has been hit during which they will not try to attack
    /// </summary>
    public float takeDamageCooldown;

    /// <summary>
    /// How long remains of the enemy's takeDamageCooldown
    /// </summary>
    public float remainingCooldown;

    /// Armour is how much the enemy decreases player damage
    /// This is a multiplier (ie if the enemy has 2.0 armour, the player hits at 50% damage)
    /// On normal and hard mode it has a base because of how the enemy damage stats were changed

    /// <summary>
    /// Armour must reduce player damage.  Is a multiplier from player damage and NOT an additive adjustment to player damage.
    /// </summary>
    public float armour;

    /// <summary>
    /// Used to lower speed of enemy animation during transition to idle state.
    /// </summary>
    public float walkAnimationSpeed;

    /// <summary>
    /// Creates the EnemyAttributes from the config.
    /// </summary>
    /// <param name="config">Config.</param>
    /// <param name="configKey">Config key.</param>
    public EnemyAttributes(GameConfig.Enemy config, string configKey) : base(config, configKey)
    {
        ResetAttributes(config);
        kokuValue = config.kokuValue;
        // Stored as half the configured cone, measured from the facing direction to either edge.
        visionAngle = config.angle / 2f;

        // To save some processing down the road
        visionRange = config.visionRange * config.visionRange;
        wanderDistance = config.wanderDistance;
        walkAnimationSpeed = config.walkAnimationSpeed;
    }

    public static float easymultiplier;

    /// <summary>
    /// Read once when the class is first used; the arena branches below read currentLevelNumber
    /// from this cached reference while other checks call GetInstance.
    /// </summary>
    private static PlayerProgress playerProgress = PlayerProgress.GetInstance();
    /// <summary>
    /// Readies the enemy to go again.  Used in the constructor to start off the enemy and for resetting them after death.
    /// </summary>
    public void ResetAttributes(GameConfig.Enemy config)
    {
        base.ResetAttributes(config);
        state = EnemyState.Moving;
        remainingCooldown = 0;
        // Adds 0.5 per difficulty step: easy +0, normal +0.5, hard +1.
        movementSpeed = config.movementSpeed + (0.5f * PlayerProgress.GetInstance().currentLevelDifficulty); //change enemy speed based on difficulty

        // Calculate armour only in campaign mode and not in tutorial
        // Normal difficulty has base of +1 damage
        // Hard difficulty has base of +3 damage
        if (PlayerProgress.GetInstance().isCampaignLevel)
        {
            // Damage grows by half the base per difficulty step: for example, base 10 gives 10 on
            // easy, 15 on normal and 20 on hard.
            armour = CalcArmour(2 * PlayerProgress.GetInstance().currentLevelDifficulty);
            damage = config.damage * (1 + (PlayerProgress.GetInstance().currentLevelDifficulty / 2f));
        }

        if (PlayerProgress.GetInstance().currentLevelDifficulty == 0 && PlayerProgress.GetInstance().isCampaignLevel) // for easy mode
        {
            // multiplier is used to allow for easier stealth play
            // up to level 5, enemies will start at a certain level of damage then scale, but stop when they hit normal difficulty
            easymultiplier = ((GameConfig.GetInstance().GetLevelIndex() * 0.075f) + 0.5f);

            if (easymultiplier < 1f)
            {
                movementSpeed *= easymultiplier;
                damage *= easymultiplier;
            }

            // after level 4 enemy health will scale in relation to level #, but also start below the "normal" stats
            easymultiplier = (((GameConfig.GetInstance().GetLevelIndex() - 4) * 0.075f) + 0.5f);
            if (GameConfig.GetInstance().GetLevelIndex() < 4)
            {
                health = 0.01f; // so killing is consistant for new players, some enemies would take up to 40 sec to die for some reason
            }
            else if (easymultiplier < 1f)
            {
                health *= easymultiplier;
            }
        }
        else if (!PlayerProgress.GetInstance().isCampaignLevel && playerProgress.currentLevelNumber < 8) // for arena
        {
            armour = 1;

            health = config.health;
        }
        else if (!PlayerProgress.GetInstance().isCampaignLevel) // for arena
        {
            armour = 1;

            // From level 8, arena health and damage rise 10% per level: level 8 gives x1.1 and
            // level 12 gives x1.5.
            health = config.health * (1 + (playerProgress.currentLevelNumber - 7) * 0.1f);
            
            damage = config.damage * (1 + (playerProgress.currentLevelNumber - 7) * 0.1f);

            SetPrePostCooldowns();
        }
    }

    public void SetPrePostCooldowns()
    {
        switch (StandardGameplayObjects.playerProgress.currentLevelDifficulty)
        {
            case 0: // easy
                preDamageCooldown = 0.9355f; //1.6 attacks per second
                postDamageCooldown = 0.9355f;
                break;
            case 1: // normal
                preDamageCooldown = 0.4575f; // 3.0 attacks per second
                postDamageCooldown = 0.4575f;
                break;
            case 2: // hard
                preDamageCooldown = 0.20375f; // 5.0 attacks per second
                postDamageCooldown = 0.20375f;
                break;
        }
    }

    /// <summary>
    /// Used with an internal state machine to keep track of where the enemy is in their AI.
    /// </summary>
    public enum EnemyState
    {
        Moving,
        Attacking,
        Dead,
        Pause
    }
}
