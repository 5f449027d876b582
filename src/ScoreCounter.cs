/*
 * Keeps one player's lives (0 to 5, drawn as five heart images) and score (0 to 9, drawn as a
 * digit sprite) and tells GameControllerScript about outcomes. Start resets to score 0 and 5
 * lives. Losing a life calls ResetBall while lives remain, while reaching zero lives calls
 * PlayerLost instead; a score of 3 or more calls PlayerWon.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class ScoreCounter : MonoBehaviour {

    public Image Heart1, Heart2, Heart3, Heart4, Heart5, NumberHolder;
    public Sprite Heart, NoHeart;

    /// <summary>
    /// Indexed directly by score, so it needs a sprite for each digit 0 to 9.
    /// </summary>
    public Sprite[] Numbers;

    public GameController GameControllerScript;
    public Player ForPlayer;

    public int CurrentScore;
    public int CurrentLives = 5;

	// Use this for initialization
	void Start () {
        SetScore(0);
        SetLives(5);
	}
	
	// Update is called once per frame
	void Update () {

    }

    public void IncreaseLives()
    {
        CurrentLives++;
        // The counter changes before this check, so an out-of-range value is stored but the hearts
        // and callbacks are skipped.
        if(CurrentLives < 0 || CurrentLives > 5)
        {
            return;
        }
        setLivesSprites(CurrentLives);
    }
    public void DecreaseLives()
    {
        CurrentLives--;
        if (CurrentLives < 0 || CurrentLives > 5)
        {
            return;
        }
        setLivesSprites(CurrentLives);
        if (CurrentLives > 0)
        {
            GameControllerScript.ResetBall();
        }
    }
    public void SetLives(int lives)
    {
        if (lives < 0 || lives > 5)
        {
            return;
        }
        CurrentLives = lives;
        setLivesSprites(lives);
    }

    private void setLivesSprites(int lives)
    {
        // Hearts empty from Heart1 upward: with 3 lives, Heart1 and Heart2 show NoHeart and Heart3
        // to Heart5 show Heart.
        Heart1.sprite = lives < 5 ? NoHeart : Heart;
        Heart2.sprite = lives < 4 ? NoHeart : Heart;
        Heart3.sprite = lives < 3 ? NoHeart : Heart;
        Heart4.sprite = lives < 2 ? NoHeart : Heart;
        Heart5.sprite = lives < 1 ? NoHeart : Heart;
       
        if(lives < 1)
        {
            GameControllerScript.PlayerLost(ForPlayer);
        }
    }


    public void IncreaseScore()
    {
        CurrentScore++;
        if(CurrentScore < 0 || CurrentScore > 9)
        {
            return;
        }
        NumberHolder.sprite = Numbers[CurrentScore];
        
        if(CurrentScore >= 3)
        {
            GameControllerScript.PlayerWon(ForPlayer);
        }
    }
    public void DecreaseScore()
    {
        CurrentScore--;
        if (CurrentScore < 0 || CurrentScore > 9)
        {
            return;
        }
        NumberHolder.sprite = Numbers[CurrentScore];
        
    }

    public void SetScore(int score)
    {
        if (score < 0 || score > 9)
        {
            return;
        }
        CurrentScore = score;
        NumberHolder.sprite = Numbers[score];
    }
}
