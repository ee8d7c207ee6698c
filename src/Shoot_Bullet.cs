using UnityEngine;
[System.Serializable]
public class Shoot_Bullet : UnityEngine.MonoBehaviour {
    public UnityEngine.Rigidbody projectile ;
    public UnityEngine.GameObject fireHold ;
    public int speed ;
    public Shoot_Bullet() {
        this.speed = 10;
    }
    private bool spacePressed ;
    public void Update() {
        // The key-down state lasts one rendered frame, which may run no physics step, so it is kept
        // until the next one.
        if (UnityEngine.Input.GetKeyDown("space")) spacePressed = true;
    }
    public void FixedUpdate() {
        // Fires once per physics step for as long as Global.isFire stays set, and once for a press.
        if ((spacePressed || Global.isFire)) {
            spacePressed = false;
            UnityEngine.Rigidbody clone = UnityEngine.Object.Instantiate(projectile,transform.position,UnityEngine.Quaternion.identity);
            // Local -x turned into world space, so speed 10 moves the clone 10 units per second.
            clone.velocity = transform.TransformDirection(new UnityEngine.Vector3(-speed,0,0));
            UnityEngine.Object.Destroy(clone.gameObject,5);
        }
    }
    public void Main() {
    }
}
