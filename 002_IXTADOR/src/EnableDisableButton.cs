/*
 * Greys out a button by setting its images and text to disabledColor and turning off interaction.
 * It restores the colors recorded by Init when enabled. Init must run before Enable, otherwise
 * normalColors is null.
 */
using UnityEngine;
using UnityEngine.UI;
public class EnableDisableButton : MonoBehaviour
{
    public Color disabledColor;
    public Image[] images;
    public Text text;
    public Button button;
    private Color[] normalColors;
    private Color normalTextColor;

    void Start()
    {
    }

    /// <summary>
    /// Call this while the button shows its normal colors; calling it when disabled would record
    /// disabledColor as the normal color.
    /// </summary>
    public void Init()
    {
        normalTextColor = text.color;
        normalColors = new Color[images.Length];
        for(int i = 0 ; i < images.Length; i ++)
        {
            normalColors[i] = images[i].color;
        }
    }

    public void Enable(bool enable)
    {
        if(enable)
        {
             for(int i = 0 ; i < images.Length; i ++)
            {
                // normalColors is indexed in line with images, so images must not change length
                // after Init.
                images[i].color = normalColors[i];
            }
        }
        else
        {
             for(int i = 0 ; i < images.Length; i ++)
            {
                images[i].color = disabledColor;
            }
        }
       
        if(enable)
        {
            text.color =   normalTextColor;
        }
        else
        {
            text.color = disabledColor;
        }

        // Clicks are blocked only by interactable; the color changes are purely visual.
        button.interactable = enable;
    }
}
