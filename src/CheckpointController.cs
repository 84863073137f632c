/*
 * Saves a checkpoint the first time the player enters this trigger, then plays a banner animation.
 * The save happens only if the level has no stored checkpoint or a lower one. It stores
 * checkpointNumber, the positions of disabled fragments and the game time under keys prefixed by
 * the level name. Two coroutines then run side by side: one fades the text and panel in, the other
 * widens the line.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CheckpointController : MonoBehaviour {
	
	public Text checkpointText;
	public Image checkpointLinePanel;
	public RectTransform checkpointLine;
	
	public int checkpointNumber;
	
	/// <summary>
	/// Once true, later touches neither save nor animate, and SetShown sets it from outside without
	/// doing either.
	/// </summary>
	private bool shown;
	
	public void SetShown()
	{
		shown = true;
	}
	
	void OnTriggerEnter(Collider other) {
		if(other.tag == "Player" && !shown)
		{
			shown = true;
			
			if(!PlayerPrefs.HasKey(Application.loadedLevelName + "checkpoint") ||
				PlayerPrefs.GetInt(Application.loadedLevelName + "checkpoint") < checkpointNumber)
			{
				PlayerPrefs.SetInt(Application.loadedLevelName + "checkpoint", checkpointNumber);
				
				System.Collections.Generic.List<Vector3> fragmentPositions = new System.Collections.Generic.List<Vector3>();
				
				
				foreach(GameObject fragment in Camera.main.GetComponent<GameController>().GetFragments())
				{
					// Skips destroyed fragments and those still enabled.
					if(fragment != null && !fragment.GetComponent<FragmentBallController>().IsEnabled())
					{
						fragmentPositions.Add(fragment.transform.position);
					}
				}
				
				PlayerPrefsX.SetVector3Array(Application.loadedLevelName + "fragmentPositions",
					fragmentPositions.ToArray());
					
				PlayerPrefs.SetFloat(Application.loadedLevelName + "time",
					Camera.main.GetComponent<GameController>().GetGameTime());
			}
			
			
			StartCoroutine(FadeIn());
			StartCoroutine(ExpandLine());
		}
	}
	
	IEnumerator FadeIn() {
		float alpha = 0.6117647f;
		float lineAlpha = 0.39215687f;
		
		Color c = checkpointText.color;
		
		while (c.a < alpha) {
			yield return null;
			c.a += 0.01f;
			checkpointText.color = c;
			// The panel follows the text alpha only while that alpha is below the panel's lower
			// cap.
			if(c.a < lineAlpha)
			{
				checkpointLinePanel.color = c;
			}
		}
	}
	
	IEnumerator ExpandLine() {
		float length = 350f;
		Vector2 size = checkpointLine.sizeDelta;
		
		while (size.x < length) {
			yield return null;
			size.x += 5f;
			checkpointLine.sizeDelta = size;
		}
	}
}
