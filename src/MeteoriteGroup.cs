/*
 * Spawns NumWave rows of pooled meteorites above the player's top movement border, each row spread
 * across the border's width, then destroys this object.
 */
using UnityEngine;

public class MeteoriteGroup : IngameObject
{
    public GameObject[] MeteoriteOjs;
    public int NumWave;
    public MateoriteGroupType Type;
    public int Level;
    void Start()
    {

    }

    public void SpawnMeteorite()
    {
        float maxY = PlayController.Player.MainFighter.PlayerMoving.Borders.MaxY;
        float minX = PlayController.Player.MainFighter.PlayerMoving.Borders.MinX;
        float width = PlayController.Player.MainFighter.PlayerMoving.Borders.MaxX - PlayController.Player.MainFighter.PlayerMoving.Borders.MinX;
        float waveTime = 1.5f;
        float posY = maxY + 2;

        for (int i = 0; i < NumWave; i++)
        {
            // Int ranges exclude the top value: 5 to 9 meteorites a row by default, 4 to 6 for
            // BROWN, and 9 to 13 for SMALL, which also uses a base row gap of 1 instead of 1.5.
            int numOfMeteorite = Random.Range(5, 10);
            if (Type == MateoriteGroupType.BROWN)
            {
                numOfMeteorite = Random.Range(4, 7);
            }
            else if (Type == MateoriteGroupType.SMALL)
            {
                numOfMeteorite = Random.Range(9, 14);
                waveTime = 1f;
            }
            for (int j = 0; j < numOfMeteorite; j++)
            {
                GameObject ojToSpawn;
                if (Type == MateoriteGroupType.MIX)
                {
                    ojToSpawn = MeteoriteOjs[Random.Range(0, 3)];
                }
                else
                {
                    // The type's enum value indexes MeteoriteOjs, and one time in four a random
                    // prefab from the first three replaces it.
                    ojToSpawn = MeteoriteOjs[(int)Type];
                    if (Random.Range(0, 4) == 0)
                    {
                        ojToSpawn = MeteoriteOjs[Random.Range(0, 3)];
                    }
                }
                //create
                Meteorite meteorite = IxraTixPool.Spawn(ojToSpawn, transform.parent).GetComponent<Meteorite>();
                meteorite.SetLevel(Level);
                // The width is cut into equal slots, and each meteorite lands at a random point in
                // its own slot. With width 10, 5 meteorites and j 2, that is minX + 4 plus 0 to 2.
                meteorite.transform.position = new Vector3(minX + j * width / numOfMeteorite + Random.Range(0, width / numOfMeteorite), posY, 0);
                meteorite.Body.transform.eulerAngles = new Vector3(0, 0, Random.Range(-5, 5));
                meteorite.Body.transform.localScale = new Vector2(Random.Range(.9f, 1) * (Random.Range(0, 2) == 1 ? -1 : 1), Random.Range(.9f, 1));
            }
            // Each later row starts higher by the gap plus 0.3 to 1.2 units, so it reaches the
            // screen later.
            posY += waveTime + Random.Range(.3f, 1.2f);
        }

        Destroy(gameObject);
    }
}
