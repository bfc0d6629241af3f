using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Moves each child toward the target one after another, then puts it back where it started.
/// </summary>
public class MoveManager : MonoBehaviour
{



    private Vector2 reslutPos = Vector2.zero;
    public Transform target;
    private bool moving;
    private void Start()
    {
        StartCoroutine(Wait());
    }
    IEnumerator Wait()
    {
        // The conversion runs one frame after Start; reslutPos is zero until then.
        yield return null;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(transform.parent.GetComponent<RectTransform>(), Camera.main.WorldToScreenPoint(target.position), Camera.main, out reslutPos);
    }
    public void StartMove()
    {
        gameObject.GetComponent<Animator>().Play("play");
        // moving blocks a second Move while one is running, but the Animator still replays on every
        // call.
        if (!moving)
        {
            moving = true;
            StartCoroutine(Move());
        }
    }
    IEnumerator Move()
    {
        yield return new WaitForSeconds(0.8f);
        foreach (Transform child in transform)
        {
            Vector3 pos = child.localPosition;
            child.DOLocalMove(reslutPos, 0.4f).OnComplete(
                () =>
                {
                    child.localPosition = pos;
                }
                );
            // Example with 5 children: the last one starts at 0.8 + 4 × 0.12 = 1.28 s, and moving
            // clears at 1.6 s.
            yield return new WaitForSeconds(0.12f);
        }
        yield return new WaitForSeconds(0.2f);
        moving = false;
    }
}
