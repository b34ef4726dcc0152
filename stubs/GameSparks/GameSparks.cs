// Stand-in for the GameSparks client (a game's server, not available here): GS.Available while its
// data file is there; device sign-in answers without errors; GetPropertyRequest answers the
// property from that file (Settings.json beside this file, or the file GAMESPARKS_DATA names).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace GameSparks.Core
{
    public static class GS
    {
        private static string dataFile;

        public static string DataFile
        {
            get { return dataFile ?? (dataFile = Environment.GetEnvironmentVariable("GAMESPARKS_DATA") ?? FindShipped()); }
            set { dataFile = value; }
        }

        public static bool Available { get { return File.Exists(DataFile); } }

        private static string FindShipped()
        {
            for (DirectoryInfo dir = new DirectoryInfo(Directory.GetCurrentDirectory()); dir != null; dir = dir.Parent)
            {
                string path = Path.Combine(dir.FullName, "stubs", "GameSparks", "Settings.json");
                if (File.Exists(path)) return path;
            }
            return "Settings.json";
        }

        internal static GSData LoadProperty(string shortCode)
        {
            if (!Available) return null;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(DataFile)))
            {
                if (!doc.RootElement.TryGetProperty(shortCode, out JsonElement property) || property.ValueKind != JsonValueKind.Object) return null;
                return (GSData)Convert(property);
            }
        }

        private static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    Dictionary<string, object> data = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) data[p.Name] = Convert(p.Value);
                    return new GSData(data);
                case JsonValueKind.Array:
                    List<object> list = new List<object>();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
                    return list;
                case JsonValueKind.Number:
                    return e.TryGetInt64(out long l) ? (object)l : e.GetDouble();
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }

    public class GSData
    {
        public GSData(IDictionary<string, object> data) { BaseData = data; }

        public IDictionary<string, object> BaseData { get; }

        public bool ContainsKey(string key) { return BaseData.ContainsKey(key); }

        private double? Number(string key)
        {
            if (!BaseData.TryGetValue(key, out object v)) return null;
            if (v is long l) return l;
            if (v is double d) return d;
            return null;
        }

        public int? GetInt(string key) { double? n = Number(key); return n.HasValue ? (int?)(int)n.Value : null; }

        public float? GetFloat(string key) { double? n = Number(key); return n.HasValue ? (float?)n.Value : null; }

        public string GetString(string key) { return BaseData.TryGetValue(key, out object v) ? v as string : null; }

        public bool? GetBoolean(string key) { return BaseData.TryGetValue(key, out object v) && v is bool b ? (bool?)b : null; }

        public GSData GetGSData(string key) { return BaseData.TryGetValue(key, out object v) ? v as GSData : null; }
    }
}

namespace GameSparks.Api.Responses
{
    public class GSTypedResponse
    {
        public bool HasErrors { get; internal set; }
    }

    public class AuthenticationResponse : GSTypedResponse { }

    public class GetPropertyResponse : GSTypedResponse
    {
        public GameSparks.Core.GSData Property { get; internal set; }
    }
}

namespace GameSparks.Api.Requests
{
    using GameSparks.Api.Responses;
    using GameSparks.Core;

    public class DeviceAuthenticationRequest
    {
        private string displayName;

        public DeviceAuthenticationRequest SetDisplayName(string name)
        {
            displayName = name;
            return this;
        }

        public void Send(Action<AuthenticationResponse> callback)
        {
            UnityEngine.Debug.Log("GameSparks: device sign-in as " + displayName);
            // The answer comes at once and no session is made; the GameSparks SDK sends the
            // request to its server and answers later.
            callback(new AuthenticationResponse { HasErrors = !GS.Available });
        }
    }

    public class GetPropertyRequest
    {
        private string shortCode;

        public GetPropertyRequest SetPropertyShortCode(string code)
        {
            shortCode = code;
            return this;
        }

        public void Send(Action<GetPropertyResponse> callback)
        {
            // The property is read again from the local JSON file on each request, not from the
            // GameSparks server; a missing file or short code gives an error response.
            GSData property = GS.LoadProperty(shortCode);
            callback(new GetPropertyResponse { Property = property, HasErrors = property == null });
        }
    }
}

namespace GameSparks.Platforms
{
    public interface IGameSparksTimer { }
}
