// Stand-in for the studio framework Five's Wait helper: yield instructions for coroutines.
using UnityEngine;

namespace Five
{
    public static class Wait
    {
        /// <summary>
        /// Yield this in a coroutine to wait that many seconds of game time.
        /// </summary>
        public static WaitForSeconds For(float seconds)
        {
            return new WaitForSeconds(seconds);
        }
    }
}
