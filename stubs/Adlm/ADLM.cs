// Stand-in for the ADLM licensing library. There is no licence server here and no licence to be
// had: every checkout is refused, and the licence queries answer as for no licence (unknown usage
// and behavior, no serial number, feature or expiry date).
using System;

public enum adlmSTATUS
{
    adlmSUCCESS = 0,
    adlmLICENSE_NOT_AVAILABLE = 2,
    adlmNOT_CHECKED_OUT = 3
}

public enum adlmBOOLEAN
{
    adlmTRUE = 1
}

public enum adlmLICENSE_METHOD
{
}

public enum adlmLICENSE_USAGE
{
    adlmLICENSE_USAGE_UNKNOWN = 0,
    adlmLICENSE_USAGE_COMMERCIAL,
    adlmLICENSE_USAGE_EDU,
    adlmLICENSE_USAGE_EMR,
    adlmLICENSE_USAGE_NFR,
    adlmLICENSE_USAGE_REQ_INSTALLATION,
    adlmLICENSE_USAGE_TRIAL
}

public enum adlmLICENSE_BEHAVIOR
{
    adlmLICENSE_BEHAVIOR_UNKNOWN = 0,
    adlmLICENSE_BEHAVIOR_PERMANENT,
    adlmLICENSE_BEHAVIOR_TERM_EXTENDABLE,
    adlmLICENSE_BEHAVIOR_TERM_NON_EXTENDABLE,
    adlmLICENSE_BEHAVIOR_REQ_INSTALLATION,
    adlmLICENSE_BEHAVIOR_TRIAL
}

public enum adlmEXPIRATION_STATE
{
    adlmEXPIRATION_STATE_UNKNOWN = 0
}

public enum adlmDIALOG_STATE
{
}

public static unsafe class ADLM
{
    /// <summary>
    /// Always refused: no licence can be checked out.
    /// </summary>
    public static adlmSTATUS Checkout(string productName, string productKey, string productVersion, string licensePath, string logPath, int serverMode)
    {
        return adlmSTATUS.adlmLICENSE_NOT_AVAILABLE;
    }

    /// <summary>
    /// Nothing is ever checked out, so there is nothing to undo.
    /// </summary>
    public static adlmSTATUS UndoCheckout()
    {
        return adlmSTATUS.adlmNOT_CHECKED_OUT;
    }

    public static char* GetSerialNumber()
    {
        return null;
    }

    public static char* GetFeatureName()
    {
        return null;
    }

    public static char* GetFeatureVersion()
    {
        return null;
    }

    public static char* GetExpirationDate()
    {
        return null;
    }

    public static adlmLICENSE_USAGE GetUsageType()
    {
        return adlmLICENSE_USAGE.adlmLICENSE_USAGE_UNKNOWN;
    }

    public static adlmLICENSE_BEHAVIOR GetBehaviorType()
    {
        return adlmLICENSE_BEHAVIOR.adlmLICENSE_BEHAVIOR_UNKNOWN;
    }

    public static adlmEXPIRATION_STATE GetExpirationState()
    {
        return adlmEXPIRATION_STATE.adlmEXPIRATION_STATE_UNKNOWN;
    }

    public static void OnCrash()
    {
    }
}
