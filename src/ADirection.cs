/*
 * Drives a CharacterController from the keyboard: W, S, A and D move it at 5 units per second
 * along the object's own axes, and the arrow keys turn it 30 degrees per second about its up axis.
 */
using UnityEngine;

public class ADirection : MonoBehaviour
{
    private CharacterController controller;
    public void Awake()
    {
        controller = base.gameObject.GetComponent<CharacterController>();
    }
    public void Update()
    {
        // Each key is checked on its own, so holding W with D moves diagonally at about 7.07 units
        // per second.
        if (Input.GetKey(KeyCode.W))
        {
            controller.Move(base.transform.forward * 5 * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.S))
        {
            controller.Move(-base.transform.forward * 5 * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.A))
        {
            controller.Move(-base.transform.right * 5 * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.D))
        {
            controller.Move(base.transform.right * 5 * Time.deltaTime);
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            base.transform.Rotate(-Vector3.up * 30 * Time.deltaTime, Space.Self);
        }
        if (Input.GetKey(KeyCode.RightArrow))
        {
            base.transform.Rotate(Vector3.up * 30 * Time.deltaTime, Space.Self);
        }
    }
}
