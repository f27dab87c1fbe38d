/*
 * Plays the "ThrusterUV" legacy animation in blend mode whenever the object wakes, starts or is
 * re-enabled, and spins it about its local Z axis every frame.
 */
using UnityEngine;

public class ThrusterControl : MonoBehaviour {
    private string[] animationName = new string[] { "ThrusterUV" };
    public float rotateSpeed = 200;

	// Use this for initialization
    void Awake()
    {
        animation[animationName[0]].blendMode = AnimationBlendMode.Blend;
        animation.Play(animationName[0]);
	}
    void Start()
    {
        animation.Play(animationName[0]);
    }
    void Update()
    {
        // The turn is rotateSpeed degrees per second, scaled by frame time; the default of 200 is
        // just over half a turn per second.
        transform.Rotate(Vector3.forward * rotateSpeed * Time.deltaTime);
    }

    void OnEnable()
    {
        animation.Play(animationName[0]);
    }
}
