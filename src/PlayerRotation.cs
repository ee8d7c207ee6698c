using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using System;



[Serializable]
public class PlayerRotation : MonoBehaviour
{
    public GameObject prefebFireEffect;

    public GameObject prefebMetal;
    public GameObject prefebWood;
    public GameObject prefebTerrain;
    //rocket

    public GameObject rlRocket;
    public GameObject prefebRLPartical;
    public GameObject gunFireFlamePos;
    public GameObject gunFireFlame;
    private GameObject firedRocket;
    public GameObject prefabExplosion;


    public GameObject enemyRegdollPrefab;
    public GameObject enemyFirePos;

    private Vector2 touchDeltaPosition;
    public object y;
    public object x;
    [NonSerialized]
    public static float rotationSpeed = 130.0f;
    public float speed = 0.8f;
    public int enemyPower = 2;
    public int playerGunBurst = 30;
    public int DplayerGunBurst = 8;
    public int rlGunBurst = 1;
    public int timeReload = 0;
    public int DtimeReload = 0;
    public int DFireTime = 0;
    public int countReload = 90;
	public int counterRL = 2;
    public RaycastHit hit;

    public bool isLog;

    [NonSerialized]
    public static bool isSnipper;
    [NonSerialized]
    public static bool isPause;
    public bool isRL;
	public bool isReloadSec = false;
	public bool isReloadDef = false;
    public bool isReloadRL = false;
    [NonSerialized]
    public static bool isRocketFire;

    public bool isAdsPause = true;

    public Camera mCam;
    public Texture snipper;
    public GUIText uiText;

    public int levelEnemy =0;

    //Player Properties
    private int gunId;

    public PlayerProperties SPlayerProperties;

    public AudioClip ReloadSound;
    public AudioClip FireSound;
    public AudioClip TTFireSound;
    public AudioClip EmptyBurstSound;
    public AudioClip RLFireSound;
    public AudioClip blastFireSound;
    public AudioClip woodSound;
    public AudioClip metalSound;


    public AnimationClip aniFire;
    public AnimationClip aniReload;
    public AnimationClip aniGetHit;
    //GUI
    public Slider zoomSlider;
    public Image sniperZoomImage;

    public Camera playerCamera;

    float SW = Screen.width;
    float SH = Screen.height;

    public LayerMask layerMask;
    Texture texFire;
    Texture texFire1;
    public GUIStyle texSnipper;
    public GUIStyle texRL;
    public GUIStyle texSecGun;
    public GUIStyle texDifGun;

    public Texture targetPointer;
    public Texture targetPointerRed;

    Texture clockBG;
    Texture clockFG;

    public GUIStyle texResume;
    public GUIStyle texRestart;
    public GUIStyle texMenu;

    Texture texBG;
    public Texture texBGPause;
    public Texture texBGOver;

    public float clockFGMaxWidth;
    object startTime;
    public bool isDetech = false;
    int btnHealthX;
    int btnHealthY;
    int btnHealthWidth;
    int btnHealthHeight;
    public GameObject cameraPos;
    public Vector3 cameraVec;

    //Weapon Types
    public int WEAPON_TT = 1;
    public int WEAPON_GUN =2;
    public int WEAPON_RL =3;

    public int SelWeapon = 1;

    public Text healthText;

    public GameObject buyDialog;

    Rect rectFire;
    public CharacterController character;
    public AnimationClip Die;

    public Animator animator;
    public GameObject animator1;

    public Animator rifleAnimator;
    public Animator pistorlAnimator;
    public Animator rlAnimator;

    public Animator weaponAnimator;

    public Image gunImage;
    public Sprite[] gunSprite;
    bool weaponList = false;
    public Image[] currentWeaponImage;

    public Text gunName;

	public float rateOfFire = 0.1f;
	float rateOfFirePointer = 0f;

    public GameObject mapView;

    public Purchaser store;
    public float point = 0.010f;

	public int enemyCount = 0;

    // Use this for initialization
    public void Start()
    {
        rectFire = new Rect(SW - (SH * 0.35f), SH - (SH * 0.82f), ((SH * 0.216f)), (SH * 0.216f));
        
        cameraVec = cameraPos.transform.position;
        this.loadResources();
        startTime = 10f;

        btnHealthWidth = (int)(SH * 0.332f);
        btnHealthHeight = (int)(SH * 0.043f);
        btnHealthX = (int)(SH * 0.02f);
        btnHealthY = (int)(SH * 0.02f);

        weaponAnimator.Play("weapon_dialog_out");
        isSnipper = false;
        SelWeapon = PlayerPrefs.GetInt("SelectedGun", 1);
        currentWeaponImage[SelWeapon - 1].gameObject.SetActive(true);
        isPause = false;
    }

    public virtual void loadResources()
    {
        texFire = (Texture)Resources.Load("fire", typeof(Texture));
        texFire1 = (Texture)Resources.Load("fire_p", typeof(Texture));

        texSnipper.normal.background = (Texture2D)Resources.Load("zoom");
        texSnipper.hover.background = (Texture2D)Resources.Load("zoom_p");
        texSnipper.active.background = (Texture2D)Resources.Load("zoom_p");
        //rocket

        texRL.normal.background = (Texture2D)Resources.Load("texRL");
        texRL.hover.background = (Texture2D)Resources.Load("texRL1");
        texRL.active.background = (Texture2D)Resources.Load("texRL1");

        //secGun
        texSecGun.normal.background = (Texture2D)Resources.Load("texSecGun");
        texSecGun.hover.background = (Texture2D)Resources.Load("texSecGun1");
        texSecGun.active.background = (Texture2D)Resources.Load("texSecGun1");
        //difGun

        texDifGun.normal.background = (Texture2D)Resources.Load("texDifGun");
        texDifGun.hover.background = (Texture2D)Resources.Load("texDifGun1");
        texDifGun.active.background = (Texture2D)Resources.Load("texDifGun1");

        targetPointer = (Texture)Resources.Load("cursor", typeof(Texture));
        targetPointerRed = (Texture)Resources.Load("red_cursor", typeof(Texture));

        clockBG = (Texture)Resources.Load("clockBG", typeof(Texture));
        clockFG = (Texture)Resources.Load("clockFG", typeof(Texture));

        texResume.normal.background = (Texture2D)Resources.Load("texResume");
        texResume.hover.background = (Texture2D)Resources.Load("texResume1");
        texResume.active.background = (Texture2D)Resources.Load("texResume1");

        texRestart.normal.background = (Texture2D)Resources.Load("texRestart");
        texRestart.hover.background = (Texture2D)Resources.Load("texRestart1");
        texRestart.active.background = (Texture2D)Resources.Load("texRestart1");

        texMenu.normal.background = (Texture2D)Resources.Load("texMenu");
        texMenu.hover.background = (Texture2D)Resources.Load("texMenu1");
        texMenu.active.background = (Texture2D)Resources.Load("texMenu1");

        texBGPause = (Texture)Resources.Load("game-paused-bg", typeof(Texture));
        texBGOver = (Texture)Resources.Load("game-over-bg", typeof(Texture));
    }

    // Update is called once per frame

    public  void Update()
    {
        if (Global.isFailed && Global.isPause)
            return;

        if (isPause)
            return;

        if (SPlayerProperties.GunMachine.GetComponent<Animation>().isPlaying == false && SelWeapon == WEAPON_GUN)
        {
            float y = character.transform.position.y;
            Vector3 tempPos = character.transform.position;
            tempPos.y = y;
            character.transform.position = tempPos;
        }

        if(Global.currentHealth <=0)
        {
            SelWeapon = 0;
            changeWeapon();
            isPause = true;
        }
    }

    public virtual void setHealthColor(int health)
    {
        if (health > 300)
            healthText.color = Color.green;
        else if (health > 150 && health <= 300)
            healthText.color = Color.yellow;
        else
            healthText.color = Color.red;
    }

    public virtual void OnGUI()
    {
        if (Global.isFailed || Global.isPause)
            return;

        checkTarget();

        if (Global.isFailed)
            return;

        int health = (int)Global.currentHealth;
        healthText.text = "Health:" + (health / 5) + "%";
        setHealthColor(health);

        if (Global.currentHealth > 0 && !Global.isPause)
        {
            if (isDetech == false)
            {
                Global.isPointed = false;
                Global.ForceShoot = 500;
                GUI.DrawTexture(new Rect((SW / 2) - targetPointer.width * point / 2, (SH / 2) - targetPointer.height * point / 2, (targetPointer.width * point), (targetPointer.height * point)), targetPointer);
            }
            else
            {
                if (Global.isLastHit == true)
                {
                    Global.isPointed = true;
                    if (Global.isHeadShoot == true)
                        Global.ForceShoot = 60;
                }
                GUI.DrawTexture(new Rect((SW / 2) - targetPointer.width * point / 2, (SH / 2) - targetPointer.height * point / 2, (targetPointer.width * point), (targetPointer.height * point)), targetPointerRed);
            }
            
        }

       
        if (Global.currentHealth <= 0)
        {
            GUI.DrawTexture(new Rect(SW * 0.2f, SH * 0.2f, SW * 0.6f, SH * 0.6f), texBGOver);
            if (GUI.Button(new Rect(SW * 0.25f, SH * 0.5f, SW * 0.18f, SH * 0.11f), string.Empty, texRestart))
            {
                StartCoroutine(Load());
                Application.LoadLevel(1);
            }

            if (GUI.Button(new Rect(SW * 0.57f, SH * 0.5f, SW * 0.18f, SH * 0.11f), string.Empty, texMenu))
            {
                StartCoroutine(Load());
                Application.LoadLevel(0);
            }
        }


        if (!isPause && !Global.isDialog)
        {
            if (GameObject.Find("Apache(Clone)") && !GameObject.Find("Apache(Clone)").GetComponent<AudioSource>().enabled && PlayerPrefs.GetString("Sound") == "True")
                    GameObject.Find("Apache(Clone)").GetComponent<AudioSource>().enabled = true;

            if (PlayerPrefs.GetString("Sound") == "False" && GameObject.Find("Apache(Clone)"))
                GameObject.Find("Apache(Clone)").GetComponent<AudioSource>().enabled = false;


            if (isSnipper)
            {
                zoomSlider.gameObject.SetActive(true);
            }
            else
            {
                zoomSlider.gameObject.SetActive(false);
                GetComponent<Camera>().fieldOfView = 25;
            }

        }


        if (isPause && Global.currentHealth > 0 && !CharacterEnemyAI.isCheckPointsClear)
        {

            print("is pause");
            if (GameObject.Find("Apache(Clone)"))
                GameObject.Find("Apache(Clone)").GetComponent<AudioSource>().enabled = false;

            GUI.DrawTexture(new Rect(SW * 0.2f, SH * 0.2f, SW * 0.6f, SH * 0.6f), texBGPause);
            if (GUI.Button(new Rect(SW * 0.375f, SH * 0.4f, SW * 0.24f, SH * 0.13f), string.Empty, texResume))
            {
                isPause = false;
                isAdsPause = true;
            }

            if (GUI.Button(new Rect(SW * 0.27f, SH * 0.57f, SW * 0.18f, SH * 0.11f), string.Empty, texRestart))
            {
                StartCoroutine(Load());
                isPause = false;
                Application.LoadLevel(1);
                isAdsPause = true;
            }

            if (GUI.Button(new Rect(SW * 0.55f, SH * 0.57f, SW * 0.18f, SH * 0.11f), string.Empty, texMenu))
            {
                StartCoroutine(Load());
                isPause = false;
                Application.LoadLevel(0);
                isAdsPause = true;
            }
        }

    }


    public virtual void fireDown()
    {
        Global.isFire = true;
        Global.isShoot = true;
        if (SelWeapon == WEAPON_RL)
        {
            if (counterRL <= 0 && Time.time > DFireTime)
            {
                DFireTime = (int)(Time.time + 1);
                if (PlayerPrefs.GetString("Sound") == "True")
                    AudioSource.PlayClipAtPoint(EmptyBurstSound, this.transform.position);
            }
            else if (Time.time > DFireTime)
            {
                DFireTime = (int)(Time.time + 1);
                StartCoroutine(CameraJerk());
            }
        }
    }

    public virtual void pauseBtnScript()
    {
        isPause = true;
    }

    public virtual void fireUp()
    {
        Global.isFire = false;
    }

    public virtual void aimBtnScript()
    {
        if (Time.time <= timeReload)
           return;

        isSnipper = !isSnipper;
        if (isSnipper == true)
        {
            GetComponent<Camera>().fieldOfView = 25;
            zoomSlider.value = 25;
        }
            
        else
        {
            mapView.SetActive(true);
        }
            
    }



    public virtual IEnumerator CameraJerk()
    {
        if (SelWeapon == WEAPON_RL)
        {
            counterRL--;
            prefebRLPartical.gameObject.SetActive(true);
            firedRocket = Instantiate<GameObject>(this.rlRocket, this.rlRocket.transform.position, this.rlRocket.transform.rotation);
            firedRocket.GetComponent<Rigidbody>().AddForce(this.transform.TransformDirection(new Vector3(0, 0, 1800)));

            if (rlGunBurst > 0)
            {
                if (PlayerPrefs.GetString("Sound") == "True")
                    AudioSource.PlayClipAtPoint(RLFireSound, this.transform.position);
                float y = this.transform.position.y + 0.05f;
                Vector3 tempPos = character.transform.position;
                tempPos.y = y;
                character.transform.position = tempPos;
                rlGunBurst -= 1;
                StartCoroutine(checkHit());
            }

            if (rlGunBurst <= 0)
            {
                this.rlRocket.gameObject.SetActive(false);
                ReloadWeapon();
                yield return new WaitForSeconds(1f);
                this.rlRocket.gameObject.SetActive(true);
            }

            if (counterRL == 0)
                this.rlRocket.gameObject.SetActive(false);

        }
    }

    public virtual void ReloadWeapon()
    {
        if (SelWeapon == WEAPON_GUN)
        {
            if (PlayerPrefs.GetString("Sound") == "True")
                AudioSource.PlayClipAtPoint(ReloadSound, this.transform.position);
            SPlayerProperties.GunMachine.GetComponent<Animation>().Play("Reload");
            timeReload = (int)(Time.time + 4);
            isReloadSec = true;
            countReload -= 30;
            playerGunBurst = 30;
        }

        if (SelWeapon == WEAPON_TT)
        {
            SPlayerProperties.GunTT.GetComponent<Animation>().Play("TTReload");

            DplayerGunBurst = 8;
        }

        if (SelWeapon == WEAPON_RL)
        {
            prefebRLPartical.gameObject.SetActive(false);
            rlGunBurst = 1;
        }
    }

    public virtual void checkTarget()
    {
        if (Physics.Raycast(this.transform.position, this.transform.forward, out hit, Mathf.Infinity, layerMask))
        {
            Global.isHit = true;
            Global.hitPoint = hit.point;
            if (hit.collider.gameObject.tag == "Enemy" || hit.collider.gameObject.tag == "Enemy1" || hit.collider.gameObject.tag == "Enemy4" || hit.collider.gameObject.tag == "Enemy2" || hit.collider.gameObject.tag == "Container")
                isDetech = true;
            else
                isDetech = false;


            if (hit.collider.gameObject.tag == "Container")
            {
                if (isDetech == true && Global.checkPoint != 0)
                {
                    animator1.SetActive(true);
                    animator.enabled = true;
                }
                else
                {
                    if (animator1.activeSelf)
                    {
                        animator1.SetActive(false);
                        animator.enabled = false;
                    }
                }
            }
            else
            {
                if (animator1.activeSelf)
                {
                    animator1.SetActive(false);
                    animator.enabled = false;
                }
            }
        }
        else
        {
            Global.isHit = false;
            isDetech = false;
        }

    }


	public virtual IEnumerator checkHit()
	{
		// Its own hit, as checkTarget rewrites the shared one from OnGUI during the waits below.
		RaycastHit hit;

		if (!Physics.Raycast (this.transform.position, this.transform.TransformDirection (Vector3.forward), out hit, Mathf.Infinity, layerMask))
			yield break;

		if (SelWeapon == WEAPON_RL) 
		{
			GameObject explosion = null;
			yield return new WaitForSeconds (0.7f);
			if (hit.collider.tag == "Enemy1"  || hit.collider.tag == "Enemy") 
			{
				yield return new WaitForSeconds (0.2f);
				if (PlayerPrefs.GetString("Sound") == "True")
					AudioSource.PlayClipAtPoint(blastFireSound,this.transform.position);
			}
            else if (hit.collider.name == "Military_gate1" || hit.collider.name == "Military_gate2")
            {
                yield return new WaitForSeconds(0.5f);
                if (PlayerPrefs.GetString("Sound") == "True")
                    AudioSource.PlayClipAtPoint(blastFireSound, this.transform.position);
                explosion = Instantiate(prefabExplosion, hit.point, this.transform.rotation);

                Destroy(explosion, 2.0f);
                Destroy(firedRocket);
                if (hit.collider.name != "Terrain" && hit.collider.tag != "Untagged")
                    Destroy(hit.collider.gameObject);
            }
            else if(hit.collider.tag=="Tower" || hit.collider.tag == "Untagged" || hit.collider.tag =="Terrain")
            {
                explosion = Instantiate(prefabExplosion, hit.point, this.transform.rotation);
                if (PlayerPrefs.GetString("Sound") == "True")
                    AudioSource.PlayClipAtPoint(blastFireSound, this.transform.position);
                Destroy(explosion, 2.0f);
                Destroy(firedRocket);
            }
		}
    }


    public virtual void weaponBtnScript()
    {
        weaponAnimator.enabled = true;
        weaponAnimator.gameObject.SetActive(true);
        if (!weaponList)
        {
            weaponList = !weaponList;
            weaponAnimator.Play("weapon_dialog_in");
        }
        else
        {
            weaponList = !weaponList;
            weaponAnimator.Play("weapon_dialog_out");
            Invoke("disableWeaponDialog", 0.6f);
        }
        
    }

    void disableWeaponDialog()
    {
        weaponAnimator.enabled = false;
        weaponAnimator.gameObject.SetActive(false);
    }

    void disableAll()
    {
        for(int i = 0; i< currentWeaponImage.Length; i++)
            currentWeaponImage[i].gameObject.SetActive(false);
    }

    public virtual void weapon1Script()
    {
        weaponAnimator.Play("weapon_dialog_out");
        weaponList = !weaponList;
        disableAll();
        currentWeaponImage[0].gameObject.SetActive(true);
        SelWeapon = WEAPON_TT;
        changeWeapon();
    }

    public virtual void weapon2Script()
    {
        weaponAnimator.Play("weapon_dialog_out");
        weaponList = !weaponList;
        disableAll();
        currentWeaponImage[1].gameObject.SetActive(true);
        SelWeapon = WEAPON_GUN;
        changeWeapon();
    }

    public virtual void weapon3Script()
    {
        weaponAnimator.Play("weapon_dialog_out");
        weaponList = !weaponList;
        disableAll();
        currentWeaponImage[2].gameObject.SetActive(true);
        SelWeapon = WEAPON_RL;
        changeWeapon();
    }

    public virtual void weapon4Script()
    {
        if (PlayerPrefs.GetString("Gun1","no").Equals("yes"))
        {
            weaponAnimator.Play("weapon_dialog_out");
            weaponList = !weaponList;
            disableAll();
            currentWeaponImage[3].gameObject.SetActive(true);
            SelWeapon = 4;
            changeWeapon();
        }
        else
        {
            gunName.text = "mp5k";
            gunImage.sprite = gunSprite[0];
            Time.timeScale = 0;
            buyDialog.SetActive(true);
            gunId=1;
        }
    }

    public virtual void yesBtn()
    {
        store.BuyGun(gunId);
        buyDialog.SetActive(false);
        Time.timeScale = 1;
    }

    public virtual void noBtn()
    {
        Time.timeScale = 1;
        buyDialog.SetActive(false);
    }

    public virtual void weapon5Script()
    {
        if (PlayerPrefs.GetString("Gun2", "no").Equals("yes"))
        {
            weaponAnimator.Play("weapon_dialog_out");
            weaponList = !weaponList;
            disableAll();
            currentWeaponImage[4].gameObject.SetActive(true);
            SelWeapon = 5;
            changeWeapon();
        }
        else
        {
            gunName.text = "UMP";
            gunImage.sprite = gunSprite[1];
            Time.timeScale = 0;
            buyDialog.SetActive(true);
            gunId=2;
        }
        
    }

    public virtual void changeWeapon()
    {
        SPlayerProperties.GunTT.SetActive(false);
        SPlayerProperties.GunMachine.SetActive(false);
        SPlayerProperties.RL.SetActive(false);
        SPlayerProperties.rocketGun.SetActive(false);
        SPlayerProperties.bazokaGun.SetActive(false);

        if (SelWeapon == WEAPON_RL)
        {
            PlayerPrefs.SetInt("SelectedGun", 3);
            PlayerPrefs.Save();
            Global.selGun = SelWeapon;
            Global.gunHitPoint = SPlayerProperties.RL;
            SPlayerProperties.RL.SetActive(true);
           
        }

        if (SelWeapon == WEAPON_GUN)
        {
            PlayerPrefs.SetInt("SelectedGun", 2);
            PlayerPrefs.Save();
            Global.selGun = SelWeapon;
            Global.gunHitPoint = SPlayerProperties.GunMachine;
            SPlayerProperties.GunMachine.SetActive(true);
        }

        if (SelWeapon == WEAPON_TT)
        {
            PlayerPrefs.SetInt("SelectedGun", 1);
            PlayerPrefs.Save();
            Global.selGun = SelWeapon;
            Global.gunHitPoint = SPlayerProperties.GunTT;
            SPlayerProperties.GunTT.SetActive(true);
        }

        if (SelWeapon == 4)
        {
            PlayerPrefs.SetInt("SelectedGun", 4);
            PlayerPrefs.Save();
            Global.selGun = SelWeapon;
            Global.gunHitPoint = SPlayerProperties.rocketGun;
            SPlayerProperties.rocketGun.SetActive(true);
        }

        if (SelWeapon == 5)
        {
            PlayerPrefs.SetInt("SelectedGun", 5);
            PlayerPrefs.Save();
            Global.selGun = SelWeapon;
            Global.gunHitPoint = SPlayerProperties.bazokaGun;
            SPlayerProperties.bazokaGun.SetActive(true);
        }
    }

    public virtual void replayBtnScirpt()
    {
        Time.timeScale = 1;
        Global.loadDefaultValue();
        Application.LoadLevel(0);
        
    }

    public virtual void sliderValueChange()
    {

        GetComponent<Camera>().fieldOfView = zoomSlider.value;

    }

    public virtual void onPointerEnterInSlider()
    {
        Global.isMove = true;
        Global.isTouch = false;
    }

    public virtual void onPointerEixtInSlider()
    {
        Global.isMove = false;
        Global.isTouch = true;
    }
   
	public virtual IEnumerator Load()
	{
		#if UNITY_ANDROID
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
		Handheld.StartActivityIndicator();
		#endif
		yield return new WaitForSeconds (0);

	}
}
