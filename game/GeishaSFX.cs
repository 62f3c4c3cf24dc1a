/*
 * Plays one of GEISHA_ATTACK_0 to GEISHA_ATTACK_2, picked at random, through AudioManager.
 */
using UnityEngine;

public class GeishaSFX : MonoBehaviour
{

	public void PlaySFX()
    {
        AudioManager.Instance.PlayAudio("GEISHA_ATTACK_" + 
            Random.Range(0, 3), 0.75f);
    }
}
