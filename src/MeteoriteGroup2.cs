/*
 * Spawns waves of meteorites from a pool in rows above the player's top border, then destroys the
 * spawner. Each row spans twice the border width, starting a third of that span left of the left
 * border. The group's transform is placed at the origin and tilted 35 degrees, mirrored when
 * IsFlipHorizontal is set, so rows lie along a tilted line. Each meteorite is reparented to the
 * group's parent before the group is destroyed.
 */
using UnityEngine;

/// <summary>
/// The first three values index MeteoriteOjs directly.
/// </summary>
public enum MateoriteGroupType
{
    BROWN = 0,

    SMALL = 1,

    PURPLE = 2,

    MIX,

    NONE
}

public class MeteoriteGroup2 : IngameObject
{
    public GameObject[] MeteoriteOjs;
    public int NumWave;
    public bool IsFlipHorizontal;
    
    public MateoriteGroupType Type;

    public int Level;

    public void SpawnMeteorite()
    {
        float top = PlayController.Player.MainFighter.PlayerMoving.Borders.MaxY;

        float left = PlayController.Player.MainFighter.PlayerMoving.Borders.MinX;

        float width = PlayController.Player.MainFighter.PlayerMoving.Borders.MaxX - PlayController.Player.MainFighter.PlayerMoving.Borders.MinX;

        width *= 2;
        // Example: borders from -3 to 3 give a width of 12 and a left edge of -7, so a row spans
        // -7 to 5.
        left -= width / 3;

        float waveDistance = 1.5f;

        float y = top + 2;

        
        for (int j = 0; j < NumWave; j++)
        {
            int meteoriteCount = Random.Range(5, 10);

            // SMALL is turned into MIX here, before the type checks below.
            if(Type == MateoriteGroupType.SMALL)
            {
                Type = MateoriteGroupType.MIX;
            }

            if (Type == MateoriteGroupType.BROWN)
            {
                meteoriteCount = Random.Range(4, 7);
            }
            else if (Type == MateoriteGroupType.SMALL)
            {
                meteoriteCount = Random.Range(9, 14);
                waveDistance = 1;
            }

            // The base count is raised by 70 percent and truncated, so 9 becomes 15.
            meteoriteCount = (int)(meteoriteCount * 1.7f);
            
            for(int i = 0; i < meteoriteCount; i++)
            {
                GameObject prefab;

                if (Type == MateoriteGroupType.MIX)
                {
                    prefab = MeteoriteOjs[Random.Range(0, 3)];
                }
                else
                {
                    prefab = MeteoriteOjs[(int)Type];

                    // One in four meteorites of a single-type group is swapped for a random one of
                    // the three prefabs.
                    if (Random.Range(0, 4) == 0)
                    {
                        prefab = MeteoriteOjs[Random.Range(0, 3)];
                    }
                }

                Meteorite meteorite = IxraTixPool.Spawn(prefab, transform).GetComponent<Meteorite>();

                // The group is reset to the origin with the tilt before each placement, so
                // localPosition below is measured in that tilted frame.
                transform.position = Vector3.zero;
                
                transform.eulerAngles = new Vector3(0, 0, 35 * (IsFlipHorizontal ? -1 : 1));
                meteorite.SetLevel(Level);


                // Each meteorite gets its own slot of width divided by count, plus a random offset
                // within that slot.
                meteorite.transform.localPosition = new Vector3(left + i * width / meteoriteCount + Random.Range(0, width / meteoriteCount), y, 0);
                meteorite.transform.eulerAngles = Vector3.zero;

                meteorite.Body.transform.localScale = new Vector2(Random.Range(0.9f, 1.0f) * (Random.Range(0,2) == 1 ? -1 : 1), Random.Range(0.9f, 1.0f));

                // Reparenting keeps the world position, and the meteorite is no longer a child
                // when the group is destroyed at the end.
                meteorite.transform.SetParent(transform.parent);
                meteorite.transform.eulerAngles = new Vector3(0, 0, 35 * (IsFlipHorizontal ? -1 : 1));

                meteorite.BulletSpeed = meteorite.MeteoriteInfo.Speed + Random.Range(-0.4f, 1.5f);
            }

            // The next row is placed higher by waveDistance plus a random 0.3–1.2.
            y += waveDistance + Random.Range(0.3f, 1.2f);
        }

        Destroy(gameObject);
    }

}
