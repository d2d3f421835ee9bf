/*
 * Runs the start menu: one-time SDK and ad setup, the sound toggle, character selection and the
 * rewarded-video unlock for the second character. indexPlayer is static, so GameManagerControl can
 * read the choice after the scene load. The unlock is kept in PlayerPrefs under unlock1 and is set
 * only when a rewarded video finishes.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class MenuStartControl : MonoBehaviour
{
    /// <summary>
    /// Static, so the setup in Start runs on the first menu load only, not on each return to the
    /// menu.
    /// </summary>
    private static int count;
    public UISprite _sound;
    public static int indexPlayer;
    public GameObject plSlnv;
    public GameObject ShowAds;
    
    private static SDK.Api.Core core = null;

    void Start()
    {
        Time.timeScale = 1;
		if (count == 0)
		{
			core = new SDK.Api.Core();
			core.init();
			count++;
            if (Advertisement.isSupported)
			{
                Advertisement.Initialize("YOUR_GAME_ID");
            }
		}
		if (AudioControl.enableSound)
        {
            _sound.spriteName = "6";
        }
        else
        {
            _sound.spriteName = "7";
        }
    }

    public void Play()
    {
        plSlnv.SetActive(true);
        AudioControl.Instance.OpenSound("button");
    }

    public void selectnv1()
    {
        indexPlayer = 0;
        AudioControl.Instance.OpenSound("button");
        Application.LoadLevel("PlayGame");
    }
    
    public void selectnv2()
    {
        // GetInt returns 0 for a missing key, so the character stays locked until a finished video
        // stores 1.
        if (PlayerPrefs.GetInt("unlock1") == 1)
        {
            indexPlayer = 1;
            AudioControl.Instance.OpenSound("button");
            Application.LoadLevel("PlayGame");
        }
        else
        {
            AudioControl.Instance.OpenSound("button");
            ShowAds.SetActive(true);
        }
    }

    public void CloseSelectPlay()
    {
        AudioControl.Instance.OpenSound("button");
        plSlnv.SetActive(false);
    }
    
    public void CloseShowAds()
    {
        AudioControl.Instance.OpenSound("button");
        ShowAds.SetActive(false);
    }
    
    public void ClickShowAds()
    {
        // Does nothing when no ad is ready; skipped or failed views leave the panel open and the
        // character locked.
        if (Advertisement.IsReady())
        {
            Advertisement.Show("rewardedVideo", new ShowOptions()
            {
                resultCallback = res =>
                {
                    if (res == ShowResult.Finished)
                    {
                        PlayerPrefs.SetInt("unlock1", 1);
                        ShowAds.SetActive(false);
                    }
                }
            });
        }
    }

    public void Rate()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.fightgame");
    }

    public void Sound()
    {
        // Turning sound on restarts the background track; turning it off stops playback.
        AudioControl.enableSound = !AudioControl.enableSound;
        if (AudioControl.enableSound)
        {
            AudioControl.Instance.OpenSound("bg");
            _sound.spriteName = "6";
            
        }
        else
        {
            AudioControl.Instance.Stop();
            _sound.spriteName = "7";
        }
    }

    public void MoreGame()
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.moregames");
    }
}
