/*
 * A plain class with no members, not a component.
 */
using UnityEngine;

public class StoreBinding {
}
