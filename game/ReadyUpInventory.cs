using UnityEngine;

/// <summary>
/// Pages the ready-up stash. Each group has two page objects holding its item meshes: element 0
/// is the first page, element 1 the second. Only the shown page is active, and ReadyUp refreshes
/// only active item meshes.
/// </summary>
public class ReadyUpInventory : MonoBehaviour
{
	public GameObject[] foodItemPages;
	public GameObject[] geishaItemPages;
	public GameObject[] magicItemPages;
	public GameObject[] weaponItemPages;

	public void DisplayFoodItemPages(bool isFirstPage)
	{
		DisplayPages(foodItemPages, isFirstPage);
	}

	public void DisplayGeishaItemPages(bool isFirstPage)
	{
		DisplayPages(geishaItemPages, isFirstPage);
	}

	public void DisplayMagicItemPages(bool isFirstPage)
	{
		DisplayPages(magicItemPages, isFirstPage);
	}

	public void DisplayWeaponItemPages(bool isFirstPage)
	{
		DisplayPages(weaponItemPages, isFirstPage);
	}

	private void DisplayPages(GameObject[] pages, bool isFirstPage)
	{
		pages[0].SetActiveRecursively(isFirstPage);
		pages[1].SetActiveRecursively(!isFirstPage);
	}
}
