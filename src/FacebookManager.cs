/*
 * Wraps the FB API for the game: posting scores and a screenshot, filling the leaderboard and
 * request lists, sending and deleting requests, and handing out profile sprites from a cache.
 * Every method calls its callback before returning, so a caller's callback runs inside the call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

public class FacebookManager
{
    public class LeaderboardEntry
    {
        public string ID;
        public string Name;
        public string Url;
        public int Score;
        public int Position;
    }

    public class RequestFrom
    {
        public string Name;
        public string Url;
    }

    public class AppRequest
    {
        public string ID;
        public RequestFrom From;
        public string Message;
        public string Data;
    }

    /// <summary>
    /// Leaderboard is static and shared by every instance, while AppRequests belongs to each
    /// instance.
    /// </summary>
    public static List<LeaderboardEntry> Leaderboard = new List<LeaderboardEntry>();
    public List<AppRequest> AppRequests = new List<AppRequest>();
    private SpriteCache Pictures = new SpriteCache();

    public string GetUserID()
    {
        return FB.Graph.me.id;
    }

    public bool IsLoggedIn()
    {
        return FB.IsLoggedIn;
    }

    public void PostScore(int score, Action<bool> callback)
    {
        FB.PostScore(score);
        callback(true);
    }

    public void LoadLeaderboard(Action<bool> callback, bool reload)
    {
        // The list is rebuilt only when a reload is asked for or it is empty; otherwise the cached
        // entries are reused.
        if (reload || Leaderboard.Count == 0)
        {
            Leaderboard.Clear();
            foreach (FBUser user in FB.Scores())
            {
                // Position is read before the entry is added, so positions are zero-based: the
                // first user gets 0.
                Leaderboard.Add(new LeaderboardEntry { ID = user.id, Name = user.name, Url = user.picture, Score = user.score, Position = Leaderboard.Count });
            }
        }
        callback(true);
    }

    public void GetAppRequests(Action<bool> callback)
    {
        AppRequests.Clear();
        foreach (FBRequest request in FB.Graph.requests)
        {
            AppRequests.Add(new AppRequest { ID = request.id, From = new RequestFrom { Name = request.from.name, Url = request.from.picture }, Message = request.message, Data = request.data });
        }
        callback(true);
    }

    public void DeleteAppRequest(string id, Action<bool> callback)
    {
        bool success = FB.DeleteAppRequest(id);
        // A request leaves the local list only when the delete succeeded.
        if (success)
            AppRequests.RemoveAll(request => request.ID == id);
        callback(success);
    }

    public void SendAppRequest(string[] to, string title, string message, string data, Action<bool> callback)
    {
        // Success means AppRequest returned a number above zero.
        callback(FB.AppRequest(to, title, message, data) > 0);
    }

    public void DownloadFriendProfilePic(string id, string url, Action<Sprite> callback)
    {
        // The url is the cache key, with the id used when the url is null; a sprite named after
        // the key is created once and then reused.
        string key = url ?? id;
        if (!Pictures.SpriteExists(key))
        {
            Pictures.AddIfNotExists(key, new Sprite { name = key });
        }
        callback(Pictures.GetSprite(key));
    }

    public string GetUserCurrency()
    {
        return FB.Graph.currency;
    }

    public void PostScreenShot(Action<bool> callback)
    {
        FB.UploadPhoto("My Idle Gangster stats");
        callback(true);
    }
}
