// The start: builds in code the two scenes that Unity would load from its scene files, with the
// objects, names, tags and references that the scripts look up, and wires each control to the handler
// a Unity scene would wire. The engine's part and no more.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Themes run from 1 to this number inclusive, with one artifact and one minimap indicator for
    /// each theme.
    /// </summary>
    public const int ARTIFACTS = 24;
    /// <summary>
    /// Radius, in world units, of the circle of artifacts around the origin.
    /// </summary>
    public const float ARTIFACT_RING = 20f;

    /// <summary>
    /// Only these two scene names are known, and any other name throws, so loading an unknown scene
    /// fails instead of leaving an empty scene.
    /// </summary>
    public static void Build(string scene)
    {
        if (scene == "Login")
        {
            BuildLogin();
        }
        else if (scene == "MainGame")
        {
            BuildMainGame();
        }
        else
        {
            throw new ArgumentException("No scene " + scene);
        }
    }

    static void BuildLogin()
    {
        // The MainCamera tag is what tag-based camera lookups search for.
        Obj("Main Camera").AddComponent<Camera>().tag = "MainCamera";
        GameObject events = Obj("EventSystem");
        events.AddComponent<EventSystem>();
        events.AddComponent<TabWorkaround>();
        // Named Data because InfoHandler looks up an object of that name, and BuildMainGame
        // creates none.
        Obj("Data").AddComponent<Data>();

        GameObject menu = CanvasObj("MainMenu", true);
        // LanguageManager and Scene1Localization share one object, and loc is given every text
        // that the login scene translates.
        Scene1Localization loc = Obj("LanguageManager").AddComponent<LanguageManager>().gameObject.AddComponent<Scene1Localization>();
        ButtonHandler bh = Obj("ButtonHandler").AddComponent<ButtonHandler>();
        loc.bh = bh;
        loc.title = Label("Title", menu);
        Label("failureText", menu);
        bh.mailField = Field("MailField", menu);
        bh.passField = Field("PassField", menu);
        bh.ticketField = Field("TicketField", menu);
        // Down navigation forms a loop of mail, pass and ticket, so moving down from the ticket
        // field returns to the mail field.
        bh.mailField.selectOnDown = bh.passField;
        bh.passField.selectOnDown = bh.ticketField;
        bh.ticketField.selectOnDown = bh.mailField;
        // Btn returns the button's label, so loc gets the label to translate while the click goes
        // to bh.
        loc.login = Btn("LoginButton", menu, bh.Authenticate);
        loc.guest = Btn("GuestButton", menu, bh.Guest);
        loc.register = Btn("RegisterButton", menu, bh.Register);
        loc.exit = Btn("ExitButton", menu, bh.CloseGame);
        // The language buttons pass 1 (English) or 2 (Greek), the same numbers the MainGame
        // settings buttons pass to ChangeLanButton.
        Btn("EnglishButton", menu, () => loc.TranslateScene1(1), "English");
        Btn("GreekButton", menu, () => loc.TranslateScene1(2), "Ελληνικά");
        loc.click2continue = Label("Click2Continue", menu);

        GameObject howTo = CanvasObj("HowToPlay", true);
        loc.h1 = Label("H1", howTo);
        loc.h2 = Label("H2", howTo);
        loc.h3 = Label("H3", howTo);
        loc.h4 = Label("H4", howTo);
        loc.h5 = Label("H5", howTo);
        loc.h6 = Label("H6", howTo);

        // Credits open from the menu; the controller's 10 s count starts when they first show.
        GameObject credits = CanvasObj("Credits", true);
        // The controller holds both canvases, and escMenu is the main menu's canvas.
        CreditController creditController = credits.AddComponent<CreditController>();
        creditController.credits = credits.GetComponent<Canvas>();
        creditController.escMenu = menu.GetComponent<Canvas>();
        loc.melbetix = Label("Melbetix", credits);
        loc.tordetro = Label("Tordetro", credits);
        loc.alriren = Label("Alriren", credits);
        loc.cydatix = Label("Cydatix", credits);
        loc.filologos1 = Label("Filologos1", credits);
        loc.filologos2 = Label("Filologos2", credits);
        Btn("CloseCreditsButton", credits, creditController.btnClicked, "X");
        // Btn returns only the label, so the Button itself is found again by its name under the
        // credits object.
        creditController.btn = credits.transform.Find("CloseCreditsButton").GetComponent<Button>();
        // Deactivated only after all children and references are set; CreditsButton turns the
        // object on again.
        credits.SetActive(false);
        loc.credits = Btn("CreditsButton", menu, () =>
        {
            credits.SetActive(true);
            // The Canvas is enabled as well as the object, because Shell.Click treats a disabled
            // Canvas as hidden even on an active object.
            creditController.credits.enabled = true;
        });
    }

    static void BuildMainGame()
    {
        Obj("EventSystem").AddComponent<EventSystem>();
        Obj("Directional Light").AddComponent<Light>();
        Obj("LanguageManager").AddComponent<LanguageManager>();
        // The floor's centre is at -0.5 and its height is 1, so its top is at y = 0; its 200 by
        // 200 extent holds the artifact ring of radius 20 well inside.
        Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(200, 1, 200));

        // The player stands on the floor at the centre of the ring of artifacts.
        GameObject player = Obj("Player");
        player.tag = "Player";
        // At y = 1 the 2-high box collider spans y 0 to 2, so the player stands on the floor's
        // top.
        player.transform.position = new Vector3(0, 1, 0);
        PlayerController playerController = player.AddComponent<PlayerController>();
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody>().mass = 20;
        player.AddComponent<BoxCollider>().size = new Vector3(0.6f, 2, 0.6f);
        player.AddComponent<AudioSource>();
        GameObject followPoint = Obj("CameraFollowObj", player);
        // The follow point starts at world (0, 1.6, 0), 0.6 above the player's origin.
        followPoint.transform.localPosition = new Vector3(0, 0.6f, 0);

        GameObject cameraBase = Obj("CameraBase");
        // The base starts on the follow point, so CameraFollow's LateUpdate, which moves it at
        // most CameraMoveSpeed times deltaTime per frame, begins with no lag to make up.
        cameraBase.transform.position = followPoint.transform.position;
        CameraFollow follow = cameraBase.AddComponent<CameraFollow>();
        follow.target = followPoint.transform;
        GameObject pivot = Obj("CameraPivot", cameraBase);
        pivot.AddComponent<ThirdPersonCamera>().target = cameraBase.transform;
        // The rig is base, then pivot, then camera, so turning the base in CameraFollow.Update
        // swings the camera around the follow point.
        GameObject mainCamera = Obj("Main Camera", pivot);
        mainCamera.tag = "MainCamera";
        // One unit behind the pivot along its local back axis.
        mainCamera.transform.localPosition = new Vector3(0, 0, -1);
        Camera camera = mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<CameraCollision>();
        mainCamera.AddComponent<CameraCollision2>().player = player.transform;
        // CameraChange receives the camera base, the root of the whole rig, in its field named
        // MainCamera.
        player.AddComponent<CameraChange>().MainCamera = cameraBase;
        player.AddComponent<DisableOnRaycast>().sign = Obj("Sign");

        // A wall behind the start and a layer-9 column that fades when it hides the player.
        Box("Wall", new Vector3(0, 1.5f, -12), new Vector3(10, 3, 1));
        // At (12, 1.5, 0) the column stands between the start and Artifact6 at (20, 1, 0).
        GameObject column = Box("Column", new Vector3(12, 1.5f, 0), new Vector3(1, 3, 1));
        column.layer = 9;
        column.AddComponent<MeshRenderer>();

        GameObject interests = Obj("Interests");
        interests.AddComponent<Themes>();
        GameObject miniMap = Obj("MiniMap");
        // The loop is inclusive, so themes run from 1 to 24 with no theme 0.
        for (int theme = 1; theme <= ARTIFACTS; theme++)
        {
            // Each theme is one twenty-fourth of a turn: theme 6 gives π/2 and position (20, 1,
            // 0), theme 12 gives π and (0, 1, -20) behind the wall, and theme 24 gives 2π and (0,
            // 1, 20).
            float angle = theme * 2 * Mathf.PI / ARTIFACTS;
            GameObject artifact = Obj("Artifact" + theme, interests);
            artifact.tag = "Interest";
            artifact.transform.position = new Vector3(ARTIFACT_RING * Mathf.Sin(angle), 1, ARTIFACT_RING * Mathf.Cos(angle));
            // The trigger and its minimap indicator carry the same theme number, through colTheme
            // and IpId.theme.
            artifact.AddComponent<TrigerHandler>().colTheme = theme;
            SphereCollider trigger = artifact.AddComponent<SphereCollider>();
            trigger.isTrigger = true;
            // A sphere trigger of radius 1, so putting the player on the artifact's x and z, as
            // Shell.GoTo does, places it inside.
            trigger.radius = 1;
            GameObject indicator = Obj("IP" + theme, miniMap);
            indicator.tag = "MiniMapIP";
            indicator.AddComponent<IpId>().theme = theme;
            indicator.AddComponent<MeshRenderer>();
        }

        GameObject sounds = Obj("Sounds");
        // The sound sources are children of Sounds and go to the question handler and the settings
        // controller below.
        AudioSource rightSound = Obj("RightSound", sounds).AddComponent<AudioSource>();
        AudioSource wrongSound = Obj("WrongSound", sounds).AddComponent<AudioSource>();
        AudioSource nearBySound = Obj("NearBySound", sounds).AddComponent<AudioSource>();

        // HUD: score, reward, artifact counter, learner, FPS, tutorial and map texts.
        GameObject hud = CanvasObj("HUD", true);
        Label("ScoreVal", hud);
        GameObject rewarding = Obj("Rewarding", hud);
        // The reward image starts hidden, and QuestionHandler gets it later through its field
        // rewardImg.
        Obj("Reward", rewarding).AddComponent<Image>().enabled = false;
        Label("RewardText", rewarding);
        Label("TotalText", hud);
        Label("FoundText", hud);
        Label("fullMapText", hud);
        GameObject fps = Obj("FPS", hud);
        // The FPS label is a sibling under HUD, not a child of the FPS object.
        fps.AddComponent<FPSDisplayScript>().fpsCounter = Label("FPSText", hud);

        GameObject loading = CanvasObj("LoadingCanvas", true);
        loading.AddComponent<MouseClickLoadingCanvas>();
        GameObject gameHandler = Obj("GameHandler");
        // The loading canvas starts enabled, and CloseLoadingScreen disables it.
        gameHandler.AddComponent<GameSettings>().loadingScreen = loading.GetComponent<Canvas>();
        gameHandler.AddComponent<RewardSystem>();
        gameHandler.AddComponent<MouseLock>();

        // Starts disabled; InfoHandler.ShowInfo enables it only when a matching info exists.
        GameObject infoCanvas = CanvasObj("InfoCanvas", false);
        InfoHandler infoHandler = infoCanvas.AddComponent<InfoHandler>();
        infoHandler.infoCanvas = infoCanvas.GetComponent<Canvas>();
        infoHandler.infoTitle = Label("InfoTitle", infoCanvas);
        infoHandler.infoText = Label("InfoText", infoCanvas);

        GameObject quiz = CanvasObj("QuestionCanvas", true);
        QuestionHandler qH = quiz.AddComponent<QuestionHandler>();
        qH.qCanvas = quiz.GetComponent<Canvas>();
        qH.helperCanvas = infoHandler.infoCanvas;
        qH.QuestionThemeTitle = Label("QuestionTitle", quiz);
        qH.qText = Label("Question", quiz);
        // GameObject.Find returns only active objects by name, so ScoreVal and Reward must already
        // exist, and the HUD above builds them.
        qH.scoreVal = GameObject.Find("ScoreVal").GetComponent<Text>();
        qH.rewardImg = GameObject.Find("Reward").GetComponent<Image>();
        qH.checkSign = Obj("CheckSign", quiz).AddComponent<Image>();
        qH.wrongSign = Obj("WrongSign", quiz).AddComponent<Image>();
        qH.rightSound = rightSound;
        qH.wrongSound = wrongSound;
        qH.ans = new Button[4];
        for (int i = 0; i < 4; i++)
        {
            // choice is declared inside the loop, so each lambda captures its own value from 1 to
            // 4; capturing i instead would give every lambda the value i has after the loop.
            int choice = i + 1;
            Btn("Option" + choice, quiz, () => qH.bClick(choice));
            // Option names are unique in this scene, so Find by name gets back the Button that Btn
            // created.
            qH.ans[i] = GameObject.Find("Option" + choice).GetComponent<Button>();
        }
        qH.tabs = new Button[5];
        for (int i = 0; i < 5; i++)
        {
            // Tab buttons pass 1 to 5 to GoToQuestion, and qH.tabs[0] to tabs[4] hold them in that
            // order.
            int tab = i + 1;
            Btn("Tab" + tab, quiz, () => qH.GoToQuestion(tab), tab.ToString());
            qH.tabs[i] = GameObject.Find("Tab" + tab).GetComponent<Button>();
        }
        // Next and Previous move the active question by one in either direction.
        Btn("NextButton", quiz, () => qH.RaiseActive(1), ">");
        Btn("PreviousButton", quiz, () => qH.DecreaseActive(1), "<");
        Btn("CloseQuizButton", quiz, qH.ClosePanel, "X");

        // The settings model and controller keep the learner's choices; SettingsModel.Start finds the
        // font slider under FontMenu.
        GameObject mvc = Obj("MVC");
        // InfoHandler finds the settings controller through this tag.
        mvc.tag = "MVC";
        mvc.AddComponent<SettingsModel>();
        SettingsController controller = mvc.AddComponent<SettingsController>();
        controller.iCanvas = infoHandler.infoCanvas;
        controller.qCanvas = qH.qCanvas;
        controller.nearBySound = nearBySound;
        controller.usernameDisplay = Label("UsernameText", hud);
        controller.arialBlack = new Font("Arial Black");
        controller.helvetica = new Font("Helvetica");
        controller.verdana = new Font("Verdana");

        GameObject settings = CanvasObj("SettingsCanvas", true);
        GameObject fontMenu = Obj("FontMenu", settings);
        // The font size slider ranges from 16 to 32 and starts at 22.
        Slider fontSlider = SliderObj("FontSizeSlider", fontMenu, 16, 32, 22, controller.ChangeFontsize);
        Btn("BoldButton", fontMenu, controller.ChangeBold, "B");
        Btn("ItalicButton", fontMenu, controller.ChangeItalics, "I");
        // Both style toggles start off, and each calls UpdateStyle when it changes.
        controller.boldT = ToggleObj("BoldToggle", fontMenu, false, controller.UpdateStyle);
        controller.italT = ToggleObj("ItalicToggle", fontMenu, false, controller.UpdateStyle);
        Dropdown fontColDrop = DropdownObj("FontColorDropdown", fontMenu, controller.ChangeColor);
        GameObject movementMenu = Obj("MovementMenu", settings);
        SliderObj("SpeedSlider", movementMenu, 1, 6, 3, controller.ChangeMovementSpeed);
        ToggleObj("RunToggle", movementMenu, true, controller.RunOnOff);
        SliderObj("MouseSlider", movementMenu, 50, 500, 300, controller.changeMouseSensitivity);
        Btn("FreezeCameraButton", movementMenu, controller.freezeCam, "Freeze");
        Btn("UnfreezeCameraButton", movementMenu, controller.unfreezeCam, "Unfreeze");
        GameObject visualMenu = Obj("VisualMenu", settings);
        SliderObj("BrightnessSlider", visualMenu, 0, 1, 1, controller.ChangeBrightness);
        SliderObj("FovSlider", visualMenu, 40, 100, 60, controller.ChangeFOV);
        ToggleObj("ShadowsToggle", visualMenu, true, controller.ChangeShadowState);
        // The shader dropdown has no change handler; the controller and the localization both keep
        // it.
        Dropdown shaderDrop = DropdownObj("ShaderDropdown", visualMenu, null);
        controller.shaderDrop = shaderDrop;
        // These names repeat the login scene's language buttons, but each scene is built alone, so
        // GameObject.Find meets only this pair here.
        Btn("EnglishButton", settings, () => controller.ChangeLanButton(1), "English");
        Btn("GreekButton", settings, () => controller.ChangeLanButton(2), "Ελληνικά");
        Btn("LanguageButton", settings, controller.ScrollLanguage, "EN/EL");

        MainLocalizations localize = Obj("Localization").AddComponent<MainLocalizations>();
        localize.score = Label("ScoreLabel", hud);
        localize.artifactCounterTitle = Label("ArtifactCounterTitle", hud);
        localize.artifactMiddle = Label("ArtifactMiddle", hud);
        localize.loadingScreenText = Label("LoadingText", loading);
        localize.loadignScreenContinue = Label("LoadingContinue", loading);
        localize.movement = Label("MovementTitle", movementMenu);
        localize.movementSpeed = Label("SpeedLabel", movementMenu);
        localize.speedtext = Label("SpeedText", movementMenu);
        localize.run = Label("RunText", movementMenu);
        localize.mousespeed = Label("MouseSpeedText", movementMenu);
        localize.speedB = Label("SpeedB", movementMenu);
        localize.font = Label("FontTitle", fontMenu);
        localize.fontSize = Label("FontSizeLabel", fontMenu);
        localize.fsize = Label("FontSizeText", fontMenu);
        localize.fontColor = Label("FontColorText", fontMenu);
        localize.fontb = Label("FontB", fontMenu);
        localize.colorB = Label("ColorB", fontMenu);
        localize.color = Label("ColorText", visualMenu);
        localize.shadows = Label("ShadowsText", visualMenu);
        localize.brightness = Label("BrightnessText", visualMenu);
        localize.fov = Label("FovText", visualMenu);
        localize.help = Label("HelpText", settings);
        // A null handler leaves the return buttons with no listener, so these calls only supply
        // their labels for translation.
        localize.returnB = Btn("ReturnButton", settings, null);
        localize.returnGenB = Btn("ReturnGenButton", fontMenu, null);
        localize.returnGenB2 = Btn("ReturnGenButton2", movementMenu, null);
        localize.returnGenB3 = Btn("ReturnGenButton3", visualMenu, null);
        // Exit makes the same call as the shell's quit command.
        localize.exit = Btn("ExitButton", settings, Application.Quit);
        localize.shaderDrop = shaderDrop;
        localize.fontColDrop = fontColDrop;

        // Key steps first, then walking into the stage area.
        GameObject tutorial = Obj("Tutorial");
        tutorial.AddComponent<TutorialManager>().expText = Label("TutorialText", hud);
        KeyTutorial walk = Obj("WalkTutorial", tutorial).AddComponent<KeyTutorial>();
        // Orders 0, 1 and 2 put walking first, jumping second and reaching the stage last.
        walk.Order = 0;
        walk.Explanation = "Walk with W, A, S and D.";
        walk.Keys.AddRange(new[] { "w", "a", "s", "d" });
        KeyTutorial jump = Obj("JumpTutorial", tutorial).AddComponent<KeyTutorial>();
        jump.Order = 1;
        jump.Explanation = "Jump with Space.";
        jump.Keys.Add("space");
        GameObject stage = Obj("StageTutorial", tutorial);
        // The stage trigger is 6 units in front of the start at (0, 1, 0), well inside the
        // artifact ring, and its box collider keeps the default size.
        stage.transform.position = new Vector3(0, 1, 6);
        stage.AddComponent<BoxCollider>().isTrigger = true;
        TriggerTutorial reach = stage.AddComponent<TriggerTutorial>();
        reach.Order = 2;
        reach.Explanation = "Walk to the stage in front of you.";
        // The tutorial watches the player's transform entering its trigger.
        reach.HitTransform = player.transform;
    }

    /// <summary>
    /// Objects start at the world origin; SetParent keeps the world position, so a child's local
    /// position starts as its offset from the parent.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent.transform);
        }
        return go;
    }

    /// <summary>
    /// A box gets only a position and a collider of the given size, with no renderer.
    /// </summary>
    static GameObject Box(string name, Vector3 position, Vector3 size)
    {
        GameObject go = Obj(name);
        go.transform.position = position;
        go.AddComponent<BoxCollider>().size = size;
        return go;
    }

    /// <summary>
    /// Shell.Click and Shell.Show both treat a canvas with a disabled Canvas component as closed.
    /// </summary>
    static GameObject CanvasObj(string name, bool enabled)
    {
        GameObject go = Obj(name);
        go.AddComponent<Canvas>().enabled = enabled;
        return go;
    }

    static Text Label(string name, GameObject parent)
    {
        return Obj(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// UI objects use a RectTransform and an Image and need a parent, since parent.transform is
    /// read without a null check.
    /// </summary>
    static GameObject UiObj(string name, GameObject parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent.transform);
        go.AddComponent<Image>();
        return go;
    }

    /// <summary>
    /// A button with an Image and a child label; returns the label.
    /// </summary>
    static Text Btn(string name, GameObject parent, UnityAction onClick, string label = "")
    {
        Button button = UiObj(name, parent).AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        Text text = Label(name + "Text", button.gameObject);
        text.text = label;
        return text;
    }

    static InputField Field(string name, GameObject parent)
    {
        return UiObj(name, parent).AddComponent<InputField>();
    }

    static Slider SliderObj(string name, GameObject parent, float min, float max, float value, UnityAction<float> onChange)
    {
        Slider slider = UiObj(name, parent).AddComponent<Slider>();
        slider.minValue = min;
        slider.maxValue = max;
        // The value is set before the listener is added, so the starting value does not call the
        // handler while the scene is built.
        slider.value = value;
        slider.onValueChanged.AddListener(onChange);
        return slider;
    }

    static Toggle ToggleObj(string name, GameObject parent, bool isOn, UnityAction<bool> onChange)
    {
        Toggle toggle = UiObj(name, parent).AddComponent<Toggle>();
        // As with sliders, the starting state is set before the listener is added.
        toggle.isOn = isOn;
        toggle.onValueChanged.AddListener(onChange);
        return toggle;
    }

    static Dropdown DropdownObj(string name, GameObject parent, UnityAction<int> onChange)
    {
        Dropdown dropdown = UiObj(name, parent).AddComponent<Dropdown>();
        // A null handler is skipped, which leaves the dropdown with no listener.
        if (onChange != null)
        {
            dropdown.onValueChanged.AddListener(onChange);
        }
        return dropdown;
    }
}
