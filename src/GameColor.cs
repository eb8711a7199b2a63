/*
 * Holds four shared colors, each at alpha 0.5, and an array of them in that order, so callers can
 * pick one by index 0 to 3.
 */
using UnityEngine;

public class GameColor
{
    public static Color POWER_CORE_1 = new Color(25f / 255, 225f / 255f, 55f / 255f, 0.5f);
    public static Color POWER_CORE_2 = new Color(220f / 255f, 25f / 255f, 0.32142857f, 0.5f);
    public static Color POWER_CORE_3 = new Color(226f / 255f, 208f / 255f, 8f / 255f, 0.5f);
    public static Color POWER_CORE_4 = new Color(0f / 255f, 227f / 255f, 232f / 255f, 0.5f);

    public static Color[] POWER_CORE = new Color[] { POWER_CORE_1, POWER_CORE_2, POWER_CORE_3, POWER_CORE_4 };
}
