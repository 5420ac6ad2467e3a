/*
 * Title screen actions: loading "SampleScene", quitting, and saving the entered player name.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class TitleScreen : MonoBehaviour
{
    static string PlayerName = "BeforeSet";
    public void LoadPlayground()
    {
        SceneManager.LoadScene("SampleScene");
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    public void SavePlayerName(string newName)
    {
        PlayerName = newName;
        Debug.Log(PlayerName);
        // Saved under "PlayerName", where UI_MyName reads it back.
        PlayerPrefs.SetString("PlayerName", PlayerName);
    }
}
