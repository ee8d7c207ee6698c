using UnityEngine;

// Define users defined type
// Boundary serializable
[System.Serializable]
public class Boundary
{
	public Vector2 min ;
	public Vector2 max ;
	/// <summary>
	/// Both corners start at zero, so an unset boundary is a single point.
	/// </summary>
	public Boundary ()
	{
		min = Vector2.zero;
		max = Vector2.zero;
	}
}
