/*
 * Chases Target at a capped speed while turning to face it. When ShouldAlignToTarget is set, it
 * runs a seven-second sequence instead: it closes in ever faster, matches the target's rotation,
 * plays timed sounds, and then goes back to chasing.
 */
using UnityEngine;

public class Kraken : MonoBehaviour 
{

	//movement functionality
	public float MaxDistance = 2.5f;
	public float RotationSpeed = 3;
	public Transform Target;

    public bool ShouldAlignToTarget;

    public AudioClip ShipBreakSound;
    public AudioClip CannonSound;
    public AudioClip KrakenHurt;
    float? lastTime = null;

    AudioSource asource;
    bool playedCannonSound = false;
    bool playedShipSound = false;

	void Awake ()
	{
        asource = GetComponent<AudioSource>();
    }

	void Start ()
	{
		// Overwrites any inspector value, so the chase speed is always 2.5 units per second.
		MaxDistance = 2.5f;
	}
	
	// Update is called once per frame
	void Update ()
    {
        if(Target != null)
        {
            if(!ShouldAlignToTarget)
            {
                transform.position = Vector3.MoveTowards(transform.position, Target.position, MaxDistance * Time.deltaTime);

                float getrot = Mathf.Atan2(Target.position.y - transform.position.y, Target.position.x - transform.position.x);
                // The local up axis is turned to face the target: a target straight to the right
                // gives atan2 0, so rot is -90 degrees.
                float rot = (Mathf.Rad2Deg * (getrot - Mathf.PI / 2));
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(0.0f, 0.0f, rot), RotationSpeed * Time.deltaTime * 4);
            }
            else
            {
                if(lastTime == null)
                {
                    lastTime = Time.time;
                }

                // The blend grows with elapsed time squared: two seconds in, at a 0.02 s frame,
                // the factor is 2.5 × 0.5 × 0.02 × 4 = 0.1.
                transform.position = Vector3.Lerp(transform.position, Target.position, MaxDistance * .5f * Time.deltaTime * Mathf.Pow(Time.time - lastTime.Value, 2));

                transform.rotation = Quaternion.Slerp(transform.rotation, Target.rotation, RotationSpeed * Time.deltaTime);

                if (lastTime + 3.8 < Time.time && !playedCannonSound)
                {
                    asource.PlayOneShot(CannonSound);
                    asource.PlayOneShot(KrakenHurt);
                    playedCannonSound = true;
                }

                if (lastTime + 6 < Time.time && !playedShipSound)
                {
                    asource.PlayOneShot(ShipBreakSound);
                    playedShipSound = true;
                }

                // After seven seconds, the flags and start time are cleared so that the next align
                // request starts a new timeline.
                if(lastTime + 7 < Time.time)
                {
                    lastTime = null;
                    ShouldAlignToTarget = false;
                    playedCannonSound = false;
                    playedShipSound = false;
                }
            }
        }
	}
}
