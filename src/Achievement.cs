/*
 * Saves achievement progress in PlayerPrefs under the name of each AchievementTypes value. A
 * number is saved only when it is higher than the stored one, and on standalone builds it is then
 * reported through SteamLinkHook; a string is simply overwritten. Singleton finds an existing
 * instance in the scene or creates one from the AchievementPrefab resource. Awake keeps the first
 * instance alive across scene loads and removes extra copies.
 */
using UnityEngine;

public class Achievement : MonoBehaviour
{

    const string prefabPath = "AchievementPrefab";
    static Achievement singleton;
    public static Achievement Singleton
    {
        get
        {
            if (singleton == null)
            {
                singleton = FindObjectOfType(typeof(Achievement)) as Achievement;
                if (singleton == null)
                {
                    singleton = (Instantiate(Resources.Load(prefabPath) as GameObject) as GameObject).GetComponent<Achievement>();
                }
            }
            return singleton;
        }
    }

    void Awake()
    {
        if (singleton == null)
        {
            singleton = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (singleton != this)
        {
            // Only the duplicate component is destroyed; its GameObject stays in the scene.
            Destroy(this);
        }
    }

    public void EarnAchievement(AchievementTypes type, string str)
    {
        StoreAchievementString(type, str);
    }

    public void EarnAchievement(AchievementTypes type, int num)
    {
        StoreAchievementInt(type, num, AchievementSaveStyles.IfHigher);
    }

    public void EarnAchievement(AchievementTypes type, int num, AchievementSaveStyles style)
    {
        StoreAchievementInt(type, num, style);
    }

    void StoreAchievementInt(AchievementTypes type, int num)
    {
		// GetInt returns 0 for a key that has never been saved. For example, with 3 saved, 5 is
		// stored and reported while 3 only logs a message; on a fresh key, 0 or less is never
		// stored.
		if (num > PlayerPrefs.GetInt(type.ToString()))
		{
            PlayerPrefs.SetInt(type.ToString(), num);
            if (Utilities.platform == Platform.Standalone)
            {
                SteamLinkHook.Instance.StoreAchievement(type.ToString());
            }
        }
        else
        {
            print("Achievement has already been earned: " + type.ToString() + ", " + num);
        }
    }

    void StoreAchievementInt(AchievementTypes type, int num, AchievementSaveStyles style)
    {
        // IfHigher is the only style handled; any other style saves nothing.
        if (style == AchievementSaveStyles.IfHigher)
            StoreAchievementInt(type, num);
        else
            print("Achievement Error: Save style not recognized.");
    }

    void StoreAchievementString(AchievementTypes type, string str)
    {
        // Strings replace the stored value with no comparison and are never sent to the online
        // store.
        PlayerPrefs.SetString(type.ToString(), str);
    }

    public void ClearAllAchievements()
    {
        // Each key is reset to 0 rather than deleted, so the next positive number for that type is
        // saved and reported again.
        string[] enums = System.Enum.GetNames(typeof(AchievementTypes));
        foreach (string type in enums)
        {
            PlayerPrefs.SetInt(type, 0);
        }
    }




}
