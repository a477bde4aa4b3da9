/*
 * A BonusBox subtype that adds nothing; all its behaviour comes from BonusBox.
 */
using UnityEngine;

public class EMPBonusBox : BonusBox
{
}
