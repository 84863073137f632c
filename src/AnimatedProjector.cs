/*
 * Cycles the projector's shadow texture through frames at fps frames per second, wrapping back to
 * the first frame after the last.
 */
using UnityEngine;

public class AnimatedProjector : MonoBehaviour {

	public float fps = 30.0f;
	public Texture2D[] frames;
	
	int frameIndex;
	Projector projector;
	
	void Start() {
		projector = this.GetComponent<Projector>();
		NextFrame();
		InvokeRepeating("NextFrame", 1/fps, 1/fps);
	}

	void NextFrame() {
		projector.material.SetTexture("_ShadowTex", frames[frameIndex]);
		frameIndex = (frameIndex + 1) % frames.Length;
	}

}
