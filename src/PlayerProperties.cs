/*
 * Holds the player's ammo, armor, grenade and health values and, on Start, sets them to fixed
 * defaults and shows one of five weapon objects picked by the saved "SelectedGun" preference,
 * which defaults to 1. The shown weapon is also stored in Global.gunHitPoint.
 */
using UnityEngine;

[System.Serializable]
public class PlayerProperties : MonoBehaviour
{
	public PlayerRotation SPlayerRotation;
	public GameObject GunTT;
	public GameObject GunMachine;
	public GameObject RL;
	public GameObject rocketGun;
	public GameObject bazokaGun;
	public int playerAmmos;
	public int playerArmorPower;
	public int playerGernadesHave;
	public int jGun;
	public float playerHealth;
	public virtual  void Start ()
	{
		playerAmmos = 30;
		playerArmorPower = 0;
		playerGernadesHave = 0;
		playerHealth = 3000;
		changeWeapon ();
	}
	
	/// <summary>
	/// Uses the same defaults as Start but does not call changeWeapon, so the active weapon stays
	/// as it is.
	/// </summary>
	public virtual  void resetPlayerProperties ()
	{
		playerAmmos = 30;
		playerArmorPower = 0;
		playerGernadesHave = 0;
		playerHealth = 3000;
	}
	
	public virtual  void savePlayerProperties ()
	{
		print ("savePlayerProperties");
	}
	
	private void  changeWeapon ()
	{
		// All five weapons are hidden first, so only the matching one ends up active; a saved
		// value outside 1 to 5 leaves all of them hidden and Global.gunHitPoint unchanged.
		GunTT.SetActive (false);
		GunMachine.SetActive (false);
		RL.SetActive (false);
		rocketGun.SetActive (false);
		bazokaGun.SetActive (false);
		// Each check reads the preference again and writes back the same value, so at most one
		// branch matches.
		if (PlayerPrefs.GetInt ("SelectedGun", 1) == 3) {
			PlayerPrefs.SetInt ("SelectedGun", 3);
			PlayerPrefs.Save ();
			Global.gunHitPoint = RL;
			RL.SetActive (true);
		}
		if (PlayerPrefs.GetInt ("SelectedGun", 1) == 2) {
			PlayerPrefs.SetInt ("SelectedGun", 2);
			PlayerPrefs.Save ();
			Global.gunHitPoint = GunMachine;
			GunMachine.SetActive (true);
		}
		if (PlayerPrefs.GetInt ("SelectedGun", 1) == 1) {
			PlayerPrefs.SetInt ("SelectedGun", 1);
			PlayerPrefs.Save ();
			Global.gunHitPoint = GunTT;
			GunTT.SetActive (true);
		}
		if (PlayerPrefs.GetInt ("SelectedGun", 1) == 4) {
			PlayerPrefs.SetInt ("SelectedGun", 4);
			PlayerPrefs.Save ();
			Global.gunHitPoint = rocketGun;
			rocketGun.SetActive (true);
		}
		if (PlayerPrefs.GetInt ("SelectedGun", 1) == 5) {
			PlayerPrefs.SetInt ("SelectedGun", 5);
			PlayerPrefs.Save ();
			Global.gunHitPoint = bazokaGun;
			bazokaGun.SetActive (true);
		}
	}
	
	public virtual  void Main ()
	{
	}
}
