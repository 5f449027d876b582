/*
 * Responds to the first hit only: it plays the bird sound once and sets the animator's Hit flag.
 */
using UnityEngine;

public class Island : MonoBehaviour
{
    public AudioClip BirdSound;

    AudioSource aSource;
    bool isHit;

    void Awake()
    {
        aSource = GetComponent<AudioSource>();
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void Hit()
    {
        // isHit makes later hits do nothing.
        if(!isHit)
        {
            aSource.PlayOneShot(BirdSound);

            Animator animator = GetComponent<Animator>();
            animator.SetBool("Hit", true);

            isHit = true;
        }
    }
}
