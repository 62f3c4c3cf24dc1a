/*
 * Sets up the HUD icons for the throwing weapons. For shuriken and for kunai alike, it keeps the
 * heavy icon and destroys the light one when the inventory holds at least one heavy version, and
 * otherwise does the reverse. The kept icon shrinks to about 83% (divided by 1.2), and its count
 * text turns white for heavy or black for light. The two update methods write counts into the text
 * meshes found in Start, so they rely on Start having run.
 */
using UnityEngine;

public class SpecialSlotControl : MonoBehaviour
{
    private const float scaleFactor = 1.2f;
    private TextMesh kunaiText;
    private TextMesh shurikenText;

    private void Start()
    {
        // GameObject.Find searches the whole scene by name, so these text objects must be active
        // when Start runs.
        kunaiText = GameObject.Find("KunaiText").GetComponent<TextMesh>();
        shurikenText = GameObject.Find("ShurikenText").GetComponent<TextMesh>();
        if (PlayerProgress.GetInstance().inventory[GameConfig.STORE_OBJECT_HEAVY_SHURIKEN].count > 0)
        {
            Object.Destroy(GameObject.Find("HUDLightShuriken"));
            GameObject.Find("HUDHeavyShuriken").transform.localScale /= scaleFactor;
            shurikenText.GetComponent<MeshRenderer>().material.color = Color.white;
            Debug.Log(shurikenText.GetComponent<MeshRenderer>().material.name);
        }
        else
        {
            Object.Destroy(GameObject.Find("HUDHeavyShuriken"));
            GameObject.Find("HUDLightShuriken").transform.localScale /= scaleFactor;
            shurikenText.GetComponent<MeshRenderer>().material.color = Color.black;
        }
        if (PlayerProgress.GetInstance().inventory[GameConfig.STORE_OBJECT_HEAVY_KUNAI].count > 0)
        {
            Object.Destroy(GameObject.Find("HUDLightKunai"));
            GameObject.Find("HUDHeavyKunai").transform.localScale /= scaleFactor;
            kunaiText.GetComponent<MeshRenderer>().material.color = Color.white;
        }
        else
        {
            Object.Destroy(GameObject.Find("HUDHeavyKunai"));
            GameObject.Find("HUDLightKunai").transform.localScale /= scaleFactor;
            kunaiText.GetComponent<MeshRenderer>().material.color = Color.black;
        }
    }

    public void UpdateKunaiCount(int newValue)
    {
        kunaiText.text = newValue.ToString();
    }

    public void UpdateShurikenCount(int newValue)
    {
        shurikenText.text = newValue.ToString();
    }
}
