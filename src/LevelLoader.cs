/*
 * Loads the next scene five seconds after start. That is the fixed levelName, or, with
 * readLevelFromPrefs, the scene saved under "playerLevel" with "menu" as the fallback.
 * WaitAds(true) cancels the pending load, and WaitAds(false) loads at once.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {

    public bool readLevelFromPrefs;
	public string levelName;

	void Start () {
		Invoke("LoadLevel", 5.0f);
	}

	private void LoadLevel() {
        if (!readLevelFromPrefs)
        {
            Application.LoadLevel(levelName);
        }
        else
        {
            // This is the scene used when no "playerLevel" key is saved.
            levelName = "menu";
            if (PlayerPrefs.HasKey("playerLevel"))
            {
                levelName = PlayerPrefs.GetString("playerLevel");
            }

            Application.LoadLevel(levelName);
        }
	}

    public void WaitAds(bool wait)
    {
        if(wait)
        {
            CancelInvoke("LoadLevel");
        } else
        {
            LoadLevel();
        }
    }
}
