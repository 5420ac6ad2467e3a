using UnityEngine;
using TMPro;
public class UI_MyName : MonoBehaviour
{
    GameObject playerNameGO;
    // Start is called before the first frame update
    void Start()
    {
        playerNameGO = GameObject.Find("PlayerNameText");
        playerNameGO.GetComponent<TextMeshProUGUI>().text = "I'M CALLED " + PlayerPrefs.GetString("PlayerName");

    }
    
}
