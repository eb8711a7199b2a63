/*
 * Item subclass adding no members; it acts exactly like ItemObject.
 */
using UnityEngine;

public class RegenItem : ItemObject
{
}
