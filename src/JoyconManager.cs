/*
 * Keeps one Joycon per scene. A second manager destroys itself in Awake, and the survivor attaches
 * the Joycon with the chosen LED, IMU and localize settings, updates it each frame and detaches it
 * on quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoyconManager : MonoBehaviour
{
	// Settings accessible via Unity
	public Joycon j;
	private static JoyconManager instance;

	public bool EnableIMU = true;
	public bool EnableLocalize = true;
	public byte LEDs = 0xFF;

    public static JoyconManager Instance
    {
        get { return instance; }
    }
    void Awake() {
        if (instance != null) {
            Destroy(gameObject);
            return;
        }
        instance = this;
        j = new Joycon();
    }
	// Use this for initialization
	void Start () {
		j.Attach (leds_: LEDs, imu_: EnableIMU,localize_: EnableLocalize);
		j.Begin ();
	}

	// Update is called once per frame
	void Update () {
		j.Update ();
	}

	void OnApplicationQuit () {
		j.Detach ();
	}
}
