using UnityEngine;

/// <summary>
/// This script moves the camera gameObject from top view to back view and vice-versa
/// </summary>
public class CameraMove : MonoBehaviour
{
    #region public members

    public Vector3 targetPos;
    public Vector3 targetAngles;

    #endregion

    #region private members

    private bool isAnimDone;

    #endregion

    #region unity methods

    void Start()
    {
        isAnimDone = false;
        iTween.MoveTo(gameObject, iTween.Hash("time", 1f, // time duration this animation will take
                                              "islocal", true, // this has to be locally because of the parent child hierarchy
                                              "x", targetPos.x, // specify the final camera position
                                              "y", targetPos.y,
                                              "z", targetPos.z,
                                              "easetype", iTween.EaseType.linear, // specify ease type for the movement
                                              "onCompleteTarget", gameObject, // specify from where the complete function should be called (this script)
                                              "onComplete", "MovementComplete")); // specify complete function name

        iTween.RotateTo(gameObject, iTween.Hash("time", 1f,
                                                "islocal", true,
                                                "x", targetAngles.x,
                                                "y", targetAngles.y,
                                                "z", targetAngles.z,
                                                "easetype", iTween.EaseType.linear,
                                                "onCompleteTarget", gameObject,
                                                "onComplete", "MovementComplete"));
    }

    /// <summary>
    /// called when transition is complete
    /// </summary>
    void MovementComplete()
    {
        // tell outside systems the animation is complete
        isAnimDone = true;

        // activate camera follow script because the camera movement is complete now
        gameObject.GetComponent<SmoothFollow>().enabled = true;
    }

    #endregion

    #region public accessors

    public bool IsAnimDone
    {
        get { return isAnimDone; }
    }

    #endregion
}
