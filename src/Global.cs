/*
 * Holds game state as static fields, so any script can read or change it through the type without
 * finding an instance. Start resets health and the failure and pause flags, then sets the language
 * code from the device's system language.
 */
using UnityEngine;

public class Global : MonoBehaviour
{
    public static bool isMove   = true;
    public static bool isTouch  = false;

    public static bool isHit;
    public static bool isLastHit;
    public static bool isHeadShoot;

    public static bool isPointed;

    public static bool isEnemyFound;
    public static bool isEnemyHit;
    public static bool isEnemyDie;
    public static bool isBulletHit;
    public static bool touchBoundary;
    public static bool isPlayerRange;

    public static bool isFire;
    public static bool isShoot = false;
    public static float hitRange = 6;

    public static Transform playerTerrain;
    public static Transform enemyTerrain;

    public static float currentHealth;
    public static int defaultHealth = 500;

    public static bool isFailed;

    public static bool isPause;

    public static string language = "E";

    public static int terrainCheck = 0;
    public static bool isDialog = false;

    public static int checkPoint = 0;

    public static string[] WeaponTypes = { "M11A1", "MP5K", "ADMT Sniper rifle",
										   "Rocket Launcher", "Bazooka"};

    public static int selGun;
    public static bool isClick = false;

    public static string[] gunInfo = { "No Gun Info", "9MM Machine gun. High accurancy and Rapid Fire", "ADMT Sniper rifle. High accurancy and Plus ADS Range", "Rocket launch with Blast", "HP4 sniper rifle; Wide range policy", "LMAG Grenade Launcher; Deadliest Weapon" };

    public static Vector3 hitPoint;
    public static Vector3 cameraPos = new Vector3(0, 0, 0);
    public static Vector3 playerPos = new Vector3(0, 0, 0);
    public static GameObject gunHitPoint;
    public static float ForceShoot;

    /// <summary>
    /// Resets only health, isFailed and isPause. Every other static flag keeps its value, and
    /// static fields outlive scene loads, so they carry over into the next level.
    /// </summary>
    public static void loadDefaultValue()
    {
        // Writes 500 into defaultHealth first and then copies it into currentHealth, so any
        // earlier change to defaultHealth is lost on each reset.
        currentHealth = defaultHealth = 500;
        isFailed = false;
        isPause = false;
    }

    void Start()
    {
        // Runs before the language check, so every Global that starts in a scene restores health
        // to 500.
        loadDefaultValue();
        // Only Chinese (plain, Simplified or Traditional, as devices report it) selects "C"; every
        // other system language falls back to "E".
        if (Application.systemLanguage == SystemLanguage.Chinese || Application.systemLanguage == SystemLanguage.ChineseSimplified || Application.systemLanguage == SystemLanguage.ChineseTraditional)
        {
            Global.language = "C";
            //CN
        }

        else{
            Global.language = "E";
            //English
        }
    }
}
