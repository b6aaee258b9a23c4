/*
 * A service singleton that holds only an empty nested Entry class.
 */
using UnityEngine;


namespace Sydelio.Common
{
    public class PoolStats : Service<PoolStats>
    {
        public class Entry
        {
        }
    }
}
