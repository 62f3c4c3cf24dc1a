/*
 * Holds the per-instance state of a summoned companion on top of the shared character attributes.
 * The constructor classifies it as Passive or Attack by tags in its store type, turns a lifetime
 * of -1 into float.MaxValue, and resets its state to Idle.
 */
using UnityEngine;

public class GeishaAttributes : CharacterAttributes
{
    public enum GeishaState { Idle, Active, Dead }
    public enum GeneralGeishaType { Passive, Attack }
    public GeishaState state;
    public string storeObjectType;
    public GeneralGeishaType generalType;
    public float lifeTime;

    public GeishaAttributes(GameConfig.Geisha config, string configKey) : base(config, configKey)
    {
        storeObjectType = config.storeObjectType;
        // The reward tag is checked first; a type with neither tag keeps the enum default,
        // Passive.
        if (config.storeObjectType.Contains(GameConfig.REWARD_GEISHA_TAG))
        {
            generalType = GeneralGeishaType.Passive;
        }
        else if (config.storeObjectType.Contains(GameConfig.ATTACK_GEISHA_TAG))
        {
            generalType = GeneralGeishaType.Attack;
        }
        if (config.lifeTime != -1)
        {
            lifeTime = config.lifeTime;
        }
        else
        {
            // float.MaxValue marks "no timed expiry"; Time.time + float.MaxValue still rounds to
            // float.MaxValue.
            lifeTime = float.MaxValue;
        }
        ResetAttributes(config);
    }

    /// <summary>
    /// Declared with new, so calls made through a CharacterAttributes reference run the base
    /// version and do not reset state.
    /// </summary>
    public new void ResetAttributes(GameConfig.Geisha config)
    {
        base.ResetAttributes(config);
        state = GeishaState.Idle;
    }
    
}
