/*
 * Pushes its rigidbody along its own forward axis at one unit per second.
 */
using UnityEngine;

public class TestMissileFire : MonoBehaviour
{
    void Awake()
    {

    }

    void Start()
    {

    }

    void Update()
    {
        rigidbody.MovePosition(transform.position + transform.forward * Time.deltaTime);
    }

}
