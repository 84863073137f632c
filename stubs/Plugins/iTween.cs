// Stands in for the iTween tweening script: MoveTo along a path or to a height, with Stop, Pause and Resume.
using UnityEngine;
using System;
using System.Collections;

public class iTween : MonoBehaviour {

	public enum EaseType { linear, easeOutCirc, easeInOutQuad }

	enum LoopType { none, loop, pingPong }

	// The run's points, the first being where the object stood when MoveTo was called.
	Vector3[] points;
	float[] lengths;
	float totalLength;
	float duration;
	float time;
	bool backward;
	bool paused;
	bool stopped;
	bool orientToPath;
	EaseType easeType = EaseType.linear;
	LoopType loopType = LoopType.none;

	public static void MoveTo(GameObject target, Hashtable args) {
		Stop(target);

		Vector3 start = target.transform.position;
		Vector3[] path;
		if(args.ContainsKey("path")) {
			path = (Vector3[])args["path"];
		} else {
			path = new Vector3[] { new Vector3(start.x, Convert.ToSingle(args["y"]), start.z) };
		}
		if(path.Length == 0)
			return;

		iTween tween = target.AddComponent<iTween>();
		tween.points = new Vector3[path.Length + 1];
		tween.points[0] = start;
		path.CopyTo(tween.points, 1);
		tween.lengths = new float[path.Length];
		for(int i = 0; i < path.Length; i++) {
			tween.lengths[i] = Vector3.Distance(tween.points[i], tween.points[i + 1]);
			tween.totalLength += tween.lengths[i];
		}
		// Without a speed the run takes one second, as iTween's default time.
		tween.duration = args.ContainsKey("speed") ? tween.totalLength / Convert.ToSingle(args["speed"]) : 1f;
		if(args.ContainsKey("easeType"))
			tween.easeType = (EaseType)args["easeType"];
		if(args.ContainsKey("loopType"))
			tween.loopType = (LoopType)Enum.Parse(typeof(LoopType), (string)args["loopType"]);
		if(args.ContainsKey("orienttopath"))
			tween.orientToPath = (bool)args["orienttopath"];
	}

	public static void Stop(GameObject target) {
		foreach(iTween tween in target.GetComponents<iTween>()) {
			tween.stopped = true;
			Destroy(tween);
		}
	}

	public static void Pause(GameObject target) {
		foreach(iTween tween in target.GetComponents<iTween>())
			tween.paused = true;
	}

	public static void Resume(GameObject target) {
		foreach(iTween tween in target.GetComponents<iTween>())
			tween.paused = false;
	}

	public static void DrawPath(Vector3[] path) {
		// An editor gizmo: the player draws nothing.
	}

	void Update() {
		if(stopped || paused)
			return;

		time += Time.deltaTime;
		bool finished = false;
		if(time >= duration) {
			if(loopType == LoopType.none) {
				time = duration;
				finished = true;
			} else if(duration <= 0f) {
				time = 0f;
			} else {
				while(time >= duration) {
					time -= duration;
					if(loopType == LoopType.pingPong)
						backward = !backward;
				}
			}
		}

		float fraction = duration > 0f ? Ease(time / duration) : 1f;
		Place((backward ? 1f - fraction : fraction) * totalLength);

		if(finished) {
			stopped = true;
			Destroy(this);
		}
	}

	// Puts the object at the given distance along the points, facing its way of travel if asked.
	void Place(float distance) {
		int i = 0;
		while(i < lengths.Length - 1 && distance > lengths[i]) {
			distance -= lengths[i];
			i++;
		}
		Vector3 direction = points[i + 1] - points[i];
		Vector3 position = lengths[i] > 0f ? points[i] + direction * Mathf.Clamp01(distance / lengths[i]) : points[i + 1];
		transform.position = position;
		if(orientToPath && direction != Vector3.zero)
			transform.LookAt(position + (backward ? -direction : direction));
	}

	float Ease(float t) {
		switch(easeType) {
		case EaseType.easeOutCirc:
			return Mathf.Sqrt(1f - (t - 1f) * (t - 1f));
		case EaseType.easeInOutQuad:
			return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
		default:
			return t;
		}
	}
}
