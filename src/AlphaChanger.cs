using UnityEngine;

public class AlphaChanger : MonoBehaviour
{
	Color c;
	float targetAlpha;
	public float diff = 0.3f;
	public float speed = 1f;
	
	// Use this for initialization
	void Start ()
	{
		c = transform.GetComponent<SpriteRenderer>().color;
		targetAlpha = c.a + diff;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Alpha swings between its start value and start plus diff, stepping diff/100 times speed
		// per frame and reversing at each end.
		if(diff > 0f && c.a >= targetAlpha || diff < 0f && c.a <= targetAlpha) {
			diff = -diff;
			targetAlpha += diff;
		}
		
		c.a += (diff / 100f) * speed;
		transform.GetComponent<SpriteRenderer>().color = c;
	}
}
