// Stand-in for DOTween (DG.Tweening), not the library itself: only the members the game calls.
// A tween moves one coordinate of a Transform to its target over the duration as frames pass.
using System;
using UnityEngine;

namespace DG.Tweening {
	public delegate void TweenCallback();

	public class Tween {
		internal bool unscaled;

		/// <summary>With true the tween runs on unscaled time, so it moves while time is stopped.</summary>
		public Tween SetUpdate(bool isIndependentUpdate) {
			unscaled = isIndependentUpdate;
			return this;
		}

		internal Tween Run(float duration, Func<bool> alive, Action<float> step) {
			float elapsed = 0;
			Engine.Tick(() => {
				if (!alive()) return true;
				elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
				step(duration > 0 ? Math.Min(1, elapsed / duration) : 1);
				return elapsed >= duration;
			});
			return this;
		}
	}

	public static class ShortcutExtensions {
		public static Tween DOMoveX(this Transform target, float endValue, float duration) { return Move(target, false, true, endValue, duration); }
		public static Tween DOMoveY(this Transform target, float endValue, float duration) { return Move(target, false, false, endValue, duration); }
		public static Tween DOLocalMoveX(this Transform target, float endValue, float duration) { return Move(target, true, true, endValue, duration); }
		public static Tween DOLocalMoveY(this Transform target, float endValue, float duration) { return Move(target, true, false, endValue, duration); }

		static Tween Move(Transform target, bool local, bool x, float endValue, float duration) {
			Vector3 from = local ? target.localPosition : target.position;
			return new Tween().Run(duration, () => target != null, f => {
				Vector3 p = local ? target.localPosition : target.position;
				if (x) p.x = from.x + (endValue - from.x) * f;
				else p.y = from.y + (endValue - from.y) * f;
				if (local) target.localPosition = p;
				else target.position = p;
			});
		}
	}

	public static class DOVirtual {
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true) {
			return new Tween { unscaled = ignoreTimeScale }.Run(delay, () => true, f => { if (f >= 1) callback(); });
		}
	}
}
