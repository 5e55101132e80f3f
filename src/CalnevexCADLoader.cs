/*
 * Lists the files in the Maps folder under Resources in the data path and starts gameplay on the
 * chosen one. While the main screen is showing, Update scrolls an open list, loads the newest file
 * on N and flips showListForcibly on E, which ShowList also sets. OnGUI then builds the list,
 * hides the loader button, frees the system cursor and shows a selection grid with a trailing
 * Cancel entry. Choosing a map loads it; choosing Cancel restores the button and closes the list.
 * The selection indices are reset to -1 each time the list opens, so the first click registers as
 * a change.
 */
using UnityEngine;
using System.IO;
using System;

public class CalnevexCADLoader : MonoBehaviour
{
    int selectedLevelInt = -1;
    int lastSelectedLevelInt = -1;
    public GameObject cadLoaderButton = null;

    string[] levelsAvailable;
    string[] levelNamesOnly;
    public bool showLevelList = false;
    float scrollSpeed = 10;
    float scrollAmount = 0;
    public bool showListForcibly = false;

    bool visible = true;

    public static CalnevexCADLoader singleton;

    void Awake()
    {
        // The first instance to wake becomes the shared one; later instances keep running but are
        // not reachable through singleton.
        if (singleton == null)
            singleton = this;
    }

    public void ShowList()
    {
        showListForcibly = true;
    }

    void Update()
    {
        if (GUIController.Instance.currentScreen != MainScreen.instance)
            return;
        if (showLevelList)
            scrollAmount += Input.GetAxisRaw("MoveVertical") * scrollSpeed;

        if (Input.GetKeyDown(KeyCode.N))        //N for Newest
            SelectNewestLevel();

        if (Input.GetKeyDown(KeyCode.E))
            showListForcibly = !showListForcibly;
    }

    void SelectNewestLevel()
    {
        DirectoryInfo dir = new DirectoryInfo(Application.dataPath + "/Resources/Maps/");
        FileInfo[] info = dir.Exists ? dir.GetFiles() : new FileInfo[0];

        if (info.Length == 0)       //if no maps (or no Maps folder) exist, just return
            return;

        // SortByDate puts the newest file first, so info[0] is the most recently written map.
        Array.Sort(info, SortByDate);

        FileInfo newestFile = info[0];
        string levelToLoad = newestFile.FullName;

        LoadLevel(levelToLoad);
    }

    int SortByDate(FileInfo file1, FileInfo file2)
    {
        // Negating the comparison reverses the order: a file written later compares as smaller and
        // sorts ahead of older ones.
        int value = -1 * DateTime.Compare(file1.LastWriteTime, file2.LastWriteTime);
        return value;
    }

    void OnGUI()
    {
        if (visible == false)
            return;
        if (showLevelList)
        {
            int numCols = 3;
            // The height grows by one 30-pixel row per full set of three entries, using integer
            // division. For example, six maps plus Cancel give 7 / 3 = 2, so the height is 30 * 3
            // = 90. The grid sits at the bottom of the screen and scrollAmount moves it.
            float height = 30 * (1 + (levelsAvailable.Length / numCols));
            selectedLevelInt = GUI.SelectionGrid(new Rect(100, Screen.height - height + scrollAmount,
                                                    Screen.width - 200, height), selectedLevelInt, 
                                                    levelNamesOnly, numCols);

            // The grid returns -1 until something is clicked, which matches the reset value, so
            // nothing loads before the player chooses.
            if (selectedLevelInt != lastSelectedLevelInt)
            {
                lastSelectedLevelInt = selectedLevelInt;
                string levelSelected = levelsAvailable[selectedLevelInt];
                // Relocks the cursor before leaving the list, whether the choice was a map or
                // Cancel.
                SystemCursor(false);
                if (levelSelected == "Cancel")
                {
                    if (cadLoaderButton != null)
                        cadLoaderButton.SetActiveRecursively(true);
                    showLevelList = false;
                }
                else
                {
                    LoadLevel(levelSelected);
                }
            }
        }
        else if(GUIController.Instance.currentScreen == MainScreen.instance && 
            Utilities.platform == Platform.Standalone)
        {
            if (GUIController.Instance.currentScreen != MainScreen.instance)
                return;
            // The list arrays are built only here, before showLevelList is set, so the grid branch
            // always has levelsAvailable ready.
            if (showListForcibly)
            {
                CompileLevelList();
                if (cadLoaderButton != null)
                    cadLoaderButton.SetActiveRecursively(false);
                showListForcibly = false;
                SystemCursor(true);
                showLevelList = true;
                selectedLevelInt = -1;      //Reset this
                lastSelectedLevelInt = -1;
            }
        }
    }

    void SystemCursor(bool on)
    {
        // Turning the cursor on unlocks and shows the system pointer and hides the game's own
        // cursor; turning it off does the reverse.
        Screen.lockCursor = !on;
        Screen.showCursor = on;
        if (on)
            Cursor.Singleton.Hide();
        else
            Cursor.Singleton.Show();
    }

    void LoadLevel(string levelName)
    {
        print("Loading level " + levelName);
        // Stores the full file path and sets the useCalnevexLevel flag to 1. It turns on the
        // glove, caffeine and spray can, then loads GameplayScene through the loading scene.
        GameController.levelName = levelName;
        PlayerPrefs.SetInt(PrefKeys.useCalnevexLevel, 1);
        PlayerData.GloveEnabled = true;
        PlayerData.CaffeineEnabled = true;
        PlayerData.SprayCanEnabled = true;
        Utilities.LoadLevelViaLoadingScene(SceneNames.gameScene);
    }

    void CompileLevelList()
    {
        if (Directory.Exists(Application.dataPath + "/Resources/Maps/"))
        {
            string[] files = Directory.GetFiles(Application.dataPath + "/Resources/Maps/");
            // One slot longer than the file count to hold Cancel at the end; two files give path
            // 0, path 1, Cancel.
            levelsAvailable = new string[files.Length+1];
            levelNamesOnly = new string[files.Length+1];
            for (int i = 0; i < files.Length; i++)
            {
                levelsAvailable[i] = files[i];
                levelNamesOnly[i] = Path.GetFileName(files[i]);
            }
            if (levelsAvailable.Length == 0)
            {
                levelsAvailable[0] = "Cancel";
                levelNamesOnly[0] = "Cancel";
            }
            else
            {
                // With no files the arrays have length one, so Cancel lands at index 0 and is the
                // only choice.
                levelsAvailable[levelsAvailable.Length - 1] = "Cancel";
                levelNamesOnly[levelNamesOnly.Length - 1] = "Cancel";
            }
        }
        else
        {
            // A missing Maps folder leaves Cancel as the only entry.
            levelsAvailable = new string[] { "Cancel" };
            levelNamesOnly = new string[] { "Cancel" };
        }
    }
}
