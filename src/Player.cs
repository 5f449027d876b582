using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class Player : MonoBehaviour
{
    public const float MAXSPEED = 7.0f;
    public const float SLOWEDSPEED = 3.5f;


    public enum PLAYER_NUMBER
    {
        PLAYER1, PLAYER2
    }

    /// <summary>
    /// Determines the rate of which the player accelerates
    /// </summary>
    public float Acceleration = 10.0f;
    /// <summary>
    /// How the player rotates when moving in different directions
    /// </summary>
    public float RotationAcceleration = 3.0f;
    /// <summary>
    /// max the player can reach when accelerating
    /// </summary>
    public float MaxSpeed = MAXSPEED;

    public PLAYER_NUMBER PlayerNumber;

    /// <summary>
    /// check if the player has been frozen by frost
    /// </summary>
    public bool Freeze;
    /// <summary>
    /// check if the player has been slowed by frost
    /// </summary>
    public bool Slow;

    private AudioSource asource;
    public AudioClip ShootSound;
    public AudioClip InpactSound;

    /// <summary>
    /// cannon ball prefab spawned when player fires
    /// </summary>
    public GameObject CannonBallPrefab;

    /// <summary>
    /// canvas to anchor speachbubble sprites to
    /// </summary>
    public RectTransform Canvas;
    /// <summary>
    /// speachbubble object instatiated multiple times for the sprite to be replaced by different showings
    /// </summary>
    public GameObject SpeachBubble;

    //Speachbubble displayed when slowed by frost
    public Sprite SpeachBubbleIconBase;
    //speachbubble sprite when reloading is need
    public Sprite SpeachBubbleReloadingBase;
    //speachbubble sprite when a nice hit has been recorded
    public Sprite SpeachBubbleNiceShotBase;

    //icon for when slowed by frost
    public Sprite SlowIcon;
    //icon for when player must reload
    public Sprite ReloadingText;
    //icon for when a big hit has been accomplished
    public Sprite NiceShotText;

    private bool canFire = true;

    /// <summary>
    /// animator component attached to player
    /// </summary>
    Animator animator;
    /// <summary>
    /// animator component attached to gun / cannon
    /// </summary>
    Animator cannonAnimator;
    /// <summary>
    /// time of last trigger press
    /// </summary>
    private float lastTimeFired;

    /// <summary>
    /// refference to currently active / displayed speachbubble
    /// </summary>
    public GameObject activeSB;
    private Vector2 offsetSB;

    private float lastTimeSlowed;
    private bool haveResetSpeed;

    private void Awake()
    {
        asource = GetComponent<AudioSource>();
    }

    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
        // The first child must be the cannon and must hold an Animator.
        Transform CannonPiece = transform.GetChild(0);
        cannonAnimator = CannonPiece.gameObject.GetComponent<Animator>();

        // The canvas is found by its name "Canvas" when the game starts, which overrides whatever
        // was set in the inspector.
        Canvas = GameObject.Find("Canvas").GetComponent<RectTransform>();
        }

       

    /// <summary>
    /// A new bubble replaces activeSB without removing the old one, so this can remove a later
    /// bubble sooner than two seconds and leave the earlier one behind.
    /// </summary>
    private IEnumerator destroySpeachBubble(int seconds)
    {
        yield return new WaitForSeconds(seconds);
        Destroy(activeSB);
        activeSB = null;
    }

    /// <summary>
    /// call to display speachbubble with 
    /// icon slow sprite and oppening sequence animation,
    /// object destroyed after 2 secconds
    /// </summary>
    public void ShowSlowedIcon()
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
        pos.x += 120;
        pos.y += 30;
        // The offset is saved so Update can keep the bubble 120 by 30 pixels from the craft while
        // the craft moves.
        offsetSB = new Vector2(120, 30);
        activeSB = Instantiate(SpeachBubble, pos, Quaternion.identity) as GameObject;
        activeSB.GetComponent<RectTransform>().SetParent(Canvas);
        activeSB.GetComponent<Image>().sprite = SpeachBubbleIconBase;
        activeSB.transform.GetChild(0).GetComponent<Image>().sprite = SlowIcon;
        StartCoroutine(destroySpeachBubble(2));
    }
    /// <summary>
    /// call to display speachbubble with 
    /// icon reloading sprite and oppening sequence animation,
    /// object destroyed after 2 secconds
    /// </summary>
    public void ShowReloading()
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
        pos.x += 120;
        pos.y += 30;
        offsetSB = new Vector2(120, 30);
        activeSB = Instantiate(SpeachBubble, pos, Quaternion.identity) as GameObject;
        activeSB.GetComponent<RectTransform>().SetParent(Canvas);
        activeSB.GetComponent<Image>().sprite = SpeachBubbleReloadingBase;
        activeSB.transform.GetChild(0).GetComponent<Image>().sprite = ReloadingText;
        StartCoroutine(destroySpeachBubble(2));
    }
    /// <summary>
    /// call to display speachbubble with 
    /// icon Nice Shot sprite and oppening sequence animation,
    /// object destroyed after 2 secconds
    /// </summary>
    public void ShowNiceShot()
    {
        Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
        pos.x += 120;
        pos.y += 30;
        offsetSB = new Vector2(120, 30);
        activeSB = Instantiate(SpeachBubble, pos, Quaternion.identity) as GameObject;
        activeSB.GetComponent<RectTransform>().SetParent(Canvas);
        activeSB.GetComponent<Image>().sprite = SpeachBubbleNiceShotBase;
        activeSB.transform.GetChild(0).GetComponent<Image>().sprite = NiceShotText;
        StartCoroutine(destroySpeachBubble(2));
    }

    // Update is called once per frame
    void Update () {

        if (Slow)
        {
            MaxSpeed = SLOWEDSPEED;
            lastTimeSlowed = Time.time;
            // Slow works as a one-frame signal: it is cleared here and only lastTimeSlowed keeps
            // the slowdown going.
            Slow = false;
            haveResetSpeed = false;

        }
        else if (lastTimeSlowed + 2 < Time.time && !haveResetSpeed)
        {
            MaxSpeed = MAXSPEED;
            haveResetSpeed = true;
        }

        //offset speachbubble position to be anchored 
        if (activeSB != null)
        {
            // The bubble sits on a screen-space canvas, so the craft's world position is turned
            // into screen pixels on each frame.
            Vector3 pos = Camera.main.WorldToScreenPoint(transform.position);
            pos.x += offsetSB.x;
            pos.y += offsetSB.y;
            activeSB.GetComponent<RectTransform>().position = pos;
        }

        string horz = PlayerNumber == PLAYER_NUMBER.PLAYER1 ? "Horizontal" : "Horizontal2";
        string vert = PlayerNumber == PLAYER_NUMBER.PLAYER1 ? "Vertical" : "Vertical2";
        string fire = PlayerNumber == PLAYER_NUMBER.PLAYER1 ? "Fire1" : "Fire2";

        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        Vector2 desiredVelocity = new Vector2();

        if (!Freeze)
        {
            if (Input.GetAxis(vert) > 0 && Input.GetAxis(horz) > 0)
            {
                // On a diagonal each axis gets cos 45° of MaxSpeed, so at 7 the craft moves about
                // 4.95 per axis and its total speed stays at 7.
                desiredVelocity.y = desiredVelocity.x = Mathf.Cos(45 * Mathf.Deg2Rad) * MaxSpeed;
                this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.Euler(new Vector3(0, 0, -45)), Time.deltaTime * RotationAcceleration);
            }
            else if (Input.GetAxis(vert) > 0 && Input.GetAxis(horz) < 0)
            {
                desiredVelocity.x = -(Mathf.Cos(45 * Mathf.Deg2Rad) * MaxSpeed);
                desiredVelocity.y = -desiredVelocity.x;
                this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.Euler(new Vector3(0, 0, 45)), Time.deltaTime * RotationAcceleration);
            }
            else if (Input.GetAxis(vert) < 0 && Input.GetAxis(horz) > 0)
            {
                desiredVelocity.x = (Mathf.Cos(45 * Mathf.Deg2Rad) * MaxSpeed);
                desiredVelocity.y = -desiredVelocity.x;
                this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.Euler(new Vector3(0, 0, 225)), Time.deltaTime * RotationAcceleration);
            }
            else if (Input.GetAxis(vert) < 0 && Input.GetAxis(horz) < 0)
            {
                desiredVelocity.x = -(Mathf.Cos(45 * Mathf.Deg2Rad) * MaxSpeed);
                desiredVelocity.y = desiredVelocity.x;
                this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.Euler(new Vector3(0, 0, 135)), Time.deltaTime * RotationAcceleration);
            }
            else if (Input.GetAxis(horz) > 0)
            {
                desiredVelocity.x = MaxSpeed;
                this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.Euler(new Vector3(0, 0, -90)), Time.deltaTime * RotationAcceleration);
            }
            else if (Input.GetAxis(horz) < 0)
            {
                desiredVelocity.x = -MaxSpeed;
                this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.Euler(new Vector3(0, 0, 90)), Time.deltaTime * RotationAcceleration);
            }
            else if (Input.GetAxis(vert) > 0)
            {
                desiredVelocity.y = MaxSpeed;
                this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.Euler(new Vector3(0, 0, 0)), Time.deltaTime * RotationAcceleration);
            }
            else if (Input.GetAxis(vert) < 0)
            {
                desiredVelocity.y = -MaxSpeed;
                this.transform.rotation = Quaternion.Slerp(this.transform.rotation, Quaternion.Euler(new Vector3(0, 0, 180)), Time.deltaTime * RotationAcceleration);
            }
            else
            {
                //if no button is being pressed, stop the player from rotating and keep it then set the desired velocity to 0
                desiredVelocity.x = 0;
                desiredVelocity.y = 0;
                rb.angularVelocity = 0;
            }

            //handle moving animation
            if (desiredVelocity.x < 0.3 && desiredVelocity.x > -0.3 && desiredVelocity.y < 0.3 && desiredVelocity.y > -0.3)
            {
                animator.SetBool("PlayerMoving", false);
            }
            else
            {
                animator.SetBool("PlayerMoving", true);
            }

            //handle firing
            if (Input.GetButtonDown(fire) && canFire)
            {
                StartCoroutine(Fire());
            }
            else if(!canFire && lastTimeFired + 3.0f < Time.time)
            {
                canFire = true;
            }
            else if (Input.GetButtonDown(fire) && activeSB == null)
            {
                ShowReloading();
            }
        }
        else
        {
            desiredVelocity.x = 0;
            desiredVelocity.y = 0;
            rb.angularVelocity = 0;
        }

        //lerp the actual player velocity to the desired velocity with accelerartion
        rb.velocity = Vector2.Lerp(rb.velocity, desiredVelocity, Time.deltaTime * Acceleration);
    }

    private IEnumerator Fire()
    {
        int xScale = 1;
        // Unity reports eulerAngles.z in 0..360, so a z above 90 and up to 270 means the craft
        // faces downward; that half of the turn gets the sprite flipped with -1.
        if (transform.rotation.eulerAngles.z > 90)
        {
            if (transform.rotation.eulerAngles.z <= 270)
            {
                xScale = -1;
            }
        }

        // Player 1 has the opposite flip from player 2, so the scale sign is inverted; the same
        // sign later picks which way the shots travel.
        if (PlayerNumber == PLAYER_NUMBER.PLAYER1)
        {
            xScale = -xScale;
        }
        //flip the sprite when firing 
        cannonAnimator.gameObject.transform.localScale = new Vector3(xScale, 1, 1);

        cannonAnimator.SetTrigger("Fire");
        asource.PlayOneShot(ShootSound);
        canFire = false;
        lastTimeFired = Time.time;

        Vector3[] pos = getFirePos();

        //create 3 cannon ball projectiles
        spawnCannonBall(xScale, pos[Random.Range(0, 3)]);
        yield return new WaitForSeconds(0.1f);
        spawnCannonBall(xScale, pos[Random.Range(0, 3)]);
        yield return new WaitForSeconds(0.1f);
        spawnCannonBall(xScale, pos[Random.Range(0, 3)]);
    }

    //get an array of position vectors for the cannonball spawn points
    private Vector3[] getFirePos()
    {
        // The array always has three slots, so child objects whose name contains "Fire" must
        // number at most three; a fourth goes past the end and throws, and with fewer the spare
        // slots stay at the zero vector.
        Vector3[] positions = new Vector3[3];
        int j = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name.Contains("Fire"))
            {
                positions[j] = transform.GetChild(i).position;
                j++;
            }

        }
        return positions;

    }
    private void spawnCannonBall(int xScale, Vector3 pos)
    {

        GameObject CannonBall = Instantiate(CannonBallPrefab, pos, transform.rotation) as GameObject;
        // The ball is spawned inside the shooter's own collider, so collisions between the two are
        // ignored or the ball would hit its own craft at once.
        Physics2D.IgnoreCollision(this.GetComponent<Collider2D>(), CannonBall.GetComponent<Collider2D>());
        CannonBall.transform.localScale = new Vector3(xScale, 1, 1);
        CannonBall ScriptCannonBall = CannonBall.GetComponent<CannonBall>();
        // The shot direction is the cosine and sine of the craft's z angle, negated when xScale is
        // positive; at z = 90 with xScale 1 the vector (0, 1) becomes (0, -1).
        Vector2 dir = new Vector2(Mathf.Cos(transform.rotation.eulerAngles.z * Mathf.Deg2Rad), Mathf.Sin(transform.rotation.eulerAngles.z * Mathf.Deg2Rad));
        if (xScale > 0)
        {
            dir = -dir;
        }
        ScriptCannonBall.Direction = dir;
        ScriptCannonBall.ForPlayer = this;
    }
}
