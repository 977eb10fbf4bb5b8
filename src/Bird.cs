/*
 * Moves one pooled bird through a flight cycle. Fly picks a random skin, speed, side and height,
 * and a coroutine then moves the bird across the screen frame by frame. If the seat roll succeeded
 * and a point was claimed from BirdPointManager, the bird homes in on that point once it reaches
 * the centre band, parents itself to it and pushes the swing. After a random wait, or on KickAway,
 * FlyToBorderAsync takes it off screen, undoes its swing influence and returns the point.
 * IsAvailable tells the spawner when the bird can be reused, and coroutines are started by name so
 * each one can be stopped on its own.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Bird : MonoBehaviour
{
    public bool Initialized { get; set; }
    /// <summary>
    /// True while the bird is idle and reusable. It is set at initialization and whenever a flight
    /// ends at a border, and cleared when horizontal flight begins.
    /// </summary>
    public bool IsAvailable { get; set; }

    public GameObject[] skinPrefs;

    /// <summary>
    /// Used as a margin: the bounds and spawn positions lie half of this width beyond the camera
    /// edges, so the whole skin is off screen there.
    /// </summary>
    [Tooltip("Ширина спрайта скина. Нужно, чтобы отследить, насколько птичке залетать за край камеры.")]
    public float width = 10;

    /// <summary>
    /// Half-width of the central band in world units. The band is the camera centre x ±
    /// middleWidth, so a centre of 0 with a value of 1 gives -1..1. A bird that is meant to seat
    /// turns toward its point only inside this band.
    /// </summary>
    [Tooltip("Ширина коридора в центре, из которого птичка может стартануть на игрока.")]
    public float middleWidth = 1;

    /// <summary>
    /// Speeds are world units per frame, not per second, because every movement loop translates by
    /// speed each frame without deltaTime.
    /// </summary>
    [Space(7)]
    public float minSpeed = 1;
    public float maxSpeed = 2;

    /// <summary>
    /// Viewport heights (0 is the bottom, 1 the top) used for spawn and exit; Random.Range draws
    /// between the two values.
    /// </summary>
    [Space(7)]
    [Range(0, 1)]
    public float minHeigh = 0.7f;
    [Range(0, 1)]
    public float maxHeigh = 0.5f;

    /// <summary>
    /// Percent chance per flight of trying to land. It is compared against an integer roll of
    /// 0..99, so 1 means one flight in a hundred, 0 means never, and fractional values act like the
    /// next whole percent.
    /// </summary>
    [Space(7)]
    [Range(0, 100)]
    public float chanceToSeat = 1;

    /// <summary>
    /// Seconds a bird stays seated; a new value is drawn for each landing.
    /// </summary>
    [Space(7)]
    [SerializeField]
    private float minSeatPeriod = 1;
    [SerializeField]
    private float maxSeatPeriod = 2;

    [Space(6)]
    public BirdStateMain state;

    /// <summary>
    /// Current skin instance, a child of this bird, replaced on each Fly.
    /// </summary>
    private GameObject skin;
    /// <summary>
    /// Viewport point reused for spawn and exit. Its z is the near clip plane, so
    /// ViewportToWorldPoint lands in front of the camera.
    /// </summary>
    private Vector3 viewPort;
    /// <summary>
    /// Parent restored before each flight, because seating reparents the bird under its target
    /// point.
    /// </summary>
    private Transform realParent;
    /// <summary>
    /// Seat point claimed from BirdPointManager. While it is non-null the point is held, and it
    /// must be given back through ResetTargetPoint.
    /// </summary>
    private Transform targetPoint;
    private BirdClick birdClick;

    private float leftMiddle;
    private float rightMiddle;

    private float speed;

    /// <summary>
    /// Whether this flight should land; it is cleared when no free point is left.
    /// </summary>
    private bool seat;

    /// <summary>
    /// Horizontal flight bounds in world units, half a skin width outside the camera sides.
    /// </summary>
    private float left;
    private float right;

    /// <summary>
    /// Acceleration this bird adds to the swing while seated. It is read from the bird's point and
    /// removed again when the bird leaves.
    /// </summary>
    private float influence;

    /// <summary>
    /// Named values for the _play arguments of the start/stop helpers below.
    /// </summary>
    private const bool stop = false;
    private const bool play = true;

    public AudioClip[] kickSFXs;

    #region Start_Init

    /// <summary>
    /// Recomputes the camera-based bounds each time the object is enabled.
    /// </summary>
    private void OnEnable()
    {
        Initialize();
    }

    private void Initialize()
    {
        viewPort = new Vector3(0, 0, Camera.main.nearClipPlane);

        Vector3 middlePoint = new Vector3(0.5f, 0.5f, Camera.main.nearClipPlane);
        // The centre band is computed once from the camera and is not refreshed if the camera
        // moves later.
        leftMiddle = Camera.main.ViewportToWorldPoint(middlePoint).x - middleWidth;
        rightMiddle = Camera.main.ViewportToWorldPoint(middlePoint).x + middleWidth;

        left = CameraPoints.camSideLeft - width / 2;
        right = CameraPoints.camSideRight + width / 2;

        // The current parent is kept here so later flights can return to it.
        realParent = transform.parent;

        // Parks the bird past the left bound until Fly places it.
        Vector3 position = transform.position;
        position.x = left;
        transform.position = position;

        birdClick = GetComponent<BirdClick>();

        IsAvailable = true;
        Initialized = true;
    }

    #endregion

    #region Bird_Behaviour

    /// <summary>
    /// Destroys the previous skin before creating a new one, so only one skin child exists;
    /// skinPrefs must not be empty.
    /// </summary>
    private void SetRandomSkin()
    {
        int randomIndex = Random.Range(0, skinPrefs.Length);

        if (skin != null)
        {
            Destroy(skin);
        }

        skin = Instantiate(skinPrefs[randomIndex], transform);
        skin.transform.localPosition = Vector2.zero;
        skin.transform.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Order matters here. The skin must exist before SetRandomSidePosition mirrors it, and speed
    /// must be drawn before that step flips its sign.
    /// </summary>
    public void Fly()
    {
        SetRandomSkin();

        SetRealParent();
        SetRandomSpeed();
        SetRandomSidePosition();
        SetRandomSeat();

        FlyHorizontal(play);

        state = BirdStateMain.Fly;

        // Re-arms click handling so this new flight can be kicked once.
        birdClick.Reset();
    }

    private void SetRealParent()
    {
        transform.SetParent(realParent);
    }

    private void SetRandomSpeed()
    {
        speed = Random.Range(minSpeed, maxSpeed);
    }

    /// <summary>
    /// On a roll of 0 the bird starts at the right edge and speed is negated so it flies left;
    /// otherwise it starts at the left edge with the skin mirrored to face right. The start x is
    /// then pushed half a width beyond that edge.
    /// </summary>
    private void SetRandomSidePosition()
    {
        viewPort.y = Random.Range(minHeigh, maxHeigh);

        bool toRight = Random.Range(0, 2) == 0;

        if (toRight)
        {
            viewPort.x = 1;
            speed = -speed;
        }
        else
        {
            viewPort.x = 0;
            skin.GetComponent<BirdSkinController>().Mirror();
        }

        // Viewport x of 0 or 1 maps to the camera's left or right edge in world units.
        float x = Camera.main.ViewportToWorldPoint(viewPort).x;
        float y = Camera.main.ViewportToWorldPoint(viewPort).y;

        if (toRight)
        {
            x += width / 2;
        }
        else
        {
            x -= width / 2;
        }

        Vector2 worldPosition = new Vector2(x, y);

        transform.position = worldPosition;
        transform.rotation = Quaternion.identity;
    }

    private void SetRandomSeat()
    {
        // With chanceToSeat 30, for example, rolls 0..29 try to seat and rolls 30..99 just fly
        // past.
        seat = Random.Range(0, 100) < chanceToSeat;

        if (seat)
        {
            // The point is claimed now, so no other bird can take it until it is returned.
            targetPoint = BirdPointManager.instance.GetFreePoint();

            if(targetPoint == null)
            {
                seat = false;
            }
            else
            {
                influence = BirdPointManager.instance.GetBirdInfluence(targetPoint);
            }
        }
    }

    /// <summary>
    /// Returns the claimed point once; clearing the field keeps a second call from adding the point
    /// to the free list again.
    /// </summary>
    private void ResetTargetPoint()
    {
        if (targetPoint != null)
        {
            BirdPointManager.instance.SetFreePoint(targetPoint);
            targetPoint = null;
        }
    }
    #endregion

    #region Start_Stop_Coroutine
    /// <summary>
    /// Stopping the coroutine by name before starting it keeps two copies of the same movement from
    /// running at once.
    /// </summary>
    private void FlyHorizontal(bool _play)
    {
        StopCoroutine("FlyHorizontalAsync");
        if (_play)
        {
            skin.GetComponent<BirdSkinController>().SetBirdState(BirdState.Fly);
            StartCoroutine("FlyHorizontalAsync");
        }
    }

    private void FlyToPoint(bool _play)
    {
        StopCoroutine("FlyToPointAsync");
        if (_play)
        {
            StartCoroutine("FlyToPointAsync");
        }
    }

    /// <summary>
    /// fast uses boost 6 and always starts. The normal path uses boost 4 and starts only while the
    /// object is active in the hierarchy, since a coroutine cannot start on an inactive object.
    /// </summary>
    public void FlyToBorder(bool _play, bool fast = false)
    {
        StopCoroutine("FlyToBorderAsync");
        if (_play)
        {
            if(fast)
            {
                StartCoroutine("FlyToBorderAsync", 6f);
            }
            else if(gameObject.activeInHierarchy)
            {
                StartCoroutine("FlyToBorderAsync", 4f);
            }
        }
    }

    /// <summary>
    /// Stops whichever movement is running, including a seat wait, then leaves at fast speed and
    /// records the kick for achievements, score, popup, quests and sound.
    /// </summary>
    public void KickAway()
    {
        StopAllCoroutines();
        FlyToBorder(play, true);

        if (AchManager.isInitialized)
        {
            AchManager.instance.IncrementAchievementValue(AchType.KickBirdsAT, 1);
        }

        SessionScores.instance.AddKickingBirdsScores();
        PopupController.instance.MakePopupCloud(transform);

        RegisterKickingBirds();
        PlayKickSFX();
    }

    private void RegisterKickingBirds()
    {
        QuestManager.instance.RegisterQuest(QuestType.KickBirdsSession);
        QuestManager.instance.RegisterQuest(QuestType.KickBirdsTotal);
    }

    private void PlayKickSFX()
    {
        // kickSFXs must not be empty.
        int index = Random.Range(0, kickSFXs.Length);
        SFX.Play(kickSFXs[index]);
    }
    #endregion

    #region Coroutines

    /// <summary>
    /// Moves speed units per frame along x. It ends when the bird passes the left or right bound,
    /// which frees the bird and any claimed point, or when a seating bird enters the centre band,
    /// which hands control to FlyToPointAsync.
    /// </summary>
    private IEnumerator FlyHorizontalAsync()
    {
        IsAvailable = false;

        yield return null;

        while (true)
        {
            // While timeScale is 0 the loop just waits; because movement ignores deltaTime, it
            // would otherwise keep moving during pause.
            while (IsPause())
            {
                yield return null;
            }

            transform.Translate(transform.right * speed);

            if ((transform.position.x < left) || (transform.position.x > right))
            {
                IsAvailable = true;
                ResetTargetPoint();
                yield break;
            }

            if (seat && transform.position.x > leftMiddle && transform.position.x < rightMiddle)
            {
                FlyToPoint(play);
                yield break;
            }
            yield return null;
        }
    }

    private bool IsPause()
    {
        return Time.timeScale == 0;
    }

    /// <summary>
    /// Quadruples the speed and recomputes the direction each frame until the bird is within 1.1
    /// steps of its point, then it seats and waits. For example, a speed of -1.5 becomes 6, and the
    /// loop stops within 6.6 units. Using a threshold larger than one step keeps the last move from
    /// overshooting, so the loop always ends.
    /// </summary>
    private IEnumerator FlyToPointAsync()
    {
        float distance = Vector3.Distance(transform.position, targetPoint.position);
        Vector3 direction = targetPoint.position - transform.position;
        SetMirrored(direction);

        float seatTime = Random.Range(minSeatPeriod, maxSeatPeriod);
        speed = Mathf.Abs(speed) * 4;
        float minDistance = Mathf.Abs(speed) * 1.1f;

        while (distance > minDistance)
        {
            while (IsPause())
            {
                yield return null;
            }

            transform.Translate(direction.normalized * speed);

            distance = Vector3.Distance(transform.position, targetPoint.position);
            direction = targetPoint.position - transform.position;

            yield return null;
        }

        // The bird is seated before influence is added; FlyToBorderAsync removes that influence
        // only when the state is Seat.
        SeatOnPlayer();
        SwingBalancing.instance.IncreaseAcceleration(influence);

        // If KickAway runs during this wait, StopAllCoroutines cancels it and the kick path
        // handles the departure.
        yield return new WaitForSeconds(seatTime);

        FlyToBorder(play);

        yield break;
    }

    /// <summary>
    /// When leaving a seat, removes the bird's swing influence and counts the departure, with
    /// holding rewards only while the swing is not stopped. It then flies at a random speed times
    /// boost toward the nearer bound at a random height, hides the skin and frees the bird and its
    /// point.
    /// </summary>
    private IEnumerator FlyToBorderAsync(float boost)
    {
        if (state == BirdStateMain.Seat)
        {
            SwingBalancing.instance.DecreaseAcceleration(influence);
            GetScoreOfFlyingAwayBirds();

            if (SwingState.state != SwingActualState.Stop)
            {
                if (AchManager.isInitialized)
                {
                    AchManager.instance.IncrementAchievementValue(AchType.HoldBirdsAT, 1);
                }

                RegisterHoldingBirds();
            }
        }

        skin.GetComponent<BirdSkinController>().SetBirdState(BirdState.Fly);
        state = BirdStateMain.Fly;
        Vector2 target = GetFlyToBorderTarget();

        SetRealParent();
        speed = Random.Range(minSpeed, maxSpeed) * boost;
        // Clears the rotation inherited from the seat point after unparenting.
        transform.rotation = Quaternion.identity;

        float minDistance = speed * 1.1f;
        float distance = Vector2.Distance(transform.position, target);
        Vector2 direction = target - (Vector2)transform.position;
        SetMirrored(direction);

        // Direction is fixed at the start, so this is a straight line; the loop ends within 1.1
        // steps of the target.
        while (distance > minDistance)
        {
            while (IsPause())
            {
                yield return null;
            }

            transform.Translate(direction.normalized * speed);

            distance = Vector2.Distance(transform.position, target);

            yield return null;
        }

        // None hides both skin states, so the idle bird stays invisible until the next Fly.
        skin.GetComponent<BirdSkinController>().SetBirdState(BirdState.None);
        state = BirdStateMain.None;
        IsAvailable = true;
        ResetTargetPoint();

        yield break;
    }

    private void RegisterHoldingBirds()
    {
        QuestManager.instance.RegisterQuest(QuestType.HoldBirdsSession);
        QuestManager.instance.RegisterQuest(QuestType.HoldBirdsTotal);
    }

    /// <summary>
    /// Exits on the side the bird is nearer to. With left -6, right 6 and x 2, the distances are 8
    /// and 4, so it leaves to the right.
    /// </summary>
    private Vector2 GetFlyToBorderTarget()
    {
        float x = 0;
        float y = 0;

        if ((transform.position.x - left) > (right - transform.position.x))
        {
            x = right;
        }
        else
        {
            x = left;
        }

        y = Camera.main.ViewportToWorldPoint(new Vector3(0, Random.Range(minHeigh, maxHeigh), viewPort.z)).y;

        return new Vector2(x, y);
    }

    /// <summary>
    /// BalanceTimer is always told the bird has left; the score is added only while the swing is
    /// not in the Stop state.
    /// </summary>
    private void GetScoreOfFlyingAwayBirds()
    {
        BalanceTimer.instance.RemoveBird();

        if (SwingState.state != SwingActualState.Stop)
            SessionScores.instance.AddBirdFlyingAwayScores();
    }

    #endregion

    /// <summary>
    /// Parents the bird to the point so it moves with the swing, aligns it, shows the seat skin and
    /// starts an impulse in the point's clockwise direction.
    /// </summary>
    private void SeatOnPlayer()
    {
        transform.SetParent(targetPoint);

        transform.rotation = targetPoint.rotation;
        skin.GetComponent<BirdSkinController>().SetBirdState(BirdState.Seat);

        int clockwise = BirdPointManager.instance.GetPointClockwise(targetPoint);
        SwingBalancing.instance.StartBirdImpulse(clockwise);

        state = BirdStateMain.Seat;
        BalanceTimer.instance.AddBird();
    }

    /// <summary>
    /// The skin is mirrored (facing right) when the direction is within 90° of +x, and unmirrored
    /// otherwise.
    /// </summary>
    private void SetMirrored(Vector3 direction)
    {
        if (Vector3.Angle(direction, Vector3.right) < 90)
        {
            skin.GetComponent<BirdSkinController>().Mirror();
        }
        else
        {
            skin.GetComponent<BirdSkinController>().Mirror(false);
        }
    }
}
