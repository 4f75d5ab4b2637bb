// Stand-in for UnityEngine.Social and the UnityEngine.SocialPlatforms interfaces (Game Center),
// as RankListView, RankItem and GameCenterManager use them. This is a sign-in stand-in, not a
// social platform: the local user never authenticates (Authenticate calls back false), score and
// user loads answer empty arrays, and score reports answer false. Each call is logged.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        string formattedValue { get; }
        int rank { get; }
    }

    // The local user of the stand-in: never signed in, so it has no id, name or picture.
    internal class StandInLocalUser : ILocalUser
    {
        public string userName { get { return string.Empty; } }
        public string id { get { return string.Empty; } }
        public Texture2D image { get { return null; } }
        public bool authenticated { get { return false; } }

        public void Authenticate(Action<bool> callback)
        {
            Debug.Log("Social.localUser.Authenticate -> false");
            if (callback != null)
            {
                callback(false);
            }
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        private static readonly ILocalUser s_LocalUser = new StandInLocalUser();

        public static ILocalUser localUser
        {
            get { return s_LocalUser; }
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("Social.ReportScore " + board + " " + score + " -> false");
            if (callback != null)
            {
                callback(false);
            }
        }

        public static void LoadScores(string leaderboardID, Action<IScore[]> callback)
        {
            Debug.Log("Social.LoadScores " + leaderboardID + " -> empty");
            if (callback != null)
            {
                callback(new IScore[0]);
            }
        }

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
        {
            Debug.Log("Social.LoadUsers " + (userIDs == null ? 0 : userIDs.Length) + " ids -> empty");
            if (callback != null)
            {
                callback(new IUserProfile[0]);
            }
        }
    }
}
