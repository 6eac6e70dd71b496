using System;
using UnityEngine;

namespace ChartboostSDK
{
    /**
     * Enum to specify how the SDK should behave if the Android status bar is visible during UI transitions.
     */
    public enum CBStatusBarBehavior {
        /** Strongly recommended. UI transitions will not account for the status bar. It may be
         * possible for transitioning UI to clip behind the status bar. */
        Ignore = 0,
        /** The status bar is consumed by hiding the Android buttons on the screen. This
         * guarantees the SDK UI will never clip behind the status bar. Will be ignored below KitKat. */
        RespectButtons = 1,
        /** The status bar is consumed by hiding the Android buttons and clock on the screen.
         * Will be ignored below KitKat. */
        Respect = 2,
    }
}
