/*
 * Once at start, sets the CanvasScaler's width/height match on the same object by comparing the
 * screen's aspect ratio with the scaler's reference resolution.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdapterHelper : MonoBehaviour
{

    public int value1 = 0;
    public int value2 = 1;
    // Use this for initialization
    void Start()
    {
        float width = Screen.width;
        float height = Screen.height;
        float realRatio = width / height;
        CanvasScaler canvasScaler = this.gameObject.GetComponent<CanvasScaler>();
        var referenceResolution = canvasScaler.referenceResolution;
        float referenceRatio = referenceResolution.x / referenceResolution.y;
      
        // Wider screens take value1, while equal or narrower ones take value2; e.g. 2400x1080
        // (2.22) against 1920x1080 (1.78) takes value1.
        if (realRatio > referenceRatio)
            canvasScaler.matchWidthOrHeight = value1;
        else
            canvasScaler.matchWidthOrHeight = value2;

    }

    // Update is called once per frame
    void Update()
    {

    }
}
