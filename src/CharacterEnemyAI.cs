using UnityEngine;

public class CharacterEnemyAI : MonoBehaviour
{
    /// <summary>
    /// Set once every checkpoint is cleared; the pause menu stays hidden then.
    /// </summary>
    public static bool isCheckPointsClear;
}
