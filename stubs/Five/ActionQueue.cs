// Stand-in for the studio framework Five's ActionQueue: runs queued actions one at a time, driven
// by its owner's Update.
using System.Collections.Generic;

namespace Five
{
    public class ActionQueue
    {
        /// <summary>
        /// One queued step: start runs once, update runs on each later Update (if set), and the
        /// step ends when completed returns true (or completed is not set).
        /// </summary>
        public class Action
        {
            public System.Action start;
            public System.Action update;
            public System.Func<bool> completed;
        }

        private readonly Queue<Action> queue = new Queue<Action>();
        private Action current;

        public void Enqueue(Action action)
        {
            if (action != null)
            {
                queue.Enqueue(action);
            }
        }

        /// <summary>
        /// Call once a frame. A step's start runs on one Update; its update and the first poll of
        /// completed come on the next Update at the earliest. The next step starts on the Update
        /// after the current one completes.
        /// </summary>
        public void Update()
        {
            if (current == null)
            {
                if (queue.Count == 0)
                {
                    return;
                }

                current = queue.Dequeue();
                if (current.start != null)
                {
                    current.start();
                }

                return;
            }

            if (current.update != null)
            {
                current.update();
            }

            if (current.completed == null || current.completed())
            {
                current = null;
            }
        }
    }
}
