/*
 * Builds random identifiers in the 8-4-4-4-12 layout, drawing each character from a 16-symbol set.
 * Each character uses one byte from a shared cryptographic generator; because 256 is a multiple of
 * 16, every symbol is equally likely.
 */
using System.Security.Cryptography;

namespace VelvoNia.Helpers
{
    public static class GuidMaker
    {
        private static RandomNumberGenerator random = RandomNumberGenerator.Create();
        private static string chars = "abcdef0123456789";

        public static string GetUniqueID()
        {
            string _ret = s4() + s4() + '-' + s4() + '-' + s4() + '-' +  s4() + '-' + s4() + s4() + s4();
            Logger.LogInfo(_ret);
            return _ret;
        }

        private static string s4()
        {
            string _s = string.Empty;
            byte[] _b = new byte[1];

            for(int i = 0; i < 4; i++)
            {
                // The generator is shared by all callers, so access to it is serialized.
                lock (random)
                {
                    random.GetBytes(_b);
                }
                _s += chars[_b[0] % chars.Length];
            }

            return _s;
        }
    }
}
