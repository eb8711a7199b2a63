/*
 * Fills one leaderboard row from a user record and downloads its avatar and country flag. Ranks 1
 * to 3 show a medal sprite and the top colour, while higher ranks show the number on the normal
 * colour. The row whose Facebook id matches the logged-in user gets its own colour. Downloads
 * start only while the object is active in the hierarchy, since coroutines cannot start otherwise,
 * and OnEnable starts them again once a record is stored. Sprites and textures built from
 * downloads belong to the row and are destroyed when they are replaced or when the row is
 * destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankItem : MonoBehaviour
{
    public Image ImageRank;
    public Text TextRank;
    public Image ImageAvatar;
    public Text TextName;
    public Image ImageVipIcon;
    public Text TextLevel;
    public Text TextStar;
    public Text TextEndless;
    public Image ImageFlag;
    public Color ColorTop;
    public Color ColorNormal;
    public Color ColorMe;
    public Image Background;
    public Sprite[] SpRanks;
    private UserInfoEntity.Param _info;
    private Sprite _avatar;
    private Sprite _flag;

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetInfo(UserInfoEntity.Param info)
    {
        if(TextRank)
        {
            TextRank.text = info.Rank + string.Empty;
        }
        // The name is upper-cased and cut to 15 characters, so a 20-letter name keeps only its
        // first 15.
        TextName.text = info.Name.ToUpper().Length > 15 ? info.Name.ToUpper().Substring(0, 15) : info.Name.ToUpper();
        // Vip tiers beyond the last sprite reuse the last sprite.
        ImageVipIcon.sprite = GameController.PrefabController.SpritesVip[System.Math.Min(info.Vip_Tier,GameController.PrefabController.SpritesVip.Length-1)];
        // The level shows one higher than the stored value, so a stored 0 displays as 1.
        TextLevel.text = (info.Level + 1) + string.Empty;
        TextStar.text = info.Star + string.Empty;
        TextEndless.text = info.Endless_Point + string.Empty;
        if (Background)
        {
            Background.color = info.Rank > 3 ? ColorNormal : ColorTop;
            // This runs after the rank colour so that the player's own row always gets ColorMe.
            if (info.Id_Facebook.Equals(GameController.FacebookHelper.MyInfo.Id_Facebook))
            {
                Background.color = ColorMe;
            }
        }
        if(TextRank)
        {
            TextRank.gameObject.SetActive(info.Rank > 3);
        }
        if(ImageRank)
        {
            ImageRank.gameObject.SetActive(info.Rank <= 3);
        }

        if (info.Rank <= 3 && ImageRank)
        {
            // Rank 1 maps to SpRanks[0], so ranks 1 to 3 use the first three sprites.
            ImageRank.sprite = SpRanks[info.Rank - 1];
        }
        _info = info;
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(LoadAvatarImage(FacebookHelper.GetAvatarUrl(_info.Id_Facebook)));
            if (ImageFlag)
            {
                StartCoroutine(LoadFlag(_info.Country));
            }
        }

    }

    private void OnEnable()
    {
        // _info is only set by SetInfo, so a row that was never filled loads nothing when enabled.
        if (_info != null)
        {
            StartCoroutine(LoadAvatarImage(FacebookHelper.GetAvatarUrl(_info.Id_Facebook)));
            if (ImageFlag)
            {
                StartCoroutine(LoadFlag(_info.Country));
            }
        }
    }

    private void OnDestroy()
    {
        Free(_avatar);
        Free(_flag);
    }

    IEnumerator LoadAvatarImage(string url)
    {
        yield return null;

        WWW www = new WWW(url);
        yield return www;
        // Each read of www.texture makes a new texture, so it is read once; the download and the
        // avatar that this row made before are freed.
        Texture2D texture = www.texture;
        www.Dispose();
        if (texture != null)
        {
            Free(_avatar);
            ImageAvatar.overrideSprite = _avatar = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.0f, 0.0f));
        }

    }

    IEnumerator LoadFlag(string country)
    {
        yield return null;

        // The country code is lower-cased and inserted into the FlagAPI format string.
        WWW www = new WWW(string.Format(APIHelper.FlagAPI, country.ToLower()));
        yield return www;
        Texture2D texture = www.texture;
        www.Dispose();
        if (texture != null)
        {
            // The flag image is switched on only once a texture arrives, and a failed download
            // leaves it in whatever state it was.
            ImageFlag.gameObject.SetActive(true);
            Free(_flag);
            ImageFlag.sprite = _flag = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), new Vector2(0.0f, 0.0f));
        }

    }

    /// <summary>
    /// Destroys a sprite that this row made, with its texture.
    /// </summary>
    void Free(Sprite sprite)
    {
        if (sprite)
        {
            Destroy(sprite.texture);
            Destroy(sprite);
        }
    }
}
