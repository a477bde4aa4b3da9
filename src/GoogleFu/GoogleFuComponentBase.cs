/*
 * Base component whose virtual row-adding and clearing methods do nothing unless a subclass
 * overrides them.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GoogleFu
{  
    public class GoogleFuComponentBase : MonoBehaviour
    {
        public virtual void AddRowGeneric(List<string> input)
        {
        }
        
        public virtual void Clear()
        {
        }
    }
}
