/*
 * Component that attaches one CharacterStatsRow record to a game object.
 */
using UnityEngine;

namespace GoogleFuSample
{
    public class Monster : MonoBehaviour
    {
        public CharacterStatsRow MonsterStats;
    }
}
