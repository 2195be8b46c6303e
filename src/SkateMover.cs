/*
 * Drives the skater's run. A LeanTween move carries skateMoveBody along a Bezier path taken from
 * the active path controller, and the tween's update callback steps the state from Descending to
 * Ramping (StartLanding) to Ascending (StartFlip). While ascending, FlipCoroutine spins
 * skateFlipBody as long as the mouse button or Space is held, and on release grades the
 * accumulated angle as Normal or Perfect. The next landing checks that angle and calls GameOver if
 * it is missing or out of range; otherwise the body is realigned and the tween's completion starts
 * the next descent. Counters shared across these calls choose rotation speed, path level, ramp
 * heights and tutorial prompts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SkateMover : MonoBehaviour
{
    /// <summary>
    /// NoLanding is -1, so Normal, Perfect and Count take 0, 1 and 2; Count is also sent through
    /// landingEvent for each scored turn of spin.
    /// </summary>
    public enum SkateLandingType { NoLanding = -1, Normal, Perfect, Count }

    /// <summary>
    /// Serializable UnityEvent subclasses so that listeners taking a landing type or a position can
    /// be wired in the Inspector.
    /// </summary>
    [System.Serializable]
    public class SkateLandingEvent : UnityEvent<SkateLandingType>
    { };

    [System.Serializable]
    public class SkatePositionEvent : UnityEvent<Vector3>
    { }


    /// <summary>
    /// Multiplied by flipsTargetCount and by 2 in the flip coroutines, so with 0.5 the air time
    /// equals flipsTargetCount; e.g. 3 descents give 3.
    /// </summary>
    private float airTime = 0.5f;
    public float jumpAirTime = 0.01f;

    public GameObject skateMoveBody;           // Origin of skate move (move and rotate up and down)
    public GameObject skateRamp;                //Origin of  ramps
    private Rigidbody skateMoveRbody;
    public GameObject skateFlipOrigin;          // Origin of skate flip (only rotation)
    public GameObject skateFlipBody;            // skate flip body object

    public Transform touchParticle;
    GameObject currentParticle;

    //Mover

    [HideInInspector]
    public bool goingRight = true;

    //Flip
    [HideInInspector]
    public SkateMoveState skateMoveState;

    /// <summary>
    /// Raised on every descent and zeroed on revive; both flip coroutines use it to set the spin
    /// angle per unit of air time.
    /// </summary>
    int flipsTargetCount = 0;
    public Coroutine flipCoroutine = null;
    Coroutine alignBodyCourutine = null;
    Coroutine finishFlipCorutine = null;
    public SkateLandingEvent landingEvent;
    public SkateLandingEvent jumpingEvent;
    public SkatePositionEvent positionEvent;
    public UnityEvent gameOverEvent;
    public UnityEvent ReviveEvent;
    public UnityEvent OnTapTutorial;
    public UnityEvent OnReleaseTutorial;
    public UnityEvent OnRemovetutorial;
    /// <summary>
    /// Grade of the latest release; StartDescent raises the path level only after a Perfect, and
    /// the next landing reports it through jumpingEvent.
    /// </summary>
    SkateLandingType lastLandingType;

    /// <summary>
    /// Degrees spun since the last scored turn; a turn is half a loop, or a full loop in the
    /// tutorial.
    /// </summary>
    float scoreLoopCounter = 0;

    public float loopAngleToPlayRotateSound;

    /// <summary>
    /// Set only by a release in FlipCoroutine and cleared in StartFlip, so a landing with no
    /// release since the last takeoff fails the check in StartLanding.
    /// </summary>
    bool tapped = true;
    bool reachedOnTop = false;

    //Audio
    int perfectStrakeCounter = 0;

    Vector3[] pathPoints;

    public Collider[] gameOverColliders;
    public Transform[] trailObj;

    private AudioSource rampStartAudio;
    private AudioSource rampLoopAudio;
    private AudioSource rampEndAudio;
    public AudioSource skateAudio;
    public AudioSource rotateAudio;
    public AudioSource gameOverSound;
    private bool movingRamps = false;

    //Ramps
    [SerializeField]
    private ObjectMover[] rampMovers;
    [SerializeField] private Transform RampsParent;

    private RampsObjectMover rampsObjMover;

    private bool mouseUp;
    
    private bool jumpEnded = false;
    private bool fallStarted = false;

    [SerializeField]
    private float maxAngleToCountPerfect;

    Quaternion leftDiagonalRot = Quaternion.AngleAxis(45, Vector3.right);
    Quaternion rightDiagonalRot = Quaternion.AngleAxis(-45, Vector3.right); 
    [SerializeField]
    private float firstTryRotateIncreaseStep;

    /// <summary>
    /// lastRotateCount indexes rotateSpeedIncreaseByHeight and speedIncreaseByHeight and is clamped
    /// to the first array's last index; prevRotateCount keeps the level the current path was built
    /// with.
    /// </summary>
    private int lastRotateCount = 0;
    private int prevRotateCount = 0;
    int tryCounter = 0;
    bool firstTriesFinished = false;
    int rampsCounter = 0;

    int perfectCounter = -1;
    int lastRotateCounter = 0;


    #region Testing
    [Header("Testing")]
    public float TIMESCALE = 1f;                        //Time Scale

    /// <summary>
    /// Indexed by path level: the first gives the rotation speed at each StartFlip, the second the
    /// tween duration set on each release.
    /// </summary>
    public float[] rotateSpeedIncreaseByHeight;       //Public array to increase rotate speed
    public float[] speedIncreaseByHeight;
    #endregion

    public int firstTryCount = 3;

    public int maxHeihgtCount = 5;

    public int rampsHeightIncreaseConst = 3;
    int rampsHeightIncreaseConstCounter = 0;

    [SerializeField]
    private float maximumHeight;

    [SerializeField]
    private float heightIncreaseDelta;

    bool revive = false;

    float initialRotateSpeed;

    [SerializeField]
    private float startMoveTime = 1.5f;
    float initTime;

    bool isFirstDescent = true;
    bool isFirstLanding = true;

    LTBezierPath skatePath;

    [SerializeField]
    private float startRotateSpeed = 40;
    LTDescr jumpTween;
    LTDescr flipTween;

    [SerializeField]
    private float perfectAngle = 15;

    private float startAngleAddition = 40;

    float alignSpeed = 600;

    /// <summary>
    /// Progress values at which MoveTweenUpdate starts the landing and the flip, taken from the
    /// Bezier curves' length shares.
    /// </summary>
    float landPoint;
    float jumpPoint;

    float loopTime;

    /// <summary>
    /// angleCounter paces the spin sound; rotateAngleCounter is the spin graded at release and
    /// checked at landing, and it goes back to 0 once it passes 360.
    /// </summary>
    float angleCounter = 0;
    float rotateAngleCounter = 0;

    public float minimumLandingAngle = 285;

    public int maxPerfectCountToUseSmoke = 3;

    bool canInteract = true;

    public float verticalSkateAngle = 175;

    bool tutorialIsOn;
    bool shouldReleaseTutorial = false;

    public int tutorialShowCount = 2;
    int tutorialShowCounter = 0;

    public float taptutorialShowTime = 2f;

    public float releaseTutorialShowTime = 1.5f;

    public float verticalSkateInTime;

    // Use this for initialization
    void Start() {
        Init();
    }

    void Init()
    {
        // Applies the test time scale and saves the Inspector start values, so the tutorial can
        // restore the move time after stretching it.
        Time.timeScale = TIMESCALE;
        initTime = startMoveTime;
        initialRotateSpeed = startRotateSpeed;

        skateMoveRbody = skateMoveBody.GetComponent<Rigidbody>();

        leftDiagonalRot = Quaternion.AngleAxis(45, Vector3.right);
        rightDiagonalRot = Quaternion.AngleAxis(-45, Vector3.right);

        // skateMoveBody must carry at least four AudioSources; indices 1 to 3 are used as the ramp
        // start, loop and end sounds.
        rampStartAudio = skateMoveBody.GetComponents<AudioSource>()[1];
        rampLoopAudio = skateMoveBody.GetComponents<AudioSource>()[2];
        rampEndAudio = skateMoveBody.GetComponents<AudioSource>()[3];

        AudioListener.volume = 1;

        tutorialIsOn = PlayerPrefs.GetInt("tutorial", 0) < tutorialShowCount;
        // The tutorial stays on while the saved session count is below
        // Constants.GameSessionCountConst; StartFlip also turns it off after tutorialShowCount
        // prompts.
        tutorialIsOn = SavesManager.Instance.TotalGameSessionsCount < Constants.GameSessionCountConst;

        rampsObjMover.GenerateCrystals();
    }

    void Awake()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    void ShowTapTutorial()
    {
        // A 1000-second duration all but freezes the move tween, holding the skater until a press
        // in FlipCoroutine restores initTime.
        startMoveTime = 1000f;
        jumpTween.setTime(startMoveTime);
        OnTapTutorial.Invoke();
    }

    void ShowReleaseTutorial()
    {
        OnReleaseTutorial.Invoke();
    }

    public void StartGame()
    {
        // StartDescent reads its paths through rampsObjMover, so it has to be assigned before the
        // first descent.
        rampsObjMover = RampsParent.GetComponent<RampsObjectMover>();
        GetComponent<HeightCalculator>().CalculateRampsHeight();
        skateMoveBody.SetActive(true);
        skateRamp.SetActive(true);
        StartDescent(true);
    }

    public void StartSkate()
    {
        StartDescent(true);
    }

    /// <summary>
    /// Tween completion handler: flags the jump as over and chains the next descent, so the run
    /// keeps looping until GameOver cancels the tween.
    /// </summary>
    public void JumpEnded(bool right)
    {
        jumpEnded = true;
        StartDescent(true);

    }

    void StartDescent()
    {
        StartDescent(true);
    }

    public void StartDescent(bool right)
    {
        fallStarted = true;
        skateMoveState = SkateMoveState.Descending;

        goingRight = right;

        // Counts descents; the flip coroutines turn this count into the spin rate.
        flipsTargetCount++;

        if (isFirstDescent)
        {
            pathPoints = rampsObjMover.GetActivePathController().GetStartingPath();
        }
        else
        {
            // After a Perfect the path level climbs by one, otherwise it drops back to 2; e.g. 3
            // followed by a Perfect gives 4, and with a five-entry speed array a 5 is clamped to
            // 4.
            lastRotateCount = (lastLandingType == SkateLandingType.Perfect) ? lastRotateCount + 1 : 2;

            if (lastRotateCount >= rotateSpeedIncreaseByHeight.Length)
                lastRotateCount = rotateSpeedIncreaseByHeight.Length - 1;

            PathController pathController = rampsObjMover.GetActivePathController();
            pathPoints = pathController.GetUpdatetPath(prevRotateCount, lastRotateCount);
        }

        // Saved so that StartFlip reads this path's speed and the next descent can pass it as the
        // previous level.
        prevRotateCount = lastRotateCount;
        skatePath = new LTBezierPath(pathPoints);

        // landPoint equals the first curve's share of the total length, and jumpPoint is 1 minus
        // the third curve's share; e.g. shares 0.3, 0.4 and 0.3 give 0.3 and 0.7.
        landPoint = skatePath.lengthRatio[0];
        jumpPoint = 1 - skatePath.lengthRatio[2];

        LeanTweenType easeType = LeanTweenType.easeInOutQuad;

        // Path orientation is on only for the first descent; later descents get it from
        // AlignFlipBodyToPathCoroutine when they land.
        jumpTween = LeanTween.move(skateMoveBody, pathPoints, startMoveTime)
            .setEase(easeType)
            .setOrientToPath(isFirstDescent)
            .setOnUpdate(MoveTweenUpdate)
            .setOnComplete(() =>
            {
                JumpEnded(true);
            });

        isFirstDescent = false;
    }

    void SkateIsUp(bool isRight)
    {
        flipsTargetCount++;
    }

    void MoveTweenUpdate(float input)
    {
        // Smoke left by a perfect release follows the body's height and depth but keeps its own x.
        if (currentParticle != null)
        {
            currentParticle.transform.position = new Vector3(currentParticle.transform.position.x, skateMoveBody.transform.position.y, skateMoveBody.transform.position.z);
        }

        // One-way steps within each descent: passing landPoint lands on the ramp and passing
        // jumpPoint launches the flip; Ascending waits until the next StartDescent resets the
        // state.
        switch (skateMoveState)
        {
            case SkateMoveState.Descending:
                if (input > landPoint)
                {
                    skateMoveState = SkateMoveState.Ramping;
                    StartLanding();
                }
                break;

            case SkateMoveState.Ramping:
                if (input > jumpPoint)
                {
                    skateMoveState = SkateMoveState.Ascending;
                    StartFlip();
                }
                break;
            case SkateMoveState.Ascending:
                break;

            default:
                Debug.LogError("Add condition for SkateMoveStaete: " + skateMoveState.ToString());
                break;
        }
    }

    public void StartFlip()
    {
        scoreLoopCounter = 0;
        // The rotation speed for this jump comes from the level the current path was built with.
        startRotateSpeed = rotateSpeedIncreaseByHeight[prevRotateCount];

        OnRemovetutorial.Invoke();

        fallStarted = false;
        jumpEnded = false;
        tapped = false;
        canInteract = true;

        // The realignment is stopped first so it does not fight the spin that the flip coroutine
        // applies to the same body.
        if (alignBodyCourutine != null)
        {
            StopCoroutine(alignBodyCourutine);
            alignBodyCourutine = null;
        }

        flipCoroutine = StartCoroutine(FlipCoroutine());

        //sound
        if (PlayerPrefs.GetInt("SoundIsOn", 1) == 1)
        {
            rotateAudio.Play();
            rampEndAudio.Play();
        }
        rampLoopAudio.Stop();


        //RampUpdate
        if (firstTriesFinished)
        {
            // Ramp heights start rising only after the first tries are done.
            UpdateHeights();

            if ((!reachedOnTop) && (perfectCounter == maxHeihgtCount))
            {
                reachedOnTop = true;
            }
        }

        // The ramps shift a tenth of a second after takeoff, through MoveRampsInTime.
        Invoke("MoveRampsInTime", 0.1f);

        // The tap prompt is scheduled on at most tutorialShowCount takeoffs; the next takeoff
        // after that turns the tutorial off.
        if (tutorialIsOn)
        {
            if (tutorialShowCounter < tutorialShowCount)
            {
                tutorialShowCounter++;
                Invoke("ShowTapTutorial", taptutorialShowTime / 2);
            } else
            {
                tutorialIsOn = false;
            }
        }
    }

    void MoveRampsInTime()
    {
        MoveRamps();
        movingRamps = true;
    }

    void MoveRamps()
    {
        for (int i = 0; i < rampMovers.Length; i++)
        {
            rampMovers[i].UpdateMoveDelta();
        }
    }

    /// <summary>
    /// Counts takeoffs and raises the ramp height index on every rampsHeightIncreaseConst-th one,
    /// e.g. on takeoffs 3, 6 and 9 when the constant is 3.
    /// </summary>
    void UpdateHeights()
    {
        rampsHeightIncreaseConstCounter++;

        if (rampsHeightIncreaseConstCounter == rampsHeightIncreaseConst)
        {
            rampsObjMover.UpdateHeightIndex();
            rampsHeightIncreaseConstCounter = 0;
        }
    }

    public void StartLanding()
    {
        // Reports the previous release's grade before the spin is checked below.
        jumpingEvent.Invoke(lastLandingType);
        jumpTween.setTo(new Vector3(1, 1, 0));

        // Any spin still running is stopped so the board no longer turns once it touches the ramp.
        if (flipCoroutine != null)
        {
            StopCoroutine(flipCoroutine);
            flipCoroutine = null;
        }
        if (IsInvoking("FinishFlip"))
        {
            CancelInvoke("FinishFlip");
        }
        if (finishFlipCorutine != null)
        {
            StopCoroutine(finishFlipCorutine);
            finishFlipCorutine = null;
        }

        // A landing fails with no release, or with a spin at or below minimumLandingAngle or at or
        // above maxAngleToCountPerfect; the run's first landing and the one right after a revive
        // are exempt.
        if (!tapped || rotateAngleCounter <= minimumLandingAngle || rotateAngleCounter >= maxAngleToCountPerfect)
        {
            if (!isFirstLanding)
            {
                if (!revive)
                {
                    GameOver();
                    return;
                }
            }
        }

        // From here on the landing counts, and the spin counter starts over for the next flip.
        revive = false;

        rotateAngleCounter = 0;

        isFirstLanding = false;

        movingRamps = false;

        //reset body
        if (alignBodyCourutine == null)
        {
            // Eases the spun board back toward its rest rotation while it rides the ramp.
            alignBodyCourutine = StartCoroutine(AlignFlipBodyToPathCoroutine());
        }

        if (PlayerPrefs.GetInt("SoundIsOn", 1) == 1)
        {
            rampStartAudio.Play();
            rampLoopAudio.Play();
        }

        // Cycles through the ramp children: with 4 children the counter runs 0, 1, 2, 3, 0.
        rampsCounter = (rampsCounter > RampsParent.childCount - 2) ? 0 : rampsCounter + 1;
    }

    IEnumerator FlipCoroutine()
    {
        // flipAngle is (360 × flipsTargetCount + 40) / flipsTargetCount: 400 for one descent, 380
        // for two, 370 for four, nearing 360; each frame's step scales it further by deltaTime and
        // startRotateSpeed.
        float sign = 1;

        float angleAddition = startAngleAddition;
        float curAngle = sign * (360 * flipsTargetCount + angleAddition);

        float curAirTime = (flipsTargetCount == 0) ? 1f : airTime * flipsTargetCount * 2;
        float flipAngle = curAngle / curAirTime;

        // Polls input once per frame until a release, or input while interaction is off, ends the
        // loop.
        while (true)
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (!canInteract)
                {
                    break;
                }

                // The first press during the tap prompt restores the normal move time and adds one
                // shown tutorial to PlayerPrefs.
                if ((tutorialIsOn) && (!shouldReleaseTutorial))
                {
                    OnRemovetutorial.Invoke();

                    //tutorial off from input, else sek arde
                    startMoveTime = initTime;
                    jumpTween.setTime(startMoveTime);

                    int shownTutorialsCount = PlayerPrefs.GetInt("tutorial", 0);
                    shownTutorialsCount++;
                    PlayerPrefs.SetInt("tutorial", shownTutorialsCount);
                }
            }

            if (Input.GetMouseButtonUp(0) || Input.GetKeyUp(KeyCode.Space))
            {
                shouldReleaseTutorial = false;

                if (!canInteract)
                {
                    break;
                }

                // Only the first release per flip is handled, since canInteract stays false until
                // the next StartFlip.
                OnRemovetutorial.Invoke();
                canInteract = false;

                mouseUp = true;
                movingRamps = false;
                tapped = true;
                angleCounter = 0;

                touchParticle.position = new Vector3(touchParticle.transform.position.x, skateMoveBody.transform.position.y + 0.4f, skateMoveBody.transform.position.z); // y here is a bit fix on smoke place

                touchParticle.GetChild(0).GetComponent<Animator>().SetTrigger("show");
                rotateAudio.Stop();

                bool perfectLanding = false;
                // On release the tween takes the level's duration, which also resumes movement
                // frozen by a tutorial prompt.
                startMoveTime = speedIncreaseByHeight[lastRotateCount];
                jumpTween.setTime(startMoveTime);

                // Grading example with minimumLandingAngle 285 and perfectAngle 15: 290 is Normal,
                // while 300 or more is Perfect as long as it stays below maxAngleToCountPerfect.
                // Outside the range no grade is sent, and the next non-exempt landing ends the
                // game.
                if (rotateAngleCounter > minimumLandingAngle && rotateAngleCounter < maxAngleToCountPerfect)
                {
                    if (rotateAngleCounter >= minimumLandingAngle + perfectAngle)
                    {
                        perfectLanding = true;
                    }

                    if (perfectLanding)
                    {
                        landingEvent.Invoke(SkateLandingType.Perfect);
                        lastLandingType = SkateLandingType.Perfect;

                    }
                    else
                    {
                        landingEvent.Invoke(SkateLandingType.Normal);
                        lastLandingType = SkateLandingType.Normal;

                        // A Normal release completes the board's turn on its own after
                        // verticalSkateInTime.
                        Invoke("FinishFlip", verticalSkateInTime);
                    }

                    //increase tryCounter
                    if (tryCounter >= firstTryCount)
                    {
                        // Speed rises on each of the first firstTryCount graded releases; e.g.
                        // with 3, releases 1 to 3 add the step and the fourth marks the first
                        // tries as finished.
                        firstTriesFinished = true;
                    }
                    else
                    {
                        startRotateSpeed += firstTryRotateIncreaseStep;
                    }
                    tryCounter++;

                    //smoke
                    if (perfectLanding)
                    {
                        // The perfect streak picks the trail: with maxPerfectCountToUseSmoke 3,
                        // perfects 1 to 3 use trail 0 and later ones trail 1; a Normal resets the
                        // streak.
                        int particleIndex = (perfectStrakeCounter < maxPerfectCountToUseSmoke) ? 0 : 1;

                        currentParticle = Instantiate(trailObj[particleIndex].gameObject, skateMoveBody.transform.position, Quaternion.identity);
                        perfectStrakeCounter++;
                    }
                    else
                    {
                        perfectStrakeCounter = 0;
                    }

                    if (jumpEnded && !fallStarted)
                    {
                        StartDescent(true);
                    }

                }

                // Every release ends the loop, whether or not it was graded.
                break;
            }

            if (Input.GetMouseButton(0) || Input.GetKey(KeyCode.Space))
            {
                // While the release prompt is up, holding adds no spin.
                if (!shouldReleaseTutorial)
                {
                    if (!canInteract)
                        break;
                    
                    mouseUp = false;
                    // Each frame turns the board by flipAngle × deltaTime × startRotateSpeed
                    // degrees about x, and the same amount feeds all three counters.
                    Quaternion step = Quaternion.AngleAxis(flipAngle * Time.deltaTime * startRotateSpeed, Vector3.right);
                    scoreLoopCounter += Mathf.Abs(flipAngle * Time.deltaTime * startRotateSpeed);

                    angleCounter += Mathf.Abs(flipAngle * Time.deltaTime * startRotateSpeed);
                    rotateAngleCounter += Mathf.Abs(flipAngle * Time.deltaTime * startRotateSpeed);
                    // Passing 360 resets the spin to 0 rather than wrapping, so the excess is
                    // dropped.
                    rotateAngleCounter = (rotateAngleCounter > 360) ? 0 : rotateAngleCounter;

                    if (angleCounter >= loopAngleToPlayRotateSound)
                    {
                        angleCounter = 0;
                        if (PlayerPrefs.GetInt("SoundIsOn", 1) == 1)
                        {
                            rotateAudio.Play();
                        }
                    }

                    // Each scored turn, half a loop normally or a full loop in the tutorial, sends
                    // Count through landingEvent.
                    float loopAngle = (tutorialIsOn) ? 360 : 180;
                    if (scoreLoopCounter >= loopAngle)
                    {
                        lastRotateCounter++;
                        scoreLoopCounter = 0;
                        landingEvent.Invoke(SkateLandingType.Count);
                    }

                    skateFlipBody.transform.localRotation *= step;

                    // In the tutorial, once one turn has been counted and 150 more degrees are
                    // spun, the move is frozen and the release prompt is shown until the player
                    // lets go.
                    if ((tutorialIsOn) && (lastRotateCounter == 1) && (scoreLoopCounter > 150f))
                    {
                        shouldReleaseTutorial = true;

                        startMoveTime = 1000f;
                        jumpTween.setTime(startMoveTime);

                        ShowReleaseTutorial();

                        scoreLoopCounter = 0;
                        lastRotateCounter = 0;
                    }
                }
            }

            yield return null;
        }

        flipCoroutine = null;
        yield break;
    }

    /// <summary>
    /// Restarts the finishing turn, stopping any earlier one so that only one coroutine drives the
    /// board.
    /// </summary>
    public void FinishFlip()
    {
        if (finishFlipCorutine != null)
        {
            StopCoroutine(finishFlipCorutine);
            finishFlipCorutine = null;
        }
        finishFlipCorutine = StartCoroutine(FinishFlipCourutine());
    }

    IEnumerator FinishFlipCourutine()
    {
        float sign = 1;

        float angleAddition = startAngleAddition;
        float curAngle = sign * (360 * flipsTargetCount + angleAddition);

        float curAirTime = (flipsTargetCount == 0) ? 1f : airTime * flipsTargetCount * 2;

        int rotateScaleConst = 4;
        int rotateScaleConstLimit = 2; // to fix queston mark rotate on 8 boxes height
        // rotateScale is 4 × CurrentHeightIndex but never below 8: index 1 or 2 gives 8 and index
        // 5 gives 20, so higher ramps slow this automatic turn.
        int rotateScale = (rampsObjMover.CurrentHeightIndex <= rotateScaleConstLimit) ? rotateScaleConstLimit * rotateScaleConst : rampsObjMover.CurrentHeightIndex * rotateScaleConst;

        // E.g. two descents at height index 3: 760 / 2 / 12 ≈ 31.7, before the deltaTime and speed
        // factors.
        float flipAngle = curAngle / curAirTime / rotateScale;

        Quaternion step = Quaternion.AngleAxis(flipAngle * Time.deltaTime * startRotateSpeed, Vector3.right);
        float finishAngleCounter = 0;

        // Turns the board until it has added more than verticalSkateAngle degrees, 175 by default.
        while (finishAngleCounter <= verticalSkateAngle)
        {
            step = Quaternion.AngleAxis(flipAngle * Time.deltaTime * startRotateSpeed, Vector3.right);
            finishAngleCounter += Mathf.Abs(flipAngle * Time.deltaTime * startRotateSpeed);
            skateFlipBody.transform.localRotation *= step;
            yield return null;
        }

        finishFlipCorutine = null;
        yield break;
    }

    IEnumerator AlignFlipBodyToPathCoroutine()
    {
        // Turns on path orientation for the move body, then eases the flip body's local rotation
        // to identity, one step after each frame.
        Quaternion rot = skateFlipBody.transform.localRotation;
        jumpTween.setOrientToPath(true);
        yield return new WaitForEndOfFrame();
        while (rot != Quaternion.identity)
        {
            // Quaternion.Lerp clamps t to 1, so with alignSpeed 600 any frame longer than about
            // 1.7 ms snaps straight to identity.
            rot = Quaternion.Lerp(rot, Quaternion.identity, alignSpeed * Time.deltaTime);
            skateFlipBody.transform.localRotation = Quaternion.Euler(new Vector3(rot.eulerAngles.x, rot.eulerAngles.y, rot.eulerAngles.z));
            yield return new WaitForEndOfFrame();
        }
        yield break;
    }

    public void OnRevive()
    {
        rampsObjMover.ResetPathControllerCounter();

        ReviveEvent.Invoke();

        // Zeroed so that the descent below counts as one again; levels of 2 and NoLanding make
        // that descent build its path from level 2 to 2.
        flipsTargetCount = 0;

        prevRotateCount = lastRotateCount = 2;
        lastLandingType = SkateLandingType.NoLanding;

        firstTriesFinished = false;

        canInteract = true;

        // Lets the next landing pass even if its spin is out of range.
        revive = true;

        LeanTween.resumeAll();
        LeanTween.resumeAll();

        // Physics is switched off again after GameOver handed the body to it.
        skateMoveRbody.isKinematic = true;

        StartDescent(true);
        skateFlipBody.transform.localRotation = Quaternion.Euler(new Vector3(60, 0, 0));
        skateMoveBody.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }

    public void GameOver()
    {
        // Stops both tweens and makes the move body non-kinematic, so physics and the enabled
        // colliders take over the fall.
        rampsObjMover.EnableDeathCollider();
        LeanTween.cancel(skateMoveBody);
        LeanTween.cancel(skateFlipBody);

        skateMoveRbody.isKinematic = false;
        foreach (Collider col in gameOverColliders)
        {
            col.enabled = true;
        }

        if (PlayerPrefs.GetInt("SoundIsOn", 1) == 1)
        {
            gameOverSound.Play();
        }
        gameOverEvent.Invoke();
    }

    /// <summary>
    /// Draws the current Bezier path in red in the Scene view.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        if (skatePath != null)
            skatePath.gizmoDraw();
    }
}
