/*
 * Shows the saved score for the level stored under "OpenLevel". Level 3 reads "Score3", and a
 * missing key shows 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Offlineleadboard : MonoBehaviour
{
    private Text label;
    void OnEnable()
    {
       
        label = transform.Find("Slot").Find("Score").GetComponent<Text>();
        label.text = ""+PlayerPrefs.GetInt("Score" + PlayerPrefs.GetInt("OpenLevel"));
    }
    void OnDisable()
    {
        label.text = "";
    }
}
