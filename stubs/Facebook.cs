// Stand-in for the Facebook SDK (Facebook.Unity): a signed-in local player and an in-memory graph,
// loaded at first use from the JSON file that IG_FACEBOOK_GRAPH names (no file: player "me" with no friends).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Facebook.Unity
{
    public class FBUser { public string id; public string name; public string picture; public int score; }
    public class FBRequest { public string id; public FBUser from; public string to; public string title; public string message; public string data; }

    public class FBGraph
    {
        public FBUser me = new FBUser { id = "me", name = "me" };
        public List<FBUser> friends = new List<FBUser>();
        public List<FBRequest> requests = new List<FBRequest>();
        public List<FBRequest> sent = new List<FBRequest>();
        public List<string> photos = new List<string>();  // captions of posted photos (no pixels headless)
        public string currency = "USD";
    }

    public static class FB
    {
        static FBGraph _Graph;

        // The graph; set it (or null to reload from IG_FACEBOOK_GRAPH) from a host or test.
        public static FBGraph Graph
        {
            get
            {
                if (_Graph == null)
                {
                    string path = Environment.GetEnvironmentVariable("IG_FACEBOOK_GRAPH");
                    _Graph = File.Exists(path)
                        ? JsonSerializer.Deserialize<FBGraph>(File.ReadAllText(path), new JsonSerializerOptions { IncludeFields = true })
                        : new FBGraph();
                }
                return _Graph;
            }
            set { _Graph = value; }
        }

        public static bool IsLoggedIn { get { return Graph.me != null; } }

        public static void PostScore(int score)
        {
            Graph.me.score = score;
        }

        public static List<FBUser> Scores()
        {
            return Graph.friends.Prepend(Graph.me).OrderByDescending(u => u.score).ToList();
        }

        // Sends a request to each named friend (all friends when to is null); returns how many were sent.
        public static int AppRequest(string[] to, string title, string message, string data)
        {
            string[] ids = to ?? Graph.friends.Select(f => f.id).ToArray();
            foreach (string id in ids)
                Graph.sent.Add(new FBRequest { id = Graph.me.id + "_" + Graph.sent.Count, from = Graph.me, to = id, title = title, message = message, data = data });
            return ids.Length;
        }

        public static bool DeleteAppRequest(string id)
        {
            return Graph.requests.RemoveAll(r => r.id == id) > 0;
        }

        public static void UploadPhoto(string caption)
        {
            Graph.photos.Add(caption);
        }
    }
}
