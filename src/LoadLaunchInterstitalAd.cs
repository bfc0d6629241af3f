/*
 * On Start, starts AppEngine's game logic, then loads the scene named "Mine" plus the saved
 * cur_mine_scene index, e.g. index 3 loads Mine3.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadLaunchInterstitalAd : MonoBehaviour
{
    void Start()
    {
        LoadGameScene();
    }
    void LoadGameScene()
    {
        CSingletonMonoBehaviour<AppEngine>.Instance.StartGameLogic();

        int curMineSceneIndex = UserDefault.getInstance().getIntegerForKey("cur_mine_scene", 1);
        SceneManager.LoadScene("Mine" + curMineSceneIndex);
    }
}
