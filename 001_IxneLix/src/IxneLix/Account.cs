/*
 * Declares success and error callback signatures for the Fb and Fp request paths, each success
 * handler receiving a string-keyed dictionary, and the account-type codes.
 */
using System.Collections.Generic;

namespace Ixnelix
{
    public delegate void FbRequestError(string error);
    public delegate void FbRequestSuccess(Dictionary<string, object> data);

    public delegate void FpRequestError(IxnelixError error);
    public delegate void FpRequestSuccess(Dictionary<string, object> data);

    /// <summary>
    /// Unknown is -1, so default(IxnelixAccountType) is FPAccountTypeExpress (0) rather than
    /// Unknown.
    /// </summary>
    public enum IxnelixAccountType
    {
        FPAccountTypeUnknown      = -1, // Unknown
        FPAccountTypeExpress      = 0,  // Express account
        FPAccountTypeEmail        = 1,  // Email
        FPAccountTypeFacebook     = 2,  // Facebook
        FPAccountTypeVK           = 3,  // VK
        FPAccountTypeWechat       = 4,  // WeiChat
        FPAccountTypeGooglePlus   = 5,  // Google Plus
        FPAccountTypeGameCenter   = 6,  // Apple Game Center
        FPAccountTypeNotSpecified = 7,  // State that account type is not specified.
        FPAccountTypeMobile       = 8,  // Mobile number based account
        FPAccountTypeNaver        = 9,  // Naver account
        FPAccountTypeGoogle       = 10, // Google Account
    }
}
