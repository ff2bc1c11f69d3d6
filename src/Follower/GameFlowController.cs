/*
 * Base class for game modes. Its virtual hooks return neutral defaults (0, false, or do nothing)
 * until a subclass overrides them to set spawning, player counts and speed rules. Three events
 * report spawned objects, the start of a game and the end of a game with an int payload. The
 * listeners on all three events are cleared when the object is destroyed. ToTimer turns a count of
 * seconds into a clock string.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections.Generic;
using System.Text;

namespace Follower
{
    public class GameFlowController : MonoBehaviour
    {
        public OnInstantiatedGameObject OnInstantiatedGameObjectEvent = new OnInstantiatedGameObject();

        [HideInInspector]
        public UnityEvent OnGameStartedEvent = new UnityEvent();

        [HideInInspector]
        public OnGameEnded OnGameEndedEvent = new OnGameEnded();

        public virtual void OnDestroy()
        {
            // Removing the listeners drops any references that other objects registered, so they
            // are not kept alive through this destroyed controller.
            OnInstantiatedGameObjectEvent.RemoveAllListeners();

            OnGameStartedEvent.RemoveAllListeners();

            OnGameEndedEvent.RemoveAllListeners();
        }

        public virtual float GetWinRate()
        {
            return 0f;
        }

        public virtual void InitializeGame()
        {

        }

        public virtual void InitializeAfterPlayerSpawned(Player player, List<Player> allPlayers)
        {

        }

        public virtual void SetAllInstantiatedObject(List<GameObject> allInstantiatedObject)
        {

        }

        public virtual bool IsSpeedConstant()
        {
            return false;
        }

        public virtual bool IsRandomizePOV()
        {
            return false;
        }

        public virtual bool StartsWithFollower()
        {
            return false;
        }

        public virtual bool SpawnSeparately()
        {
            return false;
        }

        public virtual bool SpawnInCircle()
        {
            return false;
        }

        public virtual int TotalPlayers()
        {
            return 0;
        }

        public virtual int TotalFollowers()
        {
            return 0;
        }

        /// <summary>
        /// The hours part appears only when it is above zero. For example, 3725 gives 1 h, 2 min, 5
        /// s, which becomes "01:02:05". An input of 65 gives "01:05", and 3599 gives "59:59".
        /// </summary>
        public string ToTimer(long seconds)
        {
            long _hours = seconds / 3600;
            long _minutes = (seconds % 3600) / 60;
            long _seconds = seconds % 60;

            StringBuilder _value = new StringBuilder();

            if (_hours > 0)
            {
                // Hours of 100 or more are printed without padding, so 360000 gives "100:00:00".
                if (_hours < 10)
                {
                    _value.Append("0");
                }

                _value.Append(_hours);
                _value.Append(":");
            }

            if (_minutes < 10)
            {
                _value.Append("0");
            }

            _value.Append(_minutes);

            _value.Append(":");

            if (_seconds < 10)
            {
                _value.Append("0");
            }

            _value.Append(_seconds);

            return _value.ToString();
        }

        /// <summary>
        /// Concrete subclasses of the generic UnityEvent types. OnGameEnded carries one int to its
        /// listeners.
        /// </summary>
        public class OnInstantiatedGameObject : UnityEvent<GameObject> { }
        public class OnGameEnded : UnityEvent<int> { }
    }
}
