// One test a job of the launcher (../shared/JOBS.md), each starting at its scene as the example builds it.
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;
using static Launcher;

public class JobTests
{
    /// <summary>
    /// The test works on this absolute path and puts back whatever was there before, since the file
    /// outlives each Launcher's temporary folder.
    /// </summary>
    const string CourseFile = "/mnt/sdcard/welreno/files/CourseFirstStart.txt";

    /// <summary>
    /// Returns the first object whose Move has wish_Index 3, which the desktop tests read as the
    /// centred tile, or null before any exists.
    /// </summary>
    static GameObject Centre()
    {
        return Engine.Objects.FirstOrDefault(go => go.GetComponent<Move>() != null && go.GetComponent<Move>().wish_Index == 3);
    }

    /// <summary>
    /// The course file's content picks the start path: "Two" loads Homepage and rewrites the file
    /// to "StoC", while "StoC", empty content and no file all keep Logo and show the entry button.
    /// </summary>
    [Fact]
    public void FirstStartGoesHomeOnTwoElseShowsTheEntryButton()
    {
        // A null here means there was no file, so the finally deletes the file instead of
        // restoring it.
        string kept = File.Exists(CourseFile) ? File.ReadAllText(CourseFile) : null;
        try
        {
            using Launcher launcher = new Launcher();
            Directory.CreateDirectory(Path.GetDirectoryName(CourseFile));
            File.WriteAllText(CourseFile, "Two");
            launcher.Start("Logo");
            Assert.True(Until(() => Application.loadedLevelName == "Homepage"));
            Assert.Equal("StoC", File.ReadAllText(CourseFile));
            launcher.Start("Logo");
            // The one-second limit shows that the button appears at once rather than after a later
            // scene load.
            Assert.True(Until(() => Get("Screen/Homepage") != null, 1));
            File.WriteAllText(CourseFile, "");
            launcher.Start("Logo");
            Assert.True(Until(() => Get("Screen/Homepage") != null, 1));
            File.Delete(CourseFile);
            launcher.Start("Logo");
            Assert.True(Until(() => Get("Screen/Homepage") != null, 1));
            // Logo must still be the loaded level after the last three starts, so none of them
            // went home.
            Assert.Equal("Logo", Application.loadedLevelName);
        }
        finally
        {
            if (kept != null) File.WriteAllText(CourseFile, kept); else File.Delete(CourseFile);
        }
    }

    /// <summary>
    /// The mask must first be hidden, then reach full opacity before the target scene loads, and be
    /// gone once the new scene is up.
    /// </summary>
    [Fact]
    public void GazeOnASceneButtonFadesTheMaskInThenLoadsTheScene()
    {
        using Launcher launcher = new Launcher();
        launcher.Start("Homepage");
        GameObject ban = Get("Camera/Ban");
        Assert.True(Until(() => !ban.activeSelf), "the new scene is uncovered");
        Look("Screen/Store");
        float alpha = 0;
        // Polling keeps the highest alpha seen, so a fade that reaches 1 between two polls is
        // still caught.
        Assert.True(Until(() => { alpha = System.Math.Max(alpha, ban.renderer.material.color.a); return Application.loadedLevelName == "Store"; }));
        Assert.Equal(1, alpha);
        Assert.True(Until(() => Get("Camera/Ban") == null));
    }

    /// <summary>
    /// A missing logo entry (app3) and a failing logo request (app5) must both give the "default"
    /// texture without any logged exception.
    /// </summary>
    [Fact]
    public void HomepageShowsSixFeaturedAppsAndTheDefaultForABadLogo()
    {
        using Launcher launcher = new Launcher();
        launcher.Edit(c =>
        {
            c["packages"]["com.test.app3"].AsObject().Remove("logo");
            c["fail"] = new JsonObject { ["WelrenoHelper/android/vrAppLogo.php?packageName=com.test.app5"] = true };
        });
        launcher.Start("Homepage");
        Assert.True(Until(() => Tex("App6") == "app6.png" && Tex("App3") == "default" && Tex("App5") == "default"));
        for (int i = 1; i <= 6; i++)
            Assert.Equal("com.test.app" + i, Get("App" + i).GetComponent<PackageName>().package);
        Assert.Equal("app1.png", Tex("App1"));
        Assert.Equal("Application", Get("App1").tag);
        // Removing the sixth home entry leaves App6 with a null package, while the other tiles
        // still load as before.
        launcher.Edit(c => c["home"].AsArray().RemoveAt(5));
        launcher.Start("Homepage");
        Assert.True(Until(() => Tex("App4") == "app4.png" && Tex("App5") == "default"));
        Assert.Null(Get("App6").GetComponent<PackageName>().package);
        Assert.DoesNotContain(launcher.Errors, e => e.Contains("Exception"));
    }

    /// <summary>
    /// With app1 and app2 installed, the kept list in PlayerPrefs gains app2, both Desktop buttons
    /// become clickable, and BtnState answers true only for installed packages.
    /// </summary>
    [Fact]
    public void TheDevicesInstalledListIsKeptAndAnswersBtnState()
    {
        using Launcher launcher = new Launcher(11, "com.test.app1", "com.test.app2");
        launcher.Start("Homepage");
        Assert.True(Until(() => PlayerPrefs.GetString("DesktopApp").Contains("com.test.app2")));
        Assert.True(Get("Screen/Desktop").collider.enabled);
        Assert.True(Get("Item/Desktop").collider.enabled);
        Assert.True(Find<BtnState>().State("com.test.app1"));
        Assert.False(Find<BtnState>().State("com.test.app3"));
        // An empty DesktopJson message must bring the "Desktop" count back to 0.
        Engine.SendMessage("DesktopJson", "");
        Assert.True(Until(() => PlayerPrefs.GetInt("Desktop") == 0));
    }

    [Fact]
    public void GazeOnATileShowsStartAndGazeOnStartOpensTheApp()
    {
        using Launcher launcher = new Launcher();
        launcher.Start("Homepage");
        // Gaze is tried only after the tile is tagged and the mask is gone, since gazing during
        // the fade is not counted.
        Assert.True(Until(() => Get("App2").tag == "Application" && Get("Camera/Ban") == null));
        Look("App2");
        Assert.True(Until(() => Get("App2/Start") != null));
        Look("App2/Start");
        Assert.True(Until(() => Engine.Opened.Contains("com.test.app2")));
    }

    /// <summary>
    /// Four installed apps give exactly four tiles, app1 centred first and app3 with the default
    /// logo after its failing request.
    /// </summary>
    [Fact]
    public void DesktopShowsInstalledAppsAndScrolls()
    {
        using Launcher launcher = new Launcher(11, "com.test.app1", "com.test.app2", "com.test.app3", "com.test.app4");
        launcher.Edit(c => c["fail"] = new JsonObject { ["WelrenoHelper/android/vrAppLogo.php?packageName=com.test.app3"] = true });
        launcher.Start("Desktop");
        Assert.True(Until(() => Centre() != null && Centre().renderer.material.mainTexture.name == "app1.png" && Get("Camera/Ban") == null));
        Assert.True(Until(() => Engine.Objects.Any(go => go.GetComponent<PackageName>()?.package == "com.test.app3" && go.renderer.material.mainTexture.name == "default")));
        Assert.Equal("Application", Centre().tag);
        Assert.Equal(4, Engine.Objects.Count(go => go.GetComponent<PackageName>()?.package?.StartsWith("com.test.app") == true));
        Look("App", "right");
        Assert.True(Until(() => Centre().GetComponent<PackageName>().package == "com.test.app2"));
        // Gaze is moved away before the installed list is rewritten, so no tile is still being
        // gazed at when the scene restarts.
        Look("away");
        File.WriteAllLines(Engine.InstalledFile, new[] { "com.test.app5" });
        launcher.Start("Desktop");
        Assert.True(Until(() => Centre().GetComponent<PackageName>().package == "com.test.app5"));
        // Only app5 is installed after the restart, so exactly one App tile stays active.
        Assert.Equal(1, Engine.Objects.Count(go => go.name == "App" && go.activeSelf));
    }

    /// <summary>
    /// With 11 apps there are five apps per page after one essence card: page 1 holds app1–app5 and
    /// page 2 starts with app6, so Sceen_2/Card4 is app9.
    /// </summary>
    [Fact]
    public void StoreFillsItsPagesAndTurnsThem()
    {
        using Launcher launcher = new Launcher();
        launcher.Edit(c =>
        {
            c["packages"]["com.test.app2"]["name"] = "A name that is much too long";
            c["packages"]["com.test.app2"]["desc"] = new string('d', 40) + new string('e', 40);
            c["packages"]["com.test.app4"].AsObject().Remove("logo");
            // Dropping essence entries 2 and then 1 leaves only e1, so page 1's Card0 shows
            // e1-shot.png and page 2's Card0 shows "none".
            c["essence"].AsArray().RemoveAt(2);
            c["essence"].AsArray().RemoveAt(1);
        });
        launcher.Start("Store");
        Assert.True(Until(() => Text("Sceen_2/Card4/Name") == "App 9"));
        Assert.Equal("none", Tex("Sceen_2/Card0"));
        Assert.Equal("e1-shot.png", Tex("Sceen_1/Card0"));
        Assert.Equal("app1.png", Tex("Sceen_1/Card1"));
        // The name is cut to its first 18 characters, followed by " ...".
        Assert.Equal("A name that is muc ...", Text("Sceen_1/Card2/Name"));
        // The 80-character description appears after the fixed prefix as 29 characters, then 31,
        // then the last 20, each on its own line.
        Assert.Equal("简介：" + new string('d', 29) + "\n" + new string('d', 11) + new string('e', 20) + "\n" + new string('e', 20), Text("Sceen_1/Card2/JJ"));
        // app3 has star 3 % 5 + 1 = 4, so four Star objects must be active under Card3.
        Assert.Equal(4, Engine.Objects.Count(go => go.name == "Star" && go.activeInHierarchy && go.transform.parent.parent == Get("Sceen_1/Card3").transform));
        // Apk(2) is 3000 + 200 = 3200 bytes, shown as 0.00 MB with two decimals.
        Assert.Equal((3200 / 1024f / 1024f).ToString("f2") + " MB", Text("Sceen_1/Card2/DX"));
        Assert.EndsWith("/media/apks/files/com.test.app1.apk", Get("Sceen_1/Card1/QD").GetComponent<PackageName>().DownLoadUrl);
        // app4 lost its logo, so its card keeps the default texture and the RefreshApplication
        // tag.
        Assert.Equal("RefreshApplication", Get("Sceen_1/Card4").tag);
        Assert.Equal("default", Tex("Sceen_1/Card4"));
        // Sceen1 is a separate object from Sceen_1 and is checked on its own.
        Assert.True(Until(() => Tex("Sceen1/Card2") == "none"));
        Assert.True(Until(() => Get("Camera/Ban") == null));
        // Turning left must move both page objects to wish_Index 2, remove Left and keep Right
        // active.
        Look("Left");
        Assert.True(Until(() => Get("Sceen_2").GetComponent<Move>().wish_Index == 2));
        Assert.True(Until(() => Get("Sceen1").GetComponent<Move>().wish_Index == 2 && Get("Left") == null));
        Assert.True(Get("Right").activeSelf);
    }

    [Fact]
    public void FlippingACardShowsOpenInstallOrDownload()
    {
        using Launcher launcher = new Launcher(11, "com.test.app1");
        Directory.CreateDirectory(launcher.Apks("Install"));
        File.WriteAllBytes(Path.Combine(launcher.Apks("Install"), "com.test.app2.apk"), Apk(2));
        launcher.Start("Store");
        Assert.True(Until(() => Tex("Sceen_1/Card3") == "app3.png" && Get("Camera/Ban") == null));
        string[] shown = { "open", "install", "download" };
        for (int i = 1; i <= 3; i++)
        {
            GameObject card = Get("Sceen_1/Card" + i);
            // The card's start position is kept so the flip back can be checked by its z value.
            Vector3 home = card.transform.position;
            Look("Sceen_1/Card" + i);
            Assert.True(Until(() => Tex("Sceen_1/Card" + i + "/QD") == shown[i - 1] && Find<VisualSelection>().wish_StartVisualF));
            Assert.True(Until(() => Tex("Sceen_1/Card" + i + "/Screenshort") == "app" + i + "-shot.png"));
            Look("Sceen_1/Card" + i + "/Back");
            Assert.True(Until(() => Near(card.transform.position.z, home.z) && Find<VisualSelection>().wish_StartVisualZ));
        }
    }

    [Fact]
    public void DownloadThenInstallThenOpenFromAStoreCard()
    {
        using Launcher launcher = new Launcher();
        launcher.Edit(c =>
        {
            // The detail and apk delays keep the download in progress long enough for the button
            // states to be seen one after another.
            c["delay"]["WelrenoHelper/android/vrAppDetail.php?packageName=com.test.app3"] = 3;
            c["delay"]["media/apks/files/com.test.app3.apk"] = 1.5;
        });
        launcher.Start("Store");
        Assert.True(Until(() => Tex("Sceen_1/Card3") == "app3.png" && Get("Camera/Ban") == null));
        Look("Sceen_1/Card3");
        Assert.True(Until(() => Find<VisualSelection>().wish_StartVisualF));
        Look("Sceen_1/Card3/QD");
        string apk = Path.Combine(launcher.Apks("Install"), "com.test.app3.apk");
        Assert.True(Until(() => Tex("Sceen_1/Card3/QD") == "install"));
        // The finished apk must match Apk(3) byte for byte and leave the Temporary folder empty.
        Assert.Equal(Apk(3), File.ReadAllBytes(apk));
        Assert.Empty(Directory.GetFiles(launcher.Apks("Temporary")));
        Assert.True(Until(() => Tex("Sceen_1/Card3/QD") == "open"));
        Assert.Contains("com.test.app3", File.ReadAllLines(Engine.InstalledFile));
        Assert.True(Until(() => PlayerPrefs.GetString("DesktopApp").Contains("com.test.app3")));
        Assert.True(Until(() => Engine.Opened.Contains("com.test.app3")));
        Assert.DoesNotContain(launcher.Errors, e => e.Contains("Exception"));
    }

    /// <summary>
    /// The menu rests at y -1 with ScreenBan present when shown, and at y -8 with ScreenBan gone
    /// when hidden.
    /// </summary>
    [Fact]
    public void TheFloatingMenuOpensLightsTheGazedButtonAndCloses()
    {
        using Launcher launcher = new Launcher();
        launcher.Start("Homepage");
        GameObject item = Get("Item");
        Assert.True(Until(() => Get("Camera/Ban") == null));
        Look("showItem");
        Assert.True(Until(() => Near(item.transform.position.y, -1) && Get("ScreenBan") != null));
        Look("hideItem");
        Assert.True(Until(() => Near(item.transform.position.y, -8) && Get("ScreenBan") == null));
        Look("showItem");
        Assert.True(Until(() => Near(item.transform.position.y, -1)));
        Look("Item/Store");
        Assert.True(Until(() => Get("Item/Store/Store").renderer.material.color.a == 1));
        Assert.True(Until(() => Application.loadedLevelName == "Store"));
    }

    /// <summary>
    /// With a gamepad connected, gaze selection turns off and keys take over: D marks the next
    /// tile, JoystickButton1 confirms, JoystickButton3 opens the menu and A turns the store page.
    /// </summary>
    [Fact]
    public void TheGamepadTurnsGazeOffAndMovesConfirmsAndOpensTheMenu()
    {
        using Launcher launcher = new Launcher();
        Engine.Gamepad = true;
        launcher.Start("Homepage");
        Assert.True(Until(() => !Find<VisualSelection>().wish_HandShank && Get("App1").tag == "Application"));
        Host.Wait(1.6f);
        // The flag is cleared before the key so the assertion after the wait shows that
        // JoystickButton2 left it unset.
        OpenDiveSensor.StartPerspectiveReduction = false;
        Host.Key(KeyCode.JoystickButton2);
        Host.Wait(2.5f);
        Assert.False(OpenDiveSensor.StartPerspectiveReduction);
        Host.Key(KeyCode.D);
        Assert.NotNull(Get("App1/SIDE"));
        Host.Key(KeyCode.JoystickButton1);
        Assert.True(Until(() => Engine.Opened.Contains("com.test.app1")));
        Host.Key(KeyCode.JoystickButton3);
        Assert.NotNull(Get("Item/Store/SIDE"));
        Host.Key(KeyCode.JoystickButton1);
        Assert.True(Until(() => Application.loadedLevelName == "Store" && Tex("Sceen_2/Card1") == "app6.png"));
        Host.Wait(1.6f);
        Host.Key(KeyCode.A);
        Assert.True(Until(() => Get("Sceen_2").GetComponent<Move>().wish_Index == 2));
    }

    /// <summary>
    /// With app2 installed, the other five home apps must be fetched, so five apks end up in the
    /// Install folder and App2's progress label stays empty.
    /// </summary>
    [Fact]
    public void DownloadScreenFetchesTheHomeAppsNotInstalledAndInstallsOnClick()
    {
        using Launcher launcher = new Launcher(11, "com.test.app2");
        launcher.Edit(c =>
        {
            c["delay"]["WelrenoHelper/android/vrAppDetail.php?packageName=com.test.app1"] = 3;
            c["delay"]["media/apks/files/com.test.app1.apk"] = 1.5;
            c["delay"]["WelrenoHelper/android/vrAppUrl.php?packageName=com.test.app3"] = 5;
        });
        launcher.Start("Download");
        // The longer limit covers the 3 s, 1.5 s and 5 s server delays set above.
        Assert.True(Until(() => Text("App6/Progress") == "点击安装", 20));
        Assert.Equal("App 1", Text("App1/Name"));
        Assert.Equal("app1.png", Tex("App1"));
        Assert.Equal("", Text("App2/Progress"));
        Assert.Equal(5, Directory.GetFiles(launcher.Apks("Install")).Length);
        Assert.DoesNotContain(launcher.Errors, e => e.Contains("Exception"));
        Assert.True(Host.Click("App1"));
        Assert.True(Until(() => File.ReadAllLines(Engine.InstalledFile).Contains("com.test.app1")));
    }
}
