/*
 * Init creates four effect prefabs under this object and keeps their controllers; recycleAll
 * forwards to each one, so Init must run first. The two material methods swap the shader on every
 * listed material: unlit in the hangar and mobile diffuse in levels.
 */
using UnityEngine;
using System.Collections.Generic;

//场景特效：各种特效的对象池，游戏开始时创建，跨场景保留
public class SenceEffectControl : SingletonDontDestroy<SenceEffectControl> {

	[HideInInspector]
	public MissileEffectControl missileEffect;				//导弹爆炸
	[HideInInspector]
	public LaserEffectControl bulletEffect;					//子弹击中
	[HideInInspector]
	public AttackHintControl barrageMissileHint;			//弹幕导弹落点提示
	[HideInInspector]
	public MissileEffectControl bossDeathEffectControl;		//boss死亡爆炸

	//机库和关卡里用不同的shader显示的材质
	public List<Material> changeShaderMaterials = new List<Material>();

	public void Init(){
		missileEffect = createEffect("MissileEffect").GetComponent<MissileEffectControl>();
		bulletEffect = createEffect("BulletEffect").GetComponent<LaserEffectControl>();
		barrageMissileHint = createEffect("BarrageMissileHint").GetComponent<AttackHintControl>();
		bossDeathEffectControl = createEffect("BossDeathEffect").GetComponent<MissileEffectControl>();
	}

	private GameObject createEffect(string effectName){
		GameObject obj = Instantiate(Resources.Load("Prefabs/Effect/" + effectName)) as GameObject;
		// Parenting under this object means the effects share its lifetime.
		obj.transform.parent = transform;
		return obj;
	}

	//回收所有正在播放的特效
	public void recycleAll(){
		missileEffect.recycleAll();
		bulletEffect.recycleAll();
		barrageMissileHint.recycleAll();
		bossDeathEffectControl.recycleAll();
	}

	//机库里不受光照
	public void setMatUnlit(){
		setMaterialShader("Unlit/Texture");
	}

	//关卡里用移动端漫反射
	public void setMatMobileDiffuse(){
		setMaterialShader("Mobile/Diffuse");
	}

	private void setMaterialShader(string shaderName){
		// Shader.Find returns null for a shader not included in the build. The shader is set on
		// the material assets themselves, so every renderer using them changes.
		Shader shader = Shader.Find(shaderName);
		for(int i=0; i<changeShaderMaterials.Count; i++){
			changeShaderMaterials[i].shader = shader;
		}
	}
}
