/*
 * Cycles the first material's colour between start and end by stepping only its HSB brightness by
 * d/200 per frame, about 200 frames per leg, clamped at the target brightness; when c equals
 * target, the target swaps to the other colour and d is recomputed.
 */
using UnityEngine;

public class ColorChanger : MonoBehaviour
{
	public Color start, end;
	Color c, target;
	float d;
	
	// Use this for initialization
	void Start ()
	{
		c = start;
		target = end;
		
		HSBColor currentHSB = HSBColor.FromColor(c);
		HSBColor targetHSB = HSBColor.FromColor(target);
		
		d = targetHSB.b - currentHSB.b;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(c == target) {
			target = target == start ? end : start;
			
			HSBColor currentHSB = HSBColor.FromColor(c);
			HSBColor targetHSB = HSBColor.FromColor(target);
			
			d = targetHSB.b - currentHSB.b;
		} else {		
			HSBColor currentHSB = HSBColor.FromColor(c);
			HSBColor targetHSB = HSBColor.FromColor(target);
			
			currentHSB.b += d / 200;
			
			if(d > 0 && currentHSB.b > targetHSB.b || d < 0 && currentHSB.b < targetHSB.b) 
				currentHSB.b = targetHSB.b;
			
			c = currentHSB.ToColor();
			transform.renderer.materials[0].color = c;
		}
	}
}
