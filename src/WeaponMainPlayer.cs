/*
 * Declares WeaponMainPlayer as a MainPart subtype that adds no members of its own.
 */
using UnityEngine;

public class WeaponMainPlayer : MainPart
{
}
