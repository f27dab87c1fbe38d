/*
 * Builds the player robot's weapon hardware from the saved loadout. Awake resolves the left, right
 * and optional top weapons from GameData into weapon IDs, emitter types and equipment variants.
 * init then spawns an equipment model at each mount and a matching emitter under it. Models are
 * created and oriented first; the emitters are then built per mount, collected in weaponEmitters
 * and exposed through the per-side fields. Two-barrel guns also expose their first barrel as an
 * associated emitter. Both stages read the values Awake computes, so init only works after Awake.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 加载当前计算机器人的武器装备
/// </summary>
public class RobotLoadWeaponEquipment : MonoBehaviour
{

    /// <summary>
    /// Weapon IDs taken from the chosen PlayerWeapon entries in Awake; the top ID is 0 when the
    /// robot has two or fewer weapon slots.
    /// </summary>
    private int leftWeaponID; //左手武器ID
    private int rightWeaponID; //右手武器ID
    private int topWeaponID; //上方武器ID

    [HideInInspector]
    public List<WeaponEmitter> weaponEmitters = new List<WeaponEmitter>();//所有武器发射器
    public Transform leftPosition; //左侧武器装备位置
    public Transform topPosition; //上部武器装备位置
    public Transform rightPosition; //右侧武器装备位置

    private GameObject leftWeaponEquipment; //左侧武器装备
    private GameObject topWeaponEquipment; //上部武器装备
    private GameObject rightWeaponEquipment; //右侧武器装备

    private PlayerWeapon leftPlayerWeapon; //左侧武器
    private PlayerWeapon rightPlayerWeapon; //右侧武器
    private PlayerWeapon topPlayerWeapon; //顶盖武器

    /// <summary>
    /// Set in Awake from WeaponData. Raw types 1 to 3 are cast as they are, and any other raw value
    /// becomes 4 before the cast.
    /// </summary>
    private WeaponEmitterType leftWeaponEquipmentType; //左侧武器的装备类型
    private WeaponEmitterType topWeaponEquipmentType; //上部武器的装备类型
    private WeaponEmitterType rightWeaponEquipmentType; //右侧武器的装备类型

    /// <summary>
    /// Equipment variant per mount, set in Awake; the angle setters and the emitter builder branch
    /// on it.
    /// </summary>
    private WeaponEquipmentID leftWeaponEquipmentID;
    private WeaponEquipmentID topWeaponEquipmentID;
    private WeaponEquipmentID rightWeaponEquipmentID;

    [HideInInspector]
    public WeaponEmitter leftWeaponEmitter; //左侧武器发射器
    [HideInInspector]
    public WeaponEmitter topWeaponEmitter; //上部武器发射器
    [HideInInspector]
    public WeaponEmitter rightWeaponEmitter; //右侧武器发射器

    /// <summary>
    /// Written only when the mount carries a two-barrel gun. It holds the first barrel, and the
    /// matching per-side emitter field holds the second.
    /// </summary>
    [HideInInspector]
    public WeaponEmitter leftWeaponAssociatedEmitter;//左侧相关的发射器
    [HideInInspector]
    public WeaponEmitter rightWeaponAssociatedEmitter; //右侧相关的发射器
    [HideInInspector]
    public WeaponEmitter topWeaponAssociatedEmitter; //顶部相关的发射器

    private RobotControl robotCtrl;//获取机器人脚本

    [HideInInspector]
    public Transform trackMissileEquipment;//追踪导弹装备

    [HideInInspector]
    public WeaponEquipmentControl leftWeaponEMCtrl;
    [HideInInspector]
    public WeaponEquipmentControl rightWeaponEMCtrl;
    [HideInInspector]
    public WeaponEquipmentControl topWeaponEMCtrl;

    void Awake()
    {
        robotCtrl = transform.GetComponent<RobotControl>();
       
        leftPlayerWeapon = PlayerWeaponData.getPlayerWeaponData(GameData.leftWeaponNatureID);
        rightPlayerWeapon = PlayerWeaponData.getPlayerWeaponData(GameData.rightWeaponNatureID);
        // Only robots with more than two weapon slots get a top weapon. Otherwise topPlayerWeapon
        // stays null, which makes loadWeaponEquipment skip the top mount.
        if (GameData.currentPlayerRobot.weaponNum > 2)
            topPlayerWeapon = PlayerWeaponData.getPlayerWeaponData(GameData.topWeaponNatureID);
        else
            topPlayerWeapon = null;


        leftWeaponID = leftPlayerWeapon.weaponID;
        rightWeaponID = rightPlayerWeapon.weaponID;
        if (GameData.currentPlayerRobot.weaponNum > 2)
            topWeaponID = topPlayerWeapon.weaponID;
        else
            topWeaponID = 0;

        int weaponType = -1;
        //初始化武器装备的类型
        weaponType = WeaponData.getWeaponType(leftWeaponID);
        // Example: a raw type of 0 or 7 fails this range check and is stored as 4, so the enum
        // cast only ever sees values 1 to 4.
        if (weaponType < 1 || weaponType > 3)
            weaponType = 4;
        leftWeaponEquipmentType = (WeaponEmitterType)weaponType;

        weaponType = WeaponData.getWeaponType(rightWeaponID);
        if (weaponType < 1 || weaponType > 3)
            weaponType = 4;
        rightWeaponEquipmentType = (WeaponEmitterType)weaponType;

        weaponType = WeaponData.getWeaponType(topWeaponID);
        if (weaponType < 1 || weaponType > 3)
            weaponType = 4;
        topWeaponEquipmentType = (WeaponEmitterType)weaponType;


        // The raw equipment ID is halved and rounded up by integer division. Example: raw 1 and 2
        // give 1, raw 3 and 4 give 2, and raw 5 gives (5 + 1) / 2 = 3 before the enum cast.
        leftWeaponEquipmentID = (WeaponEquipmentID)((WeaponData.getWeaponEquipmentID(leftWeaponID) + 1) / 2);
        rightWeaponEquipmentID = (WeaponEquipmentID)((WeaponData.getWeaponEquipmentID(rightWeaponID) + 1) / 2);
        topWeaponEquipmentID = (WeaponEquipmentID)((WeaponData.getWeaponEquipmentID(topWeaponID) + 1) / 2);
    }

    /// <summary>
    /// Equipment must be spawned before loadWeaponEmitter, which skips any mount whose equipment
    /// object is null. It must also exist before the missile control lookups below, which read
    /// components off those objects.
    /// </summary>
    public void init()
    {
        //加载武器装备
        loadWeaponEquipment();
        //根据武器装备的类型加载对应的发射器
        loadWeaponEmitter();

        // Only missile mounts get a WeaponEquipmentControl, taken from the equipment model; for
        // other types these fields are left as they were.
        if (leftWeaponEquipmentType == WeaponEmitterType.MissileEmitter)
            leftWeaponEMCtrl = leftWeaponEquipment.gameObject.transform.GetComponent<WeaponEquipmentControl>();
        if (rightWeaponEquipmentType == WeaponEmitterType.MissileEmitter)
            rightWeaponEMCtrl = rightWeaponEquipment.gameObject.transform.GetComponent<WeaponEquipmentControl>();
        if (topWeaponEquipmentType == WeaponEmitterType.MissileEmitter)
            topWeaponEMCtrl = topWeaponEquipment.gameObject.transform.GetComponent<WeaponEquipmentControl>();

    }


    /// <summary>
    /// Spawns only the equipment models, without emitters or missile controls, so weaponEmitters
    /// and the emitter fields keep whatever an earlier init left in them.
    /// </summary>
    public void initWeaponEquipment()
    {
        //加载武器装备
        loadWeaponEquipment();
    }

    //加载武器角色
    void loadWeaponEquipment()
    {
        // Each mount follows the same steps. Create the model from the weapon's own emitter type
        // and equipment ID, parent it to the mount, put it on the PlayerRobot layer, centre it,
        // then orient it.
        if (leftPlayerWeapon != null) //加在左侧武器装备
        {
            leftWeaponEquipment = createWeaponEquipment(leftPlayerWeapon.weaponEmitterType,
                                        leftPlayerWeapon.weaponEquipmentID);
            leftWeaponEquipment.transform.parent = leftPosition;
            leftWeaponEquipment.gameObject.layer = LayerMask.NameToLayer("PlayerRobot");
            leftWeaponEquipment.transform.localPosition = new Vector3(0, 0, 0);
            // The angle setter branches on the type and variant derived in Awake, not on the
            // PlayerWeapon fields used to create the model.
            setLeftWeaponEquipmentEulerAngles();//初始化角度
        }
        if (topPlayerWeapon != null) //加载上部武器装备
        {
            topWeaponEquipment = createWeaponEquipment(topPlayerWeapon.weaponEmitterType,
                                                topPlayerWeapon.weaponEquipmentID);
            topWeaponEquipment.transform.parent = topPosition;
            topWeaponEquipment.gameObject.layer = LayerMask.NameToLayer("PlayerRobot");
            topWeaponEquipment.transform.localPosition = new Vector3(0, 0, 0);
            setTopWeaponEquipmentEulerAngles();//初始化角度
        }


        if (rightPlayerWeapon != null) //加载右侧武器装备
        {
            rightWeaponEquipment = createWeaponEquipment(rightPlayerWeapon.weaponEmitterType,
                                                rightPlayerWeapon.weaponEquipmentID);
            rightWeaponEquipment.transform.parent = rightPosition;
            rightWeaponEquipment.gameObject.layer = LayerMask.NameToLayer("PlayerRobot");
            rightWeaponEquipment.transform.localPosition = new Vector3(0, 0, 0);
            setRightWeaponEquipmentEulerAngles();//初始化角度
        }

    }

    //生成各种武器装备
    GameObject createWeaponEquipment(WeaponEmitterType weaponEmitterType, int weaponEquipmentID)
    {
        // Dispatches to the matching NewGameObject factory with the equipment ID; any other
        // emitter type yields null.
        switch (weaponEmitterType)
        {
            case WeaponEmitterType.GunEmitter:
                return SingletonDontDestroy<NewGameObject>.Instance.createWeaponEquipmentGun(weaponEquipmentID);
            case WeaponEmitterType.LaserEmitter:
                return SingletonDontDestroy<NewGameObject>.Instance.createWeaponEquipmentLaser(weaponEquipmentID);
            case WeaponEmitterType.MissileEmitter:
                return SingletonDontDestroy<NewGameObject>.Instance.createWeaponEquipmentMissile(weaponEquipmentID);
            default:
                return null;
        }
    }
    //设置左侧武器装备角度
    void setLeftWeaponEquipmentEulerAngles()
    {
        // World rotation is reset to zero, then overridden with a Z roll only for the listed type
        // and variant pairs. For example, a left gun of variant Three is rolled 180 degrees, and
        // every other left gun stays at zero.
        leftWeaponEquipment.transform.eulerAngles = Vector3.zero;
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

    //设置顶部武器装备角度
    void setTopWeaponEquipmentEulerAngles()
    {
        // Same pattern as the left mount. Top guns of variants Two and Three roll 270 and 90
        // degrees, top missiles of variants One and Two roll 270, and top lasers stay at zero.
        topWeaponEquipment.transform.eulerAngles = Vector3.zero;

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

    //设置右侧武器装备角度
    void setRightWeaponEquipmentEulerAngles()
    {
        // Right mount: guns of variant Two roll 180, lasers of Two and Three roll 270, missiles of
        // One and Two roll 180, and missiles of Three roll 270.
        rightWeaponEquipment.transform.eulerAngles = Vector3.zero;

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

    //加载武器发射器
    void loadWeaponEmitter()
    {
        // Rebuilds the emitter list from scratch and clears the three per-side emitter fields. The
        // associated-emitter fields are not cleared here; they keep their value unless the
        // overload writes them.
        weaponEmitters.Clear();

        leftWeaponEmitter = null;
        topWeaponEmitter = null;
        rightWeaponEmitter = null;

        //设置左侧武器加载的發射器
        if (leftWeaponEquipment != null)
        {
            leftWeaponEmitter = loadWeaponEmitter(leftPosition, leftWeaponEquipmentType,
                leftWeaponEquipmentID, leftWeaponID, ref leftWeaponAssociatedEmitter);
        }

        //设置顶部武器加载的發射器
        if (topPosition != null && topWeaponEquipment != null)
        {
            // The top mount also requires topPosition to be assigned, because the emitter is
            // parented to it.
            topWeaponEmitter = loadWeaponEmitter(topPosition, topWeaponEquipmentType,
                topWeaponEquipmentID, topWeaponID, ref topWeaponAssociatedEmitter);
        }

        if (rightWeaponEquipment != null)
        {
            rightWeaponEmitter = loadWeaponEmitter(rightPosition, rightWeaponEquipmentType,
                rightWeaponEquipmentID, rightWeaponID, ref rightWeaponAssociatedEmitter);
        }
    }

    //加载武器发射器
    WeaponEmitter loadWeaponEmitter(Transform tranParent,
        WeaponEmitterType weaponEquipmentType, WeaponEquipmentID weaponEquipmentID, int weaponID, ref WeaponEmitter weaponAssociatedEmitter)//相关联的发射器
    {
        if (weaponEquipmentType == WeaponEmitterType.GunEmitter)
        {
            // Gun variants Three and Four get two barrels; every other gun variant gets one.
            if (weaponEquipmentID == WeaponEquipmentID.Three || weaponEquipmentID == WeaponEquipmentID.Four)
            {
                for (int i = 0; i < 2; i++)
                {
                    WeaponStruct weaponStruct = WeaponData.getWeaponData(weaponID);
                    GameObject weaponEmitterObject;
                    // Weapon model IDs 3, 5 and 7 select gun emitter prefab 2; every other model
                    // ID selects prefab 1.
                    if (weaponStruct.weaponModelID == 3 || weaponStruct.weaponModelID == 5 || weaponStruct.weaponModelID == 7)
                    {
                        weaponEmitterObject = SingletonDontDestroy<NewGameObject>.Instance
                           .createWeaponEmitterGun(2);
                    }
                    else
                    {
                        weaponEmitterObject = SingletonDontDestroy<NewGameObject>.Instance
                           .createWeaponEmitterGun(1);
                    }

                    WeaponEmitter weaponEmitter = weaponEmitterObject.transform.GetComponent<GunEmitter>();
                    // The bulletShotBack child is looked up on each barrel so that its rotation
                    // can be set per mount further down.
                    Transform tran = weaponEmitter.transform.FindChild("bulletShotBack");
                    weaponEmitter.weaponID = weaponID;
                    weaponEmitterObject.transform.parent = tranParent;
                    weaponEmitterObject.transform.localScale = new Vector3(1f, 1f, 1f);
                    weaponEmitters.Add(weaponEmitter);
                    // Both barrels sit 5 units forward, 1 unit to either side of centre. They are
                    // split vertically, (0, -1, 5) then (0, 1, 5), except for a top gun of variant
                    // Three, which is split horizontally.
                    if (i == 0)
                    {
                        if (tranParent == topPosition && weaponEquipmentID == WeaponEquipmentID.Three)
                        {
                            weaponEmitterObject.transform.localPosition = new Vector3(-1f, 0f, 5f);

                        }
                        else
                        {
                            weaponEmitterObject.transform.localPosition = new Vector3(0f, -1f, 5f);
                        }
                    }
                    else
                    {
                        if (tranParent == topPosition && weaponEquipmentID == WeaponEquipmentID.Three)
                        {
                            weaponEmitterObject.transform.localPosition = new Vector3(1f, 0f, 5f);
                        }
                        else
                        {
                            weaponEmitterObject.transform.localPosition = new Vector3(0f, 1f, 5f);
                        }
                    }


                    //设置子弹初始发射角度
                    if (tranParent == leftPosition)
                    {
                        // The bullet child gets a different local rotation per mount: Y 180 on the
                        // left, Y 0 on the right, and Y 90 on any other mount. X stays 0 and Z
                        // stays 90 in every case.
                        tran.localEulerAngles = new Vector3(0, 180, 90);
                    }
                    else if (tranParent == rightPosition)
                    {
                        tran.localEulerAngles = new Vector3(0, 0, 90);
                    }
                    else
                    {
                        tran.localEulerAngles = new Vector3(0, 90, 90);
                    }
                }

                // Both barrels were just appended, so the second-to-last entry is the first barrel
                // and the last entry is the second. The first barrel is stored through the ref as
                // the associated emitter, and the second is returned as the mount's main emitter.
                weaponAssociatedEmitter = weaponEmitters[weaponEmitters.Count - 2];
                return weaponEmitters[weaponEmitters.Count - 1];
            }
            else
            {

                // Single barrel: same prefab choice and bullet rotation as the paired path,
                // centred 5 units forward on the mount. This path does not write the ref argument.
                WeaponStruct weaponStruct = WeaponData.getWeaponData(weaponID);
                GameObject weaponEmitterObject;
                if (weaponStruct.weaponModelID == 3 || weaponStruct.weaponModelID == 5 || weaponStruct.weaponModelID == 7)
                {
                    weaponEmitterObject = SingletonDontDestroy<NewGameObject>.Instance.createWeaponEmitterGun(2);
                }
                else
                {
                    weaponEmitterObject = SingletonDontDestroy<NewGameObject>.Instance.createWeaponEmitterGun(1);
                }
                WeaponEmitter weaponEmitter = weaponEmitterObject.transform.GetComponent<GunEmitter>();
                weaponEmitter.weaponID = weaponID;
                weaponEmitters.Add(weaponEmitter);
                Transform tran = weaponEmitter.transform.FindChild("bulletShotBack");
                //设置子弹初始发射角度
                if (tranParent == leftPosition)
                {
                    tran.localEulerAngles = new Vector3(0, 180, 90);
                }
                else if (tranParent == rightPosition)
                {
                    tran.localEulerAngles = new Vector3(0, 0, 90);
                }
                else
                {
                    tran.localEulerAngles = new Vector3(0, 90, 90);
                }
                weaponEmitterObject.transform.parent = tranParent;
                weaponEmitterObject.transform.localPosition = new Vector3(0, 0, 5);
                weaponEmitterObject.transform.localScale = new Vector3(1, 1, 1);
                return weaponEmitter;
            }
        }
        else if (weaponEquipmentType == WeaponEmitterType.LaserEmitter)
        {
            // Lasers get one emitter placed 5 units forward of the mount; the ref argument is left
            // unchanged.
            GameObject weaponEmitterObject = SingletonDontDestroy<NewGameObject>.Instance.createWeaponEmitterLaser();
            WeaponEmitter weaponEmitter = weaponEmitterObject.transform.GetComponent<LightLaserEmitter>();
            weaponEmitter.weaponID = weaponID;
            weaponEmitters.Add(weaponEmitter);

            weaponEmitterObject.transform.parent = tranParent;
            weaponEmitterObject.transform.localPosition = new Vector3(0, 0, 5);
            weaponEmitterObject.transform.localScale = new Vector3(1f, 1f, 1f);

            return weaponEmitter;

        }
        else if (weaponEquipmentType == WeaponEmitterType.MissileEmitter)
        {
            GameObject weaponEmitterObject = SingletonDontDestroy<NewGameObject>.Instance.createWeaponEmitterMissile();
            WeaponEmitter weaponEmitter = weaponEmitterObject.transform.GetComponent<TrackMissileEmitter>();
            weaponEmitter.weaponID = weaponID;
            weaponEmitters.Add(weaponEmitter);

            weaponEmitterObject.transform.parent = tranParent;
            // Only missile emitters record a top mount position. They also sit at the mount's
            // origin rather than 5 units forward.
            if (tranParent == topPosition)
            {
                weaponEmitter.weaponEmitterPosition = EmitterPosition.Top;
            }

            weaponEmitterObject.transform.localPosition = new Vector3(0f, 0f, 0f);
            weaponEmitterObject.transform.localScale = new Vector3(1f, 1f, 1f);

            return weaponEmitter;

        }


        // Any other equipment type produces no emitter, so the matching per-side field stays null.
        return null;
    }
}
