/*
 * Runs the intro. After 1 s it fades logo and background by 0.005 alpha per wait of at least 0.01
 * s until the background is transparent. It then shows the splash, plays the trumpet and, after 2
 * s, loads scene build index 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour {
	public Image background;
	public Image pelrimex;
	public GameObject splash;
	public AudioSource trumpet;

	void Start () {
		StartCoroutine(Intro(background, pelrimex, splash));
	}

	public IEnumerator Intro(Image bg, Image logo, GameObject splash) {
		
		yield return new WaitForSeconds(1);

		while ( bg.color.a > 0) {
			logo.color = new Color(1, 1, 1, (logo.color.a - .005f));
			bg.color = new Color(0, 0, 0, (bg.color.a - .005f));
			yield return new WaitForSeconds(.01f);
		}

		yield return new WaitForSeconds(.2f);

		splash.SetActive(true);

		trumpet.Play();

		yield return new WaitForSeconds(2);

		SceneManager.LoadScene(1);
	}
}
