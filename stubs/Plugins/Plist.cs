// Stand-in for the PlistCS reader the game calls: the parsing is handed on to the plist-cil package;
// the result is given as List<object>, Dictionary<string, object>, strings, numbers and bools.
using System.Collections.Generic;
using System.IO;
using Claunia.PropertyList;

namespace PlistCS
{
    public static class Plist
    {
        public static object readPlist(byte[] data) => Convert(PropertyListParser.Parse(data));
        public static object readPlist(string path) => Convert(PropertyListParser.Parse(new FileInfo(path)));

        static object Convert(NSObject o)
        {
            switch (o)
            {
                case NSArray a:
                    var list = new List<object>();
                    foreach (NSObject item in a)
                        list.Add(Convert(item));
                    return list;
                case NSDictionary d:
                    var dict = new Dictionary<string, object>();
                    foreach (KeyValuePair<string, NSObject> kv in d)
                        dict[kv.Key] = Convert(kv.Value);
                    return dict;
                case NSString s:
                    return s.Content;
                case NSNumber n:
                    if (n.isBoolean()) return n.ToBool();
                    if (n.isInteger()) return n.ToInt();
                    return n.ToDouble();
                default:
                    return o.ToObject();
            }
        }
    }
}
