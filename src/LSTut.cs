using UnityEngine;

// On the level select tutorial prefab; LevelButton tells it whether the tutorial cube is selected
public class LSTut : MonoBehaviour
{
	public static LSTut singleton;

	[System.NonSerialized]
	public bool hasTappedOnTut;

	void Awake()
	{
		singleton = this;
	}

	void OnDestroy()
	{
		if (singleton == this)
			singleton = null;
	}
}
