/*
 * Plays a one-shot sprite pop. Each time the object is enabled it fades and scales from the start
 * values to the hold values, holds them, then eases to the end values. It then resets and
 * deactivates itself, so the next enable replays it.
 */
using UnityEngine;

public class BasicEffectAnim : MonoBehaviour {
	
	public float alphaStart = 0;
	public float alphaHold = 1;
	public float alphaEnd = 0;
	
	public float scaleStart = 0.2f;
	public float scaleHold = 1.0f;
	public float scaleEnd = 0;
	
	public float startDuration = 0.1f;
	public float holdDuration = 0.8f;
	public float endDuration = 0.1f;
	
	public float durationScale = 1;
	
	public SpriteRenderer ourSpriteRenderer;
	
	float timeSpent = 0;
	
	float holdStartTime;
	float holdEndTime;
	float endTime;
	
	bool animating;
	
	// Use this for initialization
	void Start () {
		ourSpriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	void OnEnable() {
		startAnimation();
	}
	
	// Update is called once per frame
	void Update () {
		if (animating) {
			updateAnimation(Time.deltaTime);
		}
	}
	
	public void startAnimation() {
		// Phase boundaries are absolute times from the start; with the defaults and durationScale
		// 1 they are 0.1, 0.9 and 1.0 seconds, and durationScale 2 doubles each one.
		holdStartTime = startDuration * durationScale;
		holdEndTime = (startDuration + holdDuration) * durationScale;
		endTime = (startDuration + holdDuration + endDuration) * durationScale;
		if (!ourSpriteRenderer) {
			ourSpriteRenderer = GetComponent<SpriteRenderer>();
		}
		setAlpha(alphaStart);
		setScale(scaleStart);
		timeSpent = 0;
		animating = true;
	}
	
	public void updateAnimation(float duration) {
		timeSpent += duration;
		// Past endTime the start values are restored and the object deactivates itself, which
		// stops the animation until OnEnable calls startAnimation again.
		if (timeSpent > endTime) {
			setAlpha(alphaStart);
			setScale(scaleStart);
			animating = false;
			gameObject.SetActive(false);
		} else {
			if (timeSpent > holdEndTime) {
				// t maps the closing phase onto 0..1; at 0.95 s with the defaults, t = 0.5 and
				// alpha sits midway between alphaHold and alphaEnd.
				float t = (timeSpent - holdEndTime) / (endTime - holdEndTime);
				setAlpha(Mathf.Lerp(alphaHold, alphaEnd, t));
				setScale(Mathf.Lerp(scaleHold, scaleEnd, t));
			} else if (timeSpent < holdStartTime) {
				float t = timeSpent / holdStartTime;
				setAlpha(Mathf.Lerp(alphaStart, alphaHold, t));
				setScale(Mathf.Lerp(scaleStart, scaleHold, t));
			} else {
				setAlpha(alphaHold);
				setScale(scaleHold);
			}
		}
		
	}
	
	public void setScale(float newScale) {
		transform.localScale = Vector3.one * newScale;
	}
	
	public void setAlpha(float newAlpha) {
		Color oldC = ourSpriteRenderer.color;
		ourSpriteRenderer.color = new Color(oldC.r, oldC.g, oldC.b, newAlpha);
	}
}
