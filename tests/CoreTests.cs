/*
 * Checks small engine helpers and game rules outside any level: distance and angle on the ground
 * plane, a depth-first child search, stat scaling by upgrade level, and an item slot that holds
 * several uses of one item. Each test that touches objects or progress starts from Scene.Fresh.
 */
using UnityEngine;
using Xunit;

public class CoreTests
{
	[Fact]
	public void GroundPlaneHelpersIgnoreHeight()
	{
		// (0,5,0) and (3,9,4) differ by 3 on x and 4 on z, which gives 25; the height gap of 4 is
		// ignored.
		Assert.Equal(25f, MathHelper.XZSqrDistance(new Vector3(0, 5, 0), new Vector3(3, 9, 4)), 3);
		// On x and z the vectors become (1,0) and (0,1), which are at right angles.
		Assert.Equal(90f, MathHelper.XZAngle(new Vector3(1, 7, 0), new Vector3(0, -2, 1)), 3);
	}

	[Fact]
	public void FindInChildrenSearchesDepthFirstIncludingItself()
	{
		Scene.Fresh();
		GameObject root = Scene.Make("Root");
		GameObject a = Scene.Make("A", root.transform);
		// The Target under A/B is found before the root's own Target child because A comes first
		// among the root's children, so the search goes all the way down A before trying the next
		// child.
		GameObject deep = Scene.Make("Target", Scene.Make("B", a.transform).transform);
		Scene.Make("Target", root.transform);
		// The root itself matches its own name.
		Assert.Same(root.transform, root.transform.FindInChildren("Root"));
		Assert.Same(deep.transform, root.transform.FindInChildren("Target"));
		Assert.Null(root.transform.FindInChildren("Missing"));
	}

	[Fact]
	public void StatsScaleWithUpgradeLevel()
	{
		Scene.Fresh();
		GameConfig config = GameConfig.GetInstance();
		string ryu = GameConfig.MAIN_CHARACTER_RYU;
		string stat = GameConfig.CHARACTER_STAT_HEALTH;
		float max = config.GetMainCharacterStatMax(ryu, stat);
		Assert.True(max > 0);
		PlayerProgress.CharacterStatLevels levels = PlayerProgress.GetInstance().GetCharacterStatLevel(ryu);
		// Levels 0, 1 and 2 give half, three quarters and all of the max; with a max of 100 they
		// give 50, 75 and 100.
		float[] multipliers = { 0.5f, 0.75f, 1f };
		for (int level = 0; level < 3; level++)
		{
			levels.statLevel[stat] = level;
			Assert.Equal(max * multipliers[level], config.GetMainCharacterStat(ryu, stat), 3);
		}
		// Level 3 lies past the table and gives 0.
		levels.statLevel[stat] = 3;
		Assert.Equal(0f, config.GetMainCharacterStat(ryu, stat));
	}

	[Fact]
	public void MultiuseSlotCountsDownAndSavesWhatIsLeft()
	{
		Scene.Fresh();
		PlayerProgress progress = PlayerProgress.GetInstance();
		GameObject slotObject = Scene.Make(GameConfig.INVENTORY_SLOT_0);
		slotObject.AddComponent<MeshRenderer>();
		BoxCollider collider = slotObject.AddComponent<BoxCollider>();
		Scene.Make("Effect", slotObject.transform).AddComponent<HTSpriteSheet>();
		// Icons are registered as resources for both counts of the item before the slot is made.
		Host.RegisterResource("HUD/STORE_OBJECT_TEA_1", Icon());
		Host.RegisterResource("HUD/STORE_OBJECT_TEA_2", Icon());
		SlotControl slot = slotObject.AddComponent<SlotControl>();
		progress.itemSlots[GameConfig.INVENTORY_SLOT_0] = new PlayerProgress.ItemSlot { unlocked = true, itemName = "STORE_OBJECT_TEA_2" };

		// Each use lowers the count in the item name by one: TEA_2 is used and saved as TEA_1, and
		// the last use disables the collider and saves an empty name.
		slot.Initialize(progress.itemSlots[GameConfig.INVENTORY_SLOT_0]);
		Assert.Equal("STORE_OBJECT_TEA_2", slot.Use());
		slot.Save();
		Assert.Equal("STORE_OBJECT_TEA_1", progress.itemSlots[GameConfig.INVENTORY_SLOT_0].itemName);
		Assert.True(collider.enabled);
		slot.Use();
		Assert.False(collider.enabled);
		slot.Save();
		Assert.Equal(string.Empty, progress.itemSlots[GameConfig.INVENTORY_SLOT_0].itemName);
	}

	static GameObject Icon()
	{
		GameObject icon = new GameObject("Icon");
		icon.AddComponent<MeshRenderer>();
		return icon;
	}
}
