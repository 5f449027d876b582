using UnityEngine;

public class SpeachBubble : MonoBehaviour {

    /// <summary>
    /// Player never reads AnchorPoint; it places the bubble itself.
    /// </summary>
    public Transform AnchorPoint;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


}
