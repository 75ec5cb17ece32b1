// Stand-in for the game's ads manager (an outside ads package): it logs and counts each ad that
// is asked for; no ad service is called.
using UnityEngine;

public class AdsManager : MonoBehaviour
{
    public int pauseAdCount;
    public int gameOverAdCount;
    public int levelClearAdCount;

    public void callPauseAd()
    {
        pauseAdCount++;
        Debug.Log("Ad requested: pause");
    }

    public void callGameOverAd()
    {
        gameOverAdCount++;
        Debug.Log("Ad requested: game over");
    }

    public void callLevelClearAd()
    {
        levelClearAdCount++;
        Debug.Log("Ad requested: level clear");
    }
}
