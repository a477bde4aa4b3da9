// Stand-in for the GoogleFu plugin's sample items row, which Item.CarriedItem names; nothing reads its members.
namespace GoogleFuSample
{
    public class ItemsRow
    {
    }
}
