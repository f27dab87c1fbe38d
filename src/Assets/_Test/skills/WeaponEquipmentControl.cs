/*
 * Tilts this object up and back when a missile is launched: startEmit starts a coroutine that,
 * over about three seconds of frame time, eases the local pitch toward -40 degrees, holds it, then
 * eases it back to 0 while keeping the current roll.
 */
using UnityEngine;
using System.Collections;

public class WeaponEquipmentControl : MonoBehaviour {
    Quaternion trackFromDirection;
    Quaternion trackToDirection;
    public float rotateTrackSpeed = 5.0f;
    float rotateTime = 0;
    // Update is called once per frame
    void Update () {

	}

    public void startEmit()
    {
        StartCoroutine(startEmitMissile());
    }

    IEnumerator startEmitMissile()
    {
        // Resetting the timer lets each call run all three phases.
        rotateTime = 0;
        if (LockAimDetect.Instance.currentLockedAI != null)
        {
            LockAimDetect.Instance.currentLockedAI.setHasLockedEmit();
        }
        while (true)
        {
            if (rotateTime > 3)
            {
                break;
            }
            rotateTime += Time.deltaTime;
            trackFromDirection = transform.localRotation;

            if (rotateTime < 1)
            {
                trackToDirection = Quaternion.Euler(-40, 0, transform.localEulerAngles.z);
                // Each frame covers deltaTime*speed of the remaining angle (0.016*5 = 8%), so it
                // eases in without landing exactly, and sets yaw to 0.
                transform.localRotation = Quaternion.Slerp(trackFromDirection, trackToDirection, Time.deltaTime * rotateTrackSpeed);
            }
            else if (rotateTime >= 1 && rotateTime < 2)
            {
                
            }
            else
            {
                trackToDirection = Quaternion.Euler(0, 0, transform.localEulerAngles.z);
                transform.localRotation = Quaternion.Slerp(trackFromDirection, trackToDirection, Time.deltaTime * rotateTrackSpeed);
            }
            // Waits one frame.
            yield return 0;
        }
    }
}
