// Stand-in for UnityEngine's AsyncOperation: every operation here is already done.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public float progress
        {
            get { return 1f; }
        }
    }
}
