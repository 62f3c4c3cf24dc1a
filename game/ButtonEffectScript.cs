/*
 * Test harness for character animations. Touching objects named Attack0 to Attack5 cross-fades
 * clips on the current character, and SwitchCharacter cycles through the characters array so that
 * only one character is active.
 */
using UnityEngine;

public class ButtonEffectScript : MonoBehaviour {
	
	GameObject currentCharacter;
	int currentCharacterIndex;							// defaults to index 0
	public GameObject[] characters;
	enum GameCharacter {Ryu, Mae, Aki, Jin, Kage, BizenBoss, EchizenBoss, HatmachiBoss};
	
	void Start () 
	{
		// Index 0 is used here, so the characters array must not be empty.
		SwitchCharacter(currentCharacterIndex);
		AudioManager.Instance.Init();
	}
	
	// Update is called once per frame
	void Update () 
	{
		foreach (Touch touch in Input.touches) 
		{
			// Construct a ray from the current touch coordinates
			Ray ray = Camera.main.ScreenPointToRay (touch.position);
			RaycastHit hit;
			
			
			
			if (Input.touchCount == 1 && touch.phase == TouchPhase.Began && Physics.Raycast(ray, out hit)) 
			{
				if(hit.transform.name == "Attack0")
				{
					currentCharacter.animation.CrossFade("Attack0");
				}
				else if (hit.transform.name == "Attack1")
				{
					currentCharacter.animation.CrossFade("Attack1");
				}
				else if (hit.transform.name == "Attack2")
				{
					currentCharacter.animation.CrossFade("Attack2");
				}
				else if (hit.transform.name == "Attack3")
				{
					// From Attack3 onward the button names do not match the clips: Attack3 plays
					// Death, Attack4 plays Flinch1 and Attack5 plays Flinch0.
					currentCharacter.animation.CrossFade("Death");
				}
				else if (hit.transform.name == "Attack4")
				{
					currentCharacter.animation.CrossFade("Flinch1");
				}
				else if (hit.transform.name == "Attack5")
				{
					currentCharacter.animation.CrossFade("Flinch0");
				}
				else if (hit.transform.name == "SwitchCharacter")
				{
					// Wraps from the last index back to 0. With 8 characters, index 7 is greater
					// than 6, so the next character is Ryu at index 0.
					if (currentCharacterIndex > characters.Length - 2)
					{
						currentCharacterIndex = (int)GameCharacter.Ryu;
					}                           
					else
					{
						currentCharacterIndex++;
					}
					SwitchCharacter(currentCharacterIndex);
				}
			} 
		}
	}
	
	void SwitchCharacter(int characterIndex)
	{
		// Deactivating every character before activating the chosen one leaves exactly that one
		// active.
		DeactivateAllCharacters();
		currentCharacter = characters[characterIndex];
		currentCharacter.SetActiveRecursively(true);
	}
	
	void DeactivateAllCharacters()
	{
		foreach(GameObject character in characters)
		{
			character.SetActiveRecursively(false);
		}
	}
}
