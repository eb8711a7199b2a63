/*
 * Talks to the game server over HTTP through coroutines and works out the player's country. Start
 * runs an IP lookup only while the saved country code is empty, and the reply's countryCode is
 * written into the player profile. GetUserCountry reads that saved code back, or falls back to a
 * code derived from the system language. UpdateInfo turns a profile object into data[...] form
 * fields through AddFieldObject and posts them. GetRankTable posts a limit and an optional
 * country, then hands the parsed table to a callback. Every request runs as a coroutine on this
 * component, so the component must be active for calls to proceed.
 */
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;

public class APIHelper : BaseController
{
     /// <summary>
     /// Read once when the class is initialized. The URLs below are concatenated from it at that
     /// moment, so reassigning GameServer later leaves them pointing at the old host.
     /// </summary>
     public static string GameServer = System.Environment.GetEnvironmentVariable("GAME_SERVER") ?? "http://127.0.0.1:5380";
     /// <summary>
     /// Contains a {0} placeholder to be filled with string.Format.
     /// </summary>
     public static string FlagAPI = GameServer + "/flags/{0}.png";
     public static string IpLookup = GameServer + "/json/";
     public static string RankTableAPI = GameServer + "/getRankTable.php";
     public static string UpdateInfoAPI = GameServer + "/updateInfo.php";
    
    /// <summary>
    /// Maps a system language to a two-letter country code. Several languages share a code, and any
    /// language absent here resolves through the fallback in ToCountryCode.
    /// </summary>
    private static readonly Dictionary<SystemLanguage, string> COUTRY_CODES = new Dictionary<SystemLanguage, string>
    {
        {SystemLanguage.Afrikaans, "ZA"},
        {SystemLanguage.Arabic, "SA"},
        {SystemLanguage.Basque, "US"},
        {SystemLanguage.Belarusian, "BY"},
        {SystemLanguage.Bulgarian, "BG"},
        {SystemLanguage.Catalan, "ES"},
        {SystemLanguage.Chinese, "CN"},
        {SystemLanguage.Czech, "CZ"},
        {SystemLanguage.Danish, "DK"},
        {SystemLanguage.Dutch, "BE"},
        {SystemLanguage.English, "US"},
        {SystemLanguage.Estonian, "EE"},
        {SystemLanguage.Faroese, "FO"},
        {SystemLanguage.Finnish, "FI"},
        {SystemLanguage.French, "FR"},
        {SystemLanguage.German, "DE"},
        {SystemLanguage.Greek, "GR"},
        {SystemLanguage.Hebrew, "IL"},
        {SystemLanguage.Icelandic, "IS"},
        {SystemLanguage.Indonesian, "ID"},
        {SystemLanguage.Italian, "IT"},
        {SystemLanguage.Japanese, "JP"},
        {SystemLanguage.Korean, "KR"},
        {SystemLanguage.Latvian, "LV"},
        {SystemLanguage.Lithuanian, "LT"},
        {SystemLanguage.Norwegian, "NO"},
        {SystemLanguage.Polish, "PL"},
        {SystemLanguage.Portuguese, "PT"},
        {SystemLanguage.Romanian, "RO"},
        {SystemLanguage.Russian, "RU"},
        {SystemLanguage.SerboCroatian, "RS"},
        {SystemLanguage.Slovak, "SK"},
        {SystemLanguage.Slovenian, "SI"},
        {SystemLanguage.Spanish, "ES"},
        {SystemLanguage.Swedish, "SE"},
        {SystemLanguage.Thai, "TH"},
        {SystemLanguage.Turkish, "TR"},
        {SystemLanguage.Ukrainian, "UA"},
        {SystemLanguage.Vietnamese, "VN"},
        {SystemLanguage.ChineseSimplified, "CN"},
        {SystemLanguage.ChineseTraditional, "CN"},
        {SystemLanguage.Unknown, "US"},
        {SystemLanguage.Hungarian, "HU"},
    };
    
    
    private void Start()
    {
        if (Preference.Instance.DataGame.PlayerProfile.CurrentCountryCode.Equals(string.Empty))
        {
            StartCoroutine(_RequestIpLookUp());
        }
    }
    
    public void UpdateMyInfo()
    {
        UpdateInfo(GameController.FacebookHelper.UpdateAndGetMyInfo());
    }

    public void UpdateInfo(UserInfoEntity.Param info)
    {
  
        StartCoroutine(_UpdateInfo(info));
    }

    public void GetRankTable(int limit, string country, System.Action<UserInfoEntity> callBack)
    {
        StartCoroutine(_getRankTable(limit, country, callBack));
    }

    IEnumerator _getRankTable(int limit, string country, System.Action<UserInfoEntity> callBack)
    {
        WWWForm form = new WWWForm();
        form.AddField("data[limit]", limit);

        // An empty country sends no country field, so the server gets only the limit.
        if (country != string.Empty)
        {
            form.AddField("data[country]", country);
        }
        
        UnityWebRequest download =   UnityWebRequest.Post(RankTableAPI, form);
        
        
        yield return download.SendWebRequest();
        // On a network or HTTP error the callback still runs, with null, so callers must handle a
        // null table.
        if (download.isNetworkError || download.isHttpError)
        { 
            callBack.Invoke(null);
        }
        else
        {
            try
            {
                JSONNode json = JSON.Parse(download.downloadHandler.text);
                // Copies the reply's data node under the key Params so the deserializer finds the
                // rows under that name. The data key itself stays in the JSON.
                json["Params"] = json["data"];
                
                UserInfoEntity table = JsonConvert.DeserializeObject<UserInfoEntity>(json.ToString());
                
                
                // A null deserialization result invokes no callback at all.
                if (table != null)
                {
                    callBack.Invoke(table);
                }
                
            }
            catch (System.Exception e)
            {
                // A parse failure is logged and rethrown inside the coroutine, so the callback
                // does not run.
                System.Console.WriteLine(e);
                throw;
            }
        }
    }
    
    IEnumerator _UpdateInfo(UserInfoEntity.Param info)
    {
        WWWForm form = new WWWForm();
        
        AddFieldObject(form, info);
        
        UnityWebRequest download =   UnityWebRequest.Post(UpdateInfoAPI, form);
        
        
        yield return download.SendWebRequest();
        if (download.isNetworkError || download.isHttpError)
        { 
        }
    }

    /// <summary>
    /// Adds one form field per public field of source, named data[lowercased field name]. For
    /// example, an int field Level holding 7 is sent as data[level]=7, and a true bool is sent as
    /// 1. Any other field must hold a string or null, since the value is cast to string and null
    /// becomes an empty string.
    /// </summary>
    public void AddFieldObject(WWWForm form, object source)
    {
        foreach (FieldInfo field in source.GetType().GetFields())
        {
            object value = field.GetValue(source);
            
            if (value is int)
            {
                form.AddField("data[" + field.Name.ToLower() + "]", (int)value);
            } 
            else if (value is bool)
            {
                form.AddField("data[" + field.Name.ToLower() + "]", (bool)value ? 1 : 0);
            }
            else
            {
                form.AddField("data[" + field.Name.ToLower() + "]", value != null ? (string)value : string.Empty);   
            }
        }
    }
    
    public static string ToCountryCode(SystemLanguage language)
    {
        string result;
        
        // Any language absent from the table falls back to English's entry, US.
        if (COUTRY_CODES.TryGetValue(language, out result))
        {
            return result;
        }
        return COUTRY_CODES[SystemLanguage.English];
    }

    public string GetUserCountry()
    {
        if (!Preference.Instance.DataGame.PlayerProfile.CurrentCountryCode.Equals(string.Empty))
        {
            return Preference.Instance.DataGame.PlayerProfile.CurrentCountryCode.ToLower();
        }
        // With no saved code, SystemLanguage.Dutch, for example, yields BE, which is returned as
        // be.
        return ToCountryCode(Application.systemLanguage).ToLower();
    }
    
    IEnumerator _RequestIpLookUp()
    {
        WWWForm form = new WWWForm();
        
        UnityWebRequest download =   UnityWebRequest.Post(IpLookup, form);
        
        
        yield return download.SendWebRequest();
        if (download.isNetworkError || download.isHttpError)
        { 
            
        }
        else
        {
            
            // An error response skips the write entirely, leaving the saved code unchanged.
            JSONNode json = JSON.Parse(download.downloadHandler.text);

            // A reply without a code (a failed lookup) leaves it empty, so the next start asks again.
            Preference.Instance.DataGame.PlayerProfile.CurrentCountryCode = (string)json["countryCode"] ?? string.Empty;
            
        }
    }
}
