/*
 * Adds no members of its own and only derives from IHUD.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomBar : IHUD
{
}
