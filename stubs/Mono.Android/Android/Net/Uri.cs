// Stand-in for android.net.Uri: an immutable parsed URI string (scheme, path, fragment …).
using System;

namespace Android.Net
{
    public class Uri : Java.Lang.Object, Android.OS.IParcelable
    {
        readonly string text;

        Uri(string text)
        {
            // A null string gives an empty URI here, whereas Android's parse throws.
            this.text = text ?? string.Empty;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public static Uri FromFile(Java.IO.File file)
        {
            return new Uri("file://" + string.Join("/", Array.ConvertAll(file.AbsolutePath.Split('/'), System.Uri.EscapeDataString)));
        }

        /// <summary>The part before the first ':', or null for a relative reference.</summary>
        public string Scheme
        {
            get
            {
                int colon = text.IndexOf(':');
                int slash = text.IndexOf('/');
                return colon > 0 && (slash < 0 || colon < slash) ? text.Substring(0, colon) : null;
            }
        }

        string SchemeSpecific
        {
            get
            {
                var scheme = Scheme;
                var rest = scheme == null ? text : text.Substring(scheme.Length + 1);
                int hash = rest.IndexOf('#');
                return hash < 0 ? rest : rest.Substring(0, hash);
            }
        }

        public string Fragment
        {
            get
            {
                int hash = text.IndexOf('#');
                return hash < 0 ? null : System.Uri.UnescapeDataString(text.Substring(hash + 1));
            }
        }

        /// <summary>
        /// Authority and Host keep percent escapes here, whereas Android's getters decode them.
        /// </summary>
        public string Authority
        {
            get
            {
                var part = SchemeSpecific;
                if (!part.StartsWith("//", StringComparison.Ordinal))
                {
                    return null;
                }
                part = part.Substring(2);
                int end = part.IndexOfAny(new[] { '/', '?' });
                return end < 0 ? part : part.Substring(0, end);
            }
        }

        public string Host
        {
            get
            {
                var authority = Authority;
                if (authority == null)
                {
                    return null;
                }
                int at = authority.LastIndexOf('@');
                var host = at < 0 ? authority : authority.Substring(at + 1);
                int colon = host.LastIndexOf(':');
                return colon < 0 ? host : host.Substring(0, colon);
            }
        }

        string RawPath
        {
            get
            {
                var part = SchemeSpecific;
                if (part.StartsWith("//", StringComparison.Ordinal))
                {
                    int slash = part.IndexOf('/', 2);
                    part = slash < 0 ? string.Empty : part.Substring(slash);
                }
                else if (Scheme != null && !part.StartsWith("/", StringComparison.Ordinal))
                {
                    return null;
                }
                int query = part.IndexOf('?');
                return query < 0 ? part : part.Substring(0, query);
            }
        }

        public string Path
        {
            get
            {
                var raw = RawPath;
                return raw == null ? null : System.Uri.UnescapeDataString(raw);
            }
        }

        public string LastPathSegment
        {
            get
            {
                var path = Path;
                if (string.IsNullOrEmpty(path))
                {
                    return null;
                }
                var segments = path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
                return segments.Length == 0 ? null : segments[segments.Length - 1];
            }
        }

        public string Query
        {
            get
            {
                var part = SchemeSpecific;
                int query = part.IndexOf('?');
                return query < 0 ? null : System.Uri.UnescapeDataString(part.Substring(query + 1));
            }
        }

        public override string ToString()
        {
            return text;
        }

        public override bool Equals(object obj)
        {
            return obj is Uri other && other.text == text;
        }

        public override int GetHashCode()
        {
            return text.GetHashCode();
        }
    }
}
