/*
 * Climbs a soldier along the model's local up axis toward player until it comes within attackDist.
 * At that point it stops climbing for good and enables the SoldierAI held in SoldAIscriptInvoke.
 * While climbing, if a dying clip plays on the model, gravity turns on, a push along world X is
 * applied and the move clip stops. Attack spawns the flame prefab at posGo unless an attack or
 * dying clip is playing, and schedules it for destruction. It then plays the attack clip and casts
 * a ray toward checkHitByEnemy, drawing debug lines when the ray hits a collider tagged "Player".
 */
using UnityEngine;
[System.Serializable]
public class StairSoldierAI : MonoBehaviour
{
 
   public float attackDist = 0.1f;
    public float runDistance = 0.1f;
    public Transform player;
    public Transform player2;
    public Transform target;
    public Transform checkHitByEnemy;
    public AnimationClip moveAnim;		
	public AnimationClip attackAnim;
	public AnimationClip idleAnim;
	public AnimationClip runAnim;
	public AudioClip zombieFootStep;
	public AudioClip zombieAttack1;
    public AudioClip zombieAttack2;
    public Transform model;
    /// <summary>
    /// Stores the starting localSpeed, but nothing in this class reads it back.
    /// </summary>
    private float tempspeed;
    public float localSpeed =0.8f;
	 public SoldierAI SoldAIscriptInvoke;
	  public bool climbUp = true;
      public GameObject flame;
      public GameObject rocketPostion;
      public Transform posGo;
    
    public void Start ()
	{  	 
	   	  tempspeed = localSpeed;
		  model.GetComponent<Animation>()[moveAnim.name].wrapMode = WrapMode.Loop ;
		  model.GetComponent<Animation>()[attackAnim.name].wrapMode = WrapMode.Once ;
       
	}


	 
	public void Update ()
	{
       // Nothing happens here when in range; the handoff happens at the second range check below.
       if (Vector3.Distance(model.position, player.position) <= attackDist)
        {
            
        }
        else
        {
            if  (climbUp)     
            {if((model.GetComponent<Animation>().IsPlaying ("Daying_on_belt"))||(model.GetComponent<Animation>().IsPlaying("Daying_squat"))||(model.GetComponent<Animation>().IsPlaying("Daying_on_back")))
            {model.GetComponent<Rigidbody>().useGravity=true;
                // AddForce takes world coordinates, so this pushes along world -X each frame the
                // dying clip plays.
                model.GetComponent<Rigidbody>().AddForce(-10,0,0);
                  model.GetComponent<Animation>().Stop (moveAnim.name);
            }
            else{
                
                 model.rotation = Quaternion.Slerp (model.rotation, Quaternion.LookRotation (player.position -model.position), Time.deltaTime* 9);
                
                  // Keeps only yaw, so the climb direction below stays the model's upright axis.
                  model.eulerAngles = new Vector3 (0, model.eulerAngles.y, 0);
                
               
                
                // The direction comes from the model's up axis, but the Rigidbody moved is this
                // object's. At 0.8 and 0.02 s frames, it rises 0.016 units per frame.
                Vector3 forwardMove = model.TransformDirection (0, localSpeed, 0);
                GetComponent<Rigidbody> ().MovePosition (GetComponent<Rigidbody> ().position + forwardMove * Time.deltaTime);
                
                  model.GetComponent<Animation>().Play (moveAnim.name);
              } 
            }

		}
        if (Vector3.Distance(model.position, player.position) <= attackDist)
	    {
	    	// climbUp becomes false only here, so climbing never resumes once the player has been
	    	// in range.
	    	climbUp = false;
	     	// This runs on every in-range frame; setting enabled to true again has no further
	     	// effect.
	     	SoldAIscriptInvoke.enabled = true;
	    }
	
        
        
	}
    
    public void Attack()
	  {
            GameObject tempObject = null;
            if (  !model.GetComponent<Animation>().IsPlaying (attackAnim.name) &&!model.GetComponent<Animation>().IsPlaying("Daying_on_belt")&&!model.GetComponent<Animation>().IsPlaying("MRG_Daying_squat") &&!model.GetComponent<Animation>().IsPlaying("Daying_squat"))
    {  
        // tempObject stays null when one of the listed clips blocks the spawn.
        tempObject = Instantiate(flame, posGo.transform.position, posGo.transform.rotation);

	}
	
		  
       
	    model.GetComponent<Animation> ()[attackAnim.name].layer = 1;
	    model.GetComponent<Animation> ().Play (attackAnim.name);
        // The spawned flame exists for only 0.07 seconds.
        Destroy(tempObject, 0.07f);
	     // This cross-fade uses this object's own Animation component, while the next line stops
	     // idle on the model's.
	     GetComponent<Animation>().CrossFade(idleAnim.name,0.2f);
            model.GetComponent<Animation> ().Stop(idleAnim.name);
            RaycastHit hit;
            Vector3 fwd = checkHitByEnemy.transform.position - this.transform.position;

            // With no distance argument, the ray has unlimited length and reports the first
            // collider along fwd.
            if (Physics.Raycast(this.transform.position, fwd, out hit))
            {
                if (hit.collider.tag == "Player")
                {
                    Vector3 dir = hit.point - this.transform.position;
                    // The reflected vector is used only for drawing; DrawLine and DrawRay appear
                    // in the Scene view, not in the game.
                    Vector3 reflect = Vector3.Reflect(dir, hit.normal);
                    Debug.DrawLine(this.transform.position, hit.point, Color.red);
                    Debug.DrawRay(hit.point, reflect, Color.green);
                }
            }
	}

	

 
	
}
