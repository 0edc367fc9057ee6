// Stand-in for the sign-in SDK's interface (SDKInterfaceMilalin). Sign-in services are not rebuilt: Login
// signs in an express (guest) account of this device and refuses the other account types, which need a
// service. Setting IXNELIX_LOGIN=refuse makes it refuse every login. The outcome goes to the log.
// Compiled into the project's assembly (as tolua): it takes the project's Ixnelix.IxnelixAccountType.
using System;
using Ixnelix;
using UnityEngine;

public class SDKInterfaceMilalin
{
    private static SDKInterfaceMilalin _instance;

    public static SDKInterfaceMilalin instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SDKInterfaceMilalin();
            }
            return _instance;
        }
    }

    public void Login(IxnelixAccountType accountType)
    {
        IxnelixError error = null;
        if (Environment.GetEnvironmentVariable("IXNELIX_LOGIN") == "refuse")
        {
            error = new IxnelixError(1, "login refused");
        }
        else if (accountType != IxnelixAccountType.FPAccountTypeExpress)
        {
            error = new IxnelixError(2, "no sign-in service for " + accountType);
        }
        if (error != null)
        {
            Debug.LogWarning("[SDK] login failed: " + error);
            return;
        }
        Debug.Log("[SDK] logged in: express account " + SystemInfo.deviceUniqueIdentifier);
    }
}
