using System;
using UnityEngine;
using System.Collections.Generic;
using Batch;

namespace Batch
{
    /// <summary>
    /// This handler is triggered when an ad is available for a placement
    /// </summary>
    [System.Obsolete("Use InterstitialReadyHandler")]
    public delegate void AdAvailableForPlacementHandler(string placement);

    /// <summary>
    /// Marked obsolete, so any use still compiles but raises a compiler warning.
    /// </summary>
    [Obsolete("Batch Ads has been discontinued")]
    public enum AdsError
    {
        /// <summary>
        /// No explicit values: members take 0 to 3 in declaration order.
        /// </summary>
        NETWORK_ERROR,
        NO_AD_AVAILABLE,
        UNKNOWN_PLACEMENT,
        UNEXPECTED_ERROR
    }

    /// <summary>
    /// Android notification types (may be combined)
    /// </summary>
    public enum AndroidNotificationType
    {
        /// <summary>
        /// None of these types.
        /// </summary>
        None = 0,
        /// <summary>
        /// To play sound and use custom device sound
        /// </summary>
        Sound = 1,
        /// <summary>
        /// To vibrate the device.
        /// </summary>
        Vibrate = 2,
        /// <summary>
        /// To have the phone light flashing.
        /// Is is supported since Android 2.1. 
        /// </summary>
        Lights = 4,
        /// <summary>
        /// To use the default alert: sound, light and/or vibrate
        /// according to user's settings.
        /// </summary>
        Alert = 8 // same value of Notification.DEFAULT_ALL
    }

    /// <summary>
    /// These are the different type of error you can get when
    /// trying to redeem a code. Retrieved through
    /// <see cref="Batch.RedeemCodeFailedHandler"/>
    /// </summary>
    public enum CodeErrorInfoType
    {
        /// <summary>
        /// This offer is paused. You may try again with another code.
        /// </summary>
        OFFER_PAUSED = 0,
        /// <summary>
        /// Code’s offer were already acquired.
        /// </summary>
        OFFER_ALREADY_ACQUIRED = 1,
        /// <summary>
        /// This code has already been redeemed.
        /// </summary>
        ALREADY_CONSUMED = 2,
        /// <summary>
        /// Values in this enum are explicit, so moving a member does not renumber it; a new member
        /// needs its own unused number.
        /// </summary>
        OFFER_CAPPED = 3,
        /// <summary>
        /// This offer has expired and is no more available. You may try again with another code.
        /// </summary>
        OFFER_EXPIRED = 4,
        /// <summary>
        /// Unknow code. Try again with another code.
        /// </summary>
        UNKNOWN_CODE = 5,
        /// <summary>
        /// User don’t match conditions for this offer. Try again with another code.
        /// </summary>
        MISSING_CONDITIONS = 6,
        /// <summary>
        /// Its explicit value 7 fills the gap between 6 and 8, keeping the range 0 to 10 without
        /// holes.
        /// </summary>
        OFFER_UNSUPPORTED = 7,
        /// <summary>
        /// This offer is not active yet. Try again when the offer will be active.
        /// </summary>
        OFFER_NOT_STARTED = 8,
        /// <summary>
        /// This offer is not targeted to you. You may try again with another code.
        /// </summary>
        USER_NOT_TARGETED = 9,
        /// <summary>
        /// Internal server error. Try again later with the same code.
        /// </summary>
        SERVER_ERROR = 10
    }


    /// <summary>
    /// The different reasons a <see cref="Batch.RedeemCodeFailedHandler"/>
    /// may arise
    /// </summary>
    public enum FailReason
    {
        /// <summary>
        /// Members take implicit values in declaration order, NETWORK_ERROR 0 through
        /// MISMATCH_CONDITIONS 5. Inserting or reordering a member shifts every later value, which
        /// matters wherever a reason is converted from or to a number.
        /// </summary>
        NETWORK_ERROR,
        INVALID_API_KEY,
        DEACTIVATED_API_KEY,
        INVALID_CODE,
        UNEXPECTED_ERROR,
        /// <summary>
        /// As the last member, a new reason appended after it leaves existing values unchanged.
        /// </summary>
        MISMATCH_CONDITIONS
    }

    /// <summary>
    /// This handler is triggered when there is no more ad available for this placement
    /// </summary>
    [System.Obsolete("Use FailedToLoadInterstitialForPlacementHandler")]
    public delegate void FailedToLoadAdForPlacementHandler(string placement);

    /// <summary>
    /// This handler is triggered when an ad failed to load
    /// </summary>
    public delegate void FailedToLoadInterstitialHandler(string placement);

    /// <summary>
    /// iOS notification types (may be combined)
    /// </summary>
    public enum IOSNotificationType
    {
        /// <summary>
        /// None of these types
        /// </summary>
        None = 0,
        /// <summary>
        /// To have the app icon flashing
        /// </summary>
        Badge = 1,
        /// <summary>
        /// To play sound and use the custom device sound
        /// </summary>
        Sound = 2,
        /// <summary>
        /// To display an alert see localise your notifications
        /// </summary>
        Alert = 4
    }
    /// <summary>
    /// This handler is triggered when an ad has been loaded and ready to be displayed for a placement.
    /// </summary>	
    public delegate void InterstitialReadyHandler(string placement);

    /// <summary>
    /// This handler is triggered when a user is auto targeted to an offer
    /// from another campaign
    /// </summary>
    public delegate void RedeemAutomaticOfferHandler(Offer offer);

    /// <summary>
    /// This handler is triggered when an error happened while
    /// trying to redeem a code.
    /// </summary>
    public delegate void RedeemCodeFailedHandler(string code, FailReason reason, CodeErrorInfo infos);

    /// <summary>
    /// This handler is triggered when a code has beeen successfully redeemed
    /// </summary>
    public delegate void RedeemCodeSuccessHandler(string code, Offer offer);

    /// <summary>
    /// This handler is triggered when a redeem URL is found.
    /// </summary>
    public delegate void RedeemURLCodeFoundHandler(string code);

    /// <summary>
    /// This handler is triggered when an error happened while
    /// trying to redeem a code.
    /// </summary>
    public delegate void RedeemURLFailedHandler(string code, FailReason reason, CodeErrorInfo infos);

    /// <summary>
    /// This handler is triggered when a code has beeen successfully redeemed
    /// </summary>
    public delegate void RedeemURLSuccessHandler(string code, Offer offer);

    /// <summary>
    /// This handler is triggered when Batch.restore() has failed
    /// </summary>
    public delegate void RestoreFailedHandler(FailReason reason);

    /// <summary>
    /// This handler is triggered when Batch.restore() has succeeded
    /// </summary>
    public delegate void RestoreSuccessHandler(List<Feature> features);
}
