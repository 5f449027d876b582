using UnityEngine;

public class CannonBall : MonoBehaviour
{
    public Vector2 Direction;
    public Player ForPlayer;
    public float Speed = 20f;

    bool isImpact;

	// Use this for initialization
	void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(!isImpact)
        {
            Rigidbody2D body = GetComponent<Rigidbody2D>();
            body.velocity = Direction.normalized * Speed;
        }
	}

    void OnCollisionEnter2D(Collision2D col)
    {
        // If it hits a wall or the island destroy it
        if(col.gameObject.tag == "Wall" || col.gameObject.tag == "Island")
        {
            Destroy(gameObject);
        }
        // Otherwise check whether it hit a player
        else if(col.gameObject.tag == "Player")
        {
            AudioSource source = col.gameObject.GetComponent<AudioSource>();
            AudioClip clip = col.gameObject.GetComponent<Player>().InpactSound;
            source.PlayOneShot(clip);

            GetComponent<Animator>().SetBool("Hit", true);
            // Sticks the spent ball to the ship it hit so the hit animation follows the ship.
            transform.SetParent(col.gameObject.transform, true);
            isImpact = true;
            // Removing the collider and body stops more collisions, and isImpact stops Update from
            // touching the removed Rigidbody2D.
            Destroy(GetComponent<Collider2D>());
            Destroy(GetComponent<Rigidbody2D>());

            if(ForPlayer.PlayerNumber == Player.PLAYER_NUMBER.PLAYER1)
            {
                // Mirrors the effect horizontally depending on which side fired.
                transform.localScale = new Vector3(1, 1.4f, 1);
            }
            else
            {
                transform.localScale = new Vector3(-1, 1.4f, 1);
            }

            Player player = col.gameObject.GetComponent<Player>();
            // Only slow the player if there's no other effect by him
            if(player.activeSB == null)
            {
                player.ShowSlowedIcon();
                player.Slow = true;
            }
            
            
            // Only give the happy sexy beast effect if not affected
            // by another effect
            if(ForPlayer.activeSB == null)
            {
                ForPlayer.ShowNiceShot();
            }
                
            // Delay lets the hit animation play before removal.
            Destroy(gameObject, .5336f);
        }
    }
}
