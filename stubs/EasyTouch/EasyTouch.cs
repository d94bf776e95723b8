// Stand-in for the EasyTouch joystick: the host moves it with Move/Release, and it sends
// On_JoystickMoveStart, On_JoystickMove each frame while held and On_JoystickMoveEnd to its receiver.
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

    Vector2 held;

    public void Move(Vector2 axis)
    {
        string message = touchIndex < 0 ? "On_JoystickMoveStart" : "On_JoystickMove";
        touchIndex = 0;
        held = axis;
        Send(message, axis);
    }

    void Update()
    {
        if (touchIndex >= 0) Send("On_JoystickMove", held);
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
