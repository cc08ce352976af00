// Stand-in for UnityEngine.WWW: URL escaping as Unity's WWWTranscoder does it (space as '+', lowercase %xx).
using System.Text;

namespace UnityEngine
{
    public class WWW
    {
        const string Forbidden = "@&;:<>=?\"'/\\!#%+$,{}|^[]`";

        public static string EscapeURL(string s)
        {
            if (s == null) return null;
            if (s == string.Empty) return string.Empty;
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(s))
            {
                if (b == ' ') sb.Append('+');
                else if (b < 32 || b > 126 || Forbidden.IndexOf((char)b) >= 0) sb.Append('%').Append(b.ToString("x2"));
                else sb.Append((char)b);
            }
            return sb.ToString();
        }
    }
}
