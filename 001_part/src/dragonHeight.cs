/*
 * Raises the dragon to flyingHeight when it starts flying and brings it back to groundHeight on
 * landing, easing the local height a little each frame.
 */
using UnityEngine;

[System.Serializable]
public class dragonHeight : MonoBehaviour
{
    public float groundHeight = 0.0f;
    public float flyingHeight = 2.0f;
    public float speed = 2.0f;

    private float desHeight;

    public void Start()
    {
        desHeight = groundHeight;
    }

    public void StartFlying()
    {
        desHeight = flyingHeight;
    }

    public void StartGround()
    {
        desHeight = groundHeight;
    }

    public void Update()
    {
        Vector3 position = transform.localPosition;
        position.y = Mathf.MoveTowards(position.y, desHeight, speed * Time.deltaTime);
        transform.localPosition = position;
    }
}
