/*
 * Component that attaches one ItemsRow record to a game object.
 */
using UnityEngine;

namespace GoogleFuSample
{
    public class Item : MonoBehaviour
    {
        public ItemsRow CarriedItem;
    }
}
