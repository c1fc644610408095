/*
 * Runs a first-person walkthrough of a hall. At Start it finds the hall, the case area and the
 * grow-animation objects, places the player at the hall's camera anchor, and then handles
 * per-frame input, lights on or off with matching music, an immediate-mode HUD, an optional
 * minimap, a one-time tips sequence and an automatic camera path. The grow animation, the move
 * path and pausing all lock the same shared controls (HtcInput.DisablePlayerMove, the left stick
 * canvas and the minimap nodes), and each gives them back when it ends. Setters such as
 * SetMovePathName and SetMusicName store values that GameInit and LoadMusic read, so they only
 * take effect if called before Start (or, for music, before ResumeGame). The host is told about
 * events through SDK.ActivateButton0 messages.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityStandardAssets.Characters.FirstPerson;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// The object this sits on needs a Canvas child holding SmallMap and Largemap nodes, because
/// InitMinimap looks them up under this transform in every mode.
/// </summary>
public class diyScene : MonoBehaviour
{

    /// <summary>
    /// Optional. When left unassigned, Start looks for objects named LightOffMusic and
    /// LightOnMusic. Every use checks for null, so the scene also runs without music.
    /// </summary>
    public AudioSource lightOffMusic;
    public AudioSource lightOnMusic;

    /// <summary>
    /// Optional fade used at the end of the grow animation and on resume. Every use is guarded by a
    /// null check.
    /// </summary>
    public VRCameraFade m_CameraFade;
    /// <summary>
    /// Set when the grow animation ends and cleared by FadeFinished. Fade completions that arrive
    /// while it is false are ignored.
    /// </summary>
    private bool m_isWaitCameraFade;

    /// <summary>
    /// Either LightOffAtStart or isOnlyLightOff makes GameInit start with the lights off.
    /// isOnlyLightOff also replaces the light buttons in OnGUI with the auto-camera button.
    /// </summary>
    public bool LightOffAtStart;
    public bool isOnlyLightOff;
    /// <summary>
    /// Current light state. SwitchLightOn is the only place that changes it.
    /// </summary>
    private bool isLightOn;

    /// <summary>
    /// Whether the cookie light animates while the lights are off. It starts true and LightAnim
    /// toggles it.
    /// </summary>
    private bool isLightAnim = true;

    /// <summary>
    /// Passed to MovePath.InitVoicePlay when the path is set up.
    /// </summary>
    public string diyCaseId = string.Empty;

    public bool isHallMatchMode;

    private SceneObject m_HallScene;
    private WeddingAreaCase m_CaseArea;
    /// <summary>
    /// Set only through SetMovePathName. It decides whether the minimap is built, and whether the
    /// tips and the OnGUI auto-camera button can appear.
    /// </summary>
    private bool m_IsHallLayoutMode;

    // player
    private GameObject playerRoot;
    /// <summary>
    /// The FPSController child of the Player object. Its local position is the player's offset from
    /// the root that InitPlayerPosition places.
    /// </summary>
    private Transform playerController;
    /// <summary>
    /// Refreshed each frame by CheckPlayerMoving. OnGUI reads it to hide the HUD and CheckMovePath
    /// reads it to reset the idle timer.
    /// </summary>
    private bool m_IsPlayerMoving;

    // ui
    private Texture2D guitexBack;
    private Texture2D guitexLightOn;
    private Texture2D guitexLightOff;
    private Texture2D guitexLightRotate;
    private Texture2D guitexAutoCamera;
    private GUIStyle guiStyle;

    /// <summary>
    /// HUD opacity from 0 to 1. It starts at 0, so the HUD fades in over about a second after load
    /// unless something is hiding it.
    /// </summary>
    private float hudHideAlpha;

    // tips
    private bool isShowTips;
    /// <summary>
    /// Tips state: 0 none, 1 move tip shown, 2 move tip fading out, 3 pause, 4 rotate tip fading in
    /// and waiting, 5 fading out, 6 pause, 7 auto tip fading in and waiting, 8 fading out, 10 whole
    /// group fading out.
    /// </summary>
    private int tipsStep;
    /// <summary>
    /// Fade value for the current step. Each step change resets it to 1 or 0 as that step's
    /// starting point.
    /// </summary>
    private float tipsAlpha;
    private GameObject tipsGroup;
    private CanvasRenderer crMove;
    private CanvasRenderer crMoveChild;
    private CanvasRenderer crRotate;
    private CanvasRenderer crRotateChild;
    private CanvasRenderer crAuto;
    private CanvasRenderer crAutoChild;

    // movepath
    public string houseInfoName = string.Empty;
    /// <summary>
    /// The house info values fill the large-minimap labels in hall layout mode, and houseInfoName
    /// also fills the small map title. InitMinimap reads them once, so they must be set before
    /// Start.
    /// </summary>
    public string houseInfoArea = string.Empty;
    public string houseInfoHeight = string.Empty;
    public string houseInfoTables = string.Empty;
    public string houseInfoPillars = string.Empty;
    /// <summary>
    /// When false, InitMovePath skips setup and Update never calls CheckMovePath.
    /// </summary>
    public bool isUseMovePath = true;
    private MovePath m_MovePath;
    /// <summary>
    /// Arms idle auto-play. It is cleared for good the first time the player moves while it is
    /// armed, or stops a playing path.
    /// </summary>
    public bool autoMovePathAtStart = true;
    /// <summary>
    /// Idle seconds before auto-play starts. InitMovePath replaces it with the movepath_wait
    /// PlayerPrefs value (default 8).
    /// </summary>
    private float m_MovePathWaitForTime = 8.0f;
    /// <summary>
    /// Set by SetMovePathName. If it is empty, the path gets no event hooks and never reports begin
    /// or end.
    /// </summary>
    private string m_MovePathName = string.Empty;
    /// <summary>
    /// The controller pose saved when a path begins and restored when it ends.
    /// </summary>
    private Vector3 savePlayerPosition;
    private Quaternion savePlayerRotate;
    private int m_MovePathState = 0; // 0 wait, 1 initplaying, 2 playing, 3 endplaying
    /// <summary>
    /// Seconds the player has stayed still while auto-play is armed.
    /// </summary>
    private float m_MovePathWaitTime;

    // minimap
    private MipHallLayout m_SmallMipLayout;
    private MipHallLayout m_LargeMipLayout;
    private GameObject m_smalNode;
    private GameObject m_largeNode;
    /// <summary>
    /// Table counts stored by SetTableInfo and reported to the host by OnMipInputTables.
    /// </summary>
    private int m_nowTables;
    private int m_maxTables;

    //Grow
    private CaseAniManageTime m_growAnimate;
    /// <summary>
    /// True between OnGrowAnimateBegin and OnGrowAnimateEnd. While set it holds back music, the
    /// cookie light, idle auto-play and the HUD.
    /// </summary>
    private bool isPlayGrowAnimate;
    private HallAniManageTime m_hallGrowAnimate;
    /// <summary>
    /// URLs built by SetMusicName. An empty URL makes LoadMusic leave that source's clip alone.
    /// </summary>
    private string m_MusicLightOnUrl = string.Empty;
    private string m_MusicLightOffUrl = string.Empty;

    void Awake()
    {
        // Sets the shared game mode in Awake, so it is in place before any Start method runs.
        MyGlobal.gameMode = MyGlobal.GameMode.Game;

        Debug.Log("---- screen size: " + Screen.width + " / " + Screen.height);
    }

    // Use this for initialization
    void Start()
    {
        // These objects are looked up by name and used without null checks, so the scene must
        // contain WsHall, WaCase and GrowAnimate with these components. GrowAnimate carries both
        // animation components.
        m_HallScene = GameObject.Find("WsHall").GetComponent<SceneObject>();
        m_CaseArea = GameObject.Find("WaCase").GetComponent<WeddingAreaCase>();
        m_growAnimate = GameObject.Find("GrowAnimate").GetComponent<CaseAniManageTime>();
        m_hallGrowAnimate = GameObject.Find("GrowAnimate").GetComponent<HallAniManageTime>();

        // The music sources are resolved before GameInit, because the SwitchLightOn call inside it
        // may start playback.
        if (lightOffMusic == null)
        {
            GameObject temp = GameObject.Find("LightOffMusic");
            if (temp != null)
            {
                lightOffMusic = temp.GetComponent<AudioSource>();
            }
        }
        if (lightOnMusic == null)
        {
            GameObject temp = GameObject.Find("LightOnMusic");
            if (temp != null)
            {
                lightOnMusic = temp.GetComponent<AudioSource>();
            }
        }

        // GameInit depends on m_HallScene and m_CaseArea being found above.
        GameInit();
        
        Debug.Log("platform: " + Application.platform);

        // Tells the host the scene is ready once initialization has finished.
        SDK.ActivateButton0("loaded");

        // A coroutine, so the clips download after the scene has started. A source whose URL is
        // empty keeps its existing clip.
        StartCoroutine(LoadMusic());
    }

    // Update is called once per frame
    void Update()
    {
        // The cookie light is stepped every frame, but only while the lights are off and the
        // animation is enabled.
        if (!isLightOn && isLightAnim)
        {
            m_HallScene.CookieLightUpdate();
        }

        // pc only
        if (Application.platform <= RuntimePlatform.WindowsEditor)
        {
            // This block only runs when the platform enum value is at most WindowsEditor. The O
            // key toggles the light animation, which only has an effect while the lights are off.
            if (!isLightOn && Input.GetKeyUp(KeyCode.O))
            {
                LightAnim();
            }

            // lighton/off
            if (Input.GetButtonUp("Fire2") || HtcInput.pressLight)
            {
                // Releasing Fire2, or a light press, toggles the lights each time.
                SwitchLightOn(!isLightOn);
            }

            // reset player movement
            if (Input.GetKeyUp(KeyCode.R) || HtcInput.pressReset)
            {
                // Puts the controller back one unit above the root with identity rotation. The
                // root itself is not moved.
                ResetPlayer(false);
            }

            // back
            if (Input.GetButtonUp("Cancel") || HtcInput.pressBack)
            {
                // Back goes through GameExit, which also notifies the host.
                GameExit();
            }

            // tips next
            if (isShowTips && Input.GetKeyUp(KeyCode.Space))
            {
                // Space only advances the tips at the steps NextTips accepts.
                NextTips();
            }

            // movepath
            if (isUseMovePath && m_MovePath && Input.GetKeyUp(KeyCode.P))
            {
                // P toggles the path. MovePathToPlay only changes the state if MovePath accepts
                // the request.
                MovePathToPlay(!m_MovePath.IsPlaying);
            }

            // Presses are cleared once per frame after being read here, so each press is handled a
            // single time.
            HtcInput.ClearAllPress();
        }

        // moved?
        m_IsPlayerMoving = CheckPlayerMoving();

        // tips control
        if (isShowTips)
        {
            UpdateTips();
        }

        // movepath
        if (isUseMovePath)
        {
            // Runs after m_IsPlayerMoving has been refreshed for this frame, which CheckMovePath
            // relies on.
            CheckMovePath();
        }
    }

    /// <summary>
    /// Draws the HUD with immediate-mode GUI. It fades out while the player moves, tips show, the
    /// grow animation plays or a path is active (state above 0), and fades back in otherwise, at
    /// one alpha unit per second of deltaTime.
    /// </summary>
    void OnGUI()
    {
        float deltaTime = Time.deltaTime;
        bool isNotOnGUI = false;

        // alpha
        if (m_IsPlayerMoving || isShowTips || isPlayGrowAnimate || m_MovePathState > 0)
        {
            // Fades out until alpha reaches 0.01. From then on nothing is drawn at all, so the
            // hidden buttons cannot be clicked.
            if (hudHideAlpha > 0.01f)
            {
                hudHideAlpha -= deltaTime;
                if (hudHideAlpha < 0.0f)
                {
                    hudHideAlpha = 0.0f;
                }
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, hudHideAlpha);
            }
            else
            {
                isNotOnGUI = true;
            }
        }
        else
        {
            // Fade-in: starting from 0, about one second of frames brings alpha to 1. After that
            // GUI.color is no longer changed here.
            if (hudHideAlpha < 0.99f)
            {
                hudHideAlpha += deltaTime;
                if (hudHideAlpha > 1.0f)
                {
                    hudHideAlpha = 1.0f;
                }
                GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, hudHideAlpha);
            }
        }

        if (!isNotOnGUI)
        {
            if (!isOnlyLightOff)
            {
                // Each button shows the opposite state's icon. A lit scene offers lightoff, and a
                // dark scene offers lighton plus the animation toggle.
                if (isLightOn)
                {
                    // Layout example at 1920x1080: the light button is 256 pixels square at (1472,
                    // 88), the rotate button sits below it at (1472, 248), and the back button is
                    // 120 pixels square at (264, 156).
                    if (GUI.Button(new Rect(Screen.width * 0.8f - 64, Screen.height * 0.2f - 128, 256, 256), guitexLightOff, guiStyle))
                    {
                        SwitchLightOn(false);
                    }
                }
                else
                {
                    if (GUI.Button(new Rect(Screen.width * 0.8f - 64, Screen.height * 0.2f - 128, 256, 256), guitexLightOn, guiStyle))
                    {
                        SwitchLightOn(true);
                    }
                    if (GUI.Button(new Rect(Screen.width * 0.8f - 64, Screen.height * 0.2f + 32, 256, 256), guitexLightRotate, guiStyle))
                    {
                        LightAnim();
                    }
                }
            }
            else // only light off
            {
                // With the lights locked off, the only extra button is the auto-camera toggle. It
                // appears only outside hall layout mode, where the minimap's AutoMove button takes
                // that role instead.
                if (!m_IsHallLayoutMode)
                {
                    if (isUseMovePath && m_MovePath && GUI.Button(new Rect(Screen.width * 0.8f, Screen.height * 0.2f - 60, 120, 120), guitexAutoCamera, guiStyle))
                    {
                        MovePathToPlay(!m_MovePath.IsPlaying);
                    }
                }
            }

            // The back button is drawn in every mode.
            if (GUI.Button(new Rect(Screen.width * 0.2f - 120, Screen.height * 0.2f - 60, 120, 120), guitexBack, guiStyle))
            {
                GameExit();
            }
        }
    }

    //------------------------------
    // 游戏初始化
    private void GameInit()
    {
        // player
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Order matters here. The player must be found before InitMovePath uses playerRoot, and
        // InitTips and InitGrowAnimate run before the light is set, so SwitchLightOn can hold back
        // music while tips or the grow animation are showing. Without a Player-tagged object,
        // player placement and the move path are skipped.
        if (player)
        {
            playerRoot = player;
            // FPSController must be a direct child of the player. If it is missing,
            // playerController stays null.
            playerController = player.transform.Find("FPSController");
            InitPlayerPosition();
            ResetPlayer(false);
        }

        // ui image
        InitUI();

        // minimap init
        InitMinimap();

        // init tips
        InitTips();

        // init movepath
        InitMovePath();

        // init grow
        InitGrowAnimate();

        // init light
        if (LightOffAtStart || isOnlyLightOff)
        {
            SwitchLightOn(false);
        }
        else
        {
            SwitchLightOn(true);
        }
    }

    /// <summary>
    /// Places the player root at the hall area's camera anchor, flattened to y = 0, using the
    /// anchor's Euler rotation. For an anchor at (4, 1.6, -2) the root goes to (4, 0, -2).
    /// </summary>
    private void InitPlayerPosition()
    {
        if (playerRoot)
        {
            AnchorObject anchor = m_CaseArea.GetArea(WeddingAreaType.Hall).cameraAnchor;
            Vector3 v3_pos = anchor.position;
            v3_pos.y = 0;
            playerRoot.transform.position = v3_pos;
            playerRoot.transform.rotation = Quaternion.Euler(anchor.rotation);
        }
    }

    /// <summary>
    /// bZero true puts the controller at the root's origin, which is what happens when a path
    /// begins. False raises it one unit, the normal walking offset. Rotation is cleared in both
    /// cases.
    /// </summary>
    private void ResetPlayer(bool bZero)
    {
        if (playerController)
        {
            if (bZero)
            {
                playerController.localPosition = Vector3.zero;
            }
            else
            {
                playerController.localPosition = new Vector3(0, 1, 0);
            }
            playerController.localRotation = Quaternion.identity;
        }
    }

    //------------------------------
    // init ui
    private void InitUI()
    {
        // An empty style, so each button draws only its texture.
        guiStyle = new GUIStyle();

        // Textures are loaded from Resources/ui. A missing texture loads as null.
        guitexBack = Resources.Load("ui/back", typeof(Texture2D)) as Texture2D;
        guitexLightOn = Resources.Load("ui/lighton", typeof(Texture2D)) as Texture2D;
        guitexLightOff = Resources.Load("ui/lightoff", typeof(Texture2D)) as Texture2D;
        guitexLightRotate = Resources.Load("ui/anim", typeof(Texture2D)) as Texture2D;
        guitexAutoCamera = Resources.Load("ui/autocamera", typeof(Texture2D)) as Texture2D;
    }

    /// <summary>
    /// Counts as moving when any movement or look axis exceeds 0.01 in magnitude. This means mouse
    /// or stick looking also hides the HUD and resets the auto-path timer.
    /// </summary>
    private bool CheckPlayerMoving()
    {
        bool isMoving = false;
        float axisX = CrossPlatformInputManager.GetAxis("Horizontal");
        float axisY = CrossPlatformInputManager.GetAxis("Vertical");
        float mouseX = CrossPlatformInputManager.GetAxis("Mouse X");
        float mouseY = CrossPlatformInputManager.GetAxis("Mouse Y");
        if (Math.Abs(axisX) > 0.01f || Math.Abs(axisY) > 0.01f ||
            Math.Abs(mouseX) > 0.01f || Math.Abs(mouseY) > 0.01f)
        {
            isMoving = true;
        }

        return isMoving;
    }

    /// <summary>
    /// A path that is starting, playing or stopping has taken control, so exiting first gives
    /// movement and the left stick back, then notifies the host.
    /// </summary>
    private void GameExit()
    {
        if (m_MovePathState > 0)
        {
            HtcInput.DisablePlayerMove = false;
            GameObject leftstick = GameObject.Find("MobileSingleStickControl");
            if (leftstick)
            {
                Canvas leftcanvas = leftstick.GetComponent<Canvas>();
                if (leftcanvas)
                {
                    leftcanvas.enabled = true;
                }
            }
        }

        SDK.ActivateButton0("back");
    }

    //------------------------------
    // t.s.api
    public void PauseGame()
    {
        // Stops both music sources, halts a playing path, and locks the player and the left stick;
        // ResumeGame reverses all of this. The controller object is deactivated here, so it must
        // have been found during init.
        if (lightOffMusic != null && lightOffMusic.isPlaying)
        {
            lightOffMusic.Stop();
        }
        if (lightOnMusic != null && lightOnMusic.isPlaying)
        {
            lightOnMusic.Stop();
        }

        // Only a fully playing path (state 2) is stopped. A path that is still starting or
        // stopping is left as it is.
        if (m_MovePathState == 2)
        {
            MovePathToPlay(false);
        }

        HtcInput.DisablePlayerMove = true;
        playerController.gameObject.SetActive(false);

        GameObject leftstick = GameObject.Find("MobileSingleStickControl");
        if (leftstick)
        {
            Canvas leftcanvas = leftstick.GetComponent<Canvas>();
            if (leftcanvas)
            {
                leftcanvas.enabled = false;
            }
        }
    }

    /// <summary>
    /// Reloads the music, returns the player to the hall anchor and unlocks input.
    /// GrowHallManager's EnableGrow is cleared before InitGrowAnimate checks for grow content. If
    /// an animation starts, its end handler plays the music and fades in; otherwise that happens
    /// here.
    /// </summary>
    public void ResumeGame()
    {
        StartCoroutine(LoadMusic());
        InitPlayerPosition();

        ResetPlayer(false);

        HtcInput.DisablePlayerMove = false;
        playerController.gameObject.SetActive(true);

        GameObject leftstick = GameObject.Find("MobileSingleStickControl");
        if (leftstick)
        {
            Canvas leftcanvas = leftstick.GetComponent<Canvas>();
            if (leftcanvas)
            {
                leftcanvas.enabled = true;
            }
        }

        GrowHallManager.Instance.EnableGrow = false;
        if (!InitGrowAnimate())
        {
            PlayMusic(isLightOn);

            if (m_CameraFade)
            {
                m_CameraFade.FadeIn(1.0f);
            }
        }
    }

    //------------------------------
    // minimap section
    private void InitMinimap()
    {
        // Both minimap nodes are needed in every mode, since the non-layout branch hides them.
        m_smalNode = gameObject.transform.Find("Canvas/SmallMap").gameObject;
        m_largeNode = gameObject.transform.Find("Canvas/Largemap").gameObject;

        if (m_IsHallLayoutMode)
        {
            Text hallName = m_largeNode.transform.Find("HallName").GetComponent<Text>();
            hallName.text = houseInfoName;

            Text hallarea = m_largeNode.transform.Find("HallInfo/InfoArea").GetComponent<Text>();
            // Each label combines a fixed prefix, the configured value and a unit suffix.
            hallarea.text = "面积："+ houseInfoArea + "㎡";

            Text hallTables = m_largeNode.transform.Find("HallInfo/InfoTables").GetComponent<Text>();
            hallTables.text = "桌数："+ houseInfoTables + "桌";

            Text hallHeight = m_largeNode.transform.Find("HallInfo/InfoHeight").GetComponent<Text>();
            hallHeight.text ="层高：" + houseInfoHeight + "m"; 

            Text hallUpright = m_largeNode.transform.Find("HallInfo/InfoPillars").GetComponent<Text>();
            hallUpright.text = "立柱：" + houseInfoPillars;

            Transform mipRootLarge = gameObject.transform.Find("Canvas/Largemap/MipArea/MipRoot");
            if (mipRootLarge)
            {
                m_LargeMipLayout = mipRootLarge.GetComponent<MipHallLayout>();
            }

            Text smallName = m_smalNode.transform.Find("BackNode/HallName").GetComponent<Text>();
            smallName.text = houseInfoName;

            Transform mipRootSmall = gameObject.transform.Find("Canvas/SmallMap/BackNode/MipArea/MipRoot");
            if (mipRootSmall)
            {
                m_SmallMipLayout = mipRootSmall.GetComponent<MipHallLayout>();
            }

            Button largebtn = m_largeNode.GetComponent<Button>();
            // Each listener is removed before being added, so running this again still leaves
            // exactly one handler per button.
            largebtn.onClick.RemoveListener(OnChangeSmallMipMap);
            largebtn.onClick.AddListener(OnChangeSmallMipMap);

            // The small map's clickable area comes from its MipHallLayout, so the small MipRoot
            // must be present.
            Button smallbtn = m_SmallMipLayout.mipAreaRect.GetComponent<Button>();
            smallbtn.onClick.RemoveListener(OnChangeLargeMipMap);
            smallbtn.onClick.AddListener(OnChangeLargeMipMap);

            Button tableBtn = m_smalNode.transform.Find("InputTables").GetComponent<Button>();
            tableBtn.onClick.RemoveListener(OnMipInputTables);
            tableBtn.onClick.AddListener(OnMipInputTables);

            Button switchBtn = m_smalNode.transform.Find("SwitchCase").GetComponent<Button>();
            switchBtn.onClick.RemoveListener(OnMipSwitchCase);
            switchBtn.onClick.AddListener(OnMipSwitchCase);

            Button autoBtn = m_smalNode.transform.Find("AutoMove").GetComponent<Button>();
            autoBtn.onClick.RemoveListener(OnMipAutoMove);
            autoBtn.onClick.AddListener(OnMipAutoMove);

            // Wide screens enlarge the three small-map buttons and push the table and auto buttons
            // outward. Above 1800 pixels the scale is 1.5 and each button moves 3 units; above
            // 2200 it is 2 and 7 units. On a 2560-wide screen, for example, the scale is 2, the
            // table button moves 7 units left and the auto button 7 units right.
            if (Screen.width > 1800)
            {
                Vector3 v3_scale = new Vector3(1.5f, 1.5f, 1.0f);
                Vector3 v3_table = tableBtn.transform.localPosition;
                Vector3 v3_auto = autoBtn.transform.localPosition;
                if (Screen.width > 2200)
                {
                    v3_scale.x = 2.0f;
                    v3_scale.y = 2.0f;
                    v3_table.x -= 7;
                    v3_auto.x += 7;
                }
                else
                {
                    v3_table.x -= 3;
                    v3_auto.x += 3;
                }
                tableBtn.transform.localPosition = v3_table;
                tableBtn.transform.localScale = v3_scale;
                switchBtn.transform.localScale = v3_scale;
                autoBtn.transform.localPosition = v3_auto;
                autoBtn.transform.localScale = v3_scale;
            }

            // Starts in the small-map view.
            OnChangeSmallMipMap();
        }
        else
        {
            // Outside hall layout mode no minimap is shown and m_SmallMipLayout stays null. The
            // begin and end handlers check for that before touching the nodes.
            m_largeNode.SetActive(false);
            m_smalNode.SetActive(false);
        }
    }

    /// <summary>
    /// Switching to the small map shows the right joystick image again; OnChangeLargeMipMap hides
    /// it.
    /// </summary>
    public void OnChangeSmallMipMap()
    {
        m_largeNode.SetActive(false);
        m_smalNode.SetActive(true);
        m_SmallMipLayout.ShowMipImage(true);

        GameObject rightstick = GameObject.Find("MobileSingleStickControl/MobileJoystickRight");
        if (rightstick)
        {
            Image rightjoy = rightstick.GetComponent<Image>();
            if (rightjoy)
            {
                rightjoy.enabled = true;
            }
        }
    }

    public void OnChangeLargeMipMap()
    {
        m_largeNode.SetActive(true);
        m_smalNode.SetActive(false);
        m_LargeMipLayout.ShowMipImage(false);

        GameObject rightstick = GameObject.Find("MobileSingleStickControl/MobileJoystickRight");
        if (rightstick)
        {
            Image rightjoy = rightstick.GetComponent<Image>();
            if (rightjoy)
            {
                rightjoy.enabled = false;
            }
        }
    }

    /// <summary>
    /// Ignored while a path is starting or stopping (states 1 and 3). Otherwise it sends both
    /// counts, for example tableoption:now=12|max=20 for 12 of 20 tables.
    /// </summary>
    public void OnMipInputTables()
    {
        if (m_MovePathState != 1 && m_MovePathState != 3)
        {
            SDK.ActivateButton0("tableoption:now=" + m_nowTables + "|max=" + m_maxTables);
        }
    }

    public void OnMipSwitchCase()
    {
        if (m_MovePathState != 1 && m_MovePathState != 3)
        {
            SDK.ActivateButton0("caseoption");
        }
    }

    /// <summary>
    /// Toggles the path: starts it if idle, stops it if playing.
    /// </summary>
    public void OnMipAutoMove()
    {
        MovePathToPlay(!m_MovePath.IsPlaying);
    }

    /// <summary>
    /// Only stores the counts. They are used on the next table-option request.
    /// </summary>
    public void SetTableInfo(int nowTables, int maxTables)
    {
        m_nowTables = nowTables;
        m_maxTables = maxTables;
    }

    //------------------------------
    private void InitTips()
    {
        // Tips show only once, tracked by the tipsdone preference. The first run on a platform at
        // or above WindowsEditor in the enum, outside hall layout mode, shows them and sets the
        // flag so later runs skip them.
        isShowTips = false;
        tipsStep = 0;
        tipsAlpha = 1.0f;

        if (Application.platform >= RuntimePlatform.WindowsEditor && !m_IsHallLayoutMode)
        {
            // first
            int tips = PlayerPrefs.GetInt("tipsdone", 0);
            if (tips == 0)
            {
                isShowTips = true;
                PlayerPrefs.SetInt("tipsdone", 1);
            }
        }

        if (isShowTips)
        {
            Transform temp = transform.Find("Canvas/TipGroup");
            if (temp)
            {
                tipsGroup = temp.gameObject;
                tipsGroup.SetActive(true);
                // Step 1 leaves the move tip at its prefab opacity. The rotate and auto tips are
                // made transparent below, ready to fade in.
                tipsStep = 1;

                Transform tempMove = temp.Find("TipMove");
                Transform tempRotate = temp.Find("TipRotate");
                Transform tempAuto = temp.Find("TipAuto");
                if (tempMove)
                {
                    crMove = tempMove.gameObject.GetComponent<CanvasRenderer>();

                    // Each tip's first child fades together with it, so each tip node needs at
                    // least one child.
                    Transform child = tempMove.GetChild(0);
                    if (child)
                    {
                        crMoveChild = child.gameObject.GetComponent<CanvasRenderer>();
                    }
                }

                if (tempRotate)
                {
                    crRotate = tempRotate.gameObject.GetComponent<CanvasRenderer>();

                    Transform child = tempRotate.GetChild(0);
                    if (child)
                    {
                        crRotateChild = child.gameObject.GetComponent<CanvasRenderer>();
                        crRotateChild.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
                        crRotate.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
                    }
                }

                if (tempAuto)
                {
                    crAuto = tempAuto.gameObject.GetComponent<CanvasRenderer>();

                    Transform child = tempAuto.GetChild(0);
                    if (child)
                    {
                        crAutoChild = child.gameObject.GetComponent<CanvasRenderer>();
                        crAutoChild.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
                        crAuto.SetColor(new Color(1.0f, 1.0f, 1.0f, 0.0f));
                    }
                }
            }
            else
            {
                // Without a TipGroup node the tips are cancelled, so music and idle auto-play are
                // not held back.
                isShowTips = false;
            }
        }
    }

    /// <summary>
    /// Hides the tips and starts the music that SwitchLightOn held back while they were showing.
    /// </summary>
    private void CloseTips()
    {
        isShowTips = false;
        if (tipsGroup)
        {
            tipsGroup.gameObject.SetActive(false);
        }
        PlayMusic(isLightOn);
    }

    /// <summary>
    /// Advances the current step's fade at 2 alpha units per second, so each fade or pause takes
    /// about half a second. Steps 1, 4 and 7 wait for NextTips once their tip is fully shown; every
    /// other step moves on by itself.
    /// </summary>
    private void UpdateTips()
    {
        float alphaSpeed = 2.0f * Time.deltaTime;

        // show
        if (isShowTips)
        {
            if (tipsStep == 2)
            {
                if (tipsAlpha > 0.01f)
                {
                    tipsAlpha -= alphaSpeed;
                    if (tipsAlpha < 0.0f)
                    {
                        tipsAlpha = 0.0f;
                    }
                    if (crMove && crMoveChild)
                    {
                        crMove.SetColor(new Color(1.0f, 1.0f, 1.0f, tipsAlpha));
                        crMoveChild.SetColor(new Color(1.0f, 1.0f, 1.0f, tipsAlpha));
                    }
                }
                else
                {
                    tipsStep = 3;
                    tipsAlpha = 1.0f;
                }
            }
            else if (tipsStep == 3)
            {
                // Step 3 is a blank pause, one fade long, before the rotate tip starts fading in.
                if (tipsAlpha > 0.01f)
                {
                    tipsAlpha -= alphaSpeed;
                    if (tipsAlpha < 0.0f)
                    {
                        tipsAlpha = 0.0f;
                    }
                }
                else
                {
                    tipsStep = 4;
                    tipsAlpha = 0.0f;
                }
            }
            else if (tipsStep == 4)
            {
                if (tipsAlpha < 0.99f)
                {
                    tipsAlpha += alphaSpeed;
                    if (tipsAlpha > 1.0f)
                    {
                        tipsAlpha = 1.0f;
                    }
                    if (crRotate && crRotateChild)
                    {
                        crRotate.SetColor(new Color(1.0f, 1.0f, 1.0f, tipsAlpha));
                        crRotateChild.SetColor(new Color(1.0f, 1.0f, 1.0f, tipsAlpha));
                    }
                }
            }
            else if (tipsStep == 5)
            {
                if (tipsAlpha > 0.01f)
                {
                    tipsAlpha -= alphaSpeed;
                    if (tipsAlpha < 0.0f)
                    {
                        tipsAlpha = 0.0f;
                    }
                    if (crRotate && crRotateChild)
                    {
                        crRotate.SetColor(new Color(1.0f, 1.0f, 1.0f, tipsAlpha));
                        crRotateChild.SetColor(new Color(1.0f, 1.0f, 1.0f, tipsAlpha));
                    }
                }
                else
                {
                    tipsStep = 6;
                    tipsAlpha = 1.0f;
                }
            }
            else if (tipsStep == 6)
            {
                if (tipsAlpha > 0.01f)
                {
                    tipsAlpha -= alphaSpeed;
                    if (tipsAlpha < 0.0f)
                    {
                        tipsAlpha = 0.0f;
                    }
                }
                else
                {
                    tipsStep = 7;
                    tipsAlpha = 0.0f;
                }
            }
            else if (tipsStep == 7)
            {
                if (tipsAlpha < 0.99f)
                {
                    tipsAlpha += alphaSpeed;
                    if (tipsAlpha > 1.0f)
                    {
                        tipsAlpha = 1.0f;
                    }
                    if (crAuto && crAutoChild)
                    {
                        crAuto.SetColor(new Color(1.0f, 1.0f, 1.0f, tipsAlpha));
                        crAutoChild.SetColor(new Color(1.0f, 1.0f, 1.0f, tipsAlpha));
                    }
                }
            }
            else if (tipsStep == 8)
            {
                if (tipsAlpha > 0.01f)
                {
                    tipsAlpha -= alphaSpeed;
                    if (tipsAlpha < 0.0f)
                    {
                        tipsAlpha = 0.0f;
                    }
                    if (crAuto && crAutoChild)
                    {
                        crAuto.SetColor(new Color(1.0f, 1.0f, 1.0f, tipsAlpha));
                        crAutoChild.SetColor(new Color(1.0f, 1.0f, 1.0f, tipsAlpha));
                    }
                }
                else
                {
                    tipsStep = 10;
                    tipsAlpha = 1.0f;
                }
            }
            else if (tipsStep == 10)
            {
                if (tipsAlpha > 0.01f)
                {
                    tipsAlpha -= alphaSpeed;
                    if (tipsAlpha < 0.0f)
                    {
                        tipsAlpha = 0.0f;
                    }
                    // The last step fades the whole group's renderer, then closes the tips.
                    CanvasRenderer cr = tipsGroup.GetComponent<CanvasRenderer>();
                    cr.SetColor(new Color(1.0f, 1.0f, 1.0f, tipsAlpha));
                }
                else
                {
                    CloseTips();
                }
            }
        }
    }

    /// <summary>
    /// Only moves on from a tip that is waiting: 1 to 2, 4 to 5, 7 to 8. Calls during a fade are
    /// ignored, and at step 0 the call closes the tips.
    /// </summary>
    public void NextTips()
    {
        if (tipsStep == 1)
        {
            tipsStep = 2;
            tipsAlpha = 1.0f;
        }
        else if (tipsStep == 4)
        {
            tipsStep = 5;
            tipsAlpha = 1.0f;
        }
        else if (tipsStep == 7)
        {
            tipsStep = 8;
            tipsAlpha = 1.0f;
        }
        else if (tipsStep == 0)
        {
            CloseTips();
        }
    }

    /// <summary>
    /// Starts the grow animation when both animation components exist and either manager has
    /// something to grow, and returns true if it started. The fade hook is removed and then added
    /// so it is registered only once. OnGrowPlayEnd then drives the end sequence.
    /// </summary>
    public bool InitGrowAnimate()
    {
        if (m_hallGrowAnimate && m_growAnimate)
        {
            if (GrowHallManager.Instance.HasGrowHall || GrowThingManager.Instance.HasGrowThing)
            {
                if (m_CameraFade)
                {
                    m_CameraFade.OnFadeComplete -= FadeFinished;
                    m_CameraFade.OnFadeComplete += FadeFinished;
                }
                OnGrowAnimateBegin();
                HallCaseAniManage.Instance.PlayCaseHallAni(m_growAnimate, m_hallGrowAnimate);
                HallCaseAniManage.Instance.OnPlayEnd += OnGrowPlayEnd;
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Takes control away from the player for the animation: the camera rotation is cleared,
    /// movement is locked, the first-person controller is disabled, and the stick and minimap are
    /// hidden.
    /// </summary>
    private void OnGrowAnimateBegin()
    {
        isPlayGrowAnimate = true;

        Camera.main.gameObject.transform.localRotation = Quaternion.identity;
        HtcInput.DisablePlayerMove = true;
        playerController.GetComponent<FirstPersonController>().enabled = false;
        GameObject leftstick = GameObject.Find("MobileSingleStickControl");
        if (leftstick)
        {
            Canvas leftcanvas = leftstick.GetComponent<Canvas>();
            if (leftcanvas)
            {
                leftcanvas.enabled = false;
            }
        }

        if (m_SmallMipLayout)
        {
            m_largeNode.SetActive(false);
            m_smalNode.SetActive(false);
        }
    }

    /// <summary>
    /// Undoes OnGrowAnimateBegin, then restarts the cookie light and the music that SwitchLightOn
    /// skipped while the animation was playing.
    /// </summary>
    private void OnGrowAnimateEnd()
    {
        isPlayGrowAnimate = false;

        HtcInput.DisablePlayerMove = false;
        playerController.GetComponent<FirstPersonController>().enabled = true;
        GameObject leftstick = GameObject.Find("MobileSingleStickControl");
        if (leftstick)
        {
            Canvas leftcanvas = leftstick.GetComponent<Canvas>();
            if (leftcanvas)
            {
                leftcanvas.enabled = true;
            }
        }
        if (m_SmallMipLayout)
        {
            OnChangeSmallMipMap();
        }

        if (!isLightOn)
        {
            m_HallScene.SwitchCookieLight(isLightAnim);
        }

        PlayMusic(isLightOn);

        // ShowAllArea is called only when the hall grew and no things did.
        if (GrowHallManager.Instance.HasGrowHall && !GrowThingManager.Instance.HasGrowThing)
        {
            GrowThingManager.Instance.ShowAllArea(false, true);
        }

        if (m_CameraFade)
        {
            m_CameraFade.FadeIn(1.0f);
        }
    }

    /// <summary>
    /// There are two ways to end. With a fade available, it fades out and OnFadeComplete later
    /// calls FadeFinished. Without one, or if a fade is already pending, the flag is set and
    /// FadeFinished runs immediately. In both cases OnGrowAnimateEnd runs once the flag is
    /// consumed.
    /// </summary>
    private void OnGrowPlayEnd()
    {
        HBLog.Info("== grow animate end");

        if (m_CameraFade && !m_isWaitCameraFade)
        {
            m_CameraFade.FadeOut(1.0f);
            m_isWaitCameraFade = true;
        }
        else
        {
            m_isWaitCameraFade = true;
            FadeFinished();
        }
    }

    /// <summary>
    /// Only acts while an end is pending, so fade completions at any other time do nothing.
    /// </summary>
    private void FadeFinished()
    {
        if (m_isWaitCameraFade)
        {
            m_isWaitCameraFade = false;
            OnGrowAnimateEnd();
        }
    }

    //------------------------------
    public void SetMovePathName(string name, bool IsHallLayout)
    {
        // Must be called before Start to affect InitMovePath, InitMinimap and InitTips, which each
        // read these values once.
        m_MovePathName = name;
        m_IsHallLayoutMode = IsHallLayout;
    }

    /// <summary>
    /// Hooks up the MovePath component on the player root only when a path name is set. It then
    /// loads the speed (default 0.6) and the idle wait (default 8 seconds) from PlayerPrefs. The
    /// state and timer are reset even when there is no path.
    /// </summary>
    private void InitMovePath()
    {
        if (isUseMovePath && playerRoot)
        {
            m_MovePath = playerRoot.GetComponent<MovePath>();
            if (m_MovePath && !string.IsNullOrEmpty(m_MovePathName))
            {
                m_MovePath.InitMoveObject(playerRoot.transform);
                m_MovePath.OnPlayBegin += OnMovePathBegin;
                m_MovePath.OnPlayEnd += OnMovePathEnd;
                // The case area sets up the path from its anchors, given the layout flag.
                m_CaseArea.SetMovePathWithAnchor(m_MovePath, m_IsHallLayoutMode);
                float speed = PlayerPrefs.GetFloat("movepath_speed", 0.6f);
                m_MovePath.SetPlaySpeed(speed);
                m_MovePathWaitForTime = PlayerPrefs.GetFloat("movepath_wait", 8.0f);

                m_MovePath.InitVoicePlay(string.Empty, diyCaseId);
            }
            m_MovePathState = 0;
            m_MovePathWaitTime = 0;
        }
    }

    /// <summary>
    /// Called by MovePath when playback begins. It saves the controller's local pose, zeroes it,
    /// clears the camera rotation and locks input, then marks the path as playing (state 2).
    /// </summary>
    private void OnMovePathBegin()
    {
        savePlayerPosition = playerController.localPosition;
        savePlayerRotate = playerController.localRotation;
        ResetPlayer(true);
        Camera.main.gameObject.transform.localRotation = Quaternion.identity;
        HtcInput.DisablePlayerMove = true;

        GameObject leftstick = GameObject.Find("MobileSingleStickControl");
        if (leftstick)
        {
            Canvas leftcanvas = leftstick.GetComponent<Canvas>();
            if (leftcanvas)
            {
                leftcanvas.enabled = false;
            }
        }
        if (m_SmallMipLayout)
        {
            m_largeNode.SetActive(false);
            m_smalNode.SetActive(false);
        }

        m_MovePathState = 2;
    }

    /// <summary>
    /// The root is put back at the hall anchor before the saved local pose is restored, so the
    /// player ends up at the saved offset from that anchor. The state returns to 0 and the idle
    /// timer starts over.
    /// </summary>
    private void OnMovePathEnd()
    {
        InitPlayerPosition();
        playerController.localPosition = savePlayerPosition;
        playerController.localRotation = savePlayerRotate;
        HtcInput.DisablePlayerMove = false;

        GameObject leftstick = GameObject.Find("MobileSingleStickControl");
        if (leftstick)
        {
            Canvas leftcanvas = leftstick.GetComponent<Canvas>();
            if (leftcanvas)
            {
                leftcanvas.enabled = true;
            }
        }
        if (m_SmallMipLayout)
        {
            OnChangeSmallMipMap();
        }

        m_MovePathState = 0;
        m_MovePathWaitTime = 0;
    }

    /// <summary>
    /// Only a request that MovePath accepts changes the state: 1 while starting and 3 while
    /// stopping, until OnMovePathBegin or OnMovePathEnd sets 2 or 0.
    /// </summary>
    private void MovePathToPlay(bool bPlay)
    {
        if (m_MovePath && m_MovePath.PlayMovePath(bPlay))
        {
            if (bPlay)
            {
                m_MovePathState = 1;
            }
            else
            {
                m_MovePathState = 3;
            }
        }
    }

    /// <summary>
    /// Idle auto-play only runs in state 0, with autoMovePathAtStart set and no tips or grow
    /// animation. Example: with the default 8 s wait, standing still for just over 8 s starts the
    /// path. Any movement before that resets the timer and disarms auto-play for the rest of the
    /// session.
    /// </summary>
    private void CheckMovePath()
    {
        bool isCheck = false;
        if (m_MovePathState == 0 && autoMovePathAtStart && !isShowTips && !isPlayGrowAnimate)
        {
            isCheck = true;
        }

        if (isCheck)
        {
            if (m_IsPlayerMoving)
            {
                m_MovePathWaitTime = 0;

                autoMovePathAtStart = false;
            }
            else
            {
                m_MovePathWaitTime += Time.deltaTime;
            }

            if (m_MovePathWaitTime > m_MovePathWaitForTime)
            {
                m_MovePathWaitTime = 0;

                MovePathToPlay(true);
            }
        }
        else if (m_MovePathState == 2)
        {
            // While a path is playing, movement or releasing the left mouse button stops it and
            // disarms auto-play.
            if (m_IsPlayerMoving || Input.GetMouseButtonUp(0))
            {
                MovePathToPlay(false);

                autoMovePathAtStart = false;
            }
        }
    }

    //------------------------------
    private void SwitchLightOn(bool bLightOn)
    {
        // Applies the light state to the hall, the static LightProperty and ThingObject flags, and
        // the case area. The cookie light only runs in the dark, with animation enabled and no
        // grow animation. Music waits while tips or the grow animation are running.
        Debug.Log("switch light " + (bLightOn ? "on" : "off"));

        // light
        isLightOn = bLightOn;
        m_HallScene.SwitchLightOff(!isLightOn);
        m_HallScene.SwitchCookieLight(!isLightOn && isLightAnim && !isPlayGrowAnimate);
        LightProperty.enableLight = !isLightOn;
        ThingObject.isLightOff = !isLightOn;

        m_CaseArea.ForceResetWithLight(true);

        if (!isShowTips && !isPlayGrowAnimate)
        {
            PlayMusic(bLightOn);
        }
    }

    /// <summary>
    /// Plays the source for the given state and stops the other one. A source that is already
    /// playing keeps running, so repeated calls do not restart it.
    /// </summary>
    private void PlayMusic(bool lightOn)
    {
        if (lightOn)
        {
            if (lightOffMusic != null && lightOffMusic.isPlaying)
            {
                lightOffMusic.Stop();
            }
            if (lightOnMusic != null && !lightOnMusic.isPlaying)
            {
                lightOnMusic.Play();
            }
        }
        else
        {
            if (lightOnMusic != null && lightOnMusic.isPlaying)
            {
                lightOnMusic.Stop();
            }
            if (lightOffMusic != null && !lightOffMusic.isPlaying)
            {
                lightOffMusic.Play();
            }
        }
    }

    /// <summary>
    /// Toggles the cookie animation only while the lights are off. With the lights on, the call
    /// does nothing.
    /// </summary>
    private void LightAnim()
    {
        if (!isLightOn)
        {
            isLightAnim = !isLightAnim;
            m_HallScene.SwitchCookieLight(isLightAnim);
        }
    }


    /// <summary>
    /// Builds the clip URL for the light-off slot (the default) or the light-on slot. A name
    /// without http is taken from the audio folder under StreamingAssets. The extension is .ogg on
    /// platforms up to WindowsEditor in the enum and .mp3 elsewhere; for example, song in the
    /// editor becomes streamingAssetsPath + /audio/song.ogg. An empty name or the literal good
    /// leaves the slot unchanged.
    /// </summary>
    public void SetMusicName(string fileName, bool isLightOff = true)
    {
        if (!string.IsNullOrEmpty(fileName) && fileName != "good")
        {
            string url = string.Empty;
            if (fileName.IndexOf("http") < 0)
            {
                url = Application.streamingAssetsPath + "/audio/" + fileName;
            }
            else
            {
                url = fileName;
            }
            if (Application.platform <= RuntimePlatform.WindowsEditor)
            {
                url += ".ogg";
            }
            else
            {
                url += ".mp3";
            }
            if (isLightOff)
            {
                m_MusicLightOffUrl = url;
            }
            else
            {
                m_MusicLightOnUrl = url;
            }
        }
    }

    //音乐加载启动
    System.Collections.IEnumerator LoadMusic()
    {
        // Loads the light-on clip and then the light-off clip, one after the other. Each source's
        // clip is cleared first, so it stays silent until its download succeeds.
        if (lightOnMusic != null && m_MusicLightOnUrl.Length > 0)
        {
            lightOnMusic.clip = null;
            yield return MusicLightOnStartStream(m_MusicLightOnUrl);
        }

        if (lightOffMusic != null && m_MusicLightOffUrl.Length > 0)
        {
            lightOffMusic.clip = null;
            yield return MusicLightOffStartStream(m_MusicLightOffUrl);
        }
    }

    /// <summary>
    /// Waits for the download. An error is logged and leaves the clip empty. On success the clip is
    /// assigned and only started if the lights are on at that moment; otherwise PlayMusic starts it
    /// later.
    /// </summary>
    protected System.Collections.IEnumerator MusicLightOnStartStream(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("file open failed: " + url);
        }
        else if (www.isDone && lightOnMusic != null)
        {
            lightOnMusic.clip = www.GetAudioClip();

            if (isLightOn)
            {
                lightOnMusic.Play();
            }
        }
    }

    /// <summary>
    /// Same as MusicLightOnStartStream, but for the light-off source, which only plays if the
    /// lights are off when the download finishes.
    /// </summary>
    protected System.Collections.IEnumerator MusicLightOffStartStream(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.error != null)
        {
            Debug.Log("file open failed: " + url);
        }
        else if (www.isDone && lightOffMusic != null)
        {
            lightOffMusic.clip = www.GetAudioClip();

            if (!isLightOn)
            {
                lightOffMusic.Play();
            }
        }
    }
}
