/*
 * Fires a centered row of bullets from a gun, lifting the middle bullets into an arch.
 */
using UnityEngine;

public class StraightShooting : CharacterShooting
{
    protected override void MakeAShot(Transform gun, int indexGun)
    {
        base.MakeAShot(gun, indexGun);
        int amount = GetBulletAmount();

        float space = 0.23f;
        float allSpace = 1.5f;
        // Caps the row at 1.5 units. For example, 8 bullets × 0.23 = 1.84, so the spacing shrinks
        // to 1.5 / 8 = 0.1875.
        if (space * amount > allSpace)
        {
            space = allSpace / amount;
        }
        // Centers the row on the gun. With 3 bullets at 0.23 spacing, x runs -0.23, 0, 0.23.
        float startX = -(amount - 1) * space / 2;

        for (int i = 0; i < amount; i++)
        {
            float offsetX = space * i;
            Vector3 pos = new Vector3(startX + offsetX, 0);
            pos = gun.position + pos;

            if (amount > 1)
            {
                // Maps each index onto 0 to 180 degrees, so both ends get zero lift and the middle
                // rises up to 0.6. With 3 bullets, the center is lifted by the full 0.6.
                float angle = 180 * ((float)i / (amount - 1)) * Mathf.Deg2Rad;
                float y = Mathf.Sin(angle);

                pos += new Vector3(0, y * 0.6f, 0);
            }

            CreateBullet(this.BulletPrefab, pos, Vector3.zero);
        }
    }
}
