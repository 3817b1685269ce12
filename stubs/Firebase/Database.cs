// Stand-in for Xamarin.Firebase.Database: a JSON tree kept in {DataFolder}/firebase/database.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Firebase.Database;

public class FirebaseDatabase
{
    public static FirebaseDatabase Instance { get; } = new FirebaseDatabase();
    public DatabaseReference GetReference(string path) => new DatabaseReference(Db.Split(path));
}

public class DatabaseReference
{
    readonly string[] path;
    internal DatabaseReference(string[] p) { path = p; }
    public string Key => path.LastOrDefault();
    public DatabaseReference Child(string p) => new DatabaseReference(path.Concat(Db.Split(p)).ToArray());
    public DatabaseReference Push() => Child(Db.PushKey());
    /// <summary>
    /// The write reaches the local file before the already-completed task is returned, while
    /// Firebase's task completes only once its server has accepted the write.
    /// </summary>
    public Task SetValue(object value) { Db.Write(path, Db.ToNode(value)); return Task.CompletedTask; }
    public Task RemoveValue() => SetValue(null);
    /// <summary>
    /// OnDataChange runs at once, before this method returns, and OnCancelled is never called,
    /// while Firebase calls the listener later on the main thread after the data arrives.
    /// </summary>
    public void AddListenerForSingleValueEvent(IValueEventListener listener) => listener.OnDataChange(new DataSnapshot(Key, Db.Read(path)));
}

public class DataSnapshot
{
    readonly JsonNode node;
    internal DataSnapshot(string key, JsonNode n) { Key = key; node = n; }
    public string Key { get; }
    public object Value => Db.ToValue(node);
    public IEnumerable<DataSnapshot> Children => Db.Kids(node).Select(kv => new DataSnapshot(kv.Key, kv.Value)).ToList();
    public long ChildrenCount => Db.Kids(node).Count();
    public DataSnapshot Child(string p) { var s = Db.Split(p); return new DataSnapshot(s.LastOrDefault() ?? Key, Db.Find(node, s)); }
    public bool Exists() => node != null;
    public bool HasChild(string p) => Db.Find(node, Db.Split(p)) != null;
}

public interface IValueEventListener { void OnDataChange(DataSnapshot snapshot); void OnCancelled(DatabaseError error); }

public class DatabaseError { public string Message { get; set; } }

static class Db
{
    static readonly object Gate = new object();
    const string Chars = "-0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ_abcdefghijklmnopqrstuvwxyz";
    static long lastTime;
    static int[] rnd = new int[12];
    static string FilePath => Path.Combine(Android.Host.Device.DataFolder, "firebase", "database.json");

    public static string[] Split(string path) => (path ?? "").Split('/', StringSplitOptions.RemoveEmptyEntries);

    static JsonNode Load() => File.Exists(FilePath) ? JsonNode.Parse(File.ReadAllText(FilePath)) : null;
    public static JsonNode Read(string[] path) { lock (Gate) return Find(Load(), path); }

    public static void Write(string[] path, JsonNode value)
    {
        lock (Gate)
        {
            var root = With(Load(), path, 0, value) ?? new JsonObject();
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, root.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    // The node with value set at path[i..]; empty objects vanish, as in Firebase.
    static JsonNode With(JsonNode node, string[] path, int i, JsonNode value)
    {
        if (i == path.Length) return value;
        var obj = node as JsonObject ?? new JsonObject();
        obj.TryGetPropertyValue(path[i], out var child);
        obj.Remove(path[i]);
        if (With(child, path, i + 1, value) is JsonNode v) obj[path[i]] = v;
        return obj.Count == 0 ? null : obj;
    }

    public static JsonNode Find(JsonNode n, string[] path)
    {
        foreach (var k in path) n = (n as JsonObject)?[k];
        return n is JsonObject { Count: 0 } ? null : n;
    }

    // Firebase key order: integer keys first, by value, then the rest as strings.
    public static IEnumerable<KeyValuePair<string, JsonNode>> Kids(JsonNode n) =>
        (n as JsonObject ?? new JsonObject()).Where(kv => kv.Value != null)
        .OrderBy(kv => int.TryParse(kv.Key, out int i) && i.ToString() == kv.Key ? i : long.MaxValue)
        .ThenBy(kv => kv.Key, StringComparer.Ordinal);

    public static JsonNode ToNode(object v)
    {
        switch (v)
        {
            case null: return null;
            case string s: return JsonValue.Create(s);
            case bool b: return JsonValue.Create(b);
            case int or long or short or byte: return JsonValue.Create(Convert.ToInt64(v));
            case float or double or decimal: return JsonValue.Create(Convert.ToDouble(v));
            case IDictionary<string, object> d:
                var o = new JsonObject();
                foreach (var kv in d) if (ToNode(kv.Value) is JsonNode n) o[kv.Key] = n;
                return o.Count == 0 ? null : o;
            default: throw new ArgumentException("Firebase Database can't store a " + v.GetType().Name);
        }
    }

    public static object ToValue(JsonNode n)
    {
        if (n is JsonObject) return Kids(n).ToDictionary(kv => kv.Key, kv => ToValue(kv.Value));
        switch (n?.GetValueKind())
        {
            case JsonValueKind.String: return n.GetValue<string>();
            case JsonValueKind.True or JsonValueKind.False: return n.GetValue<bool>();
            case JsonValueKind.Number: return n.AsValue().TryGetValue(out long l) ? l : (object)n.GetValue<double>();
            default: return null;
        }
    }

    // 8 time chars then 12 random ones; within one millisecond the random part counts up.
    public static string PushKey()
    {
        lock (Gate)
        {
            long now = Math.Max(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), lastTime);
            int i = 11;
            if (now > lastTime) for (i = 0; i < 12; i++) rnd[i] = Random.Shared.Next(64);
            else { while (i >= 0 && rnd[i] == 63) rnd[i--] = 0; if (i >= 0) rnd[i]++; else now++; }
            lastTime = now;
            var c = new char[20];
            for (i = 7; i >= 0; i--, now /= 64) c[i] = Chars[(int)(now % 64)];
            for (i = 0; i < 12; i++) c[8 + i] = Chars[rnd[i]];
            return new string(c);
        }
    }
}
