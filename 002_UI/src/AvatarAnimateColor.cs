/*
 * Animates the avatar's skinned-mesh "_AddColor" and "_MultiplyColor" material colors from two
 * gradients. Start finds the avatar and runs Initialize, which adds two ColorAnimation components,
 * waits for the avatar to load and for Delay, then starts both gradients. Update copies their
 * current colors each frame. With Loop set and a positive LoopCount, loop events end both
 * animations after that many passes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Avatars;

public class AvatarAnimateColor : MonoBehaviour {

	public Avatars.Avatar Avatar;
	public float Duration = 1f;
	public Gradient AddGradient;
	public Gradient MultiplyGradient;
	public bool Loop;
	public int LoopCount;
	public float Delay;
	public float BlendInDuration = 0.25f;

	ColorAnimation addAnimation;
	ColorAnimation multiplyAnimation;
	SkinnedMeshRenderer meshRenderer;
	ColorModifier addModifier;
	ColorModifier multiplyModifier;
	int currentLoop;
	
	void Start () {
		if (Avatar == null) {
			Avatar = GetComponent<Avatars.Avatar>();
		}
		StartCoroutine(Initialize());
	}

	void Update () {
		// meshRenderer stays null until Initialize sees the avatar loaded, so frames before setup
		// are skipped.
		if (Avatar == null || !Avatar.Loaded || meshRenderer == null) {
			return;
		}
		meshRenderer.material.SetColor("_AddColor", addAnimation.Color);
		meshRenderer.material.SetColor("_MultiplyColor", multiplyAnimation.Color);
	}

	void OnAnimationLoop(ColorModifier modifier) {
		currentLoop++;
		if (currentLoop < LoopCount) {
			return;
		}
		// Only the add modifier is subscribed, so its events count loops for both animations; with
		// LoopCount 3, the third event removes them.
		addModifier.AnimationLoopEvent -= OnAnimationLoop;
		addAnimation.RemoveModifier(addModifier, 0.25f);
		multiplyAnimation.RemoveModifier(multiplyModifier, 0.25f);
	}

	IEnumerator Initialize() {
		addAnimation = gameObject.AddComponent<ColorAnimation>();
		multiplyAnimation = gameObject.AddComponent<ColorAnimation>();
		multiplyAnimation.BaseColor = Color.white;
		while (!Avatar.Loaded) {
			yield return null;
		}
		meshRenderer = GetComponentInChildren<SkinnedMeshRenderer>();
		float startTime = Time.time;
		while (Time.time - startTime < Delay) {
			yield return null;
		}
		addModifier = addAnimation.BeginGradient(AddGradient, Duration, Loop, BlendInDuration);
		multiplyModifier = multiplyAnimation.BeginGradient(MultiplyGradient, Duration, Loop, BlendInDuration);
		if (Loop && LoopCount > 0) {
			addModifier.AnimationLoopEvent += OnAnimationLoop;
		}
	}

}
