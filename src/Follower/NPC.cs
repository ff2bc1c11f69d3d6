/*
 * Drives a computer-controlled player: a finite-state machine picks the behaviour, and this
 * component supplies sensing, destination choice and steering for the Player on the same object.
 * Each frame Update refreshes the detection radius and drops a target that has left it. Once the
 * game has started and InitialStart has run, Update walks the NPC to its assigned spawn point with
 * GoTo, then each frame runs the current state's Act and Reason, followed by Collide and Detect.
 * GetPath either builds a NavMesh path walked corner by corner or stores a point for direct
 * steering, and canFindingPath and pathIndex decide when a new destination may be chosen.
 * Difficulty must be assigned before Start, which derives the detection and speed modifiers from
 * it, while GetPath derives the turning rate.
 */
using Five;
using UnityEngine;
using UnityEngine.AI;

namespace Follower
{
    public class NPC : MonoBehaviour
    {
        /// <summary>
        /// Built in Awake from the game mode; its current state is read in Update and Detect and
        /// changed through SetTransition.
        /// </summary>
        private FSMSystem fsm;
        public StateID state;
        private Player playerInstance;
        /// <summary>
        /// Current target follower chosen by Detect; Update clears it once it stays outside the
        /// detection radius.
        /// </summary>
        private FollowerComponent nearbyMagnet;
        /// <summary>
        /// Point steered at directly when GetPath skips the NavMesh.
        /// </summary>
        private Vector3 destinationPosition;
        private NavMeshPath path;
        /// <summary>
        /// Index of the next path corner to reach; GetPath also uses it as a gate and only replans
        /// once it reaches the last corner.
        /// </summary>
        private int pathIndex;
        /// <summary>
        /// Reused buffers for the non-allocating overlap queries; their sizes, set in Awake, cap
        /// how many hits one query returns.
        /// </summary>
        private Collider[] magnetColliders, boundaryColliders;
        [SerializeField]
        protected float randomPathRadius = 50f;
        [SerializeField]
        private float detectionRadius = 10f;
        /// <summary>
        /// Cleared when a long path or a direct target is committed, and set again by
        /// EnablePathCalculation when the path ends, the target is reached or the NPC is stuck.
        /// </summary>
        private bool canFindingPath = true;
        protected float startDelay;
        protected float timerSinceGameNotStarted;
        protected float timerSinceGameStarted;
        /// <summary>
        /// Added to the Player's current radius to give detectionRadius; set per difficulty in
        /// Start.
        /// </summary>
        private float detectionRadiusModifier;
        /// <summary>
        /// Seconds between Detect scans, overwritten per difficulty in Start.
        /// </summary>
        private float detectionTimer = 0.15f;
        /// <summary>
        /// Starts equal to detectionTimer in Awake, so the first scan runs on the first call to
        /// Detect.
        /// </summary>
        private float detectionTimerCounter;
        private float velocityModifier = 1f;
        /// <summary>
        /// Re-rolled on each GetPath call; it multiplies the rotation Lerp speed in GoTo.
        /// </summary>
        private float turningRateModifier = 1f;
        private float turningRateScale = 1f;

        private int playerPreviousLevel;
        private Vector3 targetSpawnPosition;
        /// <summary>
        /// Set once the NPC counts as arrived at its spawn point; until then Update only calls
        /// GoTo.
        /// </summary>
        private bool isDoneTargetSpawnPosition;
        /// <summary>
        /// Set by InitialStart; before that Update moves nothing.
        /// </summary>
        private bool isCalculatedPathTargetSpawnPosition;

        [SerializeField]
        protected float collisionTimer = 0.25f;
        /// <summary>
        /// Seconds accumulated while the NPC stays close to lastPosition; see Collide.
        /// </summary>
        protected float collisionTimerCounter = 0f;
        [SerializeField]
        private int colliderDetectionAmount = 50;
        [SerializeField]
        private int boundaryDetectionAmount = 1;
        /// <summary>
        /// Number of Border colliders within 5 units, refreshed by Detect; a non-zero count keeps
        /// GetPath on the NavMesh even with many followers.
        /// </summary>
        private int boundaryAmount = 0;
        /// <summary>
        /// Chosen in GetPath; selects direct steering or corner following in GoTo.
        /// </summary>
        private bool usingNavMesh;

        [SerializeField]
        protected float lastPositionCheckDelay = 2f;
        /// <summary>
        /// Time.time of the last lastPosition snapshot.
        /// </summary>
        protected float lastPositionCheckStartTimer;
        /// <summary>
        /// Grace time for keeping a target that has left the radius; see Update.
        /// </summary>
        protected float runawayTimer = 0f;

        private Difficulty difficulty;

        /// <summary>
        /// Snapshot taken by Detect every lastPositionCheckDelay seconds; Collide measures movement
        /// against it.
        /// </summary>
        private Vector3 lastPosition;
        #region Properties
        public Player PlayerInstance
        {
            get { return playerInstance; }
        }

        public FollowerComponent NearbyMagnet
        {
            // The getter has side effects: it forgets the cached target when that follower already
            // belongs to this NPC's player, or when its leader has no followers, so callers get
            // null in those cases.
            get {
                if (nearbyMagnet != null)
                {
                    if (nearbyMagnet.currentLeader == playerInstance)
                    {
                        nearbyMagnet = null;
                    } else if (nearbyMagnet.currentLeader != null)
                    {
                        if (nearbyMagnet.currentLeader.FollowersCount == 0)
                        {
                            nearbyMagnet = null;
                        }
                    }
                } 
                return nearbyMagnet;
            }
        }

        public void EnablePathCalculation()
        {
            // Putting pathIndex on the last corner makes the corner check in GetPath pass; with an
            // empty path it becomes -1, which also passes.
            pathIndex = path.corners.Length - 1;
            canFindingPath = true;
        }

        public void DisablePathCalculation()
        {
            // The current path or direct target then stays in force until EnablePathCalculation is
            // called.
            canFindingPath = false;
        }

        public Collider[] MagnetColliders
        {
            get { return magnetColliders; }
        }

        public Vector3 TargetSpawnPosition
        {
            set { targetSpawnPosition = value; }        
        }

        public Difficulty Difficulty
        {
            get { return difficulty; }
            set { difficulty = value; }        
        }
        #endregion

        public void SetTransition(Transition t)
        {
            // The transitions accepted are those registered in FSMClassic or FSMStay.
            fsm.PerformTransition(t);
        }

        #region Pathfinding

        /// <summary>
        /// Get finding new standalone's path
        /// </summary>
        /// <param name="destinationPosition"></param>
        public void GetPath(Vector3? destinationPosition = null)
        {

            // Returns without replanning while calculation is disabled or corners of the current
            // path remain. A null destination means a random point or the human player, and any
            // given point is used as the target.
            if (!canFindingPath || pathIndex < path.corners.Length - 1)
            {
                return;
            }
            
            pathIndex = 0;
            float x = 0f, z = 0f;
            Vector3 position = Vector3.zero, direction = Vector3.zero;

            path.ClearCorners();


            // Range with int arguments excludes its upper bound, so Easy turns at 3 or 4, Normal
            // at 4 to 6 and Hard at 5 to 8.
            switch (difficulty)
            {
                case Difficulty.Easy:
                    turningRateModifier = UnityEngine.Random.Range(3, 5);
                    break;
                case Difficulty.Normal:
                    turningRateModifier = UnityEngine.Random.Range(4, 7);
                    break;
                case Difficulty.Hard:
                    turningRateModifier = UnityEngine.Random.Range(5, 9);
                    break;
                default:
                    break;
            }
            if (destinationPosition == null)
            {
                // Rolls 0 to 99; a final value of 90 or more sends the NPC toward the human player
                // instead of a random point.
                int randomPercentage = UnityEngine.Random.Range(0, 100);
                if (GameController.Instance.CurrentPlayer.CurrentLevel > 0 && playerInstance.CurrentLevel > GameController.Instance.CurrentPlayer.CurrentLevel)
                {
                    // Example: this NPC at level 3, the human player at level 1 and 30 seconds
                    // played adds 40 + 15 = 55, so on Hard any roll of 35 or more heads for the
                    // player.
                    randomPercentage += (20 * (playerInstance.CurrentLevel - GameController.Instance.CurrentPlayer.CurrentLevel)) + ((int)timerSinceGameStarted / 2);
                }
                switch (difficulty)
                {
                    case Difficulty.Easy:
                        // On Easy the bonus alone means a roll of 65 or more already heads for the
                        // player.
                        randomPercentage += 25;
                        break;
                    case Difficulty.Normal:
                        randomPercentage += 10;
                        break;
                    case Difficulty.Hard:
                        break;
                    default:
                        break;
                }
                if (randomPercentage < 90)
                {
                    // Random point in a square of side 2 × randomPathRadius centred on the world
                    // origin, at height 0.
                    x = UnityEngine.Random.Range(-randomPathRadius, randomPathRadius);
                    z = UnityEngine.Random.Range(-randomPathRadius, randomPathRadius);
                    position = new Vector3(x, 0f, z);
                } else
                {
                    float randomPathFromPlayer = 10f;
                    x = UnityEngine.Random.Range(-randomPathFromPlayer, randomPathFromPlayer);
                    z = UnityEngine.Random.Range(-randomPathFromPlayer, randomPathFromPlayer);
                    Vector3 playerPosition = Vector3.zero;
                    if (GameController.Instance != null)
                    {
                        playerPosition = GameController.Instance.CurrentPlayer.transform.position;
                    }
                    // Targets the human player's x and z, flattened to height 0.
                    position = new Vector3(playerPosition.x, 0f, playerPosition.z);
                }
            }
            else
            {
                switch (state)
                {
                    case StateID.Runaway:
                        // On this map the fleeing point is corrected by the level controller;
                        // elsewhere the NPC flees to the point, redirected along an axis when a
                        // ray toward it hits the object named "Borders".
                        if (mapSceneName == "Level2")
                        {
                            position = (Vector3)destinationPosition;
                            // On this map the level controller may replace the requested point,
                            // given the NPC's current position.
                            position = LevelController.Instance.AvailablePath(position, transform.position);                            
                        } else
                        {
                            position = (Vector3)destinationPosition;
                            // The ray runs from the NPC toward the requested point with no
                            // distance limit and the default layers.
                            Vector3 dir = (Vector3)destinationPosition - transform.position;
                            float slideDistance;
                            Ray ray = new Ray(transform.position, dir);

                            RaycastHit hit;
                            if (Physics.Raycast(ray, out hit))
                            {
                                Transform objectHit = hit.transform;
                                
                                if (objectHit.gameObject.name == "Borders")
                                {
                                    slideDistance = 0.0f;
                                    // Compares squared components to find the dominant axis. For
                                    // example, dir (6, 0, 2) gives position (0, 0, 6), and dir (1,
                                    // 0, -5) gives (-5, 0, 0).
                                    if (dir.x * dir.x > dir.z * dir.z)
                                    {
                                        slideDistance = dir.x;
                                        position = Vector3.forward * slideDistance;
                                    } else
                                    {
                                        slideDistance = dir.z;
                                        position = Vector3.right * slideDistance;
                                    }
                                }
                            }
                        }
                        break;
                    default:
                        position = (Vector3)destinationPosition;
                        break;
                }
            }

            // With more than 15 followers and no border nearby the NPC steers straight at the
            // point, and calculation stays disabled until GoTo reaches it; otherwise it follows a
            // NavMesh path.
            if (playerInstance.FollowersCount > 15 && boundaryAmount <= 0)
            {
                usingNavMesh = false;
                this.destinationPosition = position;
                DisablePathCalculation();
            } else
            {
                    usingNavMesh = true;
                    // Uses all areas. If no corners come back, calculation stays enabled, so the
                    // next GetPath call tries again.
                    NavMesh.CalculatePath(transform.position, position, -1, path);

                    // Corner 0 is the starting position, so walking begins at corner 1.
                    pathIndex = 1;
                    
                    int length = path.corners.Length;
                    if (length > 0)
                    {
                        float distance = (path.corners[length - 1] - path.corners[0]).sqrMagnitude;
                        // Only paths whose ends are more than 2 units apart lock replanning;
                        // shorter ones can be replaced on the next call.
                        if (distance > 4f)
                        {
                            DisablePathCalculation();
                        }
                    }
            }

        }

        /// <summary>
        /// Exposed with PathIndex so other code can read or replace the path being walked.
        /// </summary>
        public NavMeshPath Path
        {
            get { return path; }
            set { path = value; }
        }

        public int PathIndex
        {
            get { return pathIndex; }
            set { pathIndex = value; }
        }
        #endregion


        #region Callbacks
        void Awake()
        {
            // Detection sees only the Movable and OutsideScreen layers; the boundary check sees
            // only Border.
            mask = LayerMask.GetMask("Movable", "OutsideScreen");
            maskBoundary = LayerMask.GetMask("Border");
            playerInstance = GetComponent<Player>();
            magnetColliders = new Collider[colliderDetectionAmount];
            // Buffer sizes come from the serialized fields, so Inspector values must be set before
            // Awake.
            boundaryColliders = new Collider[boundaryDetectionAmount];

            path = new NavMeshPath();
            detectionTimerCounter = detectionTimer;
            // A game mode other than Classic or Stay leaves fsm unassigned.
            switch (GameController.gameMode)
            {
                case GameController.GameMode.Classic:
                    FSMClassic();
                    break;
                case GameController.GameMode.Stay:
                    FSMStay();
                    break;
            }
            // The turning scale comes from remote variables; the stored map scene name selects the
            // Runaway handling in GetPath.
            turningRateScale = Five.RemoteVars.Get<float>("ai_turn_rate", "scale");
            mapSceneName = SecurePrefs.GetString("user_map_scene_name");
        }

        void FSMClassic()
        {
            // Classic mode chases weaker enemies and standalone followers and flees from stronger
            // enemies.
            PatrolState patrols = new PatrolState();
            patrols.AddTransition(Transition.SawFollowerEnemyWeak, StateID.Chase);
            patrols.AddTransition(Transition.SawFollowerStandalone, StateID.Chase);
            patrols.AddTransition(Transition.SawFollowerEnemyStrong, StateID.Runaway);

            ChaseState chases = new ChaseState();
            chases.AddTransition(Transition.SawFollowerEnemyStrong, StateID.Runaway);
            chases.AddTransition(Transition.LostFollower, StateID.Patrol);

            RunawayState runaways = new RunawayState();
            runaways.AddTransition(Transition.SawFollowerEnemyWeak, StateID.Chase);
            runaways.AddTransition(Transition.SawFollowerStandalone, StateID.Chase);
            runaways.AddTransition(Transition.LostFollower, StateID.Patrol);

            fsm = new FSMSystem();
            fsm.AddState(patrols);
            fsm.AddState(chases);
            fsm.AddState(runaways);
        }

        void FSMStay()
        {
            // Stay mode has no runaway state, so stronger enemies also lead to Chase.
            PatrolState patrols = new PatrolState();
            patrols.AddTransition(Transition.SawFollowerEnemyWeak, StateID.Chase);
            patrols.AddTransition(Transition.SawFollowerStandalone, StateID.Chase);
            patrols.AddTransition(Transition.SawFollowerEnemyStrong, StateID.Chase);

            ChaseState chases = new ChaseState();
            chases.AddTransition(Transition.LostFollower, StateID.Patrol);
            chases.AddTransition(Transition.SawFollowerEnemyStrong, StateID.Chase);

            fsm = new FSMSystem();
            fsm.AddState(patrols);
            fsm.AddState(chases);
        }

        // Use this for initialization
        void Start()
        {
            // Difficulty must already be set when Start runs, because these values are not
            // recomputed later.
            switch (difficulty)
            {
                case Difficulty.Easy:
                    detectionRadiusModifier = 2.5f;
                    detectionTimer = 2f;
                    velocityModifier = 0.75f;
                    break;
                case Difficulty.Normal:
                    detectionRadiusModifier = 10f;
                    detectionTimer = 0.25f;
                    velocityModifier = 1f;
                    break;
                case Difficulty.Hard:
                    detectionRadiusModifier = 20f;
                    detectionTimer = 0.05f;
                    velocityModifier = 1.125f;
                    break;
            }
            // One saved layer per follower slot. DisableRaycastFollowers indexes it by follower
            // position, so a player's follower list must not be longer than TotalFollowers.
            currentMaskFollowers = new int[GameController.Instance.TotalFollowers];
        }

        // Update is called once per frame
        void Update()
        {
            
            detectionTimerCounter += Time.deltaTime;
            // Recomputed each frame so the radius grows with the player's size.
            detectionRadius = playerInstance.CurrentRadius + detectionRadiusModifier;

            if (nearbyMagnet != null)
            {
                Vector3 distanceByVector = nearbyMagnet.transform.position - transform.position;
                float distance = distanceByVector.sqrMagnitude;
                if (distance > detectionRadius * detectionRadius)
                {
                    // Under this condition a target outside the radius is kept for up to 2 more
                    // seconds before being dropped; under any other condition it is dropped at
                    // once.
                    if (this.GetCondition() == Condition.TargetPlayerFollowerMore)
                    {
                        if (runawayTimer < 2f)
                        {
                            runawayTimer += Time.deltaTime;
                        } else
                        {
                            nearbyMagnet = null;
                            runawayTimer = 0f;
                        }
                    } else
                    {
                        nearbyMagnet = null;
                        runawayTimer = 0f;
                    }
                }
            }
            // Draws the detection circle as debug lines, about 62 segments at 0.1-radian steps
            // plus a closing segment back to the first point.
            float angle = 0f;
            float x = detectionRadius * Mathf.Cos(angle);
            float z = detectionRadius * Mathf.Sin(angle);
            Vector3 lastPositionGizmos = transform.position + new Vector3(x, 0f, z);
            Vector3 firstPositionGizmos = lastPositionGizmos;
            Vector3 currentPositionGizmos = lastPositionGizmos;
            for (angle = 0.1f; angle < (2 * Mathf.PI); angle += 0.1f)
            {
                x = detectionRadius * Mathf.Cos(angle);
                z = detectionRadius * Mathf.Sin(angle);
                currentPositionGizmos = transform.position + new Vector3(x, 0f, z);
                Debug.DrawLine(lastPositionGizmos, currentPositionGizmos);

                lastPositionGizmos = currentPositionGizmos;
            }
            Debug.DrawLine(lastPositionGizmos, firstPositionGizmos);
            
            timerSinceGameNotStarted += Time.deltaTime;
            if (GameController.Instance.GameStarted)
            {
                timerSinceGameStarted += Time.deltaTime;

                    if (isCalculatedPathTargetSpawnPosition)
                    {
                        if (isDoneTargetSpawnPosition)
                        {
                            fsm.CurrentState.Act(this);
                            fsm.CurrentState.Reason(this);

                            Collide();
                            Detect();
                        } else
                        {
                            // Having any followers also counts as arriving at the spawn point.
                            if (playerInstance.FollowersCount > 0)
                            {
                                isDoneTargetSpawnPosition = true;
                            }
                            // The player's current radius serves as the arrival distance.
                            GoTo(playerInstance.CurrentRadius);
                        }                        
                    }
            }

        }

        public void InitialStart()
        {
            // Called by NPCManager.Setup after TargetSpawnPosition is set. Enabling calculation
            // first lets GetPath replan even while corners of an earlier path remain.
            isDoneTargetSpawnPosition = false;
            EnablePathCalculation();
            GetPath(targetSpawnPosition);
            isCalculatedPathTargetSpawnPosition = true;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Detect nearby then calculate the closest
        /// </summary>
        public void Detect()
        {
            // Mirrors the FSM state so GetPath can check for Runaway.
            state = fsm.CurrentState.ID;
            if (Time.time > lastPositionCheckStartTimer + lastPositionCheckDelay)
            {
                if (playerPreviousLevel != playerInstance.CurrentLevel)
                {
                    playerPreviousLevel = playerInstance.CurrentLevel;
                }
                lastPosition = transform.position;
                lastPositionCheckStartTimer = Time.time;
            }

            if (detectionTimerCounter >= detectionTimer)
            {
                // Subtracting rather than resetting keeps the leftover time, so scans average one
                // per detectionTimer seconds.
                detectionTimerCounter -= detectionTimer;

                // The own player and followers are moved to Ignore Raycast, outside mask, so the
                // sphere query returns only others; their layers are restored right after.
                DisableRaycastFollowers(playerInstance);
                int amount = Physics.OverlapSphereNonAlloc(transform.position, detectionRadius, magnetColliders, mask);
                EnableRaycastFollower(playerInstance);
                boundaryAmount = Physics.OverlapSphereNonAlloc(transform.position, 5f, boundaryColliders, maskBoundary);

                if (amount > 0)
                {

                    float closestDistance = float.MaxValue;
                    int closestIndex = int.MaxValue;
                    for (int i = 0; i < amount; i++)
                    {
                        // Colliders without a FollowerComponent take their leader from a
                        // DetectionComponent.
                        FollowerComponent magnet = magnetColliders[i].GetComponent<FollowerComponent>();

                        DetectionComponent detection;

                        Player leaderInstance;
                        if (magnet != null)
                        {
                            leaderInstance = magnet.currentLeader;
                        } else
                        {
                            detection = magnetColliders[i].GetComponent<DetectionComponent>();
                            leaderInstance = detection.currentLeader;
                        }

                        if (leaderInstance == playerInstance) // ignore self
                        {
                            continue;
                        }

                        // A follower owned by another player is a candidate only if both players
                        // have followers and their levels differ; unowned followers always pass.
                        if (leaderInstance != null)
                        {
                            if (playerInstance.FollowersCount == 0)
                            {
                                continue;
                            }
                            if (leaderInstance.FollowersCount == 0)
                            {
                                continue;
                            }
                            if (leaderInstance.CurrentLevel == playerInstance.CurrentLevel)
                            {
                                continue;
                            }     
                        }
                                  
                        float distanceByVector = (magnetColliders[i].transform.position - transform.position).sqrMagnitude;

                        if (leaderInstance != null)
                        {
                            if (leaderInstance.CurrentLevel < playerInstance.CurrentLevel)
                            {
                                // Example: with 40 followers the divisor is (10 × (20 + 50)) / 100
                                // = 7, and 40 / 7 = 5 in integer maths. A lower-level leader with
                                // 5 or more followers stays a candidate, and dividing its squared
                                // distance by 8 lets it beat standalone followers up to about 2.8
                                // times closer.
                                if (leaderInstance.FollowersCount >= PlayerInstance.FollowersCount / (10 * ((PlayerInstance.FollowersCount / 2) + 50) / 100))
                                {
                                    // Follow
                                    distanceByVector /= 8;
                                }
                                else
                                {
                                    // Do not follow
                                    continue;
                                }
                            }
                        }
                        if (closestDistance > distanceByVector)
                        {
                            closestDistance = distanceByVector;
                            closestIndex = i;
                        }

                    }

                    // int.MaxValue marks that every hit was skipped.
                    if (closestIndex < int.MaxValue)
                    {
                        nearbyMagnet = magnetColliders[closestIndex].GetComponent<FollowerComponent>();
                    }
                }
            }
        }

        public float GetDistance(Vector3 targetPosition)
        {
            // Uses a local path, so the NPC's own path and index are untouched.
            NavMeshPath path = new NavMeshPath();

            float distance = 0f;

            NavMesh.CalculatePath(transform.position, targetPosition, -1, path);
            // Returns 0 both when no path is found and when start and end coincide.
            if (path.corners.Length < 2)
            {
                return 0f;
            }
            Vector3 currentCorner = path.corners[0];
            for (int i = 1; i < path.corners.Length; i++)
            {
                Vector3 targetCorner = path.corners[i];

                distance += (currentCorner - targetCorner).magnitude;
                currentCorner = targetCorner;
            }

            return distance;
        }

        /// <summary>
        /// The standalone go to the calculated path
        /// </summary>
        /// <param name="magnitudeTreshold"></param>
        public void GoTo(float magnitudeTreshold)
        {
            
            // The two modes were chosen by GetPath; the threshold is compared squared.
            if (!usingNavMesh)
            {
                // The first direct-mode call before arrival marks the spawn point done and
                // requests a new path, without moving.
                if (!isDoneTargetSpawnPosition)
                {
                    isDoneTargetSpawnPosition = true;
                    EnablePathCalculation();
                    return;
                }
                Vector3 toTarget = Vector3.zero;
                float toAngle = 0f;
                Quaternion toRotation = Quaternion.identity;
                toTarget = destinationPosition - transform.position;
                float magnitude = toTarget.sqrMagnitude;
                if (magnitude < magnitudeTreshold * magnitudeTreshold)
                {
                    EnablePathCalculation();
                    return;
                }

            
                toTarget = destinationPosition - transform.position;
                toTarget = toTarget.normalized;
                toAngle = Mathf.Atan2(toTarget.x, toTarget.z) * Mathf.Rad2Deg;
                // Moves along the current facing, not straight at the target, so the turn rate
                // sets how tightly the NPC curves.
                Vector3 velocity = playerInstance.Transform.forward;
                velocity = velocity.normalized;
                toRotation = Quaternion.Euler(0f, toAngle, 0f);

                // Example: at 60 fps with a turning rate of 4 and scale 1, the rotation covers
                // about 0.067 of the remaining angle each frame.
                playerInstance.Transform.rotation = Quaternion.Lerp(playerInstance.Transform.rotation, toRotation, Time.deltaTime * turningRateModifier * turningRateScale);
                playerInstance.Move(velocity * velocityModifier);
            }
            else
            {
                // While the path is not complete the NPC does not move, so Collide will eventually
                // re-enable calculation.
                if (path.status == NavMeshPathStatus.PathComplete)
                {
                    Vector3 toTarget = Vector3.zero;
                    float toAngle = 0f;
                    Quaternion toRotation = Quaternion.identity;
                    if (Path.corners.Length > 0)
                    {
                        if (pathIndex < Path.corners.Length)
                        {
                            float diff = (Path.corners[PathIndex] - transform.position).sqrMagnitude;
                            if (diff < magnitudeTreshold * magnitudeTreshold)
                            {
                                // Moving past the final corner ends the path: the spawn point
                                // counts as reached and replanning is allowed.
                                pathIndex++;
                                if (pathIndex == Path.corners.Length)
                                {
                                    if (!isDoneTargetSpawnPosition)
                                    {
                                        isDoneTargetSpawnPosition = true;
                                    }
                                    EnablePathCalculation();
                                    return;
                                }
                            }
                            toTarget = Path.corners[PathIndex] - transform.position;
                            toTarget = toTarget.normalized;
                            toAngle = Mathf.Atan2(toTarget.x, toTarget.z) * Mathf.Rad2Deg;
                            Vector3 velocity = playerInstance.Transform.forward;
                            velocity = velocity.normalized;
                            toRotation = Quaternion.Euler(0f, toAngle, 0f);

                            playerInstance.Transform.rotation = Quaternion.Lerp(playerInstance.Transform.rotation, toRotation, Time.deltaTime * turningRateModifier * turningRateScale);
                            playerInstance.Move(velocity * velocityModifier);
                        }
                    }
                }
            }
        }
        #endregion

        public void Collide()
        {
            float distance = (transform.position - lastPosition).sqrMagnitude;
            // A squared distance of 2 means staying within about 1.41 units of the snapshot.
            if (distance < 2f)
            {
                collisionTimerCounter += Time.deltaTime;
            }
            else
            {
                collisionTimerCounter = 0f;
            }

            // With the default 0.25 seconds, a quarter second spent near the snapshot forces a new
            // destination.
            if (collisionTimerCounter > collisionTimer)
            {
                EnablePathCalculation();

                collisionTimerCounter = 0f;
            }
        }

        int mask;
        int maskBoundary;
        /// <summary>
        /// Layers saved per follower index by DisableRaycastFollowers; currentMask holds the
        /// player's own layer.
        /// </summary>
        int[] currentMaskFollowers;
        int currentMask;
        string mapSceneName;
        private void DisableRaycastFollowers(Player player)
        {
            // Must be paired with EnableRaycastFollower on the same player, with the follower list
            // unchanged in between, because layers are restored by index.
            currentMask = player.gameObject.layer;
            player.gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
            for (int i = 0; i < player.FollowersList.Count; i++)
            {
                currentMaskFollowers[i] = player.FollowersList[i].gameObject.layer;
                player.FollowersList[i].gameObject.layer = LayerMask.NameToLayer("Ignore Raycast");
            }
        }

        public void EnableRaycastFollower(Player player)
        {
            player.gameObject.layer = currentMask;
            for (int i = 0; i < player.FollowersList.Count; i++)
            {
                player.FollowersList[i].gameObject.layer = currentMaskFollowers[i];
            }
        }
    }
}
