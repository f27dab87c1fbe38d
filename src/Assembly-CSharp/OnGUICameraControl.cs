/*
 * Keeps 3D objects drawn by thisCamera lined up on screen with 2D widgets drawn by uiCamera. Each
 * alignment projects a widget to screen space through uiCamera and projects the target through
 * thisCamera to keep its depth. It then copies the widget's x (and sometimes y) onto the target
 * and converts back to world space. initGridWeapon aligns the three weapon grids and their
 * children with the weapon list, then turns on Update, which re-aligns the active grid's x every
 * frame. setCurrentGridPosition chooses which grid is active and shown, and the remaining methods
 * show or hide overlay objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class OnGUICameraControl : SingletonDontDestroy<OnGUICameraControl> {
	public Transform uiRoot;
	
	public Transform leftPosition;
	
	public Transform rightPosition;
	
	public Transform topPosition;
	
	public Transform gridGunPosition;
	
	public Transform gridLaserPositon;
	
	public Transform gridMissilePosition;
	
	public Transform weaponEquipmentPosition;
	
	public Transform currentRobotPostion;
	/// <summary>
	/// Set only by setCurrentGridPosition. It stays null for NULLEmitter, and then Update moves
	/// nothing.
	/// </summary>
	[HideInInspector]
	public Transform currentGirdPosition;
	
	private Vector3 tempPosition;
	
	public List<Transform> girdGunChilds = new List<Transform>();
	
	public List<Transform> girdLaserChilds = new List<Transform>();
	
	public List<Transform> girdMissileChilds = new List<Transform>();
	
	private float gridInterval = 10;
	
	public GameObject hideUpbox_01;
	
	public GameObject hideUpboxBig;
	
	public GameObject weaponArrow;
	
	/// <summary>
	/// Start multiplies uiRoot's scale by this factor, so a uiRoot scale of 0.5 gives this object a
	/// scale of 120.
	/// </summary>
	private float sizeProportion = 240;
	
	public Camera uiCamera;
	
	public Camera thisCamera;
	/// <summary>
	/// Gates the per-frame alignment in Update. It becomes true at the end of initGridWeapon even
	/// when UIWeaponsShow.instance is absent.
	/// </summary>
	[HideInInspector]
	public bool isStartUpdate = false;
	
	
	public void initGridWeapon(){
		isStartUpdate = false;
		
		if(UIWeaponsShow.instance){
			//table
			//gun
			Vector3 globalVector = uiCamera.WorldToScreenPoint(UIWeaponsShow.instance.scrollView.transform.position);
			Vector3 localVector = thisCamera.WorldToScreenPoint(gridGunPosition.position);
			localVector.x = globalVector.x;
			gridGunPosition.position = thisCamera.ScreenToWorldPoint(localVector);
			//laser
			globalVector = uiCamera.WorldToScreenPoint(UIWeaponsShow.instance.scrollView.transform.position);
			localVector = thisCamera.WorldToScreenPoint(gridLaserPositon.position);
			localVector.x = globalVector.x;
			gridLaserPositon.position = thisCamera.ScreenToWorldPoint(localVector);
			//missile
			globalVector = uiCamera.WorldToScreenPoint(UIWeaponsShow.instance.scrollView.transform.position);
			localVector = thisCamera.WorldToScreenPoint(gridMissilePosition.position);
			localVector.x = globalVector.x;
			gridMissilePosition.position = thisCamera.ScreenToWorldPoint(localVector);
			
			//children
			//gun
			for(int i=0; i<girdGunChilds.Count; i++){
				Vector3 globalPosition = uiCamera.WorldToScreenPoint(UIWeaponsShow.instance.btnGunWeapons[i].transform.position);
				Vector3 localPosition = thisCamera.WorldToScreenPoint(girdGunChilds[i].position);
				localPosition.x = globalPosition.x;
				localPosition.y = globalPosition.y;
				girdGunChilds[i].position = thisCamera.ScreenToWorldPoint(localPosition) + new Vector3(1,0,0);
			}
			//laser
			for(int i=0; i<girdLaserChilds.Count; i++){
				Vector3 globalPosition = uiCamera.WorldToScreenPoint(UIWeaponsShow.instance.btnLaserWeapons[i].transform.position);
				Vector3 localPosition = thisCamera.WorldToScreenPoint(girdLaserChilds[i].position);
				localPosition.x = globalPosition.x;
				localPosition.y = globalPosition.y;
				girdLaserChilds[i].position = thisCamera.ScreenToWorldPoint(localPosition) + new Vector3(1,0,0);
			}
			//missile
			for(int i=0; i<girdMissileChilds.Count; i++){
				Vector3 globalPosition = uiCamera.WorldToScreenPoint(UIWeaponsShow.instance.btnMissileWeapons[i].transform.position);
				Vector3 localPosition = thisCamera.WorldToScreenPoint(girdMissileChilds[i].position);
				localPosition.x = globalPosition.x;
				localPosition.y = globalPosition.y;
				girdMissileChilds[i].position = thisCamera.ScreenToWorldPoint(localPosition);
			}
		}
		isStartUpdate = true;
		
	}
	
	/// <summary>
	/// Assumes UIRobotHouse.instance exists. The left, right and top anchors each take the full
	/// screen x and y of their matching button while keeping their own depth.
	/// </summary>
	public void setRobotHouseWeapon(){
		//left
		Vector3 globalVector = uiCamera.WorldToScreenPoint(UIRobotHouse.instance.btnWeaponLeft.transform.position);
		Vector3 localVector = thisCamera.WorldToScreenPoint(leftPosition.position);
		localVector.x = globalVector.x;
		localVector.y = globalVector.y;
		leftPosition.position = thisCamera.ScreenToWorldPoint(localVector);
		//right
		globalVector = uiCamera.WorldToScreenPoint(UIRobotHouse.instance.btnWeaponRight.transform.position);
		localVector = thisCamera.WorldToScreenPoint(rightPosition.position);
		localVector.x = globalVector.x;
		localVector.y = globalVector.y;
		rightPosition.position = thisCamera.ScreenToWorldPoint(localVector);
		//top
		globalVector = uiCamera.WorldToScreenPoint(UIRobotHouse.instance.btnWeaponTop.transform.position);
		localVector = thisCamera.WorldToScreenPoint(topPosition.position);
		localVector.x = globalVector.x;
		localVector.y = globalVector.y;
		topPosition.position = thisCamera.ScreenToWorldPoint(localVector);
	}
	
	/// <summary>
	/// Assumes UIWeaponsShow.instance exists and centres the equipment anchor on weaponCenter's
	/// screen point.
	/// </summary>
	public void setRobotWeaponUpgrade(){
		Vector3 globalVector = uiCamera.WorldToScreenPoint(UIWeaponsShow.instance.weaponCenter.position);
		Vector3 localVector = thisCamera.WorldToScreenPoint(weaponEquipmentPosition.position);
		localVector.x = globalVector.x;
		localVector.y = globalVector.y;
		weaponEquipmentPosition.position = thisCamera.ScreenToWorldPoint(localVector);
	}
	
	/// <summary>
	/// Assumes UIRobotsShow.instance exists and centres the robot anchor on robotCenter's screen
	/// point.
	/// </summary>
	public void setRobotUpgrade(){
		Vector3 globalVector = uiCamera.WorldToScreenPoint(UIRobotsShow.instance.robotCenter.position);
		Vector3 localVector = thisCamera.WorldToScreenPoint(currentRobotPostion.position);
		localVector.x = globalVector.x;
		localVector.y = globalVector.y;
		currentRobotPostion.position = thisCamera.ScreenToWorldPoint(localVector);
	}
	
	/// <summary>
	/// Has the same effect as HideHideUpboxSmall.
	/// </summary>
	public void setCloseRobotWeaponUpgrade(){
		hideUpbox_01.gameObject.SetActiveRecursively(false);
	}
	
	// Use this for initialization
	void Start () {
		// Scales this object by sizeProportion times uiRoot's per-axis scale.
		transform.localScale = new Vector3(sizeProportion * uiRoot.localScale.x, sizeProportion * uiRoot.localScale.y, sizeProportion * uiRoot.localScale.z);
		// Starts with all three grids hidden and no current grid, so Update has nothing to move.
		setCurrentGridPosition(WeaponEmitterType.NULLEmitter);
		hideUpbox_01.gameObject.SetActiveRecursively(false);
		hideUpboxBig.gameObject.SetActiveRecursively(false);
		
	}
	
	/// <summary>
	/// Hides the overlays, the grids and the arrow, but leaves currentGirdPosition and
	/// isStartUpdate as they were. Update can therefore keep moving a hidden grid.
	/// </summary>
	public void init(){
		hideUpbox_01.gameObject.SetActiveRecursively(false);
		hideUpboxBig.gameObject.SetActiveRecursively(false);	
		gridGunPosition.gameObject.SetActiveRecursively(false);
		gridLaserPositon.gameObject.SetActiveRecursively(false);
		gridMissilePosition.gameObject.SetActiveRecursively(false);
		weaponArrow.gameObject.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
		//table wobble
		if(isStartUpdate){
			// Unity's object test is false for null or destroyed objects, so this also skips the
			// step once the weapon UI is gone.
			if(currentGirdPosition && UIWeaponsShow.instance){
				Vector3 globalVector = uiCamera.WorldToScreenPoint(UIWeaponsShow.instance.scrollView.transform.position);
				Vector3 localVector = thisCamera.WorldToScreenPoint(currentGirdPosition.position);
				localVector.x = globalVector.x;
				currentGirdPosition.position = thisCamera.ScreenToWorldPoint(localVector);
			}
		}
	}
	
	/// <summary>
	/// Clearing the field first means NULLEmitter, or any value not listed, leaves no current grid.
	/// Each listed emitter shows exactly one grid and hides the other two.
	/// </summary>
	public void setCurrentGridPosition(WeaponEmitterType weaponEmitterType){
		currentGirdPosition = null;
		switch(weaponEmitterType){
			case WeaponEmitterType.GunEmitter:
				currentGirdPosition = gridGunPosition;
				gridGunPosition.gameObject.SetActiveRecursively(true);
				gridLaserPositon.gameObject.SetActiveRecursively(false);
				gridMissilePosition.gameObject.SetActiveRecursively(false);
			break;
			case WeaponEmitterType.LaserEmitter:
				currentGirdPosition = gridLaserPositon;
				gridGunPosition.gameObject.SetActiveRecursively(false);
				gridLaserPositon.gameObject.SetActiveRecursively(true);
				gridMissilePosition.gameObject.SetActiveRecursively(false);
			break;
			case WeaponEmitterType.MissileEmitter:
				currentGirdPosition = gridMissilePosition;
				gridGunPosition.gameObject.SetActiveRecursively(false);
				gridLaserPositon.gameObject.SetActiveRecursively(false);
				gridMissilePosition.gameObject.SetActiveRecursively(true);
			break;
			case WeaponEmitterType.NULLEmitter:
				gridGunPosition.gameObject.SetActiveRecursively(false);
				gridLaserPositon.gameObject.SetActiveRecursively(false);
				gridMissilePosition.gameObject.SetActiveRecursively(false);
			break;
		}
	}
	
	//hide up box show or hide
	public void OpenHideUpboxBig(){
		hideUpboxBig.gameObject.SetActiveRecursively(true);
	}
	public void HideHideUpboxBig(){
		hideUpboxBig.gameObject.SetActiveRecursively(false);
	}
	
	public void OpenHideUpboxSmall(){
		hideUpbox_01.gameObject.SetActiveRecursively(true);
	}
	public void HideHideUpboxSmall(){
		hideUpbox_01.gameObject.SetActiveRecursively(false);
	}
	public void OpenHideWeaponArrow(){
		weaponArrow.gameObject.SetActiveRecursively(true);
	}
	public void HideHideWeaponArrow(){
		weaponArrow.gameObject.SetActiveRecursively(false);
	}
}
