/*
 * Describes one level-select entry and moves it to and from a line-based XML text format with one
 * field per line between Data tags. The reading constructor scans lines until the closing Data tag
 * and fills in whichever fields it finds. WriteToXml writes every field in that same one-per-line
 * layout so the reader can load it back. Lock state and stars live in PlayerPrefs under keys built
 * from the name; they are read lazily and written through on set.
 */
using System;
using System.IO;
using UnityEngine;

public class LevelButtonData
{
    public enum ButtonType
    {
        level = 0,
        replay = 1,
        item = 2,
        tip = 3
    };

    /// <summary>
    /// Each entry is wrapped in this tag, and the reader stops at its end tag.
    /// </summary>
    public const string rootNode = "Data";
    private const string indicesNode = "Indices";
    private const string nameNode = "Name";
    private const string descriptionNode = "Description";
    private const string fileNode = "File";
    private const string typeNode = "CubeType";
	private const string levelTypeNode = "LevelType";
	private const string costNode = "Cost";
	private const string prizeNode = "Prize";
    private const string specificDataNode = "SpecificData";
	private const string leaderboardIDNode = "LeaderboardID";
	
    public ButtonType type;
    public enum LevelType{ DLC = 0, Normal = 1, Awesome = 2, iOS = 3, WindDown = 4};
    public LevelType levelType = LevelType.Normal;

    public Int2 indices = new Int2(-1, -1);
    public string name;
    public string description;
    public string levelFileName;
    public int cost;
    public int prize;
    public string specificData = string.Empty;
    public string GCLeaderboardID = string.Empty;

    public int tipNameIndex = -1;

    /// <summary>
    /// Locked until PlayerPrefs has been read.
    /// </summary>
    private bool locked = true;
    private bool lockedSet = false;
    public bool Locked
    {
        get
        {
            // The first read loads PlayerPrefs and caches the result. The stored flag is inverted,
            // so a missing key (default 0) means locked and 1 means unlocked.
            if (!lockedSet)
            {
                // The key is "unlocked" plus the name, so renaming a level loses its saved lock
                // state and two levels with the same name share one.
                locked = PlayerPrefs.GetInt(PrefKeys.unlockedPrefix + name, 0) == 0;
                lockedSet = true;
            }
            return locked;
        }
        set
        {
            locked = value;
            // Writes through at once: true stores 0, false stores 1.
            PlayerPrefs.SetInt(PrefKeys.unlockedPrefix + name, value ? 0 : 1);
            lockedSet = true;
        }
    }

    private int stars;
    private bool starsSet = false;
    public int Stars
    {
        get
        {
            if (!starsSet)
            {
                // Same lazy pattern keyed by name; a level never scored reads 0 stars.
                stars = PlayerPrefs.GetInt(PrefKeys.starsPrefix + name, 0);
                starsSet = true;
            }
            return stars;
        }
        set
        {
            stars = value;
            PlayerPrefs.SetInt(PrefKeys.starsPrefix + name, stars);
            starsSet = true;
        }
    }

    public LevelButton button;

    public LevelButtonData(
        Int2 indices,
        string name,
        string type,
        string levelType,
        string description,
        string levelFileName,
        int cost,
        int prize,
        string specificData)
    {
        this.indices = indices;
        this.name = name;
        // Enum.Parse is case-sensitive here and throws ArgumentException for a name that isn't in
        // the enum.
        this.type = (ButtonType)Enum.Parse(typeof(ButtonType), type);
        this.levelType = (LevelType)Enum.Parse(typeof(LevelType), levelType);
        this.description = description;
        this.levelFileName = levelFileName;
        this.cost = cost;
        this.prize = prize;
        this.specificData = specificData;
    }

    public LevelButtonData(TextReader reader)
    {
        string line = string.Empty;
		bool levelTypeWasSet = false;
		
        // The input must contain the closing Data tag: ReadLine returns null at the end of input
        // and Contains would then throw. Every line is tested against every tag, so field order
        // doesn't matter and absent fields keep their defaults.
        while (!(line = reader.ReadLine()).Contains(VerySimpleXml.EndNode(rootNode)))
        {
            if (line.Contains(VerySimpleXml.StartNode(indicesNode)))
            {
                // The text goes to Int2's string constructor; with no Indices line the value stays
                // (-1, -1).
                indices = new Int2(VerySimpleXml.NodeValue(line, indicesNode));
            }
            if (line.Contains(VerySimpleXml.StartNode(nameNode))) name = VerySimpleXml.NodeValue(line, nameNode);
            if (line.Contains(VerySimpleXml.StartNode(descriptionNode))) description = VerySimpleXml.NodeValue(line, descriptionNode);
            if (line.Contains(VerySimpleXml.StartNode(fileNode))) levelFileName = VerySimpleXml.NodeValue(line, fileNode);
            if (line.Contains(VerySimpleXml.StartNode(typeNode))) type = (ButtonType)Enum.Parse(typeof(ButtonType), VerySimpleXml.NodeValue(line, typeNode));
			if (line.Contains(VerySimpleXml.StartNode(levelTypeNode)))
			{
				levelType = (LevelType)Enum.Parse(typeof(LevelType), VerySimpleXml.NodeValue(line, levelTypeNode));
				// iOS is accepted on read but always stored as Normal.
				if (levelType == LevelType.iOS)
				{
					levelType = LevelType.Normal;
				}
				levelTypeWasSet = true;
			}
            // int.Parse throws on a non-numeric value.
            if (line.Contains(VerySimpleXml.StartNode(costNode))) cost = int.Parse(VerySimpleXml.NodeValue(line, costNode));
            if (line.Contains(VerySimpleXml.StartNode(prizeNode))) prize = int.Parse(VerySimpleXml.NodeValue(line, prizeNode));
            if (line.Contains(VerySimpleXml.StartNode(specificDataNode))) specificData = VerySimpleXml.NodeValue(line, specificDataNode);
            if (line.Contains(VerySimpleXml.StartNode(leaderboardIDNode))) GCLeaderboardID = VerySimpleXml.NodeValue(line, leaderboardIDNode);
        }
        // A missing LevelType isn't fatal: the error is logged and levelType stays Normal.
        if(!levelTypeWasSet) Debug.LogError("Level type didn't get set for level " + name);
    }

    public void WriteToXml(TextWriter writer)
    {
        writer.WriteLine(VerySimpleXml.StartNode(rootNode, 1));
        // Values are joined in by their string forms; enums are written by name, which the
        // reader's Enum.Parse turns back into values.
        writer.WriteLine(VerySimpleXml.StartNode(indicesNode, 2) + indices + VerySimpleXml.EndNode(indicesNode));
        writer.WriteLine(VerySimpleXml.StartNode(nameNode, 2) + name + VerySimpleXml.EndNode(nameNode));
        writer.WriteLine(VerySimpleXml.StartNode(descriptionNode, 2) + description + VerySimpleXml.EndNode(descriptionNode));
        writer.WriteLine(VerySimpleXml.StartNode(fileNode, 2) + levelFileName + VerySimpleXml.EndNode(fileNode));
        writer.WriteLine(VerySimpleXml.StartNode(typeNode, 2) + type + VerySimpleXml.EndNode(typeNode));
        writer.WriteLine(VerySimpleXml.StartNode(levelTypeNode, 2) + levelType + VerySimpleXml.EndNode(levelTypeNode));
        writer.WriteLine(VerySimpleXml.StartNode(costNode, 2) + cost + VerySimpleXml.EndNode(costNode));
        writer.WriteLine(VerySimpleXml.StartNode(prizeNode, 2) + prize + VerySimpleXml.EndNode(prizeNode));
        writer.WriteLine(VerySimpleXml.StartNode(specificDataNode, 2) + specificData + VerySimpleXml.EndNode(specificDataNode));
        // GCLeaderboardID is saved under the LeaderboardID tag that the reader looks for.
        writer.WriteLine(VerySimpleXml.StartNode(leaderboardIDNode, 2) + GCLeaderboardID + VerySimpleXml.EndNode(leaderboardIDNode));

        // The extra newline leaves a blank line after each entry.
        writer.WriteLine(VerySimpleXml.EndNode(rootNode, 1) + "\n");
    }
}
