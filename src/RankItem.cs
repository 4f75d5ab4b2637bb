/*
 * Fills one leaderboard row from a social platform user profile and score. init looks up its child
 * widgets through Awake1 on each call, shows the row, and writes rank, name, value, top-three
 * medal and avatar. The row gets a highlight when the score belongs to the local user. The parent
 * RankListView type decides how the value is formatted.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;

public class RankItem: MonoBehaviour
{
    Text rankTxt;
    Text nameTxt;
    Text numTxt;

    Image rankIcon;
    Image Icon;

    GameObject selfBg;

    RankListView parent;

    /// <summary>
    /// Finds child widgets by fixed names; init calls it, so the lookups run again on every init.
    /// </summary>
    void Awake1()
    {
        rankTxt   = transform.Find( "rankTxt" ).GetComponent<Text>();
        nameTxt   = transform.Find( "nameTxt" ).GetComponent<Text>();
        numTxt    = transform.Find( "numTxt" ).GetComponent<Text>();
        rankIcon  = transform.Find( "rankIcon" ).GetComponent<Image>();
        Icon      = transform.Find( "Icon" ).GetComponent<Image>();
        selfBg    = transform.Find( "selfBg" ).gameObject;
        parent = GetComponentInParent<RankListView>();
    }

    public void init( IUserProfile user, IScore data )
    {
        Awake1();

        gameObject.SetActive( true );

        rankTxt.text = data.rank.ToString();

        // With no profile the name text is left as it was.
        if ( user != null )
        {
            nameTxt.text = user.userName;
        }

        // The coin board formats the raw score with FormatCoin; other boards use the platform's
        // formatted value.
        if ( parent.GetType() == typeof( UICoinRankListView ) )
        {
            ExtendTool.FormatCoin( numTxt, data.value );
        }
        else
        {
            numTxt.text = data.formattedValue;
        }

        // Ranks 1 to 3 load the sprites rank1 to rank3; lower ranks hide the medal.
        if ( data.rank <= 3 )
        {
            rankIcon.gameObject.SetActive( true );
            rankIcon.sprite = ResourceMgr.LoadSprite( "UIAtlas/Rank/rank" + data.rank );
        }
        else
        {
            rankIcon.gameObject.SetActive( false );
        }

        if ( user != null && user.image != null )
        {
            // Builds the avatar sprite from the whole profile texture at one pixel per unit,
            // pivoted like the icon.
            Sprite sp = Sprite.Create( user.image, new Rect( 0, 0, user.image.width, user.image.height ), Icon.rectTransform.pivot, 1 );
            Icon.sprite = sp;
        }

        //自己加背景色
        selfBg.SetActive( data.userID == Social.localUser.id );
    }
}
