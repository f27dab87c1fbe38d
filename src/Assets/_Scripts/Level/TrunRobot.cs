/*
 * Turns its object about its own up axis at a fixed 30 degrees per second. The angle is scaled by
 * frame time, so the rate holds at any frame rate.
 */
using UnityEngine;

public class TrunRobot : MonoBehaviour
{
    private float deltaAngle; //角度差
    private Vector3 originPosition = new Vector3(0, -2.8f, 11);
    private Vector3 originAngle = new Vector3(0, 210, 0);

    public bool isJumpRobot = true;   //判断当前机器是不是机器选择界面的

    public float maxRotateSpeed = 10;
    public float bodyRotateSpeed = 5; //机器人主体身体旋转锁角速度
    public Vector3 bodyAngle;


    void Awake()
    {

    }

    void Update()
    {
        transform.Rotate(Vector3.up, Time.deltaTime * 30);
    }
}
