/*
 * Scrolls a renderer's main texture by speedU and speedV per second while enabled; with speedV 0.5
 * it moves half a texture length each second.
 */
using UnityEngine;

//贴图的UV流动(岩浆、Boss履带)，启用时流动
public class LavaFlowControlUV : MonoBehaviour {
	public Renderer flowRenderer;	//要流动贴图的物体
	public float speedU = 0f;	//U方向流动速度
	public float speedV = 0.5f;	//V方向流动速度
	
	private Material flowMaterial;
	private Vector2 uvOffset;
	void Awake () {
		// renderer.material gives this renderer its own material copy, so other objects using the
		// same material do not scroll.
		flowMaterial = flowRenderer.material;
	}
	
	void Update () {
		uvOffset += new Vector2(speedU, speedV) * Time.deltaTime;
		flowMaterial.mainTextureOffset = uvOffset;
	}
}
