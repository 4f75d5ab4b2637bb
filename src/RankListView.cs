/*
 * Builds a leaderboard list: it shows the mask page, lets a subclass fill datas through getData,
 * and turns each score's user ID into a profile with Social.LoadUsers. It then clones the hidden
 * item prefab once for each matched entry and closes the mask.
 */
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class RankListView : MonoBehaviour
{
    public GameObject itemPrefab;
    public IUserProfile[] users;
    public IScore[] datas;


    /// <summary>
    /// Subclasses must set datas before calling cb. The base version never calls cb, so Awake's
    /// list-building callback only runs through an override.
    /// </summary>
    protected virtual void getData(Action cb)
    {
    }

    private void Awake()
    {
        PageMgr.ShowPage<UIMask>();
        itemPrefab.SetActive(false);
        getData(() =>
        {
            string[] ids = new string[datas.Length];
            for (int i = 0; i < datas.Length; i++)
            {
                ids[i] = datas[i].userID;
            }

            UnityEngine.Social.LoadUsers(ids, agrs =>
            {
                if (agrs != null)
                {
                    users = agrs;
                    int length = Math.Min(datas.Length, users.Length);
                    for (int i = 0; i < length; i++)
                    {
                        var go = GameObject.Instantiate(itemPrefab, itemPrefab.transform.parent);
                        RankItem rankItem = go.AddComponent<RankItem>();
                        rankItem.init(users[i], datas[i]);
                    }

                    PageMgr.ClosePage<UIMask>();
                }
            });
        });
    }
}
