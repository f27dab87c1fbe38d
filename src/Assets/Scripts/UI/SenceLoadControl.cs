/*
 * On start, asks UIControlLevel to create the loading screen.
 */
using UnityEngine;

public class SenceLoadControl : MonoBehaviour 
{
    private void Start()
    {
        //创建Loading界面
        UIControlLevel.instance.createLoading();
    }
}
