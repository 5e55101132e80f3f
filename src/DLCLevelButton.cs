/*
 * A level button that also keeps a runtime reference to its DLC pack card.
 */
using UnityEngine;

public class DLCLevelButton : LevelButton {

    [System.NonSerialized]
    public DLCLevelPackCard dlcCard;

}
