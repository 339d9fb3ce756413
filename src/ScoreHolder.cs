/*
 * Holds the score, starting at 1000, and drives the heartbeat, the intro text and the end of the
 * level. Static access goes to the last instance to run Awake. Instructions hides the scene, fades
 * the text in and out, then starts HeartBeat, whose interval shrinks with the score. Die or Live
 * sets gameOver, after which any HoloPlay button loads the next scene or reloads the current one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoreHolder : MonoBehaviour {
	private static ScoreHolder instance;
	private int score, initScore = 1000;
	private float heartBeatTime = 1f, heartBeatWait;
	private AudioSource audioSource;
	[HideInInspector] public Animator heartAnim;
	[SerializeField] private AudioClip flatlineAudio;
	public GameObject heartObj;
	[HideInInspector] public bool gameOver;
	[SerializeField] private GameObject sceneHolder;
	[SerializeField] private string levelInstructions;
	private Text introText;
	private CanvasGroup textGroup;
	private bool lost;

	public static ScoreHolder GetInstance() {
		return instance;
	}

	void Awake() {
		instance = this;
		score = initScore;
		heartBeatWait = heartBeatTime + .2f;
		audioSource = GetComponent<AudioSource>();
		introText = GameObject.Find("ScoreText").GetComponent<Text>();
		textGroup = introText.transform.parent.GetComponent<CanvasGroup>();
		heartAnim = heartObj.GetComponent<Animator>();
	}

	void Start() {
		StartCoroutine(Instructions());
	}

	void Update() {
		if (gameOver) {
			if (HoloPlayButton.GetAnyButtonDown(false)) {
				int levelIndex = SceneManager.GetActiveScene().buildIndex;
				if (!lost) {
					// After a win, the index wraps past the last scene back to 0. After a loss,
					// the same scene reloads.
					levelIndex = ++levelIndex % SceneManager.sceneCountInBuildSettings;
				}
				SceneManager.LoadScene(levelIndex);
			}
		}
	}

	public void ChangeScore(int change) {
		if (!gameOver) {
			score += change;
			// With score 1000 the wait is 1.2 s, with 500 it is 0.7 s, and at score 0 or below it
			// is 0.2 s or less, which triggers Die.
			heartBeatWait = ((float)score/initScore) * heartBeatTime + .2f;
			if (heartBeatWait <= .2f) {
				Die();
			}
		}
	}

	private IEnumerator Instructions() {
		// The scene stays inactive while the instructions show.
		sceneHolder.SetActive(false); //Pause the game here
		introText.text = levelInstructions;
		textGroup.alpha = 0f;
		float fadeSpeed = .1f;
		yield return new WaitForSeconds(.5f);
		// Steps of 0.1 bring the alpha from 0 to 1 in about 10 passes.
		while (textGroup.alpha < 1f) {
			textGroup.alpha += fadeSpeed;
			yield return new WaitForSeconds(.01f);
		}
		float timer = 3;
		// The text stays up for 3 seconds or until a button is pressed.
		while (timer > 0 && !HoloPlayButton.GetAnyButtonDown(false)) {
			timer -= Time.deltaTime;
			yield return null;
		}
		while (textGroup.alpha > 0f) {
			textGroup.alpha -= fadeSpeed;
			yield return new WaitForSeconds(.01f);
		}
		sceneHolder.SetActive(true);
		StartCoroutine(HeartBeat());
	}

	/// <summary>
	/// Each beat starts the next one and reads heartBeatWait anew, so a lower score makes the beats
	/// come faster.
	/// </summary>
	IEnumerator HeartBeat() {
		yield return new WaitForSeconds(heartBeatWait);
		audioSource.Play();
		heartAnim.Play("HeartBeat");
		StartCoroutine(HeartBeat());
	}

	public void Live() {
		string successStr = "Your Patient Lived!\nAny Key for Next Level.";
		// Scores below 300 get the "barely" message.
		if (score < 300) {
			successStr = "Your Patient (Barely) Lived!\nAny Key for Next Level.";
		}
		CanvasGroup uiHolder = GameObject.Find("UIHolder").GetComponent<CanvasGroup>();
		uiHolder.alpha = 1;
		uiHolder.GetComponentInChildren<Text>().text = successStr;
		gameOver = true;
		lost = false;
	}

	private void Die() {
		// This ends the HeartBeat chain and any running instructions.
		StopAllCoroutines();
		heartObj.GetComponent<ObjectHitScript>().Explode();
		audioSource.Stop();
		audioSource.clip = flatlineAudio;
		audioSource.loop = true;
		audioSource.Play();
		gameOver = true;
		lost = true;
		// The success trigger is turned off so the level cannot also be won.
		GameObject.Find("SuccessCollider").SetActive(false);
		CanvasGroup uiHolder = GameObject.Find("UIHolder").GetComponent<CanvasGroup>();
		uiHolder.alpha = 1;
		uiHolder.GetComponentInChildren<Text>().text = "Your Patient Died.\nAny Key to Restart.";
	}
}
