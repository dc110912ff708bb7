using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelSelectionManager : MonoBehaviour
{
    public static LevelSelectionManager instance;
    public List<Button> levelButtons;
    /// <summary>
    /// Compared with the button's sibling position in the hierarchy, not its place in the list.
    /// </summary>
    const int permanentUnlockIndex = 0;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Every button is locked first so only the saved progress or the default unlock decides which
    /// are clickable.
    /// </summary>
    void Start()
    {
        //Set everything as being disabled first
        DisableLevelButtons();

        EnableLevelButtons();      
    }

    void EnableLevelButtons()
    {
        //If player has played for a while they should have a playerpref setup
        if (PlayerPrefs.HasKey(LevelManager.saveLevelKey))
        {
            int leveltoUnlock = PlayerPrefs.GetInt(LevelManager.saveLevelKey);
            // Capped at six, so the list needs at least six buttons when the saved level is six or
            // more, or indexing throws.
            if (leveltoUnlock > LevelManager.endlessLevel)
                leveltoUnlock = LevelManager.endlessLevel;


            // A saved value of 3 unlocks list entries 0, 1 and 2; zero or negative unlocks none.
            for (int i = 0; i < leveltoUnlock; i++)
            {
                levelButtons[i].interactable = true;
            }
        }
        else
        {
            //else use the defaut settings to unlock the intial level button
            foreach (Button level in levelButtons)
            {
                // With no save, only the button that is the first child of its parent opens.
                if (level.transform.GetSiblingIndex() == permanentUnlockIndex)
                {
                    level.interactable = true;
                }
            }
        }
    }

    void DisableLevelButtons()
    {
        foreach (Button level in levelButtons)
        {
            level.interactable = false;
        }
    }
}
