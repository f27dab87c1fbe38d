using UnityEngine;

//飞行中的子弹、导弹、激光的父物体，这样它们不跟着发射者移动
public class WeaponRecycleAll : SingletonDontDestroy<WeaponRecycleAll> {
	[HideInInspector]
	public Transform thisTransform;

	protected override void Awake () {
		base.Awake();
		thisTransform = transform;
	}

	//离开关卡时销毁所有还在飞行中的武器
	public void DestroyAll(){
		foreach (Transform child in thisTransform) {
			Destroy(child.gameObject);
		}
	}
}
