// Stand-in for CKNetwork's IStream: a stream that serialises values in both directions (write or read,
// depending on the stream's mode). Only the member the project calls.
using System.IO;

namespace CKNetwork
{
    public interface IStream
    {
        void Serial(ref MemoryStream b);
    }
}
