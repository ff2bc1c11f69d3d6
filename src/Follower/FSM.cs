using System.Collections.Generic;
using UnityEngine;

namespace Follower
{
    public static class ExtensionsFSM
    {
        /// <summary>
        /// Classifies the NPC's nearest magnet relative to this NPC's own player. States use the
        /// result to pick transitions. Checks run in order: no target, a follower without a leader,
        /// its own follower, then leader against leader.
        /// </summary>
        public static Condition GetCondition(this NPC npc)
        {
            FollowerComponent closestMagnet = npc.NearbyMagnet;

            if (npc != null)
            {
                try
                {
                    if (closestMagnet == null)
                    {
                        return Condition.NoTarget;
                    }
                    else
                    {
                        if (closestMagnet.currentLeader == null)
                        {
                            return Condition.TargetFollowerStandalone;
                        }
                        else
                        {
                            if (closestMagnet.currentLeader == npc.PlayerInstance)
                            {
                                return Condition.TargetFollowerSelf;
                            }
                            else
                            {
                                // Own followers are checked before the target's, so an NPC with
                                // none gets PlayerFollowerNo whatever the target holds.
                                if (npc.PlayerInstance.FollowersCount > 0)
                                {
                                    if (closestMagnet.currentLeader.FollowersCount > 0)
                                    {
                                        // Same, Fewer and More compare CurrentLevel, not follower
                                        // counts. The counts only decide whether both sides have
                                        // any followers at all.
                                        if (closestMagnet.currentLeader.CurrentLevel == npc.PlayerInstance.CurrentLevel)
                                        {
                                            return Condition.TargetPlayerFollowerSame;
                                        }
                                        else
                                        {
                                            // Fewer means the target's leader is at a lower level
                                            // than this NPC's player.
                                            if (closestMagnet.currentLeader.CurrentLevel < npc.PlayerInstance.CurrentLevel)
                                            {
                                                return Condition.TargetPlayerFollowerFewer;
                                            }
                                            else
                                            {
                                                return Condition.TargetPlayerFollowerMore;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        return Condition.TargetPlayerFollowerNo;
                                    }
                                }
                                else
                                {
                                    return Condition.PlayerFollowerNo;
                                }
                            }
                        }
                    }
                }
                catch (System.NullReferenceException)
                {
                    // Debug.Break pauses the player in the editor. The caller then gets
                    // PlayerFollowerNo, which each state handles like any other condition.
                    Debug.Break();
                    return Condition.PlayerFollowerNo;
                }
            }
            else
            {
                return Condition.NoTarget;
            }
        }
    }

    /// <summary>
    /// A state owns a table from transitions to target state IDs. Each transition has at most one
    /// target.
    /// </summary>
    public abstract class FSMState
    {
        protected StateID stateID;
        public StateID ID
        {
            get { return stateID; }
        }

        /// <summary>
        /// Reason chooses a transition for the NPC and Act moves it. The FSMState base class calls
        /// neither of them.
        /// </summary>
        public abstract void Reason(NPC npc);

        public abstract void Act(NPC npc);

        protected Dictionary<Transition, StateID> map = new Dictionary<Transition, StateID>();

        /// <summary>
        /// Invalid arguments and repeats are ignored silently. The first mapping for a transition
        /// wins, so call DeleteTransition before giving it a new target.
        /// </summary>
        public void AddTransition(Transition trans, StateID id)
        {
            // Check if anyone of the args is invalid
            if (trans == Transition.TransitionNull)
            {
                return;
            }

            if (id == StateID.NullStateID)
            {
                return;
            }

            // Keep the existing State if the Transition was already in the list
            if (map.ContainsKey(trans))
            {
                return;
            }

            map.Add(trans, id);
        }

        public void DeleteTransition(Transition trans)
        {
            // Check for NullTransition
            if (trans == Transition.TransitionNull)
            {
                return;
            }

            // Check if the pair is already on the list
            if (map.ContainsKey(trans))
            {
                map.Remove(trans);
                return;
            }
        }

        /// <summary>
        /// Unmapped transitions give NullStateID, which PerformTransition treats as "stay in this
        /// state".
        /// </summary>
        public StateID GetOutputState(Transition trans)
        {
            // Check if the map has this transition
            if (map.ContainsKey(trans))
            {
                return map[trans];
            }
            return StateID.NullStateID;
        }

        public virtual void DoBeforeEntering() { }

        public virtual void DoBeforeLeaving() { }
    }

    /// <summary>
    /// Holds the registered states and the current one. States are matched by ID, so each ID is
    /// registered once.
    /// </summary>
    public class FSMSystem
    {
        private List<FSMState> states;
        private StateID previousStateID;
        private FSMState previousState;

        public StateID PreviousStateID
        {
            get { return previousStateID; }
        }

        public FSMState PreviousState
        {
            get { return previousState; }
        }

        private StateID currentStateID;

        public StateID CurrentStateID
        {
            get { return currentStateID; }
        }

        private FSMState currentState;

        public FSMState CurrentState
        {
            get { return currentState; }
        }

        public FSMSystem()
        {
            states = new List<FSMState>();
        }

        /// <summary>
        /// The first state added becomes the current state without DoBeforeEntering being called on
        /// it. A later state whose ID is already registered is dropped.
        /// </summary>
        public void AddState(FSMState s)
        {
            // First State inserted is also the Initial state,
            //   the state the machine is in when the simulation begins
            if (states.Count == 0)
            {
                states.Add(s);
                currentState = s;
                currentStateID = s.ID;
                return;
            }

            // Add the state to the List if it's not inside it
            foreach (FSMState state in states)
            {
                if (state.ID == s.ID)
                {
                    return;
                }
            }
            states.Add(s);
        }

        /// <summary>
        /// This method deletes a state from the FSM List if it exists.
        /// </summary>
        public void DeleteState(StateID id)
        {
            // Check for NullState before deleting
            if (id == StateID.NullStateID)
            {
                return;
            }

            // Search the List and delete the state if it's inside it
            foreach (FSMState state in states)
            {
                if (state.ID == id)
                {
                    // Returning straight after Remove keeps the foreach from stepping a list it
                    // has just modified, which would throw.
                    states.Remove(state);
                    return;
                }
            }
        }

        /// <summary>
        /// This method tries to change the state the FSM is in based on
        /// the current state and the transition passed. If current state
        ///  doesn't have a target state for the transition passed, 
        /// nothing changes.
        /// </summary>
        /// <param name="trans"></param>
        public void PerformTransition(Transition trans)
        {
            // Check for NullTransition before changing the current state
            if (trans == Transition.TransitionNull)
            {
                return;
            }

            // Check if the currentState has the transition passed as argument
            StateID id = currentState.GetOutputState(trans);
            if (id == StateID.NullStateID)
            {
                return;
            }

            // Update the currentStateID and currentState		
            currentStateID = id;
            foreach (FSMState state in states)
            {
                if (state.ID == currentStateID)
                {
                    // Do the post processing state before switching to the new state
                    currentState.DoBeforeLeaving();

                    currentState = state;
                    currentState.DoBeforeEntering();
                    break;
                }
            }
        }
    }
}
