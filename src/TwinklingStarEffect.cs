/*
 * Twinkles a star by easing its material colour back and forth between its starting colour and a
 * dim colour. It starts after a random pause of up to 5 seconds.
 */
using UnityEngine;

public class TwinklingStarEffect : MonoBehaviour {

	private Color startColor;
	private Color endColor;
	private float startIntensity = 1;
	private float endIntensity = 5;
	private float diff;
	private Color targetColor;
	private float randomPause;

	void Start () {
		startColor = renderer.material.color;
		HSBColor _endColor = HSBColor.FromColor(startColor);
		// The dim colour keeps the hue and saturation but sets brightness to 0.1.
		_endColor.b = 0.1f;
		endColor = _endColor.ToColor();
		randomPause = Random.Range(0f,5f);
		// About half the stars start dim, so they twinkle out of phase.
		if(Random.Range(0,2)<1){
			renderer.material.color = endColor;
		}
	}
	
	void Update () {
		if(randomPause <= 0){
			// The target switches each time the colour matches an endpoint, so it alternates
			// between the two colours.
			if(renderer.material.color == startColor){
				diff = 0.08f;
				targetColor = endColor;
			}
			
			if(renderer.material.color == endColor){
				diff = -0.08f;
				targetColor = startColor;
			}
			// Lerp by deltaTime*6 covers a share of the remaining gap each frame, so the colour
			// slows as it nears the target.
			renderer.material.color = Color.Lerp(renderer.material.color, targetColor, Time.deltaTime*6);
		}else{
			randomPause-=Time.deltaTime;
		}
	}
}
