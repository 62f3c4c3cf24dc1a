/*
 * Drives one HUD item slot. Initialize reads the slot and the store config, Use spends one charge,
 * and Save writes what remains back to the player's slot entry keyed by this object's name.
 * Multiuse item names end in one digit that gives the charge count. One stacked renderer is made
 * per charge, and only the top one is shown. Passive items play their effect at once and are not
 * spent by Use unless overridePassive is set. Locked slots return before any renderer is set up,
 * and available or unknown items hide the slot.
 */
using UnityEngine;

public class SlotControl : MonoBehaviour
{
    private MeshRenderer[] renderers;
    private int quantityRemaining;
    private GameConfig config;
    private PlayerProgress progress;
    private bool passive;
    private string itemName;
    private bool locked;
    private BoxCollider touchCollider;
    private HTSpriteSheet effect;

    public static int ResurrectionIndex = -1;

    public void Initialize(PlayerProgress.ItemSlot itemSlot)
    {
        config = GameConfig.GetInstance();
        progress = PlayerProgress.GetInstance();
        if (!itemSlot.unlocked)
        {
            locked = true;
            return;
        }
        locked = false;
        touchCollider = GetComponent<BoxCollider>();
        if (itemSlot.isAvailable || !config.storeObjects.ContainsKey(itemSlot.itemName))
        {
            GetComponent<MeshRenderer>().enabled = false;
            touchCollider.enabled = false;
            return;
        }
        passive = config.storeObjects[itemSlot.itemName].passive;
        itemName = itemSlot.itemName;
        if (passive)
        {
            effect = transform.FindChild("EffectPassive").GetComponent<HTSpriteSheet>();
            effect.Play();
        }
        else
        {
            effect = transform.FindChild("Effect").GetComponent<HTSpriteSheet>();
        }
        if (config.storeObjects[itemSlot.itemName].multiuse)
        {
            // Only the last character is read as the count, so counts run from 0 to 9. Example: X3
            // gives base X and three charges, with renderers HUD/X1 to HUD/X3, and only HUD/X3 is
            // shown.
            string baseName = itemSlot.itemName.Substring(0, itemSlot.itemName.Length - 1);
            quantityRemaining = int.Parse(itemSlot.itemName.Substring(itemSlot.itemName.Length - 1));
            // Index 0 holds the slot's own renderer, so charge i lives at index i.
            renderers = new MeshRenderer[quantityRemaining + 1];
            renderers[0] = GetComponent<MeshRenderer>();
            for (int i = 1; i <= quantityRemaining; i++)
            {
                renderers[i] = AttachRenderer("HUD/" + baseName + i);
                if (i != quantityRemaining)
                {
                    renderers[i].enabled = false;
                }
            }
        }
        else
        {
            quantityRemaining = 1;
            renderers = new MeshRenderer[quantityRemaining + 1];
            renderers[0] = GetComponent<MeshRenderer>();
            renderers[quantityRemaining] = AttachRenderer("HUD/" + itemSlot.itemName);
        }
        // The slot's own renderer stays hidden; AttachRenderer copies its material onto each
        // charge renderer.
        renderers[0].enabled = false;
    }

    private MeshRenderer AttachRenderer(string path)
    {
        // Instantiates the prefab at path and parents it to the slot at local zero. renderers[0]
        // must be assigned first, because its material is copied.
        MeshRenderer slotRenderer = (Object.Instantiate(ResourceLoader.Load(path)) as GameObject).GetComponent<MeshRenderer>();
        slotRenderer.transform.parent = transform;
        slotRenderer.transform.localPosition = Vector3.zero;
        slotRenderer.material = renderers[0].material;
        return slotRenderer;
    }

    public string Use(bool overridePassive = false)
    {
        if (!overridePassive && (passive || locked))
        {
            return string.Empty;
        }
        // Example with three charges: Use hides renderers[3], drops the count to 2 and shows
        // renderers[2]. At 0 the collider goes off. The item name is returned, or an empty string
        // when the use is refused.
        renderers[quantityRemaining--].enabled = false;
        if (quantityRemaining > 0)
        {
            renderers[quantityRemaining].enabled = true;
        }
        else
        {
            touchCollider.enabled = false;
        }
        effect.Play();
        return itemName;
    }

    public void Save()
    {
        // Passive items are never written back, so their saved name stays as it was.
        if (passive)
        {
            return;
        }
        // A used-up item saves as an empty name. Otherwise the trailing digit becomes the
        // remaining count, e.g. 3 uses with one spent saves <base>2. Single-use and GEISHA-tagged
        // names are saved unchanged.
        if (quantityRemaining == 0)
        {
            progress.itemSlots[name].itemName = string.Empty;
        }
        else
        {
            string savedName;
            if (itemName.Contains(GameConfig.GEISHA_TAG) || !config.storeObjects[itemName].multiuse)
            {
                savedName = itemName;
            }
            else
            {
                savedName = itemName.Substring(0, itemName.Length - 1) + quantityRemaining;
            }
            progress.itemSlots[name].itemName = savedName;
        }
    }
}
