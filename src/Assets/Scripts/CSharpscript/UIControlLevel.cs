/*
 * Creates and tracks the game's UI panels, which are all children of this object. Awake publishes
 * this object as the static instance and OnDestroy clears it, so other scripts reach the create
 * methods through that field. Each create method opens a panel only when that panel's static
 * instance is null. It then asks the persistent NewGameObject singleton to build the panel and
 * parents it under this transform. Full-screen screens first call DestroyUpBox to remove pop-ups,
 * while upgrade and overlay panels stack on top of what is open. enableUI turns input back on for
 * whichever screens are still alive.
 */
using UnityEngine;

public class UIControlLevel : MonoBehaviour {
			
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so it is null before this object wakes and after it
	/// is destroyed.
	/// </summary>
	public static UIControlLevel instance ;
	
	/// <summary>
	/// Public static texts for the insufficient grade, gold and diamond prompts, readable and
	/// changeable without an instance.
	/// </summary>
	public static string strGradeInfo = "not enough grade";
	public static string strGoldInfo = "not enough gold";
	public static string strDiamond ="not enough diamond";
	
	/// <summary>
	/// May be left unassigned; both toggles test it before use.
	/// </summary>
	public GameObject houseSence;

	void Awake()
	{
		instance = this;
		
	}

	void OnDestroy()
	{
		instance = null;
	}

	public void closeHouseSence()
	{	
		// Unity's object test is false for an unassigned or destroyed object, and the active check
		// makes a repeated close do nothing.
		if(houseSence && houseSence.active)	
			houseSence.SetActiveRecursively(false);
	}
	public void openHouseSence()
	{
		if(houseSence && houseSence.active == false)	
			houseSence.SetActiveRecursively(true);
	}
		
	public void createMain()
	{	
		// Pop-ups are torn down before the main screen is checked, so switching here never leaves
		// settings, shop, chapter and similar boxes on top.
		DestroyUpBox();
		if(UIMain.instance == null)
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUIMain();
        	// Assigning the parent keeps the world scale, so the local scale is reset to one to
        	// make the panel take the scale of this UI root.
        	obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;
			
        }
			
	}
	
	public void createChangeLevel()
	{
		DestroyUpBox();
		if(UIChangeLevel.instance == null)
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUIChangeLevel();
        	obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;
        }
	}
	
	public void createRobotHouse()
	{
		DestroyUpBox();
		if(UIRobotHouse.instance == null)
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUIRobotHouse();
        	obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;

        }
			
	}
	public void createRobotsShow()
	{
		DestroyUpBox();
		if(UIRobotsShow.instance == null)
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUIRobotShow();
        	obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;
        }
			
	}
	public void createWeaponsShow()
	{
		DestroyUpBox();
		if(UIWeaponsShow.instance == null)
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUIWeaponsShow();
        	obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;
        }
	}	
	public void createSpecialEquipsShow()
	{
		DestroyUpBox();
		if(UISpecialEquipsShow.instance == null)
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUISpecialEquipsShow();
        	obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;

        }
	}

	/// <summary>
	/// Opens on top of the equipment list without DestroyUpBox, and skips the parenting when the
	/// factory returns null.
	/// </summary>
	public void createSpecialEquipUpgrade()
	{
		if(null == UISpecialEquipUpgrade.instance)
		{
			GameObject obj = SingletonDontDestroy<NewGameObject>.Instance.createUISpecialEquipUpgrade();
			if( null != obj )
			{
				obj.transform.parent = transform;
				obj.transform.localScale = Vector3.one;
			}
		}
		
	}
	
	/// <summary>
	/// Like the other upgrade panels, it opens without DestroyUpBox, so the show screen underneath
	/// stays in place.
	/// </summary>
	public void createWeaponUpgrade()
	{
		if(UIWeaponUpgrade.instance == null)
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUIWeaponUpgrade();
        	obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;

        }
	}
	
	/// <summary>
	/// Only reparents; the local scale is left as the reparenting produced it.
	/// </summary>
	public void createLevelStart()
	{
		if(UILevelStart.instance==null)
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUILevelStart();
        	obj.transform.parent=transform;
		}
	}
	
	/// <summary>
	/// When the chapter panel is already open, it is reused: the static chapter number is replaced
	/// and init() redraws it, and nothing new is created.
	/// </summary>
	public void createLevelChapter(int nChapter)
	{
		if(UILevelChapter.instance != null)
		{
			UILevelChapter.nChapter=nChapter;
			UILevelChapter.instance.init();
		}
		else
		{
			// Set before the factory call so the chapter number is already in place when the new
			// panel starts up.
			UILevelChapter.nChapter = nChapter;
			GameObject obj = SingletonDontDestroy<NewGameObject>.Instance.createUILevelChapter();
        	obj.transform.parent = transform;
			obj.transform.localScale = Vector3.one;
		}
	
	}
	
	public void createShop()
	{
		if(UIShop.instance==null)
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUIShop();
        	obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;
		}
	}
	
	public void createPurchaseGold()
	{
		if(null == UIPurchaseGold.instance )
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUIPurchaseGold();
        	obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;
		}
	}
	
	public void createSetting()
	{
		if(UISetting.instance==null)
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUISetting();
        	obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;
		}
		
	}
	
	public void createChapterReward()
	{
		if(UIChapterReward.instance == null)
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUIChapterReward();
        	obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;
		}
	}
	
	public void createEveryDayTask()
	{
		if(UIEveryDayTask.instance == null)
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUIEveryDayTask();
        	obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;
        }
	}
	
	public void createSevenDayLoad()
	{
		if(UISevenDayLoad.instance == null)
		{
			GameObject obj = SingletonDontDestroy<NewGameObject>.Instance.createUISevenDayLoad();
        	obj.transform.parent = transform;
			obj.transform.localScale = Vector3.one;
		}
	}
	
	public void createSalesPromotion()
	{
		if(null == UISalesPromotion.Instance)
		{
			GameObject obj = SingletonDontDestroy<NewGameObject>.Instance.createUISalesPromotion();
        	obj.transform.parent = transform;
			obj.transform.localScale = Vector3.one;
		}
	}
	public void createRobotUpgrade()
	{
		if(UIRobotUpgrade.instance==null)
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUIRobotUpgrade();
        	obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;
		}
	}

	public void createLoading()
	{
		if(UILoading.instance == null)
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUILoading();
        	obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;
		}
	}

	public void createPromptInfo()
	{
		if(UIPromptInfo.instance==null)
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUIPromptInfo();
			obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;
		}
	}
	
	public void createPlay()
	{
		if(null == UIPlay.instance)
		{
			GameObject obj = SingletonDontDestroy<NewGameObject>.Instance.createUIPlay();
        	obj.transform.parent = transform;
		}
	}
	
	public void createPlayPause()
	{
		// Pause is refused while a fail or success panel is open, so it can never stack over a
		// result screen.
		if( null == UIPlayPause.instance && null == UIPlayFail.instance && null == UIPlaySuccess.instance )
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUIPlayPause();
			obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;
		}
	}
	public void createPlayFail()
	{
		if(null == UIPlayFail.instance)
		{
            GameObject obj = SingletonDontDestroy<NewGameObject>.Instance.createUIPlayFail();
        	obj.transform.parent = transform;
			obj.transform.localScale = Vector3.one;
		}
	}
	public void createPlaySuccess()
	{
		if(null == UIPlaySuccess.instance)
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUIPlaySuccess();
			obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;
		}
	}
	
	public void createExit()
	{
		// The first log runs on every call and the second only when a panel was actually built.
		Debug.Log("createExitFront");
		if(null == UIExit.instance )
		{
			GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUIExit();
        	obj.transform.parent=transform;
			obj.transform.localScale=Vector3.one;
			Debug.Log("createExit");
		}
	}
	
	public void createRate()
	{
		if( null == UIRate.Instance )
		{
			GameObject obj = SingletonDontDestroy<NewGameObject>.Instance.createUIRate();
        	obj.transform.parent = transform;
			obj.transform.localScale = Vector3.one;
		}
	}
	
	public void createCredits()
	{
		if(null == UICredits.Instance)
	    {
	        GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUICredits();
	        obj.transform.parent=transform;
		    obj.transform.localScale=Vector3.one;
		}
	}
	
	public void createSalePush()
	{
		if(null == UISalePush.Instance)
	    {
	        GameObject obj=SingletonDontDestroy<NewGameObject>.Instance.createUISalePush();
	        obj.transform.parent=transform;
		    // Unlike its siblings, this panel is also moved to this object's origin.
		    obj.transform.localPosition= Vector3.zero;
		    obj.transform.localScale=Vector3.one;
		}		
	}
	
	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so a panel removed here still counts
	/// as open for any instance check made later in the same frame.
	/// </summary>
	private void DestroyUpBox()
	{
		if (UISetting.instance)
			Destroy(UISetting.instance.gameObject);
		if (UIShop.instance)
			Destroy(UIShop.instance.gameObject);
		if (UILevelChapter.instance)
			Destroy(UILevelChapter.instance.gameObject);
		if (UILevelStart.instance)
			Destroy(UILevelStart.instance.gameObject);
		if (UIChapterReward.instance)
			Destroy(UIChapterReward.instance.gameObject);
		if (UISevenDayLoad.instance)
			Destroy(UISevenDayLoad.instance.gameObject);
		if (UIEveryDayTask.instance)
			Destroy(UIEveryDayTask.instance.gameObject);
		if (UIRobotUpgrade.instance)
			Destroy(UIRobotUpgrade.instance.gameObject);
		if (UIPromptInfo.instance)
			Destroy(UIPromptInfo.instance.gameObject);
	}
	
	/// <summary>
	/// Re-enables input on the screens that are still open. Each show list is enabled only while
	/// its upgrade panel is closed. For weapons, an open upgrade panel is enabled instead of the
	/// list, while an open robot or special-equipment upgrade leaves its list untouched.
	/// </summary>
	public void enableUI()
	{
		if(UIMain.instance)
		{
			UIMain.instance.enableUI();
		}
		
		if(UIRobotHouse.instance)
		{
			UIRobotHouse.instance.enableUI();
		}
		
		if(null == UIRobotUpgrade.instance && UIRobotsShow.instance)
		{
			UIRobotsShow.instance.enableUI();
		}
		
		if(null == UIWeaponUpgrade.instance)
		{
			if(UIWeaponsShow.instance)
			{
				UIWeaponsShow.instance.enableUI();
			}
		}
		else
		{
			UIWeaponUpgrade.instance.enableUI();
		}
		
		if( null == UISpecialEquipUpgrade.instance && UISpecialEquipsShow.instance )
		{
			UISpecialEquipsShow.instance.enableUI();
		}
		
		if(UIChangeLevel.instance)
		{
			// The change-level screen uses its own toggle method, so it is switched on with an
			// explicit true.
			UIChangeLevel.instance.enableUIChangeLevel(true);
		}
	}
	
}
