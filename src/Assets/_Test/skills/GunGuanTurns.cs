/*
 * While the serialized weapon emitter is in the EMITTING state, spins this object about its local
 * Z axis at speedRotate degrees per second.
 */
using UnityEngine;

public class GunGuanTurns : MonoBehaviour {
    [SerializeField]
    WeaponEmitter weaponEmitter;
    public int speedRotate = 500;
    
    void Update()
    {
        if (weaponEmitter && weaponEmitter.currentState == WeaponState.EMITTING)
        {
            transform.Rotate(new Vector3(0, 0, 1) * speedRotate * Time.deltaTime);
        }
    }
}
