/*
 * Helpers for the object's legacy Animation.
 */
using UnityEngine;

namespace com.draritec.lib.components
{
	public class AnimationHelper : MonoBehaviour
	{
		/// <summary>
		/// Shows frame of the default clip and holds it there.
		/// </summary>
		public void GotoAndStop(int frame)
		{
			Animation anim = GetComponent<Animation>();
			AnimationState state = anim[anim.clip.name];
			anim.Play(anim.clip.name);
			state.time = frame / anim.clip.frameRate;
			anim.Sample();
			state.speed = 0;
		}
	}
}
