using UnityEngine;

/// <summary>
/// The enemy's gunfire, enabled by EnemyAnimation when its ray finds the player: while enabled,
/// each frame shows a muzzle flame that is gone 0.07 s later.
/// </summary>
public class Enemy_Fire_Script : MonoBehaviour
{
    public GameObject flame;

    public void Update()
    {
        GameObject tempObject = Instantiate(flame, transform.position, transform.rotation);
        Destroy(tempObject, 0.07f);
    }
}
