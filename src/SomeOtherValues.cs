/*
 * Component holding two public integers, integer and score, set from the Inspector.
 */
using UnityEngine;

public class SomeOtherValues : MonoBehaviour {
	public int integer;
	public int score;
}
