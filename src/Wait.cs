/*
 * Cached yield instructions that coroutines can return again and again instead of allocating a new
 * wait object each time.
 */
using UnityEngine;

    public static class Wait {
        public static WaitForEndOfFrame WAIT_FOR_END_OF_FRAME = new WaitForEndOfFrame();
        public static WaitForFixedUpdate WAIT_FOR_FIXED_UPDATE = new WaitForFixedUpdate();
        /// <summary>
        /// The same WaitForSeconds object is shared by every coroutine that yields it, for example
        /// the wheel's 0.2 second blinks.
        /// </summary>
        public static WaitForSeconds
            WAIT_FOR_ONE_SECOND = new WaitForSeconds(1),
            WAIT_FOR_HALF_SECOND = new WaitForSeconds(0.5f),
            WAIT_FOR_TEN_SECOND = new WaitForSeconds(10),
            WAIT_FOR_TWENTY_SECOND = new WaitForSeconds(20),
            WAIT_FOR_THIRTY_SECOND = new WaitForSeconds(30),
            WAIT_FOR_POINT_ONE_SECOND = new WaitForSeconds(0.1f),
            WAIT_FOR_POINT_TWO_SECOND = new WaitForSeconds(0.2f),
            WAIT_FOR_POINT_THREE_SECOND = new WaitForSeconds(0.3f);
    }
