// The rules of the ads manager, the shop carousel, the crosshairs and the camera rig.
using System.Linq;
using UnityEngine;
using Xunit;

public class ClassTests
{
    /// <summary>
    /// Each test starts from a reset engine, empty PlayerPrefs and an empty note list. Notify is
    /// pointed at Host.Notes so the ad service's "ad ..." lines can be counted, and the returned
    /// object is the test's first.
    /// </summary>
    static GameObject Fresh(string name)
    {
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        Host.Notes.Clear();
        Engine.Notify = Host.Notes.Add;
        return new GameObject(name);
    }

    [Fact]
    public void RewardedAdPaysOnceFinishedAndTheFirstManagerIsKept()
    {
        AdsManager first = Fresh("ads").AddComponent<AdsManager>();
        // This second manager's Awake finds an instance already set, so it destroys its own object
        // and can no longer be found by name afterwards.
        new GameObject("ads 2").AddComponent<AdsManager>();
        Engine.Frame();
        Assert.Same(first, AdsManager.Instance);
        AdsManager.Instance.RewardCash();
        AdsManager.Instance.RewardGold();
        AdsManager.Instance.RewardEnergy();
        // The ad service is always ready and reports each video as Finished, so each reward adds
        // to a key that DeleteAll left at 0: 500 cash, 10 gold and 15 energy.
        Assert.Equal(new[] { 500, 10, 15 }, new[] { PlayerPrefs.GetInt("cash"), PlayerPrefs.GetInt("gold"), PlayerPrefs.GetInt("energy") });
        Assert.Equal(3, Host.Notes.FindAll(n => n == "ad rewardedVideo").Count);
        Assert.Null(GameObject.Find("ads 2"));
    }

    [Fact]
    public void CarouselStaysWithinItsItemsAndShowsOnlyTheCurrentOne()
    {
        GameObject carousel = Fresh("carousel");
        for (int i = 0; i < 3; i++) new GameObject("gun" + i).transform.SetParent(carousel.transform);
        SliderMenu menu = carousel.AddComponent<SliderMenu>();
        // Previous at index 0 does not move.
        menu.Previous();
        Assert.Equal(0, SliderMenu.currentweapon);
        // Five Next calls on three items stop at index 2, which is childCount - 1, with no wrap.
        for (int i = 0; i < 5; i++) menu.Next();
        Assert.Equal(2, SliderMenu.currentweapon);
        Assert.Equal(new[] { false, false, true }, new[] { 0, 1, 2 }.Select(i => carousel.transform.GetChild(i).gameObject.activeSelf));
        // Turning the carousel off and on runs OnEnable again, and OnEnable sends it back to the
        // first item.
        carousel.SetActive(false);
        carousel.SetActive(true);
        Assert.Equal(0, SliderMenu.currentweapon);
    }

    [Fact]
    public void OnlyTheIndexedCrosshairShows()
    {
        CrosshairManager manager = Fresh("crosshair").AddComponent<CrosshairManager>();
        manager.crosshairs = new[] { new GameObject("rifle"), new GameObject("sniper") };
        // The index is set through the static getter and Start is called again by hand, as callers
        // do to switch crosshairs once Awake has stored the instance.
        CrosshairManager.GetInstance().index = 1;
        CrosshairManager.instace.Start();
        Assert.False(manager.crosshairs[0].activeSelf);
        Assert.True(manager.crosshairs[1].activeSelf);
    }

    [Fact]
    public void RigTurnsByLookInputTimesSensitivityAndClampsItsPitch()
    {
        // The rig needs a pivot as child 0 with the camera under it, because Update pitches
        // GetChild(0).
        GameObject rig = Fresh("rig");
        GameObject pivot = new GameObject("pivot");
        pivot.transform.SetParent(rig.transform);
        new GameObject("camera").transform.SetParent(pivot.transform);
        FreeCameraLook look = rig.AddComponent<FreeCameraLook>();
        // With turnSpeed 1.5 and sensitivity 2, a Mouse X of 1 yaws 3 degrees in one frame. A
        // Mouse Y of 100 asks for a tilt of 0 - 300, which is clamped to -35 and read back as 325.
        look.sensitvity = 2;
        Input.SetAxis("Mouse X", 1);
        Input.SetAxis("Mouse Y", 100);
        Engine.Frame();
        Assert.Same(look, FreeCameraLook.GetInstance());
        Assert.Equal(look.turnSpeed * 2, rig.transform.eulerAngles.y, 3);
        Assert.Equal(360 + look.tiltMin, pivot.transform.localEulerAngles.x, 3);
    }
}
