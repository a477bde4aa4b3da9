// Stand-in for the GoogleFu plugin's sample character stats row, which Monster.MonsterStats names; nothing reads its members.
namespace GoogleFuSample
{
    public class CharacterStatsRow
    {
    }
}
