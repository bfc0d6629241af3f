/*
 * A tutorial text bubble. initContent shows the localized text for keys[index], or hides the
 * bubble once the index passes the last key. Releasing a press on it hides it and asks
 * guideController for the next step.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GuideDialogue : TalroDorHelper, IPointerDownHandler, IPointerUpHandler
{
    public Text content;
    public string[] keys;

    int index = 0;
    // Use this for initialization
    void Start()
    {

    }

    public void initContent(int _index = 0)
    {
        index = _index;

        if (index < keys.Length)
        {
            content.text = ConfigFileMgr.GetContentByKey(keys[index]);
        }
        else
        {
            this.gameObject.SetActive(false);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.gameObject.SetActive(false);
        guideController.DoNextGuide();
    }

    /// <summary>
    /// Left empty, but Unity sends pointer-up only to objects that also handle pointer-down.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
    }
}
