// Stands in for the headset's Android activity (UnityPlayer.currentActivity); it answers through Engine.SendMessage.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class AndroidJavaObject : System.IDisposable
    {
        internal AndroidJavaObject() { }

        public void Call(string methodName, params object[] args)
        {
            string[] a = (args ?? new object[0]).Select(x => x?.ToString()).ToArray();
            switch (methodName)
            {
                case "installedapp":
                    IEnumerable<string> names = Installed().Select(p => "{\"package_name\":" + JsonSerializer.Serialize(p) + "}");
                    Engine.SendMessage("DesktopJson", "{\"package_name\":[" + string.Join(",", names) + "]}");
                    break;
                case "install" when a.Length >= 2:
                    string file = a[0], folder = a[a.Length - 1];
                    bool ok = File.Exists(Path.Combine(folder, file));
                    if (ok)
                    {
                        string package = file.EndsWith(".apk") ? file.Substring(0, file.Length - 4) : file;
                        List<string> list = Installed();
                        if (!list.Contains(package)) { list.Add(package); File.WriteAllLines(Engine.InstalledFile, list); }
                    }
                    Engine.SendMessage("ReturnInstallation", (ok ? "0+" : "1+") + file);
                    break;
                case "CheckNetWork":
                    Engine.SendMessage("NetWorkState", Engine.Network ? "1" : "0");
                    break;
                case "CreateTextFile" when a.Length >= 2:
                    Directory.CreateDirectory("/mnt/sdcard/welreno/files/");
                    File.WriteAllText("/mnt/sdcard/welreno/files/" + a[0], a[1]);
                    break;
                case "StartApp" when a.Length >= 1:
                    Debug.Log("Device: open " + a[0]);
                    Engine.Opened.Add(a[0]);
                    break;
                // An unknown method only logs here; on a device Unity throws an
                // AndroidJavaException.
                default:
                    Debug.Log("Device: unknown call " + methodName + "(" + string.Join(", ", a) + ")");
                    break;
            }
        }

        /// <summary>
        /// Dispose releases nothing here, unlike Unity's, which frees the Java reference.
        /// </summary>
        public void Dispose() { }

        static List<string> Installed() => File.Exists(Engine.InstalledFile)
            ? File.ReadAllLines(Engine.InstalledFile).Select(l => l.Trim()).Where(l => l.Length > 0).ToList()
            : new List<string>();
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly AndroidJavaObject activity = new AndroidJavaObject();
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        // "currentActivity" is the device; other fields are unknown.
        public T GetStatic<T>(string fieldName)
        {
            if (fieldName == "currentActivity" && activity is T device) return device;
            // An unknown field logs and gives default(T) here, where Unity throws.
            Debug.Log("Device: unknown field " + className + "." + fieldName);
            return default(T);
        }
    }
}
