/*
 * Drives one enemy's behaviour each frame, choosing what it does from its GameObject name and tag,
 * and flashes a damage overlay while the player is being hit. Update casts a ray forward from
 * target. When the ray hits the object named PlayerSpawn, Update sets isHit and enables the
 * Enemy_Fire_Script, and OnGUI reads isHit to drain Global.currentHealth and blink the overlay.
 * Movement is either a patrol between point1 and point2, switched by isFinish, or a walk toward
 * player that stops within 20 units. State is shared with other scripts through static Global
 * flags, and me and playerPointer are set in Start, before the first Update.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class EnemyAnimation : MonoBehaviour
{
    /// <summary>
    /// Origin of both the forward hit ray and the debug ray. Update reads it every frame, so it has
    /// to be assigned in the Inspector.
    /// </summary>
    public GameObject target;
    private GameObject playerPointer;
    private RaycastHit hit;
    public Texture image;
    /// <summary>
    /// Flipped every 0.6 s by WaitAndShow, so the overlay blinks. Health drains only while this is
    /// true, so at 5.1 a second the average loss is about 2.55 a second.
    /// </summary>
    private bool show;
    public AnimationClip moveAnim;
    public AnimationClip attackAnim;
    /// <summary>
    /// The two patrol ends. An enemy walks until it is within attackDist of the current end, then
    /// turns around.
    /// </summary>
    public Transform point1;
    public Transform point2;
    public AnimationClip idleAnim;
    Transform me;
    /// <summary>
    /// False means the enemy is heading to point1, true means point2. The Enemy/Enemy1, Enemy4 and
    /// TowerEnemy1 patrol branches all share this flag.
    /// </summary>
    bool isFinish;
    public int currentHits;
    public Transform model;
    public GameObject player;
    public float alertDistance;
    public Slider mSlider;
    public bool isHit;
    public bool shootEnemeRange;

    /// <summary>
    /// Arrival radius for patrol points: at 2.5 units away the enemy keeps walking, and at 1.9 it
    /// switches to the other point.
    /// </summary>
    float attackDist = 2.0F;
    /// <summary>
    /// Both the length of the hit ray and the drawn debug ray; the default is 20 units.
    /// </summary>
    public int enemyBulletRange = 20;

    /// <summary>
    /// Patrol speed in units per second along the model's forward axis: 9 at 60 fps moves 0.15 a
    /// frame.
    /// </summary>
    public float localSpeed = 9;
    public float speed = 2;
    public float totHit = 1;
    /// <summary>
    /// Chase speed in units per second for MoveTowards: 2 at 60 fps gives about 0.033 a frame.
    /// </summary>
    public float step = 2f;
    public bool isFellowPlayer = true;


    void Start()
    {
        isHit = false;
        show = false;
        // Global is static, so every enemy's Start clears a tank sighting that another enemy made
        // before it.
        Global.isEnemyFound = false;

        if (!me)
        {
            me = transform;

        }
        // The blink coroutine runs for the object's lifetime. The pointer is looked up once here
        // and stays null if nothing carries the PlayerPointer tag.
        StartCoroutine(WaitAndShow(0.6f)); playerPointer = GameObject.FindGameObjectWithTag("PlayerPointer");
    }
    void OnGUI()
    {
        // The return comes before the else below, so once the game has failed the audio is neither
        // played nor paused.
        if (Global.isFailed)
            return;
        
        
        // The overlay shows when this enemy's own ray sees the player or when any bullet hit is
        // flagged globally. Each enemy in this state drains health separately, so two of them
        // drain twice as fast.
        if ((isHit || Global.isBulletHit) && !Global.isPause && !Global.isFailed)
        {
                if (show)
                {
                        // Drained on the repaint call alone, as OnGUI runs several times a
                        // frame, at 5.1 a second (0.085 a frame at 60 fps), down to zero.
                        if (Event.current.type == EventType.Repaint)
                            Global.currentHealth = Mathf.Max(0, Global.currentHealth - 5.1f * Time.deltaTime);
                        // Once health reaches zero, the sound and overlay stop.
                        if (Global.currentHealth > 0)
                        {

                            if (!GetComponent<AudioSource>().isPlaying)
                            {
                                GetComponent<AudioSource>().Play();
                            }

                            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), image);
                        }
                    }
        }
        else
        {
            // Runs on every GUI event in which the enemy is not hitting, or the game is paused.
            GetComponent<AudioSource>().Pause();
        }

    }

    /// <summary>
    /// Loops with no exit and toggles show every waitTime seconds, giving 0.6 s on and 0.6 s off.
    /// It stops only when the object is disabled or destroyed.
    /// </summary>
    IEnumerator WaitAndShow(float waitTime)
    {
        while (true)
        {
            yield return new WaitForSeconds(waitTime);
            show = !show;
        } }
    
    void Update()
    {

        // Only the object named exactly Enemy drifts, and only while Global.isMove is set. With t
        // = deltaTime × 0.05 it closes about 0.08% of the remaining gap per frame at 60 fps, so it
        // slows as it nears the pointer.
        if (this.transform.gameObject.name == "Enemy" && Global.isMove)
        {
            this.transform.position = Vector3.Lerp(gameObject.transform.position, playerPointer.transform.position, Time.deltaTime * 0.05f);
        }
        // This local variable hides the hit field.
        RaycastHit hit;

        // Cast from target's position along this object's forward axis. The maxDistance argument
        // caps the ray at enemyBulletRange, so scaling the direction does not lengthen it.
        if (Physics.Raycast(target.transform.position, transform.forward * enemyBulletRange, out hit, enemyBulletRange))
        {
            // Only a collider on PlayerSpawn counts. Any other hit, or no hit at all, clears
            // isHit.
            if (hit.collider.gameObject.name == "PlayerSpawn")
            {

              // TowerEnemy waits for Global.isEnemyHit before firing, and every other name fires
              // at once.
              if (  this.transform.gameObject.name == "TowerEnemy" && Global.isEnemyHit)
              {
                    isHit = true;
                    Enemy_Fire_Script child = GetComponent<Enemy_Fire_Script>();
                    if(child != null)
                        child.enabled = true;
                    GetComponent<Animation>().Play("Fire_standing");
                    shootEnemeRange = false;
                }
                else if (this.transform.gameObject.name != "TowerEnemy")
                {
                   isHit = true;
                    shootEnemeRange = false;

                    Enemy_Fire_Script child = GetComponent<Enemy_Fire_Script>();
                    if (child != null)
                        child.enabled = true;



                }

                // TowerEnemy1 has already passed the else-if above, because its name is not
                // TowerEnemy. This block only adds the standing fire and turns it toward the
                // player once isEnemyDie is set.
                if (this.transform.gameObject.name == "TowerEnemy1" && Global.isEnemyDie)
                {
                    isHit = true;
                    Enemy_Fire_Script child = GetComponent<Enemy_Fire_Script>();
                    if (child != null)
                        child.enabled = true;
                    GetComponent<Animation>().Play("Fire_standing");
                    shootEnemeRange = false;
                    transform.LookAt(playerPointer.transform.position);
                    
                }


                // The flag set here is what turns on isFellowPlayer below. It stays set until some
                // enemy's Start clears it.
                if (this.transform.gameObject.tag == "TankEnemy")
                {
                    Global.isEnemyFound = true;
                    
                }


            }
            else
            {

                isHit = false;
            }
        }
        else
        {
            isHit = false;
            }
        if (this.transform.gameObject.tag == "TankEnemy" && Global.isEnemyFound)
        {
            isFellowPlayer = true;
        }

        // Enemy and Enemy1 patrol while Global.isShoot is false. Once it is set they fall to the
        // else branch, where Enemy1 chases the player and Enemy only turns to face it.
        if (!Global.isShoot && (this.transform.gameObject.name == "Enemy" || this.transform.gameObject.name == "Enemy1"))
        {
                if (!isFinish)
                {

                    if (Vector3.Distance(me.position, point1.position) > attackDist)
                    {
                        // Slerps from the model's rotation rather than me's, at deltaTime × 9
                        // (0.15 at 60 fps). The next line zeroes pitch and roll to keep the enemy
                        // upright.
                        me.rotation = Quaternion.Slerp(model.rotation, Quaternion.LookRotation(point1.position - me.position), Time.deltaTime * 9);
                        me.eulerAngles = new Vector3(0, me.eulerAngles.y, 0);
                        // Forward is the model's local z scaled by localSpeed. Moving through the
                        // Rigidbody keeps the step inside physics.
                        Vector3 forward = model.TransformDirection(0, 0, localSpeed);
                        GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + forward * Time.deltaTime);
                        model.GetComponent<Animation>().Play(moveAnim.name);

                    }
                    else
                    {
                        // Reaching point1 sends the enemy to point2, and the branch below sends it
                        // back, giving a ping-pong patrol.
                        isFinish = true;
                    }
                }
                else
                {

                    if (Vector3.Distance(me.position, point2.position) > attackDist)
                    {
                        me.rotation = Quaternion.Slerp(model.rotation, Quaternion.LookRotation(point2.position - me.position), Time.deltaTime * 9);
                        me.eulerAngles = new Vector3(0, me.eulerAngles.y, 0);

                        Vector3 forward = model.TransformDirection(0, 0, localSpeed);
                        GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + forward * Time.deltaTime);
                        model.GetComponent<Animation>().Play(moveAnim.name);
                    }
                    else
                    {
                        isFinish = false;

                    }
                }
        }
        else
        {
            // Enemy4 is excluded here because it does its own chase under touchBoundary further
            // down; it and TowerEnemy1 also turn to the player only in their own branches, so
            // that they can patrol.
            if (this.transform.gameObject.name != "Enemy4")
            {
                // moveEnemyToPlayer moves only Enemy1, so for any other name reaching this line
                // the call does nothing.
                moveEnemyToPlayer();
            }

            // playerPointer is looked up again only while following the player, so LookAt depends
            // on a PlayerPointer-tagged object being present.
            if (isFellowPlayer && playerPointer == null) {

                playerPointer = GameObject.FindGameObjectWithTag("PlayerPointer");
            }
            if (this.transform.gameObject.name != "Enemy4" && this.transform.gameObject.name != "TowerEnemy1")
                transform.LookAt(playerPointer.transform.position);

        }
        // Enemy4 also passes the else branch above, where moving and turning are skipped for it.
        // Here it patrols until Global.touchBoundary is set, then faces and chases the player.
        if (this.transform.gameObject.name == "Enemy4")
        {
            if (!Global.touchBoundary)
            {
                if (!isFinish)
                {

                    if (Vector3.Distance(me.position, point1.position) > attackDist)
                    {
                        me.rotation = Quaternion.Slerp(model.rotation, Quaternion.LookRotation(point1.position - me.position), Time.deltaTime * 9);
                        me.eulerAngles = new Vector3(0, me.eulerAngles.y, 0);
                        Vector3 forward = model.TransformDirection(0, 0, localSpeed);
                        GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + forward * Time.deltaTime);
                        model.GetComponent<Animation>().Play(moveAnim.name);
                    }
                    else
                    {
                        isFinish = true;
                    }
                }
                else
                {

                    if (Vector3.Distance(me.position, point2.position) > attackDist)
                    {
                        me.rotation = Quaternion.Slerp(model.rotation, Quaternion.LookRotation(point2.position - me.position), Time.deltaTime * 9);
                        me.eulerAngles = new Vector3(0, me.eulerAngles.y, 0);
                        Vector3 forward = model.TransformDirection(0, 0, localSpeed);
                        GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + forward * Time.deltaTime);
                        model.GetComponent<Animation>().Play(moveAnim.name);
                    }
                    else
                    {
                        isFinish = false;

                    }
                }
            }
            else
            {
                transform.LookAt(playerPointer.transform.position);
                // The enemy stops 20 units from the player and plays the standing fire. Farther
                // away it walks and keeps its own height, since only x and z are taken from
                // MoveTowards.
                if (Vector3.Distance(transform.position, player.transform.position) > 20)
                {


                    
                    // This local hides the field, and this.step still reads the field's speed.
                    float step = this.step * Time.deltaTime;
                    GetComponent<Animation>().Play("Fire_walking");

                    Vector3 positionEnemy = Vector3.MoveTowards(transform.position, player.transform.position, step);

                    transform.position = new Vector3(positionEnemy.x, transform.position.y, positionEnemy.z);
                }
                else
                {
                    GetComponent<Animation>().Play("Fire_standing");
                }

            }
            
        }

        // TowerEnemy1 patrols until Global.isEnemyDie is set, then stands, fires and tracks the
        // pointer.
        if (this.transform.gameObject.name == "TowerEnemy1")
        {
            if (Global.isEnemyDie)
            {
                GetComponent<Animation>().Play("Fire_standing");
                transform.LookAt(playerPointer.transform.position);
            }
            else
            {

                if (!isFinish)
                {

                    if (Vector3.Distance(me.position, point1.position) > attackDist)
                    {
                        me.rotation = Quaternion.Slerp(model.rotation, Quaternion.LookRotation(point1.position - me.position), Time.deltaTime * 9);
                        me.eulerAngles = new Vector3(0, me.eulerAngles.y, 0);
                        Vector3 forward = model.TransformDirection(0, 0, localSpeed);
                        GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + forward * Time.deltaTime);
                        model.GetComponent<Animation>().Play(moveAnim.name);
                    }
                    else
                    {
                        isFinish = true;
                    }
                }
                else
                {

                    if (Vector3.Distance(me.position, point2.position) > attackDist)
                    {
                        me.rotation = Quaternion.Slerp(model.rotation, Quaternion.LookRotation(point2.position - me.position), Time.deltaTime * 9);
                        me.eulerAngles = new Vector3(0, me.eulerAngles.y, 0);

                        Vector3 forward = model.TransformDirection(0, 0, localSpeed);
                        GetComponent<Rigidbody>().MovePosition(GetComponent<Rigidbody>().position + forward * Time.deltaTime);
                        model.GetComponent<Animation>().Play(moveAnim.name);
                    }
                    else
                    {
                        isFinish = false;

                    }
                }
            }
        }

        // Played after the branches above on this object's Animation, so it replaces any
        // Fire_walking started there this frame.
        if (Global.isPlayerRange)
        {
            GetComponent<Animation>().Play("Fire_standing");
        }


        // Visual aid only, matching the length and direction of the hit ray.
        Debug.DrawRay(target.transform.position, transform.forward *  enemyBulletRange, Color.red);

        // The three names include the (Clone) suffix that Unity adds on Instantiate.
        // GetComponentInChildren also reaches a fire script placed on a child object.
        if (this.transform.gameObject.name == "M2P" || this.transform.gameObject.name == "M2PB" || this.transform.gameObject.name == "M2P(Clone)")
        {

            if (isHit)
            {
                Enemy_Fire_Script child = GetComponentInChildren<Enemy_Fire_Script>();
                if (child != null)
                    child.enabled = true;
                GetComponent<Animation>().Play("Fire_standing");
            }
        }

    }


    /// <summary>
    /// Returns when player is unassigned. Only Enemy1 is moved; it walks while more than 20 units
    /// away and otherwise stands and fires.
    /// </summary>
    void moveEnemyToPlayer()
    {
        if (player == null)
        {
            return;
        }
        if (Vector3.Distance(transform.position, player.transform.position) > 20 && this.transform.gameObject.name == "Enemy1")
        {
          
            float step = this.step * Time.deltaTime;
            GetComponent<Animation>().Play("Fire_walking");

            Vector3 positionEnemy = Vector3.MoveTowards(transform.position, player.transform.position, step);

            transform.position =new Vector3(positionEnemy.x,transform.position.y,positionEnemy.z);
        }
        else if(this.transform.gameObject.name  == "Enemy1")
        {
            GetComponent<Animation>().Play("Fire_standing");
        }
        
    }


    /// <summary>
    /// Hides the renderer of every object tagged Part and named Flame. Other Part objects are left
    /// as they are.
    /// </summary>
    void disablePartical()
    {

        GameObject[] myGameObjects;
        myGameObjects = GameObject.FindGameObjectsWithTag("Part");
        foreach (GameObject go in myGameObjects)
        {
            if (go.name == "Flame")
            {
                go.GetComponent<ParticleEmitter>().GetComponent<Renderer>().enabled = false;
            }

        }
    }
}
