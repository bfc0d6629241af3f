using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks the CanvasScaler match axis once at start by comparing the screen aspect with the scaler's
/// reference aspect.
/// </summary>
public class AdapterHelper : MonoBehaviour
{

    public int value1 = 0;
    public int value2 = 1;
    // Use this for initialization
    void Start()
    {
        float width = (float)Screen.width;
        float height = (float)Screen.height;
        float realRatio = width / height;
        CanvasScaler canvasScaler = this.gameObject.GetComponent<CanvasScaler>();
        var suoyinRatio = canvasScaler.referenceResolution;
        float suoyinfRatio = suoyinRatio.x / suoyinRatio.y;
      
        // A 2400x1080 screen (2.22) against a 1920x1080 reference (1.78) takes value1; an equal or
        // narrower screen takes value2.
        if (realRatio > suoyinfRatio)
            canvasScaler.matchWidthOrHeight = value1;
        else
            canvasScaler.matchWidthOrHeight = value2;

    }

    // Update is called once per frame
    void Update()
    {

    }
}
