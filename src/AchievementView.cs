/*
 * Fills a list with one AchievementCellView per achievement each time the panel is shown, and
 * destroys them all when it is hidden, so the rows match the manager's data at open time. A
 * coroutine adds the cells one per frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementView : TalroDorHelper
{
    public GameObject cellObject;
    public GameObject content;

    List<GameObject> cells = new List<GameObject>();

    void OnEnable()
    {
        // The old cells are destroyed before rebuilding, so reopening does not duplicate rows.
        DestoryAllCell();
        StartCoroutine(InitView());
    }

    void OnDisable()
    {
        StopCoroutine(InitView());
        DestoryAllCell();
    }

    private void Update()
    {
        
    }

    IEnumerator InitView()
    {
        Dictionary<AchievementType, AchievementItem> achievemenList = ZGameDataMgr._achievementMgr.GetAchievemenList();
        foreach (AchievementItem item in achievemenList.Values)
        {
            CreateCell(item);
            // Yielding here spreads instantiation over frames, at one cell per frame.
            yield return null;
        }
    }

    void CreateCell(AchievementItem item)
    {
        GameObject clone = GameObject.Instantiate(cellObject);
        clone.transform.localPosition = Vector3.zero;
        // Passing false keeps the prefab's local layout instead of converting its world position.
        clone.transform.SetParent(content.transform, false);
        clone.GetComponent<AchievementCellView>().info = item;
        cells.Add(clone);
    }

    void DestoryAllCell()
    {
        foreach (GameObject cell in cells)
        {
            GameObject.Destroy(cell);
        }
        cells.Clear();
    }

    public void Close()
    {
        soundManager.SoundUIQuit();
        gameObject.SetActive(false);
    }
}
