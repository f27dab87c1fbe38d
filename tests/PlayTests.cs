/*
 * Plays real levels by feeding simulated touches, button presses and frame steps, then reads the
 * controllers' state. Setup actions such as StrongPlayer and RightWeapon are handed to PlayLevel
 * to change the loadout. During play, the helpers turn the upper body with repeated swipes until
 * its yaw is within 2 degrees of a point, and Fight combines that with held fire on the nearest
 * living enemy or the snipe target. Frame counts are turned into seconds through Time.deltaTime,
 * so a wait of t seconds becomes t / deltaTime frames.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Playing a level: moving and turning, firing, flying or dashing, the enemies, and each mode's end.
public class PlayTests : GameTest
{
    // Grade S weapons and a top grade robot, bought with the game's upgrades.
    static void StrongPlayer()
    {
        // Each pass reads the weapon's data again by its current nature id before upgrading it, so
        // the four passes build on one another.
        for (int i = 0; i < 4; i++)
        {
            PlayerWeaponData.upgradeWeapon(PlayerWeaponData.getPlayerWeaponData(GameData.leftWeaponNatureID));
            PlayerWeaponData.upgradeWeapon(PlayerWeaponData.getPlayerWeaponData(GameData.rightWeaponNatureID));
        }
        for (int i = 0; i < 9; i++) PlayerRobotData.upgradeRobot(GameData.currentPlayerRobot);
    }

    /// <summary>
    /// The single frame after the message lets the button's handler take effect before the next
    /// assertion reads any state.
    /// </summary>
    static void Press(string name) { Scenes.FindActive(name).SendMessage("OnPress", true); Engine.RunFrames(1); }
    static void Release(string name) { Scenes.FindActive(name).SendMessage("OnPress", false); Engine.RunFrames(1); }

    // On the main menu: buys a weapon and mounts it on the right, as the hangar does.
    static Action RightWeapon(Func<PlayerWeapon> weapon)
    {
        return () =>
        {
            // The weapon getter runs only when the returned action runs, not when RightWeapon is
            // called, so the data is read during the level's setup.
            PlayerWeapon bought = weapon();
            PlayerWeaponData.setBuyWeapon(bought);
            // The right position is chosen before the weapon is set, so the weapon goes into the
            // right slot.
            GameData.setCurrentEmitterPosition(EmitterPosition.Right);
            GameData.setCurrentWeaponNature(bought);
        };
    }

    // One finger on the free screen for a frame (the start program's "touch").
    static void Touch(TouchPhase phase, float dx)
    {
        // Each touch lasts one frame at a fixed point, and only the horizontal delta is set, so a
        // swipe can change only the yaw.
        Input.EngineSetTouches(new Touch { phase = phase, position = new Vector2(480, 420), deltaPosition = new Vector2(dx, 0) });
        Engine.RunFrames(1);
    }

    // The turn, -180 to 180 degrees, from one direction's yaw to another's.
    static float Turn(Vector3 from, Vector3 to)
    {
        // Atan2(x, z) gives a direction's yaw from +z toward +x and ignores height. From forward
        // (0,0,1) to right (1,0,0) the result is 90 - 0 = 90 degrees.
        double turn = (Math.Atan2(to.x, to.z) - Math.Atan2(from.x, from.z)) * 180 / Math.PI;
        // Wraps the result into -180..180: a raw -340 gives Round(-0.944) = -1, so -340 + 360 = 20
        // degrees.
        return (float)(turn - 360 * Math.Round(turn / 360));
    }

    // A swipe on the free screen that turns the upper body toward a point, as a player aims.
    static void TurnTowards(Vector3 point)
    {
        Transform head = RobotControl.instance.head;
        Touch(TouchPhase.Began, 0);
        // At most 20 swipe frames, so a turn that never settles still ends, possibly short of the
        // point.
        for (int i = 0; i < 20; i++)
        {
            float turn = Turn(head.forward, point - head.position);
            if (Math.Abs(turn) < 2) break;
            // The swipe grows with the turn still needed. At a deltaTime of 0.02, a 90 degree turn
            // sends 90 / 0.6 = 150 pixels of delta.
            Touch(TouchPhase.Moved, turn / (Time.deltaTime * 30));
        }
        // The touch is ended so that the next Began starts a fresh swipe.
        Touch(TouchPhase.Ended, 0);
    }

    // Keeps the upper body on a target for a while.
    static void Aim(Component target, int frames)
    {
        // The count covers only the 5 frame waits, and TurnTowards adds its own touch frames. Each
        // pass aims at the target's current position, so the aim follows a moving target.
        for (int f = 0; f < frames; f += 5)
        {
            TurnTowards(target.transform.position);
            Engine.RunFrames(5);
        }
    }

    // Holds fire and keeps aiming, at the snipe target or else the nearest enemy, until done or the frames run
    // out; gives the lowest shield the player had.
    static float Fight(int frames, Func<bool> done)
    {
        // Fire is held for the whole fight and is not released here.
        Press("btFire");
        GameController game = GameController.instance;
        // The shield is sampled once per pass, so only values seen at the 25 frame steps count
        // toward the minimum.
        float lowestShield = RobotControl.instance.currentShieldNum;
        for (int f = 0; f < frames && !done(); f += 25)
        {
            lowestShield = Math.Min(lowestShield, RobotControl.instance.currentShieldNum);
            Vector3 robot = RobotControl.instance.transform.position;
            // The candidates are the regular enemies plus the boss, which may be null and is
            // filtered out. Only active, living ones count, the nearest comes first, and
            // FirstOrDefault gives null when none is left.
            NPCControl target = game.aiCtrl.Cast<NPCControl>().Concat(new NPCControl[] { game.bossControl })
                .Where(e => e != null && e.gameObject.activeInHierarchy && !e.hasDeath)
                .OrderBy(e => Vector3.Distance(e.transform.position, robot)).FirstOrDefault();
            // Whenever a snipe target exists, it wins over the nearest enemy.
            if (game.snipeControl != null) target = game.snipeControl;
            if (target != null) TurnTowards(target.transform.position);
            Engine.RunFrames(25);
        }
        return lowestShield;
    }

    static float FightUntilTheEnd(int frames)
    {
        // The fight ends on isSetComplete or when its frames run out, and 200 more frames run
        // before the caller checks the result.
        float lowestShield = Fight(frames, () => GameController.instance.isSetComplete);
        Engine.RunFrames(200);
        return lowestShield;
    }

    static AIControl NearestEnemy()
    {
        Vector3 robot = RobotControl.instance.transform.position;
        // First throws once every enemy has died.
        return GameController.instance.aiCtrl.Where(a => !a.hasDeath).OrderBy(a => Vector3.Distance(a.transform.position, robot)).First();
    }

    static void Won()
    {
        Assert.True(GameController.instance.isSuccess);
        Alive(UIPlaySuccess.instance);
    }

    [Fact]
    public void TheJoystickWalksAlongTheCameraAndASwipeTurnsTheUpperBody()
    {
        PlayLevel(1);
        Transform robot = RobotControl.instance.transform, camera = Camera.main.transform;
        Vector3 start = robot.position;

        // An upward drag is expected to walk the robot along +z with the camera behind it at a
        // lower z.
        Scenes.Drag(Scenes.FindActive("directionJoy"), new Vector2(0, 60));
        Engine.RunFrames(50);
        Assert.True(robot.position.z - start.z > 5, "walked " + (robot.position - start).magnitude);
        Assert.True(camera.position.z < robot.position.z);
        Release("directionJoy");

        TurnTowards(robot.position + Vector3.right * 50);
        Engine.RunFrames(50);
        // Facing +x is a yaw of 90 degrees, so the head and camera must both have turned toward
        // it.
        Assert.InRange(RobotControl.instance.head.eulerAngles.y, 85, 95);
        Assert.InRange(camera.eulerAngles.y, 80, 100);
        start = robot.position;
        Scenes.Drag(Scenes.FindActive("directionJoy"), new Vector2(0, 60));
        Engine.RunFrames(150);
        // After the turn, the same upward drag moves the legs along +x, so walking follows the
        // camera and not the starting direction.
        Assert.True(robot.forward.x > 0.9f, "legs toward " + robot.forward.x);
        Assert.True(robot.position.x - start.x > 10, "walked " + (robot.position - start).magnitude);
    }

    [Fact]
    public void HoldingFireShootsTheGunAndALockedMissileAndHitsTakeShieldBeforeBlood()
    {
        PlayLevel(2);
        RobotControl robot = RobotControl.instance;
        AIControl enemy = NearestEnemy();
        TurnTowards(enemy.transform.position);

        Press("btFire");
        Assert.Equal(WeaponState.EMITTING, robot.leftWeaponEmitter.currentState);
        Assert.Equal(WeaponState.EMITTING, robot.rightWeaponEmitter.currentState);
        int frames = 0;
        // Waits, capped at 300 frames, for the first shield damage. At that moment the blood must
        // be untouched or the shield already gone.
        while (enemy.currentShieldNum == enemy.maxShieldNum && frames < 300) { Aim(enemy, 5); frames += 5; }
        Assert.True(enemy.currentBloodNum == enemy.maxBloodNum || enemy.currentShieldNum == 0, "blood before shield");
        // Keeps firing long enough for blood to drop once the shield is spent.
        Aim(enemy, 200);
        Assert.True(enemy.currentBloodNum < enemy.maxBloodNum, "blood " + enemy.currentBloodNum + " shield " + enemy.currentShieldNum + " frames " + frames);

        Release("btFire");
        Assert.NotEqual(WeaponState.EMITTING, robot.leftWeaponEmitter.currentState);
    }

    [Fact]
    public void AWeaponButtonFiresItsOwnWeaponTheGunReloadsAndAMissileNeedsALock()
    {
        PlayLevel(1);
        RobotControl robot = RobotControl.instance;
        WeaponEmitter gun = robot.leftWeaponEmitter, missile = robot.rightWeaponEmitter;
        // Facing -z, away from the enemy, gives no lock, so the missile button is disabled and
        // fire starts only the gun.
        TurnTowards(robot.transform.position - Vector3.forward * 50);
        Engine.RunFrames(30);
        Assert.Null(LockAimDetect.Instance.currentLockedAI);
        Assert.False(Scenes.FindActive("UIBtnWeaponMissile(Clone)").GetComponent<UIButton>().isEnabled);
        Press("btFire");
        Assert.Equal(WeaponState.EMITTING, gun.currentState);
        Assert.Equal(WeaponState.READY, missile.currentState);
        Release("btFire");

        Press("UIBtnWeaponBullet(Clone)");
        Assert.Equal(WeaponState.EMITTING, gun.currentState);
        // Emptying the magazine takes magazineSize / shootSpeed seconds. For example, 30 rounds at
        // 10 a second at a deltaTime of 0.02 gives 150 frames.
        Engine.RunFrames((int)(gun.m_weapon.magazineSize / gun.m_weapon.shootSpeed / Time.deltaTime));
        Assert.Equal(WeaponState.RELOAD, gun.currentState);
        // After the reload time, 5 spare frames pass; the gun must then be ready with a full
        // magazine.
        Engine.RunFrames((int)(gun.m_weapon.reloadTime / Time.deltaTime) + 5);
        Assert.Equal(WeaponState.READY, gun.currentState);
        Assert.Equal(gun.m_weapon.magazineSize, gun.currentMagazineCount);
        Release("UIBtnWeaponBullet(Clone)");

        TurnTowards(NearestEnemy().transform.position);
        Engine.RunFrames(30);
        Assert.NotNull(LockAimDetect.Instance.currentLockedAI);
        // With a lock, the lock sprite must have shrunk below half of its largest radius.
        Assert.True(UIPlay.instance.rocketLockSprite.width < UIPlay.instance.maxRadius / 2, "the rocket lock shrinks onto its target");
        Click("UIBtnWeaponMissile(Clone)");
        Assert.Equal(WeaponState.EMITTING, missile.currentState);
        Assert.Equal(WeaponState.READY, gun.currentState);
        // After 60 frames the missile has gone to reload and its button is disabled again.
        Engine.RunFrames(60);
        Assert.Equal(WeaponState.RELOAD, missile.currentState);
        Assert.False(Scenes.FindActive("UIBtnWeaponMissile(Clone)").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void AShuntMissileWhoseTargetIsGoneFliesOnToWhereTheTargetWas()
    {
        // The third entry of the missile list is mounted on the right for this level.
        PlayLevel(2, RightWeapon(() => PlayerWeaponData.getPlayerMissileData()[2]));
        TrackMissileEmitter emitter = (TrackMissileEmitter)RobotControl.instance.rightWeaponEmitter;
        AIControl enemy = NearestEnemy();
        TurnTowards(enemy.transform.position);
        Engine.RunFrames(30);
        Click("UIBtnWeaponMissile(Clone)");
        // Waits up to 100 frames for a missile to be in flight, which shows as a non-empty
        // usingList.
        for (int f = 0; f < 100 && emitter.missileCtrl.usingList.Count == 0; f++) Engine.RunFrames(1);
        Vector3 targetWas = enemy.transform.position;
        UnityEngine.Object.Destroy(enemy.gameObject);   // as the next wave does with the old enemies
        float nearest = float.MaxValue;
        // The loop's increment runs one frame after each pass. Over 100 frames, some flying
        // missile must come within 5 units of where the destroyed enemy stood.
        for (int f = 0; f < 100; f++, Engine.RunFrames(1))
            foreach (Missile missile in emitter.missileCtrl.usingList) nearest = Math.Min(nearest, Vector3.Distance(missile.transform.position, targetWas));
        Assert.True(nearest < 5, "nearest " + nearest);
    }

    [Fact]
    public void AMissileButtonPressedJustAsTheLockIsLostFiresNothing()
    {
        PlayLevel(1);
        RobotControl robot = RobotControl.instance;
        UIButton button = Scenes.FindActive("UIBtnWeaponMissile(Clone)").GetComponent<UIButton>();
        TurnTowards(NearestEnemy().transform.position);
        Engine.RunFrames(30);
        Assert.True(button.isEnabled);
        Touch(TouchPhase.Began, 0);
        // Swipes 300 pixels a frame, up to 100 frames, until the lock is gone while the button is
        // still enabled, which is the moment under test; if the frames run out, the assertion
        // below fails.
        int frames = 0;
        while ((LockAimDetect.Instance.currentLockedAI != null || !button.isEnabled) && frames++ < 100) Touch(TouchPhase.Moved, 300);
        Assert.True(button.isEnabled, "the lock went with the button");
        Click("UIBtnWeaponMissile(Clone)");
        // Clicking in that state must log no error and leave the missile ready.
        Assert.Empty(Engine.Errors);
        Assert.Equal(WeaponState.READY, robot.rightWeaponEmitter.currentState);
    }

    [Fact]
    public void TheLaserSpendsItsEnergyAndFiresAgainOnlyWhenRecharged()
    {
        // The first laser entry is mounted on the right.
        PlayLevel(1, RightWeapon(() => PlayerWeaponData.getPlayerLaserData()[0]));
        LightLaserEmitter emitter = (LightLaserEmitter)RobotControl.instance.rightWeaponEmitter;
        TurnTowards(NearestEnemy().transform.position);

        Press("UIBtnWeaponLaser(Clone)");
        Assert.Equal(WeaponState.EMITTING, emitter.currentState);
        Engine.RunFrames(20);
        // Once the laser fires, energyTime must have moved below timeAlive.
        Assert.True(emitter.energyTime < emitter.timeAlive);
        // Firing for timeAlive seconds spends it all, so the laser reloads and its button is
        // disabled.
        Engine.RunFrames((int)(emitter.timeAlive / Time.deltaTime));
        Assert.Equal(WeaponState.RELOAD, emitter.currentState);
        Assert.False(Scenes.FindActive("UIBtnWeaponLaser(Clone)").GetComponent<UIButton>().isEnabled);
        Release("UIBtnWeaponLaser(Clone)");

        // Recharging must take no longer than 0.3 of timeAlive plus 5 frames. With timeAlive 5 and
        // a deltaTime of 0.02, that is 75 + 5 = 80 frames.
        Engine.RunFrames((int)(emitter.timeAlive * 0.3f / Time.deltaTime) + 5);
        Assert.Equal(WeaponState.READY, emitter.currentState);
        Press("btFire");
        // Holding fire does not start the laser at once, but it must be emitting within 150
        // frames.
        Assert.Equal(WeaponState.READY, emitter.currentState);
        Engine.RunFrames(150);
        Assert.Equal(WeaponState.EMITTING, emitter.currentState);
    }

    [Fact]
    public void TheLaserFiresAgainAfterTheLevelIsRestartedFromThePauseWhileItFired()
    {
        PlayLevel(1, RightWeapon(() => PlayerWeaponData.getPlayerLaserData()[0]));
        LightLaserEmitter emitter = (LightLaserEmitter)RobotControl.instance.rightWeaponEmitter;
        Press("UIBtnWeaponLaser(Clone)");
        Engine.RunFrames(10);
        Click("btnPause");
        // The laser button is released while the game is paused, and the level is then reset.
        Release("UIBtnWeaponLaser(Clone)");
        Click("btnReset");
        Engine.RunFrames(100);
        // After the reset, no laser object may be left in use, and the laser must fire again.
        Assert.Empty(emitter.laserCtrl.usingList);

        Press("UIBtnWeaponLaser(Clone)");
        Engine.RunFrames(10);
        Assert.Equal(WeaponState.EMITTING, emitter.currentState);
        Assert.NotEmpty(emitter.laserCtrl.usingList);
    }

    [Fact]
    public void FlyingRisesAndLandsAndTheButtonWaitsForItsCooldown()
    {
        PlayLevel(1);
        RobotControl robot = RobotControl.instance;
        UIButton fly = Scenes.FindActive("btFly").GetComponent<UIButton>();
        // The default robot on level 1 flies and has no dash button.
        Assert.Null(Scenes.FindActive("btFastMove"));

        Click("btFly");
        Assert.False(fly.isEnabled);
        Engine.RunFrames((int)(robot.jumpUpTime / Time.deltaTime));
        // After jumpUpTime seconds, the robot must be above 80% of its maximum jump height.
        Assert.True(robot.transform.position.y > robot.maxJumpHeight * 0.8f, "height " + robot.transform.position.y);
        // Waits up to 300 frames for landing; the fly button stays disabled on the ground until
        // flyCDTime has passed.
        int frames = 0;
        while (!robot.isOnGround && frames++ < 300) Engine.RunFrames(1);
        Assert.True(robot.isOnGround);
        Assert.False(fly.isEnabled);
        Engine.RunFrames((int)(robot.flyCDTime / Time.deltaTime));
        Assert.True(fly.isEnabled);
    }

    [Fact]
    public void ARobotThatCannotFlyDashesForwardInstead()
    {
        // Robot 3 is chosen in setup, and it has a dash button instead of a fly button.
        PlayLevel(1, () => GameData.setCurrentPlayerRobot(PlayerRobotData.getPlayerRobotData(3)));
        RobotControl robot = RobotControl.instance;
        Assert.Null(Scenes.FindActive("btFly"));
        Vector3 start = robot.transform.position;

        Click("btFastMove");
        Engine.RunFrames((int)(robot.fastMoveTime / Time.deltaTime));
        Assert.True(robot.transform.position.y > 1, "height " + robot.transform.position.y);
        // The forward distance must beat half the full dash. With walkSpeed 10, a ratio of 2 and 1
        // second, the full dash is 20 units and the threshold is 10.
        Assert.True(Vector3.Dot(robot.transform.position - start, robot.transform.forward) > robot.walkSpeed * robot.speedInFastMoveRatio * robot.fastMoveTime * 0.5f);
        Assert.False(Scenes.FindActive("btFastMove").GetComponent<UIButton>().isEnabled);
        // The dash waits on the same flyCDTime cooldown, plus 5 frames.
        Engine.RunFrames((int)(robot.flyCDTime / Time.deltaTime) + 5);
        Assert.True(Scenes.FindActive("btFastMove").GetComponent<UIButton>().isEnabled);
    }

    [Fact]
    public void EnemiesLeftOutOfRangeWalkAfterThePlayer()
    {
        PlayLevel(2, StrongPlayer);
        Transform robot = RobotControl.instance.transform;
        // A downward drag for 500 frames walks the player away, out of the nearest enemy's attack
        // range.
        Scenes.Drag(Scenes.FindActive("directionJoy"), new Vector2(0, -60));
        Engine.RunFrames(500);
        Release("directionJoy");
        float away = Vector3.Distance(NearestEnemy().transform.position, robot.position);
        Assert.True(away > NearestEnemy().maxAttackDistance, "away " + away);

        // Waits up to 500 frames, in steps of 10, for the nearest enemy to close in by 20 units.
        for (int f = 0; f < 500 && Vector3.Distance(NearestEnemy().transform.position, robot.position) > away - 20; f += 10) Engine.RunFrames(10);
        Assert.True(Vector3.Distance(NearestEnemy().transform.position, robot.position) < away - 20);
    }

    [Fact]
    public void AResetEnemyWalksAtFullSpeedAndEnemiesAttackOnlyFacingTheirTarget()
    {
        PlayLevel(2);
        // Slowed by a laser and killed before the slowdown ends, then reset.
        AIControl slowed = NearestEnemy();
        slowed.SendMessage("setRecudeAISpeedFromLaser", 50f);
        slowed.setDeath();
        Engine.RunFrames(150);
        // The dead enemy is reactivated and reset as a reused one, and its agent speed must be
        // back to its base walk speed.
        slowed.gameObject.SetActiveRecursively(true);
        slowed.enabled = true;
        slowed.reset();
        Engine.RunFrames(20);
        Assert.Equal(slowed.m_ai.walkSpeed, slowed.agent.speed);

        for (int f = 0; f < 500; f++)
        {
            Engine.RunFrames(1);
            // For 500 frames, each living enemy that is attacking must face its attack point
            // within 10 degrees.
            foreach (AIControl enemy in GameController.instance.aiCtrl.Where(a => !a.hasDeath && a.currentAttackState == AIAttackState.Attacking))
            {
                Vector3 target = enemy.attackPosition - enemy.head.position;
                // The height difference is dropped, so only the horizontal direction is compared.
                target.y = 0;
                Assert.InRange(Vector3.Angle(enemy.head.forward, target), 0f, 10f);
            }
        }
    }

    [Fact]
    public void EnemiesParkedForATimeTriggerJoinWhenTheirTimeComes()
    {
        PlayLevel(19, StrongPlayer);
        GameController game = GameController.instance;
        // Level 19 parks two enemies on time triggers, and they are inactive at the start.
        Assert.Equal(2, game.waitTriggerAiCtrl.Count);
        Assert.False(game.waitTriggerAiCtrl[0].gameObject.activeSelf);
        float firstTime = game.waitTriggerAiCtrl[0].triggerTime;
        AIControl first = game.waitTriggerAiCtrl[0];

        // Until a second before its trigger time, the first parked enemy must not have joined;
        // half a second after, it must be active among the enemies with one enemy still waiting.
        Fight(2000, () => game.gameTime > firstTime - 1);
        Assert.DoesNotContain(first, game.aiCtrl);
        Fight(200, () => game.gameTime > firstTime + 0.5f);
        Assert.Contains(first, game.aiCtrl);
        Assert.True(first.gameObject.activeSelf);
        Assert.Single(game.waitTriggerAiCtrl);
    }

    [Fact]
    public void WipeOutIsWonWhenEveryWaveIsDown()
    {
        PlayLevel(1);
        // One enemy is out at a time, out of three waves, and all three must be counted once the
        // level is over.
        Assert.Single(GameController.instance.aiCtrl);
        Assert.Equal(3, AILevelData.m_aiCount);
        FightUntilTheEnd(4000);
        Assert.Equal(3, GameController.instance.seaCount);
        Won();
    }

    [Fact]
    public void DefenseIsWonWhenTheEnemiesAreDownAndTheCoreRobotLives()
    {
        PlayLevel(3, StrongPlayer);
        FightUntilTheEnd(4000);
        // The defended robot must still be alive.
        Assert.False(GameController.instance.npcDefense.hasDeath);
        Won();
    }

    [Fact]
    public void SnipeIsWonWhenTheTargetDiesOnItsWay()
    {
        PlayLevel(8, StrongPlayer);
        FightUntilTheEnd(4000);
        Assert.False(GameController.instance.snipeControl.hasDisappear);
        Won();
    }

    [Fact]
    public void SnipeIsLostWhenTheTargetReachesTheEndOfItsPath()
    {
        PlayLevel(8, StrongPlayer);
        NPCSnipe target = GameController.instance.snipeControl;
        // Nobody fights; the loop just waits, up to 3000 frames, for the target to reach the end
        // of its path.
        for (int f = 0; f < 3000 && !GameController.instance.isSetComplete; f += 10) Engine.RunFrames(10);
        Engine.RunFrames(200);
        Assert.True(target.hasDisappear);
        Assert.False(GameController.instance.isSuccess);
        Alive(UIPlayFail.instance);
    }

    [Fact]
    public void BossIsWonWhenTheBossDiesAndItsWeaponsHitThePlayer()
    {
        PlayLevel(5);
        // A lowest shield below the maximum shows that the boss's weapons hit the player.
        Assert.True(FightUntilTheEnd(4000) < RobotControl.instance.maxShieldNum);
        Won();
        // its experience takes a first-grade player up two grades, each at its own need
        int left = LevelData.getLevelData(5).baseExperienceNum - LevelExperience.getLevelExperienceData(2).experienceNum - LevelExperience.getLevelExperienceData(3).experienceNum;
        Assert.Equal((3, left), (GameData.gradeNum, GameData.experienceNum));
    }

    [Fact]
    public void AReusedLockMissileLeavesItsEmitterAndADeadBossStaysDownUnderMoreHits()
    {
        PlayLevel(5);
        BossControl boss = GameController.instance.bossControl;
        BossMissileControl missiles = boss.weaponEmitterLock.bossWeaponControl;
        // Shoots once for each usable missile so that the pool is emptied, then resets the emitter
        // and shoots again.
        for (int i = missiles.useableList.Count; i > 0; i--) missiles.shoot(RobotControl.instance.leg);
        boss.weaponEmitterLock.reset();
        missiles.shoot(RobotControl.instance.leg);
        // The reused missile must start at its controller's position, within 0.01.
        Assert.True(Vector3.Distance(missiles.transform.position, missiles.usingList[0].transform.position) < 0.01f);

        // Two fatal hits, 30 frames apart, must give one death effect, and the boss must stay
        // unable to attack.
        boss.countDamage(1e9f, 1);
        Engine.RunFrames(30);
        boss.countDamage(1e9f, 1);
        Engine.RunFrames(30);
        Assert.Single(SingletonDontDestroy<SenceEffectControl>.Instance.bossDeathEffectControl.usingList);
        Assert.Equal(AIAttackState.CannotAttack, boss.currentAttackState);
    }
}
