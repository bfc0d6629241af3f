/*
 * Pops a message up. Show sets the text and starts the object at zero scale, ScaleToOne grows it
 * to full size over duration seconds and holds for one second, then ScaleToZero shrinks it and
 * destroys the object, about two seconds in all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using EasyMobile;
using UnityEngine.Purchasing;

public class PromptView : MonoBehaviour {

	private float duration = 0.5f;
	public Text infoText;

	public void Show(string msg) {
		infoText.text = msg;
		transform.localScale = Vector3.zero;
		StartCoroutine(ScaleToOne());
	}

	IEnumerator ScaleToOne() {
		float elapsed = 0.0f;
		while (elapsed < duration) {
			elapsed += Time.deltaTime;
			gameObject.transform.localScale = Vector3.Lerp(Vector3.zero, Vector3.one, elapsed / duration);
			yield return null;
		}
		yield return new WaitForSeconds(1);
		StartCoroutine(ScaleToZero());
	}

	IEnumerator ScaleToZero() {
		float elapsed = 0.0f;
		while (elapsed < duration) {
			elapsed += Time.deltaTime;
			gameObject.transform.localScale = Vector3.Lerp(Vector3.one, Vector3.zero, elapsed / duration);
			yield return null;
		}
		Destroy(gameObject);
	}

}
