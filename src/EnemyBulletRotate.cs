/*
 * Drives an enemy toward point1 each frame and, once within attackDist, holds it there and turns
 * it toward the object named "EnemyFirePos" while the looping attack clip plays. Start caches that
 * target, the starting speed and this Transform, and sets the move and attack clips to loop, so
 * Update relies on Start having run. While PlayerRotation.isPause is set, both clips stop and
 * nothing moves. Out of range, it hides the model's "Flame" and "Sparks" children, turns the model
 * toward point1 and pushes the Rigidbody forward.
 */
using UnityEngine;
[System.Serializable]
public class EnemyBulletRotate : MonoBehaviour
{
    public GameObject target;
    public float speed = 10f;
   public Transform point1; 
   public float attackDist = 1;
   public AnimationClip moveAnim;		
	public AnimationClip attackAnim;
	public AnimationClip idleAnim;
    public float interval = 10f;
    
    public PlayerRotation EBRPlayerRotation;
    public Transform model;
    private Transform me;
    /// <summary>
    /// Keeps localSpeed as it was at Start so Update can restore it after setting it to 0 in range.
    /// </summary>
    private float tempspeed;
    public int localSpeed = 9;
    
    public void Start ()
	{
        // GameObject.Find returns null when no active object has this name, and Update then fails
        // on target.transform.
        target = GameObject.Find("EnemyFirePos");
	  	 
	  	 
	   	  tempspeed = localSpeed;
            // Only fills me if it was not already assigned.
            if( ! me ) me = transform;		
		  model.GetComponent<Animation>()[moveAnim.name].wrapMode = WrapMode.Loop ;
		  model.GetComponent<Animation>()[attackAnim.name].wrapMode = WrapMode.Loop ;
     
	}

	
 
	public void Update ()
	{
        if(PlayerRotation.isPause)
        {
            
        model.GetComponent<Animation> ().Stop (attackAnim.name);
       
            model.GetComponent<Animation> ().Stop (moveAnim.name);
            
        }
        else
        {
        // Distance is measured from this object's position, not the model's.
        if (Vector3.Distance(me.position, point1.position) <= attackDist)
	    {
            localSpeed = 0;
           Vector3 targetDir = target.transform.position - this.transform.position; 
            float step = speed * Time.deltaTime; 
            // RotateTowards turns by at most step radians per frame, so with speed 10 and a
            // deltaTime of 0.02 the turn is capped at 0.2 radians.
            Vector3 newDir = Vector3.RotateTowards(transform.forward, targetDir, step, 0.5f); 
            transform.rotation = Quaternion.LookRotation(newDir);
            if(!PlayerRotation.isPause)
            Attack();

		    // Freezing all rotation axes keeps physics from spinning the body while its rotation
		    // is set directly; nothing here clears these constraints when the enemy leaves range.
		    GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
	    }
	 	else if (Vector3.Distance(me.position, point1.position) > attackDist)
        {
                stopeffects();
                    // A factor of Time.deltaTime * 9 at 0.02 s per frame covers 18% of the
                    // remaining angle each frame.
                    model.rotation = Quaternion.Slerp(model.rotation, Quaternion.LookRotation(point1.position - me.position), Time.deltaTime * 9);
                
                  // Keeps only yaw, so the model stays upright even when point1 is higher or
                  // lower.
                  model.eulerAngles = new Vector3 (0, model.eulerAngles.y, 0);
                
               
                
                // Moves along the model's forward axis at localSpeed units per second. This is 9
                // by default, 0 at point1, and back to its start value once point1 is out of reach.
                localSpeed = (int)tempspeed;
                Vector3 forwardMove = model.TransformDirection (0,0, localSpeed);
                // With localSpeed 9 and 0.02 s frames, the body moves 0.18 units per frame.
                GetComponent<Rigidbody> ().MovePosition (GetComponent<Rigidbody> ().position + forwardMove * Time.deltaTime);
                
                   model.GetComponent<Animation>().Play (moveAnim.name);
           
        }
        else
        {
            model.GetComponent<Animation>().Play(moveAnim.name);
            localSpeed = (int)tempspeed;
        }
		}
    
	}
	
	 
	
	public void Attack()
	{
       // A hit-reaction clip playing on the model stops the attack clip.
       if  ( model.GetComponent<Animation> ().IsPlaying ("StandingGetHit") || model.GetComponent<Animation> ().IsPlaying ("Recovery_knocked_backward")) 
       {
              model.GetComponent<Animation> ().Stop (attackAnim.name);
        }
		
		else if ( ! model.GetComponent<Animation>().IsPlaying(attackAnim.name) || !model.GetComponent<Animation>() .IsPlaying("Default")  || !model.GetComponent<Animation>() .IsPlaying("Running"))
		{
		  	// Layer 1 ranks above the default layer 0, so the attack overrides the move loop while
		  	// it plays.
		  	model.GetComponent<Animation> ()[attackAnim.name].layer = 1;
		  	model.GetComponent<Animation> ().Play (attackAnim.name);
		}

	}
    
    public void stopeffects()
    {
        Transform flame;
        Transform sparks;
            
            // Transform.Find returns null when the child is absent, so the model needs children
            // named exactly "Flame" and "Sparks".
            flame = model.transform.Find("Flame");
            sparks = model.transform.Find("Sparks");
           
           flame.gameObject.SetActive(false);
            sparks.gameObject.SetActive(false);
    }
	
}
