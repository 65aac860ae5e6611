/*
 * Groups a level's button, lock overlay, lock flag and index.
 */
using UnityEngine;
using UnityEngine.UI;

public struct LevelButton
{
    public Button levelBtn;
    public GameObject lockImage;
    public bool isLock;
    public int levelIndex;
}
