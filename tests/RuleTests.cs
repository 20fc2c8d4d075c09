// The rules and error paths the jobs rest on, grouped.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Launcher;

/// <summary>
/// Each test creates its own Launcher in a using statement, so it is disposed when the test ends;
/// Until, Find, Get, Tex, Text, Look and Apk are used unqualified through the static import of
/// Launcher.
/// </summary>
public class RuleTests
{
    [Fact]
    public void HeadCheckCutsTheBodyOutAndRejectsAnotherFirstKey()
    {
        using Launcher launcher = new Launcher();
        HomePageLoad home = new GameObject("home").AddComponent<HomePageLoad>();
        StoreLoad store = new GameObject("store").AddComponent<StoreLoad>();
        // The input puts a byte order mark, a markup tag and a trailing newline around the JSON,
        // and the assertion expects CutOut to return only the object from its opening brace to its
        // closing brace.
        string body = home.CutOut("\uFEFF<br/>{\"vrHomeApps\":[{\"a\":1}]}\n");
        Assert.Equal("{\"vrHomeApps\":[{\"a\":1}]}", body);
        Assert.True(home.judge("\"vrHomeApps\"", body));
        // judge fails when the body is a different object, such as an error reply that lacks the
        // expected first key.
        Assert.False(home.judge("\"vrHomeApps\"", "{\"error\":\"no such package\"}"));
        Assert.Equal("{\"vrAppUrl\":[]}", store.CutOut("{\"vrAppUrl\":[]}"));
        // Text before the opening brace is dropped as well, so the body the store gets starts at
        // the brace.
        Assert.Equal("{\"vrAppUrl\":[1]}", store.CutOut("head{\"vrAppUrl\":[1]}"));
        Assert.True(store.judge("\"vrAppUrl\"", "{\"vrAppUrl\":[]}"));
        Assert.False(store.judge("\"vrAppUrl\"", "{\"vrAppLogo\":[]}"));
    }

    [Fact]
    public void StoreMakesOnePageForUpToFiveAppsAndOneMorePerFive()
    {
        foreach (int apps in new[] { 1, 5, 8 })
        {
            using Launcher launcher = new Launcher(apps);
            launcher.Start("Store");
            // Integer division rounds up to whole pages of five: 1 app gives (1+4)/5 = 1, 5 gives
            // 9/5 = 1 and 8 gives 12/5 = 2.
            int pages = (apps + 4) / 5;
            Assert.True(Until(() => Find<StoreLoad>().wish_floatIndexCurrent == pages && Tex("Sceen_1/Card1") == "app1.png"));
            // wish_ArrayList never holds fewer than two screens, so 1 app still gives Max(2, 1) =
            // 2 entries.
            Assert.Equal(System.Math.Max(2, pages), Find<ControlMove>().wish_ArrayList.Count);
            // Sceen_2 exists exactly when there are more than five apps.
            Assert.Equal(apps > 5, Get("Sceen_2") != null);
            // A single page has nothing to scroll to, so the move checks run only for 8 apps.
            if (pages < 2)
                continue;
            Find<Function>().LeftMove();
            // After one LeftMove Sceen_2 reaches index 2, and a following RightMove puts Sceen_1
            // at 2 and Sceen_2 at 3.
            Assert.True(Until(() => Get("Sceen_2").GetComponent<Move>().wish_Index == 2));
            Find<Function>().RightMove();
            Assert.True(Until(() => Get("Sceen_1").GetComponent<Move>().wish_Index == 2 && Get("Sceen_2").GetComponent<Move>().wish_Index == 3));
            Assert.Empty(launcher.Errors);
        }
    }

    [Fact]
    public void DesktopScrollsToTheLastAppLoadingTheRestAndBackToTheFirst()
    {
        // Twenty-two installed packages are two more than the 20 entries the desktop first shows.
        string[] installed = Enumerable.Range(1, 22).Select(i => "com.test.app" + i).ToArray();
        using Launcher launcher = new Launcher(22, installed);
        launcher.Start("Desktop");
        ControlMove move = null;
        // The lambda stores the found ControlMove in move, so later steps reuse the same instance.
        Assert.True(Until(() => (move = Find<ControlMove>()) != null && move.wish_ArrayList != null && move.wish_ArrayList.Count == 20));
        Host.Wait(0.2f);
        // The count is still 20 after the wait, so the last two apps are added only by scrolling.
        Assert.Equal(20, move.wish_ArrayList.Count);
        Function function = Find<Function>();
        for (int i = 0; i < 21; i++)
            function.LeftMove();
        // Twenty-one left moves reach the 22nd app, which is then at index 3 while the first app
        // is at index 0.
        Assert.Equal(22, move.wish_ArrayList.Count);
        Assert.Equal(3, (move.wish_ArrayList[21] as GameObject).GetComponent<Move>().wish_Index);
        Assert.True(Until(() => (move.wish_ArrayList[21] as GameObject).renderer.material.mainTexture.name == "app22.png"));
        Assert.Equal(0, (move.wish_ArrayList[0] as GameObject).GetComponent<Move>().wish_Index);
        for (int i = 0; i < 21; i++)
            function.RightMove();
        // After 21 right moves the first five entries have indices 3, 4, 5, 6 and 6, and the first
        // entry is tagged Application again.
        Assert.Equal(new[] { 3, 4, 5, 6, 6 }, move.wish_ArrayList.Cast<GameObject>().Take(5).Select(go => go.GetComponent<Move>().wish_Index));
        Assert.Equal("Application", (move.wish_ArrayList[0] as GameObject).tag);
    }

    [Fact]
    public void AFailedInstallLeavesTheInstallButton()
    {
        using Launcher launcher = new Launcher();
        // The APK is written to the Install folder before the store starts, so card 2 shows the
        // install button.
        string apk = Path.Combine(launcher.Apks("Install"), "com.test.app2.apk");
        Directory.CreateDirectory(launcher.Apks("Install"));
        File.WriteAllBytes(apk, Apk(2));
        launcher.Start("Store");
        Assert.True(Until(() => Tex("Sceen_1/Card2") == "app2.png" && Get("Camera/Ban") == null));
        Look("Sceen_1/Card2");
        Assert.True(Until(() => Tex("Sceen_1/Card2/QD") == "install" && Find<VisualSelection>().wish_StartVisualF));
        // Deleting the APK before the click makes the install fail, so the button stays on install
        // and the installed-packages file stays empty.
        File.Delete(apk);
        Look("Sceen_1/Card2/QD");
        Host.Wait(1.5f);
        Assert.Equal("install", Tex("Sceen_1/Card2/QD"));
        Assert.Empty(File.ReadAllLines(Engine.InstalledFile));
    }

    [Fact]
    public void AnInterruptedDownloadResumesFromItsPartialFile()
    {
        using Launcher launcher = new Launcher();
        Directory.CreateDirectory(launcher.Apks("Temporary"));
        // A partial file holds the first 1000 bytes of app 3, and the finished APK must equal all
        // of Apk(3), so the download has to carry on from that file.
        File.WriteAllBytes(Path.Combine(launcher.Apks("Temporary"), "com.test.app3.welreno"), Apk(3).Take(1000).ToArray());
        launcher.Start("Store");
        Assert.True(Until(() => Tex("Sceen_1/Card3") == "app3.png" && Get("Camera/Ban") == null));
        Look("Sceen_1/Card3");
        Assert.True(Until(() => Find<VisualSelection>().wish_StartVisualF));
        Look("Sceen_1/Card3/QD");
        Assert.True(Until(() => Tex("Sceen_1/Card3/QD") == "install"));
        Assert.Equal(Apk(3), File.ReadAllBytes(Path.Combine(launcher.Apks("Install"), "com.test.app3.apk")));
    }

    [Fact]
    public void ALogoTimeOutAsksForRefreshAndTheRefreshLoadsIt()
    {
        using Launcher launcher = new Launcher();
        // With the logo reply delayed by 10.5 seconds, the 12-second wait sees App1 switch to
        // RefreshApplication with the default texture.
        launcher.Edit(c => c["delay"]["WelrenoHelper/android/vrAppLogo.php?packageName=com.test.app1"] = 10.5);
        launcher.Start("Homepage");
        Assert.True(Until(() => Get("App1").tag == "RefreshApplication", 12));
        Assert.Equal("default", Tex("App1"));
        // TextureURL is set within 3 seconds, but half a second later the texture is still
        // default, so only the Refresh button loads the logo.
        Assert.True(Until(() => Get("App1").GetComponent<PackageName>().TextureURL != null, 3));
        Host.Wait(0.5f);
        Assert.Equal("default", Tex("App1"));
        Look("App1");
        Assert.True(Until(() => Get("App1/Refresh") != null));
        Look("App1/Refresh");
        Assert.True(Until(() => Tex("App1") == "app1.png" && Get("App1").tag == "Application"));
    }

    [Fact]
    public void DownloadScreenSaysWhenTheNetworkIsGoneAndRefreshGoesOn()
    {
        using Launcher launcher = new Launcher();
        // Delaying the APKs for apps 2 to 6 by 1.5 seconds keeps them downloading when the network
        // goes off.
        launcher.Edit(c => { for (int i = 2; i <= 6; i++) c["delay"]["media/apks/files/com.test.app" + i + ".apk"] = 1.5; });
        launcher.Start("Download");
        Assert.True(Until(() => Text("App1/Progress") == "点击安装"));
        Engine.Network = false;
        // With no network the title reports the lost connection and the Refresh button is hidden;
        // once the network returns, Refresh reappears and the title is empty.
        Assert.True(Until(() => Text("Title") == "当前无网络连接" && Get("Refresh") == null, 5));
        Engine.Network = true;
        Assert.True(Until(() => Get("Refresh") != null && Text("Title") == "", 5));
        Assert.True(Host.Click("Refresh"));
        // After Refresh is clicked, app 6 reaches the same progress text that app 1 showed, within
        // 20 seconds.
        Assert.True(Until(() => Text("App6/Progress") == "点击安装", 20));
    }

    [Fact]
    public void AnEmptyInstalledListLeavesTheDesktopEmptyAndNothingInstalled()
    {
        using Launcher launcher = new Launcher();
        launcher.Start("Desktop");
        // The test waits until the Desktop preference is 1 and the Desktop item's collider is
        // enabled.
        Assert.True(Until(() => PlayerPrefs.GetInt("Desktop") == 1 && Get("Item/Desktop").collider.enabled));
        Assert.Equal("{\"package_name\":[]}", PlayerPrefs.GetString("DesktopApp"));
        Host.Wait(0.5f);
        // Every desktop slot has a null package, and BtnState reports app 1 as not installed.
        Assert.All(Find<ControlMove>().wish_ArrayList.Cast<GameObject>(), go => Assert.Null(go.GetComponent<PackageName>().package));
        Assert.False(Find<BtnState>().State("com.test.app1"));
        Assert.Empty(launcher.Errors);
    }
}
