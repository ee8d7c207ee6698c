/*
 * Holds serializable min and max 2D corners, both starting at zero.
 */
using UnityEngine;
[System.Serializable]
public class BoundaryR
{
	public Vector2 min = Vector2.zero;
	public Vector2 max = Vector2.zero;
}
