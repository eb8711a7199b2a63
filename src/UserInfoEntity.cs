/*
 * Holds a serializable list of player entries; Sort orders them by Level and assigns ranks.
 */
using System.Collections.Generic;
using System.Linq;

[System.Serializable]
public class UserInfoEntity
{
    public List<Param> Params;

    public UserInfoEntity()
    {
        Params = new List<Param>();
    }

    public void Sort()
    {
        // OrderByDescending is stable, so equal levels keep their prior order yet get distinct
        // one-based ranks: levels 7, 9, 9 become 9, 9, 7, ranked 1, 2, 3. ToList makes a new list,
        // so references to the old one stay unsorted.
        Params = Params.OrderByDescending(o => o.Level).ToList();
        for (var i = 0; i < Params.Count; i++)
        {
            Params[i].Rank = i + 1;
        }
    }

    [System.Serializable]
    public class Param
    {
        public string Name;
        public string UserId;
        public string Id_Facebook;
        public string UrlAvatar;
        public string Country;

        public int Vip_Tier;
        public int Rank;
        public int Level;
        public int Star;
        public int Endless_Point;

        public bool IsMe;
    }
}
