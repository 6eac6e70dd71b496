using System;
#if UNITY_IOS || UNITY_ANDROID
using UnityEngine;
#endif

namespace ChartboostSDK
{
    /**
     * Enum to specify which error occurred while handling a click.
     */
    public enum CBClickError {
        /** indicates there were a problem with the URI for the click */
        UriInvalid = 0,

        /** indicates that the URI cannot be recognized by the SO */
        UriUnrecognized = 1,

        /** indicates that the age gate was not passed */
        AgeGateFailure = 2,

        /** indicates that there was an internal error causing the CPI to not be open'ed */
        Internal = 3,
    }
}
