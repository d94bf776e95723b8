// Stand-in for the EasyTouch joystick: the host moves it with Move/Release, and it sends
// On_JoystickMoveStart, On_JoystickMove and On_JoystickMoveEnd to its receiver, as the asset does.
using UnityEngine;

public class MovingJoystick
{
    public Vector2 joystickAxis;
    public Vector2 joystickValue;
}

public class EasyJoystick : MonoBehaviour
{
    public GameObject receiverGameObject;
    public int touchIndex = -1;

    public void ResetTouchIndex() { touchIndex = -1; }

    public void Move(Vector2 axis)
    {
        string message = touchIndex < 0 ? "On_JoystickMoveStart" : "On_JoystickMove";
        touchIndex = 0;
        Send(message, axis);
    }

    public void Release()
    {
        touchIndex = -1;
        Send("On_JoystickMoveEnd", Vector2.zero);
    }

    void Send(string message, Vector2 axis)
    {
        MovingJoystick move = new MovingJoystick { joystickAxis = axis, joystickValue = axis };
        (receiverGameObject ?? gameObject).SendMessage(message, move, SendMessageOptions.DontRequireReceiver);
    }
}
