/*
 * Records the hangar's starting position and rotation in Awake. setBackOriginPosition reopens the
 * hangar through UIControlLevel and restores that pose.
 */
using UnityEngine;

//主界面的3D机库
public class HouseSenceControl : Singleton<HouseSenceControl>
{
    private Vector3 originPosition;
    private Vector3 originEulerAngles;

    protected override void Awake()
    {
        base.Awake();

        originPosition = transform.position;
        originEulerAngles = transform.eulerAngles;
    }

    //回到机库：关卡、武器界面关掉的机库重新显示，并回到原来的位置
    public void setBackOriginPosition()
    {
        UIControlLevel.instance.openHouseSence();

        transform.position = originPosition;
        transform.eulerAngles = originEulerAngles;
    }
}
