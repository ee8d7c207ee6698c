/*
 * Each frame, moves this object to the target's world position and, when faceForward is set, turns
 * it to match the target's forward direction.
 */
using UnityEngine;

[System.Serializable]
public class FollowTransform : MonoBehaviour
{
	public Transform targetTransform;
	public bool faceForward;
	private Transform thisTransform;
	public virtual  void Start ()
	{
		thisTransform = transform;
	}
	
	public virtual  void Update ()
	{
		thisTransform.position = targetTransform.position;
		if (faceForward) {
			thisTransform.forward = targetTransform.forward;
		}
	}
	
	public virtual  void Main ()
	{
	}
}
