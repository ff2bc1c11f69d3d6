using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using Five;

namespace Follower
{
    /// <summary>
    /// One leader in a match, the human or a bot, on the root of the "Players/player" prefab. It
    /// moves, keeps its followers, and takes its level and radius from its follower count through
    /// levelUpData. A dead player is deactivated, not destroyed, so the results can still read it.
    /// </summary>
    public class Player : MonoBehaviour
    {
        /// <summary>
        /// One level. A player is at the highest level whose minFollowers its follower count
        /// reaches, so entry 0 should need 0 followers and the entries should rise.
        /// </summary>
        [Serializable]
        public struct LevelUpData
        {
            public int minFollowers;

            /// <summary>
            /// The collection radius at this level, in world units. The player's scale is this
            /// radius over entry 0's radius, so its circle and body grow with it.
            /// </summary>
            public float radius;

            /// <summary>
            /// Speed at this level as a multiple of GameController.PlayerBaseSpeed, where 1 is the
            /// base speed. GameController sets it from the remote speed list at spawn.
            /// </summary>
            public float percentageFromBaseSpeed;
        }

        [Serializable]
        public class OnKilledEvent : UnityEvent<Player> { }

        public LevelUpData[] levelUpData;

        [Header("LOOKS")]
        public TMP_Text textName;
        public GameObject backgroundName;
        /// <summary>
        /// The radius circle: the rim takes the circle colour and the fill its translucent
        /// colour.
        /// </summary>
        public SpriteRenderer circleSprite;
        public SpriteRenderer circleOpacitySprite;
        public GameObject trophy;
        public GameObject skull;
        /// <summary>
        /// Ground arrow that shows where the body faces.
        /// </summary>
        public Transform arrow;
        /// <summary>
        /// How fast the body turns toward a direction given with RotateMesh(…, false).
        /// </summary>
        public float meshTurnSpeed = 10f;

        [HideInInspector]
        public Color radiusColor = Color.white;

        /// <summary>
        /// Name of the player who took this one's last follower; empty while alive or never
        /// killed.
        /// </summary>
        [HideInInspector]
        public string killedBy = "";

        [HideInInspector]
        public int killCount;

        public UnityEvent OnLevelUp = new UnityEvent();
        public UnityEvent OnLevelDown = new UnityEvent();
        /// <summary>
        /// Raised with this player once it has been deactivated by its death.
        /// </summary>
        public OnKilledEvent OnKilled = new OnKilledEvent();

        List<FollowerComponent> followers = new List<FollowerComponent>();
        int currentLevel;
        int highestFollowerCount;

        bool isBot;
        string playerName = "";
        Color rankColor = Color.white;
        string bodyId;
        string hairId;
        string clothesId;

        bool isFunctional = true;
        Vector3 currentDirection = Vector3.zero;

        Transform mesh;
        Quaternion meshTargetRotation = Quaternion.identity;
        bool isMeshTurning;

        DetectionComponent detection;
        FollowingPlayerComponent following;

        List<MissionItem> missionItems;

        public List<FollowerComponent> FollowersList => followers;
        public int FollowersCount => followers.Count;
        public int HighestFollowerCount => highestFollowerCount;

        public int CurrentLevel => currentLevel;

        /// <summary>
        /// The radius of the current level; 0 when levelUpData is empty.
        /// </summary>
        public float CurrentRadius => HasLevelData ? levelUpData[currentLevel].radius : 0f;

        /// <summary>
        /// The speed of the current level: the base speed times the level's multiple.
        /// </summary>
        float Speed => HasLevelData ? SceneSingleton<GameController>.Instance.PlayerBaseSpeed * levelUpData[currentLevel].percentageFromBaseSpeed : 0f;

        /// <summary>
        /// The last direction given to Move, zero while standing or disabled.
        /// </summary>
        public Vector3 CurrentDirection => currentDirection;

        /// <summary>
        /// The body mesh set by SetPlayerMesh. Bots steer by turning it and moving along its
        /// forward.
        /// </summary>
        public Transform Transform => mesh;

        public bool IsBot => isBot;
        public string PlayerName => playerName;
        public Color RankColor => rankColor;

        /// <summary>
        /// True while the player's position is inside the main camera's view.
        /// </summary>
        public bool IsOnScreen
        {
            get
            {
                Vector3 viewportPoint = SceneSingleton<CameraController>.Instance.MainCamera.WorldToViewportPoint(transform.position);
                return viewportPoint.z > 0f && viewportPoint.x >= 0f && viewportPoint.x <= 1f && viewportPoint.y >= 0f && viewportPoint.y <= 1f;
            }
        }

        bool HasLevelData => levelUpData != null && levelUpData.Length > 0;

        void Awake()
        {
            // The detection and follow components on the prefab get this player as their leader,
            // since nothing else sets them.
            detection = GetComponentInChildren<DetectionComponent>();
            if (detection != null)
            {
                detection.currentLeader = this;
                detection.isDetectionEnabled = isFunctional;
            }

            following = GetComponentInChildren<FollowingPlayerComponent>();
            if (following != null)
            {
                following.player = this;
            }

            UpdateLevel(false);
        }

        void Update()
        {
            if (!isFunctional)
            {
                return;
            }

            if (mesh != null && isMeshTurning)
            {
                mesh.rotation = Quaternion.Lerp(mesh.rotation, meshTargetRotation, Time.deltaTime * meshTurnSpeed);
            }

            if (currentDirection != Vector3.zero)
            {
                transform.position += currentDirection * Speed * Time.deltaTime;
            }

            UpdateArrowDirection();

            // Mission props count only for the human.
            if (!isBot)
            {
                UpdateMissionItems();
            }
        }

        #region Movement

        /// <summary>
        /// Keeps moving along direction (length 0 to about 1, on XZ) until StopMove; ignored while
        /// the player is disabled.
        /// </summary>
        public void Move(Vector3 direction)
        {
            if (!isFunctional)
            {
                return;
            }

            currentDirection = direction;
        }

        public void StopMove()
        {
            currentDirection = Vector3.zero;
        }

        /// <summary>
        /// Turns the body to the rotation, at once or over the next frames.
        /// </summary>
        public void RotateMesh(Quaternion rotation, bool immediate)
        {
            meshTargetRotation = rotation;
            isMeshTurning = !immediate;

            if (immediate && mesh != null)
            {
                mesh.rotation = rotation;
            }
        }

        /// <summary>
        /// Turns the body to face the direction; a zero direction keeps the current facing.
        /// </summary>
        public void RotateMesh(Vector3 direction, bool immediate)
        {
            if (direction == Vector3.zero)
            {
                return;
            }

            RotateMesh(Quaternion.LookRotation(direction, Vector3.up), immediate);
        }

        /// <summary>
        /// Aligns the arrow with the body now. Update does it every frame only while the player
        /// is enabled.
        /// </summary>
        public void ForceUpdateArrowDirection()
        {
            UpdateArrowDirection();
        }

        /// <summary>
        /// Stops movement and follower detection, and drops the detector's last hits so they are
        /// not used again.
        /// </summary>
        public void DisableAllFunctionality()
        {
            isFunctional = false;
            currentDirection = Vector3.zero;

            if (detection != null)
            {
                detection.isDetectionEnabled = false;
                detection.collidersHitAmount = 0;
            }
        }

        public void EnableAllFunctionality()
        {
            isFunctional = true;

            if (detection != null)
            {
                detection.isDetectionEnabled = true;
            }
        }

        void UpdateArrowDirection()
        {
            if (arrow == null || mesh == null)
            {
                return;
            }

            arrow.rotation = Quaternion.Euler(arrow.eulerAngles.x, mesh.eulerAngles.y, arrow.eulerAngles.z);
        }

        #endregion

        #region Followers and level

        /// <summary>
        /// Adds the follower and works out the level again. With raiseLevelEvents false a level
        /// change is silent, as for the follower a player starts with. The caller sets the
        /// follower's currentLeader.
        /// </summary>
        public void AddFollower(FollowerComponent follower, bool raiseLevelEvents = true)
        {
            if (follower == null || followers.Contains(follower))
            {
                return;
            }

            // A follower's collider takes its set size once, the first time it joins a crowd.
            if (!follower.isColliderSizeInitialized)
            {
                SphereCollider sphere = follower.col as SphereCollider;
                if (sphere != null)
                {
                    sphere.radius = follower.colliderSize;
                }

                follower.isColliderSizeInitialized = true;
            }

            followers.Add(follower);

            if (followers.Count > highestFollowerCount)
            {
                highestFollowerCount = followers.Count;
            }

            UpdateLevel(raiseLevelEvents);
        }

        /// <summary>
        /// Removes the follower and works out the level again. The caller gives the follower its
        /// new leader.
        /// </summary>
        public void RemoveFollower(FollowerComponent follower)
        {
            if (!followers.Remove(follower))
            {
                return;
            }

            UpdateLevel(true);
        }

        /// <summary>
        /// The level for a follower count: the highest entry of levelUpData whose minFollowers
        /// the count reaches, or 0.
        /// </summary>
        int GetLevel(int followersCount)
        {
            int level = 0;

            if (!HasLevelData)
            {
                return level;
            }

            for (int i = 1; i < levelUpData.Length; i++)
            {
                if (followersCount >= levelUpData[i].minFollowers)
                {
                    level = i;
                }
            }

            return level;
        }

        /// <summary>
        /// Sets the level from the follower count, scales the player and its circle to its radius
        /// and gives the detector that radius. OnLevelUp or OnLevelDown is raised once per change when asked.
        /// </summary>
        void UpdateLevel(bool raiseEvents)
        {
            int previousLevel = currentLevel;
            currentLevel = GetLevel(followers.Count);

            if (detection != null)
            {
                detection.detectionRadius = CurrentRadius;
            }

            if (HasLevelData && levelUpData[0].radius > 0f)
            {
                transform.localScale = Vector3.one * (CurrentRadius / levelUpData[0].radius);
            }

            // The circles are children of the player, so their own scale takes the player's out:
            // a circle of radius r is drawn at scale r × Global.RadiusToSpriteRatio, as
            // PlayerRadiusDrawer does.
            if (circleSprite != null && circleOpacitySprite != null && transform.localScale.x > 0f)
            {
                Vector3 circleScale = Vector3.one * (CurrentRadius * Global.RadiusToSpriteRatio / transform.localScale.x);
                circleSprite.transform.localScale = circleScale;
                circleOpacitySprite.transform.localScale = circleScale;
            }

            if (!raiseEvents || currentLevel == previousLevel)
            {
                return;
            }

            if (currentLevel > previousLevel)
            {
                OnLevelUp.Invoke();
            }
            else
            {
                OnLevelDown.Invoke();
            }
        }

        #endregion

        #region Elimination

        /// <summary>
        /// This player eliminates victim: the victim is marked as killed by this player's name,
        /// unless a name is already set, and dies. Nothing happens for this player itself.
        /// </summary>
        public void KillPlayer(Player victim)
        {
            if (victim == null || victim == this)
            {
                return;
            }

            if (string.IsNullOrEmpty(victim.killedBy))
            {
                victim.killedBy = playerName;
            }

            victim.KillPlayer();
        }

        /// <summary>
        /// This player dies: any followers left go free, it stops, and it is deactivated before
        /// OnKilled is raised. A player already inactive is left as it is, so a death counts once.
        /// </summary>
        public void KillPlayer()
        {
            if (!gameObject.activeSelf)
            {
                return;
            }

            for (int i = 0; i < followers.Count; i++)
            {
                if (followers[i] != null && followers[i].currentLeader == this)
                {
                    followers[i].currentLeader = null;
                }
            }

            followers.Clear();
            UpdateLevel(false);

            DisableAllFunctionality();
            gameObject.SetActive(false);

            OnKilled.Invoke(this);
        }

        /// <summary>
        /// Brings a dead player back at position (keeping its own height), with no followers, no
        /// killer and its functions on.
        /// </summary>
        public void Revive(Vector3 position)
        {
            transform.position = new Vector3(position.x, transform.position.y, position.z);
            killedBy = "";

            gameObject.SetActive(true);
            UpdateLevel(false);
            EnableAllFunctionality();
        }

        #endregion

        #region Looks

        /// <summary>
        /// Keeps the cosmetic ids the player was built from.
        /// </summary>
        public void SetBodyPartsID(string bodyId, string hairId, string clothesId)
        {
            this.bodyId = bodyId;
            this.hairId = hairId;
            this.clothesId = clothesId;
        }

        /// <summary>
        /// Puts the body mesh under the player and the clothes and hair, when given, under the
        /// body. The body becomes Transform.
        /// </summary>
        public void SetPlayerMesh(GameObject playerMesh, GameObject clothe, GameObject hair)
        {
            mesh = playerMesh.transform;
            mesh.SetParent(transform, false);
            mesh.localPosition = Vector3.zero;
            mesh.localRotation = Quaternion.identity;

            if (clothe != null)
            {
                clothe.transform.SetParent(mesh, false);
                clothe.transform.localPosition = Vector3.zero;
            }

            if (hair != null)
            {
                hair.transform.SetParent(mesh, false);
                hair.transform.localPosition = Vector3.zero;
            }
        }

        public void SetBot(bool isBot)
        {
            this.isBot = isBot;
        }

        public void SetPlayerName(string playerName)
        {
            this.playerName = playerName;
            textName.text = playerName;
        }

        /// <summary>
        /// Colours the radius circle. sizeRank orders overlapping circles: a higher rank draws on
        /// top (the human gets the highest).
        /// </summary>
        public void SetSpriteRadius(Color circleColor, Color circleOpacityColor, int sizeRank)
        {
            radiusColor = circleColor;

            circleOpacitySprite.color = circleOpacityColor;
            circleOpacitySprite.sortingOrder = sizeRank * 2;
            circleSprite.color = circleColor;
            circleSprite.sortingOrder = sizeRank * 2 + 1;
        }

        /// <summary>
        /// The colour of this player's row in the live ranking.
        /// </summary>
        public void SetRankColor(Color color)
        {
            rankColor = color;
        }

        /// <summary>
        /// The trophy and the skull share the place above the head, so showing one hides the
        /// other.
        /// </summary>
        public void ShowTrophy()
        {
            skull.SetActive(false);
            trophy.SetActive(true);
        }

        public void HideTrophy()
        {
            trophy.SetActive(false);
        }

        public void ShowSkull()
        {
            trophy.SetActive(false);
            skull.SetActive(true);
        }

        public void HideSkull()
        {
            skull.SetActive(false);
        }

        #endregion

        #region Mission props

        /// <summary>
        /// Marks the map's mission props that the human's circle reaches: a prop is reached when
        /// it lies within hitByPlayerDistanceTresholdPercentage percent of CurrentRadius. A tree
        /// counts at once for PlayerHitTree; a chair counts for PlayerDragChair once it has stayed
        /// reached for hitByPlayerTimerTreshold seconds; a wall is marked so WallSystem credits
        /// its fall. Map corners claim themselves by trigger.
        /// </summary>
        void UpdateMissionItems()
        {
            if (missionItems == null)
            {
                missionItems = new List<MissionItem>(FindObjectsOfType<MissionItem>());
            }

            for (int i = 0; i < missionItems.Count; i++)
            {
                MissionItem item = missionItems[i];
                if (item == null || !item.gameObject.activeInHierarchy || item is MapCorner)
                {
                    continue;
                }

                Vector3 offset = item.transform.position - transform.position;
                offset.y = 0f;
                float reach = CurrentRadius * item.hitByPlayerDistanceTresholdPercentage / 100f;
                bool isReached = offset.sqrMagnitude <= reach * reach;

                Chair chair = item as Chair;
                if (chair != null)
                {
                    if (!isReached)
                    {
                        chair.hitByPlayerTimer = 0f;
                        continue;
                    }

                    chair.hitByPlayerTimer += Time.deltaTime;
                    if (!chair.hitByPlayer && chair.hitByPlayerTimer >= chair.hitByPlayerTimerTreshold)
                    {
                        MarkHit(chair);
                        SceneSingleton<MissionManager>.Instance.PlayerDragChair();
                    }

                    continue;
                }

                if (!isReached || item.hitByPlayer)
                {
                    continue;
                }

                MarkHit(item);

                if (item is Tree)
                {
                    SceneSingleton<MissionManager>.Instance.PlayerHitTree();
                }
            }
        }

        void MarkHit(MissionItem item)
        {
            item.hitByPlayer = true;
            item.player = this;
        }

        #endregion
    }
}
