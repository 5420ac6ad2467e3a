/*
 * Pauses or resumes the game by toggling Time.timeScale whenever the attached Button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
public class PauseButtonScript : MonoBehaviour
{
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(TogglePause);
    }
   
    public void TogglePause()
    {
        Time.timeScale = Mathf.Approximately(Time.timeScale, 0) ? 1f : 0f;       
    }  
}
