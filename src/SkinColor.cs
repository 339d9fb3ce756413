/*
 * Picks one random skin color per session: the first instance survives scene loads, and later
 * copies remove only their component without choosing again.
 */
using UnityEngine;

public class SkinColor : MonoBehaviour {
	[SerializeField] private Color[] skinColors;
	public static Color colorThisRound;
	public static SkinColor Instance;

	void Awake () {
		if (Instance == null) {
			Instance = this;
			DontDestroyOnLoad(gameObject);
			int colorIndex = Random.Range(0, skinColors.Length);
			colorThisRound = skinColors[colorIndex];
		}
		else {
			Destroy(this);
		}
	}
}
