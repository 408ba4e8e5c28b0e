// Stands in for Easy Save 2 (Moodkie), the global static class ES2.
// Values are kept in files under Application.persistentDataPath. A path "f.dat?tag=t" names tag t in
// file f.dat; a path without "?tag=" names the file's default tag for Save/Load, and the whole file for
// Exists/Delete/Rename. Each file holds one JSON object, tag -> JSON value (System.Text.Json, public
// fields included, enums as numbers), and is written at once on every Save or Delete.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using UnityEngine;

public static class ES2
{
    // The tag that a path without "?tag=" stands for.
    private const string DefaultTag = "<default>";

    private static readonly object Gate = new object();

    private static readonly JsonSerializerOptions Options = new JsonSerializerOptions
    {
        IncludeFields = true,
        IgnoreReadOnlyProperties = true,
        IgnoreReadOnlyFields = true,
        NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
    };

    // Parsed files, reused while the file on disk is the one last read or written here.
    private static readonly Dictionary<string, CachedFile> Cache = new Dictionary<string, CachedFile>();

    private sealed class CachedFile
    {
        public System.DateTime WriteTimeUtc;
        public long Length;
        public JsonObject Root;
    }

    public static void Save<T>(T data, string path)
    {
        ParsePath(path, out string file, out string tag);
        lock (Gate)
        {
            JsonObject root = File.Exists(file) ? ReadFile(file) : new JsonObject();
            root[tag ?? DefaultTag] = JsonSerializer.SerializeToNode(data, Options);
            WriteFile(file, root);
        }
    }

    public static T Load<T>(string path)
    {
        ParsePath(path, out string file, out string tag);
        lock (Gate)
        {
            JsonNode node = ReadTag(file, tag ?? DefaultTag, path);
            return node == null ? default(T) : node.Deserialize<T>(Options);
        }
    }

    public static List<T> LoadList<T>(string path)
    {
        return Load<List<T>>(path);
    }

    public static T[] LoadArray<T>(string path)
    {
        return Load<T[]>(path);
    }

    /// <summary>With a tag: whether that tag is in the file. Without: whether the file exists.</summary>
    public static bool Exists(string path)
    {
        ParsePath(path, out string file, out string tag);
        lock (Gate)
        {
            if (!File.Exists(file))
                return false;
            if (tag == null)
                return true;
            return ReadFile(file).ContainsKey(tag);
        }
    }

    /// <summary>With a tag: removes that tag from the file. Without: deletes the whole file.</summary>
    public static void Delete(string path)
    {
        ParsePath(path, out string file, out string tag);
        lock (Gate)
        {
            if (!File.Exists(file))
                return;
            if (tag == null)
            {
                File.Delete(file);
                Cache.Remove(file);
                return;
            }
            JsonObject root = ReadFile(file);
            if (root.Remove(tag))
                WriteFile(file, root);
        }
    }

    /// <summary>Renames a whole file (any tag in the paths is ignored).</summary>
    public static void Rename(string fromPath, string toPath)
    {
        ParsePath(fromPath, out string from, out _);
        ParsePath(toPath, out string to, out _);
        lock (Gate)
        {
            string dir = Path.GetDirectoryName(to);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            File.Move(from, to, true);
            Cache.Remove(from);
            Cache.Remove(to);
        }
    }

    // "f.dat?tag=t" -> full path of f.dat and "t"; without a tag, tag is null.
    private static void ParsePath(string path, out string file, out string tag)
    {
        if (path == null)
            throw new System.ArgumentNullException(nameof(path));
        tag = null;
        string filePart = path;
        int q = path.IndexOf('?');
        if (q >= 0)
        {
            filePart = path.Substring(0, q);
            foreach (string param in path.Substring(q + 1).Split('&'))
            {
                if (param.StartsWith("tag=", System.StringComparison.Ordinal))
                    tag = param.Substring(4);
            }
        }
        if (Path.IsPathRooted(filePart))
        {
            file = Path.GetFullPath(filePart);
        }
        else
        {
            string root = Application.persistentDataPath;
            file = Path.GetFullPath(string.IsNullOrEmpty(root) ? filePart : Path.Combine(root, filePart));
        }
    }

    private static JsonNode ReadTag(string file, string tag, string path)
    {
        if (!File.Exists(file))
            throw new FileNotFoundException("ES2: file not found for '" + path + "'", file);
        JsonObject root = ReadFile(file);
        if (!root.TryGetPropertyValue(tag, out JsonNode node))
            throw new KeyNotFoundException("ES2: tag '" + tag + "' does not exist in '" + file + "'");
        return node;
    }

    private static JsonObject ReadFile(string file)
    {
        var info = new FileInfo(file);
        if (Cache.TryGetValue(file, out CachedFile cached)
            && cached.WriteTimeUtc == info.LastWriteTimeUtc && cached.Length == info.Length)
            return cached.Root;

        string text = File.ReadAllText(file);
        JsonObject root = string.IsNullOrWhiteSpace(text) ? new JsonObject() : JsonNode.Parse(text) as JsonObject;
        if (root == null)
            throw new InvalidDataException("ES2: '" + file + "' is not an ES2 save file");
        Remember(file, root);
        return root;
    }

    private static void WriteFile(string file, JsonObject root)
    {
        string dir = Path.GetDirectoryName(file);
        if (!string.IsNullOrEmpty(dir))
            Directory.CreateDirectory(dir);
        // Write beside, then move over, so another process never reads half a file.
        string temp = file + "." + System.Environment.ProcessId + ".tmp";
        File.WriteAllText(temp, root.ToJsonString());
        File.Move(temp, file, true);
        Remember(file, root);
    }

    private static void Remember(string file, JsonObject root)
    {
        var info = new FileInfo(file);
        Cache[file] = new CachedFile { WriteTimeUtc = info.LastWriteTimeUtc, Length = info.Length, Root = root };
    }
}
