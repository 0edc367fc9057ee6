using System.Collections.Generic;
using System.Reflection;
using IxneLix.Base.ErrCode;
using Xunit;

namespace IxneLix.Tests
{
    public class ErrCodeTests
    {
        // Callers tell failures apart by comparing with the named codes: no two names may share a value,
        // and only success is zero or above.
        [Fact]
        public void EachCodeNamesOneFailure()
        {
            var seen = new Dictionary<int, string>();
            foreach (FieldInfo field in typeof(CErrCode).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                int code = (int)field.GetRawConstantValue();
                Assert.False(seen.ContainsKey(code), field.Name + " repeats " + (seen.ContainsKey(code) ? seen[code] : ""));
                seen[code] = field.Name;
                if (field.Name != "ERR_CommonSuccess")
                    Assert.True(code < 0, field.Name);
            }
            Assert.Equal(0, CErrCode.ERR_CommonSuccess);
            Assert.True(seen.Count > 100);
        }
    }
}
