/*
 * Plays the game through Program.Run as a player would, with clicks, touches, waits and contacts,
 * then checks scene objects, static fields, PlayerPrefs values and printed lines. The constructor
 * resets prefs and statics and clears every object, kept ones too, before loading, so each test
 * starts from a first launch. Output swaps Console.Out to capture what a sequence of commands
 * prints. Parallel runs are turned off for the assembly because all tests share Engine's object
 * list, the static fields and the console.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads the start's scene as at a first launch and plays it with a player's commands.
/// Statics keep their values across loads, as in Unity, so each test sets those it relies on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// The click the tests use as the tap that starts a run. TapToPlayHidesMenuAndStartsPhysics
    /// checks that after it the menu is hidden and the body is no longer kinematic.
    /// </summary>
    const string tap = "click GoogleMobileAdsDemoScript.destroyBanner";

    public GameTests()
    {
        // Clears only the in-memory values; nothing reaches the file unless Save is called.
        PlayerPrefs.DeleteAll();
        gameManagerMt.highscore = gameManagerMt.diamonds = gameManagerMt.countForShowVideo = 0;
        gameManagerMt.showButtonR = gameManagerMt.isStartSound = GoogleMobileAdsDemoScript.bannerOpen = false;
        groundDetected.canSOund = colorPlayer.detectRigh = jumpP.isGrounded = jumpP.tapToPlay = false;
        // Lets go of any touch a previous test left held, which GetMouseButton would otherwise
        // still report.
        Engine.Touch(false);
        // LoadScene removes only objects not marked kept, so clearing the list here is what drops
        // objects kept by DontDestroyOnLoad in an earlier test.
        Engine.objects.Clear();
        Program.Load();
    }

    /// <summary>
    /// Taking the last match follows Program.Find's rule of using the latest loaded script; Last
    /// throws when there is none.
    /// </summary>
    static T Find<T>() where T : MonoBehaviour => Engine.objects.Select(o => o.GetComponent<T>()).Last(s => s != null);

    /// <summary>
    /// A property, so each read finds the current manager; after a restart, an earlier reference
    /// still points at the replaced one.
    /// </summary>
    static gameManagerMt Manager => Find<gameManagerMt>();

    static void Run(params string[] commands)
    {
        foreach (var command in commands)
        {
            Program.Run(command);
        }
    }

    static string Output(params string[] commands)
    {
        var console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            Run(commands);
        }
        finally
        {
            // Restored in finally, so the console is never left redirected for later tests, even
            // if a command throws.
            Console.SetOut(console);
        }
        return output.ToString();
    }

    [Fact]
    public void LoadShowsMenuAndReadsSavedRecordAndDiamonds()
    {
        PlayerPrefs.SetInt("highscore", 12);
        PlayerPrefs.SetInt("Diamonds", 30);
        // The reload makes the new manager read the prefs set just before it, and 12 and 30 then
        // appear in the menu texts.
        Run("click gameManagerMt.restarSc");
        var m = Manager;
        Assert.True(m.logo.activeSelf && m.TAPto.activeSelf && m.forPLayButton.activeSelf);
        Assert.False(m.score.activeSelf || m.retry.activeSelf || m.setting.activeSelf);
        Assert.Equal("12", m.bestScore.text);
        Assert.Equal("30", m.diamondText.text);
    }

    [Fact]
    public void TapToPlayHidesMenuAndStartsPhysics()
    {
        // The palette is opened first so the tap can be seen to close it along with the menu.
        Run("click gameManagerMt.openPalette", tap);
        var m = Manager;
        Assert.False(m.logo.activeSelf || m.TAPto.activeSelf || m.forPLayButton.activeSelf || m.palette.activeSelf || m.paletteOpen);
        Assert.True(m.score.activeSelf && m.diamond.activeSelf && m.diamondsClose.activeSelf);
        Assert.False(m.pjRig.isKinematic);
    }

    [Fact]
    public void ScoreFollowsCoinsAndOnlyABeatenRecordIsSaved()
    {
        // wait 0.2 spans two frames. With the record at 5, five coins only equal it, so no new
        // record shows; six coins beat it and are saved as the highscore.
        Run(tap, "set gameManagerMt.highscore 5", "set jumpP.coinCount 5", "wait 0.2");
        var m = Manager;
        Assert.Equal("5", m.text.text);
        Assert.False(m.newRecordText.activeSelf);
        Run("set jumpP.coinCount 6", "wait 0.2");
        Assert.True(m.newRecordText.activeSelf);
        Assert.Equal(6, PlayerPrefs.GetInt("highscore", 0));
    }

    [Fact]
    public void PlayerPicksUpADiamond()
    {
        var m = Manager;
        // A contact with an Enemy is ignored. Only the Player tag collects the diamond, which
        // plays getDi, raises the count to 1, saves it, adds a diamondUp copy and removes the
        // pickup's own object.
        Run("OnTriggerEnter2D dimondCount Enemy");
        Assert.Equal("0", m.diamondText.text);
        Run("OnTriggerEnter2D dimondCount Player");
        Assert.True(m.getDi.isPlaying);
        Assert.Equal("1", m.diamondText.text);
        Assert.Equal(1, PlayerPrefs.GetInt("Diamonds", 0));
        Assert.Contains(Engine.objects, o => o.name == "diamondUp(Clone)");
        Assert.DoesNotContain(Engine.objects, o => o.GetComponent<dimondCount>() != null);
    }

    [Theory]
    [InlineData(20, false)]
    [InlineData(0, true)]
    public void DeathWithNoOfferShowsRetryAfterOneSecond(int record, bool celebrated)
    {
        // randomAd 0 with showButtonR false rules out a revive offer, so death leads straight to
        // retry. With three coins, a record of 0 is beaten and the celebration shows, while a
        // record of 20 is not. Counting the frame of set jumpP.isDead, retry is still hidden after
        // 9 frames (0.9 s) and shown after 12.
        Run(tap, "set gameManagerMt.highscore " + record, "set gameManagerMt.randomAd 0", "set gameManagerMt.showButtonR false",
            "set jumpP.coinCount 3", "set jumpP.isDead true", "wait 0.8");
        var m = Manager;
        Assert.False(m.retry.activeSelf);
        Run("wait 0.3");
        Assert.True(m.retry.activeSelf);
        Assert.False(m.viewVideo.activeSelf);
        Assert.Equal(celebrated, m.celebration.activeSelf);
        // The score object is taken out of Engine.objects, not just hidden.
        Assert.DoesNotContain(m.score, Engine.objects);
    }

    [Theory]
    [InlineData(2, 20, true)]
    [InlineData(0, 8, true)]
    [InlineData(0, 9, false)]
    public void DeathOffersReviveByChanceOrNearTheRecord(int randomAd, int record, bool offered)
    {
        // randomAd 2 offers a revive whatever the record. With randomAd 0 and three coins, a
        // record of 8 still brings the offer and 9 does not, so the near-record limit lies between
        // the two.
        Run(tap, "set gameManagerMt.highscore " + record, "set gameManagerMt.randomAd " + randomAd, "set jumpP.coinCount 3", "set jumpP.isDead true");
        Assert.Equal(offered, Manager.viewVideo.activeSelf);
    }

    [Fact]
    public void WatchedVideoRevivesThePlayer()
    {
        // The rewarded video answers on the next frame, which is the frame Run adds after the
        // click, so its effects are in place when Run returns.
        Run(tap, "set gameManagerMt.randomAd 2", "set jumpP.isDead true", "click gameManagerMt.reviveFu", "click gameManagerMt.ShowRewardButton");
        var m = Manager;
        Assert.False(jumpP.isDead || jumpP.tapToPlay || m.viewVideo.activeSelf || m.revive);
        // The reward revives the player instead of paying out: the player is back at (-2, 0, 0),
        // kinematic again, the play button shows, and diamonds stay 0.
        Assert.Equal(new Vector3(-2, 0, 0), m.pjOpen.transform.position);
        Assert.True(m.pjRig.isKinematic && m.forPLayButton.activeSelf);
        Assert.Equal(0, gameManagerMt.diamonds);
    }

    [Fact]
    public void DeclinedOfferLeadsToRetry()
    {
        // wait 1.1 gives 11 frames after the decline, enough for retry to appear.
        Run(tap, "set gameManagerMt.randomAd 2", "set jumpP.isDead true", "click gameManagerMt.NoTakeAChance", "wait 1.1");
        var m = Manager;
        Assert.False(m.viewVideo.activeSelf);
        Assert.True(m.retry.activeSelf);
    }

    [Fact]
    public void RestartKeepsRecordAndShowsInterstitialEveryThirdTime()
    {
        // At this point the interstitial is not ready, and the script prints that.
        Assert.Contains("Interstitial is not ready yet", Output("click GoogleMobileAdsDemoScript.ShowInterstitial"));
        Run(tap, "set jumpP.coinCount 4", "wait 0.2", "set jumpP.isDead true");
        // Select is lazy, so the three restarts run only when ToArray below evaluates it, in
        // order. Each is captured together with one extra frame from wait 0.1, which catches the
        // ad's next-frame answer. Only the third restart prints a shown interstitial.
        var shown = Enumerable.Range(0, 3).Select(_ => Output("click gameManagerMt.restarSc", "wait 0.1").Contains("InterstitialAd shown"));
        Assert.Equal(new[] { false, false, true }, shown.ToArray());
        var m = Manager;
        Assert.True(m.logo.activeSelf);
        Assert.False(m.viewVideo.activeSelf || m.retry.activeSelf);
        // A restart resets the score text to 0 but keeps the record of 4.
        Assert.Equal("0", m.text.text);
        Assert.Equal("4", m.bestScore.text);
    }

    [Fact]
    public void StoreSellsDiamondsForAVideo()
    {
        var m = Manager;
        Run("click gameManagerMt.OpenStore");
        Assert.True(m.buyDim.activeSelf && gameManagerMt.isBlock);
        Assert.False(m.forPLayButton.activeSelf);
        // closedEarly lasts for one video. The first video closes without a reward; the next plays
        // to its end and adds mountDiamondsToBuy, which BuildScene sets to 100.
        GoogleMobileAds.Api.RewardBasedVideoAd.Instance.closedEarly = true;
        Run("click gameManagerMt.ShowRewardButton", "wait 0.1");
        Assert.Equal("0", m.diamondText.text);
        Run("click gameManagerMt.ShowRewardButton");
        Assert.Equal("100", m.diamondText.text);
        // testGetDiamonds adds 1000, giving 1100.
        Run("click gameManagerMt.testGetDiamonds");
        Assert.Equal("1100", m.diamondText.text);
        Run("click gameManagerMt.buyDiamonds");
        Assert.False(m.canBuy || m.activeBuy.activeSelf);
        // uCantBuy is shown by hand so that CloseConfimBuy has a panel to hide.
        m.uCantBuy.SetActive(true);
        Run("click gameManagerMt.CloseConfimBuy", "click gameManagerMt.exitStore");
        Assert.False(m.uCantBuy.activeSelf || m.buyDim.activeSelf || gameManagerMt.isBlock);
        Assert.True(m.forPLayButton.activeSelf);
        // A negative count is shown and saved as 0.
        Run("set gameManagerMt.diamonds -5");
        Assert.Equal("0", m.diamondText.text);
        Assert.Equal(0, PlayerPrefs.GetInt("Diamonds", -1));
    }

    [Fact]
    public void SettingsMuteSoundUntilSwitchedBackEvenAfterRestart()
    {
        var m = Manager;
        Run("click gameManagerMt.enterOption", "click gameManagerMt.mute");
        Assert.True(m.setting.activeSelf && m.off.activeSelf && AudioListener.pause);
        Assert.False(m.forPLayButton.activeSelf || m.on.activeSelf);
        Assert.Equal(0, AudioListener.volume);
        Run("click gameManagerMt.ExitOption", "click gameManagerMt.restarSc");
        // The restart built a new manager, hence the fresh read; the mute choice still shows on
        // it.
        m = Manager;
        Assert.True(m.off.activeSelf);
        Run("click gameManagerMt.mute");
        Assert.True(m.on.activeSelf && !AudioListener.pause && AudioListener.volume == 1);
    }

    [Fact]
    public void HowToPlayPaletteAndStillWorkingPanelsOpenAndClose()
    {
        var m = Manager;
        Run("click gameManagerMt.howToPLayOpen");
        Assert.True(m.howToPlay.activeSelf && gameManagerMt.isBlock);
        Run("click gameManagerMt.howToPLayExit", "click gameManagerMt.openPalette", "click gameManagerMt.weWORK");
        Assert.True(m.palette.activeSelf && m.stilWorking.activeSelf && m.forPLayButton.activeSelf);
        Assert.False(m.howToPlay.activeSelf || gameManagerMt.isBlock);
        // Exit closes the palette and the still-working panel together.
        Run("click gameManagerMt.openPalette", "click gameManagerMt.Exit");
        Assert.False(m.palette.activeSelf || m.stilWorking.activeSelf);
    }

    [Fact]
    public void OneBannerAcrossLoadsAndVideosOnRequest()
    {
        // With bannerOpen reset to false, two restarts and two more frames print the banner line
        // only once.
        Assert.Contains("banner removed", Output("click GoogleMobileAdsDemoScript.destroyBannerDim"));
        GoogleMobileAdsDemoScript.bannerOpen = false;
        Assert.Single(Regex.Matches(Output("click gameManagerMt.restarSc", "click gameManagerMt.restarSc", "wait 0.2"), "banner shown"));
        // showButtonR is cleared first, so the assertion shows that requesting a video sets it
        // again by the end of the click's frame.
        Run("set gameManagerMt.showButtonR false", "click GoogleMobileAdsDemoScript.RequestVideo");
        Assert.True(gameManagerMt.showButtonR);
    }

    [Fact]
    public void GroundContactsSetGroundedAndLeavingGroundPlaysJump()
    {
        var g = Find<groundDetected>();
        Run("OnTriggerEnter2D groundDetected Ground");
        Assert.True(jumpP.isGrounded && g.effect.isPlaying && g.hatInGround.activeSelf && !g.hatInJump.activeSelf);
        Run("OnTriggerExit2D groundDetected Ground");
        Assert.False(g.effect.isPlaying || g.jumpS.isPlaying);
        // press runs its own frame, in which GetMouseButtonDown is true. At the exit that follows
        // only the held state remains, and with it the exit plays the jump sound; the earlier
        // exit, with no touch, played none.
        Run("press", "OnTriggerExit2D groundDetected Ground");
        Assert.True(g.jumpS.isPlaying);
        // Black and Grass count as ground just like Ground. Clearing isGrounded first shows the
        // hat in its jump pose.
        foreach (var tag in new[] { "Black", "Grass" })
        {
            Run("set jumpP.isGrounded false");
            Assert.True(g.hatInJump.activeSelf);
            Run("OnTriggerEnter2D groundDetected " + tag);
            Assert.True(jumpP.isGrounded);
        }
    }

    [Fact]
    public void PlatformFallsOnceThePlayerLeavesIt()
    {
        var platform = Find<fall>();
        // A contact ending with an Enemy leaves the platform kinematic; only the Player leaving
        // makes it fall.
        Run("OnCollisionExit2D fall Enemy");
        Assert.True(platform.rb1.isKinematic);
        Run("OnCollisionExit2D fall Player");
        Assert.False(platform.rb1.isKinematic);
    }

    [Fact]
    public void HoleDetectorsTurnOnAndCopyGround()
    {
        var hole = Find<detectingHole>();
        foreach (var tag in new[] { "Change", "SquareHole" })
        {
            // normalGround is hidden before each contact so that its activation by that tag can be
            // seen.
            hole.normalGround.SetActive(false);
            Run("OnTriggerEnter2D detectingHole " + tag);
            Assert.True(hole.normalGround.activeSelf);
        }
        var large = Find<detectorHoleLarge>();
        int Copies() => Engine.objects.Count(o => o.name == "newGround(Clone)" && o.transform.parent == large.parentO.transform);
        // Four frames after the Hole contact, four copies of newGround sit under parentO while
        // newGround itself stays unparented. A Ground contact adds no more.
        Run("OnTriggerEnter2D detectorHoleLarge Hole", "wait 0.3");
        Assert.Equal(4, Copies());
        Assert.Null(large.newGround.transform.parent);
        Run("OnTriggerEnter2D detectorHoleLarge Ground", "wait 0.3");
        Assert.Equal(4, Copies());
    }

    [Fact]
    public void CornerDetectorFollowsContactsOnlyWhilePlaying()
    {
        var corner = Find<DetectLongHoleCorner>();
        Run("OnTriggerEnter2D DetectLongHoleCorner Hole");
        Assert.False(corner.createBlock);
        // Before the tap, a Hole contact is ignored. During play, entering a Hole sets
        // createBlock, entering Ground clears it, leaving Ground sets it again and leaving the
        // Hole clears it.
        Run(tap, "OnTriggerEnter2D DetectLongHoleCorner Hole");
        Assert.True(corner.createBlock);
        Run("OnTriggerEnter2D DetectLongHoleCorner Ground");
        Assert.False(corner.createBlock);
        Run("OnTriggerExit2D DetectLongHoleCorner Ground");
        Assert.True(corner.createBlock);
        Run("OnTriggerExit2D DetectLongHoleCorner Hole");
        Assert.False(corner.createBlock);
    }

    [Fact]
    public void FollowerMovesToTheFirstTouchedBlockOncePerLoad()
    {
        var same = Find<detectedSameA>();
        // Ground is not a block, so nothing is taken.
        Run("OnTriggerEnter2D detectedSameA Ground");
        Assert.False(same.isTake);
        // BuildScene puts BlockHigh at y 1 and BlockLow at y -1. One frame after touching
        // BlockHigh, the follower is at 0.5.
        Run("OnTriggerEnter2D detectedSameA BlockHigh");
        Assert.Equal(0.5f, same.transform.position.y, 3);
        // A later BlockLow contact does not redirect it: four frames on, it has reached BlockHigh
        // at 1. After a restart, the new follower has taken nothing yet and goes to BlockLow at
        // -1.
        Run("OnTriggerStay2D detectedSameA BlockLow", "wait 0.3");
        Assert.True(same.isTake);
        Assert.Equal(1f, same.transform.position.y, 3);
        Run("click gameManagerMt.restarSc", "OnTriggerStay2D detectedSameA BlockLow", "wait 0.3");
        Assert.Equal(-1f, Find<detectedSameA>().transform.position.y, 3);
    }

    [Fact]
    public void SideFacesRightOrLeftFromThePlayersColorSide()
    {
        Assert.Equal(new Vector3(0, 0, 0), Find<detectSideP>().transform.localEulerAngles);
        // detectRigh is static and survives the restart, so the side object built by the new load
        // is turned 180 degrees about y.
        Run("set colorPlayer.detectRigh true", "click gameManagerMt.restarSc");
        Assert.Equal(new Vector3(0, 180, 0), Find<detectSideP>().transform.localEulerAngles);
    }
}
