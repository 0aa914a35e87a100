using Com.Google.Android.Gms.Common.Api;
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// An empty interface, used for missing class resolution.
    /// </summary>
    public interface PendingResult<R> where R : Result
    {
        
    }
}
