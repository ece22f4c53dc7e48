/*
 * Runs one game scene's UI and progress. Start loads the high score and diamonds from PlayerPrefs
 * and resets per-run flags. It also passes static references to jumpP, dimondCount and
 * managerStoreSkin and counts scene starts for interstitial ads. Update polls jumpP's static flags
 * on every frame to switch panels and apply sound. It also records and saves records and diamonds.
 * On death it either offers a rewarded-video revive or, one second later, shows retry. The public
 * methods serve UI buttons and the ad script. restarSc reloads the scene, so static fields carry
 * over between runs while instance fields start fresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;
using System;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

public class gameManagerMt : MonoBehaviour
{
    public static bool isBlock;
    public GameObject buyDim;
    public static int countForShowVideo;
    private const int toShowVideo = 5;
    public int amountScoreLess;
    public int randomAd;
    public GameObject palette;
    public GameObject howToPlay;
    public GameObject reviveGround;
    public GameObject adsDemo;
    public static bool showButtonR;
    public bool takeAChance;
    public bool noTake;
    private const int toShowAd = 50;
    public int comprobador;
    public bool oneMoreLife;
    public GameObject pjOpen;
    public Rigidbody2D pjRig;
    public GameObject startPos;
    public bool paletteOpen;
    public GameObject viewVideo;
    public Text text;
    public int CoinScreen;
    public GameObject gameM;
    public GameObject score;
    public GameObject TAPto;

    public GameObject diamond;
    public GameObject retry;
    public GameObject logo;
    public Text finalScore, bestScore;
    public static int highscore;
    public static int diamonds;
    public Text diamondText;
    public int currentDiamond;
    public bool isDiamond;
    public Text bestInGame;
    public AudioSource getDi;
    public GameObject player;
    public GameObject stilWorking;
    public GameObject forPLayButton;
    public int scoreStartCount;

    private int difficultyLevel = 1;
    private int maxDifficultyLevel = 10;
    private int scoreToNextLevel = 10;
    public GameObject setting;
    public static bool soundGame;
    public static bool isStartSound;
    public GameObject celebration;
    public GameObject newRecordText;

    public GameObject lighting;
    public GameObject on;
    public GameObject off;
    public bool newRecord;

    ////////////STORE//////////////

    public static int diamondMenu;
    public Text dimMenu;
    public bool canBuy;
    public GameObject activeBuy;
    public int bannerInGame;
    public GameObject diamondsClose;
    public bool buyMOde;
    public bool revive;
    public GameObject confirmUwanna;
    public GameObject uCanBuy;
    public GameObject uCantBuy;
    public static bool netOff; 
    public int  mountDiamondsToBuy;
    public static bool takedYet;

    public static gameManagerMt Instance { get; set; }

    // Start is called before the first frame update
    void Start()
    {
        spawnTesoro.ready = false;
        takedYet = false;
        managerStoreSkin.confimWin = confirmUwanna;
        managerStoreSkin.uCantBuy = uCantBuy;
        // The int overload excludes the upper bound, so this is 1 to 5. A value of 2 (one chance
        // in five) offers the revive video on death whatever the score.
        randomAd = UnityEngine.Random.Range(1, 6);
        isBlock = false;
        jumpP.gmster = this.gameObject;
        // Start destroys the interstitial when the count is 0, resets counts above 3 to 0, and
        // then adds one. restarSc shows an interstitial only when the count is exactly 3 and then
        // sets it to 0.
        if (countForShowVideo == 0)
        {
            adsDemo.GetComponent<GoogleMobileAdsDemoScript>().destroyInst();
        }
        if (countForShowVideo > 3)
        {
            countForShowVideo = 0;
        }
        takeAChance = false;
        countForShowVideo++;
        newRecord = false;
        lighting.SetActive(false);
        dimondCount.gameMasterhere = gameM;
        bestInGame.text = string.Empty + Mathf.Round(highscore);
        // The current static value is the fallback, so a missing key keeps what the field already
        // holds, 0 on a fresh app run.
        highscore = PlayerPrefs.GetInt("highscore", highscore);
        scoreStartCount = PlayerPrefs.GetInt("highscoreGame", scoreStartCount);
        diamonds = PlayerPrefs.GetInt("Diamonds",diamonds);
        diamondMenu = PlayerPrefs.GetInt("DiamondsMenu",diamondMenu);
        canBuy = true;
        logo.SetActive(true);
        diamond.SetActive(false);
        TAPto.SetActive(true);
        score.SetActive(false);
        setting.SetActive(false);
        forPLayButton.SetActive(true);
        celebration.SetActive(false);
        // isStartSound is static, so sound is switched on only on the first Start of an app run;
        // reloads keep the player's mute choice.
        if (!isStartSound)
        {
            soundGame = true;
            isStartSound = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // While playing, the palette and the buy confirmations are closed on every frame.
        if (jumpP.tapToPlay)
        {
            paletteOpen = false;
            palette.SetActive(false);
            CloseConfimBuy();
        }
        if (canBuy)
        {
            activeBuy.SetActive(true);
        }
        else
        {
            activeBuy.SetActive(false);
        }
        if (oneMoreLife)
        {

        }
        if (jumpP.tapToPlay)
        {
            forPLayButton.SetActive(false);
            diamondsClose.SetActive(true);
        }
        if (diamonds <= 0)
        {
            diamonds = 0;
        }
        if (soundGame)
        {
            on.SetActive(true);
            off.SetActive(false);
        }
        else
        {
            off.SetActive(true);
            on.SetActive(false);
        }
        // mute only flips soundGame; here the flag is applied to the global listener, pausing it
        // and zeroing the volume when sound is off.
        if (soundGame)
        {
            AudioListener.pause = false;
            AudioListener.volume = 1;
        }
        else
        {
            AudioListener.pause = true;
            AudioListener.volume = 0;
        }
        diamondText.text = string.Empty + Mathf.Round(diamonds);

        dimMenu.text = string.Empty + Mathf.Round(diamonds);


        bestScore.text = string.Empty + Mathf.Round(highscore);
        bestInGame.text = string.Empty + Mathf.Round(highscore);
        // Uses CoinScreen from the previous frame, because it is refreshed further down. For
        // example, with highscore 12 and CoinScreen 13, newRecord is set, highscore becomes 13 and
        // it is saved at once.
        if (CoinScreen > highscore)
        {
            newRecordText.SetActive(true);
            newRecord = true;
            highscore = CoinScreen;
            text.text = string.Empty + CoinScreen;

            PlayerPrefs.SetInt("highscore", highscore);
            PlayerPrefs.SetInt("highscoreGame", scoreStartCount);
            PlayerPrefs.Save();
        }
        if (jumpP.tapToPlay)
        {
            logo.SetActive(false);
            diamond.SetActive(true);
            TAPto.SetActive(false);
            if (!jumpP.isDead)
            {
                score.SetActive(true);
            }
        }
        CoinScreen = jumpP.coinCount;
        if (jumpP.isDead)
        {
            // && binds tighter than ||, so this reads as randomAd == 2 || (CoinScreen >= highscore
            // - 5 && !takedYet). With highscore 20, a score of 15 offers the video unless
            // NoTakeAChance ran, and a score of 14 offers it only when randomAd is 2.
            if (randomAd == 2 || CoinScreen >= highscore - 5 && !takedYet)
            {
                if (showButtonR)
                {
                    viewVideo.SetActive(true);
                    Debug.Log("U can take a Change");
                    Debug.Log("takingChance");
                }
                else
                {
                    if (!takeAChance)
                    {
                        lighting.SetActive(true);
                        viewVideo.SetActive(false);
                        StartCoroutine(waitRetry());
                    }
                }
            }
            else
            {
                if (!takeAChance)
                {
                    lighting.SetActive(true);
                    viewVideo.SetActive(false);
                    StartCoroutine(waitRetry());
                }
            }

        }
        else
        {
            retry.SetActive(false);
        }
        // Diamonds are written to PlayerPrefs and saved on every frame.
        PlayerPrefs.SetInt("Diamonds",diamonds);
        PlayerPrefs.Save();
        finalScore.text = string.Empty + Mathf.Round(CoinScreen);
        text.text = string.Empty + Mathf.Round(CoinScreen);
        diamondText.text = string.Empty + Mathf.Round(diamonds);
    }
    public void restarSc()
    {
        // Reloading the active scene rebuilds its objects, but static fields such as highscore,
        // diamonds and the counters keep their values.
        if (countForShowVideo == 3)
        {
            adsDemo.GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
            countForShowVideo = 0;
        }
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    /// <summary>
    /// Hides lighting and the diamond panel at once. After one second it shows retry, shows the
    /// celebration on a new record and destroys the score object.
    /// </summary>
    IEnumerator waitRetry()
    {
        lighting.SetActive(false);
        diamondsClose.SetActive(false);
        yield return new WaitForSeconds(1);
        forPLayButton.SetActive(false);
        retry.SetActive(true);
        diamond.SetActive(false);
        TAPto.SetActive(false);
        if (newRecord)
        {
            celebration.SetActive(true);
        }
        Destroy(score.gameObject);
    }
    public void diamondUp()
    {
        getDi.Play();
        currentDiamond++;
    }
    public void weWORK()
    {
        stilWorking.SetActive(true);
    }
    public void Exit()
    {
        stilWorking.SetActive(false);
    }
    public void enterOption()
    {
        forPLayButton.SetActive(false);
        setting.SetActive(true);
        palette.SetActive(false);
        paletteOpen = false;
     
    }
    public void ExitOption()
    {
        forPLayButton.SetActive(true);
        setting.SetActive(false);
    }
    /// <summary>
    /// Update sets activeBuy to match canBuy on each frame, so the SetActive here lasts only until
    /// the next frame.
    /// </summary>
    public void buyDiamonds()
    {
        activeBuy.SetActive(true);
        canBuy = false;

    }
    public void mute()
    {
        if (soundGame)
        {
            soundGame = false;
        }
        else
        {
            soundGame = true;
        }
    }
    /// <summary>
    /// Called by the ad script after a rewarded revive. Clearing tapToPlay and isDead sends Update
    /// back to its pre-play state. The player reappears at startPos's x with y 0 and a kinematic
    /// body, so physics does not move it until play resumes.
    /// </summary>
    public void OkTakeAChance()
    {
        deleteManiqui.thePlayerSurvive = true;
        randomAd = 0;
        viewVideo.SetActive(false);

        isBlock = false;
        oneMoreLife = true;
        reviveGround.SetActive(true);
        jumpP.tapToPlay = false;
        jumpP.isDead = false;
        pjOpen.SetActive(true);
        pjOpen.transform.position = new Vector2(startPos.transform.position.x, 0);
        pjRig.isKinematic = true;
        forPLayButton.SetActive(true);
        noTake = true;
        Debug.Log("ShowVideo");
    }
    /// <summary>
    /// takedYet blocks the score-based offer until Start resets it on the next scene load, and
    /// zeroing randomAd removes the one-in-five offer for this run.
    /// </summary>
    public void NoTakeAChance()
    {
        takedYet = true;
        randomAd = 0;
        viewVideo.SetActive(false);
        noTake = true;
        takeAChance = false;
        viewVideo.gameObject.SetActive(false);
    }
    public void OpenStore()
    {
        canBuy = true;
        isBlock = true;
        forPLayButton.SetActive(false);
        buyDim.SetActive(true);
        palette.SetActive(false);
        paletteOpen = false;
    }
    /// <summary>
    /// Drops the current interstitial and asks the ad script for a fresh rewarded video.
    /// </summary>
    public void exitStore()
    {
        forPLayButton.SetActive(true);
        isBlock = false;
        adsDemo.GetComponent<GoogleMobileAdsDemoScript>().destroyInst();
        adsDemo.GetComponent<GoogleMobileAdsDemoScript>().RequestRewardBasedVideo();
        buyDim.SetActive(false);
    }
    public void howToPLayOpen()
    {
        forPLayButton.SetActive(false);
        isBlock = true;
        howToPlay.SetActive(true);
   
    }
    public void howToPLayExit()
    {
        forPLayButton.SetActive(true);
        isBlock = false;
        howToPlay.SetActive(false);
    }
    public void ShowRewardButton()
    {
        adsDemo.GetComponent<GoogleMobileAdsDemoScript>().ShowRewardBasedVideo();
    }
    public void openPalette()
    {
        if (!paletteOpen)
        {
            palette.SetActive(true);
            paletteOpen = true;
        }
        else
        {
            palette.SetActive(false);
            paletteOpen = false;
        }
    }
    public void CloseConfimBuy()
    {
        confirmUwanna.SetActive(false);
        uCanBuy.SetActive(false);
        uCantBuy.SetActive(false);
    }
    /// <summary>
    /// Makes the next rewarded video revive the player instead of adding diamonds.
    /// </summary>
    public void reviveFu()
    {
        revive = true;
        Debug.Log("REVIVE");
    }
    /// <summary>
    /// Used by the ad script's reward handler when no revive is pending.
    /// </summary>
    public void storeDiamonds()
    {
        diamonds  += mountDiamondsToBuy;
    }
    /// <summary>
    /// Adds a fixed 1000; Update then persists the new total.
    /// </summary>
    public void testGetDiamonds()
    {
        diamonds += 1000;
    }
}
