/*
 * Tweens a GameObject's local position, Euler rotation or scale, a tk2d sprite's scale, a counted
 * number on a text mesh, or the alpha of sprites and text, over a set number of seconds. Each
 * public entry point builds an iterator and passes it to Coroutine.Create with a newly added
 * component of its own class as the owner. Coroutine.Create registers the pair with
 * DalrilinCoroutine, which steps it once per frame. Most entry points first destroy any component
 * of the same class already on the object, so an earlier routine stops when its owner goes. Most
 * iterators share one shape: set the start value, yield one frame, write a value derived from
 * elapsed time each frame, then snap to the target.
 */
using UnityEngine;
using System.Collections;

public class MoveCoroutine : MonoBehaviour {
	/// <summary>
	/// Starts from the object's current local position and leaves the work to the overload below.
	/// </summary>
	public static Coroutine Move(GameObject gameObject, Vector3 to, float time = 1, bool keepZ = true) {
		return Move(gameObject, gameObject.transform.localPosition, to, time, keepZ);
	}
	public static Coroutine Move(GameObject gameObject, Vector3 from, Vector3 to, float time = 1, bool keepZ = true) {
		// With keepZ, both ends take the current local z, so only x and y move; e.g. an object at
		// z 5 sent to (4,2,0) ends at (4,2,5).
		if (keepZ) {
			from.z = gameObject.transform.localPosition.z;
			to.z   = gameObject.transform.localPosition.z;
		}
		// A routine is stepped only while its owner lives, so removing the old MoveCoroutine makes
		// a new move replace one still running instead of competing with it.
		Destroy(gameObject.GetComponent<MoveCoroutine>());
		return Coroutine.Create(gameObject.AddComponent<MoveCoroutine>(),
				CoroutineMove(gameObject, from, to, time));
	}
	public static Coroutine Accelerate(GameObject gameObject, Vector3 to, float time = 0.5f, bool keepZ = true) {
		return Accelerate(gameObject, gameObject.transform.localPosition, to, time, keepZ);
	}
	public static Coroutine Accelerate(GameObject gameObject, Vector3 from, Vector3 to, float time = 0.5f, bool keepZ = true) {
		if (keepZ) {
			from.z = gameObject.transform.localPosition.z;
			to.z   = gameObject.transform.localPosition.z;
		}
		Destroy(gameObject.GetComponent<MoveCoroutine>());
		return Coroutine.Create(gameObject.AddComponent<MoveCoroutine>(),
				CoroutineAccelerate(gameObject, from, to, time));
	}
	public static Coroutine Decelerate(GameObject gameObject, Vector3 to, float time = 0.5f, bool keepZ = true) {
		return Decelerate(gameObject, gameObject.transform.localPosition, to, time, keepZ);
	}
	public static Coroutine Decelerate(GameObject gameObject, Vector3 from, Vector3 to, float time = 0.5f, bool keepZ = true) {
		if (keepZ) {
			from.z = gameObject.transform.localPosition.z;
			to.z   = gameObject.transform.localPosition.z;
		}
		Destroy(gameObject.GetComponent<MoveCoroutine>());
		return Coroutine.Create(gameObject.AddComponent<MoveCoroutine>(),
				CoroutineDecelerate(gameObject, from, to, time));
	}
	public static Coroutine Swift(GameObject gameObject, Vector3 to, float time = 0.5f, bool keepZ = true) {
		return Swift(gameObject, gameObject.transform.localPosition, to, time, keepZ);
	}
	public static Coroutine Swift(GameObject gameObject, Vector3 from, Vector3 to, float time = 3, bool keepZ = true) {
		if (keepZ) {
			from.z = gameObject.transform.localPosition.z;
			to.z   = gameObject.transform.localPosition.z;
		}
		Destroy(gameObject.GetComponent<MoveCoroutine>());
		return Coroutine.Create(gameObject.AddComponent<MoveCoroutine>(),
				CoroutineSwift(gameObject, from, to, time));
	}
	/// <summary>
	/// Linear tween: the fraction t / time rises from one frame's deltaTime toward 1 and drives
	/// Vector3.Lerp from the fixed start.
	/// </summary>
	static IEnumerator CoroutineMove(GameObject gameObject, Vector3 from, Vector3 to, float time) {
		gameObject.transform.localPosition = from;
		// The start value shows for one frame; elapsed time then begins at that frame's deltaTime,
		// so the first moving frame is already one step in.
		yield return null;
		float t = Time.deltaTime;
		// The last frame in the loop has t just below time; the line after the loop snaps to the
		// exact target, so a long final frame or float drift never leaves the object short of it.
		while (t < time) {
			gameObject.transform.localPosition = Vector3.Lerp(from, to, t / time);
			yield return null;
			t += Time.deltaTime;
		}
		gameObject.transform.localPosition = to;
	}
	static IEnumerator CoroutineAccelerate(GameObject gameObject, Vector3 from, Vector3 to, float time) {
		// Constant acceleration chosen so that a·time²/2 covers to - from; e.g. from 0 to 10 over
		// 2 s gives a = 10 / 2 = 5, and at t = 1 the position is 5·1/2 = 2.5, a quarter of the
		// way.
		Vector3 a = (to - from) / (time * time / 2);
		gameObject.transform.localPosition = from;
		yield return null;
		float t = Time.deltaTime;
		while (t < time) {
			// Position grows with t squared, so the motion starts from rest and is fastest just
			// before the snap to to.
			gameObject.transform.localPosition = from + a * t * t / 2;
			yield return null;
			t += Time.deltaTime;
		}
		gameObject.transform.localPosition = to;
	}
	static IEnumerator CoroutineDecelerate(GameObject gameObject, Vector3 from, Vector3 to, float time) {
		// Starts at speed v0 = a·time and brakes at a, so speed v0 - a·t reaches zero at t = time;
		// with 0 to 10 over 2 s, a = 5 and v0 = 10, and at t = 1 the position is 10 - 2.5 = 7.5,
		// three quarters of the way.
		Vector3 a  = (to - from) / (time * time / 2);
		Vector3 v0 = a * time;
		gameObject.transform.localPosition = from;
		yield return null;
		float t = Time.deltaTime;
		while (t < time) {
			// At t = time this gives a·time² - a·time²/2 = a·time²/2, which is exactly to - from,
			// so the motion eases out into the target.
			gameObject.transform.localPosition = from + v0 * t - a * t * t / 2;
			yield return null;
			t += Time.deltaTime;
		}
		gameObject.transform.localPosition = to;
	}
	static IEnumerator CoroutineSwift(GameObject gameObject, Vector3 from, Vector3 to, float time) {
		gameObject.transform.localPosition = from;
		yield return null;
		float t = Time.deltaTime;
		while (t < time) {
			// Each frame closes the fraction t / time of the gap left from the current position,
			// not from the start, so most of the distance goes early and the object slows near to;
			// with time 3 and 0.1 s frames the first steps close about 3%, 7% and 10% of what
			// remains, and the path depends on frame rate.
			gameObject.transform.localPosition = Vector3.Lerp(gameObject.transform.localPosition, to, t / time);
			yield return null;
			t += Time.deltaTime;
		}
		gameObject.transform.localPosition = to;
	}
}

/// <summary>
/// These entry points add a RotateCoroutine without removing an earlier one, so rotations started
/// on one object before another ends are both stepped.
/// </summary>
public class RotateCoroutine : MonoBehaviour {
	public static Coroutine Rotate(GameObject gameObject, Vector3 to, float time = 1) {
		// The start comes from localRotation's Euler angles, which Unity reports in the 0 to 360
		// range.
		return Rotate(gameObject, gameObject.transform.localRotation.eulerAngles, to, time);
	}
	public static Coroutine Rotate(GameObject gameObject, Vector3 from, Vector3 to, float time = 1) {
		return Coroutine.Create(gameObject.AddComponent<RotateCoroutine>(),
				CoroutineRotate(gameObject, from, to, time));
	}
	public static Coroutine Decelerate(GameObject gameObject, Vector3 to, float time = 1) {
		return Decelerate(gameObject, gameObject.transform.localRotation.eulerAngles, to, time);
	}
	public static Coroutine Decelerate(GameObject gameObject, Vector3 from, Vector3 to, float time = 1) {
		return Coroutine.Create(gameObject.AddComponent<RotateCoroutine>(),
				CoroutineDecelerate(gameObject, from, to, time));
	}
	static IEnumerator CoroutineRotate(GameObject gameObject, Vector3 from, Vector3 to, float time) {
		gameObject.transform.localEulerAngles = from;
		yield return null;
		float t = Time.deltaTime;
		while (t < time) {
			// Angles are lerped per component, not along the shortest turn: y from 350 to 10
			// passes through 180, a 340-degree sweep.
			gameObject.transform.localEulerAngles = Vector3.Lerp(from, to, t / time);
			yield return null;
			t += Time.deltaTime;
		}
		gameObject.transform.localEulerAngles = to;
	}
	static IEnumerator CoroutineDecelerate(GameObject gameObject, Vector3 from, Vector3 to, float time) {
		Vector3 a  = (to - from) / (time * time / 2);
		Vector3 v0 = a * time;
		gameObject.transform.localEulerAngles = from;
		yield return null;
		float t = Time.deltaTime;
		while (t < time) {
			// Same ease-out formula as MoveCoroutine.CoroutineDecelerate, applied to Euler angles,
			// so it shares the per-component sweep of CoroutineRotate.
			gameObject.transform.localEulerAngles = from + v0 * t - a * t * t / 2;
			yield return null;
			t += Time.deltaTime;
		}
		gameObject.transform.localEulerAngles = to;
	}
}

public class Scale2DCoroutine : MonoBehaviour {
	public static Coroutine Scale(tk2dBaseSprite baseSprite, Vector2 from, Vector2 to, float time) {
		Destroy(baseSprite.GetComponent<Scale2DCoroutine>());
		return Coroutine.Create(baseSprite.AddComponent<Scale2DCoroutine>(),
				CoroutineScale(baseSprite, from, to, time));
	}
	public static Coroutine Accelerate(tk2dBaseSprite baseSprite, Vector2 from, Vector2 to, float time) {
		Destroy(baseSprite.GetComponent<Scale2DCoroutine>());
		return Coroutine.Create(baseSprite.AddComponent<Scale2DCoroutine>(),
				CoroutineAccelerate(baseSprite, from, to, time));
	}
	public static Coroutine Decelerate(tk2dBaseSprite baseSprite, Vector2 from, Vector2 to, float time) {
		Destroy(baseSprite.GetComponent<Scale2DCoroutine>());
		return Coroutine.Create(baseSprite.AddComponent<Scale2DCoroutine>(),
				CoroutineDecelerate(baseSprite, from, to, time));
	}
	static IEnumerator CoroutineScale(tk2dBaseSprite baseSprite, Vector2 from, Vector2 to, float time) {
		baseSprite.scale = from;
		yield return null;
		float t = Time.deltaTime;
		while (t < time) {
			baseSprite.scale = Vector2.Lerp(from, to, t / time);
			yield return null;
			t += Time.deltaTime;
		}
		baseSprite.scale = to;
	}
	static IEnumerator CoroutineAccelerate(tk2dBaseSprite baseSprite, Vector2 from, Vector2 to, float time) {
		Vector2 a = (to - from) / (time * time / 2);
		baseSprite.scale = from;
		yield return null;
		float t = Time.deltaTime;
		while (t < time) {
			baseSprite.scale = from + a * t * t / 2;
			yield return null;
			t += Time.deltaTime;
		}
		baseSprite.scale = to;
	}
	static IEnumerator CoroutineDecelerate(tk2dBaseSprite baseSprite, Vector2 from, Vector2 to, float time) {
		Vector2 a  = (to - from) / (time * time / 2);
		Vector2 v0 = a * time;
		baseSprite.scale = from;
		yield return null;
		float t = Time.deltaTime;
		while (t < time) {
			baseSprite.scale = from + v0 * t - a * t * t / 2;
			yield return null;
			t += Time.deltaTime;
		}
		baseSprite.scale = to;
	}
}

public class ScaleCoroutine : MonoBehaviour {
	public static Coroutine Scale(GameObject gameObject, Vector3 from, Vector3 to, float time) {
		Destroy(gameObject.GetComponent<ScaleCoroutine>());
		return Coroutine.Create(gameObject.AddComponent<ScaleCoroutine>(),
				CoroutineScale(gameObject, from, to, time));
	}
	public static Coroutine Accelerate(GameObject gameObject, Vector3 from, Vector3 to, float time) {
		Destroy(gameObject.GetComponent<ScaleCoroutine>());
		return Coroutine.Create(gameObject.AddComponent<ScaleCoroutine>(),
				CoroutineAccelerate(gameObject, from, to, time));
	}
	public static Coroutine Decelerate(GameObject gameObject, Vector3 from, Vector3 to, float time) {
		Destroy(gameObject.GetComponent<ScaleCoroutine>());
		return Coroutine.Create(gameObject.AddComponent<ScaleCoroutine>(),
				CoroutineDecelerate(gameObject, from, to, time));
	}
	static IEnumerator CoroutineScale(GameObject gameObject, Vector3 from, Vector3 to, float time) {
		gameObject.transform.localScale = from;
		yield return null;
		float t = Time.deltaTime;
		while (t < time) {
			gameObject.transform.localScale = Vector3.Lerp(from, to, t / time);
			yield return null;
			t += Time.deltaTime;
		}
		gameObject.transform.localScale = to;
	}
	static IEnumerator CoroutineAccelerate(GameObject gameObject, Vector3 from, Vector3 to, float time) {
		Vector3 a = (to - from) / (time * time / 2);
		gameObject.transform.localScale = from;
		yield return null;
		float t = Time.deltaTime;
		while (t < time) {
			gameObject.transform.localScale = from + a * t * t / 2;
			yield return null;
			t += Time.deltaTime;
		}
		gameObject.transform.localScale = to;
	}
	static IEnumerator CoroutineDecelerate(GameObject gameObject, Vector3 from, Vector3 to, float time) {
		Vector3 a  = (to - from) / (time * time / 2);
		Vector3 v0 = a * time;
		gameObject.transform.localScale = from;
		yield return null;
		float t = Time.deltaTime;
		while (t < time) {
			gameObject.transform.localScale = from + v0 * t - a * t * t / 2;
			yield return null;
			t += Time.deltaTime;
		}
		gameObject.transform.localScale = to;
	}
}

public class TextCoroutine : MonoBehaviour {
    public static Coroutine Count(tk2dTextMesh textMesh, string format, int from, int to, float time) {
        Destroy(textMesh.GetComponent<TextCoroutine>());
        // A non-positive time shows the final number at once, starts no routine and returns null;
        // this text is the bare number, without format.
        if (time <= 0) {
            textMesh.text = to + string.Empty;
            return null;
        }
        return Coroutine.Create(textMesh.gameObject.AddComponent<TextCoroutine>(),
                CoroutineCount(textMesh, format, from, to, time));
    }
    static IEnumerator CoroutineCount(tk2dTextMesh textMesh, string format, int from, int to, float time) {
        // Unlike the tweens, t starts at 0 with no initial yield, so the first frame already shows
        // from.
        float t = 0;
        while (t < time) {
            // From 0 to 100 over 2 s at t = 0.5 gives 0 + (int)(100·0.25) = 25; the cast truncates
            // toward zero, so counting 10 down to 0 at a quarter gives 10 + (int)(-2.5) = 8.
            int arg = from + (int)((to - from) * (t / time));
            textMesh.text = string.Format(format, arg);
            yield return null;
            t += Time.deltaTime;
        }
        // The loop ends with t at or past time and never shows to, so this line sets the exact
        // final number.
        textMesh.text = string.Format(format, to);
    }
}

/// <summary>
/// Fades the alpha of the object's sprites and text meshes, its children's too. Only one
/// FadeCoroutine is kept per object.
/// </summary>
public class FadeCoroutine : MonoBehaviour {
	public static Coroutine Fade(GameObject gameObject, float from, float to, float time) {
		Destroy(gameObject.GetComponent<FadeCoroutine>());
		return Coroutine.Create(gameObject.AddComponent<FadeCoroutine>(),
				CoroutineFade(gameObject, from, to, time));
	}
	static IEnumerator CoroutineFade(GameObject gameObject, float from, float to, float time) {
		SetAlpha(gameObject, from);
		yield return null;
		float t = Time.deltaTime;
		while (t < time) {
			SetAlpha(gameObject, Mathf.Lerp(from, to, t / time));
			yield return null;
			t += Time.deltaTime;
		}
		SetAlpha(gameObject, to);
	}
	static void SetAlpha(GameObject gameObject, float alpha) {
		// GetComponentsInChildren includes the object itself but skips inactive children by
		// default, so those keep their alpha; each colour keeps its RGB and only alpha is
		// replaced.
		foreach (var sprite in gameObject.GetComponentsInChildren<tk2dBaseSprite>()) {
			sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, alpha);
		}
		foreach (var textMesh in gameObject.GetComponentsInChildren<tk2dTextMesh>()) {
			textMesh.color = new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, alpha);
		}
	}
}

/// <summary>
/// A routine stepped once a frame by DalrilinCoroutine for as long as its owner lives.
/// </summary>
public class Coroutine {
	/// <summary>
	/// The iterator this wrapper steps; Next runs it to its next yield.
	/// </summary>
	IEnumerator routine;
	public MonoBehaviour MonoBehaviour { get; private set; }
	/// <summary>
	/// Turns true on the first Next for which MoveNext reports that the routine has ended.
	/// </summary>
	public bool IsDone { get; private set; }
	/// <summary>
	/// Whatever the routine last yielded; the routines above yield only null, a plain wait for the
	/// next frame.
	/// </summary>
	public object Current { get { return routine.Current; } }
	/// <summary>
	/// Hands the routine to the scheduler without stepping it; its first step runs in the
	/// scheduler's next Update.
	/// </summary>
	public static Coroutine Create(MonoBehaviour owner, IEnumerator routine) {
		var coroutine = new Coroutine();
		coroutine.MonoBehaviour = owner;
		coroutine.routine = routine;
		// Instance makes the scheduler when the scene has none.
		if (DalrilinCoroutine.Instance != null)
			DalrilinCoroutine.Add(coroutine);
		return coroutine;
	}
	/// <summary>
	/// DalrilinCoroutine calls this once a frame; each call runs the routine up to its next yield.
	/// </summary>
	public void Next() {
		IsDone = !routine.MoveNext();
	}
}
