// The engine's part: builds each scene's objects with the scripts attached and the inspector values they read.
// No art: textures are blank placeholders named for what they stand for.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each static scene builder creates fresh objects and wires their public fields by hand, the way
/// the inspector would. The engine calls them by name after Register.
/// </summary>
public static class Scenes
{
    public static float GazeSeconds = 1.5f;   // how long the gaze rests on a thing before it acts
    public static readonly Dictionary<GameObject, Action> Clicks = new Dictionary<GameObject, Action>();   // NGUI clicks

    /// <summary>
    /// The names given here are the ones Engine.LoadLevel, the Host commands and the Scene-tagged
    /// nodes use.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Logo", Logo);
        Engine.RegisterScene("Homepage", Homepage);
        Engine.RegisterScene("Desktop", Desktop);
        Engine.RegisterScene("Store", Store);
        Engine.RegisterScene("Download", Download);
    }

    /// <summary>
    /// The Homepage node is tagged "Scene" with a collider, but it starts hidden. Only the Logo
    /// script, which receives it as wish_LZ, can bring it into play.
    /// </summary>
    static void Logo()
    {
        GameObject screen = Node("Screen", null, 0, 0, 10);
        Rig(screen);
        GameObject enter = Hidden(Node("Homepage", screen, 0, 0, 0, "Scene", "enter", true, 4, 2));
        Node("Logo", null, 0, 0, 0).AddComponent<Logo>().wish_LZ = enter;
    }

    /// <summary>
    /// In the side array, slot 0 is the Store node's frame, slots 1–6 are the six tiles' SIDE
    /// children, and slot 7 is the Desktop node's frame.
    /// </summary>
    static void Homepage()
    {
        GameObject screen = Node("Screen", null, 0, 0, 10);
        VisualSelection vs = Rig(screen);
        GameObject home = Node("HomePage", screen, 0, 0, 0);
        HomePage page = home.AddComponent<HomePage>();
        vs.wish_HomePageLoad = home.AddComponent<HomePageLoad>();
        vs.wish_HomePageLoad.wish_HomePage = page;
        vs.wish_HomePageLoad.wish_MR = Tex("default");
        GameObject[] side = new GameObject[8];
        side[0] = Side(Node("Store", screen, -8, 0, 0, "Scene", "Store", true, 2.5f, 5));
        page.wish_Screen = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // The column is i % 3, giving x = -3.5, 0 or 3.5. The first three tiles sit at y 1.5
            // and the last three at -1.5. For example, i = 4 lands at (0, -1.5).
            page.wish_Screen[i] = Tile("App" + (i + 1), screen, -3.5f + 3.5f * (i % 3), i < 3 ? 1.5f : -1.5f);
            // Tile colliders start disabled, so gaze cannot pick a tile until something re-enables
            // it.
            page.wish_Screen[i].GetComponent<BoxCollider>().enabled = false;
            side[i + 1] = Child(page.wish_Screen[i], "SIDE");
        }
        GameObject desktop = Node("Desktop", screen, 8, 0, 0, "Scene", "Desktop", true, 2.5f, 5);
        desktop.GetComponent<BoxCollider>().enabled = false;
        side[7] = Side(desktop);
        home.AddComponent<HomePageHandShank>().wish_side = side;
        // vs.wish_LocalhostApp_Home and the HandShank component both exist only because Rig added
        // them to the camera just above.
        vs.wish_LocalhostApp_Home.wish_Desktop2 = desktop;
        vs.GetComponent<HandShank>().wish_Homepage = home;
    }

    static void Desktop()
    {
        GameObject screen = Node("Screen", null, 0, 0, 10);
        VisualSelection vs = Rig(screen);
        // The carousel spacing is 3.5 in x and 1 in z. Carousel must run after Rig, because it
        // reaches the HandShank on the camera.
        ControlMove move = Carousel(vs, 3.5f, 1);
        DesktopLoad load = move.gameObject.AddComponent<DesktopLoad>();
        move.wish_DesktopLoad = load;
        load.wish_ControlMove = move;
        load.wish_MR = Tex("default");
        load.wish_MainSceen = Node("MainSceen", screen, 0, 0, 0).transform;
        // The prefab tile sits at the screen's depth, z 10. Each copy later eases toward its
        // carousel slot at 0.3 of the remaining distance per step through Move.
        load.wish_prefab = Tile("App", null, 0, 0, 10);
        load.wish_prefab.AddComponent<Move>().wish_Speed = 0.3f;
        Engine.MakePrefab(load.wish_prefab);
        move.wish_Screen = new GameObject[3];
        for (int i = 0; i < 3; i++)
            move.wish_Screen[i] = Copy(load.wish_prefab, "App", load.wish_MainSceen, 3 + i);
        load.wish_Sceen_1 = move.wish_Screen[0];
        load.wish_Sceen_2 = move.wish_Screen[1];
        load.wish_Sceen_3 = move.wish_Screen[2];
    }

    static void Store()
    {
        GameObject screen = Node("Screen", null, 0, 0, 10);
        VisualSelection vs = Rig(screen);
        ControlMove move = Carousel(vs, 14, 2);
        move.wish_FlipResults = Node("FlipResults", null, 0, 0, 5);
        move.wish_FilpTimeLimit = 0.5f;
        // The node named Left is placed at x 9.5 and the node named Right at x -9.5, each tagged
        // "Page" with the texture named after its name.
        move.wish_L = Node("Left", screen, 9.5f, 0, -1, "Page", "left", true, 1, 2);
        move.wish_R = Node("Right", screen, -9.5f, 0, -1, "Page", "right", true, 1, 2);
        StoreLoad load = move.gameObject.AddComponent<StoreLoad>();
        vs.wish_StoreLoad = move.wish_StoreLoad = load;
        load.wish_ControlMove = move;
        load.wish_MainSceen = Node("MainSceen", screen, 0, 0, 0).transform;
        load.wish_MR = Tex("default");
        load.wish_MR2 = Tex("none");
        GameObject page = Page();
        Engine.MakePrefab(page);
        // The page prefab is also registered as the resource "Sceen1", so it can be loaded by that
        // name as well as copied here.
        Engine.RegisterResource("Sceen1", page);
        // The two pages get indices 2 and 3. Index 2 is the Store centre slot, so Sceen_1 starts
        // in the middle and Move.Mark hands it to HandShank.
        move.wish_Screen = new GameObject[] { Copy(page, "Sceen_1", load.wish_MainSceen, 2), Copy(page, "Sceen_2", load.wish_MainSceen, 3) };
        load.wish_Sceen_1 = move.wish_Screen[0];
        load.wish_Sceen_2 = move.wish_Screen[1];
    }

    static void Download()
    {
        // Clicks is static and outlives scene loads. Clearing it drops handlers keyed to the
        // previous scene's objects before this scene adds its own.
        Clicks.Clear();
        GameObject ui = Node("DownloadUI", null, 0, 0, 10);
        DownloadUI download = ui.AddComponent<DownloadUI>();
        download.wish_HomePage = ui.AddComponent<HomePage>();
        download.wish_MR = Tex("default");
        download.wish_NetWorkUILabelTitle = Node("Title", ui, 0, 4, 0).AddComponent<UILabel>();
        download.wish_RefreshBtn = Node("Refresh", ui, 0, -4, 0, null, null, true);
        download.wish_RefreshBtn.AddComponent<UILabel>().text = "刷新";
        // A click on the Refresh button calls download.restart.
        Clicks[download.wish_RefreshBtn] = download.restart;
        download.wish_Download = ui.AddComponent<wishDownload>();
        download.wish_Download.wish_RefreshBtn = download.wish_RefreshBtn;
        download.wish_CheckApp = ui.AddComponent<BtnState>();
        ui.AddComponent<Net>();
        ui.AddComponent<LocalhostApp_Home>().wish_Desktop1 = download.wish_RefreshBtn;   // asks the device for the installed list
        download.wish_HomePage.wish_Screen = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // The six apps run in a row at x = -5 + 2i, that is -5, -3, -1, 1, 3 and 5, all with
            // colliders that start disabled.
            GameObject app = Node("App" + (i + 1), ui, -5 + 2 * i, 0, 0, null, null, true);
            app.GetComponent<BoxCollider>().enabled = false;
            app.AddComponent<UITexture>();
            app.AddComponent<PackageName>();
            // Each app's click goes to its own wishButton.OnInstallClick.
            Clicks[app] = app.AddComponent<wishButton>().OnInstallClick;
            Node("Name", app, 0, -1, 0).AddComponent<UILabel>();
            Node("Progress", app, 0, -1.5f, 0).AddComponent<UILabel>();
            download.wish_HomePage.wish_Screen[i] = app;
        }
    }

    // The camera with gaze, gamepad, the fade mask, the floating menu and the scripts every gaze scene has.
    static VisualSelection Rig(GameObject screen)
    {
        // The camera sits at the origin. The screens sit at z 10 in front of it, and the mask and
        // icons sit between.
        GameObject camera = Node("Camera", null, 0, 0, 0);
        VisualSelection vs = camera.AddComponent<VisualSelection>();
        // Reflection fills every public float field of VisualSelection. Fields whose names end in
        // "Limit" get GazeSeconds, and every other float gets a fifth of it. With the default 1.5
        // that gives 1.5 and 0.3.
        foreach (FieldInfo f in typeof(VisualSelection).GetFields())
            if (f.FieldType == typeof(float))
                f.SetValue(vs, f.Name.EndsWith("Limit") ? GazeSeconds : GazeSeconds / 5);
        // These assignments come after the reflection loop, so any float set from here on would
        // override it.
        vs.wish_SelectionPonit = Node("SelectionPonit", camera, 0, 0, 0);
        vs.wish_VisualSelectionInitialIcon = Node("InitialIcon", camera, 0, 0, 1, null, "gaze");
        vs.wish_VisualSelectionPickOnIcon = Node("PickOnIcon", camera, 0, 0, 1, null, "gaze1");
        VisualSelectionPickOnIcon icon = vs.wish_VisualSelectionPickOnIcon.AddComponent<VisualSelectionPickOnIcon>();
        icon.wish_VisualSelectionPickOnIcon = new Texture[] { Tex("gaze1"), Tex("gaze2"), Tex("gaze3") };
        // Only the initial gaze icon starts visible. The pick-on icon, with its three frames, is
        // hidden until used.
        Hidden(vs.wish_VisualSelectionPickOnIcon);
        // The Ban mask sits 0.5 in front of the camera and carries the fade script that Function
        // drives for scene changes and app launches.
        vs.wish_ban = Node("Ban", camera, 0, 0, 0.5f, null, "ban");
        vs.wish_ban.AddComponent<ChangeSceneOrFunction>().wish_VisualSelection = vs;
        vs.wish_VisualSelectionApp = Node("VisualSelectionApp", null, 0, 0, 0);
        GameObject function = Node("Function", null, 0, 0, 0);
        vs.wish_Function = function.AddComponent<Function>();
        vs.wish_Function.wish_VisualSelection = vs;
        vs.wish_BtnState = camera.AddComponent<BtnState>();
        vs.wish_Download = camera.AddComponent<wishDownload>();
        vs.wish_Download.wish_RefreshBtn = Node("RefreshBtn", null, 0, 0, 0);

        // The floating menu starts at y -8, below the screen. The menu nodes sit at x -3, 0 and 3,
        // each with a glow child and a hidden frame.
        GameObject item = Node("Item", null, 0, -8, 10);
        ItemBK bk = item.AddComponent<ItemBK>();
        GameObject[] menu = new GameObject[3];
        bk.wish_Side = new GameObject[3];
        string[] names = { "Store", "Homepage", "Desktop" };
        for (int i = 0; i < 3; i++)
        {
            menu[i] = Node(names[i], item, -3 + 3 * i, 0, 0, "Scene", names[i], true, 2, 1);
            Node(names[i], menu[i], 0, 0, -0.05f, null, "glow");
            bk.wish_Side[i] = Side(menu[i]);
        }
        bk.wish_Store = menu[0];
        bk.wish_Homepage = menu[1];
        bk.wish_Desktop = menu[2];
        // The Desktop menu button's collider starts disabled. This button is also passed to
        // LocalhostApp_Home as wish_Desktop1 below.
        menu[2].GetComponent<BoxCollider>().enabled = false;
        Node("hideItem", item, 0, -1.5f, 0, "hideItem", "hideItem", true, 2, 1);
        // showItem hangs on the screen and hideItem hangs on the menu itself, so each one moves
        // together with the panel it belongs to.
        Node("showItem", screen, 6, -4.5f, 0, "showItem", "showItem", true, 2, 1);
        ItemMove im = vs.wish_ItemMove = camera.AddComponent<ItemMove>();
        im.wish_Screen = screen;
        im.wish_Item = item;
        im.wish_ScreenMovePonit = Node("ScreenMovePonit", null, 0, 6, 10);
        im.wish_ItemMovePonit = Node("ItemMovePonit", null, 0, -1, 10);
        // ScreenBan starts hidden at z 9, just in front of the screen. ItemBan sits 0.2 in front
        // of the menu.
        im.wish_ScreenBan = Hidden(Node("ScreenBan", null, 0, 0, 9, null, "ban"));
        im.wish_ItemBan = Node("ItemBan", item, 0, 0, -0.2f, null, "ban");
        im.wish_MoveTimeLimit = 0.5f;
        im.wish_Speed = 0.3f;
        vs.wish_ItemBK = bk;

        vs.wish_LocalhostApp_Home = camera.AddComponent<LocalhostApp_Home>();
        vs.wish_LocalhostApp_Home.wish_Desktop1 = menu[2];
        HandShank pad = camera.AddComponent<HandShank>();
        pad.wish_VisualSelection = camera;
        pad.wish_VisualInitalIcon = vs.wish_VisualSelectionInitialIcon;
        pad.wish_VisualPickOnIcon = vs.wish_VisualSelectionPickOnIcon;
        pad.wish_Item = item;
        pad.wish_Function = function;
        return vs;
    }

    // The Desktop's and Store's carousel: slots from the centre (0, 0, 10) outwards.
    static ControlMove Carousel(VisualSelection vs, float goX, float goZ)
    {
        ControlMove move = Node("ControlMove", null, 0, 0, 0).AddComponent<ControlMove>();
        move.wish_InitZ = 10;
        move.wish_GoX = goX;
        move.wish_GoZ = goZ;
        move.wish_VisualSelection = vs;
        // The same ControlMove goes to both VisualSelection and the camera's HandShank. This
        // relies on Rig having already added the HandShank.
        vs.wish_ControlMove = vs.GetComponent<HandShank>().wish_ControlMove = move;
        return move;
    }

    // An app tile of the Homepage and Desktop: its logo, and the Start and Refresh buttons the gaze shows.
    static GameObject Tile(string name, GameObject parent, float x, float y, float z = 0)
    {
        // The tile is a 3 × 2.5 collider showing the loading animation until its logo arrives.
        GameObject app = Loading(Node(name, parent, x, y, z, null, "loading1", true, 3, 2.5f));
        app.AddComponent<PackageName>();
        app.AddComponent<IsStart>();
        // Start and Refresh occupy the same hidden spot below the tile and 0.3 nearer the camera,
        // so the one that gets shown appears in the same place.
        Hidden(Node("Start", app, 0, -0.8f, -0.3f, "Package", "start", true, 1.5f, 0.6f));
        Hidden(Node("Refresh", app, 0, -0.8f, -0.3f, "Refresh", "refresh", true, 1.5f, 0.6f));
        Side(app);
        return app;
    }

    // A Store page (the prefab "Sceen1"): one essence card and five app cards.
    static GameObject Page()
    {
        GameObject page = Node("Sceen1", null, 0, 0, 10);
        Move move = page.AddComponent<Move>();
        move.wish_Speed = 0.3f;
        move.wish_side = Side(page);
        move.wish_side.name = "Side";
        move.wish_GradientObj = new GameObject[6];
        move.wish_SideObj = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Card 0 is the 3 × 5 card at x -5. Cards 1–5 are 2.6 × 2.6: x = -1.5 + 3·((i−1) % 3)
            // and y = 1.4 for i < 4, otherwise -1.4. So cards 1–3 sit at -1.5, 1.5 and 4.5 on top,
            // and cards 4–5 sit at -1.5 and 1.5 below.
            move.wish_GradientObj[i] = i == 0 ? Card("Card0", page, -5, 0, 3, 5) : Card("Card" + i, page, -1.5f + 3 * ((i - 1) % 3), i < 4 ? 1.4f : -1.4f, 2.6f, 2.6f);
            move.wish_SideObj[i] = Child(move.wish_GradientObj[i], "SIDE");
        }
        return page;
    }

    // A Store card: front (logo, name, stars, size, description, screenshot) and, behind it, the buttons a flip shows.
    static GameObject Card(string name, GameObject page, float x, float y, float w, float h)
    {
        // The card's collider starts disabled.
        GameObject card = Loading(Node(name, page, x, y, 0, "StoreApp", "loading1", true, w, h));
        card.GetComponent<BoxCollider>().enabled = false;
        card.AddComponent<StoreLoadTextAndTexture>();
        // Name, rating and size rows step down from the card's top edge by 0.3 each, 0.02 in front
        // of the card.
        Node("Name", card, 0, h / 2 - 0.3f, -0.02f).AddComponent<TextMesh>();
        Pingfen pf = Node("PF", card, 0, h / 2 - 0.6f, -0.02f).AddComponent<Pingfen>();
        pf.wish_Star = new GameObject[5];
        // The five stars run from x -0.4 to 0.4 in steps of 0.2, all hidden until Pingfen.PF
        // lights them.
        for (int i = 0; i < 5; i++)
            pf.wish_Star[i] = Hidden(Node("Star", pf.gameObject, -0.4f + 0.2f * i, 0, 0, null, "star"));
        Node("DX", card, 0, h / 2 - 0.9f, -0.02f).AddComponent<TextMesh>();
        Node("JJ", card, 0, 0, -0.02f).AddComponent<TextMesh>().text = "简介：";
        Loading(Node("Screenshort", card, 0, -0.3f, -0.02f, null, "loading1"));
        Hidden(Node("Refresh", card, 0, -0.8f, -0.3f, "Refresh", "refresh", true, 1, 0.5f));
        Side(card);
        // QD and Back sit at the card's bottom, 0.3 behind it at positive z, on opposite sides of
        // x.
        GameObject qd = Node("QD", card, -0.6f, 0.4f - h / 2, 0.3f, "Download", "download", true, 1, 0.5f);
        qd.AddComponent<PackageName>();
        statebtn state = qd.AddComponent<statebtn>();
        // States 1 and 6 both show the download texture.
        state.wish_1 = state.wish_6 = Tex("download");
        state.wish_2 = Tex("install");
        state.wish_3 = Tex("open");
        state.wish_4 = Tex("null");
        state.wish_5 = Tex("downloading");
        state.wish_JD = Hidden(Node("JD", qd, 0, 0, -0.02f));
        state.wish_JD.AddComponent<TextMesh>();
        GameObject back = Node("Back", card, 0.6f, 0.4f - h / 2, 0.3f, "StoreAppBack", "back", true, 1, 0.5f);
        card.AddComponent<BACKUI>().wish_BackSide = new GameObject[] { Side(qd), Side(back) };
        // The Side helper gives the frame no tag, so the back button's frame is tagged here to
        // match the button.
        card.GetComponent<BACKUI>().wish_BackSide[1].tag = "StoreAppBack";
        return card;
    }

    /// <summary>
    /// Instantiate puts the copy at the prefab's position with no rotation. Renaming it removes the
    /// "(Clone)" suffix. The prefab must carry a Move, or the index assignment fails on null.
    /// </summary>
    static GameObject Copy(GameObject prefab, string name, Transform parent, int index)
    {
        GameObject copy = UnityEngine.Object.Instantiate(prefab, prefab.transform.position, Quaternion.identity) as GameObject;
        copy.name = name;
        copy.transform.parent = parent;
        copy.GetComponent<Move>().wish_Index = index;
        return copy;
    }

    static GameObject Node(string name, GameObject parent, float x, float y, float z, string tag = null, string texture = null, bool collider = false, float w = 1, float h = 1)
    {
        GameObject go = new GameObject(name);
        // Offsets are added to the parent's world position, or to the origin when there is no
        // parent. The scale is set to w × h × 0.1 before the object is parented.
        go.transform.position = (parent == null ? Vector3.zero : parent.transform.position) + new Vector3(x, y, z);
        go.transform.localScale = new Vector3(w, h, 0.1f);
        if (parent != null)
            go.transform.parent = parent.transform;
        if (tag != null)
            go.tag = tag;
        // A Renderer is added only when a texture name is given. A collider is added only on
        // request, and the tag is set only when one is given.
        if (texture != null)
            go.AddComponent<Renderer>().material.mainTexture = Tex(texture);
        if (collider)
            go.AddComponent<BoxCollider>();
        return go;
    }

    static GameObject Loading(GameObject go)
    {
        LoadAnimation load = go.AddComponent<LoadAnimation>();
        // The loading animation alternates two frames every 0.2 s.
        load.wish_LoadAnimation = new Texture[] { Tex("loading1"), Tex("loading2") };
        load.wish_Eachtime = 0.2f;
        return go;
    }

    static GameObject Side(GameObject parent)
    {
        // The frame sits 0.05 nearer the camera than its parent and starts hidden.
        return Hidden(Node("SIDE", parent, 0, 0, -0.05f, null, "side"));
    }

    static GameObject Child(GameObject parent, string name)
    {
        // Only direct children are searched. The first one with a matching name wins, and null is
        // returned when none matches.
        foreach (Transform t in parent.transform)
            if (t.name == name)
                return t.gameObject;
        return null;
    }

    static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    static Texture Tex(string name)
    {
        // Each call makes a new texture object, so two calls with the same name give distinct
        // objects that share only the name.
        return new Texture { name = name };
    }
}
