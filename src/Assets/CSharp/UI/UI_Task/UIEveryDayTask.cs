/*
 * Shows three daily tasks from TaskControl: description, progress capped at the target, and a
 * reward button. The button is enabled only when the task is over (state 1) and its reward not yet
 * taken (state 0). A taken reward shows "CLEAR" and hides the money icon. Clicking an enabled
 * reward claims it by 1-based number, refreshes task state and player info, and redraws.
 */
using UnityEngine;
/// <summary>
/// 成就奖励界面控件
/// </summary>
public class UIEveryDayTask : MonoBehaviour {
    //关闭按钮脚本
    public UIButton btnExit;
    public static bool hasTaskOver;
    public UIButton[] btnTaskReward;
    public UILabel[] taskInfo;
    public UILabel[] taskRecords;

    public static UIEveryDayTask instance;
    private static int MAXLABLEINFOLENGTH = 52;
    /// <summary>
    /// btnTaskReward, taskInfo, taskRecords and TaskControl's tables must each hold at least this
    /// many entries.
    /// </summary>
    private  int length = 3;
    void Awake()
    {

        instance = this; 
        UIEventListener.Get(btnExit.gameObject).onClick += OnClickExit;
        UIEventListener.Get(btnExit.gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;

        for (int i = 0; i < length;i++ )
        {
            UIEventListener.Get(btnTaskReward[i].gameObject).onClick +=OnClickTaskReward;
            UIEventListener.Get(btnTaskReward[i].gameObject).onClick += SingletonDontDestroy<PlaySoundControl>.Instance.OnButtonPlaySound;
        }
        init();
    }
    private void init()
    {
        
        string str;
        for (int i = 0; i < length;i++ )
        {
            UILabel label = btnTaskReward[i].transform.GetComponentInChildren<UILabel>();
            Transform obj = btnTaskReward[i].transform.FindChild("moneyType");
            str = TaskControl.tasks[i].taskInfo;
            taskInfo[i].text = str;

            int tempLength = TaskControl.currentTaskRecord[i];

            // Progress never reads past the target: record 7 with target 5 shows "5/5".
            tempLength = tempLength > TaskControl.tasks[i].taskNum ? TaskControl.tasks[i].taskNum : tempLength;

            str =string.Empty + tempLength + "/" + TaskControl.tasks[i].taskNum;
            str = PublicTools.completionStringCenter(str,6);
            taskRecords[i].text = str;

            // An unfinished task also shows its reward amount and icon, but its button stays
            // disabled.
            if (TaskControl.currentOverTaskState[i] == 1)
            {
                    if (TaskControl.currentGetTaskState[i] == 0)
                    {
                        btnTaskReward[i].isEnabled = true;
                       str = "  " + TaskControl.tasks[i].taskReward;
                       str = PublicTools.completionStringCenter(str, 5);
                        obj.gameObject.SetActiveRecursively(true);
                    }
                    else
                    {
                        btnTaskReward[i].isEnabled = false;
                        str = "CLEAR";
                        obj.gameObject.SetActiveRecursively(false);
                    }
            }
            else
            {
                btnTaskReward[i].isEnabled = false;
                str = "  " + TaskControl.tasks[i].taskReward;
                str = PublicTools.completionStringCenter(str,5);
                obj.gameObject.SetActiveRecursively(true);
            } 
            if (null != label)
            {
                label.text = str;
            }

           
        }
    }
    void OnDestroy()
    {
        instance = null;
    }
    void OnClickTaskReward(GameObject button)
    {
        for (int i = 0; i < length; i++)
        {
            // Buttons are matched by GameObject; the claim uses i + 1, so the first button claims
            // task 1.
            if (button.gameObject == btnTaskReward[i].gameObject)
            {
                //领奖励

                TaskControl.setGetReward(i + 1);
                TaskControl.lookOverTaskState();
                UIPlayerInfo.instance.init();
                init();
            }
        }
    }
    void OnClickExit(GameObject button)
    {
        Destroy(gameObject);
        // Passes true, unlike the chapter panel's false, when reopening the chapter-change panel.
        UIChangeLevel.instance.enableUIChangeLevel(true);
    }
}
