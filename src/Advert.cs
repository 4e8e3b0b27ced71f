/*
 * Shows and hides two reward pop-up panels and passes the player's choice on to AdvertSingleton.
 * RequestRewardBasedVideo opens the panel for the current scene. In build index 0 it instead
 * grants the stat reset directly when MasterScript reports IapBought. The panel buttons call a
 * ShowRewardedAd variant, which copies RewardNumber to the singleton, asks it to play an ad and
 * closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Advert : MonoBehaviour
{

    private GoogleMobileAds.Api.RewardBasedVideoAd rewardBasedVideo;

    private bool rewardBasedEventHandlersSet;
    public int RewardNumber;

    private GoogleMobileAds.Api.AdRequest request;
    private string adUnitId;

    public GameObject CharaScreenAdPanel;
    public GameObject StageWinAdPanel;

    public void CloseAdPopUp()
    {
        StageWinAdPanel.SetActive(false);

    }
    public void CloseAdPopUp1()
    {
        CharaScreenAdPanel.SetActive(false);

    }
    public void ShowRewardedAd()
    {
        AdvertSingleton.Instance.RewardNumber = RewardNumber;
        AdvertSingleton.Instance.ShowRewardedAd();
        StageWinAdPanel.SetActive(false);
    }
    public void ShowRewardedAd1()
    {
        AdvertSingleton.Instance.RewardNumber = RewardNumber;
        AdvertSingleton.Instance.ShowRewardedAd1();
        CharaScreenAdPanel.SetActive(false);
    }

    void Start()
    {
        // Scene 0 uses the character-screen panel and other scenes use the stage-win panel, so
        // each starts hidden until RequestRewardBasedVideo opens it.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            CharaScreenAdPanel.SetActive(false);
        }
        else
        {
            StageWinAdPanel.SetActive(false);
        }
    }

    public void RequestRewardBasedVideo()
    {
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            if (MasterScript.Instance.IapBought) { 
                PlayerState.Instance.ResetStat();
            }
            else
            {
                CharaScreenAdPanel.SetActive(true);
            }
        }
        else
        {
            StageWinAdPanel.SetActive(true);
        }
    }
}
