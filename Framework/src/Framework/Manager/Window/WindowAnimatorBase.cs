/*
 * Runs no animation and invokes the completion callback at once; overrides must still invoke it,
 * because closing deactivates the window only from that callback.
 */
using UnityEngine;
using Framework.Core;

namespace Framework.Manager.Window
{
    public class WindowAnimatorBase : MonoBehaviour
    {
		public virtual void PlayAniOpen (EventHandlerParam_Empty OnCompleteAni)
		{
			OnCompleteAni();
		}

		public virtual void PlayAniClose (EventHandlerParam_Empty OnCompleteAni)
		{
			OnCompleteAni();
		}
	}
}
