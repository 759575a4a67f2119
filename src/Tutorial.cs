/*
 * Pages through tutorial sprites with Next and Back, resizing the image to fit each sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public Sprite[] sprites;

    public Image image;

    private int i;

    public void Next()
    {
        i++;
        // Clamping keeps repeated presses on the first or last page.
        i = Mathf.Clamp(i, 0, sprites.Length - 1);
        SetImage();
    }

    public void Back()
    {
        i--;
        i = Mathf.Clamp(i, 0, sprites.Length - 1);
        SetImage();
    }

    private void SetImage()
    {
        image.sprite = sprites[i];
        image.SetNativeSize();
    }
}
