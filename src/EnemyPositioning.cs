/*
 * Chases the object named "Player". Each frame, the model turns toward the player and the
 * Rigidbody steps forward at localSpeed. Within attackDist, speed drops to 0 and the one-shot
 * attack clip plays on layer 1. Outside that range, speed returns to its Start value. The move
 * runs before the range check, so a speed change takes effect on the next frame.
 */
using UnityEngine;
[System.Serializable]
public class EnemyPositioning : MonoBehaviour
{
 
   public float attackDist = 5;
    public Transform player;
   public AnimationClip moveAnim;		
	public AnimationClip attackAnim;
	public AnimationClip idleAnim;
	
    public Transform model;
    private Transform me;
    private float tempspeed;
    public int localSpeed = 9;
    private float damage = 0.5f;
    public void Start ()
	{  player = GameObject.Find("Player").transform;
	  	 
	  	 
	   	  tempspeed = localSpeed;
            if( ! me ) me = transform;		
		  model.GetComponent<Animation>()[moveAnim.name].wrapMode = WrapMode.Loop ;
		  // Once makes the attack clip play through and stop; Attack starts it again on every
		  // in-range frame.
		  model.GetComponent<Animation>()[attackAnim.name].wrapMode = WrapMode.Once ;
		

     
	}
	public void Update ()
	{
                    model.rotation = Quaternion.Slerp(model.rotation, Quaternion.LookRotation(player.position - me.position), Time.deltaTime * 9);

                    model.eulerAngles = new Vector3(0, model.eulerAngles.y, 0);



                    // Moves along the model's forward axis, which was just flattened to yaw only.
                    Vector3 forwardMove = model.TransformDirection(0, 0, localSpeed);
                    GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + forwardMove * Time.deltaTime);

                   model.GetComponent<Animation>().Play (moveAnim.name);
		
		
	    if (Vector3.Distance(me.position, player.position) <= attackDist)
	    {
	    	localSpeed = 0;
	    	Attack();
	    }
	 	else    
         {
             model.GetComponent<Animation>().Play(moveAnim.name);
             localSpeed = (int)tempspeed;
         }
    }
	public void Attack()
	{
            // Only the layer assignment depends on this check; Play runs on every call.
            if (!model.GetComponent<Animation>().IsPlaying(attackAnim.name))
                model.GetComponent<Animation>()[attackAnim.name].layer = 1;
            model.GetComponent<Animation>().Play(attackAnim.name);
	}
	
}
