// Stand-in for the sign-in SDK's error object (Ixnelix.IxnelixError), handed to FpRequestError callbacks:
// an error code and its message.
namespace Ixnelix
{
    public class IxnelixError
    {
        public readonly int code;
        public readonly string message;

        public IxnelixError(int code, string message)
        {
            this.code = code;
            this.message = message;
        }

        public override string ToString()
        {
            return code + ": " + message;
        }
    }
}
