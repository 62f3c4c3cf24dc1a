using System;
using UnityEngine;

/// <summary>
/// The menu's money panel: shows gold, koku and shadow power, and refills shadow power one point
/// per refillSeconds since shadowPowerTimer, up to GameConfig.SHADOW_POWER_NUMBER.
/// </summary>
public class PlayerInformation : MonoBehaviour
{
	public int refillSeconds = 600;

	private TextMesh goldLabel;
	private TextMesh kokuLabel;
	private TextMesh shadowPowerLabel;

	void Start()
	{
		goldLabel = Extensions.FindInChildren(transform, "GoldLabel").GetComponent<TextMesh>();
		kokuLabel = Extensions.FindInChildren(transform, "KokuLabel").GetComponent<TextMesh>();
		shadowPowerLabel = Extensions.FindInChildren(transform, "ShadowPowerLabel").GetComponent<TextMesh>();
	}

	// Gold and koku are spent by every menu screen without telling this panel, so it reads them
	// every frame.
	void Update()
	{
		goldLabel.text = PlayerProgress.GetInstance().gold.ToString();
		kokuLabel.text = PlayerProgress.GetInstance().koku.ToString();
		UpdateShadowPower();
	}

	public static int getCurrentTimeInSeconds()
	{
		return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>
	/// Callers check shadowPower >= level + 1 and pass the level (difficulty, or ninja slots - 1),
	/// so level + 1 points are taken. The refill timer starts when power drops from full. The
	/// endless shadow item keeps it full.
	/// </summary>
	public void UseShadowPower(int level)
	{
		PlayerProgress progress = PlayerProgress.GetInstance();
		if (progress.inventory[GameConfig.STORE_OBJECT_ENDLESS_SHADOW].count > 0)
		{
			return;
		}
		UpdateShadowPower();
		if (progress.shadowPower >= GameConfig.SHADOW_POWER_NUMBER)
		{
			progress.shadowPowerTimer = getCurrentTimeInSeconds();
		}
		progress.shadowPower -= level + 1;
		PlayerProgress.SaveInstance();
		UpdateShadowPower();
	}

	public void UpdateShadowPower()
	{
		PlayerProgress progress = PlayerProgress.GetInstance();
		int refills = (getCurrentTimeInSeconds() - progress.shadowPowerTimer) / refillSeconds;
		if (progress.shadowPower < GameConfig.SHADOW_POWER_NUMBER && refills > 0)
		{
			progress.shadowPower = Math.Min(progress.shadowPower + refills, GameConfig.SHADOW_POWER_NUMBER);
			progress.shadowPowerTimer += refills * refillSeconds;
			PlayerProgress.SaveInstance();
		}
		shadowPowerLabel.text = progress.shadowPower.ToString();
	}

	public void ObtainEndlessShadowPower()
	{
		PlayerProgress.GetInstance().shadowPower = GameConfig.SHADOW_POWER_NUMBER;
		PlayerProgress.SaveInstance();
		UpdateShadowPower();
	}
}
