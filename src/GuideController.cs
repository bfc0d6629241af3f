/*
 * Runs a numbered tutorial of steps 0 to 25, alternating explanatory dialogues shown through
 * guideDialog with pointer actions driven through guide. DoGuide performs one step and, at
 * checkpoint steps, writes the step number to the player_guide_index key. DoNextGuide advances
 * guideIndex and runs a step only when it lies past the saved checkpoint. Any index outside 0 to
 * 25 marks the whole tutorial finished by setting player_guide to true, after which DoNextGuide
 * does nothing.
 */
using Tapjoy;
using UnityEngine;

public class GuideController : TalroDorHelper
{
    public GameObject guide;
    public GameObject guideDialog;

    /// <summary>
    /// The current step; DoGuide sets it and DoNextGuide increments it even when the step is then
    /// skipped.
    /// </summary>
    public int guideIndex;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Dialogue steps 0, 1, 2, 4, 5, 9, 14, 15, 24 and 25 pass content numbers 0 to 9 in that
    /// order. Steps 0, 3, 6 to 8, 10 to 13, 16 to 19 and 21 to 23 save nothing, so DoNextGuide will
    /// replay them unless a later checkpoint covers them.
    /// </summary>
    public void DoGuide(int index)
    {
        guideIndex = index;

        if (index == 0)
        {
            // 欢迎语
            guideDialog.SetActive(true);
            guideDialog.GetComponent<GuideDialogue>().initContent(0);
        }
        else if (index == 1)
        {
            // 矿石仓语 
            UserDefault.getInstance().setIntegerForKey("player_guide_index", 1);
            guideDialog.SetActive(true);
            guideDialog.GetComponent<GuideDialogue>().initContent(1);
        }
        else if (index == 2)
        {
            // 配送矿石的电梯
            UserDefault.getInstance().setIntegerForKey("player_guide_index", 2);
            guideDialog.SetActive(true);
            guideDialog.GetComponent<GuideDialogue>().initContent(2);
        }
        else if (index == 3)
        {
            // 开始挖矿
            guide.SetActive(true);
            // Shows the guide pointer, which stays active through the following action steps until
            // a later step hides it.
            guide.GetComponent<Guide>().DoMinerWork();
        }
        else if (index == 4)
        {
            // 额外挖矿奖励
            guide.SetActive(false);
            // Hides the pointer and ends its action before the next dialogue opens, then records
            // step 4 last.
            guide.GetComponent<Guide>().MinerWorkComplete();
            guideDialog.SetActive(true);
            guideDialog.GetComponent<GuideDialogue>().initContent(3);

            UserDefault.getInstance().setIntegerForKey("player_guide_index", 4);
        }
        else if (index == 5)
        {
            // 升级点
            guideDialog.SetActive(true);
            guideDialog.GetComponent<GuideDialogue>().initContent(4);

            UserDefault.getInstance().setIntegerForKey("player_guide_index", 5);
        }
        else if (index == 6)
        {
            // 开升级
            guide.SetActive(true);
            guide.GetComponent<Guide>().DoOpenUpgrade();
        }
        else if (index == 7)
        {
            // 升级
            guide.GetComponent<Guide>().DoUpgrade();
        }
        else if (index == 8)
        {
            // 关升级
            guide.GetComponent<Guide>().DoCloseUpgrade();
        }
        else if (index == 9)
        {
            // 升级提示
            guide.SetActive(false);
            guide.GetComponent<Guide>().UpgradeComplete();
            guideDialog.SetActive(true);
            guideDialog.GetComponent<GuideDialogue>().initContent(5);

            UserDefault.getInstance().setIntegerForKey("player_guide_index", 9);
        }
        else if (index == 10)
        {
            // 开矿井工头
            guide.SetActive(true);
            // Steps 10 to 13, 16 to 19 and 20 to 23 run the same hire, assign and close calls;
            // only the opening call differs per manager panel.
            guide.GetComponent<Guide>().DoOpenShaftManagers();
        }
        else if (index == 11)
        {
            // 雇佣工头
            guide.GetComponent<Guide>().DoHireManager();
        }
        else if (index == 12)
        {
            // 分配工头
            guide.GetComponent<Guide>().DoAssignManager();
        }
        else if (index == 13)
        {
            // 关闭矿井工头门
            guide.GetComponent<Guide>().DoCloseManagers();
        }
        else if (index == 14)
        {
            // 工头提示
            guide.SetActive(false);
            guide.GetComponent<Guide>().ManagersComplete();
            guideDialog.SetActive(true);
            guideDialog.GetComponent<GuideDialogue>().initContent(6);

            UserDefault.getInstance().setIntegerForKey("player_guide_index", 14);
        }
        else if (index == 15)
        {
            // 电梯工头引导
            guideDialog.SetActive(true);
            guideDialog.GetComponent<GuideDialogue>().initContent(7);

            UserDefault.getInstance().setIntegerForKey("player_guide_index", 15);
        }
        else if (index == 16)
        {
            // 开电梯工头
            guide.SetActive(true);
            guide.GetComponent<Guide>().DoOpenElevatoManagers();
        }
        else if (index == 17)
        {
            // 雇佣工头
            guide.GetComponent<Guide>().DoHireManager();
        }
        else if (index == 18)
        {
            // 分配工头
            guide.GetComponent<Guide>().DoAssignManager();
        }
        else if (index == 19)
        {
            // 关闭工头门
            guide.GetComponent<Guide>().DoCloseManagers();
        }
        else if (index == 20)
        {
            // 开仓库工头
            UserDefault.getInstance().setIntegerForKey("player_guide_index", 20);
            // Step 20 is the only action step that records a checkpoint, so the warehouse manager
            // sequence is not replayed after it.
            guide.SetActive(true);
            guide.GetComponent<Guide>().DoOpenWarehouseManagers();
        }
        else if (index == 21)
        {
            // 雇佣工头
            guide.GetComponent<Guide>().DoHireManager();
        }
        else if (index == 22)
        {
            // 分配工头
            guide.GetComponent<Guide>().DoAssignManager();
        }
        else if (index == 23)
        {
            // 关闭工头门
            guide.GetComponent<Guide>().DoCloseManagers();
        }
        else if (index == 24)
        {
            // 工头提示
            guide.SetActive(false);
            guide.GetComponent<Guide>().ManagersComplete();
            guideDialog.SetActive(true);
            guideDialog.GetComponent<GuideDialogue>().initContent(8);

            UserDefault.getInstance().setIntegerForKey("player_guide_index", 24);
        } 
        else if (index == 25)
        {
            // 指定矿洞不同,采矿速度不同提示
            guideDialog.SetActive(true);
            guideDialog.GetComponent<GuideDialogue>().initContent(9);
            UserDefault.getInstance().setIntegerForKey("player_guide_index", 25);
        }else
        {
            // Reached for indices above 25 and for negative ones; this flag stops all further
            // DoNextGuide calls.
            UserDefault.getInstance().setBoolForKey("player_guide", true);
        }
    }

    public void DoNextGuide()
    {
        if (!UserDefault.getInstance().getBoolForKey("player_guide", false))
        {
            guideIndex++;
            int savedIndex = UserDefault.getInstance().getIntegerForKey("player_guide_index", 0);
            // Skips steps passed in an earlier session; e.g. with checkpoint 9, guideIndex 8
            // becomes 9, which is not greater, so nothing runs, while the next call reaches 10 and
            // runs it.
            if (guideIndex > savedIndex)
            {
                DoGuide(guideIndex);
            }
        }
    }
}
