/*
 * Keeps the branch materials, fog color and gradient background matched to one entry of a theme
 * list. Start applies a random theme instantly. After that, OnBallJump counts jumps and, once
 * numOfJumpsToChangeTheme have been counted, picks a different theme and blends to it over
 * transitionTime seconds in a coroutine. curThemeIndex is the theme last fully applied and is the
 * starting point of each blend.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class ColorThemeController : MonoBehaviour {
	public Material branchTopMaterial;
	public Material branchShadowMaterial;
	public GradientBackground gradientBackground;

	public List<ColorTheme> themes;

	public int numOfJumpsToChangeTheme = 15;
	public float transitionTime = 1;

	public int curThemeIndex { get; private set; }
	private float timer;
	private float normalizedTimer;
	private int jumpCounter;
	private bool didIgnoreFirstJump = false;

	private int newThemeIndex;

	private void Start () {
		ApplyRandomTheme ();
	}

	public void ApplyRandomTheme () {
		ApplyTheme (Random.Range (0, themes.Count), true);
	}

	public void ApplyTheme (int newThemeIndex, bool instant = true) {
		StartCoroutine (ApplyThemeCoroutine (newThemeIndex, instant));
	}

	/// <summary>
	/// The blend lerps from curThemeIndex to the new index, and curThemeIndex changes only after
	/// the loop, so the start colors stay fixed for the whole transition.
	/// </summary>
	private IEnumerator ApplyThemeCoroutine (int newThemeIndex, bool instant) {
		if (!instant) {
			timer = 0;
			while (timer < transitionTime) {
				timer += Time.deltaTime;
				// On the last frame this ratio can pass 1. Color.Lerp clamps it, and the
				// assignments after the loop set the exact target colors anyway.
				normalizedTimer = timer / transitionTime;

				if (branchTopMaterial != null) {
					branchTopMaterial.color = Color.Lerp (themes [curThemeIndex].branchTopColor, themes [newThemeIndex].branchTopColor, normalizedTimer);
				}
				if (branchShadowMaterial != null) {
					branchShadowMaterial.color = Color.Lerp (themes [curThemeIndex].branchShadowColor, themes [newThemeIndex].branchShadowColor, normalizedTimer);
				}

				RenderSettings.fogColor = Color.Lerp (themes [curThemeIndex].gradientTopColor, themes [newThemeIndex].gradientTopColor, normalizedTimer);
				gradientBackground.topColor = Color.Lerp (themes [curThemeIndex].gradientTopColor, themes [newThemeIndex].gradientTopColor, normalizedTimer);
				gradientBackground.bottomColor = Color.Lerp (themes [curThemeIndex].gradientBottomColor, themes [newThemeIndex].gradientBottomColor, normalizedTimer);
				gradientBackground.UpdateGradient ();

				yield return null;
			}
		}

		curThemeIndex = newThemeIndex;

		if (branchTopMaterial != null) {
			branchTopMaterial.color = themes [curThemeIndex].branchTopColor;
		}
		if (branchShadowMaterial != null) {
			branchShadowMaterial.color = themes [curThemeIndex].branchShadowColor;
		}

		RenderSettings.fogColor = themes [curThemeIndex].gradientTopColor;
		gradientBackground.topColor = themes [curThemeIndex].gradientTopColor;
		gradientBackground.bottomColor = themes [curThemeIndex].gradientBottomColor;
		gradientBackground.UpdateGradient ();

		yield break;
	}

	public void OnBallJump () {
		// The first reported jump is skipped and not counted.
		if (!didIgnoreFirstJump) {
			didIgnoreFirstJump = true;
			return;
		}
		
		jumpCounter++;
		if (jumpCounter >= numOfJumpsToChangeTheme) {
			jumpCounter = 0;

			// Random.Range with ints excludes the maximum, so the offset is 1 to Count-1 and the
			// wrapped result differs from the current theme when there are at least two, e.g.
			// Count 4, current 3, offset 2 gives 5 % 4 = 1. With a single theme the offset is 1
			// and the index wraps back to 0.
			newThemeIndex = curThemeIndex;
			newThemeIndex = newThemeIndex + Random.Range (1, themes.Count);
			newThemeIndex %= themes.Count;

			ApplyTheme (newThemeIndex, false);
		}
	}
}
