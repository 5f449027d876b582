/*
 * Runs a two-player match: ResetBoard replaces both players, the ball and the kraken and gives
 * each side five lives, and Start then shows a start screen for five seconds before launching the
 * ball. PlayerLost sends the kraken onto the loser and removes the ball; three seconds later the
 * loser dies and the opponent scores. Unless either score has reached 3, the board is rebuilt four
 * seconds after that. PlayerWon removes the ball and the middle wall and shows the winner's image.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public GameObject PlayerPrefab;
    public GameObject BallPrefab;
    public GameObject KrakenPrefab;
    public AudioClip KrakenEntrence;

    public Sprite LeftWin;
    public Sprite RightWin;

    public ScoreCounter LeftScoreCounter;
    public ScoreCounter RightScoreCounter;

    public GameObject ReleaseKrakenUI;
    public GameObject WinUI;

    public Collider2D MiddleWallCollider;

    [HideInInspector]
    public Player Player1;
    [HideInInspector]
    public Player Player2;

    [HideInInspector]
    public BallMovement BallScript;

    [HideInInspector]
    public Kraken KrakenScript;

	// Use this for initialization
	void Start ()
    {
        ResetBoard();

        LeftScoreCounter.ForPlayer = Player1;
        RightScoreCounter.ForPlayer = Player2;

        ReleaseKrakenUI.SetActive(false);
        StartCoroutine(DisplayStartScreen(5));

        // KrakenScript is only assigned inside ResetBoard, so this call must come after it.
        KrakenScript.gameObject.GetComponent<AudioSource>().PlayOneShot(KrakenEntrence);
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    IEnumerator DisplayStartScreen(int seconds)
    {
        ReleaseKrakenUI.SetActive(true);

        yield return new WaitForSeconds(seconds);

        ReleaseKrakenUI.SetActive(false);

        // Put the ball in motion
        BallScript.PutBallInMotion(0);
    }

    public void PlayerLost(Player player)
    {
        // Move the kraken to the losers location
        KrakenScript.Target = player.transform;
        // Switches the kraken from chasing into its timed approach onto the losing player.
        KrakenScript.ShouldAlignToTarget = true;

        if(BallScript != null)
        {
            // The target is moved off the ball first, so the kraken keeps a live transform once
            // the ball is destroyed.
            Destroy(BallScript.gameObject);
            BallScript = null;
        }

        StartCoroutine(waitForKraken(player, 3));
    }

    IEnumerator waitForKraken(Player player, int seconds)
    {
        yield return new WaitForSeconds(seconds);

        player.Freeze = true;
         // Take out the player
        Animator animator = player.GetComponent<Animator>();
        animator.SetTrigger("PlayerDeath");
        
        if(player.PlayerNumber == Player.PLAYER_NUMBER.PLAYER1)
        {
            // A loss by player one scores for the right side, and a loss by player two scores for
            // the left.
            RightScoreCounter.IncreaseScore();
        }
        else
        {
            LeftScoreCounter.IncreaseScore();
        }

        // The first side to reach 3 ends the rounds: no reset is scheduled, and the board stays as
        // it was after the death.
        if(LeftScoreCounter.CurrentScore < 3 && RightScoreCounter.CurrentScore < 3)
        {
            StartCoroutine(WaitForReset(4));
        }
    }

    public void PlayerWon(Player player)
    {
        if(BallScript != null)
        {
            Destroy(BallScript.gameObject);
            BallScript = null;
        }

        // Destroys the whole object that holds the middle wall collider, not just the collider.
        Destroy(MiddleWallCollider.gameObject);

        if(player.PlayerNumber == Player.PLAYER_NUMBER.PLAYER1)
        {
            WinUI.GetComponent<Image>().sprite = LeftWin;
        }
        else
        {
            WinUI.GetComponent<Image>().sprite = RightWin;
        }

        WinUI.SetActive(true);
    }

    /// <summary>
    /// spawnBall replaces BallScript and points the kraken at the new ball, which launches after
    /// two seconds.
    /// </summary>
    public void ResetBall()
    {
        if(BallScript != null)
        {
            Destroy(BallScript.gameObject);
        }

        spawnBall();
        BallScript.PutBallInMotion(2);
    }

    IEnumerator WaitForReset(int seconds)
    {
        yield return new WaitForSeconds(seconds);

        // ResetBoard only spawns the ball, so the launch is left to the caller, here after three
        // seconds.
        ResetBoard();

        // Put the ball in motion
        BallScript.PutBallInMotion(3);
    }

    public void ResetBoard()
    {
        // Take out the old objects
        if(Player1 != null)
        {
            Destroy(Player1.activeSB);
            Destroy(Player1.gameObject);
        }

        if(Player2 != null)
        {
            Destroy(Player2.activeSB);
            Destroy(Player2.gameObject);
        }

        if(BallScript != null)
        {
            Destroy(BallScript.gameObject);
        }

        // Spawn the players
        GameObject obj = Instantiate(PlayerPrefab, new Vector3(-6.64f, 0, 0), Quaternion.identity) as GameObject;
        Player1 = obj.GetComponent<Player>();

        obj = Instantiate(PlayerPrefab, new Vector3(6.64f, 0, 0), Quaternion.identity) as GameObject;
        Player2 = obj.GetComponent<Player>();
        // Only the right-hand instance has its number set; the left one keeps whatever the prefab
        // gives it.
        Player2.PlayerNumber = Player.PLAYER_NUMBER.PLAYER2;

        LeftScoreCounter.ForPlayer = Player1;
        RightScoreCounter.ForPlayer = Player2;

        // spawnBall must run before spawnKraken, which aims the new kraken at
        // BallScript.transform.
        spawnBall();

        spawnKraken();

        // Lives go back to five per side on every rebuild; scores are not touched here.
        LeftScoreCounter.SetLives(5);
        RightScoreCounter.SetLives(5);
    }

    void spawnBall()
    {
        // Spawn the ball
        GameObject obj = Instantiate(BallPrefab, new Vector3(0, 2.5f, 0), Quaternion.identity) as GameObject;
        BallScript = obj.GetComponent<BallMovement>();

        BallScript.MiddleWallCollider = MiddleWallCollider;
        BallScript.LeftScoreCounter = LeftScoreCounter;
        BallScript.RightScoreCounter = RightScoreCounter;

        // On the first board this is null, because spawnKraken runs afterwards; on later boards it
        // still points at the old kraken, which spawnKraken then destroys.
        if(KrakenScript != null)
        {
            KrakenScript.Target = obj.transform;
        }
    }

    void spawnKraken()
    {
        if(KrakenScript != null)
        {
            Destroy(KrakenScript.gameObject);
        }

        GameObject obj = Instantiate(KrakenPrefab, new Vector3(0, -8, -1), Quaternion.identity) as GameObject;
        KrakenScript = obj.GetComponent<Kraken>();

        KrakenScript.Target = BallScript.transform;
    }

    public void ResetGame()
    {
        Application.LoadLevel("MainScene");
    }
}
