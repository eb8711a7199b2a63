/*
 * Declares the MyConst class, which has no members.
 */
using UnityEngine;

public class MyConst
{
}
