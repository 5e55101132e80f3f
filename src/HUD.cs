using UnityEngine;

// The gameplay overlay: the graffiti and parachute buttons, and a short message for each HUD event
public class HUD : MonoBehaviour
{
	public static HUD singleton;

	public GameObject GraffitiObject;
	public GameObject ParachuteObject;
	public TextMesh eventText;

	const float eventShowTime = 1.5f;

	// One message for each HUDEventType, in its order
	static readonly string[] eventMessages = {
		"Parachute deployed!",
		"Thumbs up!",
		"Flipped off!",
		"Graffiti sprayed!",
		"Nothing to spray.",
		"Rewind!",
		"Checkpoint!",
		"Threaded the needle!",
		"Power line!",
		"Teleported!",
		"Deploy your parachute!",
	};

	float hideEventTime;

	void Awake()
	{
		singleton = this;
		eventText.text = string.Empty;
	}

	void Update()
	{
		if (eventText.text != string.Empty && Time.time > hideEventTime)
			eventText.text = string.Empty;
	}

	public void ShowHUDEvent(HUDEventType eventType)
	{
		eventText.text = eventMessages[(int)eventType];
		hideEventTime = Time.time + eventShowTime;
	}

	public void HideHUDEvents()
	{
		eventText.text = string.Empty;
	}
}
