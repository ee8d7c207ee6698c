using UnityEngine;

/// <summary>
/// Enabled by StairSoldierAI once the soldier is up: while enabled it has the soldier attack.
/// </summary>
public class SoldierAI : MonoBehaviour
{
    public void Update()
    {
        GetComponent<StairSoldierAI>().Attack();
    }
}
