/*
 * Registers a builder under the name MainScene in Engine.Scenes, and that builder runs only when
 * the scene is loaded by that name. It creates the camera with its water and island prefabs, a
 * canvas with two score counters and the ReleaseKrakenUI and WinUI panels, a GameController wired
 * to all of these, and a thin wall down the middle. Every prefab comes from Prefab, inactive, and
 * gets its bodies, colliders, audio sources and scripts before being handed to the object that
 * holds it. UI pieces come from UiObject and UiImage, which give each a RectTransform and hang it
 * under its parent without moving it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the scene "MainScene" holds in the editor: the camera, the canvas, the game
/// controller, the middle wall and the prefabs, with the values an editor would set. Art and sound
/// are blank placeholders, named Sprite and AudioClip objects.
/// </summary>
public static class MainScene
{
    // The middle wall's layer stops the ships only: the ball and the cannon balls pass it.
    const int MiddleWallLayer = 8;
    /// <summary>
    /// ShotPrefab puts the ball and every cannon ball on this layer, so one layer pairing in Build
    /// covers all their copies.
    /// </summary>
    const int ShotLayer = 9;

    /// <summary>
    /// Only stores Build under the scene name; Application.LoadLevel("MainScene") later clears the
    /// old objects and then runs it, so this must come first.
    /// </summary>
    public static void Register()
    {
        Engine.Scenes["MainScene"] = Build;
    }

    static void Build()
    {
        // Set before any object exists; it pairs layers, not colliders, so it also covers shots
        // copied from the prefabs later in play.
        Physics2D.IgnoreLayerCollision(MiddleWallLayer, ShotLayer);

        // Camera.main looks for this tag and gives null when no camera carries it.
        GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.transform.position = new Vector3(0, 0, -10);
        Camera camera = cameraObject.AddComponent<Camera>();
        // With orthographicSize left at 5 the view is 2 * 5 = 10 units tall, and these pixel sizes
        // make it 10 * 1600 / 900 ≈ 17.8 units wide in ScreenToWorldPoint and WorldToScreenPoint.
        camera.pixelWidth = 1600;
        camera.pixelHeight = 900;
        CameraController cameraController = cameraObject.AddComponent<CameraController>();
        cameraController.WaterPrefab = Prefab("Water");
        // The renderer here carries only a 2 by 2 bounds size; the water prefab stays inactive, so
        // nothing on it runs until it is copied.
        cameraController.WaterPrefab.AddComponent<Renderer>().bounds = new Bounds { size = new Vector3(2, 2, 0) };
        cameraController.IslandPrefab = IslandPrefab();

        // A null parent passes through the null-conditional in UiObject, so the canvas stays at
        // the root.
        GameObject canvas = UiObject("Canvas", null);
        // The controller is made before the counters because each counter is handed this
        // controller while it is built.
        GameController gameController = new GameObject("GameController").AddComponent<GameController>();
        gameController.LeftScoreCounter = Counter("Left", canvas, gameController);
        gameController.RightScoreCounter = Counter("Right", canvas, gameController);
        gameController.ReleaseKrakenUI = UiObject("ReleaseKrakenUI", canvas);
        gameController.ReleaseKrakenUI.AddComponent<Image>();
        gameController.WinUI = UiObject("WinUI", canvas);
        gameController.WinUI.AddComponent<Image>();
        // A click on WinUI calls ResetGame; the example's click input reaches it through the
        // button component on this object.
        gameController.WinUI.AddComponent<Button>().onClick.AddListener(gameController.ResetGame);
        // Hidden from the start; GameObject.Find skips inactive objects, so a click on WinUI is
        // refused until the controller shows it.
        gameController.WinUI.SetActive(false);
        gameController.LeftWin = new Sprite("LeftWin");
        gameController.RightWin = new Sprite("RightWin");
        gameController.KrakenEntrence = new AudioClip("KrakenEntrence");
        gameController.PlayerPrefab = PlayerPrefab();
        gameController.BallPrefab = BallPrefab();
        gameController.KrakenPrefab = KrakenPrefab();

        GameObject middleWall = new GameObject("MiddleWall") { layer = MiddleWallLayer };
        BoxCollider2D middleWallCollider = middleWall.AddComponent<BoxCollider2D>();
        // 0.1 wide and as tall as the view, 10 units with the default orthographicSize; it has no
        // body, so it only meets objects that have one.
        middleWallCollider.size = new Vector2(0.1f, 2 * camera.orthographicSize);
        gameController.MiddleWallCollider = middleWallCollider;
    }

    /// <summary>
    /// Builds one side's counter under the canvas: five hearts and a number holder as its children,
    /// the full and empty heart sprites, ten number sprites Number0 to Number9 at indexes 0 to 9,
    /// and a link back to the controller. The side only prefixes names, e.g. LeftHeart1.
    /// </summary>
    static ScoreCounter Counter(string side, GameObject canvas, GameController gameController)
    {
        ScoreCounter counter = UiObject(side + "Score", canvas).AddComponent<ScoreCounter>();
        counter.Heart1 = UiImage(side + "Heart1", counter.gameObject);
        counter.Heart2 = UiImage(side + "Heart2", counter.gameObject);
        counter.Heart3 = UiImage(side + "Heart3", counter.gameObject);
        counter.Heart4 = UiImage(side + "Heart4", counter.gameObject);
        counter.Heart5 = UiImage(side + "Heart5", counter.gameObject);
        counter.NumberHolder = UiImage(side + "NumberHolder", counter.gameObject);
        counter.Heart = new Sprite("Heart");
        counter.NoHeart = new Sprite("NoHeart");
        counter.Numbers = Enumerable.Range(0, 10).Select(n => new Sprite("Number" + n)).ToArray();
        counter.GameControllerScript = gameController;
        return counter;
    }

    /// <summary>
    /// The cannon ball and speech bubble prefabs are made here once, as separate root objects;
    /// Instantiate remaps only references inside the copied hierarchy, so every ship copy still
    /// points at these same prefabs.
    /// </summary>
    static GameObject PlayerPrefab()
    {
        GameObject ship = Prefab("Player");
        ship.tag = "Player";
        // Mass 100 against the default 1 of a shot: with the push shares in Physics2D, a ship hit
        // by a ball takes 1 / 101 of the push-out and the ball takes 100 / 101.
        ship.AddComponent<Rigidbody2D>().mass = 100;
        ship.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        ship.AddComponent<AudioSource>();
        ship.AddComponent<Animator>();
        Player player = ship.AddComponent<Player>();
        player.ShootSound = new AudioClip("ShootSound");
        player.InpactSound = new AudioClip("InpactSound");
        player.CannonBallPrefab = CannonBallPrefab();
        player.SpeachBubble = SpeachBubblePrefab();
        player.SpeachBubbleIconBase = new Sprite("SpeachBubbleIconBase");
        player.SpeachBubbleReloadingBase = new Sprite("SpeachBubbleReloadingBase");
        player.SpeachBubbleNiceShotBase = new Sprite("SpeachBubbleNiceShotBase");
        player.SlowIcon = new Sprite("SlowIcon");
        player.ReloadingText = new Sprite("ReloadingText");
        player.NiceShotText = new Sprite("NiceShotText");

        // Children are parented with worldPositionStays false, so these are offsets from the ship:
        // FireFront at +0.6 along its local y, FireBack at -0.6, FireMiddle at its centre.
        Child("Cannon", ship).AddComponent<Animator>();
        Child("FireFront", ship).transform.localPosition = new Vector3(0, 0.6f);
        Child("FireMiddle", ship);
        Child("FireBack", ship).transform.localPosition = new Vector3(0, -0.6f);
        return ship;
    }

    static GameObject CannonBallPrefab()
    {
        GameObject cannonBall = ShotPrefab("CannonBall", 0.3f);
        cannonBall.AddComponent<Animator>();
        cannonBall.AddComponent<CannonBall>();
        return cannonBall;
    }

    static GameObject BallPrefab()
    {
        GameObject ball = ShotPrefab("Ball", 0.5f);
        ball.AddComponent<AudioSource>();
        ball.AddComponent<BallMovement>().BounceSound = new AudioClip("BounceSound");
        return ball;
    }

    // The ball and the cannon balls: square boxes with a body, on the layer that passes the middle wall.
    static GameObject ShotPrefab(string name, float size)
    {
        GameObject shot = Prefab(name);
        // The layer has to be set on the prefab itself, because copies inherit it and the wall
        // pairing in Build skips only this layer.
        shot.layer = ShotLayer;
        shot.AddComponent<Rigidbody2D>();
        shot.AddComponent<BoxCollider2D>().size = new Vector2(size, size);
        return shot;
    }

    static GameObject KrakenPrefab()
    {
        GameObject kraken = Prefab("Kraken");
        kraken.AddComponent<AudioSource>();
        Kraken script = kraken.AddComponent<Kraken>();
        script.ShipBreakSound = new AudioClip("ShipBreakSound");
        script.CannonSound = new AudioClip("CannonSound");
        script.KrakenHurt = new AudioClip("KrakenHurt");
        return kraken;
    }

    static GameObject IslandPrefab()
    {
        GameObject island = Prefab("Island");
        island.tag = "Island";
        island.AddComponent<BoxCollider2D>().size = new Vector2(3, 1.5f);
        island.AddComponent<AudioSource>();
        island.AddComponent<Animator>();
        island.AddComponent<Island>().BirdSound = new AudioClip("BirdSound");
        return island;
    }

    static GameObject SpeachBubblePrefab()
    {
        GameObject bubble = Prefab("SpeachBubble");
        // A RectTransform added to a plain object takes the place of its Transform, so the Icon
        // child below hangs under the RectTransform.
        bubble.AddComponent<RectTransform>();
        bubble.AddComponent<Image>();
        bubble.AddComponent<SpeachBubble>();
        UiImage("Icon", bubble);
        return bubble;
    }

    // A prefab is kept out of the scene: inactive, so that only its copies play.
    static GameObject Prefab(string name)
    {
        GameObject prefab = new GameObject(name);
        // Deactivated before any component is added, so the Wake that AddComponent runs finds the
        // object inactive and no Awake runs on the prefab itself.
        prefab.SetActive(false);
        return prefab;
    }

    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        // With worldPositionStays false the child's local position, rotation and scale stay at
        // their defaults, so it starts exactly on its parent.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static GameObject UiObject(string name, GameObject parent)
    {
        GameObject ui = new GameObject(name);
        // Added before parenting so the RectTransform is the transform that SetParent moves; it is
        // also what makes SetActive log these objects as shown or hidden.
        ui.AddComponent<RectTransform>();
        ui.transform.SetParent(parent?.transform, false);
        return ui;
    }

    static Image UiImage(string name, GameObject parent) => UiObject(name, parent).AddComponent<Image>();
}
