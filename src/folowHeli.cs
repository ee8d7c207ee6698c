using UnityEngine;

[System.Serializable]
public class folowHeli : MonoBehaviour {
	/// <summary>
	/// Pose is copied only while an object named Apache(Clone) exists.
	/// </summary>
	private GameObject targetHeli;
    // Use this for initialization
	public void Start () 
	{
	}
	
	// Update is called once per frame
	public void Update () 
	{ if  (GameObject.Find("Apache(Clone)"))
        {
            targetHeli = GameObject.Find("Apache(Clone)");
        transform.position = targetHeli.transform.position;
        transform.rotation = targetHeli.transform.rotation;
        }
	}
}
