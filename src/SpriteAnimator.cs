/*
 * Lets animation clips drive sprites: Play starts a named clip on the Animation component, and
 * SetNextSprite sets the sprite on the SpriteRenderer cached in Awake.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
[RequireComponent(typeof(SpriteRenderer))]
[ExecuteInEditMode]
public class SpriteAnimator : MonoBehaviour {
	
	private SpriteRenderer SpriteRenderer { get; set; }

	void Awake() {
		SpriteRenderer = renderer as SpriteRenderer;
	}

	public void Play(string animationName) {
		animation.Play(animationName);
	}

	public void SetNextSprite(Sprite sprite) {
		SpriteRenderer.sprite = sprite;
	}
}
