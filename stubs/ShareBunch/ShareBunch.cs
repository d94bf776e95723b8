// Stand-in for the Android share plug-in: the native share sheet is not here, so the text goes to the log.
using UnityEngine;

public class ShareBunch
{
    static ShareBunch instance;
    public static ShareBunch GetInstance() => instance ??= new ShareBunch();
    public void ShareText(string text) { Debug.Log("Share: " + text); }
}
