/*
 * Sets an Image's sprite to the array entry at the given index.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardIcon : MonoBehaviour
{

    public Sprite[] sprites;
    public Image icon;
	// Use this for initialization
	void Start () {
	
	}
    public void SetIconSprite(int i)
    {
        icon.sprite = sprites[i];
    }
}
