using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Keeps the ball at constant speed and reports wall hits as lost lives to the matching score
/// counter.
/// </summary>
public class BallMovement : MonoBehaviour
{
    public float speed = 7f;
    [HideInInspector]
    public Collider2D MiddleWallCollider;
    public ScoreCounter LeftScoreCounter;
    public ScoreCounter RightScoreCounter;
    public AudioClip BounceSound;

    AudioSource asource;

    int leftDeathCount;
    int rightDeathCount;


    void Awake()
    {
        asource = GetComponent<AudioSource>();
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        Rigidbody2D rBody = GetComponent<Rigidbody2D>();
        // Rescales every frame so bounces only change direction, never speed; a zero velocity
        // stays zero because its normalized form is zero.
        rBody.velocity = speed * rBody.velocity.normalized;
    }

    void OnCollisionEnter2D(Collision2D col)
    {
        // When colliding with the left wall, the left player loses a life
        if(col.gameObject.name == "LeftWall")
        {
            leftDeathCount++;
            LeftScoreCounter.DecreaseLives();
        }
        // When colliding with the right wall, the right player loses a life
        else if(col.gameObject.name == "RightWall")
        {
            rightDeathCount++;
            RightScoreCounter.DecreaseLives();
        }

        // Hit the any island
        else if(col.gameObject.tag == "Island")
        {
            Island island = col.gameObject.GetComponent<Island>();
            island.Hit();
        }

        // Plays on every collision, including walls and islands, after any life loss.
        asource.PlayOneShot(BounceSound);
    }

    public void PutBallInMotion(int seconds)
    {
        StartCoroutine(putBallInMotion(seconds));
    }

    IEnumerator putBallInMotion(int seconds)
    {
        // With zero seconds this still waits about one frame before moving the ball.
        yield return new WaitForSeconds(seconds);

        Rigidbody2D ridgidbody = GetComponent<Rigidbody2D>();
        // Push the ball in a random direction
        ridgidbody.velocity = Random.Range(0, 2) == 0 ? Vector2.right * speed : -Vector2.right * speed;
    }
}
