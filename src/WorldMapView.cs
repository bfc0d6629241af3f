using UnityEngine;
using UnityEngine.SceneManagement;

public class WorldMapView : TalroDorHelper
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// 跳转场景
    /// </summary>
    public void LoadScene(string name)
    {
        soundManager.SoundUIClick();
        // By default LoadScene replaces the current scene at the end of this frame, so the next
        // line still runs.
        SceneManager.LoadScene(name);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 关闭世界地图
    /// </summary>
    public void Close()
    {
        soundManager.SoundUIQuit();
        gameObject.SetActive(false);
    }
}
