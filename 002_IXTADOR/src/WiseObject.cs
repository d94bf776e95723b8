using UnityEngine;

/// <summary>
/// The wise cat: each visit presents the next of its tips, in turn, with the wise sound
/// </summary>
public class WiseObject : MonoBehaviour
{
    public string[] tips;

    public void PresentTip()
    {
        GameController.SharedController().ShowTipText(tips[Controller.GetWiseIndex(tips.Length)]);
        GameController.SharedController().soundManager.PlayWiseSound();
    }
}
