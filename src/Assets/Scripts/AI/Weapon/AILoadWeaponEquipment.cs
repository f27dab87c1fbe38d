/*
 * Sets up an AI unit's left, top and right weapon slots from weapon IDs stored through the
 * setters. `init` reads each slot's emitter type, weapon data and equipment ID from `WeaponData`.
 * For `AINature.Robot` it first spawns visible equipment models under the slot transforms and then
 * builds emitters. For other natures it builds emitters only, and on a first `init` only `flyNPC`
 * passes the emitter gate, since no models exist. Every emitter created ends up in
 * `weaponEmitters`, and one per slot is also kept in the slot fields. The setters must run after
 * `Awake`, which zeroes the IDs, and before `init`.
 */
using UnityEngine;
using System.Collections.Generic;

public class AILoadWeaponEquipment : MonoBehaviour
{
    // number weapon
    private int leftWeaponID;
    private int rightWeaponID;
    private int topWeaponID;

    // weapon transform
    public Transform leftPosition;
    public Transform topPosition;
    public Transform rightPosition;

    // weaponEquipment
    private GameObject leftWeaponEquipment;
    private GameObject topWeaponEquipment;
    private GameObject rightWeaponEquipment;

    /// <summary>
    /// Weapon data per slot; `loadWeaponEquipment` treats a null entry as an empty slot and spawns
    /// no model for it.
    /// </summary>
    private WeaponStruct leftWeapon;
    private WeaponStruct rightWeapon;
    private WeaponStruct topWeapon;

    /// <summary>
    /// Clamped emitter type per slot, always 1, 2, 3 or 4 after `init`; used for rotation and
    /// emitter creation, while model creation uses the raw `weaponType` from the weapon data
    /// instead.
    /// </summary>
    private WeaponEmitterType leftWeaponEquipmentType;
    private WeaponEmitterType topWeaponEquipmentType;
    private WeaponEmitterType rightWeaponEquipmentType;

    /// <summary>
    /// Equipment variant per slot, stored as the raw equipment ID halved with rounding up, so two
    /// consecutive raw IDs share one rotation and barrel layout.
    /// </summary>
    private WeaponEquipmentID leftWeaponEquipmentID;
    private WeaponEquipmentID topWeaponEquipmentID;
    private WeaponEquipmentID rightWeaponEquipmentID;

    /// <summary>
    /// Every emitter built by the last `loadWeaponEmitter` call, including both barrels of a twin
    /// gun.
    /// </summary>
    [HideInInspector]
    public List<WeaponEmitter> weaponEmitters = new List<WeaponEmitter>();

    /// <summary>
    /// Per-slot emitter; for a twin gun this is the second barrel created, the first being
    /// reachable only through `weaponEmitters`.
    /// </summary>
    [HideInInspector]
    public WeaponEmitter leftWeaponEmitter;
    [HideInInspector]
    public WeaponEmitter topWeaponEmitter;
    [HideInInspector]
    public WeaponEmitter rightWeaponEmitter;

    /// <summary>
    /// Chooses the load path in `init`: `Robot` gets models and emitters, and `flyNPC` gets
    /// emitters even without models.
    /// </summary>
    [HideInInspector]
    public AINature m_aiNature;

    private RobotControl robotCtrl;

    void Awake()
    {
        // Zero marks an empty slot: `loadWeaponEmitter` returns null for any ID at or below 0.
        leftWeaponID = 0;
        rightWeaponID = 0;
        topWeaponID = 0;
    }

    public void init()
    {
        int type = -1;

        type = WeaponData.getWeaponType(leftWeaponID);
        // Any type outside 1..3 becomes 4, so for example 0 or 5 both end up as 4.
        if (type < 1 || type > 3)
        {
            type = 4;
        }
        leftWeaponEquipmentType = (WeaponEmitterType)type;

        type = WeaponData.getWeaponType(rightWeaponID);
        if (type < 1 || type > 3)
        {
            type = 4;
        }
        rightWeaponEquipmentType = (WeaponEmitterType)type;

        type = WeaponData.getWeaponType(topWeaponID);
        if (type < 1 || type > 3)
        {
            type = 4;
        }
        topWeaponEquipmentType = (WeaponEmitterType)type;

        // Fetched once here and later only null-checked by `loadWeaponEquipment`, which uses
        // `weaponType` and `weaponModelID` from it.
        leftWeapon = WeaponData.getWeaponData(leftWeaponID);
        rightWeapon = WeaponData.getWeaponData(rightWeaponID);
        topWeapon = WeaponData.getWeaponData(topWeaponID);

        // Integer arithmetic pairs raw IDs: 1 and 2 give 1, 3 and 4 give 2, 5 and 6 give 3, and 0
        // gives 0.
        leftWeaponEquipmentID = (WeaponEquipmentID)((WeaponData.getWeaponEquipmentID(leftWeaponID) + 1) / 2);
        rightWeaponEquipmentID = (WeaponEquipmentID)((WeaponData.getWeaponEquipmentID(rightWeaponID) + 1) / 2);
        topWeaponEquipmentID = (WeaponEquipmentID)((WeaponData.getWeaponEquipmentID(topWeaponID) + 1) / 2);

        // Models must exist before emitters for a robot, because `loadWeaponEmitter` only fills a
        // slot whose equipment object is non-null unless the nature is `flyNPC`.
        if (m_aiNature == AINature.Robot)
        {
            loadWeaponEquipment();
            loadWeaponEmitter();
        }
        else
        {
            loadWeaponEmitter();
        }
    }

    /// <summary>
    /// Only stores the ID; nothing is rebuilt until the next `init`.
    /// </summary>
    public void setLeftWeaponID(int _leftWeaponID)
    {
        leftWeaponID = _leftWeaponID;
    }

    public void setRightWeaponID(int _rightWeaponID)
    {
        rightWeaponID = _rightWeaponID;
    }

    public void setTopWeaponID(int _topWeaponID)
    {
        topWeaponID = _topWeaponID;
    }

    // 加载武器装备
    private void loadWeaponEquipment()
    {
        // For each slot with data, the model is parented to the slot transform, put on the
        // `AIRobot` layer, moved to the slot's local origin and then rotated.
        if (leftWeapon != null)
        {
            leftWeaponEquipment = createWeaponEquipment((WeaponEmitterType)leftWeapon.weaponType, leftWeapon.weaponModelID);
            leftWeaponEquipment.transform.parent = leftPosition;
            // Only the root object's layer is set; `gameObject.layer` does not change child
            // objects.
            leftWeaponEquipment.gameObject.layer = LayerMask.NameToLayer("AIRobot");
            leftWeaponEquipment.transform.localPosition = new Vector3(0, 0, 0);
            setLeftWeaponEquipmentEulerAngles();
        }
        if (topWeapon != null)
        {
            topWeaponEquipment = createWeaponEquipment((WeaponEmitterType)topWeapon.weaponType, topWeapon.weaponModelID);
            topWeaponEquipment.transform.parent = topPosition;
            topWeaponEquipment.gameObject.layer = LayerMask.NameToLayer("AIRobot");
            topWeaponEquipment.transform.localPosition = new Vector3(0, 0, 0);
            setTopWeaponEquipmentEulerAngles();
        }
        if (rightWeapon != null)
        {
            rightWeaponEquipment = createWeaponEquipment((WeaponEmitterType)rightWeapon.weaponType, rightWeapon.weaponModelID);
            rightWeaponEquipment.transform.parent = rightPosition;
            rightWeaponEquipment.gameObject.layer = LayerMask.NameToLayer("AIRobot");
            rightWeaponEquipment.transform.localPosition = new Vector3(0, 0, 0);
            setRightWeaponEquipmentEulerAngles();
        }
    }

    private GameObject createWeaponEquipment(WeaponEmitterType weaponEmitterType, int weaponEquipmentID)
    {
        // Picks the matching factory on the persistent `NewGameObject` singleton and passes it the
        // weapon's model ID; `NULLEmitter` and any unlisted value return null.
        switch (weaponEmitterType)
        {
            case WeaponEmitterType.GunEmitter:
                return SingletonDontDestroy<NewGameObject>.Instance.createWeaponEquipmentGun(weaponEquipmentID);
            case WeaponEmitterType.LaserEmitter:
                return SingletonDontDestroy<NewGameObject>.Instance.createWeaponEquipmentLaser(weaponEquipmentID);
            case WeaponEmitterType.MissileEmitter:
                return SingletonDontDestroy<NewGameObject>.Instance.createWeaponEquipmentMissile(weaponEquipmentID);

            case WeaponEmitterType.NULLEmitter:
                break;
        }
        return null;
    }

    // 调整武器装备模型
    #region

    // 设置左侧武器的欧拉角度
    private void setLeftWeaponEquipmentEulerAngles()
    {
        // `eulerAngles` is the world rotation, so the model starts level regardless of the
        // parent's rotation, and the checks below only add a turn about z for specific type and
        // variant pairs.
        leftWeaponEquipment.transform.eulerAngles = Vector3.zero;

        // Left slot: gun variant `Three` turns 180 degrees, laser `Two` turns 90 and missile
        // `Three` turns 90; every other combination stays at zero.
        if (leftWeaponEquipmentType == WeaponEmitterType.GunEmitter)
        {
            switch (leftWeaponEquipmentID)
            {
                case WeaponEquipmentID.Three:
                    leftWeaponEquipment.transform.eulerAngles = new Vector3(0, 0, 180);
                    break;
            }
        }

        if (leftWeaponEquipmentType == WeaponEmitterType.LaserEmitter)
        {
            switch (leftWeaponEquipmentID)
            {
                case WeaponEquipmentID.Two:
                    leftWeaponEquipment.transform.eulerAngles = new Vector3(0, 0, 90);
                    break;
            }
        }

        if (leftWeaponEquipmentType == WeaponEmitterType.MissileEmitter)
        {
            switch (leftWeaponEquipmentID)
            {
                case WeaponEquipmentID.Three:
                    leftWeaponEquipment.transform.eulerAngles = new Vector3(0, 0, 90);
                    break;
            }
        }
    }

    // 设置头部武器的欧拉角度
    private void setTopWeaponEquipmentEulerAngles()
    {
        // Same world-rotation reset for the top model before the per-variant overrides.
        topWeaponEquipment.transform.eulerAngles = Vector3.zero;

        // Top slot: gun `Two` turns 270 and gun `Three` turns 90, missile `One` and `Two` turn
        // 270, and lasers always stay at zero.
        if (topWeaponEquipmentType == WeaponEmitterType.GunEmitter)
        {
            switch (topWeaponEquipmentID)
            {
                case WeaponEquipmentID.Two:
                    topWeaponEquipment.transform.eulerAngles = new Vector3(0, 0, 270);
                    break;
                case WeaponEquipmentID.Three:
                    topWeaponEquipment.transform.eulerAngles = new Vector3(0, 0, 90);
                    break;
            }
        }

        if (topWeaponEquipmentType == WeaponEmitterType.MissileEmitter)
        {
            switch (topWeaponEquipmentID)
            {
                case WeaponEquipmentID.One:
                    topWeaponEquipment.transform.eulerAngles = new Vector3(0, 0, 270);
                    break;
                case WeaponEquipmentID.Two:
                    topWeaponEquipment.transform.eulerAngles = new Vector3(0, 0, 270);
                    break;
            }
        }
    }

    // 设置右面武器的欧拉角度
    private void setRightWeaponEquipmentEulerAngles()
    {
        // Same world-rotation reset for the right model before the per-variant overrides.
        rightWeaponEquipment.transform.eulerAngles = Vector3.zero;

        // Right slot: gun `Two` turns 180, laser `Two` and `Three` turn 270, missile `One` and
        // `Two` turn 180 and missile `Three` turns 270.
        if (rightWeaponEquipmentType == WeaponEmitterType.GunEmitter)
        {
            switch (rightWeaponEquipmentID)
            {
                case WeaponEquipmentID.Two:
                    rightWeaponEquipment.transform.eulerAngles = new Vector3(0, 0, 180);
                    break;
            }
        }
        if (rightWeaponEquipmentType == WeaponEmitterType.LaserEmitter)
        {
            switch (rightWeaponEquipmentID)
            {
                case WeaponEquipmentID.Two:
                    rightWeaponEquipment.transform.eulerAngles = new Vector3(0, 0, 270);
                    break;
                case WeaponEquipmentID.Three:
                    rightWeaponEquipment.transform.eulerAngles = new Vector3(0, 0, 270);
                    break;
            }
        }

        if (rightWeaponEquipmentType == WeaponEmitterType.MissileEmitter)
        {
            switch (rightWeaponEquipmentID)
            {
                case WeaponEquipmentID.One:
                    rightWeaponEquipment.transform.eulerAngles = new Vector3(0, 0, 180);
                    break;
                case WeaponEquipmentID.Two:
                    rightWeaponEquipment.transform.eulerAngles = new Vector3(0, 0, 180);
                    break;
                case WeaponEquipmentID.Three:
                    rightWeaponEquipment.transform.eulerAngles = new Vector3(0, 0, 270);
                    break;
            }
        }
    }

    #endregion

    // 加载武器发射器
    private void loadWeaponEmitter()
    {
        // Resets the list and slot fields so they describe only the emitters built by this call.
        weaponEmitters.Clear();
        leftWeaponEmitter = null;
        topWeaponEmitter = null;
        rightWeaponEmitter = null;

        // A slot gets an emitter if its model exists, or unconditionally for `flyNPC`; the
        // overload still returns null for an unset ID.
        if (leftWeaponEquipment != null || m_aiNature == AINature.flyNPC)
        {
            leftWeaponEmitter = loadWeaponEmitter(leftPosition, leftWeaponEquipmentType, leftWeaponEquipmentID, leftWeaponID);
        }
        if (topWeaponEquipment != null || m_aiNature == AINature.flyNPC)
        {
            topWeaponEmitter = loadWeaponEmitter(topPosition, topWeaponEquipmentType, topWeaponEquipmentID, topWeaponID);
        }
        if (rightWeaponEquipment != null || m_aiNature == AINature.flyNPC)
        {
            rightWeaponEmitter = loadWeaponEmitter(rightPosition, rightWeaponEquipmentType, rightWeaponEquipmentID, rightWeaponID);
        }
    }

    private WeaponEmitter loadWeaponEmitter(Transform tranParent, WeaponEmitterType weaponEquipmentType, WeaponEquipmentID weaponEquipmentID, int weaponID)
    {
        // Covers slots left at `Awake`'s zero, so a `flyNPC` with an empty slot gets no emitter.
        if (weaponID <= 0)
        {
            return null;
        }
        // Gun variants `Three` and `Four` get two barrels; every other gun variant gets a single
        // barrel.
        if (weaponEquipmentType == WeaponEmitterType.GunEmitter)
        {
            if (weaponEquipmentID == WeaponEquipmentID.Three || weaponEquipmentID == WeaponEquipmentID.Four)
            {
                WeaponEmitter weaponEmitter;
                for (int i = 0; i < 2; i++)
                {
                    WeaponStruct wpd = WeaponData.getWeaponData(weaponID);
                    GameObject weaponEmittergun;
                    // Model IDs 3, 5 and 7 use emitter prefab 2 and all others use prefab 1; the
                    // single-barrel branch applies the same choice.
                    if (wpd.weaponModelID == 3 || wpd.weaponModelID == 5 || wpd.weaponModelID == 7)
                    {
                        weaponEmittergun = SingletonDontDestroy<NewGameObject>.Instance.createWeaponEmitterGun(2);
                    }
                    else
                    {
                        weaponEmittergun = SingletonDontDestroy<NewGameObject>.Instance.createWeaponEmitterGun(1);
                    }

                    GunEmitter gunEmitter = weaponEmittergun.transform.GetComponent<GunEmitter>();
                    gunEmitter.weaponID = weaponID;
                    // Parenting comes first so the positions below are relative to the slot
                    // transform, and the scale is reset to 1 under that parent.
                    weaponEmittergun.transform.parent = tranParent;
                    weaponEmittergun.transform.localScale = new Vector3(1, 1, 1);

                    // Barrels sit 4.5 units forward and one unit to either side: along x for the
                    // top slot with variant `Three`, otherwise along y, the first barrel at -1 and
                    // the second at +1.
                    if (i == 0)
                    {
                        if (tranParent == topPosition && weaponEquipmentID == WeaponEquipmentID.Three)
                        {
                            weaponEmittergun.transform.localPosition = new Vector3(-1, 0f, 4.5f);
                        }
                        else
                        {
                            weaponEmittergun.transform.localPosition = new Vector3(0, -1f, 4.5f);
                        }
                        weaponEmitter = gunEmitter;
                    }
                    else
                    {
                        if (tranParent == topPosition && weaponEquipmentID == WeaponEquipmentID.Three)
                        {
                            weaponEmittergun.transform.localPosition = new Vector3(1, 0f, 4.5f);
                        }
                        else
                        {
                            weaponEmittergun.transform.localPosition = new Vector3(0, 1f, 4.5f);
                        }
                    }

                    weaponEmitters.Add(gunEmitter);
                }
                // The last list entry is the barrel from the second pass, so the caller's slot
                // field receives that barrel.
                return weaponEmitters[weaponEmitters.Count - 1];
            }
            else
            {
                WeaponStruct wpd = WeaponData.getWeaponData(weaponID);
                GameObject weaponEmittergun;
                if (wpd.weaponModelID == 3 || wpd.weaponModelID == 5 || wpd.weaponModelID == 7)
                {
                    weaponEmittergun = SingletonDontDestroy<NewGameObject>.Instance.createWeaponEmitterGun(2);
                }
                else
                {
                    weaponEmittergun = SingletonDontDestroy<NewGameObject>.Instance.createWeaponEmitterGun(1);
                }

                GunEmitter gunEmitter = weaponEmittergun.transform.GetComponent<GunEmitter>();
                gunEmitter.weaponID = weaponID;
                WeaponEmitter weaponEmitter = gunEmitter;
                weaponEmitters.Add(gunEmitter);

                weaponEmittergun.transform.parent = tranParent;
                // Muzzle offsets along local z differ per type: 4.5 for guns, 5 for lasers and 6
                // for missiles.
                weaponEmittergun.transform.localPosition = new Vector3(0f, 0f, 4.5f);
                weaponEmittergun.transform.localScale = new Vector3(1, 1, 1);

                return weaponEmitter;
            }
        }

        if (weaponEquipmentType == WeaponEmitterType.LaserEmitter)
        {
            // The laser prefab takes no variant argument, so every laser weapon gets the same
            // emitter object.
            GameObject weaponEmitterLaser = SingletonDontDestroy<NewGameObject>.Instance.createWeaponEmitterLaser();
            LightLaserEmitter lightLaserEmitter = weaponEmitterLaser.transform.GetComponent<LightLaserEmitter>();
            lightLaserEmitter.weaponID = weaponID;
            WeaponEmitter weaponEmitter = lightLaserEmitter;
            weaponEmitters.Add(lightLaserEmitter);

            weaponEmitterLaser.transform.parent = tranParent;
            weaponEmitterLaser.transform.localPosition = new Vector3(0f, 0f, 5f);
            weaponEmitterLaser.transform.localScale = new Vector3(1, 1, 1);

            return weaponEmitter;
        }

        if (weaponEquipmentType == WeaponEmitterType.MissileEmitter)
        {
            // The missile prefab likewise takes no variant argument; only the weapon ID set below
            // tells the emitters apart.
            GameObject weaponEmitterMissile = SingletonDontDestroy<NewGameObject>.Instance.createWeaponEmitterMissile();
            TrackMissileEmitter trackMissileEmitter = weaponEmitterMissile.transform.GetComponent<TrackMissileEmitter>();
            trackMissileEmitter.weaponID = weaponID;
            WeaponEmitter weaponEmitter = trackMissileEmitter;
            weaponEmitters.Add(trackMissileEmitter);

            weaponEmitterMissile.transform.parent = tranParent;
            weaponEmitterMissile.transform.localPosition = new Vector3(0f, 0f, 6f);
            weaponEmitterMissile.transform.localScale = new Vector3(1, 1, 1);
            return weaponEmitter;
        }

        // Reached for type 4 or any type not handled above; nothing is added to `weaponEmitters`
        // in that case.
        return null;
    }
}
