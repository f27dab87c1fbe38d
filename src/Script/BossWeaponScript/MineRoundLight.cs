/*
 * Detonates the linked mine when the player robot enters the ring's trigger.
 */
using UnityEngine;

public class MineRoundLight : MonoBehaviour {
    public MineMissile thisMissle;

    void OnTriggerEnter(Collider other)
    {
        if (LayerMask.NameToLayer("PlayerRobot") == other.transform.gameObject.layer)
        {
            thisMissle.OnDestroyMine();
            return;
        }
      
    }
}
